/*
 * Body of IFenletecClient.ValidateRedemption, which answers with a RedemptionResponse. The
 * location key and employee fields are public implicit interface members. The four customer
 * identifiers are explicit, so they can be set only through an IUserIdentification reference. The
 * optional redemption ids are left out of the JSON when null.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class ValidateRedemptionRequest :
        ILocationKey,
        IUserIdentification,
        IEmployeeIdentification
    {
        /// <summary>
        /// There is no documentation for this parameter. It seems to
        /// always be set to "reward".
        /// </summary>
        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; }

        /// <summary>
        /// Private setter: only SetMenuItems assigns this.
        /// </summary>
        [JsonProperty(PropertyName = "menu_items")]
        public IEnumerable<MenuItem> MenuItems { get; private set; }

        [JsonProperty(PropertyName = "payable")]
        public decimal Payable { get; set; }

        [JsonProperty(PropertyName = "receipt_amount")]
        public decimal ReceiptAmount { get; set; }

        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptTimestamp { get; set; }

        [JsonProperty(PropertyName = "redeemable_id", NullValueHandling = NullValueHandling.Ignore)]
        public string RedeemableId { get; set; }

        [JsonProperty(PropertyName = "redeemed_points", NullValueHandling = NullValueHandling.Ignore)]
        public string RedeemedPoints { get; set; }

        [JsonProperty(PropertyName = "redemption_code", NullValueHandling = NullValueHandling.Ignore)]
        public string RedemptionCode { get; set; }

        [JsonProperty(PropertyName = "reward_id", NullValueHandling = NullValueHandling.Ignore)]
        public string RewardId { get; set; }

        [JsonProperty(PropertyName = "subtotal_amount")]
        public decimal SubtotalAmount { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        /// <summary>
        /// An int, so when unset it is written as 0; PostPaymentRequest sends the employee id as a
        /// string instead.
        /// </summary>
        [JsonProperty(PropertyName = "employee_id")]
        public int EmployeeId { get; set; }

        [JsonProperty(PropertyName = "employee_name")]
        public string EmployeeName { get; set; }

        [JsonProperty(PropertyName = "location_key")]
        public string LocationKey { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        string IUserIdentification.CardNumber { get; set; }

        [JsonProperty(PropertyName = "email")]
        string IUserIdentification.EmailAddress { get; set; }

        [JsonProperty(PropertyName = "phone")]
        string IUserIdentification.PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "user_as_qrcode")]
        string IUserIdentification.QRCode { get; set; }

        /// <summary>
        /// Stores the caller's sequence by reference, with no copy or formatting, unlike
        /// StoreReceiptDetailsRequest.SetMenuItems, which builds pipe-joined strings at once. A
        /// lazy sequence here is enumerated only when the request is serialized.
        /// </summary>
        public void SetMenuItems(IEnumerable<MenuItem> menuItems)
        {
            this.MenuItems = menuItems;
        }
    }
}
