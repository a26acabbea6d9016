/*
 * Defines three JSON request shapes whose wire keys are dotted numeric names set through
 * Newtonsoft.Json's JsonProperty, so the receiver sees those keys, not the C# names. The three
 * classes reuse keys such as 1.1, 1.2, 1.3 and 3.21, while each adds keys of its own, and every
 * value is a string sent exactly as set.
 */
namespace TransactionManager.MessageBuilder
{
    using Newtonsoft.Json;
    using System.Xml.Serialization;

    /// <summary>
    /// Keys are compared as whole strings, so "4.20" and "4.2" here are two different keys. Within
    /// one class every key must stay unique, because Newtonsoft.Json rejects a contract in which
    /// two members map to the same name.
    /// </summary>
    public class GetCardBINToHost
    {
        /// <summary>
        /// Changing this key to "4.2" would collide with TRANSACTION_SEQUENCE_NUMBER below, and
        /// serializing the type would then fail.
        /// </summary>
        [JsonProperty("4.20")]
        public string CURRENCY_CODE { get; set; }
        [JsonProperty("4.15")]
        public string CARDHOLDERID_CODE { get; set; }
        [JsonProperty("3.21")]
        public string API_VERSION { get; set; }
        [JsonProperty("4.60")]
        public string CVV { get; set; }
        [JsonProperty("1.1")]
        public string MERCHANT_ID { get; set; }
        [JsonProperty("1.2")]
        public string STORE_ID { get; set; }
        [JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        [JsonProperty("1.3")]
        public string TERMINAL_ID { get; set; }
        [JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [JsonProperty("2.3")]
        public string SOURCE_IP_ADDRESS { get; set; }
        [JsonProperty("4.1")]
        public string TRANSACTION_TYPE { get; set; }
        [JsonProperty("4.2")]
        public string TRANSACTION_SEQUENCE_NUMBER { get; set; }
        [JsonProperty("4.3")]
        public string ENTRY_DATA_SOURCE { get; set; }
        [JsonProperty("4.4")]
        public string ACCOUNT_DATA_INFORMATION { get; set; }
        [JsonProperty("3.4")]
        public string LANGUAGE_INDICATOR { get; set; }
        [JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [JsonProperty("3.6")]
        public string SPEC_VERSION { get; set; }
        [JsonProperty("4.5")]
        public string TRANSACTION_AMOUNT { get; set; }
        [JsonProperty("3.7")]
        public string OS_VERSION { get; set; }
        [JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [JsonProperty("72.16")]
        public string CARD_IDENTIFIER { get; set; }
        [JsonProperty("12.72")]
        public string TOKEN_TYPE { get; set; }
        [JsonProperty("12.63")]
        public string SESSION_ID { get; set; }
        [JsonProperty("12.88")]
        public string GET_TOKEN_TYPE_IN_RETURN { get; set; }
        [JsonProperty("4.68")]
        public string TRANSACTION_IDENTIFIER { get; set; }        
        [JsonProperty("4.24")]
        public string GALDENO_TICKET_NUMBER { get; set; }
        [JsonProperty("12.86")]
        public string SUB_SEQUENT_TRANSACTION_TYPE { get; set; }
        [JsonProperty("71.9")]
        public string MERCHANT_TOKEN { get; set; }
        [JsonProperty("12.59")]
        public string INPUT_MATRIX { get; set; }
        [JsonProperty("12.60")]
        public string OUTPUT_MATRIX { get; set; }
        /// <summary>
        /// The C# name is used as it stands and can be renamed without changing the output, since
        /// only the "4.93" key is written.
        /// </summary>
        [JsonProperty("4.93")]
        public string Proessor_token_Get_session_token { get; set; }
    }

    /// <summary>
    /// Shares 12.88, 12.63, 3.21 and the merchant, store and terminal keys with GetCardBINToHost.
    /// It adds its own 12.89, 12.90, 12.109, 4.11 and the 4.18/4.19 date and time pair.
    /// </summary>
    public class GetSessionTokenRequestToHost
    {
        [JsonProperty("12.88")]
        public string GET_TOKEN_TYPE_IN_RETURN { get; set; }
        [JsonProperty("12.89")]
        public string PayWalletIdentifier { get; set; }
        [JsonProperty("3.21")]
        public string API_VERSION { get; set; }
        /// <summary>
        /// "12.90" is also used by GetBillerTokenRequestToHost, where it carries Token_Data; only
        /// the JSON name fixes the slot, so differently named properties in the two classes fill
        /// the same key.
        /// </summary>
        [JsonProperty("12.90")]
        public string Cart_Id_Wallet_Token { get; set; }
        [JsonProperty("1.1")]
        public string MERCHANT_ID { get; set; }
        [JsonProperty("1.2")]
        public string STORE_ID { get; set; }
        [JsonProperty("1.3")]
        public string TERMINAL_ID { get; set; }
        [JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        /// <summary>
        /// Key 2.2 is not declared by GetCardBINToHost, so that shape never sends a MAC value.
        /// </summary>
        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }
        [JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [JsonProperty("2.3")]
        public string Source_IP { get; set; }
        [JsonProperty("4.1")]
        public string Transaction_Type { get; set; }
        [JsonProperty("4.2")]
        public string Transaction_Sequence_Number { get; set; }
        [JsonProperty("3.4")]
        public string Language_Indicator { get; set; }
        [JsonProperty("4.18")]
        public string Transaction_Date { get; set; }
        [JsonProperty("4.19")]
        public string Transaction_Time { get; set; }
        [JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [JsonProperty("3.6")]
        public string SPEC_VERSION { get; set; }
        [JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [JsonProperty("12.63")]
        public string SessionId { get; set; }
        [JsonProperty("12.109")]
        public string ThirdPartyURL { get; set; }
        [JsonProperty("4.11")]
        public string TotalRequestedAmount { get; set; }
    }

    /// <summary>
    /// The smallest of the three shapes: it has no spec, software or timezone keys, and adds 4.36
    /// for Sub_Trans_Type alongside the shared identity keys and the 4.18/4.19 pair.
    /// </summary>
    public class GetBillerTokenRequestToHost
    {
        [JsonProperty("4.36")]
        public string Sub_Trans_Type { get; set; }
        [JsonProperty("4.15")]
        public string CARDHOLDERID_CODE { get; set; }
        [JsonProperty("12.89")]
        public string PayWalletIdentifier { get; set; }
        [JsonProperty("3.21")]
        public string API_VERSION { get; set; }
        [JsonProperty("12.90")]
        public string Token_Data { get; set; }
        [JsonProperty("1.1")]
        public string MERCHANT_ID { get; set; }
        [JsonProperty("1.2")]
        public string STORE_ID { get; set; }
        [JsonProperty("1.3")]
        public string TERMINAL_ID { get; set; }
        [JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }
        [JsonProperty("2.3")]
        public string Source_IP { get; set; }
        [JsonProperty("4.1")]
        public string Transaction_Type { get; set; }
        [JsonProperty("4.18")]
        public string Transaction_Date { get; set; }
        [JsonProperty("4.19")]
        public string Transaction_Time { get; set; }
    }

}
