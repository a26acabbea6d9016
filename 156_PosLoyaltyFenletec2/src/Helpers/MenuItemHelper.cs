/*
 * Flattens an order into one list for the loyalty service: basket lines are copied field by field,
 * and order-level discounts, surcharges, tax and payments each become a single-quantity line built
 * by CreateLine.
 */
using System.Collections.Generic;
using System.Linq;
using Fenletec.PosLib.Common.Models;
using Pos.Loyalty.Fenletec2.Entities;
using Pos.Settings;
using Pos.State;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    using MenuItem = global::Fenletec.PosLib.Common.Models.MenuItem;

    /// <summary>
    /// The receipt lines of a check-in, receipt or payment: the basket's item lines, then a line
    /// for each active discount and surcharge, the tax and each active payment, typed with the
    /// single-letter codes of MenuItemType.
    /// </summary>
    public static class MenuItemHelper
    {
        public static List<MenuItem> GetMenuItems(IEnumerable<DiscountBasketMenuItem> discountBasketMenuItems, Order order, ILocationSettings settings)
        {
            var menuItems = discountBasketMenuItems.Select(x => new MenuItem
            {
                ItemName = x.Name,
                ItemQty = x.Quantity,
                ItemAmount = x.Amount,
                MenuItemType = x.ItemType,
                MenuItemId = x.ItemId,
                MenuFamily = x.ItemFamily,
                MenuMajorGroup = x.ItemGroup,
                SerialNumber = x.SerialNumber,
            }).ToList();

            // Discounts are entered negative, so a 2.50 discount becomes a -2.50 line; deleted
            // surcharges are skipped.
            menuItems.AddRange(order.GetActiveDiscounts().Select(x => CreateLine(x.Name, -x.Amount, MenuItemType.Discount, x.DiscountId.ToString())));
            menuItems.AddRange(order.Surcharges.Where(x => !x.Deleted).Select(x => CreateLine(x.Name, x.Amount, MenuItemType.ServiceCharge, x.SurchargeId.ToString())));
            // A zero tax adds no line; a nonzero tax becomes one line named "Tax" with no id.
            if (order.Tax != 0)
            {
                menuItems.Add(CreateLine(nameof(MenuItemType.Tax), order.Tax, MenuItemType.Tax, null));
            }
            // The payment's name falls back to its Type text when the settings, their tenders or
            // the matching tender are null.
            menuItems.AddRange(order.GetActivePayments().Select(x => CreateLine(settings?.Tenders?.GetById(x.TenderId)?.Name ?? x.Type.ToString(), x.Amount, MenuItemType.Payment, x.TenderId.ToString())));

            return menuItems;
        }

        /// <summary>
        /// Every generated line has quantity 1 and its decimal amount converted to double.
        /// </summary>
        private static MenuItem CreateLine(string name, decimal amount, string type, string id)
        {
            return new MenuItem { ItemName = name, ItemQty = 1, ItemAmount = decimal.ToDouble(amount), MenuItemType = type, MenuItemId = id };
        }
    }
}
