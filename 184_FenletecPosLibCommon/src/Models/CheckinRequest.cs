/*
 * Gathers a check-in for one receipt under snake_case JSON keys: customer identifiers, employee
 * and POS details, receipt and transaction numbers, totals and menu items. ApplicableOfferRequest
 * drops null identifiers, but no member here sets its own null handling. Whether unset strings
 * appear is therefore left to the serializer settings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class CheckinRequest
    {
        /// <summary>
        /// The last four card digits travel as a string here, so a leading zero such as in 0421 is
        /// kept. PaymentCreateRequest and ReceiptDetailRequest use an int for the same key instead.
        /// </summary>
        [JsonProperty(PropertyName = "cc_last4")]
        public string CCLast4 { get; set; }
        [JsonProperty(PropertyName = "payable")]
        public double Payable { get; set; }
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }
        [JsonProperty(PropertyName = "user_as_qrcode")]
        public string UserAsQRcode { get; set; }
        [JsonProperty(PropertyName = "card_number")]
        public string CardNumber { get; set; }
        [JsonProperty(PropertyName = "single_scan_token")]
        public string SingleScanToken { get; set; }
        [JsonProperty(PropertyName = "short_scan_code")]
        public string ShortScanCode { get; set; }
        [JsonProperty(PropertyName = "redemption_code")]
        public string RedemptionCode { get; set; }
        [JsonProperty(PropertyName = "employee_id")]
        public string EmployeeId { get; set; }
        [JsonProperty(PropertyName = "employee_name")]
        public string EmployeeName { get; set; }
        [JsonProperty(PropertyName = "pos_type")]
        public string POSType { get; set; }
        [JsonProperty(PropertyName = "pos_version")]
        public string POSVersion { get; set; }
        [JsonProperty(PropertyName = "revenue_id")]
        public string RevenueId { get; set; }
        [JsonProperty(PropertyName = "revenue_code")]
        public string RevenueCode { get; set; }
        /// <summary>
        /// Nullable, so an unset flag can be told apart from false and is written as null rather
        /// than false.
        /// </summary>
        [JsonProperty(PropertyName = "process")]
        public bool? Process { get; set; }
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }
        /// <summary>
        /// A preformatted string, because nothing here converts a DateTime. The caller chooses the
        /// date text that is sent.
        /// </summary>
        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptDateTime { get; set; }
        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
        [JsonProperty(PropertyName = "sequence_no")]
        public string SequenceNo { get; set; }
        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
        [JsonProperty(PropertyName = "subtotal_amount")]
        public double SubTotalAmount { get; set; }
        [JsonProperty(PropertyName = "receipt_amount")]
        public double ReceiptAmount { get; set; }
        [JsonProperty(PropertyName = "channel")]
        public string Channel { get; set; }
        /// <summary>
        /// Left null until assigned, because no constructor creates the list.
        /// </summary>
        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }
    }
}
