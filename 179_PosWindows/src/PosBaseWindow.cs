using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// Base of every window and dialog of the POS screens.
    /// </summary>
    public class PosBaseWindow : BaseWindow
    {
        /// <summary>
        /// Whether the window shows the wide on-screen keyboard; the loyalty dialogs then take their owner's full width.
        /// </summary>
        public bool HasExpandedKeyboard { get; set; }
    }
}
