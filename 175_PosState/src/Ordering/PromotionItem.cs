/*
 * Describes one order item as a promotion sees it: its price, whether it qualifies for or can
 * receive the promotion, and its link to a parent item or combo.
 */
using System.Diagnostics;

namespace Pos.State.Ordering
{
    [DebuggerDisplay("OrderItemId:{OrderItemId}  Price:{Price}  ItemId:{ItemId}")]
    public class PromotionItem
    {
        public int CompositeComponentId { get; set; }

        public int CompositeOrderItemId { get; set; }

        public int OrderItemId { get; set; }

        public int ItemId { get; set; }

        public decimal Price { get; set; }

        public bool IsQualifier { get; set; }

        public bool IsEligible { get; set; }

        public bool UsedAsQualifier { get; set; }

        public bool WasDiscounted { get; set; }

        public int ParentId { get; set; }

        /// <summary>
        /// A nonzero ParentId marks the item as a modifier of another item. Zero, the constructor's
        /// default, means a top-level item.
        /// </summary>
        public bool IsModifier
        {
            get { return ParentId != 0; }
        }

        public bool IsComboComponent
        {
            // Same rule for combos: any nonzero composite order item id.
            get { return CompositeOrderItemId != 0; }
        }

        public PromotionItem() { }

        public PromotionItem(int id, int itemId, decimal price, bool isEligible, bool isQualifier, int parentId = 0)
        {
            OrderItemId = id;
            Price = price;
            IsEligible = isEligible;
            ItemId = itemId;
            IsQualifier = isQualifier;
            ParentId = parentId;
        }
    }
}
