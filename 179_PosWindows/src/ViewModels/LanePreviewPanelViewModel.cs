using System.Collections.Generic;
using System.Linq;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Controls;

namespace Pos.Windows.ViewModels
{
    /// <summary>
    /// View model of the lane preview panel: the open orders of the terminal's lane, oldest first,
    /// as the panel's cards list them.
    /// </summary>
    public class LanePreviewPanelViewModel : ComputedBindableBase
    {
        private readonly LanePreviewPanelView _view;
        private List<string> _orders = new List<string>();

        public LanePreviewPanelViewModel(LanePreviewPanelView view)
        {
            _view = view;
        }

        public List<string> Orders
        {
            get { return _orders; }
            private set { SetProperty(ref _orders, value); }
        }

        /// <summary>
        /// Reads the lane's open orders again and shows them on the panel's cards.
        /// </summary>
        public void UpdateOrders()
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            int laneId = clientInterface.CurrentLaneId;
            Orders = clientInterface.Orders.Values
                .Where(o => !o.Closed && laneId > 0 && o.LaneId == laneId)
                .OrderBy(o => o.OpenTime)
                .Select(o => clientInterface.GetOrderName(o.Id))
                .ToList();
            _view.OrderCardListBox.ItemsSource = Orders;
            _view.UpdateCards();
        }
    }
}
