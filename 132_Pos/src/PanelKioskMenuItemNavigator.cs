using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// PanelKioskMenuItemNavigator
    /// </summary>
    [Serializable]
    public class PanelKioskMenuItemNavigator : PanelControl {

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelKioskMenuItemNavigator()
            : this(PanelControlType.KioskMenuItemNavigator) {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type"></param>
        protected internal PanelKioskMenuItemNavigator(PanelControlType type)
            : base(type) {
        }
    }
}
