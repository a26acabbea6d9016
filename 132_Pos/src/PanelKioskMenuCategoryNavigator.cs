using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// PanelKioskMenuCategoryNavigator
    /// </summary>
    [Serializable]
    public class PanelKioskMenuCategoryNavigator : PanelControl {
        
        /// <summary>
        /// Constructor
        /// </summary>
        public PanelKioskMenuCategoryNavigator()
            : base(PanelControlType.KioskMenuCategoryNavigator) {
        }
    }
}
