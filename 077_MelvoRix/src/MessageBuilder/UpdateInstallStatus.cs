/*
 * Handles an install-status update: the JSON request carries a host response code plus terminal
 * IDs, and an Indicator of "0" registers this machine using its own MAC address and version, while
 * "1" registers the attached terminal from the request's own serial, software and OS fields. Only
 * an approved code ("000" or "00000") leads to a saved TidSetup record and, when that save
 * succeeds, to registration keys written to the configuration and in-memory flags set. Whatever
 * the outcome, a status matrix is then chosen by POS_MODE and returned inside a JSON response; any
 * exception yields an empty string instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using UtilityManager;
using ServiceProvider.SnfManager;
using ServiceProvider.HostApiManager;
using ServiceProvider.StateManager;

namespace MelvoRix.MessageBuilder
{
    public class UpdateInstallStatus : MessageBase
    {
        #region ATTRIBUTES
            /// <summary>
            /// One logger for the class, named after the declaring type; each message is prefixed
            /// with the caller's thread id.
            /// </summary>
            private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region JSON REQUEST AND RESPONSE OBJECTS
            #region JSON REQUEST
            /// <summary>
            /// Inbound request body: ResponseCode decides approval, Indicator ("0" or "1") picks
            /// which registration is stored, and SerialNo, SoftwareVersion and OSVersion are read
            /// only for Indicator "1".
            /// </summary>
            public class UpdateInstallStatusRequest
            {
                public string ResponseCode { get; set; }

                public string ResponseText { get; set; }

                public string SoftwareVersion { get; set; }

                public string SerialNo { get; set; }

                public string OSVersion { get; set; }

                public string TID { get; set; }

                public string SID { get; set; }

                public string MID { get; set; }

                public string ZIPCode { get; set; }

                public string Indicator { get; set; }
            }

            /// <summary>
            /// Root object the request JSON must match; if its UpdateInstallStatusRequest member is
            /// missing, the first field read throws and the method returns an empty string.
            /// </summary>
            public class UpdateInstallStatusJsonRequest
            {
                public UpdateInstallStatusRequest UpdateInstallStatusRequest { get; set; }
            }
            #endregion

            #region JSON RESPONSE

            /// <summary>
            /// StatusMatrix carries the default seven-character value unless POS_MODE is 1, 2 or 3,
            /// in which case it is whatever the chosen matrix helper returns.
            /// </summary>
            public class UpdateInstallStatusResponse
            {
                public string StatusMatrix { get; set; }
            }

            /// <summary>
            /// Wrapper that gives the response its single root key, mirroring the request wrapper.
            /// </summary>
            public class UpdateInstallStatusJsonResponse
            {
                public UpdateInstallStatusResponse UpdateInstallStatusResponse { get; set; }
            }
            #endregion
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Steps run in a fixed order: parse the request, build the TidSetup, save it, update
        /// config, then compute the matrix, so the matrix is always worked out after any save and
        /// config change; the thread id only tags log lines.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            //Default status matrix : 0222022

            string strStatusMatrix = "0222022";
            // Stays empty unless the final serialization is reached, so an exception anywhere
            // returns an empty string to the caller.
            string strJsonRespMsg = string.Empty;
            // Client name passed to SaveTidSetup; it remains empty if the Indicator is neither "0"
            // nor "1".
            string strClientID = string.Empty;

            try
            {
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "In ProcessUpdateInstallStatusRequest: " + UtilityManager.LoggerHelper.MaskJsonRequest(strRequest));

                #region CREATE UNIQUE ID FROM MAC ADDRESS
                string macAddress = UtilityManager.SecurityManager.HardwareInfo.GetMACAddress();
                // The first nine characters of the MAC address become the serial ID for a local
                // registration, e.g. "001A2B3C4D5E" gives "001A2B3C4"; an address shorter than
                // nine characters keeps this fixed fallback.
                string serialID = "123456789";

                if (macAddress.Length >= 9)
                    serialID = macAddress.Substring(0, 9);
                #endregion

                // Only TID, MID, SID and ZipCode are set for every request; the remaining fields
                // depend on the Indicator branch below.
                TidSetup objTidSetup = new TidSetup();
                UpdateInstallStatusJsonRequest updInstJsonReq = JsonConvert.DeserializeObject<UpdateInstallStatusJsonRequest>(strRequest);
                string strResponseCode = updInstJsonReq.UpdateInstallStatusRequest.ResponseCode;
                string strResponseText = updInstJsonReq.UpdateInstallStatusRequest.ResponseText;
                string strIndicator = updInstJsonReq.UpdateInstallStatusRequest.Indicator;
                objTidSetup.TID = updInstJsonReq.UpdateInstallStatusRequest.TID;
                objTidSetup.MID = updInstJsonReq.UpdateInstallStatusRequest.MID;
                objTidSetup.SID = updInstJsonReq.UpdateInstallStatusRequest.SID;
                objTidSetup.ZipCode = updInstJsonReq.UpdateInstallStatusRequest.ZIPCode;

                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "ResponseCode#:" + strResponseCode + " ResponseText:" + strResponseText);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "AESDK=0 BELTETRA=1 - Received Indicator:" + strIndicator);

                // Both a three- and a five-digit all-zero code count as approval; any other value,
                // including null, takes the declined branch, which saves nothing.
                if (strResponseCode == "000" || strResponseCode == "00000")
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "In ProcessUpdateInstallStatusRequest - Approved: Need to update the details into the database");
                    if (strIndicator == "0")
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Received Aesdk registration details");
                        // The local registration describes this machine: its MAC, its OS version
                        // and the application's own version, with IsPaymentTID "N".
                        objTidSetup.TIDType = "0";
                        objTidSetup.SerialID = serialID;
                        objTidSetup.IsPaymentTID = "N";
                        objTidSetup.SMDeviceCode = "WIN";
                        objTidSetup.CurrentApplicationVersion = AesdkMethod.GetAesdkVersion();
                        objTidSetup.MacAddress = macAddress;
                        objTidSetup.ApplicationName ="AESDK";
                        objTidSetup.OSVersion = Environment.OSVersion.VersionString;
                        objTidSetup.ConnectionType = "Self";
                        
                        strClientID = "AESDK";
                    }
                    else if (strIndicator == "1")
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Received Beltetra registration details");
                        objTidSetup.TIDType = "1";
                        // For the terminal, identity and versions come from the request rather
                        // than from this machine, and MacAddress is cleared.
                        objTidSetup.SerialID = updInstJsonReq.UpdateInstallStatusRequest.SerialNo;
                        objTidSetup.IsPaymentTID = "Y";
                        objTidSetup.SMDeviceCode = "PMX";
                        objTidSetup.CurrentApplicationVersion = updInstJsonReq.UpdateInstallStatusRequest.SoftwareVersion;
                        objTidSetup.MacAddress = string.Empty;
                        objTidSetup.ApplicationName = "PED";
                        objTidSetup.OSVersion = updInstJsonReq.UpdateInstallStatusRequest.OSVersion;
                        objTidSetup.ConnectionType = "TCP";
                        strClientID = "BELTETRA";

                        #region FOR SERIAL MODE
                            // Modes 2 and 3 overwrite several fields set just above, e.g.
                            // ConnectionType "TCP" becomes "Serial", and blank the key fields;
                            // SMAllowed is assigned only here, so in other cases the value saved
                            // and written to config is whatever TidSetup holds initially.
                            if (UtilityManager.AesdkConfig.POS_MODE == 2 || UtilityManager.AesdkConfig.POS_MODE == 3)
                            {
                                objTidSetup.OfflineAllowed = "0";
                                objTidSetup.TransCountLimit = 0;
                                objTidSetup.SeedKey = string.Empty;
                                objTidSetup.RSA_Key = string.Empty;
                                objTidSetup.TIDType = strIndicator;
                                objTidSetup.SMAllowed = "0";
                                objTidSetup.MacAddress = string.Empty;
                                objTidSetup.ConnectionType = "Serial";
                            }  
                        #endregion 
                    }

                    SnfDbHandler objSnfDbHandler = new SnfDbHandler();
                    // An Indicator other than "0" or "1" still reaches this save, with only the
                    // four ID fields set and an empty client name; nothing below runs unless the
                    // save reports success, so a failed save leaves config untouched but still
                    // returns a matrix.
                    bool bFlag = objSnfDbHandler.SaveTidSetup(objTidSetup, 1, strClientID);
                    if (bFlag)
                    {
                        SmHelper objSmHelper = new SmHelper();
                        // Runs only after a successful save, keyed by the TID just stored.
                        objSmHelper.AddErrorStatus(objTidSetup.TID);

                        // The count is used only for the log line.
                        int iCount = objSnfDbHandler.GetDetailsForTidSetup();
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Record inserted successfully, total records : " + iCount);

                        Dictionary<string, string> configValueToUpdate = new Dictionary<string, string>();

                        // Indicator "0" writes the plain key names and "1" the CCT-prefixed ones,
                        // so the two registrations keep separate values in config; any other
                        // Indicator leaves the dictionary empty before the update call.
                        if (strIndicator == "0")
                        {
                            UtilityManager.AesdkConfig.IS_REGISTERED = true;
                            configValueToUpdate.Add("MERCHANTID", objTidSetup.MID);
                            configValueToUpdate.Add("STOREID", objTidSetup.SID);
                            configValueToUpdate.Add("TERMINALID", objTidSetup.TID);
                            configValueToUpdate.Add("ZIPCODE", objTidSetup.ZipCode);
                            configValueToUpdate.Add("SMALLOW", objTidSetup.SMAllowed);
                            configValueToUpdate.Add("ISREGISTERED", "Y");
                        }
                        else if (strIndicator == "1")
                        {
                            UtilityManager.AesdkConfig.IS_BELTETRA_REGISTERED = true;
                            configValueToUpdate.Add("CCTMERCHANTID", objTidSetup.MID);
                            configValueToUpdate.Add("CCTSTOREID", objTidSetup.SID);
                            configValueToUpdate.Add("CCTTERMINALID", objTidSetup.TID);
                            configValueToUpdate.Add("CCTZIPCODE", objTidSetup.ZipCode);
                            configValueToUpdate.Add("CCTSERIALNUMBER", objTidSetup.SerialID);
                            configValueToUpdate.Add("SMALLOW", objTidSetup.SMAllowed);
                            configValueToUpdate.Add("ISCCTREGISTERED", "Y");
                        }

                        // The write comes before the read-back, so the reload picks up the keys
                        // just stored.
                        UtilityManager.AesdkConfig.UpdateConfigSettings(configValueToUpdate);
                        UtilityManager.AesdkConfig.ReadValuesFromConfig();
                    }
                }
                else
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "In ProcessUpdateInstallStatusRequest - Declined");
                    // Any Indicator other than "0", including a missing one, is logged as a
                    // terminal registration failure.
                    if (strIndicator == "0")
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Aesdk registration failed: " + strResponseText);
                    else
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Beltetra registration failed: " + strResponseText);
                }

                // Computed on both approved and declined paths; for a POS_MODE other than 1, 2 or
                // 3 the default matrix is returned unchanged.
                if (UtilityManager.AesdkConfig.POS_MODE == 1)
                {
                    strStatusMatrix = GetInstallationMatrix(objTidSetup.TID, intThreadId);
                }
                //For serial and TCP
                else if (UtilityManager.AesdkConfig.POS_MODE == 2 || UtilityManager.AesdkConfig.POS_MODE == 3)
                {
                    // On a declined request SerialID was never assigned in this method, so the
                    // helper receives TidSetup's initial value.
                    strStatusMatrix = GetDefaultMatrix(objTidSetup.TID, objTidSetup.SerialID, intThreadId);
                }

                UpdateInstallStatusJsonResponse updInstJsonResp = new UpdateInstallStatusJsonResponse
                {
                    UpdateInstallStatusResponse = new UpdateInstallStatusResponse
                    {
                        StatusMatrix = strStatusMatrix
                    }
                };
                strJsonRespMsg = JsonHelper.SerializeJson(updInstJsonResp, false, false);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "UpdateInstallStatusRequest Response=>>" + strJsonRespMsg);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller sees an empty string and cannot tell
                // which step failed.
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessUpdateInstallStatusRequest: " + ex.Message);
            }  

            return strJsonRespMsg;
        }

        #endregion
    }
}
