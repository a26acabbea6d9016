using Newtonsoft.Json;
using System.Collections.Generic;

//Fenletec API: https://app.fenletec.com/api-reference/#tag/Server-Side/operation/client_redemption

namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// Need to include the items being sold with the request.
    /// Update:Passing Revenue ID/Code to be done for the /checkin API call only, 
    /// as we don't want to undermine the Redemption activity at Revenue Center level
    /// </summary>
    public class CreateRedemptionRequest : ILocationKey, IUserIdentification
    {
        /// <summary>
        /// The list starts empty so menu_items is always sent, even with no lines.
        /// </summary>
        public CreateRedemptionRequest()
        {
            MenuItems = new List<MenuItem>();
        }

        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; }

        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }

        [JsonProperty(PropertyName = "payable")]
        public decimal Payable { get; set; }

        /// <summary>
        /// Nullable, so leaving it unset omits process from the body entirely.
        /// </summary>
        [JsonProperty(PropertyName = "process")]
        public bool? ProcessRedemption { get; set; }

        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }

        [JsonProperty(PropertyName = "receipt_amount")]
        public decimal ReceiptAmount { get; set; }

        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptTimestamp { get; set; }

        //Note:- Use your redeemable_id and do not send reward_id here. 
        //Use only one of reward_id or redeemable_id attribute in a request
        [JsonProperty(PropertyName = "redeemable_id", NullValueHandling = NullValueHandling.Ignore)]
        public string RedeemableId { get; set; }

        /// <summary>
        /// Null omits the field; 0 sends an explicit zero.
        /// </summary>
        [JsonProperty(PropertyName = "redeemed_points")]
        public decimal? RedeemedPoints { get; set; }

        /// <summary>
        /// These ignore-null attributes match the global request setting, so the fields are also
        /// omitted when they are null.
        /// </summary>
        [JsonProperty(PropertyName = "redemption_code", NullValueHandling = NullValueHandling.Ignore)]
        public string RedemptionCode { get; set; }

        /// <summary>
        /// Only one of reward_id or redeemable_id should be set; nothing here enforces that.
        /// </summary>
        [JsonProperty(PropertyName = "reward_id", NullValueHandling = NullValueHandling.Ignore)]
        public string RewardId { get; set; }

        [JsonProperty(PropertyName = "subtotal_amount")]
        public decimal SubtotalAmount { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        /// Begin interface implementations
        [JsonProperty(PropertyName = "location_key")]
        string ILocationKey.LocationKey { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        string IUserIdentification.CardNumber { get; set; }

        [JsonProperty(PropertyName = "email")]
        string IUserIdentification.EmailAddress { get; set; }

        [JsonProperty(PropertyName = "phone")]
        string IUserIdentification.PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "user_as_qrcode")]
        string IUserIdentification.QRCode { get; set; }
    }
}
