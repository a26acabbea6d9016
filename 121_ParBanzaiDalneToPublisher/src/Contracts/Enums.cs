/*
 * Enumerations for the order contracts: address kind, discount origin, item lifecycle state, item
 * kind, and payment card and source. No member has an explicit value, so each member's number is
 * its position counting from zero. Inserting or reordering members changes the number of every
 * member after it.
 */
namespace Par.Banzai.DalneTo.Contracts
{
    public enum CustomerAddressType
    {
        /// <summary>
        /// As the zero member, Unknown is the value an unset CustomerAddressType holds; the same
        /// holds for the Unknown members below.
        /// </summary>
        Unknown,
        OwnLocation,
        OtherLocation
    }

    public enum OrderDiscountSource
    {
        StandAlone,
        Item,
        System
    }

    public enum OrderItemState
    {
        Entered,
        Sent,
        InProgress,
        AwaitingReview,
        Reviewed,
        AwaitingPreparation,
        Prepared,
        AwaitingDispatch,
        Dispatched,
        Served,
        Cleared,
        Paid,
        Cancelled
    }

    public enum OrderItemType
    {
        OrderItem,
        Modifier,
        RoundEntry
    }

    public enum OrderPaymentCardType
    {
        Unknown,
        Visa,
        MasterCard,
        Amex,
        Check,
        LoyaltyCard,
        SAResident,
        SANonResident,
        InstaPayment
    }

    public enum OrderPaymentSource
    {
        Unknown,
        Manual
    }
}
