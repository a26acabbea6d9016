using System;
using System.Collections.ObjectModel;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// A past order of the customer, listed in the new future order window so it can be repeated.
    /// </summary>
    public class CustomerOrder
    {
        public long Id { get; set; }

        public Guid LocationId { get; set; }

        public string Name { get; set; }

        public DateTime CloseTime { get; set; }

        public decimal Total { get; set; }

        public ObservableCollection<CustomerOrderItem> Items { get; set; }

        /// <summary>
        /// One line of the order: an item, or a modifier whose name is indented under its item.
        /// </summary>
        public class CustomerOrderItem
        {
            public CustomerOrderItem(string name, decimal price, int count)
            {
                Name = name;
                Price = price;
                Count = count;
            }

            public string Name { get; private set; }

            public decimal Price { get; private set; }

            public int Count { get; private set; }
        }
    }
}
