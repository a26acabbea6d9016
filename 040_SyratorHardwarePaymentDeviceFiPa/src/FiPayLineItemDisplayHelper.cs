/*
 * Turns order line items into fixed-width text rows for the payment device's line display, and
 * decides how an order update should change that display. GetLineItems flattens each item and its
 * sub-items, depth first, into 41-character rows. GetFiPayDisplay puts the first row in
 * LineItemText and joins the rest with '|'. GetLineItemOperation compares the new rows with the
 * previous ones. It sends only the appended rows when the old rows are untouched, and otherwise
 * redraws the whole order.
 */
using Syrator.Hardware.PaymentDevice.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public class FiPayLineItemDisplayHelper
    {
        /// <summary>
        /// Columns are 21 + 6 + 14, giving a 41-character row. DiscountLength is an indent, not a
        /// column.
        /// </summary>
        public const int DescriptionMaxLength = 21;
        public const int QuantityMaxLength = 6;
        public const int PriceMaxLength = 14;
        public const int DiscountLength = 4;

        public static FiPayLineItemDisplay GetFiPayDisplay(IPaymentDeviceOrderDetails orderDetails, IEnumerable<IPaymentDeviceOrderItem> discounts)
        {
            var returnValue = new FiPayLineItemDisplay();

            if (orderDetails.LineItems.Count > 0)
            {
                var lineItems = GetLineItems(orderDetails, discounts);

                returnValue.LineItemText = lineItems[0];
                foreach (var item in lineItems.GetRange(1, lineItems.Count - 1))
                {
                    // Rows A, B and C leave "B|C|" here, and the trailing '|' is removed below.
                    // Appending to the initial null string acts like appending to an empty one.
                    returnValue.AdditionalLineItemText += item + "|";
                }
                returnValue.AdditionalLineItemText = String.IsNullOrEmpty(returnValue.AdditionalLineItemText) ? String.Empty : returnValue.AdditionalLineItemText.Remove(returnValue.AdditionalLineItemText.LastIndexOf('|'));
            }
            return returnValue;
        }

        public static List<string> GetLineItems(IPaymentDeviceOrderDetails orderDetails, IEnumerable<IPaymentDeviceOrderItem> discounts = null)
        {
            var returnValue = new List<string>();

            discounts = discounts ?? new List<IPaymentDeviceOrderItem>();

            if (orderDetails != null)
            {
                foreach (var item in orderDetails.LineItems)
                {
                    // A line item found in discounts has its description indented four spaces.
                    var indentSpaces = discounts.Contains(item) ? DiscountLength : 0;
                    returnValue.AddRange(GetLineItem(item, indentSpaces));
                }
            }
            return returnValue;
        }
        public static List<string> GetLineItem(IPaymentDeviceOrderItem lineItem, int indentIndex)
        {
            var returnValue = new List<string>();

            if (lineItem != null)
            {
                // For example, "Burger" with quantity 2 and price 5.5 gives "Burger" padded to 21
                // characters, then "     2", then "         $5.50".
                var item = GetDescription(lineItem.Description, indentIndex) + GetQty(lineItem.Quantity) + GetPrice(lineItem.ExtendedPrice);
                returnValue.Add(item);

                if (lineItem.SubItems != null)
                {
                    foreach (var sub in lineItem.SubItems)
                    {
                        // Sub-item rows follow their parent's row, with one more space of indent
                        // for each nesting level.
                        returnValue.AddRange(GetLineItem(sub, indentIndex + 1));
                    }

                }

            }
            return returnValue;
        }
        private static string GetPrice(decimal price)
        {
            var abbrivatedValue = "$" + price.ToString("#0.00");
            if (abbrivatedValue.Length > PriceMaxLength)
            {
                // A price text longer than 14 characters, such as "$12345678901.00" at 15
                // characters, is replaced by this 14-character marker so the column width holds.
                abbrivatedValue = "Limit Exceeded";
            }
            return abbrivatedValue.PadLeft(PriceMaxLength);
        }
        private static string GetQty(int qty)
        {
            var abbrivatedValue = (qty).ToString();
            if (abbrivatedValue.Length > QuantityMaxLength)
            {
                // Quantities longer than six characters, such as 1000000 or -100000, show N/A.
                abbrivatedValue = "N/A";
            }
            return abbrivatedValue.PadLeft(QuantityMaxLength);
        }
        private static string GetDescription(string description, int indentIndex = 0)
        {
            // The indent is added before truncation, so indented rows lose trailing description
            // characters. A null description throws here.
            var abbrivatedValue = new String(' ', indentIndex) + description.ToString();

            if (abbrivatedValue.Length > DescriptionMaxLength)
            {
                abbrivatedValue = abbrivatedValue.Substring(0, DescriptionMaxLength);
            }
            return abbrivatedValue.PadRight(DescriptionMaxLength);
        }
        public static string GetTaxAndTotal(IPaymentDeviceOrderDetails orderDetails)
        {
            // For example, a tax of 1.5 and a total of 21.5 give "Tax:|1.50|Total:21.50".
            return $"Tax:|{orderDetails.TaxTotal:#0.00}|Total:{orderDetails.Total:#0.00}";
        }

        public static bool HasChanges(IPaymentDeviceOrderDetails newOrderDetails, IPaymentDeviceOrderDetails previousOrderDetails)
        {
            if (previousOrderDetails == null)
            {
                return true;
            }
            if (previousOrderDetails.OrderId != newOrderDetails.OrderId)
            {
                return true;
            }
            // Rows are built without discounts here, so discount indentation does not affect the
            // comparison.
            var newLines = GetLineItems(newOrderDetails);
            var oldLines = GetLineItems(previousOrderDetails);

            // Uses set difference in both directions, so reordered rows or a repeated identical
            // row do not count as a change.
            return oldLines.Except(newLines).Any() || newLines.Except(oldLines).Any();
        }

        public static FiPayLineItemChange GetLineItemOperation(IPaymentDeviceOrderDetails newOrderDetails, IPaymentDeviceOrderDetails previousOrderDetails, IEnumerable<IPaymentDeviceOrderItem> discounts)
        {
            if (newOrderDetails == null)
            {
                return null;
            }
            if (previousOrderDetails == null) // newOrder? just display the order again
            {
                return new FiPayLineItemChange { ClearScreen = false, FiPayLineItem = GetFiPayDisplay(newOrderDetails, discounts) };
            }

            var newLines = GetLineItems(newOrderDetails, discounts).ToArray();
            var oldLines = GetLineItems(previousOrderDetails, discounts).ToArray();
            // Holds the rows beyond the old row count; for example, 3 old rows and 5 new rows
            // leave the last 2.
            var diff = newLines.Skip(oldLines.Length).ToList();

            var allLinesTheSame = true;
            // Zip stops at the shorter array, so this checks that every old row still sits at the
            // same position in the new list.
            foreach((string a, string b) in newLines.Zip(oldLines, (a,b) => (a,b)))
            {
                if (!a.Equals(b))
                {
                    allLinesTheSame = false;
                    break;
                }
            }

            if (diff.Count > 0 && !oldLines.Except(newLines).Any()) // we have changes, add only no removes
            {
                // Only appended rows are sent when the total is positive and the old rows are
                // unchanged in place. Otherwise control falls through to the full redraw below.
                if( newOrderDetails.Total > 0 && allLinesTheSame)
                { 
                    // there are new lines in the current order, so probably just adding an item.
                    var additionalsText = "";
                    if (diff.Count > 1)
                    {
                        foreach (var item in diff.GetRange(1, diff.Count - 1))
                        {
                            additionalsText += item + "|";

                        }
                    }
                    return new FiPayLineItemChange
                            {
                                ClearScreen = false,
                                FiPayLineItem = new FiPayLineItemDisplay { LineItemText = diff.First(), AdditionalLineItemText = String.IsNullOrEmpty(additionalsText) ? String.Empty : additionalsText.Remove(additionalsText.LastIndexOf('|')) }
                            };
                }
            }
            // there was a change but not new ones, we should clear the screen (except when we're at 0) for voids or size conversions
            return new FiPayLineItemChange
                {
                    ClearScreen = newOrderDetails.Total > 0,
                    FiPayLineItem = GetFiPayDisplay(newOrderDetails, discounts)
                };
        }
    }

    public class FiPayLineItemDisplay
    {
        public string LineItemText { get; set; }
        public string AdditionalLineItemText { get; set; }
    }

    public class FiPayLineItemChange
    {
        public bool ClearScreen { get; set; }
        public bool DetectChanges { get; set; }

        public FiPayLineItemDisplay FiPayLineItem { get; set; }
        }
}
