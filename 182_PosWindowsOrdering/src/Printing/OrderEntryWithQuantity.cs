using Pos;
using Pos.State.Ordering;

namespace Pos.Windows.Ordering.Printing
{
    /// <summary>
    /// One receipt line: the first order entry of a group of like entries, with the quantity and
    /// total of the whole group. Voided items also count into the void quantity and total, which
    /// print on a void line beneath the item.
    /// </summary>
    public class OrderEntryWithQuantity
    {
        private readonly CheckOptions _options;

        public OrderEntryWithQuantity(OrderItem orderItem, CheckOptions options)
        {
            _options = options;
            Entry = orderItem;
            Denominator = orderItem.Denominator;
            AutoNumber = orderItem.AutoNumber;
            AutoNumberPrefix = orderItem.AutoNumberPrefix;
            IncrementEntry(orderItem);
        }

        public OrderEntryWithQuantity(OrderGiftCard orderGiftCard)
        {
            Entry = orderGiftCard;
            Denominator = 1;
            IncrementEntry(orderGiftCard);
        }

        public OrderEntry Entry { get; }

        public int Quantity { get; private set; }

        public int Denominator { get; }

        public decimal Total { get; private set; }

        public int VoidQuantity { get; private set; }

        public decimal VoidTotal { get; private set; }

        public byte AutoNumber { get; }

        public string AutoNumberPrefix { get; }

        /// <summary>
        /// Adds a like entry to the group. An item counts its own quantity at its price, which
        /// holds the modifier prices unless the modifiers print on their own lines.
        /// </summary>
        public void IncrementEntry(OrderEntry entry)
        {
            if (entry is OrderItem orderItem)
            {
                decimal price = _options.ShowModifiers ? orderItem.Price : orderItem.PriceWithModifiers;
                decimal total = orderItem.Quantity * price;
                Quantity += orderItem.Quantity;
                Total += total;
                if (orderItem.Voided)
                {
                    VoidQuantity += orderItem.Quantity;
                    VoidTotal += total;
                }
            }
            else
            {
                Quantity++;
                Total += entry.Price;
            }
        }
    }
}
