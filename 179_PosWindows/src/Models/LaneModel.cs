/*
 * Wraps a lane as a bindable order filter: it copies the lane's id and name, sets the filter type
 * to Lane, and matches orders by lane id.
 */
using Pos.Common.Mvvm.Base;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces.Models;

namespace Pos.Windows.Models
{
    public class LaneModel : ComputedBindableBase, IOrderFilter
    {
        private int _id;
        private string _name;
        private OrderFilterType _filterType;

        public int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public OrderFilterType FilterType
        {
            get { return _filterType; }
            set { SetProperty(ref _filterType, value); }
        }

        /// <summary>
        /// For example, a lane named "Front" gives "Front Lane".
        /// </summary>
        public string FilterLabel => Name + " Lane";

        public LaneModel(Lane lane)
        {
            Id = lane.Id;
            Name = lane.Name;
            FilterType = OrderFilterType.Lane;
        }

        /// <summary>
        /// Only LaneId against Id is compared; the name plays no part.
        /// </summary>
        public bool DoesOrderMatchFilter(IOrder order)
        {
            return order.LaneId == Id;
        }
    }
}
