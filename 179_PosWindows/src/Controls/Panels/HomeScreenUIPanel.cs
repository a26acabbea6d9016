/*
 * Panel with no behaviour of its own beyond building its logical tree from the source panel at
 * construction.
 */
using Pos.Windows.Interfaces;

namespace Pos.Windows.Controls.Panels
{
    internal class HomeScreenUIPanel : UIPanel
    {
        internal HomeScreenUIPanel(Panel sourceControl, IControlClickHandler handler, int screenId, Menu menu, State.Order order) : base(sourceControl, handler, screenId, menu, order)
        {
            this.BuildLogicalTree();
        }
    }
}
