/*
 * Builds the request that asks the host which installation it holds for a form factor. The
 * caller's identifiers are copied into one object, serialized under numeric keys and wrapped by
 * HostApiBase under the method name getAutoInstallationDetails. The static builder is the only way
 * in, and it returns an empty string when any step throws.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using UtilityManager;

namespace ServiceProvider.HostApiManager
{
    /// <summary>
    /// Host request "getAutoInstallationDetails": which installation (OS, templates, registration
    /// details) the host has for a form factor.
    /// </summary>
    public class GetAutoInstallationDetails
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [JsonProperty("91.2.1")]
        public string Client_Identifier { get; set; }
        [JsonProperty("91.2.2")]
        public string Store_Identifier { get; set; }
        [JsonProperty("91.2.3")]
        public string Installation_Type { get; set; }
        [JsonProperty("91.2.4")]
        public string FormFactor_Type { get; set; }
        /// <summary>
        /// Serial_Number and MAC_Address use the device keys 2.1 and 2.2. Key 2.2 carries the MAC
        /// address in ConfirmUpgradeEventStatus as well, so both requests present that value under
        /// the same key.
        /// </summary>
        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }
        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }
        [JsonProperty("3.2")]
        public string Model_Name { get; set; }
        [JsonProperty("15.6")]
        public string Injected_Serial_Number { get; set; }
        [JsonProperty("3.21")]
        public string API_Version { get; set; }
        [JsonProperty("3.5")]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// The SDK's own registrations (isAESDKRegistration) carry the SDK version; the corporate
        /// and POS ids name the client and store.
        /// </summary>
        public static string BuildGetAutoInstallationDetailsRequest(string strInstallationType, string strFormFactorType, string strSerialNumber, string strMacAddress,
            string strModelName, string strInjectedSerialNumber, string strCorpId, string strPosId, bool isAESDKRegistration, bool isAESDKSelfRegistration)
        {
            string strRequest = string.Empty;
            try
            {
                // Either registration flag on its own is enough to include the version. When both
                // are false, SoftwareVersion is set to an empty string rather than left null, so
                // the property is still handed to the serializer with a value.
                var request = new GetAutoInstallationDetails
                {
                    Client_Identifier = strCorpId,
                    Store_Identifier = strPosId,
                    Installation_Type = strInstallationType,
                    FormFactor_Type = strFormFactorType,
                    Serial_Number = strSerialNumber,
                    MAC_Address = strMacAddress,
                    Model_Name = strModelName,
                    Injected_Serial_Number = strInjectedSerialNumber,
                    API_Version = AesdkConfig.API_VERSION,
                    SoftwareVersion = isAESDKRegistration || isAESDKSelfRegistration ? AesdkMethod.GetAesdkVersion() : string.Empty
                };
                strRequest = HostApiBase.BuildFormFactorInstallationRequest("getAutoInstallationDetails", JsonHelper.SerializeJson(request));
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in BuildGetAutoInstallationDetailsRequest: " + ex.Message);
            }
            // An empty return means the build failed. The error text goes only to the log, behind
            // the thread id prefix.
            return strRequest;
        }
    }
}
