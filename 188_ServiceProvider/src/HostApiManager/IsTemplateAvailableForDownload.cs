/*
 * Builds the request body that asks the host whether a template is available for download.
 * BuildIsTemplateAvailableRequest fills a new instance with the terminal ID and serial string from
 * AesdkConfig, plus the caller's MAC address, model, OS version and form factor code. It leaves
 * the part hash and both memory fields empty. That object is serialized to JSON and wrapped by
 * HostApiBase under the operation name "isTemplateAvailableForDownload". Any exception is logged
 * and yields an empty string.
 */
using System;
using UtilityManager;
using Newtonsoft.Json;
using System.Reflection;

namespace ServiceProvider.HostApiManager
{
    public class IsTemplateAvailableForDownload
    {
        /// <summary>
        /// Each JsonProperty name is the dotted numeric key used in place of the C# property name;
        /// the keys are not contiguous, e.g. 2.2 is followed by 3.1.
        /// </summary>
        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("2.1")]
        public string Serial_String { get; set; }

        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }

        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }

        [JsonProperty("91.1.1")]
        public string FormFactor_Part_Hash { get; set; }

        [JsonProperty("91.1.2")]
        public string FormFactor_Total_Memory { get; set; }

        [JsonProperty("91.1.3")]
        public string Formfactor_Available_Memory { get; set; }
        /// <summary>
        /// JobId has no numeric key attribute and is never assigned by
        /// BuildIsTemplateAvailableRequest.
        /// </summary>
        public string JobId { get; set; }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A fresh object is built from the arguments and config, so properties already set on the
        /// instance this is called on are not sent.
        /// </summary>
        public string BuildIsTemplateAvailableRequest(string strMacId, string strModelName, string strOsVersion, string strFormFactorCode)
        {
            // Starts empty so that a throw in serializing or wrapping returns the empty string.
            string strRequest = string.Empty;
            try
            {
                IsTemplateAvailableForDownload objIsTemplateAvailableForDownload = new IsTemplateAvailableForDownload()
                {
                    Terminal_Id = AesdkConfig.BELTETRA_TERMINAL_ID,
                    Serial_String = AesdkConfig.BELTETRA_SERIAL_NUMBER,
                    MAC_Address = strMacId,
                    FormFactor_Code = strFormFactorCode,
                    FormFactor_Model_Name = strModelName,
                    FormFactor_OS_Version = strOsVersion,
                    FormFactor_Part_Hash = string.Empty,
                    FormFactor_Total_Memory = string.Empty,
                    Formfactor_Available_Memory = string.Empty
                };

                strRequest = JsonHelper.SerializeJson(objIsTemplateAvailableForDownload);
                // The bare JSON becomes the payload of the wrapped request; the wrapped form
                // replaces it as the return value.
                strRequest = HostApiBase.BuildFormFactorInstallationRequest("isTemplateAvailableForDownload", strRequest);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in BuildIsTemplateAvailableRequest: " + ex.Message);
            }
            return strRequest;
        }
    }
}
