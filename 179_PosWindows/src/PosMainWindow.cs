using Pos.State.Ordering;

namespace Pos.Windows
{
    /// <summary>
    /// Base of the terminal's main window (the ordering screen).
    /// </summary>
    public class PosMainWindow : PosBaseWindow
    {
        /// <summary>
        /// The order items selected on the window's order list; none on a window without one.
        /// </summary>
        public virtual OrderItems GetSelectedItems() => new OrderItems();
    }
}
