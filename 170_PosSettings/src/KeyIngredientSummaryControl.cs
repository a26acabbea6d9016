/*
 * Defines a panel control for a key-ingredient summary that allows background, border and text
 * colors and a font, and adds a border thickness on top of the base panel settings. Its stream
 * holds the base panel data followed by that thickness as a double, so Read must stay in step with
 * Write.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class KeyIngredientSummaryControl : PanelControl
    {
        #region Fields

        private double _borderThickness;

        #endregion Fields

        #region Constructors

        public KeyIngredientSummaryControl()
            : base(PanelControlType.KeyIngredientSummary, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor | PanelControlOptions.HasFont | PanelControlOptions.HasTextColor)
        {

        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public double BorderThickness
        {
            get { return _borderThickness; }

            set
            {
                SetProperty(ref _borderThickness, value, nameof(BorderThickness));
            }
        }
        #endregion Properties

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _borderThickness = reader.ReadDouble();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDouble(_borderThickness);
        }

        #endregion Methods
    }
}
