/*
 * Contract for a kitchen order linked to a register order by OrderId and PartyId, holding its
 * timing, routing, queue, priority and rush data plus a KitchenOrderItems collection. Items come
 * in through AddItem, which is paired with the KitchenOrderItemAdded event, and leave through
 * RemoveItem by integer id. Implementations must serialize through both ISerialize and
 * IXmlSerialize.
 */
using System;
using Syrator.Foundation;
using Pos.State.EventArguments;
using Pos.State.Kitchen;

namespace Pos.State.Interfaces
{
    public interface IKitchenOrder : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Marked obsolete, so each use raises a compiler warning.
        /// </summary>
        [Obsolete] int BumpDeviceId { get; set; }

        int BumpQueueId { get; set; }
        DateTime BumpTime { get; set; }
        int DestinationId { get; set; }
        DateTime? FirstPaidTime { get; set; }
        DateTime? FutureOrderPickupTime { get; set; }
        bool HasBalanceAboveZero { get; set; }
        bool HasSequenceLeftArrow { get; set; }
        /// <summary>
        /// HasUnBumpedItems, IsBumped and IsManuallyIndexed are read-only here, unlike most
        /// members, which any caller may set.
        /// </summary>
        bool HasUnBumpedItems { get; }
        int Id { get; set; }
        bool IsBumped { get; }
        bool IsCustomerAssigned { get; set; }
        bool IsFutureOrder { get; set; }
        bool IsRecalled { get; set; }
        bool IsSent { get; set; }
        bool IsSubsequentSend { get; set; }
        KitchenOrderItems Items { get; set; }
        int KitchenQueueId { get; set; }
        int KitchenQueueIndex { get; set; }
        int LaneId { get; set; }
        DateTime LastRecallTimeWithRecallLastBumpedBehavior { get; set; }
        int LoadBalanceKitchenViewId { get; set; }
        IdList MergedSendNumbers { get; set; }
        DateTime OpenTime { get; set; }
        long OrderId { get; set; }
        string OrderName { get; set; }
        int OrderNumber { get; set; }
        bool OrderRushed { get; set; }

        /// <summary>
        /// Id of the party or onlineordering service that created the order
        /// </summary>
        int OwnerId { get; set; }

        bool OutOfSequence { get; set; }
        long PartyId { get; set; }
        KitchenOrderPriority Priority { get; set; }
        DateTime? RushedTime { get; set; }
        /// <summary>
        /// SendNumber is a 16-bit short, the same type MergeSendNumber takes.
        /// </summary>
        short SendNumber { get; set; }
        DateTime? SentFromRegisterTime { get; set; }
        DateTime SentTime { get; set; }
        OrderSource Source { get; set; }

        /// <summary>
        /// Sum of all orderItem's quantity that needs to be prepared.
        /// </summary>
        decimal Total { get; set; }
        /// <summary>
        /// Unsigned 16-bit, so the index runs from 0 to 65535.
        /// </summary>
        ushort ManualSortIndex { get; set; }
        bool IsManuallyIndexed { get; }

        event EventHandler<KitcheOrderItemAddedEventArgs> KitchenOrderItemAdded;

        void AddItem(KitchenOrderItem kitchenOrderItem);
        bool IsLinkedTo(IKitchenOrder kitchenOrder);
        void MergeSendNumber(short sendNumber);
        /// <summary>
        /// Returns a bool so callers can tell whether an item with that id was found and removed.
        /// </summary>
        bool RemoveItem(int id);
    }
}
