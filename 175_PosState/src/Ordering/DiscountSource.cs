/*
 * Byte-backed discount origins with gaps: values 4 to 7 and 9 are unused, so casting a raw byte
 * can yield an undefined member.
 */
namespace Pos.State.Ordering
{
    public enum DiscountSource : byte
    {
        Other = 0,
        LoyaltyCard = 1,
        LoyaltyAward = 2,
        CompCard = 3,
        Internal = 8,
        Basket = 10,
        Item = 11,
        System = 12,
        Quantity = 13,
    }
}
