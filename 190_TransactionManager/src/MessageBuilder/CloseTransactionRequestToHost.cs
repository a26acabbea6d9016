/*
 * Carries a set of string values, all unvalidated, that Newtonsoft.Json reads and writes under the
 * dotted numeric key in each JsonProperty attribute rather than under the property name. The JSON
 * key, not the C# name, is what other code sees on the wire.
 */
namespace TransactionManager.MessageBuilder
{
/// <summary>
/// Every property is a plain auto-property, so any value left unset keeps its default of null.
/// </summary>
public class CloseTransactionRequestToHost
    {
        /// <summary>
        /// Changing a key string here changes the JSON field name that other code expects, even
        /// though the C# code still compiles.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("4.24")]
        public string ORIGINAL_GALDENO_TICKET_NUMBER {get;set;}
        [Newtonsoft.Json.JsonProperty("4.26")]
        public string COMMUNICATION_TYPE { get; set; }
        [Newtonsoft.Json.JsonProperty("1.1")]
        public string MERCHANT_ID { get; set; }
        [Newtonsoft.Json.JsonProperty("1.2")]
        public string STORE_ID { get; set; }
        [Newtonsoft.Json.JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        [Newtonsoft.Json.JsonProperty("1.3")]
        public string TERMINAL_ID { get; set; }
        [Newtonsoft.Json.JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [Newtonsoft.Json.JsonProperty("4.1")]
        public string TRANSACTION_TYPE { get; set; }
        [Newtonsoft.Json.JsonProperty("2.3")]
        public string SOURCE_IP_ADDRESS { get; set; }
        [Newtonsoft.Json.JsonProperty("5.1")]
        public string INVOICE_NUMBER { get; set; }
        [Newtonsoft.Json.JsonProperty("4.2")]
        public string TRANSACTION_SEQUENCE_NUMBER { get; set; }
        [Newtonsoft.Json.JsonProperty("3.4")]
        public string LANGUAGE_INDICATOR { get; set; }
        /// <summary>
        /// Date and time are kept as separate strings, and no format is enforced here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("4.18")]
        public string TRANSACTION_DATE { get; set; }
        [Newtonsoft.Json.JsonProperty("4.19")]
        public string TRANSACTION_TIME { get; set; }
        [Newtonsoft.Json.JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [Newtonsoft.Json.JsonProperty("3.6")]
        public string SPEC_VERSION { get; set; }
        /// <summary>
        /// The mixed casing of the property names has no effect on the JSON, because the attribute
        /// fixes the key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("3.7")]
        public string OS_Version { get; set; }
        [Newtonsoft.Json.JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [Newtonsoft.Json.JsonProperty("3.19")]
        public string Device_Card_Swiper_Type { get; set; }
    }
}
