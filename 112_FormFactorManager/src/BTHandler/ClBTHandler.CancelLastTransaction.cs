/*
 * Builds a reversal that cancels the last transaction sent to the host, plus small helpers that
 * check fields of a GetCardBINRequest and cut text between two markers. The cancel request copies
 * the batch, currency, clerk and totals from the JSON of the last request and response, which
 * ClE355Communicator keeps as static strings. It is wrapped in an encrypted host envelope through
 * objClADSDKHandler, sent, and the reply is mapped to a POS response through objRespMsgBuilder.
 * When the host answers with a decrypt-failure code, the builder runs a key exchange and calls
 * itself again. Shared counters and flgUseHex decide whether the next try uses the AES key, the
 * default key or no key.
 */
using System;
using System.Linq;
using TransactionManager.MessageBuilder;
using TransactionManager.TransactionHandler;
using ServiceManager.ResponseHandler;
using ServiceManager.UtilityManager;
using static TransactionManager.MessageBuilder.APIGetDetails;
using Newtonsoft.Json;
using log4net;
using System.Web;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        #region "Private Functions"
        /// <summary>
        /// Gets the string in between.
        /// </summary>
        /// <param name="completeString">The complete string.</param>
        /// <param name="starttoGet">The starto get.</param>
        /// <param name="endtoGet">The endto get.</param>
        /// <returns></returns>
        private string GetStringInBetween(string completeString, string starttoGet, string endtoGet)
        {
            try
            {
                // The start is just past the first match of starttoGet and the end is the last
                // match of endtoGet, so for "a[xy]b" with "[" and "]" the start is 1+1=2, the end
                // is 4 and the result is "xy". A missing start marker makes IndexOf return -1, so
                // the slice begins at starttoGet.Length-1 instead of failing.
                int startIndex = completeString.IndexOf(starttoGet) + starttoGet.Length;
                int endIndex = completeString.LastIndexOf(endtoGet);
                // If the end marker is missing or lies before the start, the length is negative
                // and Substring throws; that and null input both end in the catch below.
                return completeString.Substring(startIndex, endIndex - startIndex);
            }
            catch (Exception ex)
            {
                log.Info(THREAD_ID + "Error in getStringInBetween: " + ex.StackTrace);
                // Callers get an empty string on any failure, so an empty result can mean either
                // no text between the markers or an error.
                return "";
            }
        }

        /// <summary>
        /// This functions checks for for validations and prompts for each field if exists
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        private string ValidationPrompts(GetCardBINRequest objRequest)
        {
            // Each answer is prepended, so with email "E", phone "P" and zip "Z" the result reads
            // "ZPE". Fields left empty in CustomerInfoValidation add nothing.
            string strValPromptResp = string.Empty;

            try
            {

                // Prompts run only once the card has been removed; otherwise the method shows the
                // wait screen and returns an empty string.
                if (ClE355Communicator.Instance.isCardRemoved)
                {

                    #region email validation

                    if (!string.IsNullOrEmpty(objRequest.CustomerInfoValidation.ValidateEmail))
                    {
                        // The email prompt alone is gated on the port being connected; the phone
                        // and zip prompts are sent without that check.
                        if (ClE355Communicator.Instance.IsPortConnected)
                        {
                            string email = ClE355Communicator.Instance.ValidatePrompts(objRequest.CustomerInfoValidation.ValidateEmail, "", "", "Correct Email?");
                            strValPromptResp = email + strValPromptResp;
                        }
                    }

                    #endregion

                    #region Phone number validation

                    if (!string.IsNullOrEmpty(objRequest.CustomerInfoValidation.ValidatePhoneNum))
                    {
                        string phone = ClE355Communicator.Instance.ValidatePrompts(objRequest.CustomerInfoValidation.ValidatePhoneNum, "", "Correct Contact", "Phone Number?");

                        strValPromptResp = phone + strValPromptResp;
                    }
                    #endregion

                    #region ZipCode validation
                    if (!string.IsNullOrEmpty(objRequest.CustomerInfoValidation.ValidateZipCode))
                    {
                        string ZipCode = ClE355Communicator.Instance.ValidatePrompts(objRequest.CustomerInfoValidation.ValidateZipCode, "", "", "Correct Zip?");

                        strValPromptResp = ZipCode + strValPromptResp;
                    }
                    ClE355Communicator.Instance.ShowPleaseWait();

                    #endregion
                }
                ClE355Communicator.Instance.ShowPleaseWait();
            }
            catch (Exception ex)
            {

                // On an exception the answers gathered before it are still returned, so the result
                // can be partial.
                log.Info(THREAD_ID + "Error in ValidationPrompts: " + ex.Message.ToString());
            }
            return strValPromptResp;
        }  

        /// <summary>
        /// This function validates for Ki,KiType and AllowKeyedEntry
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        private string ValidateforKIdata(GetCardBINRequest objRequest)
        {
            // "0" means every check passed. The checks run in order and only the first failing one
            // is reported, so a request with an empty KI and AllowKeyedEntry "Y" returns "INVALID
            // KI LENGTH".
            string retValues = "0";

            if (string.IsNullOrEmpty(objRequest.KI))
            {
                retValues = "INVALID KI LENGTH";
            }
            else if (string.IsNullOrEmpty(objRequest.KIType))
            {
                retValues = "INVALID KITYPE LENGTH";
            }
            else if (objRequest.AllowKeyedEntry == "Y")
            {
                // Only the exact value "Y" is rejected; "y" or any other value passes.
                retValues = "INVALID KEYED ENTRY MODE";
            }
            return retValues;
        }

        /// <summary>
        /// Builds the cancel last trans request_ host.
        /// </summary>
        /// <param name="strPOSRequest">The string POS request.</param>
        /// <param name="inThreadID">The in thread ID.</param>
        /// <returns></returns>
        private string BuildCancelLastTransRequest_Host(string strPOSRequest, int inThreadID)
        {
            // Builds a reversal of the last transaction from the stored request and response,
            // sends it to the host and returns the POS-facing response string. Every failure path
            // returns a response built by objRespMsgBuilder rather than throwing.
            TransactionRequestToHost objClCancelLastTransRequest = new TransactionRequestToHost();
            ServiceManager.ResponseHandler.HostRequest objHostRequest = new ServiceManager.ResponseHandler.HostRequest();
            string strCancelLastTransRequest = string.Empty;
            try
            {
                
                string strAESKEY = GlobalVar.strAESKEY;
                // Encryption_Flag is re-derived here on every call, including the recursive
                // retries below. It is "01" while an AES key exists and fewer than three AES
                // decrypt failures are counted, then "02" while a default key exists and its own
                // counter is under three, else "00". A value assigned to it just before a retry is
                // therefore replaced here. The counters are fields that this file never resets, so
                // failures from earlier calls reduce the retries left for later ones.
                if (!string.IsNullOrEmpty(GlobalVar.strAESKEY) && INT_HOST_DEC_FAILED_COUNTER < 3)
                {
                    Encryption_Flag = "01";
                }
                else if (!string.IsNullOrEmpty(GlobalVar.gstrDefaultKey) && INT_HOST_DEC_FAILED_COUNTER_DEFAULT < 3)
                {
                    Encryption_Flag = "02";
                }
                else
                {
                    Encryption_Flag = "00";
                }
                // Both values are JSON stored on ClE355Communicator by the last exchange. If
                // either is absent, is not valid JSON or deserializes to null, the field reads
                // below throw and the catch returns error 40001.
                TransactionRequestToHost sessionDTLS = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionRequestToHost>(ClE355Communicator.lastRequest);
                ClGaldeNoResponse sessionResponseDTLS = Newtonsoft.Json.JsonConvert.DeserializeObject<ClGaldeNoResponse>(ClE355Communicator.lastResponse);

                objClCancelLastTransRequest.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                objClCancelLastTransRequest.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                objClCancelLastTransRequest.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                objClCancelLastTransRequest.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                objClCancelLastTransRequest.StoreID = AESDK_CONFIG.STORE_ID;
                objClCancelLastTransRequest.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                objClCancelLastTransRequest.Form_Factor_Code = "17";
                objClCancelLastTransRequest.Form_Factor_Model = "AESDK";
                objClCancelLastTransRequest.DeviceID = "REG2";
                objClCancelLastTransRequest.Language_Indicator = "00";
                objClCancelLastTransRequest.Software_Version = GlobalVar.GstrSoftVer;
                objClCancelLastTransRequest.Specs_Version = "1.8";
                objClCancelLastTransRequest.OS_Version = "RFS00190";
                objClCancelLastTransRequest.Time_Zone = "1";
                objClCancelLastTransRequest.API_Version = AESDK_CONFIG.API_VERSION;
                objClCancelLastTransRequest.Transaction_Type = "5";
                objClCancelLastTransRequest.Transaction_Sequence_Number = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                objClCancelLastTransRequest.Entry_Data_Source = "3";
                objClCancelLastTransRequest.Account_Data_Information = "%1D%1D";

                // The transaction amount and the total requested amount both take
                // lastTransactionTotalAmount, with tip and tax fixed at "0.00", so the reversal
                // asks for the full stored total.
                objClCancelLastTransRequest.Transaction_Amount = ClE355Communicator.lastTransactionTotalAmount;
                log.Info(THREAD_ID + "strCancelLastTransRequest Amount : " + ClE355Communicator.lastTransactionTotalAmount);
                objClCancelLastTransRequest.Batch_Number = sessionDTLS.Batch_Number;
                objClCancelLastTransRequest.Tip_Amount = "0.00";
                objClCancelLastTransRequest.Tax_Amount = "0.00";
                objClCancelLastTransRequest.Total_Requested_Amount = ClE355Communicator.lastTransactionTotalAmount;
                objClCancelLastTransRequest.Card_Holder_ID_Code = "1";
                // The date is month-day-year and the time uses the 24-hour "HH" field, so 14:05:09
                // gives "140509".
                objClCancelLastTransRequest.Transaction_Date = System.DateTime.Now.ToString("MMddyyyy");
                objClCancelLastTransRequest.Transaction_Time = System.DateTime.Now.ToString("HHmmss");
                objClCancelLastTransRequest.REVERSAL_IDENTIFIER = "V";
                objClCancelLastTransRequest.Currency_Code = sessionDTLS.Currency_Code;
                objClCancelLastTransRequest.Country_Code = sessionDTLS.Country_Code;
                // The ticket number from the last response ties this reversal to the transaction
                // it cancels.
                objClCancelLastTransRequest.Original_GaldeNo_Ticket_Number = sessionResponseDTLS.GaldenoTicketNumber;
                objClCancelLastTransRequest.Communication_Type = sessionDTLS.Communication_Type;
                objClCancelLastTransRequest.BASE_SOFTWARE_VERSION = GlobalVar.GstrSoftVer;
                objClCancelLastTransRequest.REVERSAL_REASON = "2";
                objClCancelLastTransRequest.Industry_Code = "1";
                objClCancelLastTransRequest.P2PE_flag = "00";
                objClCancelLastTransRequest.P2PE_Failure_Code = "00";
                objClCancelLastTransRequest.CLERKID = sessionDTLS.CLERKID;
                objClCancelLastTransRequest.POS_ID = sessionDTLS.POS_ID;
                objClCancelLastTransRequest.Services_Total = sessionDTLS.Services_Total;
                objClCancelLastTransRequest.Product_Total = sessionDTLS.Product_Total;
                objClCancelLastTransRequest.Total_Discount = sessionDTLS.Total_Discount;
                // Pads the ticket count to three digits, so "7" becomes "007". Longer values are
                // left as they are, and a null count throws into the catch.
                objClCancelLastTransRequest.Form_Factor_Ticket_Count = sessionDTLS.Form_Factor_Ticket_Count.PadLeft(3,'0');
                objClCancelLastTransRequest.Product_Data = sessionDTLS.Product_Data;
                objClCancelLastTransRequest.Device_Card_Swiper_Type = "";
                objClCancelLastTransRequest.PINBlock = "";
                objClCancelLastTransRequest.KSNBlock = "";
                objClCancelLastTransRequest.Sub_Trans_Type = "";
                objClCancelLastTransRequest.ONE_TIME_TOKEN = "";
                objClCancelLastTransRequest.Invoice_Number = "";
                objClCancelLastTransRequest.RECEIPTNUMBER = "";
                objClCancelLastTransRequest.REFERENCENUMBER = "";
                objClCancelLastTransRequest.POSCLIENTNAME = "";
                objClCancelLastTransRequest.REGISTRATION_NUMBER = "";
                objClCancelLastTransRequest.POSIP = "";
                objClCancelLastTransRequest.POSVERSION = "";
                objClCancelLastTransRequest.ENTERPRISE_SDK_VERSION = "";
                objClCancelLastTransRequest.Billing_First_Name = "";
                objClCancelLastTransRequest.Billing_Middle_Name = "";
                objClCancelLastTransRequest.Billing_Last_Name = "";
                objClCancelLastTransRequest.Billing_Address1 = "";
                objClCancelLastTransRequest.Billing_Address2 = "";
                objClCancelLastTransRequest.Billing_City = "";
                objClCancelLastTransRequest.Billing_State = "";
                objClCancelLastTransRequest.Billing_Country = "";
                objClCancelLastTransRequest.Billing_Zip = "";
                objClCancelLastTransRequest.Billing_Cell_Number = "";
                objClCancelLastTransRequest.Billing_Email_Id = "";
                objClCancelLastTransRequest.Shipping_First_Name = "";
                objClCancelLastTransRequest.Shipping_Middle_Name = "";
                objClCancelLastTransRequest.Shipping_Last_Name = "";
                objClCancelLastTransRequest.Shipping_Address1 = "";
                objClCancelLastTransRequest.Shipping_Address2 = "";
                objClCancelLastTransRequest.Shipping_City = "";
                objClCancelLastTransRequest.Shipping_State = "";
                objClCancelLastTransRequest.Shipping_Country = "";
                objClCancelLastTransRequest.Shipping_Zip = "";
                objClCancelLastTransRequest.Shipping_Cell_Number = "";
                objClCancelLastTransRequest.Shipping_Email_Id = "";
                objClCancelLastTransRequest.EMV_DATA = "";
                objClCancelLastTransRequest.CUSTOMER_CELL_NUMBER = "";
                objClCancelLastTransRequest.API_Version = AESDK_CONFIG.API_VERSION;
                // The filled object is serialized to JSON, then wrapped into a HostRequest with
                // GlobalVar.strAESKEY, a time-based key and the terminal ID. That HostRequest is
                // serialized again for sending.
                string strCancelLastTransRequestPayloadRequest = objClADSDKHandler.GetJsonRequestFromObject(objClCancelLastTransRequest, inThreadID);
                // The "hh" field is a 12-hour hour, so at 14:05:09 the time part of this key is
                // "020509".
                string strTransactionRandonKey = System.DateTime.Now.ToString("MMddyyyyhhmmss");

                objHostRequest = objClADSDKHandler.GetHostRequestWithPayload(strCancelLastTransRequestPayloadRequest, GlobalVar.strAESKEY, strTransactionRandonKey, objClCancelLastTransRequest.Form_Factor_ID, inThreadID, Encryption_Flag);
                string strCancelLastTransRequestPayloadResponse = objClADSDKHandler.GetJsonRequestFromObject(objHostRequest, inThreadID);
                log.Debug(THREAD_ID + "strCancelLastTransRequestPayloadRequest : " + strCancelLastTransRequestPayloadResponse);

                DateTime dtTransactionStartTime = System.DateTime.Now;

                string TcpResponse = DoGaldeNoCommunication(strCancelLastTransRequestPayloadResponse, dtTransactionStartTime, "01", THREAD_ID);
                log.Info(THREAD_ID + "HostResponse ==>" + TcpResponse);

                // The reply is matched by Contains, so these markers may sit anywhere in it. A
                // "01" followed by the 0x1C separator maps to communication error 40002, and "02"
                // or "03" followed by it map to host timeout 40018. Both return at once without
                // decrypting anything.
                if (TcpResponse.Contains("01\u001C"))
                {
                    TcpResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40002", "COMMUNICATION ERROR", null);
                    return TcpResponse;
                }
                else if (TcpResponse.Contains("02\u001C") || TcpResponse.Contains("03\u001C"))
                {
                    TcpResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40018", "HOST TRANSACTION TIMEOUT", null);
                    return TcpResponse;
                }
                // The reply is decrypted with GlobalVar.strAESKEY. Code 10394 or 394 is the host's
                // decrypt-failure answer and starts the retry ladder below.
                HostResponse objHostRespObj = objClADSDKHandler.GetHostResponseObjectFromResponse(TcpResponse, GlobalVar.strAESKEY, inThreadID);
                if (objHostRespObj.responseCode == "10394" || objHostRespObj.responseCode == "394")
                {
                    // In POS modes 21 and 24 the AES counter is raised here and again before the
                    // retry. From zero, the first failure leaves it at 2 and retries. The second
                    // failure brings it to 3 and moves to the default-key counter, which then
                    // allows three more retries before the hex attempt.
                    if (AESDK_CONFIG.POS_MODE == 21 || AESDK_CONFIG.POS_MODE == 24)
                    {
                        INT_HOST_DEC_FAILED_COUNTER++;
                        log.Info(THREAD_ID + "HOSTDECFAILED received from host, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                        if (INT_HOST_DEC_FAILED_COUNTER < 3)
                        {
                            INT_HOST_DEC_FAILED_COUNTER++;
                            log.Info(THREAD_ID + "Going for key exchange, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                            // Every retry runs a key exchange first and then re-enters this method
                            // from the top, so the request is rebuilt with a fresh time, sequence
                            // and encryption flag. Recursion depth is bounded only by the counters
                            // and flgUseHex.
                            BuildKeyExchangeRequest("");
                            return BuildCancelLastTransRequest_Host(strPOSRequest, inThreadID);
                        }
                        else
                        {
                            if (INT_HOST_DEC_FAILED_COUNTER_DEFAULT < 3)
                            {
                                INT_HOST_DEC_FAILED_COUNTER_DEFAULT++;
                                log.Info(THREAD_ID + "Going for key exchange, counter Default : " + INT_HOST_DEC_FAILED_COUNTER_DEFAULT);
                                Encryption_Flag = "02";
                                BuildKeyExchangeRequest("");
                                return BuildCancelLastTransRequest_Host(strPOSRequest, inThreadID);
                            }
                            else
                            {
                                log.Info(THREAD_ID + "Maximum attempts exceeded, counter AES : " + INT_HOST_DEC_FAILED_COUNTER);
                                log.Info(THREAD_ID + "Going for key exchange, counter Default : " + INT_HOST_DEC_FAILED_COUNTER_DEFAULT);
                                // flgUseHex allows exactly one more attempt after both counters
                                // are spent. It is set before that attempt and cleared if that
                                // attempt fails as well, so a later call starts with it false.
                                if (!flgUseHex)
                                {
                                    log.Info(THREAD_ID + "Going with Hex");
                                    Encryption_Flag = "00";
                                    flgUseHex = true;
                                    return BuildCancelLastTransRequest_Host(strPOSRequest, inThreadID);
                                }
                                else
                                {
                                    flgUseHex = false;
                                    // With all attempts spent, the decrypt-failure reply is not
                                    // turned into an error here; it falls through to the checks
                                    // after this block.
                                    log.Info(THREAD_ID + "Hex also received HOSTDECFAILED... Sending response back");
                                }
                            }
                        }
                    }
                    else
                    {
                        // In other POS modes only one key exchange, with the "ON KEY_EXCHANGE
                        // FAILED" argument, is allowed. From zero, the first failure takes the
                        // counter to 1 and retries, the second takes it to 2 and makes the hex
                        // attempt, and a third falls through.
                        INT_HOST_DEC_FAILED_COUNTER++;
                        log.Info(THREAD_ID + "HOSTDECFAILED received from host, counter : " + INT_HOST_DEC_FAILED_COUNTER);

                        if (INT_HOST_DEC_FAILED_COUNTER < 2)
                        {
                            log.Info(THREAD_ID + "Going for key exchange, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                            BuildKeyExchangeRequest("ON KEY_EXCHANGE FAILED");
                            return BuildCancelLastTransRequest_Host(strPOSRequest, inThreadID);
                        }
                        else
                        {
                            log.Info(THREAD_ID + "Maximum attempts exceeded, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                            if (!flgUseHex)
                            {
                                log.Info(THREAD_ID + "Going with Hex");
                                flgUseHex = true;
                                return BuildCancelLastTransRequest_Host(strPOSRequest, inThreadID);
                            }
                            else
                            {
                                flgUseHex = false;
                                log.Info(THREAD_ID + "Hex also received HOSTDECFAILED... Sending response back");
                            }
                        }
                    }
                }
                // flgAESDK_DEC_FAILED marks a reply this side could not decrypt and yields 40004
                // with the raw response attached. Otherwise the decrypted host response is passed
                // on with the second flag set to true, the only path here that does so.
                if (objHostRespObj.flgAESDK_DEC_FAILED)
                {
                    log.Info(THREAD_ID + "AESDK DEC FAILED... Sending failed response");
                    strCancelLastTransRequest = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, objHostRespObj.response, "40004", "INVALID SERVER RESPONSE", null);
                }
                else
                    strCancelLastTransRequest = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHostRespObj.response, "", "", null);
               
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Error in BuildCancelLastTransRequest_Host " + ex.Message.ToString());
                // Any exception in building, sending or parsing, including missing stored JSON,
                // yields the generic 40001 response instead of propagating.
                strCancelLastTransRequest = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "ADSDK Internal Error", null);
            }
            return strCancelLastTransRequest;
        }
        #endregion
    }
}
