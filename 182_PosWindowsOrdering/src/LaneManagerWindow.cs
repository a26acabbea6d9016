/*
 * Builds the open orders screen in code: a list of filters on the left, a list of orders on the
 * right, and a cancel button docked below. Selecting a filter fills the order list from the
 * client's open orders, and each filter object decides matching itself through
 * DoesOrderMatchFilter. Selecting an order asks OrderController to make it current, and the window
 * closes only when that succeeds.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Pos.State;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Models;
using Pos.Windows.Ordering.Resources;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// The open orders screen: the location's lanes and active destinations as filters, and the
    /// open orders that match the picked one. Picking an order makes it the current order and
    /// closes the screen.
    /// </summary>
    public class LaneManagerWindow : PosBaseWindow
    {
        /// <summary>
        /// Shows each filter by its FilterLabel; lanes and destinations share this one list.
        /// </summary>
        private readonly ListBox _filters = new ListBox { DisplayMemberPath = nameof(IOrderFilter.FilterLabel) };
        private readonly ListBox _orders = new ListBox();

        public LaneManagerWindow()
        {
            var settings = PosWindowsClient.ClientInterface.Settings;
            // Deleted lanes are left out, and lanes are listed before destinations.
            foreach (var lane in settings.Lanes.Values.Where(l => !l.IsDeleted))
            {
                _filters.Items.Add(new LaneModel(lane));
            }

            // Destinations must be active as well as not deleted.
            foreach (var destination in settings.Destinations.Values.Where(d => d.Active && !d.IsDeleted))
            {
                _filters.Items.Add(new DestinationModel(destination));
            }

            _filters.SelectionChanged += (s, e) => ShowOrders(_filters.SelectedItem as IOrderFilter);
            // Each order row carries its Order in Tag, which is read back here. Clearing the list
            // can raise this with no selection, and SelectOrder ignores a null order.
            _orders.SelectionChanged += (s, e) => SelectOrder((_orders.SelectedItem as ListBoxItem)?.Tag as Order);

            var cancel = new Button { Content = UserMessages.Cancel, MinHeight = 60 };
            cancel.Click += (s, e) => Close();

            var layout = new DockPanel();
            DockPanel.SetDock(cancel, Dock.Bottom);
            DockPanel.SetDock(_filters, Dock.Left);
            _filters.MinWidth = 250;
            layout.Children.Add(cancel);
            layout.Children.Add(_filters);
            layout.Children.Add(_orders);
            Content = layout;
            Width = 1024;
            Height = 768;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // When an application exists, its main window becomes the owner, so CenterOwner places
            // this window over it.
            Owner = Application.Current?.MainWindow;
        }

        private void ShowOrders(IOrderFilter filter)
        {
            // Cleared first, so a null filter leaves the order list empty.
            _orders.Items.Clear();
            if (filter == null)
            {
                return;
            }

            var openOrders = PosWindowsClient.ClientInterface.State.GetOpenOrders().Values;
            foreach (Order order in openOrders.Where(o => filter.DoesOrderMatchFilter(o)))
            {
                // Row text is the id, the name and the balance formatted as currency in the
                // current culture.
                _orders.Items.Add(new ListBoxItem { Content = string.Format("{0}  {1}  {2:C}", order.Id, order.Name, order.Balance), Tag = order, MinHeight = 50 });
            }
        }

        private void SelectOrder(Order order)
        {
            // The window stays open when the order cannot be made current.
            if (order != null && OrderController.SetCurrent(order))
            {
                Close();
            }
        }
    }
}
