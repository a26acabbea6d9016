/*
 * Describes one redemption. It records who redeems, by email, phone, card or scan code, and what
 * is redeemed, by discount type, reward id, code, redeemable id or points. It also carries the
 * receipt, employee and POS details around it. Nullable members can stay null when unknown, while
 * plain numbers are always written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class RedemptionRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }
        [JsonProperty(PropertyName = "card_number")]
        public string CardNumber { get; set; }
        [JsonProperty(PropertyName = "user_as_qrcode")]
        public string UserAsQRcode { get; set; }
        [JsonProperty(PropertyName = "short_scan_code")]
        public string ShortScanCode { get; set; }
        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; }
        /// <summary>
        /// A nullable reward id. RedeemableId below is a plain long, so it goes out as 0 when
        /// unset.
        /// </summary>
        [JsonProperty(PropertyName = "reward_id")]
        public long? RewardId { get; set; }
        [JsonProperty(PropertyName = "redemption_code")]
        public string RedemptionCode { get; set; }
        [JsonProperty(PropertyName = "redeemable_id")]
        public long RedeemableId { get; set; }
        [JsonProperty(PropertyName = "redeemed_points")]
        public double RedeemedPoints { get; set; }
        /// <summary>
        /// ReceiptAmount, CCLast4 and SubTotalAmount are nullable here, unlike the same keys in
        /// PaymentCreateRequest. Payable remains a plain double and is sent as 0 when unset.
        /// </summary>
        [JsonProperty(PropertyName = "receipt_amount")]
        public double? ReceiptAmount { get; set; }
        [JsonProperty(PropertyName = "cc_last4")]
        public int? CCLast4 { get; set; }
        [JsonProperty(PropertyName = "payable")]
        public double Payable { get; set; }
        [JsonProperty(PropertyName = "employee_id")]
        public string EmployeeId { get; set; }
        [JsonProperty(PropertyName = "employee_name")]
        public string EmployeeName { get; set; }
        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }
        [JsonProperty(PropertyName = "subtotal_amount")]
        public double? SubTotalAmount { get; set; }
        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptDateTime { get; set; }
        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
        [JsonProperty(PropertyName = "pos_version")]
        public string POSVersion { get; set; }
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }
        [JsonProperty(PropertyName = "pos_type")]
        public string POSType { get; set; }
        /// <summary>
        /// Nullable, so an unset flag stays null rather than false.
        /// </summary>
        [JsonProperty(PropertyName = "process")]
        public bool? Process { get; set; }
        [JsonProperty(PropertyName = "channel")]
        public string Channel { get; set; }
    }
}
