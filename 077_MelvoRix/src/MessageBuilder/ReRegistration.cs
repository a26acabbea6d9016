/*
 * Handles a PED's re-registration request, deciding whether the host must be contacted and, on
 * host success, recording the terminal locally. ProcessRequest reads the terminal ID and serial
 * number from the hex-encoded form-factor payload; when both equal the values held in AesdkConfig
 * and the database check confirms the terminal, it replies IsPedRegistered "Y" at once. Otherwise
 * ReRegisterBELTETRA refuses while offline transaction records exist, patches several payload
 * fields, sends the request to the host and hands the reply to BuildReRegistartionResponse. A host
 * success triggers InsertTerminalDetails, which rewrites the TidSetup table, the config settings
 * and the in-memory AesdkConfig values that the next ProcessRequest compares against.
 */
using SelnoRo;
using MelvoRix.AutoInstall;
using MelvoRix.MessageBuilder;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceProvider.HostApiManager;
using static ServiceProvider.HostApiManager.HostApiBase;
using static ServiceProvider.HostApiManager.RegisterFormFactor;
using ServiceProvider.SnfManager;
using System;
using System.Collections.Generic;
using System.Threading;
using UtilityManager;
using UtilityManager.SecurityManager;
using ServiceProvider.StateManager;
using System.Runtime.InteropServices;
using System.Net;


namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Shape of the request body; this file reads only HostRequest, not Length.
    /// </summary>
    public class ReRegistrationRequest
    {
        public HostRequest HostRequest { get; set; }
        public string Length { get; set; }
    }
    /// <summary>
    /// The helper fields below belong to the instance running ProcessRequest, not to the objRequest
    /// deserialized inside it.
    /// </summary>
    public class ReRegistrationJsonRequest : MessageBase
    {
        private static readonly ILog Log = LogManager.GetLogger("ReRegistration");
        public ReRegistrationRequest ReRegistrationRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        SerialMxInstallation objSerialMxInstallation = new SerialMxInstallation();
        /// <summary>
        /// Shared by ProcessRequest (terminal lookup) and BuildReRegistartionResponse (table
        /// clear); InsertTerminalDetails creates its own handler instead.
        /// </summary>
        SnfDbHandler objSnfDbHandler = new SnfDbHandler();
        /// <summary>
        /// Any exception while parsing the request becomes {"NAK":{}}; otherwise both the short
        /// path and the host path end in a serialized ReRegistrationJsonResponse.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {

            string strResult = string.Empty;
            string strTerminalId = string.Empty;
            string strSerialNo = string.Empty;
            try
            {

                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ReRegistrationRequest: Received BELTETRA ReRegistration request from PED");

                ReRegistrationJsonRequest objRequest = JsonConvert.DeserializeObject<ReRegistrationJsonRequest>(strRequest);
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessReRegistrationRequest: Request De-serialized");

                // formFactorInstallation arrives as hex text framed by the literal markers STX and
                // ETX. Hex digits cannot contain S, T or X, so the replacements touch only the
                // framing, and hex-decoding the rest gives JSON that binds to
                // FormFactorInstallation.
                string strHostRequestParams = objRequest.ReRegistrationRequest.HostRequest.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                strHostRequestParams = AesdkMethod.ConvertHexToString(strHostRequestParams);
                FormFactorInstallation objFormFactorParams = JsonConvert.DeserializeObject<FormFactorInstallation>(strHostRequestParams);
                strTerminalId = objFormFactorParams.TerminalId;
                strSerialNo = objFormFactorParams.SerialNumber;
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Parsed formfactor params from ReRegistration Request");

                // Runs before the terminal checks, so it happens on the short path and the host
                // path alike; InsertTerminalDetails adds a status file again only after a
                // successful database insert.
                objSerialMxInstallation.DeleteStatusFile("DELETE");
                
                // Both the configured terminal ID and serial number must match; a PED that differs
                // in either one goes straight to the host path.
                if (AesdkConfig.BELTETRA_TERMINAL_ID == strTerminalId && AesdkConfig.BELTETRA_SERIAL_NUMBER == strSerialNo)
                {
                    // Even with matching config values, the host path is taken when this database
                    // check returns false.
                    bool trueOrFalse = objSnfDbHandler.IsBeltetraTIDExists(strTerminalId,1);
                    if (trueOrFalse == false)
                    {
                        strResult = ReRegisterBELTETRA(intThreadId, objRequest, objFormFactorParams);
                    }
                    else
                    {
                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Terminal is registered with ADSDK");
                        Thread.Sleep(200);
                        // The short reply sets only IsPedRegistered; HostResponse and both status
                        // codes are left unset.
                        ReRegistrationJsonResponse objReRegistrationResponse = new ReRegistrationJsonResponse();
                        objReRegistrationResponse.ReRegistrationResponse = new ReRegistrationResponse();
                        objReRegistrationResponse.ReRegistrationResponse.IsPedRegistered = "Y";
                        strResult = JsonHelper.SerializeJson(objReRegistrationResponse, false, false);
                    }
                }
                else
                {
                    Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Terminal is not registered with ADSDK");
                    strResult = ReRegisterBELTETRA(intThreadId, objRequest, objFormFactorParams);
                }

                
            }
            catch (Exception ex)
            {
                strResult = "{\"NAK\":{}}";
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessReRegistartionRequest: " + ex.Message);
            }


            return strResult;
        }

        /// <summary>
        /// Maps a host reply of FS-separated fields to a ReRegistrationJsonResponse and always
        /// returns JSON, never an empty string. By first field: "00" parses the host body and may
        /// store the terminal, "08" is the locally built offline-records refusal, and anything else
        /// copies the first two fields as status codes. objRequestFormFactorParams is needed only
        /// when the host answers "00" with a success code; the "08" and error callers omit it.
        /// </summary>
        public string BuildReRegistartionResponse(int intThreadId, string strHostResponse, FormFactorInstallation objRequestFormFactorParams = null)
        {

            try
            {

                string[] strTemp = strHostResponse.Split('\u001C');
                string strResponseCode = string.Empty;
                string strResponseText = string.Empty;
                string strHostBeltetra_Ad_Version = string.Empty;
                ReRegistrationJsonResponse objReRegistrationResponse = new ReRegistrationJsonResponse();
                objReRegistrationResponse.ReRegistrationResponse = new ReRegistrationResponse();
                if (strTemp != null && strTemp.Length > 0 && strTemp[0] == "00")
                {
                    HostResponse objTempHostResponse = HostApiBase.ParseHostResponse(strTemp[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildReRegistartionResponse: Response De-serialized");


                    string strHostRequestParams = objTempHostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    strHostRequestParams = AesdkMethod.ConvertHexToString(strHostRequestParams);

                    JObject jObject = JObject.Parse(strHostRequestParams);
                    // These two values are only logged; the success decision below uses
                    // Response_Code from a second parse of the same body.
                    if (jObject.ContainsKey("72.6") && jObject.ContainsKey("72.2"))
                    {
                        strResponseText = jObject["72.6"]?.Value<string>();
                        strResponseCode = jObject["72.2"]?.Value<string>();
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "BuildReRegistartionResponse - ResponseCode: " + strResponseCode + ", ResponseText: " + strResponseText);
                    }
                    RegisterFormFactorResponse objTempFFresponse = RegisterFormFactor.ParseRegisterFormFactorResponse(strTemp[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Current S/W version in Registration Request=>" + objTempFFresponse.Formfactor_Software_Version);


                    // This is a substring test, so a code such as "1000" passes as well as "000".
                    if (objTempFFresponse.Response_Code.Contains("000"))
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Store Terminal details into ADSDK database");
                        // The result only decides whether to log; the insert runs either way, and
                        // InsertTerminalDetails clears the table again before inserting.
                        bool isTrue = objSnfDbHandler.ClearTidSetupTable();
                        if (isTrue)
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Clear database before saving details");


                        // A null objRequestFormFactorParams here throws, and the catch returns an
                        // "N" response.
                        bool updateDB = InsertTerminalDetails(intThreadId, objRequestFormFactorParams.TerminalId, objRequestFormFactorParams.SerialNumber,
                            objRequestFormFactorParams.StoreId, objRequestFormFactorParams.MerchantId, objRequestFormFactorParams.CurrentApplicationVersion,
                            objRequestFormFactorParams.MacAddress, objRequestFormFactorParams.OsVersion);

                        // This is the only path that returns IsPedRegistered "Y" after a host
                        // exchange, with status "00" and the host response passed through.
                        if (updateDB)
                        {
                            objReRegistrationResponse.ReRegistrationResponse.HostResponse = objTempHostResponse;
                            objReRegistrationResponse.ReRegistrationResponse.HostCommStatusCode = strTemp[0] ?? string.Empty;
                            objReRegistrationResponse.ReRegistrationResponse.HttpStatusCode = string.Empty;
                            objReRegistrationResponse.ReRegistrationResponse.IsPedRegistered = "Y";

                            strHostResponse = JsonHelper.SerializeJson(objReRegistrationResponse, false, false);

                            return strHostResponse;
                        }
                        else
                        {
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Failed to update db, Terminal not registered with ADSDK");
                        }

                    }

                    // Reached when the host code lacks "000" or the database update failed: the
                    // host response is still included, but both status codes are blank and
                    // IsPedRegistered is "N".
                    objReRegistrationResponse.ReRegistrationResponse.HostResponse = objTempHostResponse ;
                    objReRegistrationResponse.ReRegistrationResponse.HostCommStatusCode = string.Empty;
                    objReRegistrationResponse.ReRegistrationResponse.HttpStatusCode = string.Empty;
                    objReRegistrationResponse.ReRegistrationResponse.IsPedRegistered = "N";
                    strHostResponse = JsonHelper.SerializeJson(objReRegistrationResponse, false, false);
                }
                else if (strTemp != null && strTemp.Length > 0 && strTemp[0] == "08")
                {
                    objReRegistrationResponse.ReRegistrationResponse.HostResponse = new HostResponse();
                    objReRegistrationResponse.ReRegistrationResponse.HostCommStatusCode = strTemp[0];
                    objReRegistrationResponse.ReRegistrationResponse.HttpStatusCode = string.Empty;
                    objReRegistrationResponse.ReRegistrationResponse.HostResponse.response = "OFFLINE TRANS FOUND"; // Message shown to the user; offline transactions must be uploaded first.
                    objReRegistrationResponse.ReRegistrationResponse.IsPedRegistered = "N";
                    strHostResponse = JsonHelper.SerializeJson(objReRegistrationResponse, false, false);
                }
                else
                {
                    objReRegistrationResponse.ReRegistrationResponse.HostResponse = new HostResponse();
                    objReRegistrationResponse.ReRegistrationResponse.HostCommStatusCode = strTemp[0];
                    // Any other status needs two fields; the error path in ReRegisterBELTETRA sends an
                    // FS-separated pair of empty strings for this reason.
                    objReRegistrationResponse.ReRegistrationResponse.HttpStatusCode = strTemp[1];
                    objReRegistrationResponse.ReRegistrationResponse.IsPedRegistered = "N";
                    strHostResponse = JsonHelper.SerializeJson(objReRegistrationResponse, false, false);
                }

                return strHostResponse;

            }
            catch (Exception ex)
            {
                ReRegistrationJsonResponse objReRegistrationResponse = new ReRegistrationJsonResponse();
                objReRegistrationResponse.ReRegistrationResponse = new ReRegistrationResponse();
                objReRegistrationResponse.ReRegistrationResponse.HostResponse = new HostResponse();
                objReRegistrationResponse.ReRegistrationResponse.HostCommStatusCode = string.Empty;
                objReRegistrationResponse.ReRegistrationResponse.HttpStatusCode = string.Empty;
                objReRegistrationResponse.ReRegistrationResponse.HostResponse.response = string.Empty;
                objReRegistrationResponse.ReRegistrationResponse.IsPedRegistered = "N";
                strHostResponse = JsonHelper.SerializeJson(objReRegistrationResponse, false, false);
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildReRegistrationResponse: " + ex.Message);
                return strHostResponse;
            }
        }

        /// <summary>
        /// Returns true only when the old rows were cleared and the new row was inserted; only then
        /// are the config settings and AesdkConfig updated. Each call uses its own SnfDbHandler.
        /// </summary>
        public bool InsertTerminalDetails(int intThreadId, string terminalID, string serialID, string storeID, string merchantID,
            string currentAppVersion, string macID, string osVersion)
        {

            TidSetup input = new TidSetup();
            SnfDbHandler _snfDbHandler = new SnfDbHandler();
            try
            {
                bool flag = _snfDbHandler.ClearTidSetupTable();

                // If clearing fails, nothing is inserted and the method returns false.
                if (flag)
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Previous details cleared from DB");
                    // Only the identifiers, application version, MAC address and OS version come
                    // from the PED's request; every other column is a fixed value.
                    input.MID = merchantID;
                    input.SID = storeID;
                    input.TID = terminalID;
                    input.OfflineAllowed = "1";
                    input.TransCountLimit = 100;// Maximum trans count - maintained by Ad-sdk
                    input.SerialID = serialID;
                    input.SeedKey = "SEED_KEY_PLACEHOLDER";
                    input.TransAmountLimit = 0.00;
                    input.RSA_Key = string.Empty; // Not to be used in sdk to sdk, to be used in Ad-sdk to host
                    input.TIDType = "1"; // 1 -> BELTETRA 
                    input.IsPaymentTID = "Y";
                    input.SMDeviceCode = "PMX";
                    input.CurrentApplicationVersion = currentAppVersion;
                    input.MacAddress = macID;
                    input.ApplicationName = "PED";
                    input.OSVersion = osVersion;
                    input.ConnectionType = "Serial";

                    bool res = _snfDbHandler.InsertInTidSetup(input, 1);

                    if (res)
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "New Terminal details added successfully in database");
                        // Persists the new identity under the CCT keys and marks the terminal
                        // registered, then mirrors it in the static AesdkConfig fields;
                        // ProcessRequest compares a later request's terminal ID and serial number
                        // against those fields.
                        Dictionary<string, string> KeyValuePairs = new Dictionary<string, string>();
                        KeyValuePairs.Add("CCTMERCHANTID", input.MID);
                        KeyValuePairs.Add("CCTSTOREID", input.SID);
                        KeyValuePairs.Add("CCTTERMINALID", input.TID);
                        KeyValuePairs.Add("CCTSERIALNUMBER", input.SerialID);
                        KeyValuePairs.Add("ISCCTREGISTERED", "Y");
                        AesdkConfig.UpdateConfigSettings(KeyValuePairs);

                        AesdkConfig.BELTETRA_TERMINAL_ID = input.TID;
                        AesdkConfig.BELTETRA_SERIAL_NUMBER = input.SerialID;
                        AesdkConfig.IS_BELTETRA_REGISTERED = true;
                        AesdkConfig.BELTETRA_STORE_ID = input.SID;
                        AesdkConfig.BELTETRA_MERCHANT_ID = input.MID;
                        SmHelper smHelper = new SmHelper();
                        smHelper.AddErrorStatus(terminalID); // Adding status file for ReRegistration
                        return res;
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "New Terminal details are not added in database, please try later");
                        return res;
                    }

                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Old Terminal details are not deleted,please try later");
                }
                // Reached only when ClearTidSetupTable returned false.
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "[InsertTerminalDetails] Exception : " + ex.Message.ToString());
                return false;
            }
            finally
            {
                input = null;
                _snfDbHandler = null;
            }
        }

        /// <summary>
        /// Returns the JSON from BuildReRegistartionResponse on every path, including errors, so
        /// the PED always receives an IsPedRegistered value.
        /// </summary>
        private string ReRegisterBELTETRA(int intThreadId, ReRegistrationJsonRequest objRequest, FormFactorInstallation objRequestFormFactorParams)
        {
            try
            {

                string strHostResponse = string.Empty;
                string strResult = string.Empty;

                SnfDbHandler dbHandler = new SnfDbHandler();
                // Any pending offline transaction record blocks re-registration: the host is not
                // contacted, and the reply is the "08" refusal built without form-factor params.
                int intOfflineFallBackRecCount = dbHandler.GetOfflineTransSnFCount();
                
                if (intOfflineFallBackRecCount > 0)
                {
                    string response=BuildReRegistartionResponse(intThreadId, "08");
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Off-line records found for other devices, please upload this first.");
                    Thread.Sleep(100);
                    return response;
                }


                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ReRegisterBELTETRA method");

                string strHostRequestParams = objRequest.ReRegistrationRequest.HostRequest.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                strHostRequestParams = AesdkMethod.ConvertHexToString(strHostRequestParams);
                // Each Replace matches only the exact text of a key with an empty value, so a
                // field the PED already filled is kept. Example: an empty 91.2.5 gets POSID when
                // in POS-driven mode with POSID set and IS_REGISTERED true, and the machine name
                // otherwise.
                if (AesdkConfig.SDKREGMODE == AesdkConstant.SDK_REGISTRATION_MODE.POSDriven && !string.IsNullOrEmpty(AesdkConfig.POSID) && AesdkConfig.IS_REGISTERED)
                    strHostRequestParams = strHostRequestParams.Replace("\"91.2.5\":\"\"", "\"91.2.5\":\"" + AesdkConfig.POSID + "\"");
                else
                    strHostRequestParams = strHostRequestParams.Replace("\"91.2.5\":\"\"", "\"91.2.5\":\"" + HardwareInfo.GetMachineName().ToString() + "\"");
                // Only an exact value of "0" for 91.1.4 becomes "3"; any other value passes
                // through, as does an already filled 91.1.9 on the next line.
                strHostRequestParams = strHostRequestParams.Replace("\"91.1.4\":\"0\"", "\"91.1.4\":\"3\"");
                strHostRequestParams = strHostRequestParams.Replace("\"91.1.9\":\"\"", "\"91.1.9\":\"" + AesdkMethod.GetAesdkVersion() + "\"");
                // Writes the patched JSON back as STX/ETX-framed hex, replacing the PED's payload
                // inside objRequest so that the serialization below carries the changes.
                objRequest.ReRegistrationRequest.HostRequest.formFactorInstallation = "STX" + AesdkMethod.ConvertStringToHex(strHostRequestParams) + "ETX";
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Updated parameters in ReRegistration request");


                string strHostRequestFF = JsonHelper.SerializeJson(objRequest.ReRegistrationRequest.HostRequest, false, false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built GetLiveTemplateParameters request for host: " + strHostRequestFF);
                strHostResponse = HostCommunicationManager.ProcessRequest(strHostRequestFF, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "04");
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received GetLiveTemplateParameters response from host");
                // The PED's form-factor params, parsed before patching, are what
                // InsertTerminalDetails stores on success.
                strResult = BuildReRegistartionResponse(intThreadId, strHostResponse, objRequestFormFactorParams);
                return strResult;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ReRegisterBELTETRA: " + ex.Message);
                return BuildReRegistartionResponse(intThreadId, string.Empty + "\u001C" + string.Empty);
            }
        }

    }
    /// <summary>
    /// IsPedRegistered is "Y" or "N" as set in this file; on the short path the other three
    /// properties stay unset.
    /// </summary>
    public class ReRegistrationResponse
    {
        public HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
        public string IsPedRegistered { get; set; }
    }

    /// <summary>
    /// Top-level object serialized for the PED; this file sets no value for AdditionalInfo.
    /// </summary>
    public class ReRegistrationJsonResponse
    {
        public ReRegistrationResponse ReRegistrationResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
