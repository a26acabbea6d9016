/*
 * A lane preview panel control that allows only a background color and a font; its Read and Write
 * overrides just pass through to the base, so its stream holds only the base panel data.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class LanePreview : PanelControl
    {
        #region Constructors

        public LanePreview()
            : base(PanelControlType.LanePreview, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasFont)
        {

        }

        #endregion Constructors

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
        }

        #endregion Methods
    }
}
