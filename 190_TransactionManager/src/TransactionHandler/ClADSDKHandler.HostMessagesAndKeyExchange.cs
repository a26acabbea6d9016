/*
 * Builds and unpacks the JSON envelopes exchanged with the host, and runs the key exchange that
 * supplies the AES key. Outgoing request text is either hex-encoded or AES-encrypted with a key
 * made from a configured or generated key plus the transaction date-time. It is then wrapped
 * between "STX" and "ETX" markers in a HostRequest whose encryptionFlag tells the receiver how to
 * undo it. Responses take the reverse path: a three-character prefix is dropped, the JSON is
 * deserialized, the markers are stripped, and the flag picks hex decoding or one of several
 * decryption keys. DoKeyExchangeForADSDK stores the returned key in GlobalVar.strAESKEY and sets
 * GlobalVar.gFlgKeySetForECom, which the second GetHostRequestWithPayload overload reads to decide
 * whether to encrypt.
 */
using AESDK.AES;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ServiceManager.LoggerManager;
using ServiceManager.ResponseHandler;
using ServiceManager.UtilityManager;
using System;
using System.Net.NetworkInformation;
using System.Security;
using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APIGetDetails;
using TransactionManager.DbManager;
using System.Net.Cache;
using WinSCP;
using Ionic;
using Ionic.Zip;


namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {

        #region Public methods
        /// <summary>
        /// Picks the encoding from strEncFlag and accepts both the two-digit and one-digit forms
        /// ("01" or "1"). An unmatched flag falls through to plain hex tagged "00", and so does
        /// flag 01 or 06 when GenerateAESKey returns empty. If encryption throws, the exception is
        /// logged and the envelope is still built with the hex payload and "00", because both are
        /// set before the try.
        /// </summary>
        public HostRequest GetHostRequestWithPayload(string strHostRequest, string strKeyToUse, string strDateTime, string strTerminalID, int inThreadID, string strEncFlag)
        {
            HostRequest objHost_Request = new HostRequest();
            // Hex is computed first as the default payload, so every branch that does not
            // overwrite it sends hex.
            string strHexEncryptedData = UtilsMethods.StringToHex(strHostRequest);
            objHost_Request.encryptionFlag = "00";
            try
            {
                if (strEncFlag == "01" || strEncFlag == "1")
                {
                    // Flags 01 and 06 derive the key from the date-time alone, so the receiver can
                    // rebuild it from the txnDateTime field sent alongside.
                    string strkey = GlobalVar.GenerateAESKey(strDateTime);
                    if (!string.IsNullOrEmpty(strkey))
                    {
                        strHexEncryptedData = UtilsMethods.AESEncryptedText(strHostRequest, strkey, null);
                        objHost_Request.encryptionFlag = "01";
                        // Only the length of the request is logged, never its text.
                        log.Info(GlobalVar.gThreadNo(inThreadID) + "Request DyanamicEncryption  :- " + strHostRequest.Length);
                    }
                }
                else if (strEncFlag == "02" || strEncFlag == "2")
                {
                    // Flags 02 and 05 append the date-time to the default key, so the key changes
                    // with every distinct txnDateTime.
                    string strkey = GlobalVar.gstrDefaultKey + strDateTime;
                    strHexEncryptedData = UtilsMethods.AESEncryptedText(strHostRequest, strkey, null);
                    objHost_Request.encryptionFlag = "02";
                    log.Info(GlobalVar.gThreadNo(inThreadID) + "Request DefaultEncryption  :- " + strHostRequest.Length);
                }
                else if (strEncFlag == "06" || strEncFlag == "6")
                {
                    string strkey = GlobalVar.GenerateAESKey(strDateTime);
                    if (!string.IsNullOrEmpty(strkey))
                    {
                        // Uses the same key as flag 01 but passes the "Base64Enode" mode argument;
                        // the response side passes the same argument for flags 06 and 05.
                        strHexEncryptedData = UtilsMethods.AESEncryptedText(strHostRequest, strkey, "Base64Enode");
                        objHost_Request.encryptionFlag = "06";
                        log.Info(GlobalVar.gThreadNo(inThreadID) + "Request DyanamicEncryption  :- " + strHostRequest.Length);
                    }
                }
                else if (strEncFlag == "05" || strEncFlag == "5")
                {
                    string strkey = GlobalVar.gstrDefaultKey + strDateTime;
                    strHexEncryptedData = UtilsMethods.AESEncryptedText(strHostRequest, strkey, "Base64Enode");
                    objHost_Request.encryptionFlag = "05";
                    log.Info(GlobalVar.gThreadNo(inThreadID) + "Request DefaultEncryption  :- " + strHostRequest.Length);
                }
            }
            catch (Exception e)
            {
                Logger.Write_Fatal_Log("Exception in GetHostRequestWithPayload : " + e.Message, inThreadID, log);
            }
            // These assignments sit outside the try, so the envelope always carries the terminal
            // id, markers and date-time even after a logged exception.
            objHost_Request.formFactorId = strTerminalID;
            objHost_Request.payload = "STX" + strHexEncryptedData + "ETX";
            objHost_Request.txnDateTime = strDateTime;
            return objHost_Request;
        }

        /// <summary>
        /// Encrypts with strKeyToUse + strDateTime whenever gFlgKeySetForECom or flgUseHex is true,
        /// otherwise sends hex tagged "00". Unlike the other overload, any AES result other than 1
        /// throws SecurityException, which is caught here. The returned HostRequest then has no
        /// payload, formFactorId or txnDateTime set.
        /// </summary>
        public HostRequest GetHostRequestWithPayload(string strHostRequest, string strKeyToUse, string strDateTime, string strTerminalID, int inThreadID)
        {
            HostRequest objHost_Request = new HostRequest();

            try
            {
                if (GlobalVar.gFlgKeySetForECom || flgUseHex)
                {
                    //the request is to be encrpypted

                    AesUtility objAes_Utility = new AesUtility();

                    //pass the host request and concatinate  the key with the time

                    int intAESResult = objAes_Utility.doAESEncrypt(strHostRequest, strKeyToUse + strDateTime, null);

                    //aes success then set the encrypted data into the 
                    if (intAESResult == 1)
                    {
                        strHostRequest = objAes_Utility.Response;
                    }
                    else
                    {
                        throw new SecurityException("AES encryption result : " + intAESResult);
                    }
                    // "99" matches none of the named branches in
                    // GetHostResponseObjectFromResponse, so a reply carrying it is decrypted with
                    // the caller's KeyPart plus txnDateTime.
                    objHost_Request.encryptionFlag = "99";
                }
                //else encrypt the not request to heXstring 
                else
                {
                    strHostRequest = UtilsMethods.StringToHex(strHostRequest);
                    objHost_Request.encryptionFlag = "00";
                }


                objHost_Request.formFactorId = strTerminalID;
                objHost_Request.payload = "STX" + strHostRequest + "ETX";

                objHost_Request.txnDateTime = strDateTime;

            }
            catch (Exception e)
            {
                Logger.Write_Fatal_Log("Exception in GetHostRequestWithPayload : " + e.Message, inThreadID, log);
            }
            return objHost_Request;
        }


        /// <summary>
        /// Expects three characters before the JSON. Any exception, for example from input shorter
        /// than three characters or undecodable JSON, is logged, and whatever object was assigned
        /// at that point is returned.
        /// </summary>
        public HostResponse GetHostResponseObjectFromResponse(string strHostResponse, string KeyPart, int inThreadID)
        {
            HostResponse objHost_Response = new HostResponse();
            try
            {
             
                AesUtility objAes_Utility = new AesUtility();
                int intAESResult = 0;
                objHost_Response = Deserialize_JSON_Host_Response(strHostResponse.Substring(3));
                // Replace removes every "STX" and "ETX" in the string, not only the outer markers.
                objHost_Response.response = objHost_Response.response.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                if (objHost_Response.encryptionFlag == "00")
                {
                    // Flag 00 means hex only: it returns early with the failure flag cleared and
                    // skips the masked debug log below.
                    objHost_Response.response = UtilsMethods.HexToString(objHost_Response.response);
                    objHost_Response.flgAESDK_DEC_FAILED = false; //no decryption done
                    objHost_Response.response = objHost_Response.response.Replace("\"null\"", "\"\"");
                    return objHost_Response;
                }
                else if (objHost_Response.encryptionFlag == "01")
                {
                    // Flags 01, 02, 06 and 05 mirror the request side, rebuilding the key from the
                    // response's own txnDateTime rather than the request's.
                    intAESResult = objAes_Utility.doAESDecrypt(objHost_Response.response, GlobalVar.GenerateAESKey(objHost_Response.txnDateTime), null);
                }
                else if (objHost_Response.encryptionFlag == "02")
                {
                    intAESResult = objAes_Utility.doAESDecrypt(objHost_Response.response, "<HOST_DEFAULT_AES_KEY>" + objHost_Response.txnDateTime, null);
                }
                else if (objHost_Response.encryptionFlag == "06")
                {
                    intAESResult = objAes_Utility.doAESDecrypt(objHost_Response.response, GlobalVar.GenerateAESKey(objHost_Response.txnDateTime), "Base64Enode");
                }
                else if (objHost_Response.encryptionFlag == "05")
                {
                    intAESResult = objAes_Utility.doAESDecrypt(objHost_Response.response, "<HOST_DEFAULT_AES_KEY>" + objHost_Response.txnDateTime, "Base64Enode");
                }
                else
                {
                    // Any other flag, including "99", decrypts with the caller's KeyPart joined to
                    // txnDateTime.
                    objAes_Utility = new AesUtility();
                    intAESResult = objAes_Utility.doAESDecrypt(objHost_Response.response, KeyPart + objHost_Response.txnDateTime, null);
                }
                // A result of 1 means success. Otherwise the response is emptied and
                // flgAESDK_DEC_FAILED is set, so callers can tell a failed decryption from a
                // genuinely empty response.
                if (intAESResult == 1)
                {
                    //aes operation was success , set the aes deccrypted data to the host response
                    objHost_Response.response = objAes_Utility.Response;
                    objHost_Response.flgAESDK_DEC_FAILED = false;
                }
                else
                {
                    //something wrong in aes decryption , set the resposne tring to null
                    objHost_Response.response = string.Empty;
                    objHost_Response.flgAESDK_DEC_FAILED = true;
                }
                string rspMask = objHost_Response.response;
                // Only the logged copy goes through Masking with the "71.4\":\"" marker and a
                // quote terminator; the returned response is left unmasked.
                rspMask = GlobalVar.Masking(rspMask, "71.4\":\"", '\"');
                log.Debug(THREAD_ID + "objHost_Response.response : " + rspMask);
                // Quoted "null" values become empty strings, as on the hex path, so both paths
                // hand callers the same shape.
                objHost_Response.response = objHost_Response.response.Replace("\"null\"", "\"\"");
            }
            catch (Exception e)
            {
                Logger.Write_Fatal_Log("Exception in GetHostResponseObjectFromResponse : " + e.Message, inThreadID, log);
            }
            return objHost_Response;
        }


        /// <summary>
        /// Builds a key-exchange request, sends it hex-encoded with flag 00 (no key is needed), and
        /// applies the returned key to global state. Exceptions are logged and swallowed; if one
        /// occurs before the response is evaluated, strAESKEY and gFlgKeySetForECom keep their
        /// earlier values.
        /// </summary>
        public void DoKeyExchangeForADSDK(int inThreadID, string strKeyExchReason = "")
        {
            try
            {
                APIGetDetails.KeyExchangeRequest objKeyExchangeRequest = new APIGetDetails.KeyExchangeRequest();
                objKeyExchangeRequest.Corporate_ID = AESDK_CONFIG.CORPORATE_ID.ToString();
                objKeyExchangeRequest.Transaction_Date = System.DateTime.Now.ToString("MMddyyyy");
                objKeyExchangeRequest.Transaction_Time = System.DateTime.Now.ToString("hhmmss");
                objKeyExchangeRequest.Transaction_Sequence_Number = "000000";
                objKeyExchangeRequest.Communication_Type = "1";

                // POS_MODE 21 or 5 adds merchant, store, terminal and device identification with
                // transaction type 63; other modes send only the common fields with type 64.
                if (AESDK_CONFIG.POS_MODE == 21 || AESDK_CONFIG.POS_MODE == 5)
                {

                    objKeyExchangeRequest.Merchant_ID = AESDK_CONFIG.MERCHANT_ID;
                    objKeyExchangeRequest.Store_ID = AESDK_CONFIG.STORE_ID;
                    objKeyExchangeRequest.Terminal_ID = AESDK_CONFIG.TERMINAL_ID;
                    string strDeviceMac = GlobalVar.GetMACAddress();
                    objKeyExchangeRequest.Serial_Number = GlobalVar.SERIAL_NO;
                    objKeyExchangeRequest.MAC_Address = strDeviceMac;
                    objKeyExchangeRequest.Source_IP = GlobalVar.GetIP();
                    objKeyExchangeRequest.Device_Code = "1";
                    objKeyExchangeRequest.Software_Version = GlobalVar.GetAESDKVersion();
                    objKeyExchangeRequest.Spec_Version = "1.01";
                    objKeyExchangeRequest.Transaction_Type = "63";
                }
                else
                {
                    objKeyExchangeRequest.Transaction_Type = "64";
                }
                objKeyExchangeRequest.AES_Key_Flag = "1";
                objKeyExchangeRequest.RSA_Key_Flag = "0";
                objKeyExchangeRequest.Debit_Key_Flag = "0";
                objKeyExchangeRequest.Base_Software_Version = GlobalVar.GstrSoftVer;
                objKeyExchangeRequest.API_Version = AESDK_CONFIG.API_VERSION;
                string strAutoResTime = AESDK_CONFIG.AUTO_RES_TIME;
                // Only the hour before the first ':' is used, e.g. "03:00" gives 3; a part that
                // does not parse gives 0.
                string[] arrAutresTime = strAutoResTime.Split(':');
                int dailyTimeHour = 0;
                try
                {
                    dailyTimeHour = int.Parse(arrAutresTime[0].ToString());
                }
                catch (Exception)
                {
                    dailyTimeHour = 0;
                }
                // Mode 5 takes the reason from the caller and falls back to "MANUAL REBOOT" when
                // none is given.
                if (AESDK_CONFIG.POS_MODE == 5)
                {
                    if (string.IsNullOrEmpty(strKeyExchReason) || strKeyExchReason == "")
                    {
                        objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString("MANUAL REBOOT");
                    }
                    else
                    {
                        objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString(strKeyExchReason);
                    }
                }
                else
                {
                    // The last two digits of STORE_ID act as a minute. Example: STORE_ID ending
                    // "27", AUTO_RES_TIME "03:00". At 03:24, 24+5=29≥27 and 24-5=19≤27, so the
                    // reason is "Daily Reboot". At 03:35, 35-5=30 is not ≤27, so it is "Manual
                    // Reboot". A non-numeric or too-short STORE_ID throws and ends the exchange
                    // through the outer catch.
                    int storid = int.Parse(AESDK_CONFIG.STORE_ID.Substring(AESDK_CONFIG.STORE_ID.Length - 2));
                    if (System.DateTime.Now.Hour == dailyTimeHour && System.DateTime.Now.Minute + 5 >= storid && System.DateTime.Now.Minute - 5 <= storid)
                    {
                        objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString("Daily Reboot");
                    }
                    else
                    {
                        objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString("Manual Reboot");
                    }


                }

                // The request is serialized twice: the inner request JSON is hex-encoded into the
                // payload, and then the envelope itself is serialized.
                string strKeyExchangeJSonRequest = GetJsonRequestFromObject(objKeyExchangeRequest, 1);

                Logger.Write_Debug_Log("strKeyExchangeJSonRequest : " + strKeyExchangeJSonRequest, inThreadID, log);

                strKeyExchangeJSonRequest = UtilsMethods.StringToHex(strKeyExchangeJSonRequest);
                HostRequest objHost_Request = new HostRequest();
                objHost_Request.encryptionFlag = "00";
                objHost_Request.formFactorId = AESDK_CONFIG.TERMINAL_ID;
                objHost_Request.payload = "STX" + strKeyExchangeJSonRequest + "ETX";
                objHost_Request.txnDateTime = System.DateTime.Now.ToString("MMddyyyyhhmmss");
                strKeyExchangeJSonRequest = GetJsonRequestFromObject(objHost_Request, 1);
                ClGaldeNoHostService clGaldeNoHostService = new ClGaldeNoHostService();
                string strGaldeNoHostServiceUrl = clGaldeNoHostService.GetUpdatedHostURL(UrlType.ApplicationDownload, UrlMode.Test, String.Empty);
                // The reply is unwrapped like a flag 00 response, with the three-character prefix
                // dropped, but its encryptionFlag is not checked.
                string strResponse = DoHostCommunication(strKeyExchangeJSonRequest, strKeyExchangeJSonRequest, String.Empty, string.Empty, inThreadID);
                HostResponse objUSASYNCGateResponseToRet = Deserialize_JSON_Host_Response(strResponse.Substring(3));
                if (objUSASYNCGateResponseToRet != null)
                {
                    // The reply is always hex-decoded; a null reply object skips all key handling
                    // and leaves the globals untouched.
                    objUSASYNCGateResponseToRet.response = objUSASYNCGateResponseToRet.response.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    objUSASYNCGateResponseToRet.response = UtilsMethods.HexToString(objUSASYNCGateResponseToRet.response);
                    Logger.Write_Debug_Log("objHost_Response.response length : " + objUSASYNCGateResponseToRet.response.Length, inThreadID, log);
                    ClGaldeNoResponse objGaldenoResponse = Deserialize_JSON_GaldeNo_Response(objUSASYNCGateResponseToRet.response);
                    Logger.Write_Debug_Log("objGaldenoResponse.ResponseCode : " + objGaldenoResponse.ResponseCode, inThreadID, log);
                    Logger.Write_Debug_Log("objGaldenoResponse.ResponseText : " + objGaldenoResponse.AuthorizationResponseText, inThreadID, log);


                    // Success needs both response code "000" and a non-empty key; anything else
                    // takes the failure branch.
                    if ((objGaldenoResponse.ResponseCode == "000") && !( string.IsNullOrEmpty(objGaldenoResponse.GaldeNoAESKey)))
                    {
                        GlobalVar.strAESKEY = objGaldenoResponse.GaldeNoAESKey;
                        // Mode 21 stores the key but leaves gFlgKeySetForECom false, so the second
                        // request overload keeps sending hex unless flgUseHex is set. The key is
                        // also saved as the terminal's seed key through UpdateSeedKey.
                        if (AESDK_CONFIG.POS_MODE != 21)
                        {
                            GlobalVar.gFlgKeySetForECom = true;
                        }
                        else
                        {
                            GlobalVar.gFlgKeySetForECom = false;
                        }
                        Logger.Write_Info_Log("Key set successfully", inThreadID, log);

                        if (AESDK_CONFIG.POS_MODE == 21)
                        {

                            JSONPARAMS jsonparamsobjs = new JSONPARAMS();
                            ClTIDSetup objClTIDSetup = new ClTIDSetup();
                            DbHandler objDb = new DbHandler();
                            objClTIDSetup.TID = AESDK_CONFIG.TERMINAL_ID;
                            objClTIDSetup.SeedKey = objGaldenoResponse.GaldeNoAESKey;
                            objClTIDSetup.CurrentApplicationVersion = GlobalVar.GetAESDKVersion();
                            objDb.UpdateSeedKey(objClTIDSetup, inThreadID);

                        }

                        // Config sign-up and the download schedule are triggered only after a
                        // successful exchange, and only when the host's flags ask for them.
                        if (objGaldenoResponse.ConfigSignUpFlag == "01" || objGaldenoResponse.ConfigSignUpFlag == "1")
                        {
                            DoConfigSignUp();
                        }

                        if (objGaldenoResponse.AutoDownloadFlag == "1" || objGaldenoResponse.AutoDownloadFlag == "01")
                        {
                            // The host-supplied download date and time are passed to SaveSCP as
                            // received.
                            SaveSCP(objGaldenoResponse.DownloadDate, objGaldenoResponse.DownloadTime);
                        }
                    }
                    else
                    {
                        // On failure, mode 21 keeps its previous strAESKEY while other modes clear
                        // it; gFlgKeySetForECom is always reset to false.
                        if (AESDK_CONFIG.POS_MODE != 21)
                        {
                            GlobalVar.strAESKEY = string.Empty;
                        }
                        GlobalVar.gFlgKeySetForECom = false;
                        Logger.Write_Info_Log("Key not set successfully", inThreadID, log);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write_Fatal_Log("Exception in DoKeyExchangeForADSDK : " + e.Message, inThreadID, log);
            }
        }
        #endregion
    }
}
