using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    // Yes, another class very similar to PostPaymentRequest
    // and to ValidateRedeemptionRequest, but it doesn't look
    // like they are supposed to be derived, or implement
    // common interfaces.

    public class StoreReceiptDetailsRequest
    {
        /// <summary>
        /// Receipt sent for a check-in, or for a void when ToVoid is true.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "payable")]
        public decimal Payable { get; set; }

        [JsonProperty(PropertyName = "pos_type")]
        public string PosType { get; set; }

        [JsonProperty(PropertyName = "pos_version")]
        public string PosVersion { get; set; }

        /// <summary>
        /// Uniquely identifies the check to the Punch.
        ///
        /// The key is the short key (similar to receipt number) concatenated
        /// with a timestamp of when the bill was printed (the timestamp changes
        /// each time the receipt is printed, and we don’t necessarily know
        /// what the receipt number will be before it is printed).
        /// </summary>
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }

        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptTimestamp { get; set; }

        /// <summary>
        /// This should be null when we are checking in, and then "void" when we are voiding.
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status => (this.ToVoid) ? "void" : null;

        [JsonProperty(PropertyName = "revenue_code")]
        public string RevenueCode { get; set; }

        [JsonProperty(PropertyName = "revenue_id")]
        public string RevenueId { get; set; }

        [JsonProperty(PropertyName = "subtotal_amount")]
        public decimal SubtotalAmount { get; set; }

        /// <summary>
        /// Not serialized itself; it only drives Status.
        /// </summary>
        [JsonIgnore]
        public bool ToVoid { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        /// <summary>
        /// Sets the menu items with a specific, custom format for Fenletec.
        /// The format is documented in Check-in Documentation_v9.pptx,
        /// slide 7, as
        ///
        /// <c>name|quantity|amount|type|id|family|major_group</c>
        /// </summary>
        public void SetMenuItems(IEnumerable<MenuItem> menuItems)
        {
            // Throws if menuItems is null; an empty sequence yields an empty array.
            var list = new List<string>();

            foreach (var menuItem in menuItems)
            {
                // Fields are joined with "|" and not escaped, so a pipe inside a name shifts every
                // later field. Amount uses the current culture, so 1.5 may be written as "1,5".
                var item = $"{menuItem.Name}" +
                    $"|{menuItem.Quantity}" +
                    $"|{menuItem.Amount}" +
                    $"|{menuItem.Type}" +
                    $"|{menuItem.Id}" +
                    $"|{menuItem.Family}" +
                    $"|{menuItem.MajorGroup}";

                list.Add(item);
            }

            // Both branches give an empty array for no items, so MenuItems is never null.
            this.MenuItems = (list.Count == 0) ? new string[0] : list.ToArray();
        }

        /// <summary>
        /// The literal key includes "[]", a form-style array name, so the wire key is exactly
        /// "menu_items[]".
        /// </summary>
        [JsonProperty(PropertyName = "menu_items[]")]
        public string[] MenuItems { get; private set; } = new string[0];
    }
}
