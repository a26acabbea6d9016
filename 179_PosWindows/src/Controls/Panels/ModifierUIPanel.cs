/*
 * Panel that only builds its logical tree at construction and otherwise relies entirely on
 * UIPanel.
 */
using Pos.Windows.Interfaces;

namespace Pos.Windows.Controls.Panels
{
    internal class ModifierUIPanel : UIPanel
    {
        internal ModifierUIPanel(Panel sourceControl, IControlClickHandler handler, int screenId, Menu menu, State.Order order) : base(sourceControl, handler, screenId, menu, order)
        {
            this.BuildLogicalTree();
        }
    }
}
