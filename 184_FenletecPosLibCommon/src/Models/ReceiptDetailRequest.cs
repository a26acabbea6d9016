/*
 * Describes a receipt's details: transaction, sequence and abbreviated numbers, employee, totals,
 * card digits, revenue and POS fields, language, menu items, status and a test marker.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class ReceiptDetailRequest
    {
        #region Public variables
        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
        [JsonProperty(PropertyName = "sequence_no")]
        public string SequenceNo { get; set; }
        [JsonProperty(PropertyName = "abbr_transaction_no")]
        public string AbbrTransactionNo { get; set; }
        [JsonProperty(PropertyName = "employee_id")]
        public string EmployeeId { get; set; }
        [JsonProperty(PropertyName = "employee_name")]
        public string EmployeeName { get; set; }
        /// <summary>
        /// Written under amount, as in PaymentCreateRequest, rather than receipt_amount.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public double ReceiptAmount { get; set; }
        [JsonProperty(PropertyName = "receipt_datetime")]
        public string ReceiptDateTime { get; set; }
        /// <summary>
        /// An int, so card digits that start with zero lose that zero when they are sent.
        /// </summary>
        [JsonProperty(PropertyName = "cc_last4")]
        public int CCLast4 { get; set; }
        [JsonProperty(PropertyName = "subtotal_amount")]
        public double SubtotalAmount { get; set; }
        /// <summary>
        /// The doubles are non-nullable, so unset totals are sent as 0.
        /// </summary>
        [JsonProperty(PropertyName = "payable")]
        public double Payable { get; set; }
        [JsonProperty(PropertyName = "revenue_id")]
        public string RevenueId { get; set; }
        [JsonProperty(PropertyName = "revenue_code")]
        public string RevenueCode { get; set; }
        [JsonProperty(PropertyName = "pos_version")]
        public string PosVersion { get; set; }
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }
        [JsonProperty(PropertyName = "pos_type")]
        public string POSType { get; set; }       
        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }
        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        /// <summary>
        /// A string rather than a bool, so the caller decides the exact text sent for the test
        /// marker.
        /// </summary>
        [JsonProperty(PropertyName = "is_test")]
        public string IsTest { get; set; }
        #endregion      
    }
}
