using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// Base of every window and dialog of the POS screens.
    /// </summary>
    public class PosBaseWindow : BaseWindow
    {
    }
}
