/*
 * Builds the getDummyTemplateDownloadDetails host request from a form factor code, model name and
 * OS version, wrapped by HostApiBase. It returns an empty string if building throws.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using UtilityManager;

namespace ServiceProvider.HostApiManager
{
    /// <summary>
    /// Host request "getDummyTemplateDownloadDetails": where the placeholder template for a form
    /// factor's model and OS version is downloaded from.
    /// </summary>
    public class GetDummyTemplateDownloadDetails
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }
        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }
        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }
        [JsonProperty("3.21")]
        public string API_Version { get; set; }

        /// <summary>
        /// This builder shares its name and log text with the one in GetAutoInstallationDetails, so
        /// callers tell the two apart only by class. The request it produces names
        /// getDummyTemplateDownloadDetails.
        /// </summary>
        public static string BuildGetAutoInstallationDetailsRequest(AesdkConstant.Installation_FormFactorCode formFactorCode, string strModelName, string strOsVersion)
        {
            string strRequest = string.Empty;
            try
            {
                // Only four keys are sent. The form factor code goes out as the enum's integer
                // value written as text.
                var request = new GetDummyTemplateDownloadDetails
                {
                    FormFactor_Code = Convert.ToString((int)formFactorCode),
                    FormFactor_Model_Name = strModelName,
                    FormFactor_OS_Version = strOsVersion,
                    API_Version = AesdkConfig.API_VERSION
                };
                strRequest = HostApiBase.BuildFormFactorInstallationRequest("getDummyTemplateDownloadDetails", JsonHelper.SerializeJson(request));
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in BuildGetAutoInstallationDetailsRequest: " + ex.Message);
            }
            return strRequest;
        }
    }
}
