/*
 * Handles a device registration request that arrives as JSON. If store-and-forward records are
 * still pending, it answers with an offline code straight away. Otherwise it fills blank fields in
 * the encoded form-factor payload, forwards the host request and turns the host reply into a JSON
 * response. Control runs ProcessRequest, then HostCommunicationManager.ProcessRequest, then
 * BuildRegistartionResponse, and finally StoreTerminalDetails, which runs only when the host
 * approves. An approved registration replaces the terminal setup table, writes config settings and
 * sets static AesdkConfig values, so its effects outlive the call. Errors are caught at each
 * level: ProcessRequest answers NAK, BuildRegistartionResponse returns an empty string and
 * StoreTerminalDetails returns false.
 */
using SecurityManager = UtilityManager.SecurityManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilityManager;
using ServiceProvider.SnfManager;
using ServiceProvider.HostApiManager;
using log4net;
using static ServiceProvider.HostApiManager.HostApiBase;
using static ServiceProvider.HostApiManager.RegisterFormFactor;
using SelnoRo;
using ServiceProvider.StateManager;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Serves both as the target the incoming JSON is deserialized into and as the processor.
    /// ProcessRequest reads data from a fresh deserialized instance but uses the handler fields of
    /// the instance it is called on.
    /// </summary>
    public class RegistrationJsonRequest : MessageBase
    {

        public RegistrationRequest RegistrationRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        private MelvoRix.AutoInstall.SerialMxInstallation objSerialMxInstallation = new MelvoRix.AutoInstall.SerialMxInstallation();
        /// <summary>
        /// Used by ProcessRequest for the offline count and by BuildRegistartionResponse to clear
        /// the terminal table. StoreTerminalDetails creates its own handler instead.
        /// </summary>
        private SnfDbHandler objDbHandler = new SnfDbHandler();

        /// <summary>
        /// Returns the JSON string to send back to the device. When the host is contacted, this is
        /// whatever BuildRegistartionResponse produces, including an empty string if that method
        /// fails.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {

            string strHostRetCode = string.Empty;
            string strJsonResponse = string.Empty;

            int intSaveCount = -1;

            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessRegistrationRequest: Received BELTETRA Registration request from PED");

                RegistrationJsonRequest objPEDRegRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<RegistrationJsonRequest>(strRequest);
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessRegistrationRequest: Request De-serialized");
                
                // Any count above zero blocks registration, so the host is never contacted while
                // offline records remain.
                intSaveCount = objDbHandler.GetOfflineTransSnFCount();

                if (intSaveCount > 0)
                {
                    // Passing the literal "08" as the host response sends
                    // BuildRegistartionResponse down its offline branch, which answers "OFFLINE
                    // TRANS FOUND" without contacting the host.
                    strJsonResponse = BuildRegistartionResponse(intThreadId, "08");
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Off-line records found for other devices, please upload this first.");
                    Thread.Sleep(100);
                    return strJsonResponse;
                }

                // Runs only after the offline check has passed, so a blocked request leaves the
                // status file in place.
                objSerialMxInstallation.DeleteStatusFile("DELETE");

                // The payload is wrapped in literal STX and ETX markers. Both are stripped before
                // decoding, and any stray occurrence of either string elsewhere is removed as
                // well.
                string strFormFactorRegParams = objPEDRegRequest.RegistrationRequest.HostRequest.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                strFormFactorRegParams = AesdkMethod.ConvertHexToString(strFormFactorRegParams);
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Parsed Registration PED Request");

                //Update the PosId and App Version from config before registration
                if (AesdkConfig.SDKREGMODE == AesdkConstant.SDK_REGISTRATION_MODE.POSDriven && !string.IsNullOrEmpty(AesdkConfig.POSID) && AesdkConfig.IS_REGISTERED)
                    strFormFactorRegParams = strFormFactorRegParams.Replace("\"91.2.5\":\"\"", @"""91.2.5"":""" + AesdkConfig.POSID + @"""");
                else
                    strFormFactorRegParams = strFormFactorRegParams.Replace("\"91.2.5\":\"\"", @"""91.2.5"":""" + SecurityManager.HardwareInfo.GetMachineName().ToString() + @"""");

                // This replacement, like the 91.2.5 one above it, matches only an empty value
                // written with no spaces, exactly "91.1.9":"". A key that already holds a value or
                // uses other spacing is left unchanged.
                strFormFactorRegParams = strFormFactorRegParams.Replace("\"91.1.9\":\"\"", @"""91.1.9"":""" + AesdkMethod.GetAesdkVersion() + @"""");

                // Re-encodes the edited text and writes it back into the request object, so the
                // host receives the substituted values.
                objPEDRegRequest.RegistrationRequest.HostRequest.formFactorInstallation = "STX" + AesdkMethod.ConvertStringToHex(strFormFactorRegParams) + "ETX";
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Updated parameters in Registration request");

                // Deserialized from the edited text, so these parameters carry the POS id or
                // machine name and the SDK version. BuildRegistartionResponse later stores them.
                var objRequestFormFactorParams = Newtonsoft.Json.JsonConvert.DeserializeObject<FormFactorInstallation>(strFormFactorRegParams);

                string strServerRequest = UtilityManager.JsonHelper.SerializeJson(objPEDRegRequest.RegistrationRequest.HostRequest);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built Registration request for host: " + strServerRequest);

                // The configured timeout is in seconds and is converted to milliseconds here, so a
                // setting of 30 becomes 30000.
                strHostRetCode = HostCommunicationManager.ProcessRequest(strServerRequest, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "02");

                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received registration response from host");
                strJsonResponse = BuildRegistartionResponse(intThreadId, strHostRetCode, objRequestFormFactorParams);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessRegistartionRequest- " + strHostRetCode);
            }
            catch (Exception ex)
            {
                // Any exception up to this point, including a missing HostRequest, yields a bare
                // NAK object instead of a registration response.
                strJsonResponse = "{\"NAK\":{}}";
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessRegistartionRequest: " + ex.Message);
            }
            return strJsonResponse;
        }

        /// <summary>
        /// Splits the host result into a status code and a body, then builds one of three response
        /// shapes. The "00" branch also stores the terminal details. A null host response throws,
        /// is caught and yields an empty string.
        /// </summary>
        public string BuildRegistartionResponse(int intThreadId, string strHostResponse , FormFactorInstallation objRequestFormFactorParams = null)
        {
            try
            {
                
                // Splits on the file separator character 0x1C. For example, "00" + 0x1C + "{...}"
                // gives ["00", "{...}"], while the bare "08" used for the offline case gives
                // ["08"].
                string[] arrHostRetCodeAndRsp = strHostResponse.Split('\x1c');
                string strBeltetraResponseCode = string.Empty, strBeltetraResponseText = string.Empty;


                // Split always returns at least one element, so the length check never fails for a
                // non-null input.
                if (arrHostRetCodeAndRsp.Length > 0 && arrHostRetCodeAndRsp[0] == "00")
                {
                    var objHostResponse = ParseHostResponse(arrHostRetCodeAndRsp[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildRegistartionResponse: Response De-serialized");

                    string strResponseFormFactorParams = objHostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    strResponseFormFactorParams = AesdkMethod.ConvertHexToString(strResponseFormFactorParams);

                    Newtonsoft.Json.Linq.JObject objFormFactorDet = Newtonsoft.Json.Linq.JObject.Parse(strResponseFormFactorParams);

                    // If either key is missing, no response object is built and the raw host
                    // string is returned unchanged.
                    if (objFormFactorDet.ContainsKey("72.6") && objFormFactorDet.ContainsKey("72.2"))
                    {
                        strBeltetraResponseText = objFormFactorDet["72.6"]?.Value<string>();
                        strBeltetraResponseCode = objFormFactorDet["72.2"]?.Value<string>();

                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "BuildRegistartionResponse - ResponseCode: " + strBeltetraResponseCode + ", ResponseText: " + strBeltetraResponseText);

                        // Only an exact "000" caches the decoded configuration for later use.
                        if(strBeltetraResponseCode == "000")
                            AesdkVariable.BeltetraConfigResponse = strResponseFormFactorParams;

                        var objResponse = ParseRegisterFormFactorResponse(arrHostRetCodeAndRsp[1]);
                        // Requires the request parameters. If the "00" path is reached with the
                        // default null, this line throws and the caller gets an empty string.
                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Current S/W version in Registration Request=>" + objRequestFormFactorParams.CurrentApplicationVersion);

                        // Contains also accepts codes that merely include "000", such as "0001",
                        // unlike the exact comparison above.
                        if (objResponse.Response_Code.Contains("000"))
                        {

                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Store Terminal details into ADSDK DB.");

                            // Clearing first leaves the table holding only this registration.
                            // StoreTerminalDetails runs whether or not the clear succeeded, and
                            // its result is ignored.
                            bool bCkearDb = objDbHandler.ClearTidSetupTable();
                            if(bCkearDb)
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Clear database before saving details");

                            StoreTerminalDetails(objResponse, objRequestFormFactorParams.SerialNumber, objRequestFormFactorParams.CurrentApplicationVersion, objRequestFormFactorParams.MacAddress, objRequestFormFactorParams.OsVersion, intThreadId);
                        }

                        var objRegisterResponse = new RegistrationJsonResponse();
                        objRegisterResponse.RegistrationResponse = new RegistrationResponse();
                        objRegisterResponse.RegistrationResponse.HostResponse = objHostResponse;
                        // The null-coalescing fallback never applies, because Split does not
                        // produce null elements.
                        objRegisterResponse.RegistrationResponse.HostCommStatusCode = arrHostRetCodeAndRsp[0] ?? String.Empty;
                        objRegisterResponse.RegistrationResponse.HttpStatusCode = String.Empty;
                        strHostResponse = UtilityManager.JsonHelper.SerializeJson(objRegisterResponse);
                    }
                }
                else if (arrHostRetCodeAndRsp.Length > 0 && arrHostRetCodeAndRsp[0] == "08")
                {
                    var objRegisterResponse = new RegistrationJsonResponse();
                    objRegisterResponse.RegistrationResponse = new RegistrationResponse();
                    objRegisterResponse.RegistrationResponse.HostResponse = new HostResponse();
                    objRegisterResponse.RegistrationResponse.HostCommStatusCode = arrHostRetCodeAndRsp[0];
                    objRegisterResponse.RegistrationResponse.HttpStatusCode = string.Empty;
                    objRegisterResponse.RegistrationResponse.HostResponse.response = "OFFLINE TRANS FOUND";
                    strHostResponse = UtilityManager.JsonHelper.SerializeJson(objRegisterResponse);
                }
                else
                {
                    var objRegisterResponse = new RegistrationJsonResponse();
                    objRegisterResponse.RegistrationResponse = new RegistrationResponse();
                    objRegisterResponse.RegistrationResponse.HostResponse = new HostResponse();
                    objRegisterResponse.RegistrationResponse.HostCommStatusCode = arrHostRetCodeAndRsp[0];
                    // Needs a second field. A host result with no separator has only one element,
                    // so this throws and the method returns an empty string.
                    objRegisterResponse.RegistrationResponse.HttpStatusCode = arrHostRetCodeAndRsp[1];
                    strHostResponse = UtilityManager.JsonHelper.SerializeJson(objRegisterResponse);
                }
                return strHostResponse;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildRegistrationResponse: " + ex.Message);
                return string.Empty;
            }
        }



        /// <summary>
        /// Store Terminal details in Database
        /// </summary>
        /// <param name="objResponse"></param>
        /// <param name="strCctserialNumber"></param>
        /// <param name="strCurrentBELTETRAApplicationVersion"></param>
        /// <param name="strMacAddress"></param>
        /// <param name="intThreadId"></param>
        /// <returns></returns>
        public bool StoreTerminalDetails(RegisterFormFactorResponse objResponse, string strCctserialNumber, string strCurrentBELTETRAApplicationVersion, string strMacAddress, string strOSVersion, int intThreadId)
        {
            // Maps host values into a TidSetup row with fixed type, application and connection
            // values. After a successful save, it updates both the config settings and the static
            // AesdkConfig fields.
            try
            {

                TidSetup objTidSetup = new TidSetup();
                objTidSetup.MID = objResponse.Merchant_Id;
                objTidSetup.SID = objResponse.Store_Id;
                objTidSetup.TID = objResponse.Terminal_Id;
                objTidSetup.OfflineAllowed = objResponse.Allow_SnF;
                // The limit is parsed only when present. A non-numeric value throws, skips saving
                // entirely and returns false.
                if(objResponse.SnF_Transaction_Limit!=null)
                    objTidSetup.TransCountLimit = int.Parse(objResponse.SnF_Transaction_Limit);

                objTidSetup.SerialID = strCctserialNumber;
                objTidSetup.SeedKey = objResponse.AES_KEY;
                objTidSetup.RSA_Key = objResponse.RSA_KEY;
                objTidSetup.TIDType = "1";
                objTidSetup.SMAllowed = objResponse.Allow_SM;
                objTidSetup.IsPaymentTID = "Y";
                objTidSetup.SMDeviceCode = "PMX";
                objTidSetup.CurrentApplicationVersion = strCurrentBELTETRAApplicationVersion;
                objTidSetup.MacAddress = strMacAddress;
                objTidSetup.ApplicationName = "PED";
                objTidSetup.OSVersion = strOSVersion;
                objTidSetup.ConnectionType = "Serial";

                SnfDbHandler objSnfDBHandler = new SnfDbHandler();
                // A failed save leaves config and in-memory registration state untouched.
                bool bResult = objSnfDBHandler.SaveTidSetup(objTidSetup, 1, "PED");

                if (bResult)
                {
                    int intTidSetupCount = objSnfDBHandler.GetDetailsForTidSetup();
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "TID count refreshed, total records: " + intTidSetupCount);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "New Terminal details added successfully in database");

                    Dictionary<string, string> EditedConfiginfo = new Dictionary<string, string>();
                    EditedConfiginfo.Add("CCTMERCHANTID", objTidSetup.MID);
                    EditedConfiginfo.Add("CCTSTOREID", objTidSetup.SID);
                    EditedConfiginfo.Add("CCTTERMINALID", objTidSetup.TID);
                    EditedConfiginfo.Add("CCTSERIALNUMBER", objTidSetup.SerialID);
                    EditedConfiginfo.Add("ISCCTREGISTERED", "Y");

                    // Persists the new identifiers. The assignments below update the running
                    // values that the rest of the program reads.
                    AesdkConfig.UpdateConfigSettings(EditedConfiginfo);

                    AesdkConfig.BELTETRA_TERMINAL_ID = objTidSetup.TID;
                    AesdkConfig.BELTETRA_SERIAL_NUMBER = objTidSetup.SerialID;
                    AesdkConfig.IS_BELTETRA_REGISTERED = true;
                                        
                    SmHelper objSmHelper = new SmHelper();
                    // Uses the terminal id from the host response, which is the same value just
                    // saved as TID.
                    objSmHelper.AddErrorStatus(objResponse.Terminal_Id);
                }
                else
                {
                    Log.Error(AesdkMethod.GetThreadID() + "Record not saved, registration failed.");
                }
                return bResult;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in UpdateDatabaseAndConfig: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Log Provider
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Registration");
    }

    /// <summary>
    /// The shape serialized back to the device. HostCommStatusCode holds the text before the
    /// separator, and HttpStatusCode holds the second field only on non-success, non-offline
    /// results.
    /// </summary>
    public class RegistrationResponse
    {
        public HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    /// <summary>
    /// AdditionalInfo is never set by the code here.
    /// </summary>
    public class RegistrationJsonResponse
    {
        public RegistrationResponse RegistrationResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }        
    }

    /// <summary>
    /// Not constructed or read by the code in this file.
    /// </summary>
    public class  StoreAndForwardRequest
    {
        public HostRequest HostRequest { get; set; }
        public SMData SMData { get; set; }
        public string Length { get; set; }
        public string MessageType { get; set; }
        public string RevTxnType { get; set; }
        public string RevOrVoidReason { get; set; }
        public string RevOrVoidID { get; set; }
        public string RevTxSeqNum { get; set; }
    }

    /// <summary>
    /// Declares no members.
    /// </summary>
    public class SMData
    {
    }
}
