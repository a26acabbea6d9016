/*
 * Panel showing a party list, which it refreshes once after building the tree and again each time
 * Show makes the panel visible, so reopening shows current data.
 */
using System.Windows;

using Pos.State;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Controls.Panels
{
    internal class OpenTablesUIPanel : UIPanel
    {
        private readonly UIPartyList _uiPartyList;

        internal OpenTablesUIPanel(Panel sourceControl, IControlClickHandler handler, int screenId, Menu menu, Order order) : base(sourceControl, handler, screenId, menu, order)
        {
            BuildLogicalTree();
            _uiPartyList = GetControl<UIPartyList>();

            _uiPartyList.Update();
        }

        public override void Show()
        {
            Visibility = Visibility.Visible;
            _uiPartyList.Update();
        }

    }
}
