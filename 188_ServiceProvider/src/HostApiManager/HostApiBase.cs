/*
 * Builds outgoing envelopes and opens incoming ones with static helpers and three plain data
 * classes. Outgoing JSON is hex-encoded and framed, placed in one carrier field and stamped with
 * local time. It is then serialized with null properties dropped, so each envelope shows only the
 * fields its builder set. Incoming text is read into HostResponse first.
 * ParseFormFactorInstallationResponse then cuts the framed hex out of formFactorInstallation,
 * decodes it and reads it as FormFactorInstallation, so that kind of reply must carry both layers.
 */
using System;
using Newtonsoft.Json;
using UtilityManager;

namespace ServiceProvider.HostApiManager
{
    /// <summary>
    /// Envelope of the host API: a request or reply carries its JSON as hex text between "STX" and
    /// "ETX", in payload (transactions, key exchange) or in formFactorInstallation (registration
    /// and installation methods, named by methodName).
    /// </summary>
    public class HostApiBase
    {
        public class HostRequest
        {
            public string encryptionFlag { get; set; }
            public string formFactorId { get; set; }
            public string txnDateTime { get; set; }
            public string payload { get; set; }
            public string methodName { get; set; }
            public string formFactorInstallation { get; set; }
        }

        public class HostResponse
        {
            /// <summary>
            /// This is a plain field that defaults to true, so a reply that lacks responseStatus
            /// still reads as true after deserialization.
            /// </summary>
            public bool responseStatus = true;
            public string encryptionFlag { get; set; }
            public string formFactorId { get; set; }
            public string response { get; set; }
            public string responseCode { get; set; }
            public string txnDateTime { get; set; }
            public bool flgAESDK_DEC_FAILED { get; set; }
            public string formFactorInstallation { get; set; }
        }

        /// <summary>
        /// Installation details of a form factor (terminal or SDK) as the host's
        /// formFactorInstallation methods send and answer them.
        /// </summary>
        public class FormFactorInstallation
        {
            public string ResponseCode { get; set; }
            public string ResponseText { get; set; }
            public string EventType { get; set; }
            public string FileName { get; set; }
            public string HostIp { get; set; }
            public string PortNumber { get; set; }
            public string HostPath { get; set; }
            public string HostUsername { get; set; }
            public string HostPassword { get; set; }
            public string IsAdeAvailable { get; set; }
            public string MacAddress { get; set; }
            public string MerchantId { get; set; }
            public string StoreId { get; set; }
            public string TerminalId { get; set; }
            public string ZipCode { get; set; }
            public string OsVersion { get; set; }
            public string GaldenoPrimaryUrl { get; set; }
            public string GaldenoSecondaryUrl { get; set; }
            public string SmPrimaryUrl { get; set; }
            public string SmAllow { get; set; }
            public string CurrencyCode { get; set; }
            public string AuthTimeout { get; set; }
            public string SerialNumber { get; set; }
            public string CurrentApplicationVersion { get; set; }
        }

        /// <summary>
        /// Sets encryptionFlag to "0" and leaves methodName and formFactorInstallation null. The
        /// timestamp is ddMMyyyyHHmmss on a 24-hour clock, so it is always 14 digits.
        /// </summary>
        public static string BuildHostRequest(string strJson)
        {
            var request = new HostRequest
            {
                encryptionFlag = "0",
                txnDateTime = DateTime.Now.ToString("ddMMyyyyHHmmss"),
                payload = "STX" + AesdkMethod.ConvertStringToHex(strJson) + "ETX"
            };
            // With NullValueHandling.Ignore, the unset formFactorId, methodName and
            // formFactorInstallation are left out of the JSON rather than sent as null.
            return JsonConvert.SerializeObject(request, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        /// <summary>
        /// Unlike BuildHostRequest, this sets no encryptionFlag, so the envelope omits it along
        /// with payload and formFactorId.
        /// </summary>
        public static string BuildFormFactorInstallationRequest(string strMethodName, string strJson)
        {
            var request = new HostRequest
            {
                methodName = strMethodName,
                txnDateTime = DateTime.Now.ToString("ddMMyyyyHHmmss"),
                formFactorInstallation = "STX" + AesdkMethod.ConvertStringToHex(strJson) + "ETX"
            };
            return JsonConvert.SerializeObject(request, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public static HostResponse ParseHostResponse(string strResponse)
        {
            return JsonConvert.DeserializeObject<HostResponse>(strResponse);
        }

        /// <summary>
        /// The installation details inside a host reply's formFactorInstallation.
        /// </summary>
        public static FormFactorInstallation ParseFormFactorInstallationResponse(string strResponse)
        {
            HostResponse response = ParseHostResponse(strResponse);
            // A reply without formFactorInstallation is passed to Between as empty text rather
            // than null.
            string strHex = AesdkMethod.Between(response.formFactorInstallation ?? string.Empty, "STX", "ETX");
            // The decoded text must be JSON whose property names match FormFactorInstallation.
            // With Json.NET's default settings, names are matched case-insensitively, and
            // unmatched names are skipped, which leaves those properties null.
            return JsonConvert.DeserializeObject<FormFactorInstallation>(AesdkMethod.ConvertHexToString(strHex));
        }
    }
}
