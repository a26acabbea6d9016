/*
 * Defines the JSON body of an order request: thirty-three string properties, each written by
 * Newtonsoft.Json under a dotted numeric key instead of its C# name. Many keys are shared with the
 * other host messages, for example 1.1 to 1.3 for merchant, store and terminal, and 3.21 for the
 * API version.
 */
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Keys are compared as strings, so "4.1", "4.11" and "4.13" are three separate members, and
    /// "4.2" differs from "4.20". A new property that repeats a key already used here makes
    /// serialization fail with a duplicate-member error.
    /// </summary>
    public class OrderRequestToHost
    {
        [JsonProperty("1.1")]
        public string MerchantIdentifier{ get; set; }
        [JsonProperty("1.2")]
        public string StoreId { get; set; }
        [JsonProperty("1.3")]
        public string TerminalId { get; set; }
        [JsonProperty("3.4")]
        public string Language_Indicator { get; set; }
        [JsonProperty("4.18")]
        public string Transaction_Date { get; set; }
        [JsonProperty("4.19")]
        public string Transaction_Time { get; set; }
        [JsonProperty("4.1")]
        public string Order_Transaction_Type { get; set; }
        [JsonProperty("4.26")]
        public string CommunicationType { get; set; }
        [JsonProperty("12.63")]
        public string SessionID { get; set; }
        [JsonProperty("5.1")]
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// This amount, along with 4.11 and 4.5 through 4.9, is a string. The receiver gets
        /// whatever decimal format was set, since nothing here rounds or validates it.
        /// </summary>
        [JsonProperty("4.138")]
        public string SNAPAmount { get; set; }
        [JsonProperty("4.11")]
        public string TransTotalAmount { get; set; }
        [JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [JsonProperty("3.21")]
        public string APIVERSION { get; set; }
        [JsonProperty("4.20")]
        public string CURRENCY_CODE { get; set; }
        [JsonProperty("4.21")]
        public string Country_Code { get; set; }
        [JsonProperty("4.2")]
        public string TransactionSequenceNumber { get; set; }
        [JsonProperty("4.3")]
        public string ENTRY_DATA_SOURCE { get; set; }
        [JsonProperty("4.4")]
        public string ACCOUNT_DATA_INFORMATION { get; set; }
        [JsonProperty("4.5")]
        public string TRANSACTION_AMOUNT { get; set; }
        [JsonProperty("4.6")]
        public string Tip_Amount { get; set; }
        [JsonProperty("4.7")]
        public string Tax_Amount { get; set; }
        [JsonProperty("4.8")]
        public string DonationAmount { get; set; }
        [JsonProperty("4.9")]
        public string CashBackAmount { get; set; }
        [JsonProperty("4.13")]
        public string Batch_Number { get; set; }
        [JsonProperty("4.15")]
        public string Card_Holder_ID_Code { get; set; }
        [JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [JsonProperty("3.6")]
        public string Spec_Version { get; set; }
        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }
        [JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [JsonProperty("2.3")]
        public string Source_IP { get; set; }
        [JsonProperty("4.38")]
        public string BASE_SOFTWARE_VERSION { get; set; }
        [JsonProperty("5.8")]
        public string ENTERPRISE_SDK_VERSION { get; set; }
    }
}
