/*
 * A kiosk item list panel control allowing background color, font and text color; it adds no data
 * beyond the base panel.
 */
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class KioskMenuItemList : PanelControl
    {
        #region Constructors

        public KioskMenuItemList()
            : base(PanelControlType.KioskMenuItemList, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasFont | PanelControlOptions.HasTextColor)
        {

        }

        #endregion Constructors
    }
}
