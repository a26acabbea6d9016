/*
 * Flattens an order into the provider's receipt line list in a fixed order: active items with
 * their modifiers, then discounts, surcharges, tax and payments, every line built by CreateLine.
 * Names, revenue centers and tender names come from the location settings when present; with no
 * settings, family and major group stay empty instead of failing.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Loyalty.Fenletec.Client;
using Pos.Settings;
using Pos.State;

namespace Pos.Loyalty.Fenletec.Helpers
{
    using MenuItem = Pos.Loyalty.Fenletec.Client.MenuItem;

    /// <summary>
    /// The receipt lines sent with a check-in, redemption, receipt or payment: each active item and
    /// its priced modifiers (serial number "line.NN", the item itself "line.00", the revenue center
    /// as family and its id as major group), then a line for each active discount, surcharge, the
    /// tax and each active payment, typed with the letters of MenuItemType.
    /// </summary>
    public static class MenuItemHelper
    {
        public static List<MenuItem> GetMenuItems(Order order, ILocationSettings settings)
        {
            var menuItems = new List<MenuItem>();
            var lineNumber = 0;
            foreach (var orderItem in order.GetActiveItems())
            {
                lineNumber++;
                // The item's configured revenue center wins over the one stored on the order line;
                // an item not found in settings falls back to the line's own.
                var revenueCenterId = settings?.Items != null && settings.Items.TryGetValue(orderItem.ItemId, out var item) ? item.RevenueCenterId : orderItem.RevenueCenterId;
                RevenueCenter revenueCenter = null;
                // revenueCenter stays null when settings or the lookup has none, so the
                // TryGetValue result can be ignored.
                settings?.RevenueCenters?.TryGetValue(revenueCenterId, out revenueCenter);

                menuItems.Add(CreateLine(orderItem.Description, orderItem.Quantity, orderItem.Price, MenuItemType.MenuItem, orderItem.ItemId.ToString(), revenueCenter, $"{lineNumber}.00"));
                var modifierNumber = 0;
                // Modifiers take the parent's quantity and revenue center; deleted or zero-priced
                // ones are skipped without using a number, so the second priced modifier of item 3
                // is "3.02".
                foreach (var modifier in orderItem.Modifiers.Where(x => !x.Deleted && x.Price != 0))
                {
                    modifierNumber++;
                    menuItems.Add(CreateLine(modifier.Description, orderItem.Quantity, modifier.Price, MenuItemType.MenuItem, modifier.ItemId.ToString(), revenueCenter, $"{lineNumber}.{modifierNumber:00}"));
                }
            }

            // Discount amounts are negated, so a 5.00 discount becomes a -5.00 line.
            menuItems.AddRange(order.GetActiveDiscounts().Select(x => CreateLine(x.Name, 1, -x.Amount, MenuItemType.Discount, x.DiscountId.ToString(), null, null)));
            menuItems.AddRange(order.Surcharges.Where(x => !x.Deleted).Select(x => CreateLine(x.Name, 1, x.Amount, MenuItemType.ServiceCharge, x.SurchargeId.ToString(), null, null)));
            if (order.Tax != 0)
            {
                menuItems.Add(CreateLine(nameof(MenuItemType.Tax), 1, order.Tax, MenuItemType.Tax, null, null, null));
            }
            // A payment line is named by its tender's configured name, else by the payment type.
            menuItems.AddRange(order.GetActivePayments().Select(x => CreateLine(settings?.Tenders?.GetById(x.TenderId)?.Name ?? x.Type.ToString(), 1, x.Amount, MenuItemType.Payment, x.TenderId.ToString(), null, null)));
            return menuItems;
        }

        private static MenuItem CreateLine(string name, int quantity, decimal amount, string type, string id, RevenueCenter revenueCenter, string serialNumber)
        {
            return new MenuItem
            {
                Name = name,
                Quantity = quantity,
                Amount = amount,
                Type = type,
                Id = id,
                Family = revenueCenter?.Name,
                MajorGroup = revenueCenter?.Id.ToString(),
                SerialNumber = serialNumber,
            };
        }
    }
}
