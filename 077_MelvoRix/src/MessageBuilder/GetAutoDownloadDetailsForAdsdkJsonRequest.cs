/*
 * Forwards an auto-download request to the host after rewriting its embedded payload, then answers
 * the caller with a one-word download status. The three-argument ProcessRequest strips the literal
 * STX and ETX markers from formFactorInstallation and hex-decodes the JSON inside. It records the
 * key-download flag, job ID and model name in the shared static AesdkVariable, sets field 92.19.25
 * to AesdkConfig.TERMINAL_ID, re-encodes the payload and sends only the HostRequest to the host.
 * ParseGetAutoDownloadDetailsResponse turns the host reply into a FormFactorInstallation that is
 * handed back through the ref parameter. BuildGetAutoDownloadDetailsForAdsdkResponse wraps
 * DOWNLOADAVAILABLE or DOWNLOADFAILED in the reply envelope, and only an empty or incomplete host
 * result also posts an upgrade-status event.
 */
using SelnoRo;
using MelvoRix.AutoInstall;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceProvider.HostApiManager;
using System;
using UtilityManager;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Doubles as the JSON shape of the incoming request: ProcessRequest deserializes a fresh
    /// instance from the caller's text rather than reading this instance's properties.
    /// </summary>
    public class GetAutoDownloadDetailsForAdsdkJsonRequest : MessageBase
    {
        private static readonly ILog Log = LogManager.GetLogger("GetAutoDownloadDetails");
        public GetAutoDownloadDetailsForAdsdkRequest GetAutoDownloadDetailsForAdsdkRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// The single-argument entry point inherited from MessageBase returns an empty string here;
        /// the download flow runs only through the overload that also hands back the host details
        /// by ref.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            return string.Empty;
        }
        /// <summary>
        /// objResponse is overwritten with the parsed host result, or null, once the host has
        /// replied; if an exception is thrown before that point it keeps whatever the caller passed
        /// in. The return value is always a serialized DownloadStatus envelope, or an empty string
        /// if building that envelope itself fails.
        /// </summary>
        public string ProcessRequest(int intThreadId, string strRequest, ref HostApiBase.FormFactorInstallation objResponse)
        {
            string strResponse = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessGetAutoDownloadDetailsForAdsdkRequest: Received download request from PED");
                SerialMxInstallation objSerialMxInstallation = new SerialMxInstallation();
                GetAutoDownloadDetailsForAdsdkJsonRequest objGetAutoDownloadDetailsForAdsdkJsonRequest = JsonConvert.DeserializeObject<GetAutoDownloadDetailsForAdsdkJsonRequest>(strRequest);
                // Replace removes the literal text STX and ETX wherever it appears, not just at
                // the ends. A missing GetAutoDownloadDetailsForAdsdkRequest, HostRequest or
                // formFactorInstallation throws here and ends in DOWNLOADFAILED.
                string strFormFactorInstallation = objGetAutoDownloadDetailsForAdsdkJsonRequest.GetAutoDownloadDetailsForAdsdkRequest.HostRequest.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                Log.Info("FormFactorInstallation: " + strFormFactorInstallation);
                string strData = AesdkMethod.ConvertHexToString(strFormFactorInstallation);
                Log.Info("Convert Hex To String: " + strData);
                // The decoded text must be a JSON object; anything else makes JObject.Parse throw,
                // which also ends in DOWNLOADFAILED.
                var jsonObject = JObject.Parse(strData);

                // The flag, job ID and model name are static shared state, read later by the
                // failure event below; when a key is absent, the previous request's value stays in
                // place.
                if (jsonObject.ContainsKey("91.1.5"))
                {
                    var strDownComponentType = jsonObject["91.1.5"]?.Value<string>();

                    // Determine if key download is required or not
                    if (strDownComponentType == "12" || strDownComponentType == "14")
                    {
                        // Component type "12" or "14" turns the flag on; any other value, such as
                        // "13" or a null entry, turns it off.
                        AesdkVariable.IsSecureKeyDownload = true;
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Key download request received from BELTETRA");
                    }
                    else
                    {
                        AesdkVariable.IsSecureKeyDownload = false;
                    }
                }
                if (jsonObject.ContainsKey("92.19.26"))
                {
                    var JobID = jsonObject["92.19.26"]?.Value<string>();
                    AesdkVariable.JobID = JobID;
                }
                if (jsonObject.ContainsKey("3.2"))
                {
                    var ModelName = jsonObject["3.2"]?.Value<string>();
                    AesdkVariable.ModelName = ModelName;
                }

                // The key is rewritten as text, not through jsonObject. If it is present, only the
                // exact compact form "92.19.25":"" is replaced, so a non-empty value or one with
                // spaces around the colon is sent as is. If it is absent, the last character is
                // taken to be the closing brace and is swapped for the new member: {"3.2":"M"}
                // becomes {"3.2":"M","92.19.25":"<TERMINAL_ID>"}.
                if (jsonObject.ContainsKey("92.19.25"))
                    strData = strData.Replace("\"92.19.25\":\"\"", "\"92.19.25\":\"" + AesdkConfig.TERMINAL_ID + "\"");
                else
                {
                    strData = strData.Remove(strData.Length - 1, 1);
                    strData += ",\"92.19.25\":\"" + AesdkConfig.TERMINAL_ID + "\"}";
                }

                // The edited JSON is hex-encoded again and rewrapped in the literal STX and ETX
                // markers that were removed above.
                objGetAutoDownloadDetailsForAdsdkJsonRequest.GetAutoDownloadDetailsForAdsdkRequest.HostRequest.formFactorInstallation = "STX" + AesdkMethod.ConvertStringToHex(strData) + "ETX";

                // Only HostRequest is serialized for the host; the caller's Length and
                // AdditionalInfo values are not sent.
                var strHostRequest = JsonHelper.SerializeJson(objGetAutoDownloadDetailsForAdsdkJsonRequest.GetAutoDownloadDetailsForAdsdkRequest.HostRequest, false, false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built GetAutoDownloadDetailsForAdsdk request for host");

                // REGISTRATION_TIME_OUT is scaled by 1000 before it is passed as the timeout, so a
                // setting of 30 is passed as 30000.
                strResponse = HostCommunicationManager.ProcessRequest(strHostRequest, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "07");
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received GetAutoDownloadDetails response from host");

                objResponse = ParseGetAutoDownloadDetailsResponse(intThreadId, strResponse);

                // A download counts as available only when all five connection fields are
                // non-empty; a null objResponse from a failed parse fails the first check.
                if (!string.IsNullOrEmpty(objResponse?.HostIp) && !string.IsNullOrEmpty(objResponse?.HostUsername) &&
                        !string.IsNullOrEmpty(objResponse?.HostPassword) && !string.IsNullOrEmpty(objResponse?.HostPath) &&
                        !string.IsNullOrEmpty(objResponse?.FileName))
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Download details received from host, starting download process.");

                    // The reply to the caller carries only the status word; the host address,
                    // credentials, path and file name travel back through objResponse.
                    strResponse = BuildGetAutoDownloadDetailsForAdsdkResponse(intThreadId, "DOWNLOADAVAILABLE");
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received invalid response data from host for auto download details: " + strResponse);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "SCP details not received, Send download failed response to PED: <<DOWNLOADFAILED>>");
                    // objResponse is null whenever parsing failed. In that case the failure event
                    // is posted without the host-supplied event type, OS version and MAC address.
                    objSerialMxInstallation.PostConfirmEventUpgradeStatus(AesdkConfig.BELTETRA_TERMINAL_ID, "016", "SCP DOWNLOAD FAILED", objResponse?.EventType, objResponse?.OsVersion, objResponse?.MacAddress, AesdkVariable.ModelName, AesdkConstant.Installation_FormFactorCode.InstallAPKToBELTETRA, AesdkVariable.JobID, 1);
                    strResponse = BuildGetAutoDownloadDetailsForAdsdkResponse(intThreadId, "DOWNLOADFAILED");
                }

                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessGetAutoDownloadDetailsForAdsdkRequest: " + strResponse);
            }
            catch (Exception ex)
            {
                // An exception anywhere above yields DOWNLOADFAILED without posting the
                // upgrade-status event that the incomplete-response branch posts.
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessGetAutoDownloadDetailsForAdsdkRequest: " + ex.Message);
                strResponse = BuildGetAutoDownloadDetailsForAdsdkResponse(intThreadId, "DOWNLOADFAILED");
            }
            return strResponse;
        }

        /// <summary>
        /// Splits the host reply on the U+001C separator. Field 0 is the communication status, and
        /// when it equals HOST_COMM_STATUS_00, field 1 is the payload that is parsed into
        /// FormFactorInstallation. Any other status returns null. A status-00 reply without a
        /// second field, or a null reply, also returns null because the resulting exception is
        /// caught.
        /// </summary>
        public HostApiBase.FormFactorInstallation ParseGetAutoDownloadDetailsResponse(int intThreadId, string strHostResponse)
        {
            try
            {
                string[] strHostResponseParts = strHostResponse.Split(new char[] { '\u001C' });

                if (strHostResponseParts.Length > 0 && strHostResponseParts[0] == Constants.HOST_COMM_STATUS_00)
                {
                    var objHostResponse = ServiceProvider.HostApiManager.HostApiBase.ParseHostResponse(strHostResponseParts[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ParseGetAutoDownloadDetailsResponse: Host Response De-serialized");

                    var objResponse = ServiceProvider.HostApiManager.HostApiBase.ParseFormFactorInstallationResponse(strHostResponseParts[1]);

                    // A null objResponse throws on this log line, so the caller gets null through
                    // the catch rather than a null dereference later.
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ParseGetAutoDownloadDetailsResponse - ResponseCode: " + objResponse.ResponseCode + ", ResponseText: " + objResponse.ResponseText);
                    return objResponse;

                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ParseGetAutoDownloadDetailsResponse: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Wraps a status word such as DOWNLOADAVAILABLE or DOWNLOADFAILED in
        /// GetAutoDownloadDetailsForAdsdkJsonResponse and leaves AdditionalInfo unset; if
        /// serialization throws, the caller gets an empty string.
        /// </summary>
        public string BuildGetAutoDownloadDetailsForAdsdkResponse(int intThreadId, string responseText)
        {
            try
            {
                GetAutoDownloadDetailsForAdsdkJsonResponse objGetAutoDownloadDetailsForAdsdkJsonResponse = new GetAutoDownloadDetailsForAdsdkJsonResponse();
                objGetAutoDownloadDetailsForAdsdkJsonResponse.GetAutoDownloadDetailsForAdsdkResponse = new GetAutoDownloadDetailsForAdsdkResponse();
                objGetAutoDownloadDetailsForAdsdkJsonResponse.GetAutoDownloadDetailsForAdsdkResponse.DownloadStatus = responseText;
                return JsonHelper.SerializeJson(objGetAutoDownloadDetailsForAdsdkJsonResponse, false, false);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildGetAutoDownloadDetailsForAdsdkResponse: " + ex.Message);
                return string.Empty;
            }
        }
    }

    public class GetAutoDownloadDetailsForAdsdkResponse
    {
        public string DownloadStatus { get; set; }
    }

    public class GetAutoDownloadDetailsForAdsdkJsonResponse
    {
        public GetAutoDownloadDetailsForAdsdkResponse GetAutoDownloadDetailsForAdsdkResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
