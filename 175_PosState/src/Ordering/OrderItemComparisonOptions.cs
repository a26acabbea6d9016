/*
 * Flags that tune order item comparison: ComparePromotions and ComparePromotionRequiredOrderItem
 * add checks, and every other bit relaxes one. For example, IgnorePrice | IgnoreQuantity is
 * 0x0900.
 */
using System;

namespace Pos.State.Ordering
{
    [Flags]
    public enum OrderItemComparisonOptions
    {
        None = 0,
        ComparePromotions = 0x0001,
        IgnoreCompositeOrderItemIdMismatch = 0x0002,
        IgnoreAutoNumber = 0x0004,
        ComparePromotionRequiredOrderItem = 0x0008,
        IgnoreCompositeComponentIdMismatch = 0x0010,
        IgnoreOrderItemNotes = 0x0020,
        IgnoreSelectionState = 0x0040,
        ComboComponentsIgnoreAutoNumber = 0x0080,
        IgnorePrice = 0x0100,
        IgnoreComboComponentState = 0x0200,
        IgnoreComboComponentParentOrderItemId = 0x0400,
        IgnoreQuantity = 0x0800
    }
}
