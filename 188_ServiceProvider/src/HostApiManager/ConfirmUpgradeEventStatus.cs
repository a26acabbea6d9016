/*
 * Gathers the outcome of an installation or upgrade into one object whose properties serialize
 * under dotted numeric keys, then wraps that JSON in the host's formFactorInstallation envelope
 * through HostApiBase. The single static builder is the only entry point. Callers get back the
 * envelope string, or an empty string if any step throws.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using UtilityManager;

namespace ServiceProvider.HostApiManager
{
    /// <summary>
    /// Host request "confirmUpgradeEventStatus": the outcome of an installation or upgrade event
    /// of a form factor.
    /// </summary>
    public class ConfirmUpgradeEventStatus
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The wire keys are the JsonProperty strings, not the property names. Renaming a property
        /// leaves the message unchanged, while changing a key changes it.
        /// </summary>
        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }
        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }
        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }
        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }
        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }
        [JsonProperty("91.1.5")]
        public string Event_Type { get; set; }
        [JsonProperty("91.1.6")]
        public string Status_Code { get; set; }
        [JsonProperty("91.1.7")]
        public string Status_Message { get; set; }
        [JsonProperty("91.1.13")]
        public string Number_of_Attempts { get; set; }
        [JsonProperty("92.19.26")]
        public string Job_ID { get; set; }
        [JsonProperty("3.21")]
        public string API_Version { get; set; }

        public static string BuildConfirmUpgradeRequest(string strTerminalId, string strStatusCode, string strStatusMessage, string strEventType, string strOsVersion,
            string strMacAddress, string strModelName, AesdkConstant.Installation_FormFactorCode formFactorCode, string strJobId, int intAttempts)
        {
            string strRequest = string.Empty;
            try
            {
                // formFactorCode and intAttempts are the only inputs that are not strings, and
                // both become decimal text. An attempt count of 3 becomes "3", and the enum goes
                // out as its integer value rather than its name.
                var request = new ConfirmUpgradeEventStatus
                {
                    Terminal_Id = strTerminalId,
                    MAC_Address = strMacAddress,
                    FormFactor_Code = Convert.ToString((int)formFactorCode),
                    FormFactor_Model_Name = strModelName,
                    FormFactor_OS_Version = strOsVersion,
                    Event_Type = strEventType,
                    Status_Code = strStatusCode,
                    Status_Message = strStatusMessage,
                    Number_of_Attempts = Convert.ToString(intAttempts),
                    Job_ID = strJobId,
                    API_Version = AesdkConfig.API_VERSION
                };
                strRequest = HostApiBase.BuildFormFactorInstallationRequest("confirmUpgradeEventStatus", JsonHelper.SerializeJson(request));
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in BuildConfirmUpgradeRequest: " + ex.Message);
            }
            // strRequest stays empty when serialization or wrapping throws, so callers must treat
            // an empty string as a failed build. The exception itself reaches only the log.
            return strRequest;
        }
    }
}
