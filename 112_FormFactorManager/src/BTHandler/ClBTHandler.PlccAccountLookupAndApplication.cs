/*
 * Handles PLCC account lookup, PLCC credit applications and device upgrade commands for the POS. A
 * lookup request string is wrapped in an encrypted payload and sent to the host by
 * GetPLCCaccountlookHostResponse. BuildPLCCAccountLookupPOSResponse then splits the host's
 * "%7E"-separated multi-account fields into one Account per slot and serializes the result. For
 * applications, GetPLCCApplicantISORequest builds the host JSON from the POS request, AESDK_CONFIG
 * values and sensitive values held in ClientSessionManager.Instance.TokenSessionInfo, and
 * BuildPLCCApplicationPOSResponse merges the host result with the applicant fields. Each method
 * catches its own exceptions, logs them and returns an empty string or an unfilled object instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using log4net;
using ServiceManager;
using ServiceManager.UtilityManager;
using ServiceManager.ResponseHandler;

using TransactionManager.MessageBuilder;
using TransactionManager.TransactionHandler;
using static TransactionManager.MessageBuilder.APIPLCCDetails;
using System.Runtime.InteropServices;
using ServiceManager.SecurityManager;
using System.Security;

using Account = TransactionManager.MessageBuilder.APIPLCCDetails.Account;
using AccountAttributes = TransactionManager.MessageBuilder.APIPLCCDetails.AccountAttributes;
using GetAccountLookupResponse = TransactionManager.MessageBuilder.APIPLCCDetails.GetAccountLookupResponse;
using PLCCApplicationResponse = TransactionManager.MessageBuilder.APIPLCCDetails.PLCCApplicationResponse;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        #region Response to Host for PLCC Account Lookup
        /// <summary>
        /// Returns the host's CommDataLayer for the given request string. If anything throws, the
        /// caller gets the empty CommDataLayer created below rather than null, so callers should
        /// check its content rather than test for null.
        /// </summary>
        private CommDataLayer GetPLCCaccountlookHostResponse(string strPLCCAccountLookupRequest, bool boolEncryptionFailedCase = false)
        {
            // This string is filled only to log the serialized host response. The method returns
            // the object, not this string.
            string strPLCCAccountLookupResponse = string.Empty;
            CommDataLayer objCommDataLayer = new CommDataLayer();
            try
            {
                string EncrptionFlag = "02";
                // When the working AES key still equals the default key, a key exchange runs
                // first, so the flag checks below see whatever key the exchange leaves in
                // GlobalVar.strAESKEY.
                if (GlobalVar.strAESKEY == GlobalVar.gstrDefaultKey)
                {
                    BuildKeyExchangeRequest("BEFORE TRANSACTION");
                }

                // The flag is chosen in priority order. It is "01" while a working key exists and
                // fewer than 3 host decryption failures have been counted. Otherwise it is "02"
                // while a default key exists and its own counter is below 3. Otherwise it is "00".
                // For example, a set key with INT_HOST_DEC_FAILED_COUNTER = 3 and a default key
                // with counter 1 gives "02".
                if (!string.IsNullOrEmpty(GlobalVar.strAESKEY) && INT_HOST_DEC_FAILED_COUNTER < 3)
                {
                    EncrptionFlag = "01";
                }
                else if (!string.IsNullOrEmpty(GlobalVar.gstrDefaultKey) && INT_HOST_DEC_FAILED_COUNTER_DEFAULT < 3)
                {
                    EncrptionFlag = "02";
                }
                else
                {
                    EncrptionFlag = "00";
                }

                // "hh" is the 12-hour clock, so 14:05:09 on a given day gives a time part of
                // "020509". The same string goes into the payload and into request.txnDateTime, so
                // both carry an identical time stamp.
                string txnDateTime = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");

                // The payload is built with the chosen flag and the same time stamp, so encryption
                // in the payload and the flag sent alongside it agree.
                string payloadData = BuildpaylodRequest(strPLCCAccountLookupRequest, EncrptionFlag, 0, txnDateTime);


                // The request envelope names both the primary and the secondary service URL from
                // config. It also carries a 60000 timeout passed as a string and a fixed thread id
                // of "01".
                CommDataLayer objRequest = new CommDataLayer();
                objRequest.Request_Type = ClConstants.TransactionTypeCode.Transaction;
                objRequest.Primary_URL = AESDK_CONFIG.SERVICE_URL;
                objRequest.Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL;
                HostRequest request = new HostRequest();
                request.encryptionFlag = EncrptionFlag;
                request.formFactorId = AESDK_CONFIG.TERMINAL_ID;
                request.payload = payloadData;
                request.txnDateTime = txnDateTime;
                objRequest.Request = request;
                objRequest.Thread_Id = "01";
                objRequest.POS_Name = HardwareInfo.GetMachineName();
                objRequest.TimeOut = "60000";

                // This serialization is only for the log line. The host call below receives the
                // object itself.
                string requestJSON = objClADSDKHandler.GetJsonRequestFromObject(objRequest, 0);
                log.Info(THREAD_ID + "PLCC Application Request :  " + requestJSON);

                // The progress display is shown only when the E355 port is connected. Without a
                // device, the host call still goes ahead.
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    ClE355Communicator.Instance.ShowProgress();
                }
                // The host result replaces the empty object. If this call throws, the catch leaves
                // the object from the start of the method in place and returns it.
                objCommDataLayer = objHostComunicator.GetHostResponse(objRequest, "", "");

                strPLCCAccountLookupResponse = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, 0);

                log.Info(THREAD_ID + "PLCC Application Response :  " + strPLCCAccountLookupResponse);

            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Error in Get PLCC account lookup response from Host : " + ex.Message.ToString());
            }
            return objCommDataLayer;
        }
        #endregion



        #region Build Response for POS for PLCC Account Lookup
        /// <summary>
        /// Method to build POS response for GetHouseAccRequest
        /// </summary>
        private string BuildPLCCAccountLookupPOSResponse(ClGaldeNoResponse objISOResponse, GetAccountLookupRequest objRequest, string strResponseCode, string strResponseText)
        {
            // On any exception the method returns an empty string. The catch sets codes on
            // objResponse, but they are never serialized.
            string strResponse = string.Empty;
            GetAccountLookupResponse objResponse = new GetAccountLookupResponse();
            try
            {
                // The request identifiers and LookupType are echoed back so the POS can match this
                // response to its request.
                objResponse.APPID = objRequest.APPID;
                objResponse.CCTID = objRequest.CCTID;
                objResponse.POSID = objRequest.POSID;
                objResponse.LookupType = objRequest.LookupType;

                // Account data is built only when a host response exists and its code is not
                // "211". A null host response yields identifiers plus the caller's code and text.
                if (objISOResponse != null && objISOResponse.ResponseCode != "211")
                {
                    objResponse.ProcessorResponseCode = objISOResponse.ProcessorResponseCode;
                    AccountAttributes objAccountAttributes = new AccountAttributes();
                    List<Account> lstAccount = new List<Account>();

                    // An empty or null KIType leaves AccountAttributes unset, so no accounts are
                    // returned even on success.
                    if (!string.IsNullOrEmpty(objISOResponse.KIType))
                    {
                        // KIType drives the account count. An empty slot in KIType is skipped but
                        // still counted, so every later account keeps its index in the other fields.
                        var arrKITypes = objISOResponse.KIType.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None);
                        int intKIIndex = 0;
                        foreach (var KIType in arrKITypes)
                        {
                            if (string.IsNullOrEmpty(KIType)) { intKIIndex++; continue; }
                            Account objAccount = new Account();
                            // Each field is split again for every account. A field with fewer
                            // segments than KIType throws IndexOutOfRangeException, and a null
                            // field throws NullReferenceException. Either exception lands in the
                            // catch, and the whole response becomes an empty string.
                            objAccount.CardToken = objISOResponse.MaskedCardNumber.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.CardType = objISOResponse.CardType.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.KI = objISOResponse.KI.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.KIType = KIType;
                            objAccount.FirstName = objISOResponse.FirstName.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.LastName = objISOResponse.LastName.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.AddressLine1 = objISOResponse.AddressLine1.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.AddressLine2 = objISOResponse.AddressLine2.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            // AddressLine3, Country and Email are split only when they contain the
                            // separator, or for the first account, which then takes the whole
                            // value when there is no separator.
                            if (objISOResponse.CustomerAddressLine3.Contains("%7E") || intKIIndex == 0)
                                objAccount.AddressLine3 = objISOResponse.CustomerAddressLine3.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            // City, StateCode, ZipCode and the phone fields must carry a segment
                            // for every KIType index. Unlike AddressLine3, Country and Email, they
                            // have no single-value fallback.
                            objAccount.City = objISOResponse.City.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.StateCode = objISOResponse.StateCode.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            if (objISOResponse.CustomerCountry.Contains("%7E") || intKIIndex == 0)
                                objAccount.Country = objISOResponse.CustomerCountry.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.ZipCode = objISOResponse.ZipCode.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            // The home phone comes from ApplicantOtherNumber and the business
                            // phone from ApplicantMobileNumber, so these names do not line up one
                            // to one.
                            objAccount.HomePhone = objISOResponse.ApplicantOtherNumber.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            objAccount.BusinessPhone = objISOResponse.ApplicantMobileNumber.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];

                            if (objISOResponse.EmailId.Contains("%7E") || intKIIndex == 0)
                                objAccount.Email = objISOResponse.EmailId.ToUpper().Split(new string[] { "%7E" }, StringSplitOptions.None)[intKIIndex];
                            // InCircleLevel is always sent empty for lookup results.
                            objAccount.InCircleLevel = string.Empty;

                            lstAccount.Add(objAccount);
                            intKIIndex++;
                        }
                        objAccountAttributes.Account = lstAccount;
                        objResponse.AccountAttributes = objAccountAttributes;
                    }
                }
                // A host code of "211" overrides the caller's code and text. ResponseCode becomes
                // "10" + "211" = "10211" with text "Invalid Request". Every other case, including
                // a null host response, uses strResponseCode and strResponseText unchanged.
                if (objISOResponse != null && objISOResponse.ResponseCode == "211")
                {
                    objResponse.ResponseCode = "10" + objISOResponse.ResponseCode;
                    objResponse.ResponseText = "Invalid Request";
                }
                else
                {
                    objResponse.ResponseCode = strResponseCode;
                    objResponse.ResponseText = strResponseText;
                }

                strResponse = GlobalVar.Serialize<GetAccountLookupResponse>(objResponse);
            }
            catch (Exception ex)
            {
                // The code uses the same "10" prefix as above. When objISOResponse is null the
                // code is just "10". These values are not serialized, so the method still returns
                // an empty string.
                objResponse.ResponseCode = "10" + (objISOResponse != null ? objISOResponse.ResponseCode : string.Empty);
                objResponse.ResponseText = "Invalid Request";
                log.Error(THREAD_ID + "Error in BuildPLCCAccountLookupPOSResponse : " + ex.StackTrace);
            }
            return strResponse;
        }
        #endregion

        #region Build Response for POS for PLCC Application
        /// <summary>
        /// Builds the serialized POS reply for a PLCC application. Host result fields are copied
        /// only when objISOResponse is not null, while applicant fields are always echoed from the
        /// POS request. On any exception, including a null objRequest, it returns an empty string.
        /// </summary>
        private string BuildPLCCApplicationPOSResponse(ClGaldeNoResponse objISOResponse, PLCCApplicationRequest objRequest, string strResponseCode, string strResponseText)
        {
            string strResponse = string.Empty;
            try
            {
                PLCCApplicationResponse objResponse = new PLCCApplicationResponse();
                objResponse.APPID = objRequest.APPID;
                objResponse.CCTID = objRequest.CCTID;
                objResponse.POSID = objRequest.POSID;

                if (objISOResponse != null)
                {
                    // Several host fields are renamed on the way through. ReferenceId becomes
                    // ReferenceNum, ProcessorResponseCode becomes PLCCResultCode and
                    // AuthorizationResponseText becomes PLCCResultMessage.
                    objResponse.Header = objISOResponse.HEADER;
                    objResponse.KI = objISOResponse.KI;
                    objResponse.KIType = objISOResponse.KIType;
                    objResponse.ReferenceNum = objISOResponse.ReferenceId;
                    objResponse.ApprovedCreditLimit = objISOResponse.ApprovedCreditLimit;
                    objResponse.SecondaryCardValidationResultCode = objISOResponse.SecondaryCardValidationResultCode;
                    objResponse.PLCCResultCode = objISOResponse.ProcessorResponseCode;
                    objResponse.PLCCResultMessage = objISOResponse.AuthorizationResponseText;
                    objResponse.GaldeNoTicketNum = objISOResponse.GaldenoTicketNumber;
                    objResponse.TransactionIdentifier = objISOResponse.GaldeNoTransactionID;
                }
                // The applicant name and address come from the POS request, not the host, so they
                // are present even when the host response is null.
                objResponse.ApplicantFirstName = objRequest.ApplicantFirstName;
                objResponse.ApplicantMiddleName = objRequest.ApplicantMiddleName;
                objResponse.ApplicantLastName = objRequest.ApplicantLastName;
                objResponse.ApplicantCurrentAddress1 = objRequest.ApplicantCurrentAddress1;
                objResponse.ApplicantCurrentAddress2 = objRequest.ApplicantCurrentAddress2;
                objResponse.ApplicantCurrentCity = objRequest.ApplicantCurrentCity;
                objResponse.ApplicantState = objRequest.ApplicantState;
                objResponse.ApplicantZip = objRequest.ApplicantZip;
                // Unlike the lookup reply, the code and text here are always the caller's values,
                // with no override for any host code.
                objResponse.ResponseCode = strResponseCode;
                objResponse.ResponseText = strResponseText;
                strResponse = GlobalVar.Serialize<PLCCApplicationResponse>(objResponse);

            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Error in BuildPLCCApplicationPOSResponse : " + ex.Message.ToString());
            }
            return strResponse;
        }
        #endregion


        #region Build request for Host for PLCC Application
        /// <summary>
        /// Builds the host JSON for a PLCC application from a PLCCApplicationRequest. Passing any
        /// other type throws InvalidCastException, which is caught, and an empty string is
        /// returned. When the device reports a cancelled card, the method returns the
        /// CardTypes.CANCELLED name instead of JSON, so callers must tell that apart from a JSON
        /// result.
        /// </summary>
        public string GetPLCCApplicantISORequest(object request)
        {
            string strTransactionJsonData = string.Empty;
            try
            {
                PLCCApplicationRequest objRequest = (PLCCApplicationRequest)request;
                TransactionRequestToHost transactionRequest = new TransactionRequestToHost();
                transactionRequest.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                transactionRequest.StoreID = AESDK_CONFIG.STORE_ID;
                transactionRequest.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                transactionRequest.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                transactionRequest.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                transactionRequest.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                transactionRequest.Form_Factor_Code = "17";
                transactionRequest.Form_Factor_Model = "AESDK";
                transactionRequest.DeviceID = "REG2";
                transactionRequest.Language_Indicator = "00";
                transactionRequest.Software_Version = GlobalVar.GstrSoftVer;
                transactionRequest.Specs_Version = "1.8";
                transactionRequest.OS_Version = "RFS00190";
                transactionRequest.Time_Zone = "1";
                transactionRequest.API_Version = AESDK_CONFIG.API_VERSION;
                transactionRequest.Card_Holder_ID_Code = "5";
                // Here the time uses "HHmmss", the 24-hour clock, so 14:05:09 gives "140509". The
                // host envelope in GetPLCCaccountlookHostResponse uses the 12-hour "hh" instead.
                transactionRequest.Transaction_Date = DateTime.Now.ToString("MMddyyyy");
                transactionRequest.Transaction_Time = DateTime.Now.ToString("HHmmss");
                transactionRequest.Currency_Code = "840";
                transactionRequest.Country_Code = "840";
                // The sequence number comes from GetSequenceForPLCC, keyed by the terminal id and
                // the "PLC" tag.
                transactionRequest.PLCC_Sequence_Number = GetSequenceForPLCC(AESDK_CONFIG.TERMINAL_ID, "PLC");
                // With the E355 connected, the device first collects application details for the
                // applicant type. The session CardExpiry entry is then checked, and the method
                // returns early before any further request fields are set.
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    ClE355Communicator.Instance.GetApplicationRequestDetails(objRequest.ApplicantType);
                    if (ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] == ClE355Communicator.CardTypes.CANCELLED.ToString())
                    {
                        return ClE355Communicator.CardTypes.CANCELLED.ToString();
                    }
                }
                transactionRequest.Transaction_Type = "211";
                transactionRequest.POS_ID = objRequest.POSID;
                transactionRequest.POSVERSION = "";
                transactionRequest.ENTERPRISE_SDK_VERSION = GlobalVar.GstrSoftVer;
                transactionRequest.APP_ID = objRequest.APPID;
                transactionRequest.BELTETRA_ID = objRequest.CCTID;
                transactionRequest.HEADER = "12345";
                transactionRequest.POSIP = "";
                transactionRequest.CUSTOMER_FIRST_NAME = objRequest.ApplicantFirstName;
                transactionRequest.CUSTOMER_MIDDLE_NAME = objRequest.ApplicantMiddleName;
                transactionRequest.CUSTOMER_LAST_NAME = objRequest.ApplicantLastName;
                transactionRequest.CUSTOMER_STATE = objRequest.ApplicantState;
                transactionRequest.AppNumber = objRequest.AppNumber;
                transactionRequest.PartnerNumber = objRequest.PartnerNumber;
                transactionRequest.CustomerEmailUpdateCode = objRequest.ApplicantEmailUpdateCode;
                transactionRequest.CustomerHousingIndicator = objRequest.ApplicantHousingIndicator;
                transactionRequest.ApplicantType = objRequest.ApplicantType;
                transactionRequest.CUSTOMER_CELL_NUMBER = objRequest.ApplicantMobileNumber;
                // MonthlyDebtAmount is set only for ApplicantType "I". It uses the session value
                // with ".00" appended, so "1500" becomes "1500.00". For other applicant types the
                // field stays unset.
                if (objRequest.ApplicantType == "I")
                    transactionRequest.MonthlyDebtAmount = ClientSessionManager.Instance.TokenSessionInfo["MonthlyDebit"] + ".00";
                transactionRequest.CountryIdType = objRequest.CountryIDType;
                transactionRequest.ProgramCode = objRequest.ProgramCode;
                transactionRequest.UpgradeIndicator = objRequest.UpgradeIndicator;
                transactionRequest.UpgradeKey = objRequest.UpgradeKey;
                transactionRequest.CertNumber = objRequest.CertNumber;
                transactionRequest.SecondaryId = objRequest.SecondaryId;
                transactionRequest.SecondaryIdExpirationDate = objRequest.SecondaryIdExpirationDate;
                transactionRequest.SecondaryCardValidation = objRequest.SecondaryCardValidation;
                transactionRequest.SecondaryBypassReasonCode = objRequest.SecondaryByPassReasonCode;
                transactionRequest.SkipSecondaryId = objRequest.SkipSecondaryId;
                transactionRequest.POS_TID = "";
                transactionRequest.CUSTOMER_ADDRESS_LINE1 = objRequest.ApplicantCurrentAddress1;
                transactionRequest.CUSTOMER_ADDRESS_LINE2 = objRequest.ApplicantCurrentAddress2;
                transactionRequest.CUSTOMER_ADDRESS_LINE3 = "";
                transactionRequest.CUSTOMER_CITY = objRequest.ApplicantCurrentCity;
                transactionRequest.CUSTOMER_ZIP_CODE = objRequest.ApplicantZip;
                // A Country value containing "~" is split into parts. With "A~B~C",
                // CUSTOMER_COUNTRY is "A", the passport issue country is "B" and the passport
                // number is "C". With "A~C", the issue country and the passport number are both
                // "C". Without "~", the whole value is used as both country and issue country, and
                // the passport number is empty. A null Country throws and yields an empty result.
                transactionRequest.CUSTOMER_COUNTRY = objRequest.Country.Contains("~") ? objRequest.Country.Split('~')[0] : objRequest.Country;
                // The home phone, SSN and income are read from the token session, not from the POS
                // request. The session must be populated before this method runs.
                transactionRequest.CustomerResidenceCellNumber = ClientSessionManager.Instance.TokenSessionInfo["HomePhoneNumber"];
                transactionRequest.CUSTOMER_EMAIL_ID = objRequest.ApplicantEmailAddress;
                transactionRequest.CUSTOMER_DRIVING_LICENSE = objRequest.DriversLicenseNumber;
                transactionRequest.CUSTOMER_DRIVING_LICENSE_STATE = objRequest.DriversLicenseStateCode;
                transactionRequest.CUSTOMER_DOB = objRequest.DateOfBirth;
                transactionRequest.CustomerProvience = objRequest.ApplicantProvince;
                // PartnerEmpNumber reuses PartnerNumber, so both host fields carry the same value.
                transactionRequest.PartnerEmpNumber = objRequest.PartnerNumber;
                transactionRequest.CustomerApartmentNumber = objRequest.ApartmentNumber;
                transactionRequest.CLERKID = objRequest.ClerkID;
                transactionRequest.RequestedFunction = "";
                transactionRequest.CustomerSSN = ClientSessionManager.Instance.TokenSessionInfo["SSN"];
                // The income gets ".00" appended in the same way as the monthly debt, so "50000"
                // is sent as "50000.00".
                transactionRequest.CustomerIncomeLevel = ClientSessionManager.Instance.TokenSessionInfo["AnualIncome"] + ".00";
                transactionRequest.CustomerConsumerIdType = "";
                transactionRequest.CustomerIncomeIdData = "";
                transactionRequest.PosExpressType = "";
                transactionRequest.CustomerPassportNo = objRequest.Country.Contains("~") ? objRequest.Country.Split('~')[objRequest.Country.Split('~').Length - 1] : "";
                transactionRequest.CustomerPassportIssueCountry = objRequest.Country.Contains("~") ? objRequest.Country.Split('~')[1] : objRequest.Country;
                transactionRequest.DL_CHECK_FLAG = objRequest.DLIntellicheckFlag;
                transactionRequest.MailingAddressSameAsResidence = objRequest.MailingAddrSameAsResidence;
                transactionRequest.CustomerMailingAddressLine1 = objRequest.MailingAddress;
                transactionRequest.CustomerMailingApartmentNumber = objRequest.MailingApartmentNumber;
                transactionRequest.CustomerMailingCity = objRequest.MailingCity;
                transactionRequest.CustomerMailingState = objRequest.MailingState;
                transactionRequest.CustomerMailingZipCode = objRequest.MailingZipCode;
                transactionRequest.PROCESSOR_GIFT_TRANS_PIN = "";
                // Serialization happens last, so an exception anywhere above leaves
                // strTransactionJsonData empty.
                strTransactionJsonData = objClADSDKHandler.GetJsonRequestFromObject(transactionRequest, 0);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Error in GetPLCCApplicantISORequest : " + ex.Message.ToString());
            }
            return strTransactionJsonData;
        }
        #endregion

        #region Get Upgrade Request by switching UpgradeType
        /// <summary>
        /// Dispatches on UpgradeType. "30" opens barcode mode, returns an approval and starts a
        /// send to the client in the background. "31" closes barcode mode and clears the shared
        /// list. "3" or "03" runs a firmware upgrade. Any other value returns a "40007" response.
        /// On an exception the empty initial string is returned.
        /// </summary>
        private string GetUpgradeRequest(UpgradeRequest objRequest, string input, int intClientNo)
        {
            string BTMsg = string.Empty;
            try
            {
                #region switch case
                if (objRequest.UpgradeType == "30")
                {
                    log.Info(THREAD_ID + "In getUpgradeRequest Start Enable Barcode");
                    ClE355Communicator _e355 = ClE355Communicator.Instance;
                    _e355.OpenBarcodeMode();
                    log.Info(THREAD_ID + "In getUpgradeRequest Enabled Barcode Successfully");
                    // The approval is built before the sender thread starts. The caller gets it
                    // immediately and does not wait for SendResponseToClient to finish.
                    BTMsg = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "00000", "APPROVAL", null);
                    ThreadStart starter = delegate { SendResponseToClient(objRequest.ServerIP, objRequest.ServerPort); };
                    Thread tthread = new Thread(starter);
                    // A background thread does not keep the process alive, so a pending send is
                    // dropped if the application exits.
                    tthread.IsBackground = true;
                    tthread.Start();
                }
                else if (objRequest.UpgradeType == "31")
                {
                    // The shared sendCount field is set before barcode mode closes. After closing,
                    // the static ClE355Communicator.listdata is cleared, and because that list is
                    // static the clearing affects every handler.
                    sendCount = 2;
                    log.Info(THREAD_ID + "In getUpgradeRequest Start Disable Barcode");
                    ClE355Communicator.Instance.CloseBarcodeMode();
                    ClE355Communicator.listdata.Clear();
                    BTMsg = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "00000", "APPROVAL", null);
                }
                else if (objRequest.UpgradeType == "3" || objRequest.UpgradeType == "03")
                {
                    // The firmware path returns whatever UpgradeE355Firmware builds for this
                    // input, with no approval response added here.
                    BTMsg = UpgradeE355Firmware(input);
                }
                else
                {
                    BTMsg = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40007", "Invalid Request Field", null);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // After a caught exception BTMsg keeps its initial empty value, so the caller
                // receives an empty string rather than an error response.
                log.Error(THREAD_ID + "Exception In ProcessBTRequest: " + ex.Message);
            }
            return BTMsg.ToString();
        }
        #endregion

    }
}
