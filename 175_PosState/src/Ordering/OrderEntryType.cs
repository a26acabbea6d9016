/*
 * Entry kinds; CompositeItem has no explicit value and so takes 3.
 */
namespace Pos.State.Ordering
{
    public enum OrderEntryType : byte
    {
        Item = 0,
        ModifierItem = 1,
        GiftCardItem = 2,
        CompositeItem,
        RoundEntry = 4,
        ComboGroup = 5,
    }
}
