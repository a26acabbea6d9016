/*
 * Helpers for external kitchen output: shortening order ids, picking an item's display name,
 * normalizing phone numbers and times, and building the future-order JSON. ProcessFutureOrderData
 * ties the formatters together by filling a FutureOrderInfo from the order, its future-order
 * details and its party, then serializing it. Each formatter catches its own exceptions and falls
 * back to a plain value instead of throwing.
 */
using Syrator.Hardware.External.Models;
using Newtonsoft.Json;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using System;
using System.Linq;

namespace Syrator.Hardware.External.Utilities
{
    public static class CommonMethodsUtility
    {
      
        /// <summary>
        /// Masking with 0x1FFFFFFF gives a value from 0 to 536870911, so the cast never goes
        /// negative. For example, 536870913 (2^29 + 1) becomes 1, so ids that differ only above bit
        /// 28 map to the same short id.
        /// </summary>
        public static int GetShortOrderId(this long orderId)
        {
            // Keep the low 29 bits of the order id
            return (int)(orderId & 0x1FFFFFFF);
        }

        /// <summary>
        /// Returns the order line's own description for items that ask for a name, and otherwise
        /// the item's alternate kitchen name.
        /// </summary>
        public static string GetItemNameForDisplay(this Item item, OrderItem orderItem)
        {
            // If the item asks for a name, that overrides name settings
            if (item.AskName)
                return orderItem.Description;
            else
                return item.AlternateKitchenName;
        }

        /// <summary>
        /// Keeps only the digits, prefixes a 1 to a 10-digit result, then splits it 1/3/3/rest, so
        /// "(800) 555-1212" becomes "1-800-555-1212". Fewer than 7 digits makes Substring throw,
        /// and the input comes back unchanged.
        /// </summary>
        public static string CustomFormatPhone(string number)
        {
            try
            {
                if (number == null)
                    return "";

                // Step 1: Strip all non-digit characters
                var digitsOnly = new string(number.Where(c => char.IsDigit(c)).ToArray());

                // Add trunk code 1
                if (digitsOnly.Length == 10)
                    digitsOnly = "1" + digitsOnly;

                // Formatted: 1-800-555-1212
                return digitsOnly.Substring(0, 1) + "-" + digitsOnly.Substring(1, 3) + "-" + digitsOnly.Substring(4, 3) + "-" + digitsOnly.Substring(7);
            }
            catch (Exception ex)
            {

            }
            return number; //return the passed in as-is if exception
        }
        /// <summary>
        /// Uses the same digit cleanup as CustomFormatPhone but prefixes + instead of adding
        /// dashes, so any length works; input with no digits yields just "+".
        /// </summary>
        public static string CustomFormatPhoneString(string number)
        {
            try
            {
                if (number == null)
                    return "";

                // Step 1: Strip all non-digit characters
                var digitsOnly = new string(number.Where(c => char.IsDigit(c)).ToArray());

                // Add trunk code 1
                if (digitsOnly.Length == 10)
                    digitsOnly = "1" + digitsOnly;

                // Formatted: PhoneNumberString "+18005551212"
                return "+" + digitsOnly;
            }
            catch (Exception ex)
            {

            }
            return number; //return the passed in as-is if exception
        }

        /// <summary>
        /// Writes a 24-hour timestamp with no zone or offset, so the caller converts to local time
        /// first.
        /// </summary>
        public static string CustomFormatPickupTime(DateTime time)
        {
            try
            {
                return time.ToString("yyyy-MM-dd HH:mm:ss");


            }
            catch (Exception ex)
            {
            }
            return "";

        }

        public static string ProcessFutureOrderData(Order order, Pos.Settings.ILocationSettings locationSettings)
        {
            string strMessage = "";

            try
            {
                // Without future-order details, the message carries only the order id as Comment.
                var f = new FutureOrderInfo()
                {
                    Comment = order.Id.ToString(),
                };
                if (order.FutureOrder != null)
                {
                    // Future orders add an SMS guest with both phone formats and a pickup time.
                    // The time goes through the location's GetLocalTime when the whole settings
                    // chain is present and is otherwise used as stored.
                    f = new FutureOrderInfo()
                    {
                        Comment = order.Id.ToString(),
                        Guest = new Guest()
                        {
                            NotificationType = "SMS",
                            PhoneNumbers = new PhoneNumbers()
                            {
                                PhoneNumber = CommonMethodsUtility.CustomFormatPhone(order.FutureOrder.CustomerPhone),
                                PhoneNumberString = CommonMethodsUtility.CustomFormatPhoneString(order.FutureOrder.CustomerPhone)
                            }
                        },
                        PickupTime = CommonMethodsUtility.CustomFormatPickupTime(locationSettings?.Options?.Location?.GetLocalTime(order.FutureOrder.PickupTime) ?? order.FutureOrder.PickupTime)
                    };
                }


                // A pager id is set only when the party's contact method is pager and its contact
                // data parses as an int; otherwise PagerID stays null and is left out of the JSON.
                if (order.PartyId > 0)
                {
                    // The lookup yields null when the client interface or its parties are absent,
                    // and then no pager is set.
                    var party = PosWindowsClient.ClientInterface?.Parties?.GetById(order.PartyId);
                    int tempId = 0;
                    if (party != null && party.ContactMethod == Pos.ContactMethod.Pager)
                    {
                        if (int.TryParse(party.ContactData, out tempId))
                        {
                            f.PagerID = tempId;
                        }
                    }
                }

                // Any exception above leaves strMessage empty, so callers get "" rather than a
                // partial message.
                strMessage = JsonConvert.SerializeObject(f);
            }
            catch (Exception ex)
            {
            }

            return strMessage;
        }
    }
}
