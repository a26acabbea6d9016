 using System;
using System.Collections.Generic;
 using Pos.Windows.Interfaces;
 using System.Collections.ObjectModel;
using CustomerOrderItem = Pos.Windows.Ordering.CustomerOrder.CustomerOrderItem;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// This provides the common methods that must be available between the KiteQueue and the
    /// InStoreClient OrderDetailCardViewModel classes.
    /// </summary>
    public interface IOrderDetailCardViewModel : IDisposable
    {
        /// <summary>
        ///  Gets or sets the list of customer items on the order.
        /// </summary>
        ObservableCollection<CustomerOrderItem> Items { get; set; }

        /// <summary>
        ///  Gets or sets whether the order name should be reprinted on the card.
        /// </summary>
        bool ShowPrice { get; set; }

        /// <summary>
        ///  Gets or sets whether  the paid text should be displayed on the card
        /// </summary>
        bool ShowPaid { get; set; }

        /// <summary>
        ///  Gets or sets the total amount of money for the card.
        /// </summary>
        decimal Total { get; set; }

        /// <summary>
        /// Item lines as text.
        /// </summary>
        List<string> OrderItemList { get; set; }

        /// <summary>
        /// Destination the order had before its last change.
        /// </summary>
        string PreviousDestination { get; set; }

        /// <summary>
        /// Name shown on the card.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Time since the order was placed, as a TimeSpan.
        /// </summary>
        TimeSpan OrderTimeText { get; set; }
    }
}
