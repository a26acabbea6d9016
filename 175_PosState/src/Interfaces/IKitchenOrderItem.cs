/*
 * Contract for one item line on a kitchen order, with its firing, holding, bump and move state,
 * auto-number data and sort priority. It extends the alternate-name comparison contract, so each
 * item also exposes description, modifiers, note and person for comparison, and it must serialize
 * through ISerialize and IXmlSerialize.
 */
using System;
using Syrator.Foundation;
using Pos.State.Kitchen;

namespace Pos.State.Interfaces
{
    public interface IKitchenOrderItem : IAlternateKitchenNameComparisonItem, ISerialize, IXmlSerialize
    {
        byte AutoNumber { get; set; }
        string AutoNumberPrefix { get; set; }
        int AutoNumberItemGroupId { get; set; }

        [Obsolete] int BumpDeviceId { get; set; }

        int BumpQueueId { get; set; }
        DateTime BumpTime { get; set; }
        int FireDeviceId { get; set; }
        DateTime FireTime { get; set; }
        int Id { get; set; }
        bool IsBumped { get; }
        bool IsComplete { get; set; }
        bool IsEditing { get; set; }
        /// <summary>
        /// IsBumped, IsFired and IsSent are read-only, while the matching BumpTime and FireTime are
        /// settable.
        /// </summary>
        bool IsFired { get; }
        bool IsHeld { get; set; }
        bool IsRecalled { get; set; }
        bool IsReleased { get; set; }
        bool IsSent { get; }
        int KitchenOrderId { get; set; }
        bool Moved { get; set; }
        long MovedOrderId { get; set; }

        /// <summary>
        /// Id of the orderitem in OrderState.
        /// </summary>
        int MovedOrderItemId { get; set; }

        DateTime OrderTime { get; set; }
        int OriginalParentId { get; set; }
        int Quantity { get; set; }
        DateTime SentTime { get; set; }
        bool ShowSeatInformation { get; set; }
        int SortPriority { get; set; }
        bool Voided { get; set; }
        bool WasEdited { get; set; }
    }
}
