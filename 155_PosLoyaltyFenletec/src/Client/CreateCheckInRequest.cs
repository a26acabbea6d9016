/*
 * Describes the JSON body of a check-in call: totals, receipt data, revenue codes and menu items.
 * Location, user, employee and single-scan identification are reachable only through explicitly
 * implemented interfaces. The JsonProperty attribute lets Json.NET serialise those explicit
 * members even though they are not public on the class.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

//Fenletec API: https://app.fenletec.com/api-reference/#tag/Server-Side/operation/client_checkins

namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// Identification fields are set by casting to one of the four interfaces, for example
    /// ((ILocationKey)request).LocationKey; they cannot be reached through a CreateCheckInRequest
    /// variable directly.
    /// </summary>
    public class CreateCheckInRequest : ILocationKey, IUserIdentification, IEmployeeIdentification, ISingleScanFlowIdentification
    {
        public CreateCheckInRequest()
        {
            // Starting with an empty list means menu_items serialises as an empty array rather
            // than null when the caller adds no items.
            MenuItems = new List<MenuItem>();
        }

        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }

        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }

        /// <summary>
        /// Payable, ReceiptAmount and SubtotalAmount are non-nullable decimals, so they are always
        /// written, as 0 when never set.
        /// </summary>
        [JsonProperty(PropertyName = "payable")]
        public decimal Payable { get; set; }

        [JsonProperty(PropertyName = "pos_type")]
        public string PosType { get; set; }

        [JsonProperty(PropertyName = "pos_version")]
        public string PosVersion { get; set; }

        /// <summary>
        /// Expected in the format produced by FenletecRequest.FormatReceiptTimestamp.
        /// </summary>
        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptTimestamp { get; set; }

        [JsonProperty(PropertyName = "receipt_amount")]
        public decimal ReceiptAmount { get; set; }

        [JsonProperty(PropertyName = "revenue_code")]
        public string RevenueCode { get; set; }

        [JsonProperty(PropertyName = "revenue_id")]
        public string RevenueId { get; set; }

        [JsonProperty(PropertyName = "subtotal_amount")]
        public decimal SubtotalAmount { get; set; }

        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNumber { get; set; }

        /// Begin interface implementations
        [JsonProperty(PropertyName = "employee_id")]
        int IEmployeeIdentification.EmployeeId { get; set; }

        [JsonProperty(PropertyName = "employee_name")]
        string IEmployeeIdentification.EmployeeName { get; set; }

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

        [JsonProperty(PropertyName = "single_scan_token")]
        string ISingleScanFlowIdentification.SingleScanToken { get; set; }
    }
}
