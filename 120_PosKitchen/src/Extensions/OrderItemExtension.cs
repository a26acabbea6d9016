using Pos.State.Ordering;

namespace Pos.Kitchen.Extensions
{
    public static class OrderItemExtension
    {
        /// <summary>
        /// Returns true if the two order items are equal; otherwise false.
        /// </summary>
        /// <param name="first">First item to be compared.</param>
        /// <param name="second">Second item to be compared.</param>
        public static bool AreOrderItemsEqual(this OrderItemBase first, OrderItemBase second)
        {
            // Voided and note checks apply only when both sides are OrderItem. Other OrderItemBase
            // types are compared by ItemId and modifiers alone.
            var firstOrderItem = first as OrderItem;

            if (firstOrderItem != null)
            {
                var secondOrderItem = second as OrderItem;
                if (secondOrderItem != null)
                {
                    // Note: Current comparisons ignore the primary keys on the DB, and on the
                    //       device. This will be a problem if the state objects are being used
                    //       as keys in dictionaries.

                    if (firstOrderItem.Voided || secondOrderItem.Voided)
                    {
                        // A voided item never matches anything, not even itself.
                        return false;
                    }

                    if (firstOrderItem.Note != secondOrderItem.Note)
                    {
                        return false;
                    }
                }
            }

            if (first.ItemId != second.ItemId)
            {
                return false;
            }
            // The count check is repeated ahead of the recursive modifier compare as a cheap early
            // exit.
            if (first.Modifiers.Count != second.Modifiers.Count)
            {
                return false;
            }
            if (!OrderItemBase.CompareModifiers(first.Modifiers, second.Modifiers))
            {
                return false;
            }

            return true;
        }
    }
}
