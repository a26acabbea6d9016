/*
 * Holds one response as a flat set of string properties that Newtonsoft.Json fills from, or writes
 * to, a JSON object whose keys are dotted numeric tags. The class has no methods and no logic of
 * its own. Callers deserialize a response into it and read whichever properties they need. A key
 * that is absent from the JSON leaves its property null. Under default settings, JSON keys not
 * listed here are skipped.
 */
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Each JsonProperty name is matched as one whole literal key, so a tag such as "71.3.5" is a
    /// single flat key and not a path into nested objects. Each tag is used once here, and
    /// Newtonsoft throws when two members of one class claim the same JSON name, so any new tag
    /// must not repeat one already present.
    /// </summary>
    public class ClGaldenoJSONResponse
    {
        /// <summary>
        /// Under default settings, serialization writes properties in declaration order, not in tag
        /// order, so output reads "1", "1.3", "3.2" and then the 71.x keys before "3.5".
        /// </summary>
        [JsonProperty("1")]
        public string MID { get; set; }

        [JsonProperty("1.3")]
        public string TelbedorTID { get; set; }

        [JsonProperty("3.2")]
        public string ModelName { get; set; }

        [JsonProperty("71.1")]
        public string ConfigSignUpFlag { get; set; }

        [JsonProperty("71.2")]
        public string AutoDownloadFlag { get; set; }

        /// <summary>
        /// The "71.3.x" keys run from 1 to 14 with no gaps. Properties 71.3.2 and 71.3.3 keep the
        /// date and time as raw text, and nothing here parses them, so the caller chooses and
        /// checks the format.
        /// </summary>
        [JsonProperty("71.3.1")]
        public string DownloadMode { get; set; }

        [JsonProperty("71.3.2")]
        public string DownloadDate { get; set; }

        [JsonProperty("71.3.3")]
        public string DownloadTime { get; set; }

        [JsonProperty("71.3.4")]
        public string ApplicationName { get; set; }

        [JsonProperty("71.3.5")]
        public string ApplicationID { get; set; }

        [JsonProperty("71.3.6")]
        public string DownloadServerIP { get; set; }

        /// <summary>
        /// Downloadport is a string, so a port sent as the JSON number 8080 is read back as the
        /// text "8080", and a range check is left to the caller.
        /// </summary>
        [JsonProperty("71.3.7")]
        public string Downloadport { get; set; }

        [JsonProperty("71.3.8")]
        public string ApplicationPath { get; set; }

        [JsonProperty("71.3.9")]
        public string DownloadType { get; set; }

        [JsonProperty("71.3.10")]
        public string UserName { get; set; }

        [JsonProperty("71.3.11")]
        public string Password { get; set; }

        [JsonProperty("71.3.12")]
        public string FileSize { get; set; }

        [JsonProperty("71.3.13")]
        public string SupportImageExpiry { get; set; }

        [JsonProperty("71.3.14")]
        public string ImageExpiryDate { get; set; }

        /// <summary>
        /// This tag, "3.5", is declared after the 71.3 group although its number is lower.
        /// Declaration order does not affect reading but does set the key order in serialized
        /// output.
        /// </summary>
        [JsonProperty("3.5")]
        public string SoftwareVersion { get; set; }

        [JsonProperty("4.13")]
        public string BatchNumber { get; set; }

        [JsonProperty("4.2")]
        public string TransactionSequenceNumber { get; set; }

        [JsonProperty("4.18")]
        public string TransactionDate { get; set; }

        [JsonProperty("4.19")]
        public string TransactionTime { get; set; }

        [JsonProperty("4.29")]
        public string GaldenoTicketNumber { get; set; }

        [JsonProperty("4.4.4")]
        public string CardHolderName { get; set; }

        [JsonProperty("4.43")]
        public string KINumber { get; set; }

        [JsonProperty("4.45")]
        public string KIType { get; set; }

        [JsonProperty("5.13")]
        public string POSID { get; set; }

        [JsonProperty("5.14")]
        public string APPID { get; set; }

        [JsonProperty("5.15")]
        public string CCTID { get; set; }

        [JsonProperty("5.16")]
        public string POSTID { get; set; }

        [JsonProperty("6.46")]
        public string CustomerIdentifier { get; set; }

        [JsonProperty("71.4")]
        public string ReceiptToken { get; set; }

        [JsonProperty("71.5")]
        public string TransactionToken { get; set; }

        [JsonProperty("72.1")]
        public string CardType { get; set; }

        /// <summary>
        /// ResponseCode (72.2) and ProcessorResponseCode (72.21) are separate keys, so either can
        /// be present while the other stays null.
        /// </summary>
        [JsonProperty("72.2")]
        public string ResponseCode { get; set; }

        [JsonProperty("72.3")]
        public string ApprovalCode { get; set; }

        /// <summary>
        /// Amounts such as 72.4, 72.5, 72.11 and 72.19 stay text, so a value like "12.50" keeps its
        /// exact digits and any leading zeros. Any arithmetic needs an explicit parse by the
        /// caller.
        /// </summary>
        [JsonProperty("72.4")]
        public string TotalApprovedAmount { get; set; }

        [JsonProperty("72.5")]
        public string BalanceAmount { get; set; }

        [JsonProperty("72.6")]
        public string AuthorizationResponseText { get; set; }

        [JsonProperty("72.7")]
        public string AddressVerificationResultCode { get; set; }

        [JsonProperty("72.8")]
        public string ProcessorSequenceCounter { get; set; }

        [JsonProperty("72.9")]
        public string GaldeNoTransactionID { get; set; }

        [JsonProperty("72.10")]
        public string PartialTenderFlag { get; set; }

        [JsonProperty("72.11")]
        public string PartialTenderAmount { get; set; }

        /// <summary>
        /// CardList, VoidTransDetails and ProcessorInfo are plain strings. If the JSON places an
        /// object or array under one of these keys instead of a string, deserialization of the
        /// whole response fails.
        /// </summary>
        [JsonProperty("72.12")]
        public string CardList { get; set; }

        [JsonProperty("72.13")]
        public string VoidTransDetails { get; set; }

        [JsonProperty("72.14")]
        public string PartialCard { get; set; }

        [JsonProperty("72.15")]
        public string ProcessorInfo { get; set; }

        [JsonProperty("72.16")]
        public string CardIdentifier { get; set; }

        [JsonProperty("72.17")]
        public string HsmFlag { get; set; }

        [JsonProperty("72.18")]
        public string MACValue { get; set; }

        [JsonProperty("72.19")]
        public string OriginalTransactionAmount { get; set; }

        [JsonProperty("72.20")]
        public string OriginalTransactionType { get; set; }

        [JsonProperty("72.21")]
        public string ProcessorResponseCode { get; set; }

        [JsonProperty("72.22")]
        public string ProcessorReferenceNumber { get; set; }

        [JsonProperty("72.23")]
        public string OpentoPayAmount { get; set; }

        [JsonProperty("72.24")]
        public string OpentoBuy { get; set; }

        /// <summary>
        /// The 72.x tags jump from 72.24 to 72.28 and then to 72.41. Keys in the gaps have no
        /// property and are dropped when read under default settings.
        /// </summary>
        [JsonProperty("72.28")]
        public string ProcessorMerchantID { get; set; }

        [JsonProperty("72.41")]
        public string ProcessorKeyFlag { get; set; }

        [JsonProperty("73.2")]
        public string RegistrationPromptDetails { get; set; }

        [JsonProperty("74.1")]
        public string LoyaltyMessage { get; set; }

        [JsonProperty("74.2")]
        public string LoyaltyAmount { get; set; }

        [JsonProperty("74.3")]
        public string LoyaltyPoint { get; set; }

        /// <summary>
        /// The 75.x values are kept as received text. Nothing here converts or checks their
        /// encoding, so any decoding belongs to the code that consumes them.
        /// </summary>
        [JsonProperty("75.1")]
        public string ProcessorPINKey { get; set; }

        [JsonProperty("75.2")]
        public string ProcessorMACKey { get; set; }

        [JsonProperty("75.3")]
        public string ProcessorFieldEncryptionKey { get; set; }

        [JsonProperty("75.4")]
        public string GaldeNoAESKey { get; set; }

        [JsonProperty("75.5")]
        public string GaldeNoRSAKey { get; set; }

        [JsonProperty("75.6")]
        public string RSAKeyExpirationDate { get; set; }

        [JsonProperty("75.7")]
        public string RSAExpiryFlag { get; set; }

        [JsonProperty("8.1")]
        public string EMVData { get; set; }

        /// <summary>
        /// Tags "4.4.1" and "4.4.4" are flat keys like every other tag and do not sit beside "4.43"
        /// or "4.45" in any shared object.
        /// </summary>
        [JsonProperty("4.4.1")]
        public string AccountNumber { get; set; }

        [JsonProperty("6.30")]
        public string FirstName { get; set; }

        [JsonProperty("6.31")]
        public string MiddleName { get; set; }

        [JsonProperty("6.32")]
        public string LastName { get; set; }

        [JsonProperty("6.33")]
        public string AddressLine1 { get; set; }

        [JsonProperty("6.34")]
        public string AddressLine2 { get; set; }

        [JsonProperty("6.36")]
        public string City { get; set; }

        [JsonProperty("6.37")]
        public string StateCode { get; set; }

        [JsonProperty("6.38")]
        public string ZipCode { get; set; }

        /// <summary>
        /// The 400.x keys run from 1 through 10 and then jump to 13.
        /// </summary>
        [JsonProperty("400.1")]
        public string PacketType { get; set; }

        [JsonProperty("400.2")]
        public string RequestStatus { get; set; }

        [JsonProperty("400.3")]
        public string ScreenId { get; set; }

        [JsonProperty("400.4")]
        public string OfflineTicketNumber { get; set; }

        [JsonProperty("400.5")]
        public string RequestStatusText { get; set; }

        /// <summary>
        /// The offline counts at 400.6 to 400.10 are strings, so "0" and a missing key (null) stay
        /// distinct and callers must handle both.
        /// </summary>
        [JsonProperty("400.6")]
        public string OfflineTxNCount { get; set; }

        [JsonProperty("400.7")]
        public string OfflineSignatureCount { get; set; }

        [JsonProperty("400.8")]
        public string OfflineReversalCount { get; set; }

        [JsonProperty("400.9")]
        public string OfflineRefundCount { get; set; }

        [JsonProperty("400.10")]
        public string OfflineVoidCount { get; set; }

        [JsonProperty("400.13")]
        public string BELTETRAEventType { get; set; }

        [JsonProperty("302.85")]
        public string BELTETRAEncryptionSupport { get; set; }

        /// <summary>
        /// The 302.x address fields are unvalidated text with no check of their address format.
        /// </summary>
        [JsonProperty("302.66")]
        public string IPAddress { get; set; }

        [JsonProperty("302.67")]
        public string DNS1Address { get; set; }

        [JsonProperty("302.68")]
        public string DNS2Address { get; set; }

        [JsonProperty("302.69")]
        public string GatewayAddress { get; set; }

        [JsonProperty("302.70")]
        public string SubnetMaskAddress { get; set; }

        /// <summary>
        /// This is the last key. Serialization writes it last because it is declared last, even
        /// though "303.45" sorts below the 400.x tags.
        /// </summary>
        [JsonProperty("303.45")]
        public string BackwordCompatibilityMatrix { get; set; }
    }
}
