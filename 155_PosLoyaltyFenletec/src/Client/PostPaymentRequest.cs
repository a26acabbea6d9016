/*
 * Body of IFenletecClient.PostPayment. IFenletecPaymentProvider.CreatePostPaymentRequest declares
 * building one from an order, payment type, QR code and tip amount. Amounts are decimals written
 * as JSON numbers, and the receipt time is a preformatted string.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    public class PostPaymentRequest
    {
        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }

        /// <summary>
        /// UserAsQRCode and SingleScanCode are left out of the JSON when null; the other fields
        /// have no such setting, so a request can carry only the identifier that was set.
        /// </summary>
        [JsonProperty(PropertyName = "user_as_qrcode", NullValueHandling = NullValueHandling.Ignore)]
        public string UserAsQRCode { get; set; }

        [JsonProperty(PropertyName = "single_scan_code", NullValueHandling = NullValueHandling.Ignore)]
        public string SingleScanCode { get; set; }

        [JsonProperty(PropertyName = "payable")]
        public decimal Payable { get; set; }

        [JsonProperty(PropertyName = "pos_type")]
        public string PosType { get; set; }

        [JsonProperty(PropertyName = "pos_version")]
        public string PosVersion { get; set; }

        [JsonProperty(PropertyName = "cc_last4")]
        public string CCLast4 { get; set; }

        /// <summary>
        /// Employee id is a string here, while ValidateRedemptionRequest sends an int, and this
        /// class does not implement IEmployeeIdentification.
        /// </summary>
        [JsonProperty(PropertyName = "employee_id")]
        public string EmployeeId { get; set; }

        [JsonProperty(PropertyName = "employee_name")]
        public string EmployeeName { get; set; }

        [JsonProperty(PropertyName = "revenue_id")]
        public string RevenueId { get; set; }

        [JsonProperty(PropertyName = "revenue_code")]
        public string RevenueCode { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "subtotal_amount")]
        public decimal SubtotalAmount { get; set; }

        [JsonProperty(PropertyName = "currency_code")]
        public string CurrencyCode { get; set; }

        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptDateTime { get; set; }

        /// <summary>
        /// Duplicate payment checking using the fenletec_key.
        /// </summary>
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        /// <summary>
        /// Sent as an array of MenuItem objects, unlike StoreReceiptDetailsRequest, which flattens
        /// items into pipe-joined strings.
        /// </summary>
        [JsonProperty(PropertyName = "menu_items")]
        public IEnumerable<MenuItem> MenuItems { get; set; }

        /// <summary>
        /// The internal setter lets only code in this assembly fill it.
        /// </summary>
        [JsonProperty(PropertyName = "qr_code")]
        public string QrCodeNative { get; internal set; }
    }
}
