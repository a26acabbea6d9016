/*
 * Carries the data to create a payment: payment type and currency, customer scan codes, POS and
 * employee details, totals, receipt and transaction identifiers, and menu items. Plain double and
 * int members are always written, so unset ones go out as 0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class PaymentCreateRequest
    {
        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }
        [JsonProperty(PropertyName = "currency_code")]
        public string CurrencyCode { get; set; }
        [JsonProperty(PropertyName = "user_as_qrcode")]
        public string UserAsQRcode { get; set; }
        [JsonProperty(PropertyName = "short_scan_code")]
        public string ShortScanCode { get; set; }
        [JsonProperty(PropertyName = "qr_code")]
        public string QRCode { get; set; }
        [JsonProperty(PropertyName = "payable")]
        public double Payable { get; set; }
        [JsonProperty(PropertyName = "pos_type")]
        public string POSType { get; set; }
        [JsonProperty(PropertyName = "pos_version")]
        public string PosVersion { get; set; }
        /// <summary>
        /// An int here, so leading zeros are lost: the digits 0421 go out as 421.
        /// </summary>
        [JsonProperty(PropertyName = "cc_last4")]
        public int CCLast4 { get; set; }
        [JsonProperty(PropertyName = "employee_id")]
        public string EmployeeId { get; set; }
        [JsonProperty(PropertyName = "employee_name")]
        public string EmployeeName { get; set; }
        [JsonProperty(PropertyName = "revenue_id")]
        public string RevenueId { get; set; }
        [JsonProperty(PropertyName = "revenue_code")]
        public string RevenueCode { get; set; }
        /// <summary>
        /// Named ReceiptAmount but written under the key amount, not receipt_amount.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public double ReceiptAmount { get; set; }
        [JsonProperty(PropertyName = "subtotal_amount")]
        public double SubtotalAmount { get; set; }
        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptDateTime { get; set; }
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }
        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
        /// <summary>
        /// Uses the key single_scan_code, whereas CheckinRequest sends single_scan_token.
        /// </summary>
        [JsonProperty(PropertyName = "single_scan_code")]
        public string SingleScanCode { get; set; }
        /// <summary>
        /// Null until assigned, because nothing here creates the list.
        /// </summary>
        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }
    }
}
