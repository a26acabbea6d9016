/*
 * Flattens an order's active items into discount basket lines. Each item gets one line, followed
 * by one line for each of its modifiers that is not deleted and has a nonzero price. Modifier
 * lines reuse their parent's quantity and revenue center, and their serial numbers point back to
 * it: the second item's first kept modifier is "2.01".
 */
using System.Collections.Generic;
using System.Linq;
using Fenletec.PosLib.Common.Models;
using Pos.Loyalty.Fenletec2.Entities;
using Pos.State;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    /// <summary>
    /// The order's active items as basket lines: each item, then its priced modifiers, under the
    /// serial number "line.NN" (the item itself is "line.00"), with the revenue center of the
    /// item's settings as its family and that center's id as its group.
    /// </summary>
    public static class DiscountBasketItemMapper
    {
        public static IEnumerable<DiscountBasketMenuItem> GetDiscountBasketMenuItems(Order order, Items items, RevenueCenters revenueCenters)
        {
            var lines = new List<DiscountBasketMenuItem>();
            var lineNumber = 0;

            foreach (var orderItem in order.GetActiveItems())
            {
                lineNumber++;
                // The item catalog's revenue center takes precedence; the order item's own value
                // is used only when items is null or has no entry for the id.
                var revenueCenterId = items != null && items.TryGetValue(orderItem.ItemId, out var item) ? item.RevenueCenterId : orderItem.RevenueCenterId;
                RevenueCenter revenueCenter = null;
                // When revenueCenters is null or lacks the id, revenueCenter stays null, so the
                // line's family and group are null.
                revenueCenters?.TryGetValue(revenueCenterId, out revenueCenter);

                lines.Add(CreateLine(orderItem.Description, orderItem.Quantity, orderItem.Price, orderItem.ItemId, revenueCenter, $"{lineNumber}.00"));

                var modifierNumber = 0;
                // Numbering restarts for each item and counts only kept modifiers, so a skipped
                // zero-price modifier leaves no gap.
                foreach (var modifier in orderItem.Modifiers.Where(x => !x.Deleted && x.Price != 0))
                {
                    modifierNumber++;
                    // The ":00" format pads to two digits, so a hundredth modifier would give
                    // "1.100".
                    lines.Add(CreateLine(modifier.Description, orderItem.Quantity, modifier.Price, modifier.ItemId, revenueCenter, $"{lineNumber}.{modifierNumber:00}"));
                }
            }

            return lines;
        }

        private static DiscountBasketMenuItem CreateLine(string name, int quantity, decimal amount, int itemId, RevenueCenter revenueCenter, string serialNumber)
        {
            return new DiscountBasketMenuItem
            {
                Name = name,
                Quantity = quantity,
                Amount = decimal.ToDouble(amount),
                ItemType = MenuItemType.MenuItem,
                ItemId = itemId.ToString(),
                ItemFamily = revenueCenter?.Name,
                ItemGroup = revenueCenter?.Id.ToString(),
                SerialNumber = serialNumber,
            };
        }
    }
}
