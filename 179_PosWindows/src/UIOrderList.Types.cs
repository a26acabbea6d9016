using System;
using Pos.State.Ordering;

namespace Pos.Windows
{
    public partial class UIOrderList
    {
        /// <summary>
        /// The kinds of order-list entries that are selected apart from each other.
        /// </summary>
        public enum OrderListItemType
        {
            OrderItem,
            OrderGiftCard,
            Discount,
            Donation,
            Promotion,
            Surcharge,
            Payment,
            Deposit,
            Modifier,
        }

        /// <summary>
        /// What Update redraws and keeps.
        /// </summary>
        [Flags]
        public enum UpdateOptions
        {
            None = 0,
            ScrollToEnd = 1,
            InvalidateOrders = 2,
            InvalidateOrdersCache = 4,
            MaintainItemSelection = 8,
            KeepItemSelected = 16,
            FreezeBalanceDisplay = 32,
            OrderHeaderOnly = 64,
            DiagnosticsOnly = 128,
        }

        /// <summary>
        /// The selected order items, and whether consolidating like items pulled in more or fewer
        /// items than were picked.
        /// </summary>
        public class SelectedItemsInfo
        {
            public OrderItems SelectedItems { get; set; } = new OrderItems();
            public bool AreSelectedItemsSplit { get; set; }
        }
    }
}
