/*
 * A kiosk category list panel control allowing background color, font and text color; it adds no
 * data beyond the base panel.
 */
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class KioskMenuCategoryList : PanelControl
    {
        #region Constructors

        public KioskMenuCategoryList()
            : base(PanelControlType.KioskMenuCategoryList, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasFont | PanelControlOptions.HasTextColor)
        {

        }

        #endregion Constructors
    }
}
