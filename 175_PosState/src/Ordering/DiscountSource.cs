namespace Pos.State.Ordering
{
    /// <summary>
    /// Stored as a byte. Other at 0 is the default.
    /// </summary>
    public enum DiscountSource : byte
    {
        Other = 0,
        LoyaltyCard = 1,
        LoyaltyAward = 2,
        CompCard = 3,
        RelevantLoyalty = 4,
        LoyaltyProgram = 5,
        Loyalty,
        External,
        Internal,
        PaymentDevice,
        Basket = 10,
        Item = 11,
        System = 12,
        Quantity,
        Function,
        Manual,
        ZalnenorPortal,
    }
}
