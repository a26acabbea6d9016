/*
 * Turns a card BIN request from the POS into a serialized card BIN response, either by looking up
 * card details from key data in the request or by reading a card on the attached device and asking
 * the host about it. The request XML is deserialized, a host transaction request is filled with
 * device and merchant details, and one of two paths builds the account data, wraps it into an
 * encrypted payload and sends it through the host communicator. Results are copied from the host
 * reply into the shared objGetCardBINResponse field, which every exit serializes. Card state is
 * shared with later steps through ClientSessionManager.Instance session dictionaries and static
 * ClE355Communicator members, so the order of reads and writes matters.
 */
using System;
using System.Linq;
using System.Timers;
using System.IO;
using System.Xml.Serialization;
using TransactionManager.TransactionHandler;
using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APIGetDetails;
using TransactionManager.BinManagement;
using log4net;
using ServiceManager.UtilityManager;
using System.Web;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using ServiceManager.ResponseHandler;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Security.Cryptography;
using ServiceManager.SecurityManager;



using ePOSMode = global::UtilityManager.PosMode;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Method to perform actions based on the application request.
        /// </summary>
        /// <param name="strPOSRequest">Actual webservice request received from POS will be of type <paramref name="string"/></param>
        /// <returns>Returns the serialized card BIN response of type <paramref name="string"/></returns>
        private string ParseBinRequestForWebService(string strPOSRequest, int intClientNo)
        {
            // Deserialization runs before the try block, so malformed request XML throws out of
            // this method instead of producing the 40089 error response built in the catch below.
            GetCardBINRequest objGetCardBINRequest = new GetCardBINRequest();
            deserializer = new System.Xml.Serialization.XmlSerializer(typeof(GetCardBINRequest));
            object objPLCRequest = deserializer.Deserialize(new System.IO.StringReader(strPOSRequest));
            GetCardBINRequest objWSRequest = (GetCardBINRequest)objPLCRequest;


            try
            {
                string strExeName = System.AppDomain.CurrentDomain.BaseDirectory;
                ClE355Communicator.ClerAll();
                // Encryption flag "01" is used when an AES key is configured and "02" when it is
                // empty; the same flag is passed to every first host attempt in this method.
                string strEncyptionFlag = "02";
                if (!string.IsNullOrEmpty(GlobalVar.strAESKEY))
                {
                    strEncyptionFlag = "01";
                }

                // Response defaults: the POS, app and CCT ids are echoed from the request and the
                // result starts as an approval with entry mode "S", so any path that returns early
                // without host data still carries these values.
                objGetCardBINResponse.POSID = objWSRequest.POSID;
                objGetCardBINResponse.APPID = objWSRequest.APPID;
                objGetCardBINResponse.CCTID = objWSRequest.CCTID;
                objGetCardBINResponse.ResponseCode = "00000";
                objGetCardBINResponse.ResponseText = "APPROVAL";
                objGetCardBINResponse.CardEntryMode = "S";

                // In FormFactor mode the card BIN step is marked done on ClE355Communicator before
                // any card read or host call, so it stays set even when a later step fails.
                if (AESDK_CONFIG.POS_MODE == ePOSMode.FormFactor) ClE355Communicator.IsGetCardBinDone = true;

                // The host request is shared by both paths below; these fields describe the
                // device, merchant and POS, and only the card-specific fields are filled in later.
                TransactionRequestToHost objTransactionRequestToHost = new TransactionRequestToHost();
                objTransactionRequestToHost.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                objTransactionRequestToHost.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                objTransactionRequestToHost.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                objTransactionRequestToHost.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                objTransactionRequestToHost.StoreID = AESDK_CONFIG.STORE_ID;
                objTransactionRequestToHost.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                objTransactionRequestToHost.Form_Factor_Code = "17";
                objTransactionRequestToHost.Form_Factor_Model = "AESDK";
                objTransactionRequestToHost.DeviceID = "REG2";
                objTransactionRequestToHost.Language_Indicator = "00";
                objTransactionRequestToHost.Software_Version = GlobalVar.GstrSoftVer;
                objTransactionRequestToHost.Specs_Version = "1.8";
                objTransactionRequestToHost.OS_Version = "RFS00190";
                objTransactionRequestToHost.Time_Zone = "1";
                objTransactionRequestToHost.Device_Card_Swiper_Type = "16";
                objTransactionRequestToHost.API_Version = AESDK_CONFIG.API_VERSION;
                objTransactionRequestToHost.POSIP = string.Empty;
                objTransactionRequestToHost.CUSTOMER_FIRST_NAME = string.Empty;
                objTransactionRequestToHost.CUSTOMER_LAST_NAME = string.Empty;
                objTransactionRequestToHost.CUSTOMER_MIDDLE_NAME = string.Empty;
                objTransactionRequestToHost.CUSTOMER_ADDRESS_LINE1 = string.Empty;
                objTransactionRequestToHost.CUSTOMER_ZIP_CODE = string.Empty;
                objTransactionRequestToHost.CUSTOMER_CELL_NUMBER = string.Empty;
                objTransactionRequestToHost.CUSTOMER_EMAIL_ID = string.Empty; //for Padsdk all the fields are initialised with Empty
                objTransactionRequestToHost.POS_ID = objWSRequest.POSID;
                objTransactionRequestToHost.POSVERSION = string.Empty;
                objTransactionRequestToHost.ENTERPRISE_SDK_VERSION = GlobalVar.GstrSoftVer;
                objTransactionRequestToHost.APP_ID = objWSRequest.APPID;
                objTransactionRequestToHost.BELTETRA_ID = objWSRequest.CCTID;
                objTransactionRequestToHost.POS_TID = string.Empty;

                // The lookup flag from the POS is forwarded unchanged; transaction type "107" is
                // used for both the key-data lookup and the card-read path.
                objTransactionRequestToHost.LOOKUP_FLAG = objWSRequest.LookUpFlag;
                objTransactionRequestToHost.Transaction_Type = "107";

                // For entry sources "K" and "B" with a card number, the number itself is stored as
                // both TrackData and Token and isPlainData is set; later this selects the plain
                // track format (no KSN) and P2PE flag "00".
                if ((objWSRequest.EntrySource == "K" || objWSRequest.EntrySource == "B") && !string.IsNullOrEmpty(objWSRequest.CardNumber))
                {
                    ClientSessionManager.Instance.TokenSessionInfo["TrackData"] = objWSRequest.CardNumber;
                    ClientSessionManager.Instance.TokenSessionInfo["Token"] = objWSRequest.CardNumber;
                    ClE355Communicator.isPlainData = true;
                }

                // Key-data lookup path: no card is read on the device, the host is asked using the
                // KI from the request, and this block always returns.
                if (objWSRequest.LookUpFlag == "2") //Lookup for Key data from the XML Data
                {
                    // ValidateforKIdata returns "0" when the key data passes; any other return
                    // value is used as the response text with code 40080, and every card field is
                    // blanked before the early return.
                    string strRespMsg = ValidateforKIdata(objWSRequest);
                    if (strRespMsg != "0")
                    {
                        objGetCardBINResponse.ResponseText = strRespMsg;
                        objGetCardBINResponse.ResponseCode = "40080";
                        //Invalid Card Found response will be Flushed
                        objGetCardBINResponse.KI = string.Empty;
                        objGetCardBINResponse.KIType = string.Empty;
                        objGetCardBINResponse.CardToken = string.Empty;
                        objGetCardBINResponse.CardType = string.Empty;
                        objGetCardBINResponse.CustomerIdentifier = string.Empty;
                        objGetCardBINResponse.CardExpiryDate = string.Empty;
                        objGetCardBINResponse.FirstName = string.Empty;
                        objGetCardBINResponse.LastName = string.Empty;
                        return GlobalVar.Serialize<GetCardBINResponse>(objGetCardBINResponse);
                    }
                    // Entry source "12" with empty account data, because the card is identified
                    // only by KI_NUMBER and KI_TYPE here; EMV data is sent empty.
                    objTransactionRequestToHost.Entry_Data_Source = "12";
                    objTransactionRequestToHost.Account_Data_Information = "";
                    objTransactionRequestToHost.Transaction_Date = System.DateTime.Now.ToString("MMddyyyy");
                    objTransactionRequestToHost.Transaction_Time = System.DateTime.Now.ToString("HHmmss");
                    objTransactionRequestToHost.API_Version = AESDK_CONFIG.API_VERSION;
                    objTransactionRequestToHost.Card_Holder_ID_Code = "1";
                    objTransactionRequestToHost.KI_NUMBER = objWSRequest.KI;
                    objTransactionRequestToHost.P2PE_flag = "00";
                    objTransactionRequestToHost.P2PE_Failure_Code = "00";
                    string strEMVData = string.Empty;
                    objTransactionRequestToHost.EMV_DATA = strEMVData;
                    objTransactionRequestToHost.KI_TYPE = objWSRequest.KIType;


                    string strTransactionRequestToHost = objClADSDKHandler.GetJsonRequestFromObject(objTransactionRequestToHost, 0);
                    string strDateTime = System.DateTime.Now.ToString("MMddyyyy") + System.DateTime.Now.ToString("hhmmss");

                    // GetHostRequestWithPayload wraps the JSON request with the AES key, the
                    // timestamp, the form factor id and the encryption flag chosen at the top of
                    // the method.
                    HostRequest objPOSA2987 = objClADSDKHandler.GetHostRequestWithPayload(strTransactionRequestToHost,
                        GlobalVar.strAESKEY, strDateTime, objTransactionRequestToHost.Form_Factor_ID, 0, strEncyptionFlag);
                    CommDataLayer objCommDataLayer = new CommDataLayer();
                    objCommDataLayer.Request_Type = ClConstants.TransactionTypeCode.Transaction;
                    objCommDataLayer.Primary_URL = AESDK_CONFIG.SERVICE_URL;
                    objCommDataLayer.Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL;
                    objCommDataLayer.Request = objPOSA2987;
                    objCommDataLayer.Thread_Id = "01";
                    objCommDataLayer.TimeOut = "60000";
                    string strJSONReq = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, 0);
                    // ShowProgress is shown on the device only while its port is connected, before
                    // the blocking host call; ShowPleaseWait replaces it after the reply.
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowProgress();
                    }
                    CommDataLayer objCommDataLayerResponse = objHostComunicator.GetHostResponse(objCommDataLayer, string.Empty, string.Empty);
                    string strResponse1 = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResponse.Response, 0);
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowPleaseWait();
                    }
                    string strResponse = string.Empty;
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // ServerStatusCode "00" means the host exchange itself completed; anything
                    // else returns a 40001 "Unable To Connect" response without touching the card
                    // fields.
                    if (objCommDataLayerResponse.ServerStatusCode == "00")
                    {
                        // Response codes 394 and 516 trigger one retry; the same JSON payload is
                        // rebuilt with flag "02" and sent again, and the retry's reply is used
                        // whether or not it succeeds.
                        if (objCommDataLayerResponse.Response.responseCode == "394" || objCommDataLayerResponse.Response.responseCode == "516")
                        {
                            //re-prepare the data to default key as decryption has failed
                            HostRequest objHostRequest = objClADSDKHandler.GetHostRequestWithPayload(strTransactionRequestToHost, GlobalVar.strAESKEY, strDateTime, objTransactionRequestToHost.Form_Factor_ID, 0, "02");
                            objCommDataLayer.Request = objHostRequest;

                            strTransactionRequestToHost = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, 0);

                            objCommDataLayerResponse = objHostComunicator.GetHostResponse(objCommDataLayer, string.Empty, string.Empty);
                            string strHostResponse = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResponse.Response, 0);

                            log.Info(THREAD_ID + "Host Response Received :" + strHostResponse);
                            // GlobalVar.Between takes the host payload between the STX and ETX
                            // markers; ParseHostResponse turns it, with the reply's encryption
                            // flag and transaction time, into the JSON string deserialized below.
                            strResponse = ParseHostResponse(objCommDataLayerResponse.Response.encryptionFlag, GlobalVar.Between(objCommDataLayerResponse.Response.response, "STX", "ETX"), objCommDataLayerResponse.Response.txnDateTime);
                        }
                        else
                        {
                            log.Info(THREAD_ID + "Response for KI based :" + strResponse1);
                            strResponse = ParseHostResponse(objCommDataLayerResponse.Response.encryptionFlag, GlobalVar.Between(objCommDataLayerResponse.Response.response, "STX", "ETX"), objCommDataLayerResponse.Response.txnDateTime);
                        }

                        strResponse1 = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponse, string.Empty, string.Empty, null);
                        // The parsed host reply supplies KI, KI type, masked card number (returned
                        // as the card token), card type, text and code.
                        objClGaldeNoResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ClGaldeNoResponse>(strResponse);
                        objGetCardBINResponse.KI = objClGaldeNoResponse.KI;
                        objGetCardBINResponse.KIType = objClGaldeNoResponse.KIType;
                        objGetCardBINResponse.CardToken = objClGaldeNoResponse.MaskedCardNumber;
                        objGetCardBINResponse.CardType = objClGaldeNoResponse.CardType;
                        objGetCardBINResponse.ResponseText = objClGaldeNoResponse.AuthorizationResponseText;
                        objGetCardBINResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;

                        // Host codes are mapped to five-digit POS codes: "006" becomes "20006",
                        // "000" becomes "00000", and any other code is left-padded to five digits
                        // and its first "0" replaced by "1"; for example "051" becomes "00051" and
                        // then "10051".
                        if (objGetCardBINResponse.ResponseCode == "006")
                        {
                            objGetCardBINResponse.ResponseCode = "20006";
                        }
                        else if (objGetCardBINResponse.ResponseCode != "000")
                        {
                            objGetCardBINResponse.ResponseCode = objGetCardBINResponse.ResponseCode.PadLeft(5, '0');
                            Regex regex = new Regex(Regex.Escape("0"));
                            objGetCardBINResponse.ResponseCode = regex.Replace(objGetCardBINResponse.ResponseCode, "1", 1);

                        }
                        else if (objGetCardBINResponse.ResponseCode == "000")
                        {
                            objGetCardBINResponse.ResponseCode = "00000";
                        }

                        // In this path the customer identifier comes from CardIdentifier; PLC and
                        // GCC cards never return an expiry date.
                        objGetCardBINResponse.CustomerIdentifier = objClGaldeNoResponse.CardIdentifier;
                        if (objGetCardBINResponse.CardType == "PLC" || objGetCardBINResponse.CardType == "GCC")
                            objGetCardBINResponse.CardExpiryDate = string.Empty;
                        else
                            objGetCardBINResponse.CardExpiryDate = objClGaldeNoResponse.Expiry_Date;
                        objGetCardBINResponse.FirstName = objClGaldeNoResponse.FirstName;
                        objGetCardBINResponse.LastName = objClGaldeNoResponse.LastName;
                        // The check uses the raw host responseCode, not the mapped POS code; on
                        // "000" the token is cached on ClE355Communicator and the validation
                        // result is ValidationPrompts output followed by "0000".
                        if (objCommDataLayerResponse.Response.responseCode.Equals("000"))
                        {
                            ClE355Communicator.CardToken = objGetCardBINResponse.CardToken;
                            objGetCardBINResponse.CustomerInfoValidationResult = ValidationPrompts(objWSRequest) + "0000";

                        }
                        // The cached expiry on ClE355Communicator is updated only for card types
                        // other than PLC and GCC, so for those types any earlier value stays in
                        // place.
                        if (objGetCardBINResponse.CardType != "PLC" && objGetCardBINResponse.CardType != "GCC") ClE355Communicator.CardExpiryDate = objGetCardBINResponse.CardExpiryDate;
                    }
                    else
                    {
                        return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "Unable To Connect", null);
                    }
                    // Key-data lookups are reported to the POS with entry mode "C", replacing the
                    // default "S".
                    if (objWSRequest.LookUpFlag == "2")
                    {
                        objGetCardBINResponse.CardEntryMode = "C";
                    }
                    // A PLCC pass code from the host is kept on ClE355Communicator with a flag so
                    // that a later step can use it.
                    if (!string.IsNullOrEmpty(objClGaldeNoResponse.PLCC_Pass_Code))
                    {
                        ClE355Communicator.isPassCodeReceived = true;
                        ClE355Communicator.strPasscodeReceived = objClGaldeNoResponse.PLCC_Pass_Code;

                    }
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowPleaseWait();
                    }

                    return GlobalVar.Serialize<GetCardBINResponse>(objGetCardBINResponse);
                }
                // Card-read path: a fresh TrackDataDetails is attached so track fields from the
                // request are replaced by whatever the device read. intUseCase stays 0 outside
                // FormFactor mode.
                objWSRequest.TrackDataDetails = new TrackDataDetails();
                int intUseCase = 0;

                if (AESDK_CONFIG.POS_MODE == ePOSMode.FormFactor)
                {
                    // Any exception while reading the card is logged here and rethrown, so the
                    // outer catch turns it into the 40089 "Card Read Error" response.
                    try
                    {
                        //Plain Debit
                        if ((objWSRequest.EntrySource == "K" || objWSRequest.EntrySource == "B") && !string.IsNullOrEmpty(objWSRequest.CardNumber))
                        {
                            // Keyed card with a number: use case 2, and no device read is done
                            // because the number was already stored in the session above.
                            intUseCase = 2;
                        }
                        //MSR,EMV,CTLS
                        else
                        {
                            // A default tender amount of "1.00" is set before the device read when
                            // the POS sent none.
                            if (string.IsNullOrEmpty(objWSRequest.TenderAmount)) objWSRequest.TenderAmount = "1.00";
                            intUseCase = GetCardDetailsFromE355(objWSRequest);
                        }

                        // GetCardDetailsFromE355 returns a use case code; 7, 4, 9 and 10 end the
                        // request with their own error code and text, 1 is a chip read, 2 is
                        // keyed, and any other value falls through to the track-data handling.
                        if (intUseCase == 7)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40099", "BELTETRA NOT READY", null);
                        }

                        if (intUseCase == 4)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "Transaction Cancelled - Scrn SCrd", null);

                        }

                        if (intUseCase == 9)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40002", "TIME OUT/INVALID SERVER RESPONE ERROR", null);

                        }

                        if (intUseCase == 10)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40064", "Card Removed", null);
                        }

                        if (intUseCase == 1)
                        {
                            // For a chip read the card number comes from EMV tag 5A in the
                            // session, and the entry mode becomes "I", which sends this request to
                            // the EMV branch below.
                            objWSRequest.CardNumber = ClientSessionManager.Instance.EMVtagInfo["5A"];
                            objGetCardBINResponse.CardEntryMode = "I";
                        }
                        else if (intUseCase == 2)
                        {
                            objWSRequest.CardNumber = ClientSessionManager.Instance.TokenSessionInfo["Token"];
                            objGetCardBINResponse.CardEntryMode = "K";

                        }
                        else
                        {
                            // Track data from the session; a value that is a single '\0' character
                            // is treated as absent.
                            string strT1Data = ClientSessionManager.Instance.TokenSessionInfo["Track1Data"];
                            string strT2Data = ClientSessionManager.Instance.TokenSessionInfo["Track2Data"];

                            if (!string.IsNullOrEmpty(strT1Data) && strT1Data != '\0'.ToString())
                            {
                                // Only the text between the leading and trailing markers is kept
                                // and the leading marker is put back, so trailing bytes after "?"
                                // (track 1) or "." (track 2) are dropped.
                                objWSRequest.TrackDataDetails.Track1Data = "%B" + GetStringInBetween(strT1Data, "%B", "?");
                                
                            }
                            if (!string.IsNullOrEmpty(strT2Data) && strT2Data != '\0'.ToString())
                            {
                                objWSRequest.TrackDataDetails.Track2Data = ";" + GetStringInBetween(strT2Data, ";", ".");
                                
                            }
                            string cardType = string.Empty;
                            cardType = ClE355Communicator.GetCardType();
                            // A GCC card that produced track 1 but no track 2 cannot be used, so a
                            // 40089 "Card Read Error" response is returned.
                            if (!string.IsNullOrEmpty(strT1Data) && string.IsNullOrEmpty(strT2Data) && cardType == "GCC")
                            {

                                return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40089", "Card Read Error", null);
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        log.Error("Error in ParseBinRequest First Log Message: " + ex1.Message.ToString());
                        log.Error("Error in ParseBinRequest First Log : " + ex1.StackTrace.ToString());
                        throw;
                    }
                }
                int intEntryMode = 0;
                string strCardPresentCode = "C";
                //Entry mode Evaluation Mechanism
                intEntryMode = GetEntryMode(objWSRequest);
                //MSR case
                if (intEntryMode == 1 || intEntryMode == 2 || intEntryMode == 4)
                {
                    objWSRequest.CardNumber = GetCardNumber(objWSRequest, intEntryMode);
                    // When the swipe came from a tap (isTapMSR), modes 1, 2 and 4 are renumbered
                    // to 9, 10 and 11; any other mode is left as is.
                    if (ClE355Communicator.isTapMSR)
                    {
                        switch (intEntryMode)
                        {
                            case 1:
                                intEntryMode = 9;
                                break;
                            case 2:
                                intEntryMode = 10;
                                break;
                            case 4:
                                intEntryMode = 11;
                                break;
                        }
                    }
                }
                //KeyBased Case
                else if (objGetCardBINResponse.CardEntryMode != "I")
                {
                    intEntryMode = 3;
                    // CardEntryMode becomes "K" only when a card number is present; without one it
                    // keeps its earlier value, which is "S" unless use case 2 set "K".
                    if (!String.IsNullOrEmpty(objWSRequest.CardNumber))
                    {
                        objGetCardBINResponse.CardEntryMode = "K";

                    }
                }
                //EMV case
                else
                {
                    // Chip entry mode 6, or 17 for a tap; card-present code "D" is chosen when the
                    // application id in tag 4F contains one of the listed values in either case,
                    // and stays "C" otherwise.
                    intEntryMode = 6;
                    string strDFName = ClientSessionManager.Instance.EMVtagInfo["4F"];
                    if ((strDFName.Contains("A0000000033010") || strDFName.Contains("a0000000033010") ||
                        strDFName.Contains("A0000000042203") || strDFName.Contains("a0000000042203") || strDFName.Contains("A0000000980840") || strDFName.Contains("a0000000980840") || strDFName.Contains("A0000000043060") || strDFName.Contains("a0000000043060") || strDFName.Contains("A0000001524010") || strDFName.Contains("a0000001524010")
                        || strDFName.Contains("A00000980840") || strDFName.Contains("a00000980840")|| strDFName.Contains("A00000042203")|| strDFName.Contains("a00000042203")) && strDFName.Length > 0)
                    {
                        strCardPresentCode = "D";
                    }
                    if (ClE355Communicator.isTapEMV)
                    {
                        intEntryMode = 17;
                    }
                }
                //Storing EntryMode Information in Session
                ClientSessionManager.Instance.TokenSessionInfo["EntryMode"] = intEntryMode.ToString();

                //Getting Card type
                ClBinManagement objBinManagement = new ClBinManagement();
                // GetBin gives the card type for the number; any result containing "invalid"
                // returns a 40006 "Invalid Card" response.
                string strCardType = objBinManagement.GetBin(objWSRequest.CardNumber);

                // Only for entry mode 6 (not tap mode 17) the third character of the card type is
                // replaced by the card-present code; for example a type "ABC" with a matching
                // application id becomes "ABD".
                if (intEntryMode == 6)
                {
                    strCardType = strCardType.Substring(0, 2) + strCardPresentCode;
                }

                try
                {
                    // A PIN bypass flag in the session forces the third character to "C"; any
                    // exception from this lookup or substring is swallowed and strCardType stays
                    // unchanged.
                    if (ClientSessionManager.Instance.TokenSessionInfo["IsPinByPass"] == "Y")
                    {
                        strCardType = strCardType.Substring(0, 2) + "C";
                    }
                }
                catch (Exception)
                {
                }
                if (strCardType.Contains("invalid"))
                {
                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40006", "Invalid Card", null);
                }
                // The response carries the BIN card type and the raw card number as the token
                // until the host reply replaces them; the session Token is set to the same number.
                objGetCardBINResponse.CardType = strCardType;
                objGetCardBINResponse.CardToken = objWSRequest.CardNumber;
                ClientSessionManager.Instance.TokenSessionInfo["Token"] = objWSRequest.CardNumber;
                //Display Prompt in case of manual Entry and Doing processing to send the request to host  
                if (AESDK_CONFIG.POS_MODE == ePOSMode.FormFactor)
                {
                    // When ClE355Communicator found an associated card, the type is forced to
                    // "PLC" both in the response and in strCardType, which decides the host card
                    // holder code below.
                    if (ClE355Communicator.assocaiteCardFound)
                    {
                        objGetCardBINResponse.CardType = "PLC";
                        strCardType = "PLC";
                    }

                    // For keyed entry of a card other than PLC and GCC, the expiry date is
                    // prompted on the device and appended to TrackData after a "%1D" separator;
                    // cancelling returns 40001. PLC and GCC cards get the separator with no date.
                    if (objGetCardBINResponse.CardEntryMode == "K" || objGetCardBINResponse.CardEntryMode == "B")
                    {
                        if (objGetCardBINResponse.CardType != "PLC" && objGetCardBINResponse.CardType != "GCC")
                        {
                            if (ClE355Communicator.Instance.IsPortConnected)
                            {
                                ClE355Communicator.Instance.PromptForExpiryDate("102", 4, 4, "99");
                                if (ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] == "CANCELLED")
                                {
                                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "Transaction Cancelled - Scrn SCrd", null);
                                }
                                ClientSessionManager.Instance.TokenSessionInfo["TrackData"] += "%1D" + ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"];
                            }
                        }
                        else
                        {
                            ClientSessionManager.Instance.TokenSessionInfo["TrackData"] += "%1D";
                        }
                    }
                }
                if (AESDK_CONFIG.POS_MODE == ePOSMode.FormFactor)
                {
                    string strDecryptedData = string.Empty;
                    // Plain keyed data is sent as TrackData alone; device-read data is sent as
                    // TrackData, "~", the session KSN, "~" and sixteen zeros.
                    if (ClE355Communicator.isPlainData)
                    {
                        strDecryptedData = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                    }
                    else
                    {
                        strDecryptedData = ClientSessionManager.Instance.TokenSessionInfo["TrackData"] + "~" + ClientSessionManager.Instance.TokenSessionInfo["KSN"] + "~0000000000000000";
                    }

                    strCardEntry = ClientSessionManager.Instance.TokenSessionInfo["EntryMode"];
                    // The entry mode, card data and card number are joined with the 0x1C separator
                    // and split back, giving strCardEntry, strCardDataInfo and strCardNumber as
                    // elements 0, 1 and 2.
                    strCardDataInfo = strCardEntry + '\u001C' + strDecryptedData + '\u001C' + objWSRequest.CardNumber;
                    string[] strArr = strCardDataInfo.Split(new char[] { '\u001C' });
                    strCardEntry = strArr[0];
                    strCardDataInfo = strArr[1];
                    strCardNumber = strArr[2];
                    objTransactionRequestToHost.Entry_Data_Source = strCardEntry;
                    // UrlEncode turns the literal "%1D" separator into "%251D"; after upper-casing
                    // it is restored, so "ABC%1D2512" is sent as "ABC%1D2512" while other
                    // characters stay encoded.
                    objTransactionRequestToHost.Account_Data_Information = System.Web.HttpUtility.UrlEncode(strCardDataInfo).ToUpper().Replace("%251D", "%1D");
                    objTransactionRequestToHost.Transaction_Date = System.DateTime.Now.ToString("MMddyyyy");
                    objTransactionRequestToHost.Transaction_Time = System.DateTime.Now.ToString("HHmmss");
                    objTransactionRequestToHost.API_Version = AESDK_CONFIG.API_VERSION;
                    objTransactionRequestToHost.Card_Holder_ID_Code = "1";
                    objTransactionRequestToHost.KI_NUMBER = objWSRequest.KI;
                    // The P2PE flag is "01" for device-read data and "00" for plain keyed data,
                    // matching the data format chosen above.
                    if (ClE355Communicator.isPlainData)
                        objTransactionRequestToHost.P2PE_flag = "00";
                    else
                        objTransactionRequestToHost.P2PE_flag = "01";
                    objTransactionRequestToHost.P2PE_Failure_Code = "00";

                    string strEMVData = string.Empty;
                    // For a chip read the EMV data carries tag 5F20 and its value, for example
                    // "5F20%7E" + name + "%1E"; if the tag is absent the value is null and the
                    // result is "5F20%7E%1E".
                    if (intUseCase == 1)
                    {
                        string strTag5F20 = "5F20";
                        string strCardHolderName = string.Empty;
                        ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTag5F20, out strCardHolderName);
                        strEMVData = strTag5F20 + "%7E" + strCardHolderName + "%1E";

                    }
                    objTransactionRequestToHost.EMV_DATA = strEMVData;
                    objTransactionRequestToHost.KI_TYPE = objWSRequest.KIType;

                    // Card holder id code defaults to "1" and is set to "5" for PLC, "4" for GCC,
                    // and "3" when the card type ends in "D".
                    if (strCardType == "PLC")
                    {
                        objTransactionRequestToHost.Card_Holder_ID_Code = "5";//PLCC
                    }
                    else if (strCardType == "GCC")
                    {
                        // The original gift card number is kept on ClE355Communicator: the keyed
                        // number for K or B entry, otherwise one built by BuildGiftCardNo from the
                        // card data; it is returned as the token after the host reply.
                        if (objGetCardBINResponse.CardEntryMode == "K" || objGetCardBINResponse.CardEntryMode == "B")
                        {
                            ClE355Communicator.orgGiftCardNo = objWSRequest.CardNumber;
                        }
                        else
                        {
                            ClE355Communicator.orgGiftCardNo = BuildGiftCardNo(strDecryptedData);
                        }
                        objTransactionRequestToHost.Card_Holder_ID_Code = "4";
                    }
                    else if (strCardType.Substring(2) == "D")
                    {
                        objTransactionRequestToHost.Card_Holder_ID_Code = "3";//Offline PIN(Debit)
                        // The PIN prompt runs for every mode except 6, including tap mode 17;
                        // "CANCELLED" returns 40001, and "BYPASS" resets the holder code to "1"
                        // and the type suffix to "C".
                        if (intEntryMode != 6)
                        {
                            if (ClE355Communicator.Instance.IsPortConnected)
                            {
                                ClE355Communicator.Instance.PinPrompt();
                                if (ClientSessionManager.Instance.TokenSessionInfo["PinBlock"] == "CANCELLED")
                                {
                                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "Transaction Cancelled - Scrn SCrd", null);
                                }
                                else if (ClientSessionManager.Instance.TokenSessionInfo["PinBlock"] == "BYPASS")
                                {
                                    objTransactionRequestToHost.Card_Holder_ID_Code = "1";
                                    strCardType = strCardType.Substring(0, 2) + "C";
                                }

                            }
                        }
                    }

                    if (AESDK_CONFIG.POS_MODE == ePOSMode.FormFactor)
                    {
                        // The card-read request is serialized with intClientNo, whereas the
                        // key-data lookup path always used 0; the machine name is also sent with
                        // it.
                        string strTransactionReq = objClADSDKHandler.GetJsonRequestFromObject(objTransactionRequestToHost, intClientNo);
                        string strTime = System.DateTime.Now.ToString("MMddyyyy") + System.DateTime.Now.ToString("hhmmss");
                        HostRequest objPOSA2987 = objClADSDKHandler.GetHostRequestWithPayload(strTransactionReq, GlobalVar.strAESKEY, strTime, objTransactionRequestToHost.Form_Factor_ID, 0, strEncyptionFlag);
                        CommDataLayer objCommDataLayer = new CommDataLayer();
                        objCommDataLayer.Request_Type = ClConstants.TransactionTypeCode.Transaction;
                        objCommDataLayer.Primary_URL = AESDK_CONFIG.SERVICE_URL;
                        objCommDataLayer.Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL;
                        objCommDataLayer.Request = objPOSA2987;
                        objCommDataLayer.Thread_Id = "01";
                        objCommDataLayer.POS_Name = HardwareInfo.GetMachineName();
                        objCommDataLayer.TimeOut = "60000";

                        string strJSONReq = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, intClientNo);
                        log.Info(THREAD_ID + "Request :" + strJSONReq);

                        if (ClE355Communicator.Instance.IsPortConnected)
                        {
                            ClE355Communicator.Instance.ShowProgress();
                        }
                        CommDataLayer objCommDataLayerResponse = objHostComunicator.GetHostResponse(objCommDataLayer, string.Empty, string.Empty);
                        string strResponse1 = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResponse.Response, intClientNo);

                        string strResponse = string.Empty;
                        ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                        if (objCommDataLayerResponse.ServerStatusCode == "00")
                        {
                            // Same one-time retry with flag "02" as in the lookup path when the
                            // host returns 394 or 516; the retry request is logged before it is
                            // sent.
                            if (objCommDataLayerResponse.Response.responseCode == "394" || objCommDataLayerResponse.Response.responseCode == "516")
                            {
                                //re-prepare the data to default key as decryption has failed
                                HostRequest objHostRequest = objClADSDKHandler.GetHostRequestWithPayload(strTransactionReq, GlobalVar.strAESKEY, strTime, objTransactionRequestToHost.Form_Factor_ID, 0, "02");
                                objCommDataLayer.Request = objHostRequest;
                                strJSONReq = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, intClientNo);
                                log.Info(THREAD_ID + "Response Code Received. :" + objCommDataLayerResponse.Response.responseCode);
                                log.Info(THREAD_ID + "Host Decryption Failed ,Sending Request in Default Key.:" + strJSONReq.ToString());

                                objCommDataLayerResponse = objHostComunicator.GetHostResponse(objCommDataLayer, string.Empty, string.Empty);
                                string strHostResponse = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResponse.Response, intClientNo);
                                log.Info(THREAD_ID + "Host Response Received :" + strHostResponse);
                                strResponse = ParseHostResponse(objCommDataLayerResponse.Response.encryptionFlag, GlobalVar.Between(objCommDataLayerResponse.Response.response, "STX", "ETX"), objCommDataLayerResponse.Response.txnDateTime);
                            }
                            else
                            {
                                log.Info(THREAD_ID + "Response :" + strResponse1);
                                strResponse = ParseHostResponse(objCommDataLayerResponse.Response.encryptionFlag, GlobalVar.Between(objCommDataLayerResponse.Response.response, "STX", "ETX"), objCommDataLayerResponse.Response.txnDateTime);
                            }
                            objClGaldeNoResponse = new ClGaldeNoResponse();
                            objClGaldeNoResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ClGaldeNoResponse>(strResponse);
                            objGetCardBINResponse.KI = objClGaldeNoResponse.KI;
                            objGetCardBINResponse.KIType = objClGaldeNoResponse.KIType;
                            // GCC cards return the original gift card number as the token instead
                            // of the host's masked number; the cached ClE355Communicator token
                            // below follows the same rule.
                            if (strCardType != "GCC")
                                objGetCardBINResponse.CardToken = objClGaldeNoResponse.MaskedCardNumber;
                            else
                                objGetCardBINResponse.CardToken = ClE355Communicator.orgGiftCardNo;

                            objGetCardBINResponse.CardType = objClGaldeNoResponse.CardType;
                            objGetCardBINResponse.ResponseText = objClGaldeNoResponse.AuthorizationResponseText;
                            objGetCardBINResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                            objClGaldeNoResponse.Customer_Info_Validation = "00";
                            // In this path the customer identifier comes from CustomerIdentifier,
                            // and the expiry date is only copied for card types other than GCC and
                            // PLC, so for those types the response keeps whatever expiry it
                            // already had.
                            objGetCardBINResponse.CustomerIdentifier = objClGaldeNoResponse.CustomerIdentifier;
                            if (strCardType != "GCC" && strCardType != "PLC")
                                objGetCardBINResponse.CardExpiryDate = objClGaldeNoResponse.Expiry_Date;
                            objGetCardBINResponse.FirstName = objClGaldeNoResponse.FirstName;
                            objGetCardBINResponse.LastName = objClGaldeNoResponse.LastName;
                            // For GCC the card data without its "%1D" separators is returned as
                            // CardTokenDetailData.
                            if (strCardType == "GCC")
                                objGetCardBINResponse.CardTokenDetailData = strDecryptedData.Replace("%1D", "");
                            if (objCommDataLayerResponse.Response.responseCode.Equals("000"))
                            {
                                ClE355Communicator.CardToken = objClGaldeNoResponse.MaskedCardNumber;
                                if (strCardType != "GCC")
                                    ClE355Communicator.CardToken = objClGaldeNoResponse.MaskedCardNumber;
                                else
                                    ClE355Communicator.CardToken = ClE355Communicator.orgGiftCardNo;

                                objGetCardBINResponse.CustomerInfoValidationResult = ValidationPrompts(objWSRequest) + "0000";
                            }
                            // Only "000" is rewritten here, to "00000"; unlike the lookup path,
                            // other host codes are passed to the POS unchanged.
                            if (objGetCardBINResponse.ResponseCode == "000")
                            {
                                objGetCardBINResponse.ResponseCode = "00000";
                            }
                            if (!string.IsNullOrEmpty(objClGaldeNoResponse.PLCC_Pass_Code))
                            {
                                ClE355Communicator.isPassCodeReceived = true;
                                ClE355Communicator.strPasscodeReceived = objClGaldeNoResponse.PLCC_Pass_Code;
                            }
                            // The cached expiry on ClE355Communicator is cleared for GCC and PLC
                            // cards and set from the host reply otherwise.
                            if (strCardType != "GCC" && strCardType != "PLC") ClE355Communicator.CardExpiryDate = objClGaldeNoResponse.Expiry_Date; else ClE355Communicator.CardExpiryDate = string.Empty;
                        }
                        else
                        {
                            // A failed host exchange returns 40001 "Unable To Connect" straight
                            // away, skipping the DCC check and the ShowPleaseWait screen.
                            strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "Unable To Connect", null);
                            return strResponse;
                        }
                        int intDccOffered = 0;
                        // The DCC check is skipped for GCC and PLC cards and for keyed use case 2;
                        // in those cases DCCOffered is not set and the stored DCC fields keep
                        // their earlier values.
                        if (objGetCardBINResponse.CardType.ToUpper() != "GCC" && objGetCardBINResponse.CardType.ToUpper() != "PLC" && intUseCase != 2)
                        {
                            bool isDCC = TransactionManager.BinManagement.ClBinManagement.ToCheckDCCBIN(objWSRequest.CardNumber);
                            log.Info(THREAD_ID + "DCC Flag = " + isDCC.ToString());
                            // For a DCC card the number, entry source and account data are kept in
                            // fields with isDCCCard set, for a later step; otherwise those fields
                            // are cleared and DCCOffered is "0".
                            if (isDCC)
                            {
                                strDCCCardNumber = objWSRequest.CardNumber;
                                strEntryDataSource = objTransactionRequestToHost.Entry_Data_Source;
                                strAccountDataInfo = objTransactionRequestToHost.Account_Data_Information;
                                intDccOffered = 1;
                                isDCCCard = true;
                            }
                            else
                            {
                                intDccOffered = 0;
                                isDCCCard = false;
                                strDCCCardNumber = string.Empty;
                                strEntryDataSource = string.Empty;
                                strAccountDataInfo = string.Empty;
                            }
                            objGetCardBINResponse.DCCOffered = intDccOffered.ToString();
                        }
                    }
                    else
                    {
                        ClE355Communicator.CardToken = objWSRequest.CardNumber;
                    }
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowPleaseWait();
                    }
                }
                if (objWSRequest.LookUpFlag == "2")
                {
                    objGetCardBINResponse.CardEntryMode = "C";
                }
            }
            catch (Exception ex)
            {
                log.Info(THREAD_ID + "GetCardBin process status : " + UtilsMethods.StringToHex(ex.Message.ToString()));
                objGetCardBINResponse.ResponseText = "Card Read Error";
                objGetCardBINResponse.ResponseCode = "40089";
                objGetCardBINResponse.CardToken = string.Empty;
                objGetCardBINResponse.CardType = string.Empty;
                log.Info(THREAD_ID + "Response Text  -  ParseBinRequest : " + objGetCardBINResponse.ResponseText);
                log.Info(THREAD_ID + "Response Code  -  ParseBinRequest : " + objGetCardBINResponse.ResponseCode);
            }
            // Every path that does not return earlier ends here, serializing the shared response
            // object with whatever fields the chosen path set.
            return GlobalVar.Serialize<GetCardBINResponse>(objGetCardBINResponse);
        }
    }
}
