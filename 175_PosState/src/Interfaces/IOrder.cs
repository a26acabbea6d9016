using System;
using System.ComponentModel;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.State.Interfaces
{
    /// <summary>
    /// Extends Pos.IOrder with serialization support and property-change notification.
    /// </summary>
    public interface IOrder : Pos.IOrder, ISerialize, INotifyPropertyChanged, IXmlSerialize
    {
        /// <summary>
        /// Id of the registered party or the registered OnlineOrdering service that created this order.
        /// </summary>
        int OwnerId { get; set; }

        bool Sent { get; }
        OrderSource Source { get; set; }
        /// <summary>
        /// The state version is passed in, so the result can depend on the event's version.
        /// </summary>
        OrderItemBase GetOrderItemBaseById(int orderItemBaseId, decimal stateVersion);
        FutureOrderData FutureOrder { get; set; }

        /// <summary>
        /// Calculated property.  This property is <o>Total</o> minus <o>AmountPaid</o>.  Where <o>AmountPaid</o> is all sale payments
        /// (deposits, tips, etc.) minus refunds minus change.
        /// </summary>
        decimal Balance { get; }

        DateTime OpenTime { get; set; }
        bool CustomerAssigned { get; set; }

        /// <summary>
        /// An Order is assigned an Id and that Id is used for OrderItemBase's,  OrderEntry's and etc..   This is SYSIDENT ValueNext.
        /// </summary>
        int NextUniqueId { get; set; }
        OrderEntries Entries { get; set; }

        OrderItem GetOrderItemById(int orderItemId, decimal stateVersion);
    }
}
