/*
 * Turns one POS TransRequest XML into a host TransactionRequestToHost, sends it, and returns the
 * POS reply that objRespMsgBuilder builds from the result. The work runs in stages. First, static
 * per-transaction state is reset. Next, card data is resolved: in POS mode 4 through local checks,
 * GetCardBIN tokenisation or session track data, and otherwise through GetCardTrackData. That data
 * is then split, and the card type, host type, EMV string and receipt flag are derived from it;
 * the request is checked against the rule set and the host request is filled field by field. The
 * socket path wraps, encrypts and sends the request in a retry loop, stores a reversal on
 * timeouts, may answer offline, and adds receipt data to the host JSON. Fields declared outside
 * this method (strCardEntry, strCardDataInfo, strBatchNum, strSqnNum, deserializer) and the
 * ClE355Communicator and ClientSessionManager statics carry values from stage to stage, so the
 * stages must run in this order.
 */
using System;
using TransactionManager;
using System.IO;
using ServiceManager;
using System.Xml.Serialization;
using System.Configuration;
using System.Threading;
using TransactionManager.MessageBuilder;
using ServiceManager.LoggerManager;
using System.Text;
using System.Linq;
using ServiceManager.UtilityManager;
using ServiceManager.SecurityManager;
using WinSCP;
using Ionic.Zip;
using TransactionManager.BinManagement;
using ServiceManager.RegistrationManager;
using System.Diagnostics;
using ServiceManager.ResponseHandler;
using TransactionManager.StateManager;
using SelnoRo;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Web;
using System.Net.Sockets;
using TransactionManager.TransactionHandler;

namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Builds one host request from a POS TransRequest XML, sends it, and returns the POS
        /// response XML. Every exit goes through objRespMsgBuilder.GetResponse, so the caller
        /// always gets a formatted reply, even on failure, and never an exception. The method reads
        /// and writes many shared statics (ClE355Communicator, GlobalVar, ClientSessionManager), so
        /// two calls must not run at the same time.
        /// </summary>
        public string BuildTransRequest(string strPOSRequest, int intClientNo, bool isOTTExchRequest = false)
        {
            // This is the value every exit hands back. The early returns fill it from
            // objRespMsgBuilder.GetResponse just before leaving. The final return picks up
            // whatever the host path, the web-service path or the outer catch stored.
            string strResponse = string.Empty;

            // Anything thrown outside the two narrower catches reaches the catch at the end of the
            // method. That catch logs the failing frame and replies 40001 "ADSDK Internal Error".
            // A malformed POS XML, a null TransAmountDetails and a missing session key all end
            // there.
            try
            {
                // This is the host request being built. Type 40 replaces it with the object
                // rebuilt from ClE355Communicator.lastRequest, so any field set on this fresh
                // instance before that point would not survive.
                TransactionRequestToHost objRequest = new TransactionRequestToHost();
                // Only the socket path fills this. On each pass of the send loop it becomes the
                // wrapper that GetHostRequestWithPayload builds around the JSON request.
                HostRequest objHostRequest = new HostRequest();
                // Holds the plain JSON of objRequest on the socket path. A decrypt-failure retry
                // reloads it from ClE355Communicator.lastRequest before it is wrapped again.
                string strTransactionRequest = string.Empty;

                // Per-transaction state is shared and static, so these values are reset first.
                // Otherwise a previous transaction's entry mode, host type or receipt flag would
                // leak into this one.
                GlobalVar.CardEntryModeE355 = string.Empty;
                ClXMLRespMsgBuilder.HostTransactionType = string.Empty;
                // "0" is the default receipt flag. The card-type and CVM checks further down may
                // raise it to "2", "4" or "5".
                ClE355Communicator.signatureReceiptFlag = "0";
                // ValidateApprovalCode may set this to false. The type 89 branch reads it to tell
                // bad inputs apart from a code that is simply wrong.
                GlobalVar.isValidInputs = true;

                // deserializer is not a local. It is reassigned for the GetCardBIN replies further
                // down, so it always holds the last serializer type used. XmlSerializer throws on
                // XML that does not match TransRequest, and the outer catch turns that into 40001.
                deserializer = new XmlSerializer(typeof(APITransDetails.TransRequest));
                APITransDetails.TransRequest objTransRequest = (APITransDetails.TransRequest)deserializer.Deserialize(new StringReader(strPOSRequest));

                // Set in the branch for types other than 29 and 40, and again for type 39. For 29
                // and 40 it stays empty, so the response builder gets an empty host type for them.
                string strHostTransType = string.Empty;

                // Decided once from the two POS fields and never changed afterwards. It steers the
                // skip of card lookup, the empty-card-data check, entry source 18 and the offline
                // rules, all of which treat wallets apart.
                bool isPaymentWalletTransaction = false;

                // Many later checks read ECOMMInfo fields without a null check. A request without
                // that element therefore gets an instance whose fields are all empty, so
                // IsNullOrEmpty tests see "absent" instead of throwing.
                if (objTransRequest.ECOMMInfo == null)
                {
                    log.Info(THREAD_ID + "Initializing ECOMMInfo object from BuildTransRequest");
                    objTransRequest.ECOMMInfo = new ECOMMInfo();
                    objTransRequest.ECOMMInfo.MerchantIdentifier = string.Empty;
                    objTransRequest.ECOMMInfo.StoreId = string.Empty;
                    objTransRequest.ECOMMInfo.TerminalId = string.Empty;
                    objTransRequest.ECOMMInfo.CVV = string.Empty;
                    objTransRequest.ECOMMInfo.OneOrderToken = string.Empty;
                    objTransRequest.ECOMMInfo.OneTimeToken = string.Empty;
                    objTransRequest.ECOMMInfo.CardIdentifier = string.Empty;
                    objTransRequest.ECOMMInfo.CardExpiryDate = string.Empty;
                    objTransRequest.ECOMMInfo.DomainId = string.Empty;
                    objTransRequest.ECOMMInfo.TemplateId = string.Empty;
                    objTransRequest.ECOMMInfo.URLType = string.Empty;
                    // Every field listed is set to an empty string, not null. Any other ECOMMInfo
                    // member keeps whatever the ECOMMInfo constructor gives it.
                    objTransRequest.ECOMMInfo.SourcePostBackUrl = string.Empty;
                }

                // Logged before any rewrite, so this shows the type as the POS sent it. Later log
                // lines may show a mapped or prefixed type.
                log.Info(THREAD_ID + "INSIDE BuildTransRequest Transaction Type: " + objTransRequest.TransactionType);
                // This flag is shared between calls. It is cleared for every request, set to true
                // only by the type 29 branch, and read only on the web-service path, where it is
                // passed to DoHostCommunicationForWebService.
                isDCCTransaction = false;

                // A wallet transaction needs both AlternatePaymentData and WalletIdentifier. With
                // only one of them, the request goes down the card paths.
                if (!string.IsNullOrEmpty(objTransRequest.AlternatePaymentData) && !string.IsNullOrEmpty(objTransRequest.WalletIdentifier))
                {
                    // This is the only assignment of the wallet flag in the method.
                    isPaymentWalletTransaction = true;
                }

                // The method sets this flag, but none of its exits sets it back, so it is still
                // true after the reply is returned.
                GlobalVar.gstrIsTransStarted = true;
                // "01" is the starting value. Later branches lower it to "00" for tokenised,
                // KI-based, plain-data, check or void requests. At the end it decides P2PE_flag:
                // "00" gives flag "00", anything else gives flag "01" with a success reason.
                string strCVDPresenceInd = "01";

                StringBuilder strProductXMLToBuild = new StringBuilder();
                // Only ever "C" in this method. It is sent as POS_ENVIRONMENT_INDICATOR.
                string strECOMFlag = "C";
                // Receives the token part of the packed card data. While it stays null or empty,
                // no BIN lookup, no EMV string and no TransactionType.ini mapping happen, and the
                // fixed mapping for requests without a token is used instead.
                string strHostCardData = null;
                // Keeps the transaction type as the POS sent it. objTransRequest.TransactionType
                // is rewritten several times below (53→1, 20-prefixing, TransactionType.ini, 5→4
                // and so on). Branches that must follow the POS's intent read G_strTransactionType
                // instead.
                G_strTransactionType = objTransRequest.TransactionType;

                // Amounts arrive as "a~b" strings. The part before '~' is kept for alerts. When
                // TenderAmount is set but has no '~', G_strTransAmount keeps its value from the
                // previous call.
                if (objTransRequest.TransAmountDetails.TenderAmount == null)
                {
                    // Split on a string without '~' returns the whole string as its only element.
                    // So "10.00" gives "10.00", and "12.50~10.00" gives "12.50". A null
                    // TransactionTotal throws here, and the outer catch answers 40001.
                    G_strTransAmount = objTransRequest.TransAmountDetails.TransactionTotal.Split('~')[0];
                }
                else if (objTransRequest.TransAmountDetails.TenderAmount.Contains("~"))
                {
                    // For example, TenderAmount "5.00~5.00" gives "5.00". A TenderAmount such as
                    // "5.00" without '~' matches neither branch.
                    G_strTransAmount = objTransRequest.TransAmountDetails.TenderAmount.Split('~')[0];
                }

                // POS_MODE 4 turns on the whole validation and card-lookup block. In any other
                // mode, card data comes straight from GetCardTrackData.
                if (AESDK_CONFIG.POS_MODE == 4)
                {
                    // The catch for this try covers the whole mode-4 block. A non-numeric
                    // TransactionType in int.Parse, a badly formatted date, a missing dictionary
                    // key or a BIN reply that cannot be deserialised is logged and answered with
                    // 40001 "ADSDK Internal Error".
                    try
                    {
                        // Type 89 only checks an approval code locally and returns. It never
                        // reaches the host.
                        if (objTransRequest.TransactionType == "89")
                        {
                            log.Info(THREAD_ID + "Checking Approval Code Validation");

                            // The approval check reads the POS fields exactly as received. The
                            // amount is TenderAmount in full, so "5.00~5.00" is passed with its
                            // '~' part, and a missing TenderAmount is passed as null.
                            string strCardNum = objTransRequest.CardNumber;
                            string strAmount = objTransRequest.TransAmountDetails.TenderAmount;
                            string strSubTransType = objTransRequest.SubTransType;
                            string strTransDate = objTransRequest.TransactionDate;
                            string strOrgTransNum = objTransRequest.OrigGaldeNoTicketNum;
                            string strApprovalCode = string.Empty;
                            // An IVR authorisation number takes priority over ApprovalCode when
                            // both are present.
                            if (!string.IsNullOrEmpty(objTransRequest.IVRAuthNumber))
                                strApprovalCode = objTransRequest.IVRAuthNumber;
                            else
                                strApprovalCode = objTransRequest.ApprovalCode;

                            // First attempt, with the POS date. Besides returning its result,
                            // ValidateApprovalCode may clear GlobalVar.isValidInputs, which the
                            // failure branch reads right afterwards.
                            bool isValidResult = GlobalVar.ValidateApprovalCode(strCardNum, strAmount, strTransDate, strOrgTransNum, strSubTransType, strApprovalCode);

                            // A true result on the first try approves with 00000. Control then
                            // skips the else and leaves through the return at the end of the type
                            // 89 block.
                            if (isValidResult)
                            {
                                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "00000", "APPROVAL");
                            }
                            else
                            {
                                // If the inputs themselves were rejected, retrying with other
                                // dates cannot help, so the method fails at once with 40055.
                                if (!GlobalVar.isValidInputs)
                                {
                                    log.Info(THREAD_ID + "Inputs are not Valid to validate Approval Code");
                                    // 40055 is also the code for an approval code that fails all
                                    // four dates. Only the log line tells these two cases apart.
                                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40055", "APPROVAL CODE VALIDATION FAILED");
                                    return strResponse;
                                }
                                // The code is tried with up to four dates, in this order: the POS
                                // date, the day before it, today in US Eastern time, and the day
                                // before that. For example, POS date 03012024 is retried as
                                // 02292024. If the EST date is 03022024, the last two tries use
                                // 03022024 and 03012024. The first match approves.
                                log.Info(THREAD_ID + "Found Approval Code Validation Failed. Retrying with previous transaction date");

                                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                                // ParseExact throws if TransactionDate is not exactly MMddyyyy.
                                // The outer catch then turns that into 40001 "ADSDK Internal
                                // Error".
                                DateTime dateTime = DateTime.ParseExact(strTransDate, "MMddyyyy", cultureInfo);
                                // AddDays crosses month and year ends, so 01012024 becomes
                                // 12312023.
                                dateTime = dateTime.AddDays(-1);
                                string strTransDateNew = dateTime.ToString("MMddyyyy");
                                log.Info(THREAD_ID + "Retrying with previous day :- " + strTransDateNew);
                                // Second attempt, with the day before the POS date. The card,
                                // amount, original ticket, sub-type and approval code are the same
                                // as in the first attempt.
                                bool isValidResult2 = GlobalVar.ValidateApprovalCode(strCardNum, strAmount, strTransDateNew, strOrgTransNum, strSubTransType, strApprovalCode);
                                if (isValidResult2)
                                {
                                    // An approval on the second date returns at once, so the EST
                                    // dates are never computed.
                                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "00000", "APPROVAL");
                                    return strResponse;
                                }

                                log.Info(THREAD_ID + "Found Approval Code Validation Failed. Retrying with Current date in EST");
                                // This ID is a Windows time-zone name. On Windows it covers
                                // daylight saving too, so the resulting date follows local US
                                // Eastern time.
                                TimeZoneInfo timeInfo = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
                                // The current UTC time is converted, so the result does not depend
                                // on the machine's own time zone. FindSystemTimeZoneById throws if
                                // the ID is unknown, and the mode-4 catch then answers 40001.
                                DateTime currentESTTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeInfo);
                                // Uses the same MMddyyyy layout as the POS date. For example,
                                // 02:30 on 2 March in US Eastern time gives 03022024, even where
                                // the machine's local date is already 3 March.
                                string strCurrentESTTransDate = currentESTTime.ToString("MMddyyyy");
                                log.Info(THREAD_ID + "Retrying with Current EST date :- " + strCurrentESTTransDate);
                                bool isValidResult3 = GlobalVar.ValidateApprovalCode(strCardNum, strAmount, strCurrentESTTransDate, strOrgTransNum, strSubTransType, strApprovalCode);
                                if (isValidResult3)
                                {
                                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "00000", "APPROVAL");
                                    return strResponse;
                                }

                                log.Info(THREAD_ID + "Found Approval Code Validation Failed. Retrying with Previous of current date in EST");

                                // CurrentCulture is read again only to parse the EST date string
                                // just built.
                                cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                                // The EST date goes through text so that the day before it can be
                                // taken. For example, 03012024 gives 02292024 in a leap year.
                                DateTime currentESTDateForPreviousValidation = DateTime.ParseExact(strCurrentESTTransDate, "MMddyyyy", cultureInfo);
                                currentESTDateForPreviousValidation = currentESTDateForPreviousValidation.AddDays(-1);
                                string strPreviousESTTransDate = currentESTDateForPreviousValidation.ToString("MMddyyyy");
                                log.Info(THREAD_ID + "Retrying with previous day of Current Date in EST:- " + strPreviousESTTransDate);
                                // Last attempt. If it fails, the decline that follows is the
                                // reply.
                                bool isValidResult4 = GlobalVar.ValidateApprovalCode(strCardNum, strAmount, strPreviousESTTransDate, strOrgTransNum, strSubTransType, strApprovalCode);
                                if (isValidResult4)
                                {
                                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "00000", "APPROVAL");
                                    return strResponse;
                                }

                                // All four dates failed.
                                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40055", "APPROVAL CODE VALIDATION FAILED");
                            }

                            // Type 89 always leaves here or earlier. No batch or sequence number
                            // is taken, no host request is built, and the rule-set validation
                            // further down never runs.
                            return strResponse;
                        }
                        else if (objTransRequest.TransactionType == "50")
                        {
                            // Type 50 needs a plan number. An empty one is reported as a length
                            // error.
                            if (string.IsNullOrEmpty(objTransRequest.EqualPayPlanNum))
                            {
                                // Only emptiness is checked here. A non-empty plan number of any
                                // length passes, and the request goes on like any other type.
                                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "20001", "INVALID PLANNUMBER LENGTH");
                                return strResponse;
                            }
                        }

                        // Type 53 can only run after an earlier enquiry has stored card data in
                        // PLCCBalanceDataInfo. It then runs as type 1 with that data. Indexing
                        // with [] throws if the key was never added, and the catch below then
                        // returns 40001.
                        if (objTransRequest.TransactionType == "53")
                        {
                            if (string.IsNullOrEmpty(ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEnqCardData"]))
                            {
                                // 40006 also covers a key that exists but holds an empty value,
                                // for example after a later non-53 request has blanked it.
                                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40006", "REQUEST NOT SUPPORTED");
                                return strResponse;
                            }
                            else
                            {
                                // From here on, checks on objTransRequest.TransactionType see "1",
                                // while checks on G_strTransactionType still see "53".
                                objTransRequest.TransactionType = "1";
                            }
                        }
                        else
                        {
                            // For any type other than 53, the stored enquiry card data is cleared,
                            // so it cannot be picked up by an unrelated later transaction. Only
                            // the keys that already exist are blanked.
                            try
                            {
                                string strCardData = string.Empty;
                                // TryGetValue only tests whether the enquiry entry exists, and its
                                // value is not used. When the entry is missing, nothing is
                                // blanked.
                                if (ClE355Communicator.PLCCBalanceDataInfo.TryGetValue("PLCCBalanceEnqCardData", out strCardData))
                                {
                                    // Blanking keeps the keys in place. A later type 53 request
                                    // therefore finds an empty value and returns 40006 rather than
                                    // throwing on a missing key.
                                    ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEnqCardData"] = string.Empty;
                                    ClE355Communicator.PLCCBalanceDataInfo["KI"] = string.Empty;
                                    ClE355Communicator.PLCCBalanceDataInfo["KIType"] = string.Empty;
                                    ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEntryMode"] = string.Empty;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // Only "Y" is copied. This method never sets the static back, so
                        // ClE355Communicator.strisAVSFlag still holds "Y" for a later request that
                        // does not set the flag.
                        if (objTransRequest.KeyedEntryAVSFlag == "Y")
                        {
                            ClE355Communicator.strisAVSFlag = "Y";
                        }

                        // Types 6, 40 and 39 skip card lookup and go to the offline reversal or
                        // IVR block below.
                        if (int.Parse(objTransRequest.TransactionType) != 6
                            && int.Parse(objTransRequest.TransactionType) != 40
                            && int.Parse(objTransRequest.TransactionType) != 39)
                        {
                            //Finding GaldeNo Ticket for Void & Refund Request
                            if ((!(string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) || string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier))
                                 && AESDK_CONFIG.POS_MODE == 4
                                 && int.Parse(objTransRequest.TransactionType) == 2)
                                || (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum)
                                 && int.Parse(objTransRequest.TransactionType) == 2
                                 && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken)))
                            {
                                #region Batch and Sequence No

                                log.Info(THREAD_ID + "#region Batch and Sequence No " + int.Parse(objTransRequest.TransactionType));

                                // strBatchNum and strSqnNum are not locals. For requests that
                                // later reach the card-number build block, they are taken again
                                // there and these values are replaced. The third call, keyed by
                                // terminal ID plus POSID, has its result discarded.
                                strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                //Get POS Sequence No 
                                GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);

                                // Whatever GetCardTrackData returns is later split on char 28 in
                                // the card-number build block. Voids that carry a one-order token
                                // skip that block.
                                strCardDataInfo = GetCardTrackData(objTransRequest);
                                // The condition already requires the type to parse as 2, so this
                                // only normalises the text: "02" becomes "2", which is the form
                                // the string comparisons further down expect.
                                objTransRequest.TransactionType = "2";
                                // CVD indicator "00" means this void is later sent with P2PE_flag
                                // "00".
                                strCVDPresenceInd = "00";

                                #endregion
                            }
                            else if (string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum)
                                && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)
                                     && AESDK_CONFIG.POS_MODE == 4
                                 && (int.Parse(objTransRequest.TransactionType) == 2))
                            {
                                // An original transaction ID without a ticket number is refused
                                // with 40008 before any card data is read.
                                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40008", "INVALID GALDENO TICKET NUMBER");
                                return strResponse;
                            }
                            else if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                            {
                                //Don't Checking Card Detail
                            }
                            else if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier)
                                && int.Parse(G_strTransactionType) != 5
                                && !isPaymentWalletTransaction
                                && objTransRequest.SubTransType != "51")
                            {
                                log.Info(THREAD_ID + "CardPresent : " + objTransRequest.CardPresent);

                                // Only the exact text "N" takes the card-not-present path. "Y",
                                // empty or any other value goes to the card-present branch further
                                // down.
                                if (objTransRequest.CardPresent == "N")
                                {
                                    // With no token yet, a GetCardBIN call to the host turns the
                                    // card data into a token, KI and customer details. Only then
                                    // can the request go on.
                                    if (string.IsNullOrEmpty(objTransRequest.CardToken))
                                    {
                                        APIGetDetails.GetCardBINRequest objGetcardBinRequest = BuildGetcardBinFromTransRequest(objTransRequest);
                                        // A null request means the entry mode could not be mapped.
                                        // The code 40080 is reused for both this case and a token
                                        // mismatch.
                                        if (objGetcardBinRequest == null)
                                        {
                                            // 40080 "Unknown Card Entry Mode" is returned before
                                            // anything is sent to the host.
                                            string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40080", "Unknown Card Entry Mode");
                                            strResponse = strResponseMsg;
                                            return strResponse;
                                        }
                                        log.Info(THREAD_ID + "GET CARD BIN REQUEST: ");

                                        string strGetCardBinRespFromHost = string.Empty;

                                        // Communication mode 6 is the web-service transport. Every
                                        // other mode uses the socket parser.
                                        if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                                        {
                                            // BuildXMLResponse first turns the BIN request object
                                            // into XML, which is then sent with the client number.
                                            // The reply is expected to be GetCardBINResponse XML.
                                            strGetCardBinRespFromHost = ParseBinRequestForWebService(objRespMsgBuilder.BuildXMLResponse(objGetcardBinRequest), intClientNo);
                                        }
                                        else
                                        {
                                            strGetCardBinRespFromHost = ParseBinRequest(objRespMsgBuilder.BuildXMLResponse(objGetcardBinRequest), intClientNo);
                                        }

                                        // GlobalVar.Masking is applied to the CardToken element
                                        // before the reply is written to the log.
                                        log.Info(THREAD_ID + "GET CARD BIN Response: " + GlobalVar.Masking(strGetCardBinRespFromHost, "<CardToken>", '<'));

                                        // The deserializer field is switched to
                                        // GetCardBINResponse. A reply that does not match this
                                        // type throws into the mode-4 catch, and the POS receives
                                        // 40001.
                                        deserializer = new XmlSerializer(typeof(GetCardBINResponse));
                                        object objGetCardBinResp = deserializer.Deserialize(new StringReader(strGetCardBinRespFromHost));
                                        GetCardBINResponse objGetCBResp = (GetCardBINResponse)objGetCardBinResp;

                                        // This try also covers the ResponseCode test. A reply
                                        // without a ResponseCode throws on Equals, so it skips
                                        // both the error reply and the field copies, and the
                                        // request goes on with the POS values.
                                        try
                                        {
                                            // Short host codes are widened to the POS format by
                                            // prefixing "10", so "394" becomes "10394". Codes
                                            // longer than three characters pass through unchanged.
                                            if (!objGetCBResp.ResponseCode.Equals("00000"))
                                            {
                                                string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty,
                                                    objGetCBResp.ResponseCode.Length > 3 ? objGetCBResp.ResponseCode : "10" + objGetCBResp.ResponseCode, objGetCBResp.ResponseText);
                                                strResponse = strResponseMsg;
                                                return strResponse;
                                            }

                                            // These copies sit inside a try whose catch is empty.
                                            // If the response lacks a field, whatever was copied
                                            // before the failure stays, and the flow goes on
                                            // without an error.
                                            objTransRequest.CardToken = objGetCBResp.CardToken;
                                            objTransRequest.KI = objGetCBResp.KI;
                                            objTransRequest.KIType = objGetCBResp.KIType;

                                            objTransRequest.CustomerFirstName = objGetCBResp.FirstName;
                                            objTransRequest.CustomerLastName = objGetCBResp.LastName;
                                            objTransRequest.CustomerIdentifier = objGetCBResp.CustomerIdentifier;
                                        }
                                        catch (Exception)
                                        {
                                        }

                                        // Session track data is used only when the token matches
                                        // the one the device produced for this session. Otherwise
                                        // the data in the session would belong to a different
                                        // card.
                                        if (objTransRequest.CardToken == ClE355Communicator.CardToken)
                                        {
                                            string strTrack2Data = string.Empty;
                                            // A non-empty session means the device read the card
                                            // in this session, and the packed card data is built
                                            // from that read. With an empty session, card data
                                            // comes from a KI-based request or from
                                            // GetCardTrackData instead.
                                            if (ClientSessionManager.Instance.TokenSessionInfo.Keys.Count > 0)
                                            {
                                                // isPlainData is a static flag from the device
                                                // session. It chooses between plain and encrypted
                                                // packing of the track.
                                                if (ClE355Communicator.isPlainData)
                                                {
                                                    // Plain track data from the session is sent as it
                                                    // is, without the KSN suffix.
                                                    strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                                                }
                                                else
                                                {
                                                    // Encrypted track data is packed as
                                                    // track~KSN~sixteen zeros. Plain data is sent as it
                                                    // is.
                                                    strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"] + "~" +
                                                            ClientSessionManager.Instance.TokenSessionInfo["KSN"] + "~" + "0000000000000000";
                                                }
                                                // strCardEntry is shared with the later stages. Here
                                                // it takes the entry mode recorded for the device
                                                // read, for example "6" for a chip read, which later
                                                // turns on EMV data and the CVM receipt rules.
                                                strCardEntry = ClientSessionManager.Instance.TokenSessionInfo["EntryMode"];
                                                // The packed format is entryMode FS trackData FS
                                                // token, where FS is char 28. The "Card Number
                                                // Build" region below splits on that character and
                                                // needs exactly these three fields.
                                                strCardDataInfo = strCardEntry + (char)28 + strTrack2Data + (char)28 + ClientSessionManager.Instance.TokenSessionInfo["Token"];

                                                try
                                                {
                                                    // The PIN fields are copied only when a PIN block
                                                    // exists. If a session key is missing, the lookup
                                                    // throws and the empty catch lets the flow go on
                                                    // without PIN data.
                                                    if (!string.IsNullOrEmpty(ClientSessionManager.Instance.TokenSessionInfo["PinBlock"]))
                                                    {
                                                        // The POS values of KSNBlock and PINBlock are
                                                        // overwritten with the session values. They are
                                                        // later copied to PINBlock and KSNBlock on the host
                                                        // request.
                                                        objTransRequest.KSNBlock = ClientSessionManager.Instance.TokenSessionInfo["KsnBlock"];
                                                        objTransRequest.PINBlock = ClientSessionManager.Instance.TokenSessionInfo["PinBlock"];
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            else if (!string.IsNullOrEmpty(objTransRequest.KI) && !string.IsNullOrEmpty(objTransRequest.KIType) && objTransRequest.CardPresent == "N")
                                            {
                                                log.Info(THREAD_ID + "KI BASE transaction :");
                                                // Entry mode 12 with empty card data is the one
                                                // combination the empty-card-data check lets
                                                // through, and it maps to E355 mode "C". A token
                                                // starting "04" or "05" then turns type "1" into
                                                // "201", or "2" into "202", and the pass-code branch
                                                // of the host request tests for those types.
                                                strCardEntry = "12";
                                                // Empty card data also means the card-number build
                                                // block does not run for KI-based requests. They
                                                // therefore get no BIN lookup, no ini mapping and no
                                                // EMV string.
                                                strCardDataInfo = string.Empty;
                                                // This is the same value as the default, so the
                                                // POS_ENVIRONMENT_INDICATOR that is sent does not
                                                // change.
                                                strECOMFlag = "C";
                                                strCVDPresenceInd = "00";

                                                // Substring(0, 2) throws when the token is shorter
                                                // than two characters. The surrounding POS-mode
                                                // catch then logs the error and returns 40001.
                                                if (objTransRequest.CardToken.Substring(0, 2) == "04" || objTransRequest.CardToken.Substring(0, 2) == "05")
                                                    objTransRequest.TransactionType = "20" + int.Parse(objTransRequest.TransactionType);

                                                // Batch and sequence are taken here because the
                                                // card-number build block, which takes them for
                                                // other requests, is skipped for KI-based requests.
                                                // The result of the third call is discarded.
                                                strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                                strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                                GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);
                                            }
                                            else
                                            {
                                                // Neither session data nor a KI is available, so the
                                                // card data comes from GetCardTrackData, the same
                                                // source used outside POS mode 4.
                                                strCardDataInfo = GetCardTrackData(objTransRequest);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // The POS sent its own token. It is accepted only if it
                                        // equals the token the device issued in this session, and
                                        // any other token is rejected as a mismatch.
                                        if (objTransRequest.CardToken == ClE355Communicator.CardToken)
                                        {
                                            // The same three-way choice as in the path without a
                                            // token: session track data, a KI-based request, or
                                            // GetCardTrackData. The difference is that this token
                                            // came from the POS, not from a GetCardBIN reply.
                                            if (ClientSessionManager.Instance.TokenSessionInfo.Keys.Count > 0)
                                            {
                                                string strTrack2Data = string.Empty;
                                                if (ClE355Communicator.isPlainData)
                                                    strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                                                else
                                                    strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"] + "~" +
                                                             ClientSessionManager.Instance.TokenSessionInfo["KSN"] + "~" + "0000000000000000";

                                                // The entry mode and the token in the packed data
                                                // come from the session, not from the POS request.
                                                strCardEntry = ClientSessionManager.Instance.TokenSessionInfo["EntryMode"];
                                                // Packed as entry mode, char 28, track data, char
                                                // 28, session token. This is the layout that the
                                                // card-number build block splits.
                                                strCardDataInfo =
                                                    strCardEntry + (char)28 + strTrack2Data + (char)28 + ClientSessionManager.Instance.TokenSessionInfo["Token"];

                                                try
                                                {
                                                    if (!string.IsNullOrEmpty(ClientSessionManager.Instance.TokenSessionInfo["PinBlock"]))
                                                    {
                                                        objTransRequest.KSNBlock = ClientSessionManager.Instance.TokenSessionInfo["KsnBlock"];
                                                        objTransRequest.PINBlock = ClientSessionManager.Instance.TokenSessionInfo["PinBlock"];
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            else if (!string.IsNullOrEmpty(objTransRequest.KI) && !string.IsNullOrEmpty(objTransRequest.KIType) && objTransRequest.CardPresent == "N")
                                            {
                                                // This KI-based branch matches the one in the path
                                                // without a token: entry mode 12, empty card data,
                                                // CVD "00", and the optional "20" prefix for tokens
                                                // starting "04" or "05".
                                                log.Info(THREAD_ID + "KI BASE transaction :");
                                                strCardEntry = "12";
                                                strCardDataInfo = string.Empty;
                                                strECOMFlag = "C";
                                                strCVDPresenceInd = "00";

                                                if (objTransRequest.CardToken.Substring(0, 2) == "04" || objTransRequest.CardToken.Substring(0, 2) == "05")
                                                    objTransRequest.TransactionType = "20" + int.Parse(objTransRequest.TransactionType);

                                                // Batch and sequence for the KI-based request. The
                                                // result of the third call is discarded.
                                                strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                                strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                                GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);
                                            }
                                            else
                                            {
                                                strCardDataInfo = GetCardTrackData(objTransRequest);
                                            }
                                        }
                                        else
                                        {
                                            // A POS token that differs from the device's token is
                                            // refused with 40080 before any host contact. The same
                                            // code is also used for an unknown entry mode.
                                            string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40080", "Token Mismatch");
                                            strResponse = strResponseMsg;
                                            return strResponse;
                                        }
                                    }
                                }
                                else
                                {
                                    // A card-present request without a token goes through the same
                                    // GetCardBIN exchange as the card-not-present path. The
                                    // difference is that CardType is also copied from the reply.
                                    if (string.IsNullOrEmpty(objTransRequest.CardToken))
                                    {
                                        log.Info(THREAD_ID + "#region Cardpresent Y and Empty Card Token GCB");
                                        APIGetDetails.GetCardBINRequest objGetcardBinRequest = BuildGetcardBinFromTransRequest(objTransRequest);
                                        // A null BIN request means the entry mode could not be
                                        // mapped, so the request is refused with 40080 before the
                                        // host is called.
                                        if (objGetcardBinRequest == null)
                                        {
                                            string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40080", "Unknown Card Entry Mode");
                                            strResponse = strResponseMsg;
                                            return strResponse;
                                        }
                                        log.Info(THREAD_ID + "GET CARD BIN REQUEST: ");

                                        string strGetCardBinRespFromHost = string.Empty;

                                        if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                                        {
                                            // Same choice of transport as in the card-not-present
                                            // path: communication mode 6 uses the web-service
                                            // parser, and every other mode uses the socket parser.
                                            strGetCardBinRespFromHost = ParseBinRequestForWebService(objRespMsgBuilder.BuildXMLResponse(objGetcardBinRequest), intClientNo);
                                        }
                                        else
                                        {
                                            strGetCardBinRespFromHost = ParseBinRequest(objRespMsgBuilder.BuildXMLResponse(objGetcardBinRequest), intClientNo);
                                        }

                                        log.Info(THREAD_ID + "GET CARD BIN Response strCardDataInfo: " + GlobalVar.Masking(strGetCardBinRespFromHost, "<CardToken>", '<'));

                                        deserializer = new XmlSerializer(typeof(GetCardBINResponse));
                                        object objGetCardBinResp = deserializer.Deserialize(new StringReader(strGetCardBinRespFromHost));
                                        GetCardBINResponse objGetCBResp = (GetCardBINResponse)objGetCardBinResp;

                                        // objGetcardBinRequest was already checked before the
                                        // call, so this check repeats that result.
                                        if (objGetcardBinRequest == null)
                                        {
                                            string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40080", "Unknown Card Entry Mode");
                                            strResponse = strResponseMsg;
                                            return strResponse;
                                        }

                                        try
                                        {
                                            // As in the card-not-present path, a reply whose
                                            // ResponseCode is missing throws on Equals. The empty
                                            // catch then lets the request go on with the POS
                                            // values.
                                            if (!objGetCBResp.ResponseCode.Equals("00000"))
                                            {
                                                string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty,
                                                objGetCBResp.ResponseCode.Length > 3 ? objGetCBResp.ResponseCode : "10" + objGetCBResp.ResponseCode, objGetCBResp.ResponseText);
                                                strResponse = strResponseMsg;
                                                return strResponse;
                                            }

                                            // The token, card type, KI and customer details from
                                            // the reply replace the POS values, in this order. If
                                            // a copy fails, the fields copied before it keep their
                                            // new values.
                                            objTransRequest.CardToken = objGetCBResp.CardToken;
                                            // Only this card-present path copies CardType from the
                                            // BIN reply. It is sent later as CARD_TYPE.
                                            objTransRequest.CardType = objGetCBResp.CardType;
                                            objTransRequest.KI = objGetCBResp.KI;
                                            objTransRequest.KIType = objGetCBResp.KIType;

                                            objTransRequest.CustomerFirstName = objGetCBResp.FirstName;
                                            objTransRequest.CustomerLastName = objGetCBResp.LastName;
                                            objTransRequest.CustomerIdentifier = objGetCBResp.CustomerIdentifier;
                                        }
                                        catch (Exception)
                                        {
                                        }

                                        if (objTransRequest.CardToken == ClE355Communicator.CardToken)
                                        {
                                            if (ClientSessionManager.Instance.TokenSessionInfo.Keys.Count > 0)
                                            {
                                                string strTrack2Data = string.Empty;
                                                if (ClE355Communicator.isPlainData)
                                                    strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                                                else
                                                    strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"] + "~" +
                                                            ClientSessionManager.Instance.TokenSessionInfo["KSN"] + "~" + "0000000000000000";

                                                strCardEntry = ClientSessionManager.Instance.TokenSessionInfo["EntryMode"];
                                                strCardDataInfo = strCardEntry + (char)28 + strTrack2Data + (char)28 + ClientSessionManager.Instance.TokenSessionInfo["Token"];

                                                try
                                                {
                                                    if (!string.IsNullOrEmpty(ClientSessionManager.Instance.TokenSessionInfo["PinBlock"]))
                                                    {
                                                        objTransRequest.KSNBlock = ClientSessionManager.Instance.TokenSessionInfo["KsnBlock"];
                                                        objTransRequest.PINBlock = ClientSessionManager.Instance.TokenSessionInfo["PinBlock"];
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            else if (!string.IsNullOrEmpty(objTransRequest.KI) && !string.IsNullOrEmpty(objTransRequest.KIType) && objTransRequest.CardPresent == "N")
                                            {
                                                log.Info(THREAD_ID + "KI BASE transaction :");
                                                strCardEntry = "12";
                                                strCardDataInfo = string.Empty;
                                                strECOMFlag = "C";
                                                strCVDPresenceInd = "00";

                                                if (objTransRequest.CardToken.Substring(0, 2) == "04" || objTransRequest.CardToken.Substring(0, 2) == "05")
                                                    objTransRequest.TransactionType = "20" + int.Parse(objTransRequest.TransactionType);

                                                strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                                strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                                GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Call GetCardTrackData :");
                                                strCardDataInfo = GetCardTrackData(objTransRequest);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The POS sent a token with a card-present request, and
                                        // only the device's own token is accepted.
                                        if (objTransRequest.CardToken == ClE355Communicator.CardToken)
                                        {
                                            // The same condition as the enclosing if, so this
                                            // block always runs.
                                            if (objTransRequest.CardToken == ClE355Communicator.CardToken)
                                            {
                                                string strTrack2Data = string.Empty;
                                                if (ClientSessionManager.Instance.TokenSessionInfo.Keys.Count > 0)
                                                {
                                                    if (ClE355Communicator.isPlainData)
                                                    {
                                                        strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                                                    }
                                                    else
                                                    {
                                                        strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["TrackData"] + "~" +
                                                                ClientSessionManager.Instance.TokenSessionInfo["KSN"] + "~" + "0000000000000000";
                                                    }

                                                    strCardEntry = ClientSessionManager.Instance.TokenSessionInfo["EntryMode"];
                                                    strCardDataInfo = strCardEntry + (char)28 + strTrack2Data + (char)28 + ClientSessionManager.Instance.TokenSessionInfo["Token"];

                                                    try
                                                    {
                                                        if (!string.IsNullOrEmpty(ClientSessionManager.Instance.TokenSessionInfo["PinBlock"]))
                                                        {
                                                            objTransRequest.KSNBlock = ClientSessionManager.Instance.TokenSessionInfo["KsnBlock"];
                                                            objTransRequest.PINBlock = ClientSessionManager.Instance.TokenSessionInfo["PinBlock"];
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                                else if (!string.IsNullOrEmpty(objTransRequest.KI) && !string.IsNullOrEmpty(objTransRequest.KIType))
                                                {
                                                    // Unlike the other KI-based branches, this one does
                                                    // not require CardPresent "N". A card-present
                                                    // request with a KI, a KI type and an empty session
                                                    // therefore takes it.
                                                    log.Info(THREAD_ID + "KI BASE transaction :");
                                                    strCardEntry = "12";
                                                    strCardDataInfo = string.Empty;
                                                    strECOMFlag = "C";
                                                    strCVDPresenceInd = "00";

                                                    if (objTransRequest.CardToken.Substring(0, 2) == "04" || objTransRequest.CardToken.Substring(0, 2) == "05")
                                                        objTransRequest.TransactionType = "20" + int.Parse(objTransRequest.TransactionType);

                                                    // Batch and sequence are taken here because this
                                                    // KI-based request skips the card-number build
                                                    // block. The result of the third call is discarded.
                                                    strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                                    strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                                    GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);
                                                }
                                                else
                                                {
                                                    strCardDataInfo = GetCardTrackData(objTransRequest);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40080", "Token Mismatch");
                                            strResponse = strResponseMsg;
                                            return strResponse;
                                        }
                                    }
                                }
                            }

                            else
                            {
                                // Post-auth, wallet, card-identifier and sub-type 51 requests
                                // arrive here, and none of them reads card data; the branch only
                                // logs which kind each is. The last log line also covers sub-type
                                // 51 requests that have no card identifier.
                                if (int.Parse(G_strTransactionType) == 5)
                                {
                                    log.Info(THREAD_ID + "Post Auth Request Received");
                                }
                                else if (isPaymentWalletTransaction)
                                {
                                    log.Info(THREAD_ID + "Processing Alternate Payment transaction");
                                }
                                else
                                {
                                    log.Info(THREAD_ID + "Processing CI based transaction");
                                }
                            }
                        }
                        else
                        {
                            #region Offline reversal Process
                            // Type 40 replays the last host request
                            // (ClE355Communicator.lastRequest, stored as JSON) as a record-IVR
                            // sub-type. It carries the approval code and the declined
                            // transaction's ID. Without a previous request, DeserializeObject
                            // returns null and the next assignment throws.
                            if (int.Parse(objTransRequest.TransactionType) == 40)
                            {

                                // An approval code is mandatory here. An empty one is reported as
                                // a length error.
                                if (string.IsNullOrEmpty(objTransRequest.ApprovalCode))
                                {
                                    // The approval code is checked before lastRequest is read, so
                                    // an empty code fails without touching the stored request.
                                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "20001", "INVALID APPROVALCODE LENGTH");
                                    return strResponse;
                                }

                                objRequest = JsonConvert.DeserializeObject<TransactionRequestToHost>(ClE355Communicator.lastRequest);

                                // The replay keeps every field of the stored request except those
                                // set below: declined ID, approval code, batch, sequence,
                                // sub-type, original ID and device identity.
                                objRequest.Declined_Transaction_Identifier = objTransRequest.OrigTransactionIdentifier;
                                // The approval code from this request replaces the one stored with
                                // the last request.
                                objRequest.ApprovalCode = objTransRequest.ApprovalCode;

                                // New batch and sequence numbers for the replay. The result of the
                                // third call, keyed by terminal plus POSID, is discarded.
                                strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);

                                // The replayed request carries the new sequence and batch numbers,
                                // not the stored ones.
                                objRequest.Transaction_Sequence_Number = strSqnNum;
                                objRequest.Batch_Number = strBatchNum;

                                if (int.Parse(objTransRequest.TransactionType) == 40)
                                {
                                    // The enclosing block only runs for type 40, so the record-IVR
                                    // sub-type is always set here.
                                    objRequest.Sub_Trans_Type = HOST_SUB_TRANSACTION_TYPE.PLC_RECORD_IVR_TRANSACTION_TYPE;
                                }

                                // Set to the same POS identifier as the declined-transaction field
                                // above.
                                objRequest.ORIGINAL_TRANSACTION_ID = objTransRequest.OrigTransactionIdentifier;

                                // The device identity is refreshed from the current configuration
                                // rather than kept from the stored request.
                                objRequest.StoreID = AESDK_CONFIG.STORE_ID;
                                objRequest.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                                objRequest.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                                objRequest.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                                objRequest.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                                // The form factor code and model are fixed literals, the same
                                // values that the main request builder sets.
                                objRequest.Form_Factor_Code = "17";
                                objRequest.Form_Factor_Model = "AESDK";

                                // Always false inside this block, because the enclosing check
                                // already requires type 40.
                                if (int.Parse(objTransRequest.TransactionType) == 39)
                                {
                                    objRequest.IVR_Ticket_Number = objTransRequest.OrigGaldeNoTicketNum;
                                    objRequest.Transaction_Type = "123";
                                }

                                // Control then goes on through the card-number build block, which
                                // takes batch and sequence numbers again. For type 40 those new
                                // values are not copied into this request, because the main
                                // request builder skips type 40.
                                log.Info(THREAD_ID + " ClE355Communicator.TRANSACTION_TYPE :" + ClE355Communicator.TRANSACTION_TYPE);
                            }
                            else
                            {
                                // Type 39 needs no card data because the IVR request below sends
                                // keyed placeholders. Other types in this group (6) read the card.
                                if (int.Parse(objTransRequest.TransactionType) == 39)
                                {
                                }
                                else
                                {
                                    // Type 6 reads its card data the usual way. If the packed data
                                    // carries a token, the type is mapped through
                                    // TransactionType.ini in the card-number build block.
                                    strCardDataInfo = GetCardTrackData(objTransRequest);
                                }

                            }
                            #endregion
                        }


                    }
                    catch (Exception ex)
                    {
                        log.Error(THREAD_ID + "Error :" + ex.Message + " " + ex.StackTrace.ToString());
                        // Returned at once, so none of the later stages run after a failure in the
                        // mode-4 block, and nothing reaches the host.
                        strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "ADSDK Internal Error");
                        return strResponse;
                    }
                }
                else
                {
                    // Outside POS mode 4, none of the type checks above run. Types 89, 50, 53, 40
                    // and 39 get no special handling, and card data always comes from
                    // GetCardTrackData.
                    strCardDataInfo = GetCardTrackData(objTransRequest);
                }

                // The reversal identifier and reason are filled only when the mapped type is a
                // reversal (6, 26, 246) or the request is type 9 without a token. Otherwise both
                // are sent empty.
                string strStoreReverSalIdentifier = string.Empty;
                string strStoreReversalReason = string.Empty;
                // strCardType holds the three-character BIN code, then "code_type" for the ini
                // lookup, then the bare code again for the offline rules. It stays empty when no
                // BIN lookup runs.
                string strCardType = string.Empty;
                // Collects EMV_DATA in URL-encoded tag%7Evalue%1E form. It stays empty unless the
                // card was read by chip or tap, or the read was a fallback.
                string strHostTermID = string.Empty;

                //Build CI Transaction Request when OneOrderToken Identifier and Received Void Transaction Request
                if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                {

                }
                else if (string.IsNullOrEmpty(strCardDataInfo)
                     && int.Parse(objTransRequest.TransactionType) != 40
                     && int.Parse(objTransRequest.TransactionType) != 39
                     && string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier)
                     && int.Parse(G_strTransactionType) != 5
                     && !isPaymentWalletTransaction)
                {
                    // The KI-based branches set entry mode 12 together with empty card data, so
                    // such a request passes here. Any other request without card data is refused
                    // with 40001.
                    if (strCardEntry != "12")
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "REQUEST VALIDATION FAILED");
                        return strResponse;
                    }

                }
                else
                {
                    #region Card Number Build
                    // The try only guards the split. A packed string with fewer than three char-28
                    // fields throws at the array index and is handled in the catch.
                    try
                    {
                        // Splits the packed entryMode FS trackData FS token string. After this,
                        // strCardDataInfo holds only the track part, and the token goes to
                        // strHostCardData for the BIN lookup.
                        if (!string.IsNullOrEmpty(strCardDataInfo))
                        {
                            string[] strCardSplitData = strCardDataInfo.Split((char)28);

                            // For a packed value "6" FS "ABC" FS "T1", strCardEntry becomes "6",
                            // strCardDataInfo becomes "ABC" and strHostCardData becomes "T1". The
                            // entry mode from the packed data replaces any earlier value of
                            // strCardEntry.
                            strCardEntry = strCardSplitData[0];
                            strCardDataInfo = strCardSplitData[1];
                            strHostCardData = strCardSplitData[2];
                        }
                    }
                    catch (Exception ex)
                    {

                        // A split failure is tolerated for token voids, types 40 and 39,
                        // card-identifier requests and post-auths. They go on with whatever was
                        // assigned before the failing index, so strCardEntry may then hold the
                        // whole unsplit string.
                        if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                        {
                        }
                        else if (int.Parse(objTransRequest.TransactionType) != 40
                            && int.Parse(objTransRequest.TransactionType) != 39
                            && string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier)
                            && int.Parse(G_strTransactionType) != 5)
                        {
                            log.Error(THREAD_ID + "Error in strCardDataInfo : " + ex.Message);
                            // Every other request gets 40089, a code that this method uses only
                            // for this split failure.
                            strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40089", "ADSDK Internal Error");
                            return strResponse;
                        }
                    }


                    #region Batch and Sequence No
                    // Every request that reaches this block takes a new batch and sequence here,
                    // even if a branch above already took them.
                    strBatchNum = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                    strSqnNum = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                    //Get POS Sequence No 
                    GetSequence(AESDK_CONFIG.TERMINAL_ID + objTransRequest.POSID);
                    #endregion

                    // The card type is a three-character code. The first two characters come from
                    // the BIN and the third from the payment method ("C" or "D"). The code below
                    // only ever rewrites that third character.
                    if (!string.IsNullOrEmpty(strHostCardData))
                    {
                        log.Info(GlobalVar.THREAD_ID + "Going for Card Type Check from Bin");
                        // GetBin looks up the card type from the token part of the packed data.
                        ClBinManagement objBinMgmt = new ClBinManagement();
                        strCardType = objBinMgmt.GetBin(strHostCardData);

                        // An associated-card flag overrides whatever the BIN lookup returned.
                        if (ClE355Communicator.assocaiteCardFound)
                        {
                            // The override comes before the bypass and EMV rules, and those may
                            // still rewrite the third character. For example, "PLC" becomes "PLD"
                            // when the AID processing type is 2.
                            strCardType = "PLC";
                        }

                        try
                        {
                            //Overridding card type for Bypass Key entry
                            if (ClientSessionManager.Instance.TokenSessionInfo["PinBlock"] == "BYPASS")
                            {
                                // A bypassed PIN forces the credit suffix, so "XXD" becomes "XXC".
                                // A missing PinBlock key throws here, and the empty catch keeps
                                // the BIN result.
                                strCardType = strCardType.Substring(0, 2) + "C";
                            }
                        }
                        catch (Exception)
                        {

                        }

                        // isFallback is a static device flag. Besides this entry, it sets E355
                        // mode "F" and the FallBackIndicator of the reply.
                        if (ClE355Communicator.isFallback)
                        {
                            // Only a fallback read starts the EMV string with this entry. For
                            // entry modes other than 6 and 17 nothing more is appended, so such a
                            // fallback request sends just this entry as EMV_DATA.
                            strHostTermID = "9F39%7E80";
                        }

                        // Substring(2) is the third character and throws if the card type has
                        // fewer than three characters. "D" sets receipt flag "2". For chip and tap
                        // entry, the CVM result below may overwrite it.
                        if (strCardType.Substring(2) == "D")
                        {
                            ClE355Communicator.signatureReceiptFlag = "2";
                        }
                        else
                        {
                            ClE355Communicator.signatureReceiptFlag = "0";
                        }

                        log.Info(GlobalVar.THREAD_ID + "Card Entry Mode : " + strCardEntry);

                        // Entry modes 6 and 17 carry EMV data. Tag 4F (AID) decides the third
                        // character of the card type: processing type 2 gives "D", and anything
                        // else gives "C".
                        if (strCardEntry == "6" || strCardEntry == "17")
                        {
                            // If tag 4F is absent, TryGetValue leaves strAIDInfo at its default.
                            // That value is then passed as it is to GetAIDProcessingType,
                            // Get9F09ApplicationVersion and GetAmexDiscoverTerminalCapability.
                            string strAIDInfo = string.Empty;
                            ClientSessionManager.Instance.EMVtagInfo.TryGetValue("4F", out strAIDInfo);
                            // The processing type is compared as text, so only a result that
                            // prints as "2" selects debit.
                            string aidPageType = GetAIDProcessingType(strAIDInfo).ToString();

                            if (aidPageType == "2")
                            {
                                aidPageType = "D";
                            }
                            else
                            {
                                aidPageType = "C";
                            }

                            // The first two characters of the BIN code are kept. The new third
                            // character feeds both the ini key and the offline debit rule, so a
                            // card that the AID marks as debit is treated as debit even when its
                            // BIN says credit.
                            strCardType = strCardType.Substring(0, 2) + aidPageType;
                            log.Info(THREAD_ID + "AID : " + strAIDInfo);

                            // Every EMV tag except 57 and 5A (track-2-equivalent data and PAN)
                            // goes into EMV_DATA as tag%7Evalue%1E, meaning tag~value followed by
                            // char 30. For example, tag 9F02 with value 000000001000 adds
                            // "9F02%7E000000001000%1E".
                            foreach (string emvTags in ClientSessionManager.Instance.EMVtagInfo.Keys)
                            {
                                // ToUpper makes the exclusion case-insensitive, so a key stored as
                                // "5a" is left out too.
                                if (emvTags.ToUpper() != "57" && emvTags.ToUpper() != "5A")
                                {
                                    // Tags are appended in the order in which the dictionary
                                    // enumerates its keys.
                                    strHostTermID = strHostTermID + emvTags + "%7E" + ClientSessionManager.Instance.EMVtagInfo[emvTags] + "%1E";
                                }
                            }

                            // The three fixed tags are added only when at least one EMV tag was
                            // written. A fallback read starts this string with the 9F39 entry from
                            // above, so it also gets them.
                            if (!string.IsNullOrEmpty(strHostTermID))
                            {
                                // Three fixed entries follow the card's own tags. Their values are
                                // literals and do not depend on the card.
                                strHostTermID += "DF79%7E362E322E30%1E";
                                strHostTermID += "DF78%7E343030313032353732%1E";
                                strHostTermID += "9F1E%7E343030313032353732%1E";
                            }

                            // The tap flags are static. They are cleared right after use so the
                            // next transaction does not inherit them.
                            if (ClE355Communicator.isTapEMV)
                            {
                                // The tap override runs after the test for 6 or 17, so a tap read
                                // that arrived as "6" leaves as "17". Its E355 mode becomes "T"
                                // instead of "I", and it still gets EMV receipt data.
                                strCardEntry = "17";

                                // Tap entries are appended after the three fixed entries, so they
                                // always come last in EMV_DATA.
                                string strApplicationVersion = ClE355Communicator.Instance.Get9F09ApplicationVersion(strAIDInfo);
                                // 9F09 is added only when an application version is known for this
                                // AID.
                                if (!string.IsNullOrEmpty(strApplicationVersion))
                                {
                                    // These entries use "%%7E" with an extra '%', unlike the other
                                    // tags. The host receives them exactly as built here.
                                    strHostTermID = strHostTermID + "9F09%%7E" + strApplicationVersion + "%1E";
                                }

                                // 9F06 repeats, for tap reads, the AID already read from tag 4F.
                                if (!string.IsNullOrEmpty(strAIDInfo))
                                {
                                    strHostTermID = strHostTermID + "9F06%%7E" + strAIDInfo + "%1E";
                                }
                                // This 95 entry has a fixed value and is added for every tap read,
                                // whatever the card returned.
                                strHostTermID += "95%7E0000000000%1E";

                                string strTerminalCapability = ClE355Communicator.Instance.GetAmexDiscoverTerminalCapability(strAIDInfo);
                                // 9F33 is added only when a terminal capability is returned for
                                // this AID.
                                if (!string.IsNullOrEmpty(strTerminalCapability))
                                {
                                    strHostTermID = strHostTermID + "9F33%%7E" + strTerminalCapability + "%1E";
                                }
                            }

                            ClE355Communicator.isTapMSR = false;
                            ClE355Communicator.isTapEMV = false;

                            string strCVMMethod = string.Empty;

                            // Tag 9F34 is the CVM result. Only its first byte (two hex characters)
                            // is compared. For example, "1E0300" gives "1E".
                            ClientSessionManager.Instance.EMVtagInfo.TryGetValue("9F34", out strCVMMethod);

                            if (!string.IsNullOrEmpty(strCVMMethod))
                            {
                                // A one-character value makes Substring throw. This part runs
                                // outside the mode-4 try, so the outer catch then answers 40001.
                                strCVMMethod = strCVMMethod.Substring(0, 2);
                            }

                            log.Info(THREAD_ID + "CVMMethod: " + strCVMMethod);

                            // TryGetValue yields null when 9F34 is absent. Turning that into an
                            // empty string keeps the ToUpper calls below from throwing, and the
                            // empty value then falls to receipt flag "0" unless PIN bypass was
                            // recorded.
                            if (strCVMMethod == null)
                                strCVMMethod = string.Empty;

                            string isPinByPass = string.Empty;

                            // A missing IsPinByPass key leaves the value null, which never equals
                            // "Y".
                            ClientSessionManager.Instance.TokenSessionInfo.TryGetValue("IsPinByPass", out isPinByPass);

                            // Each CVM group sets a different receipt flag, and none of them ever
                            // sets flag "1". "4" is for PIN (or PIN bypass) with no receipt. "2"
                            // and "5" are for the listed signature and combined codes. Any other
                            // value gives "0".
                            if (strCVMMethod.ToUpper() == "1E"
                                || strCVMMethod.ToUpper() == "0E"
                                || strCVMMethod.ToUpper() == "5E"
                                || isPinByPass == "Y")
                            {
                                ClE355Communicator.signatureReceiptFlag = "4"; //PIN USED ,RECEIPT NEED NOT TO BE PRINTED
                            }
                            else if (strCVMMethod == "01"
                                || strCVMMethod == "02"
                                || strCVMMethod == "04"
                                || strCVMMethod == "41"
                                || strCVMMethod == "42"
                                || strCVMMethod == "44")
                            {
                                ClE355Communicator.signatureReceiptFlag = "2";

                            }
                            else if (strCVMMethod.ToUpper() == "03"
                                || strCVMMethod.ToUpper() == "05"
                                || strCVMMethod.ToUpper() == "43"
                                || strCVMMethod.ToUpper() == "45")
                            {
                                ClE355Communicator.signatureReceiptFlag = "5";
                            }
                            else
                            {
                                // This also covers an absent 9F34 when no PIN bypass was recorded.
                                // It replaces the debit flag "2" set from the BIN, so for chip and
                                // tap reads only the CVM decides the flag.
                                ClE355Communicator.signatureReceiptFlag = "0";
                            }
                        }

                        log.Info(GlobalVar.THREAD_ID + "Card Type : " + strCardType);

                        // The lookup key is cardType_transType. For example, "VIC" with type 1
                        // becomes "VIC_1", and TransactionType.ini maps that key to the host
                        // transaction type.
                        strCardType = strCardType + "_" + int.Parse(objTransRequest.TransactionType);

                        // The ini file is looked up in the application base directory.
                        string strTranTypefilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\TransactionType.ini";
                        ClINIHandler clIniio = new ClINIHandler(strTranTypefilePath);
                        // Reads section "TransactionType" with a key such as "PLC_1". An empty
                        // result means no mapping.
                        string newTransType = clIniio.Read("TransactionType", strCardType);

                        // A missing ini entry leaves the POS type unchanged.
                        if (!string.IsNullOrEmpty(newTransType))
                        {
                            // Trim removes spaces around the ini value, so " 26 " still matches
                            // the reversal check below.
                            objTransRequest.TransactionType = newTransType.Trim();

                            // Mapped types 6, 26 and 246 are reversals. They take a sequence
                            // number and a reversal identifier or reason tied to the earlier
                            // transaction, instead of the new one from above.
                            if (int.Parse(objTransRequest.TransactionType) == 6
                                || objTransRequest.TransactionType == "26"
                                || objTransRequest.TransactionType == "246")
                            {
                                // RevrsalSequenceNumber returns the sequence number to send and
                                // fills both ref strings. They become REVERSAL_IDENTIFIER and
                                // REVERSAL_REASON on the host request.
                                strSqnNum = RevrsalSequenceNumber(objTransRequest, ref strStoreReverSalIdentifier, ref strStoreReversalReason);
                            }
                            else
                            {
                                strStoreReverSalIdentifier = string.Empty;
                                strStoreReversalReason = string.Empty;
                            }

                        }
                    }
                    else
                    {
                        log.Info(GlobalVar.THREAD_ID + "strCardNumber is Empty");

                        // No card token, so the type is mapped without the ini: 5→4, 6/06/20→5
                        // with CVD cleared, 9→6 (a reversal with empty keyed data), and 36→91
                        // (check). The checks run in order, so a type changed by one check is then
                        // tested by the next. For example, 6 becomes 5 but not 4, because the 5→4
                        // check has already run.
                        if (objTransRequest.TransactionType == "5")
                        {
                            objTransRequest.TransactionType = "4";
                        }

                        if (objTransRequest.TransactionType == "6" || objTransRequest.TransactionType == "06" || objTransRequest.TransactionType == "20")
                        {
                            objTransRequest.TransactionType = "5";
                            // CVD "00" makes the request go out with P2PE_flag "00", and the
                            // receipt flag is reset to "0".
                            strCVDPresenceInd = "00";
                            ClE355Communicator.signatureReceiptFlag = "0";
                        }

                        // Type 9 is tested after the 6-to-5 step, so the "6" it produces here is
                        // not turned into 5.
                        if (objTransRequest.TransactionType == "9")
                        {
                            objTransRequest.TransactionType = "6";
                            // Keyed entry "3" later gives E355 mode "K".
                            strCardEntry = "3";
                            // "%1D" is URL-encoded char 29. The placeholders give the account
                            // field its empty subfields.
                            strCardDataInfo = "%1D%1D%1D";
                            // Type 9 is the only case without a token that takes a reversal
                            // sequence number and reversal identifiers.
                            strSqnNum = RevrsalSequenceNumber(objTransRequest, ref strStoreReverSalIdentifier, ref strStoreReversalReason);
                        }

                        if (objTransRequest.TransactionType == "36")
                        {
                            objTransRequest.TransactionType = "91";
                            // Entry mode 14 has no E355 mapping below. Check requests therefore
                            // keep an empty CardEntryModeE355 unless the read was a fallback.
                            strCardEntry = "14";
                            strCardDataInfo = "%1D%1D";
                        }
                    }
                    #endregion
                }

                // This must run after the type and entry mode are settled, because GetCardHolderId
                // reads them from the request.
                strCardHolderID = GetCardHolderId(objTransRequest);
                log.Info(GlobalVar.THREAD_ID + "CardHolderID Found : " + strCardHolderID);

                // The pass-code step applies to POS mode 4 only.
                if (AESDK_CONFIG.POS_MODE == 4)
                {
                    // A pass code prompt in progress is finished on the device first. If the pass
                    // code timed out, the method returns 40002 before anything is sent to the
                    // host.
                    if (ClE355Communicator.isPassCodeReceived)
                    {
                        if (ClE355Communicator.Instance.IsPortConnected)
                        {
                            // The device prompt is sent only while the port is connected, but the
                            // PassCode check below runs either way.
                            ClE355Communicator.Instance.PromptForExpiryDate("101", 4, 4, "99");
                        }

                        // The indexer throws when the session has no PassCode entry, and the outer
                        // catch then answers 40001.
                        if (ClientSessionManager.Instance.TokenSessionInfo["PassCode"] == "TIMEOUT")
                        {
                            // Nothing has been sent to the host at this point, and the request
                            // stops here.
                            string strResponseMsg = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty,
                                                                    "40002", "TIME OUT/INVALID SERVER RESPONE ERROR");
                            strResponse = strResponseMsg;
                            return strResponse;
                        }
                    }
                }

                // The date and time default to the local clock, in the same MMddyyyy and HHmmss
                // formats used everywhere else in the request.
                if (string.IsNullOrEmpty(objTransRequest.TransactionDate))
                    objTransRequest.TransactionDate = DateTime.Now.ToString("MMddyyyy");
                if (string.IsNullOrEmpty(objTransRequest.TransactionTime))
                    objTransRequest.TransactionTime = DateTime.Now.ToString("HHmmss");

                // The total is normalised to "a~b" form, because the amount logic below always
                // reads the part after '~'. For example, "10.00" becomes "10.00~10.00".
                if (!objTransRequest.TransAmountDetails.TransactionTotal.Contains("~"))
                    objTransRequest.TransAmountDetails.TransactionTotal = objTransRequest.TransAmountDetails.TransactionTotal + "~" + objTransRequest.TransAmountDetails.TransactionTotal;

                #region Validate Transaction
                log.Info(GlobalVar.THREAD_ID + "Getting RuleSet for Spec Version : " + objTransRequest.ADSDKSpecVer);
                // The rule set is cloned because GetRuleSetForSpecVersion adjusts it per spec
                // version, and the shared RULE_SET must stay unchanged.
                object objRuleSetTransRequest = RULE_SET.Clone(RULE_SET.TransRequest);
                // Validation runs on the request after every rewrite above. The rules therefore
                // see the mapped type, the defaulted date and time, and the '~' total, not the
                // values the POS sent.
                objRuleSetTransRequest = objValidationEngine.GetRuleSetForSpecVersion(objTransRequest.ADSDKSpecVer, objRuleSetTransRequest);

                VALIDATION_RESULT objValidationResult = new VALIDATION_RESULT();
                objValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objTransRequest, objRuleSetTransRequest, true);

                if (!objValidationResult.IsValidRequest)
                {
                    // The rule engine's error text goes to the POS as the message, with 40001 as
                    // the code.
                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", objValidationResult.ErrorsInRequest);
                    return strResponse;
                }
                #endregion

                // Always true here, because the false case returned just above.
                if (objValidationResult.IsValidRequest)
                {
                    // TransactionTotal was put into '~' form above, so the Contains branch is the
                    // one taken whenever the total is not empty.
                    if (!string.IsNullOrEmpty(objTransRequest.TransAmountDetails.TransactionTotal))
                    {
                        // The part after '~' is the amount sent to the host. For example,
                        // "12.50~10.00" gives 10.00.
                        if (objTransRequest.TransAmountDetails.TransactionTotal.Contains("~"))
                        {
                            strTransactionAmt = objTransRequest.TransAmountDetails.TransactionTotal.Split('~');
                            // For example, "12.50~10.00" gives "10.00". The first part was kept
                            // earlier in G_strTransAmount.
                            strTransactionAmount = strTransactionAmt[1];
                        }
                        else
                        {
                            strTransactionAmount = objTransRequest.TransAmountDetails.TransactionTotal;
                        }
                    }
                    else
                    {
                        strTransactionAmount = "0.00";
                    }

                    if (string.IsNullOrEmpty(objTransRequest.TransAmountDetails.TaxAmount))
                    {
                        // The default is written back into the request, so Tax_Amount on both the
                        // DCC request and the main request is "0.00" rather than empty.
                        objTransRequest.TransAmountDetails.TaxAmount = "0.00";
                    }

                    // Without a product total, it is derived as total minus tax. For example,
                    // 10.00 − 0.80 = 9.20, then formatted by GetAmountInHostFormat. double.Parse
                    // follows the current culture, so a "." decimal only parses where that culture
                    // accepts it.
                    if (string.IsNullOrEmpty(objTransRequest.TransAmountDetails.ProductTotalAmount) || objTransRequest.TransAmountDetails.ProductTotalAmount == "0.00")
                    {
                        strTransactionProductAmount = GetAmountInHostFormat((double.Parse(strTransactionAmount) - double.Parse(objTransRequest.TransAmountDetails.TaxAmount)).ToString(), 0);
                    }
                    else
                    {
                        // A product total from the POS is used as given and is not checked against
                        // total minus tax.
                        strTransactionProductAmount = objTransRequest.TransAmountDetails.ProductTotalAmount;
                    }

                    //BUILDING LEVEL3 DATA
                    if (objTransRequest.Level3ProductsData != null)
                    {
                        StringBuilder strLevel3AdditionalDataStr = new StringBuilder();

                        // This try covers only the Level 3 build. Its catch logs the failure and
                        // lets the request go on without Level 3 data.
                        try
                        {
                            // Level 3 data is encoded as US(char 31) count US, then one
                            // '~'-separated product per entry separated by US, ending with GS(char
                            // 29). The empty fields between '~' keep each value at a fixed
                            // position, so the fields must not be reordered.
                            if (objTransRequest.Level3ProductsData.Level3Products != null
                                && objTransRequest.Level3ProductsData.Level3Products.Level3Product != null)
                            {
                                //Building Product Count
                                strLevel3AdditionalDataStr.Append("\u001F" + objTransRequest.Level3ProductsData.Level3ProductCount + "\u001F");

                                // The loop runs Level3ProductCount times. A count larger than the
                                // array throws, the catch only logs, and Product_Data is then not
                                // set.
                                for (int i = 0; i <= Convert.ToInt32(objTransRequest.Level3ProductsData.Level3ProductCount) - 1; i++)
                                {
                                    // Null product fields add nothing between their separators. A
                                    // missing field therefore shows as an empty position and does
                                    // not shift the fields after it.
                                    strLevel3AdditionalDataStr.Append(
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductCode + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductName + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductQuantity + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductUnitPrice + "~" +
                                                                        "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductDiscount + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3UnitOfMeasure + "~" +
                                                                        "~" +
                                                                        "~" + objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductTax + "~" +
                                                                        "~" + objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3DepartmentID + "~" +
                                                                        "~" + objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductDescription + "~" +
                                                                        "~" +
                                                                        "~" +
                                                                        "~" + objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductSeqNo + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductTotalAmount + "~" +
                                                                        "~" +
                                                                        "~" + objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3OrderRefNumber + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3FreightAmount + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3MonogramAmount + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3TarriffAmount + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3OtherAmount + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3GiftWrapAmount + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ClassID + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductUPC + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductSKU + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3PromoCode + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ShippingComment + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3ProductCategory + "~" +
                                                                        objTransRequest.Level3ProductsData.Level3Products.Level3Product[i].L3Note + "~"
                                                                    );

                                    // A separator follows every product but the last. With a count
                                    // of 2, the result is US 2 US p1 US p2 GS.
                                    if (Convert.ToInt32(objTransRequest.Level3ProductsData.Level3ProductCount) - 1 > i)
                                    {
                                        strLevel3AdditionalDataStr.Append("\u001F");
                                    }
                                }

                                strLevel3AdditionalDataStr.Append("\u001D");

                                //Encodes Plain text into Url format                                
                                string strEncodedPlainText = HttpUtility.UrlEncode(strLevel3AdditionalDataStr.ToString(), Encoding.UTF8);
                                // HttpUtility.UrlEncode leaves '.', '_', '*' and '-' unencoded and
                                // turns spaces into '+'. These replacements percent-encode those
                                // four characters, while '!', '(' and ')' stay literal. The
                                // ToUpper below also upper-cases the hex digits.
                                strEncodedPlainText = strEncodedPlainText.Replace(".", "%2E");
                                strEncodedPlainText = strEncodedPlainText.Replace("_", "%5F");
                                strEncodedPlainText = strEncodedPlainText.Replace("*", "%2A");
                                strEncodedPlainText = strEncodedPlainText.Replace("-", "%2D");

                                // This value is overwritten later by Product_Data =
                                // strProductXMLToBuild, unless the type is 29 or 40.
                                objRequest.Product_Data = strEncodedPlainText.ToUpper();
                                // A ticket count from Level 3 survives only for types 29 and 40.
                                // The main builder later replaces it with the TicketProductData
                                // count.
                                objRequest.Form_Factor_Ticket_Count = objTransRequest.Level3ProductsData.Level3ProductCount;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only logged. A failure here leaves whatever Product_Data and ticket
                            // count were already set, and the request goes on.
                            log.Info(GlobalVar.THREAD_ID + "Exception  : " + ex);
                        }
                    }


                    // Types 4 and 244 are always sent as keyed entry with empty account subfields.
                    if (objTransRequest.TransactionType == "4" || objTransRequest.TransactionType == "244")
                    {
                        strCardEntry = "3";
                        strCardDataInfo = "%1D%1D%1D";
                    }


                    #region Entry Data source check
                    // Maps the host entry mode to a one-letter mode used for E355 receipts. A
                    // fallback read overrides every other mode.
                    if (strCardEntry == "1" || strCardEntry == "2" || strCardEntry == "4")
                    {
                        //MAG CARD SWIPE
                        GlobalVar.CardEntryModeE355 = "S";
                    }
                    else if (strCardEntry == "6")
                    {
                        //CHIP READ
                        GlobalVar.CardEntryModeE355 = "I";
                    }
                    else if (strCardEntry == "3")
                    {
                        //KEYED ENTRY
                        GlobalVar.CardEntryModeE355 = "K";
                    }
                    else if (strCardEntry == "12")
                    {
                        //COF
                        GlobalVar.CardEntryModeE355 = "C";
                    }
                    else if (strCardEntry == "9" || strCardEntry == "10" || strCardEntry == "11" || strCardEntry == "17")
                    {
                        //CARD PRESENT
                        GlobalVar.CardEntryModeE355 = "T";
                    }

                    if (ClE355Communicator.isFallback)
                    {
                        //FALLBACK
                        GlobalVar.CardEntryModeE355 = "F";
                    }
                    log.Info(GlobalVar.THREAD_ID + "GlobalVar.CardEntryModeE355 set : " + GlobalVar.CardEntryModeE355);
                    #endregion
                    // DateFormat is not a local. This method only assigns it the POS expiry date.
                    DateFormat = objTransRequest.ExpiryDate;

                    try
                    {
                        // This only probes that both address objects exist. Without them, this
                        // logs the stack, and the field copies below then throw into the outer
                        // catch.
                        string strFirstName = objTransRequest.BillingAddress.BillingFirstName;
                        strFirstName = objTransRequest.ShippingAddress.ShippingFirstName;

                    }
                    catch (Exception ex)
                    {
                        log.Error(THREAD_ID + "Error in BuildTransRequest : " + ex.StackTrace);
                    }

                    // The AVS ZIP comes from the device prompt and replaces any ZIP the POS sent.
                    if (objTransRequest.KeyedEntryAVSFlag == "Y")
                    {
                        // The indexer throws when the session has no ZipCode entry, and the outer
                        // catch answers 40001.
                        objTransRequest.BillingAddress.BillingZip = ClientSessionManager.Instance.TokenSessionInfo["ZipCode"];
                    }
                    // Plain track data is not sent as device-encrypted, so CVD indicator "00"
                    // forces P2PE_flag "00".
                    if (ClE355Communicator.isPlainData)
                        strCVDPresenceInd = "00";
                    // Type 212 saves its card data, KI and entry mode. A later type 53 request can
                    // then run on the same card without reading it again.
                    if (objTransRequest.TransactionType == "212")
                    {
                        // The test uses the type after mapping and prefixing. At this point
                        // strCardDataInfo is the bare track part, without entry mode or token, and
                        // that is what is stored.
                        if (!string.IsNullOrEmpty(strCardDataInfo))
                        {
                            ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEnqCardData"] = strCardDataInfo;
                        }
                        if (!string.IsNullOrEmpty(objTransRequest.KI))
                        {
                            ClE355Communicator.PLCCBalanceDataInfo["KI"] = objTransRequest.KI;
                        }
                        if (!string.IsNullOrEmpty(objTransRequest.KIType))
                        {
                            ClE355Communicator.PLCCBalanceDataInfo["KIType"] = objTransRequest.KIType;
                        }
                        if (!string.IsNullOrEmpty(strCardEntry))
                        {
                            ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEntryMode"] = strCardEntry;
                        }

                    }

                    string sValue = string.Empty;

                    // These types need a second card read from the device. Its track data is sent
                    // as the "Newcard" account fields.
                    if (objTransRequest.TransactionType == "56" || objTransRequest.TransactionType == "45" || (objTransRequest.TransactionType == "5" && strCardType.Contains("GCC")))
                    {
                        // The call is made with fixed arguments, and sValue then takes the session
                        // TrackData. A missing key throws into the outer catch.
                        ClE355Communicator.Instance.ProcessGetcardBin("10", "N");
                        sValue = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                    }

                    log.Info(THREAD_ID + "BUILDING HOST REQUEST");

                    // Type 29 is a currency conversion request, sent to the host as type 129 with
                    // a reduced set of fields.
                    if (objTransRequest.TransactionType == "29")
                    {
                        // The flag is read only on the web-service path. The socket path ignores
                        // it.
                        isDCCTransaction = true;
                        log.Info(THREAD_ID + "Building DCC New Request");

                        string strRequestType = "129";
                        string strCalculatedProductTotalAmount = string.Empty;

                        string[] strTransactionAmt;
                        string strTotalAmount = string.Empty;

                        if (!string.IsNullOrEmpty(objTransRequest.TransAmountDetails.TransactionTotal))
                        {
                            if (objTransRequest.TransAmountDetails.TransactionTotal.Contains("~"))
                            {
                                strTransactionAmt = objTransRequest.TransAmountDetails.TransactionTotal.Split('~');
                                // The same split as for the main amount: "12.50~10.00" gives
                                // "10.00".
                                strTotalAmount = strTransactionAmt[1];
                            }
                            else
                            {
                                strTotalAmount = objTransRequest.TransAmountDetails.TransactionTotal;
                            }
                        }
                        else
                        {
                            // An empty total gives "0.00", and the product amount is then 0 minus
                            // tax.
                            strTotalAmount = "0.00";
                        }

                        if (string.IsNullOrEmpty(objTransRequest.TransAmountDetails.ProductTotalAmount) || objTransRequest.TransAmountDetails.ProductTotalAmount == "0.00")
                        {
                            // The product amount is total minus tax, for example 10.00 − 0.80.
                            // TaxAmount has already been set to "0.00" if it was missing.
                            strCalculatedProductTotalAmount = GetAmountInHostFormat((double.Parse(strTotalAmount) - double.Parse(objTransRequest.TransAmountDetails.TaxAmount)).ToString(), 0);
                        }
                        else
                        {
                            strCalculatedProductTotalAmount = objTransRequest.TransAmountDetails.ProductTotalAmount;
                        }

                        // The DCC request sets only identity, amount and EMV fields. Card-holder,
                        // address, token, batch and reversal fields are not set in this branch.
                        objRequest.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                        objRequest.StoreID = AESDK_CONFIG.STORE_ID;
                        objRequest.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                        objRequest.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                        objRequest.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                        objRequest.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                        objRequest.Software_Version = GlobalVar.GstrSoftVer;
                        objRequest.Specs_Version = "1.8";
                        objRequest.Device_Card_Swiper_Type = "16";
                        objRequest.API_Version = AESDK_CONFIG.API_VERSION;
                        // Type 129 is what the host receives. strHostTransType is not set in this
                        // branch, so the response builder sees an empty host type.
                        objRequest.Transaction_Type = strRequestType;
                        // Takes a new sequence number instead of strSqnNum, so this request moves
                        // the counter one more step.
                        objRequest.Transaction_Sequence_Number = GetSequence(AESDK_CONFIG.TERMINAL_ID);

                        objRequest.Entry_Data_Source = strCardEntry;
                        // strCardDataInfo holds the track part after the split, or the placeholder
                        // set for types 4 and 244.
                        objRequest.Account_Data_Information = strCardDataInfo.Trim();
                        // Host amounts always contain a decimal point. For example, "9" becomes
                        // "9.00".
                        objRequest.Transaction_Amount = (strCalculatedProductTotalAmount.Contains(".") ? (strCalculatedProductTotalAmount) : (strCalculatedProductTotalAmount + ".00"));
                        objRequest.Tip_Amount = "0.00";
                        objRequest.Tax_Amount = objTransRequest.TransAmountDetails.TaxAmount;
                        objRequest.DonationAmount = "0.00";
                        objRequest.CashBackAmount = "0.00";
                        objRequest.Convenience_Fees = "0.00";
                        // Total_Requested_Amount uses the full total after '~', while
                        // Transaction_Amount uses the product amount (total minus tax).
                        objRequest.Total_Requested_Amount = GetAmountInHostFormat(strTotalAmount, 0);
                        // The date and time were filled from the local clock when the POS sent
                        // none.
                        objRequest.Transaction_Date = objTransRequest.TransactionDate;
                        objRequest.Transaction_Time = objTransRequest.TransactionTime;
                        objRequest.Currency_Code = "840";
                        objRequest.Country_Code = "840";
                        // DCC requests always send P2PE_flag "01" with failure code "00", whatever
                        // the CVD indicator is.
                        objRequest.P2PE_flag = "01";
                        objRequest.P2PE_Failure_Code = "00";
                        objRequest.CardBin = "";
                        // The EMV string built during the card-type step goes out unchanged.
                        objRequest.EMV_DATA = strHostTermID;
                        objRequest.WALLET_IDENTIFIER = "";
                    }
                    else if (int.Parse(objTransRequest.TransactionType) != 40)
                    {
                        // The main builder runs for every type except 29 and 40. Type 40 keeps the
                        // fields of the replayed request.
                        objRequest.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                        objRequest.StoreID = AESDK_CONFIG.STORE_ID;
                        objRequest.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                        objRequest.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                        objRequest.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                        objRequest.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                        objRequest.Form_Factor_Code = "17";
                        objRequest.Form_Factor_Model = "AESDK";
                        objRequest.DeviceID = "Reg2";
                        objRequest.Language_Indicator = "00";
                        objRequest.Software_Version = GlobalVar.GstrSoftVer;
                        objRequest.Specs_Version = "1.8";
                        objRequest.OS_Version = HardwareInfo.GetOSVersion();
                        objRequest.Time_Zone = "1";
                        objRequest.Device_Card_Swiper_Type = "16";
                        objRequest.API_Version = AESDK_CONFIG.API_VERSION;
                        // The type sent is the mapped one. The card-identifier, OTT-exchange and
                        // IVR steps below may still change Transaction_Type.
                        objRequest.Transaction_Type = objTransRequest.TransactionType;
                        // This is the sequence number from the card-number build block, or from
                        // RevrsalSequenceNumber for reversals.
                        objRequest.Transaction_Sequence_Number = strSqnNum;

                        // Post-auth and ticketed voids send the one-order token. Post-auth also
                        // sends its sequence number and count.
                        if (int.Parse(G_strTransactionType) == 5 ||
                            int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum))
                        {
                            // Operator precedence makes this test type 5, or type 2 with a ticket
                            // number.
                            objRequest.ONE_ORDER_TOKEN = objTransRequest.ECOMMInfo.OneOrderToken;

                            if (int.Parse(G_strTransactionType) == 5)
                            {
                                log.Info(THREAD_ID + "Adding PostAuth Sequence Number and PostAuth Count");
                                // The post-auth sequence number and count come straight from the
                                // POS request.
                                objRequest.POSTAUTH_SEQUENCE_NO = objTransRequest.PostAuthSequenceNo;
                                objRequest.POSTAUTH_COUNT = objTransRequest.PostAuthCount;
                            }
                        }

                        ClE355Communicator.EMVCardExpiryDate = string.Empty;
                        // The expiry date read from the card is kept in a static. It is used again
                        // on the response as CardExp.
                        ClientSessionManager.Instance.TokenSessionInfo.TryGetValue("EMVCardExipry", out ClE355Communicator.EMVCardExpiryDate);
                        objRequest.CARD_EXPIRY = ClE355Communicator.EMVCardExpiryDate;

                        // Minus signs are removed, so the host always receives positive amounts.
                        // The transaction type carries the direction.
                        objRequest.Transaction_Amount = (strTransactionProductAmount.Contains(".") ? strTransactionProductAmount : strTransactionProductAmount + ".00").ToString().Replace("-", "");
                        objRequest.Tip_Amount = "0.00";
                        // Tax_Amount is the POS tax or the "0.00" default. Unlike the other
                        // amounts, its minus sign is not removed.
                        objRequest.Tax_Amount = objTransRequest.TransAmountDetails.TaxAmount;
                        objRequest.DonationAmount = "0.00";
                        objRequest.CashBackAmount = "0.00";
                        objRequest.Convenience_Fees = "0.00";
                        // For example, "-10.00" is sent as "10.00".
                        objRequest.Total_Requested_Amount = GetAmountInHostFormat(strTransactionAmount, 0).ToString().Replace("-", "");
                        objRequest.Batch_Number = strBatchNum;
                        objRequest.Card_Holder_ID_Code = strCardHolderID;
                        // The PIN and KSN blocks come from the POS request, or from the session
                        // when a device read replaced them.
                        objRequest.PINBlock = objTransRequest.PINBlock;
                        objRequest.KSNBlock = objTransRequest.KSNBlock;
                        objRequest.Transaction_Date = objTransRequest.TransactionDate;
                        objRequest.Transaction_Time = objTransRequest.TransactionTime;
                        objRequest.Currency_Code = "840";
                        objRequest.Country_Code = "840";
                        objRequest.Account_Type = "0";
                        objRequest.REVERSAL_IDENTIFIER = strStoreReverSalIdentifier;
                        // The original ticket is always sent here, even when Ticket_Number below
                        // is also taken from it.
                        objRequest.Original_GaldeNo_Ticket_Number = objTransRequest.OrigGaldeNoTicketNum;
                        objRequest.Processor_Counters = "3740";
                        objRequest.Communication_Type = "1";
                        // A second card read yields a new-card entry mode through GetEntryMode.
                        // Without one, the field is empty.
                        objRequest.Entry_Data_Source_Newcard = !string.IsNullOrEmpty(sValue) ? GetEntryMode(sValue).ToString() : "";
                        // The replacement runs after ToUpper and turns every "%251D" in the
                        // encoded track back into "%1D". For example, "%251D" becomes "%1D".
                        objRequest.Account_Data_Information_Newcard = objClADSDKHandler.strUrlEncode(sValue).ToUpper().Replace("%251D", "%1D");


                        // A ticket number given by the POS is used first. Otherwise voids,
                        // reversals and post-auths send none, and other types send the original
                        // ticket.
                        if (!string.IsNullOrEmpty(objTransRequest.GaldeNoTicketNum))
                        {
                            log.Info(THREAD_ID + "Setting Ticket_Number for Host from GaldeNoTicketNum of TransRequest");
                            objRequest.Ticket_Number = objTransRequest.GaldeNoTicketNum;
                        }
                        else
                        {
                            if (int.Parse(G_strTransactionType) == 2 ||
                                int.Parse(G_strTransactionType) == 6 ||
                                int.Parse(G_strTransactionType) == 5)
                            {
                                log.Info(THREAD_ID + "Setting Ticket_Number for Host as Empty");
                                objRequest.Ticket_Number = "";
                            }
                            else
                            {
                                log.Info(THREAD_ID + "Setting Ticket_Number for Host from OrigGaldeNoTicketNum of TransRequest");
                                objRequest.Ticket_Number = objTransRequest.OrigGaldeNoTicketNum;
                            }
                        }

                        objRequest.Offline_Ticket_Number = "";
                        objRequest.Charity_Id = "";
                        objRequest.Industry_Code = "1";
                        objRequest.Label_Carddata = "";

                        objRequest.BASE_SOFTWARE_VERSION = GlobalVar.GstrSoftVer;
                        objRequest.REVERSAL_REASON = strStoreReversalReason;
                        objRequest.KI_NUMBER = objTransRequest.KI;
                        objRequest.KI_TYPE = objTransRequest.KIType;
                        objRequest.ONE_TIME_TOKEN = ClE355Communicator.OTT;
                        // Only "N" gives "00". "Y", empty or null all give "01".
                        objRequest.CARD_PRESENT_FLAG = objTransRequest.CardPresent == "N" ? "00" : "01";
                        objRequest.PURCHASER_PRESENT_FLAG = "01";
                        objRequest.KEYED_ENTRY_REASON_CODE = "";
                        objRequest.SIGNATURE_SKIP_FLAG = "01";
                        objRequest.EQUAL_PAY_PLAN = "";
                        objRequest.PRESALE_DATE = "";
                        objRequest.PAYMENT_MODE = "0";
                        objRequest.TENDER_TYPE_RESTRICTION = "";
                        objRequest.PLCC_PASS_CODE = "";
                        objRequest.AVS_AUTH_INDICATOR = "00";
                        objRequest.RSA_FLAG = "0";
                        // Same format as Transaction_Amount: "10" becomes "10.00", and "-10.00"
                        // becomes "10.00". The formatter is called up to three times for this one
                        // value.
                        objRequest.TOTAL_TICKET_AMOUNT = (GetAmountInHostFormat(strTransactionAmount, 0).Contains(".") ?
                                                         GetAmountInHostFormat(strTransactionAmount, 0) :
                                                         GetAmountInHostFormat(strTransactionAmount, 0) + ".00").ToString().Replace("-", "");
                        objRequest.REGISTRATION_NUMBER = "";

                        // Only the socket transport sends a gift PIN.
                        if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE != 6)
                        {
                            // The gift PIN is the PINBlock of CardDataInfo, or empty when
                            // CardDataInfo is absent.
                            objRequest.PROCESSOR_GIFT_TRANS_PIN = objTransRequest.CardDataInfo != null ? objTransRequest.CardDataInfo.PINBlock : "";
                        }

                        objRequest.Invoice_Number = objTransRequest.InvoiceNumber;
                        objRequest.REFERENCENUMBER = objTransRequest.ReferenceNumber;
                        objRequest.RECEIPTNUMBER = objTransRequest.ReceiptNumber;
                        objRequest.CLERKID = objTransRequest.ClerkID;
                        objRequest.POSCLIENTNAME = objTransRequest.POSClientName;
                        objRequest.POSIP = objTransRequest.POSIP;
                        objRequest.POSVERSION = objTransRequest.POSVersion;
                        objRequest.ENTERPRISE_SDK_VERSION = GlobalVar.GstrSoftVer;
                        objRequest.POS_ID = objTransRequest.POSID;
                        objRequest.APP_ID = objTransRequest.APPID;
                        objRequest.POS_ENVIRONMENT_INDICATOR = strECOMFlag;

                        objRequest.Billing_First_Name = objTransRequest.BillingAddress.BillingFirstName;
                        objRequest.Billing_Middle_Name = "";
                        objRequest.Billing_Last_Name = "";
                        objRequest.Billing_Address1 = objTransRequest.BillingAddress.BillingAddressLine1;
                        objRequest.Billing_Address2 = objTransRequest.BillingAddress.BillingAddressLine2;
                        objRequest.Billing_City = objTransRequest.BillingAddress.BillingCity;
                        objRequest.Billing_State = objTransRequest.BillingAddress.BillingState;
                        objRequest.Billing_Country = objTransRequest.BillingAddress.BillingCountry;
                        // When the AVS flag is "Y", the billing ZIP here is the ZIP from the
                        // device prompt.
                        objRequest.Billing_Zip = objTransRequest.BillingAddress.BillingZip;
                        objRequest.Billing_Cell_Number = objTransRequest.BillingAddress.BillingMobileNumber;
                        objRequest.Billing_Email_Id = objTransRequest.BillingAddress.BillingEmailId;
                        objRequest.Shipping_First_Name = objTransRequest.ShippingAddress.ShippingFirstName;
                        objRequest.Shipping_Middle_Name = "";
                        objRequest.Shipping_Last_Name = "";
                        objRequest.Shipping_Address1 = objTransRequest.ShippingAddress.ShippingAddressLine1;
                        objRequest.Shipping_Address2 = objTransRequest.ShippingAddress.ShippingAddressLine2;
                        objRequest.Shipping_City = objTransRequest.ShippingAddress.ShippingCity;
                        objRequest.Shipping_State = objTransRequest.ShippingAddress.ShippingState;
                        objRequest.Shipping_Country = objTransRequest.ShippingAddress.ShippingCountry;
                        // Only the shipping ZIP is always sent empty. The other shipping fields
                        // come from the POS.
                        objRequest.Shipping_Zip = "";
                        objRequest.Shipping_Cell_Number = objTransRequest.ShippingAddress.ShippingMobileNumber;
                        objRequest.Shipping_Email_Id = objTransRequest.ShippingAddress.ShippingEmailId;
                        objRequest.CUSTOMER_FIRST_NAME = objTransRequest.CustomerFirstName;
                        objRequest.CUSTOMER_MIDDLE_NAME = "";
                        objRequest.CUSTOMER_LAST_NAME = objTransRequest.CustomerLastName;
                        objRequest.CUSTOMER_ADDRESS_LINE1 = "";
                        objRequest.CUSTOMER_ADDRESS_LINE2 = "";
                        objRequest.CUSTOMER_ADDRESS_LINE3 = "";
                        objRequest.CUSTOMER_CITY = "";
                        objRequest.CUSTOMER_STATE = "";
                        objRequest.CUSTOMER_ZIP_CODE = "";
                        objRequest.CUSTOMER_COUNTRY = "";
                        objRequest.CUSTOMER_CELL_NUMBER = "";
                        // The customer names and identifier come from the POS or from the
                        // GetCardBIN reply.
                        objRequest.CUSTOMER_IDENTIFIER = objTransRequest.CustomerIdentifier;
                        objRequest.DL_CHECK_FLAG = "";
                        objRequest.WALLET_IDENTIFIER = "";
                        // These read TransAmountDetails fields without null checks. A missing
                        // ProductTotalAmount, TicketProductData or CheckInfo throws into the outer
                        // catch, which returns 40001.
                        objRequest.Services_Total = (objTransRequest.TransAmountDetails.ServicesTotalAmount).ToString().Replace("-", "");
                        objRequest.Product_Total = ((objTransRequest.TransAmountDetails.ProductTotalAmount.Contains(".") ? (objTransRequest.TransAmountDetails.ProductTotalAmount) : (objTransRequest.TransAmountDetails.ProductTotalAmount + ".00")));
                        objRequest.Total_Discount = (objTransRequest.TransAmountDetails.Discount);
                        //Ticket_Count
                        objRequest.Form_Factor_Ticket_Count = objTransRequest.TicketProductData.Tickets.Ticket.ProductCount;
                        // This replaces any Level 3 Product_Data set above. strProductXMLToBuild
                        // is not appended to in this method.
                        objRequest.Product_Data = strProductXMLToBuild.ToString().ToUpper();
                        objRequest.Duty_Total = "0.00";
                        objRequest.EMV_DATA = strHostTermID;
                        objRequest.EBT_TYPE_INDICATOR = "";
                        objRequest.EBT_VOUCHER_NUMBER = "";
                        // This replaces the ONE_TIME_TOKEN taken from ClE355Communicator.OTT a few
                        // lines earlier.
                        objRequest.ONE_TIME_TOKEN = objTransRequest.ECOMMInfo.OneTimeToken;

                        //Alternate Payment Data
                        log.Info(GlobalVar.THREAD_ID + "*********************Started alternate payment data assignment********************");

                        // Wallet fields are copied as the POS sent them for every request, not
                        // only for wallets.
                        objRequest.PayWalletIdentifier = objTransRequest.WalletIdentifier;
                        objRequest.SubWalletIdentifier = objTransRequest.SubWalletIdentifier;
                        objRequest.AlternatePaymentData = objTransRequest.AlternatePaymentData;
                        // The pass-code rule below may still change Sub_Trans_Type to "15".
                        objRequest.Sub_Trans_Type = objTransRequest.SubTransType;
                        // This account value stays only when no later branch changes it. The
                        // entry-source block below sets Account_Data_Information on every path
                        // except the card-identifier one that keeps the original data.
                        objRequest.Account_Data_Information = objTransRequest.CardNumber;
                        // For sub-type 51, a refund ("06") links to the original transaction and
                        // any other type links to the declined one.
                        if (objTransRequest.TransactionType == "06" && objTransRequest.SubTransType == "51")
                        {
                            objRequest.ORIGINAL_TRANSACTION_ID = objTransRequest.OrigTransactionIdentifier;
                        }
                        else if (objTransRequest.SubTransType == "51")
                        {
                            objRequest.Declined_Transaction_Identifier = objTransRequest.OrigTransactionIdentifier;
                        }

                        log.Info(GlobalVar.THREAD_ID + "*********************Finished alternate payment data assignment********************");

                        // Only a numeric original ID is sent. Any other value is sent as empty.
                        double dblORIGINAL_TRANSACTION_ID = 0.0;
                        // This runs after the sub-type 51 assignment, so it decides
                        // ORIGINAL_TRANSACTION_ID for every request built here. "12345" is sent as
                        // it is, while "A12" or an empty value is sent as empty. Double.TryParse
                        // follows the current culture.
                        if (Double.TryParse(objTransRequest.OrigTransactionIdentifier, out dblORIGINAL_TRANSACTION_ID))
                        {
                            log.Info(THREAD_ID + "Setting ORIGINAL_TRANSACTION_ID from Request");
                            objRequest.ORIGINAL_TRANSACTION_ID = objTransRequest.OrigTransactionIdentifier;
                        }
                        else
                        {
                            log.Info(THREAD_ID + "Setting ORIGINAL_TRANSACTION_ID as Empty");
                            objRequest.ORIGINAL_TRANSACTION_ID = string.Empty;
                        }

                        objRequest.EBT_CASH_BENEFIT_INDICATOR = "";

                        if (objTransRequest.ProcessingMode == "7")
                        {
                            log.Info(THREAD_ID + "Setting Traing Mode in Host Request");
                            // ProcessingMode "7" is the only value that sets TrainingMode.
                            // Otherwise this method does not assign the field.
                            objRequest.TrainingMode = "1";
                        }

                        // CARD_TYPE is the POS value or the one copied from a card-present
                        // GetCardBIN reply. The offline declines may later replace it with the
                        // bare BIN code.
                        objRequest.CARD_TYPE = objTransRequest.CardType;

                        log.Info(THREAD_ID + "CARD_TYPE " + objRequest.CARD_TYPE + "  objRequest.CardType " + objTransRequest.CardType);
                        if (objTransRequest.TransactionType == "91")
                        {
                            // Check requests send P2PE_flag "00", whatever was decided earlier.
                            strCVDPresenceInd = "00";

                            objRequest.DRIVER_LICENSE_ENTRY_MODE = objTransRequest.CheckInfo.DriverLicenseEntryMode;
                            objRequest.CHECK_ENTRY_MODE = objTransRequest.CheckInfo.CheckEntryMode;
                            objRequest.ROUNTING_NUMBER = objTransRequest.CheckInfo.RoutingNumber;
                            objRequest.BANK_ACCOUNT_NUMBER = objTransRequest.CheckInfo.AccountNumber;
                            objRequest.CHECK_NUMBER = objTransRequest.CheckInfo.CheckNumber;
                            objRequest.CHECK_MICR = objTransRequest.CheckInfo.FullMICR;
                            objRequest.CUSTOMER_DOB = objTransRequest.CheckInfo.ConsumerDOB;
                            objRequest.CUSTOMER_DRIVING_LICENSE = objTransRequest.CheckInfo.DriverLicenseData;
                            objRequest.CHECK_TYPE = objTransRequest.CheckInfo.CheckType;
                            objRequest.CHECK_DEPOSIT_METHOD_INDICATOR = string.Empty;
                            objRequest.CUSTOMER_DRIVING_LICENSE_STATE = objTransRequest.CheckInfo.StateName;
                        }
                        else if (objTransRequest.TransactionType == "201"
                            || objTransRequest.TransactionType == "202")
                        {
                            // A pass code that differs from the one in the session changes the
                            // sub-type to "15".
                            if (ClE355Communicator.isPassCodeReceived)
                            {
                                // The pass code entered on the device is sent as PLCC_PASS_CODE.
                                objRequest.PLCC_PASS_CODE = ClE355Communicator.strPasscodeReceived;

                                // The session PassCode indexer throws when the key is missing, and
                                // the outer catch then answers 40001.
                                if (ClientSessionManager.Instance.TokenSessionInfo["PassCode"] != ClE355Communicator.strPasscodeReceived)
                                {
                                    objRequest.Sub_Trans_Type = "15";
                                }
                            }
                            // PLCC_Sequence_Number is fixed for both 201 and 202.
                            objRequest.PLCC_Sequence_Number = "005";
                        }

                        if (strCVDPresenceInd == "00")
                        {
                            // The CVD indicator decides P2PE here. The card-identifier, wallet and
                            // IVR branches below may clear these fields again.
                            objRequest.P2PE_flag = "00";
                            objRequest.P2PE_Failure_Code = "00";
                        }
                        else
                        {
                            objRequest.P2PE_flag = "01";
                            objRequest.P2PE_Failure_Code = "00";
                            objRequest.P2PE_Failure_Reason = "P2PE ENC SUCCESS:  ON DEVICE";
                        }
                        // Card-identifier and post-auth requests never carry device-encrypted
                        // data, so the P2PE fields are cleared. The host type is also moved down
                        // one (4→3, 5→4).
                        if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier) || int.Parse(G_strTransactionType) == 5)
                        {
                            objRequest.P2PE_flag = "00";
                            objRequest.P2PE_Failure_Code = "";
                            objRequest.P2PE_Failure_Reason = "";

                            if (int.Parse(G_strTransactionType) == 4)
                            {
                                objRequest.Transaction_Type = "3";
                            }
                            else if (int.Parse(G_strTransactionType) == 5)
                            {
                                objRequest.Transaction_Type = "4";
                            }
                        }

                        // Saved before the OTT-exchange override below. The POS response and
                        // offline builders therefore keep the host type, not 102.
                        strHostTransType = objRequest.Transaction_Type;

                        // This uses the non-short-circuit '&'. Both sides are evaluated, but the
                        // result is the same as with '&&'.
                        if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier) & isOTTExchRequest)
                        {
                            objRequest.Transaction_Type = "102";
                            // Card_Identifier is set only for an OTT exchange here and in the
                            // offline 102 paths.
                            objRequest.Card_Identifier = objTransRequest.ECOMMInfo.CardIdentifier;
                        }

                        // Void by one-order token: it is sent as entry source 15 with TOKEN_TYPE 2
                        // and empty account data.
                        if (
                            (int.Parse(G_strTransactionType) == 2
                            && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                           )
                        {
                            objRequest.Entry_Data_Source = "15";
                            // E355 mode "A" replaces the mode derived from the entry data.
                            GlobalVar.CardEntryModeE355 = "A";
                            objRequest.TOKEN_TYPE = "2";
                            objRequest.Account_Data_Information = "%1D%1D";

                            if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                            {
                                // "y" counts as 1 because of ToUpper, while values such as "Y1" or
                                // "true" count as 0.
                                if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                {
                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 1");
                                    objRequest.ECOM_INDICATOR = "1";
                                }
                                else
                                {
                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0");
                                    objRequest.ECOM_INDICATOR = "0";
                                }
                            }
                            else
                            {
                                log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value");
                                objRequest.ECOM_INDICATOR = "0";
                            }
                        }
                        else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier) || int.Parse(G_strTransactionType) == 5)
                        {
                            // Refunds and full-reference voids keep the real card entry and data,
                            // even when a card identifier is present.
                            if (int.Parse(G_strTransactionType) == 6
                                || int.Parse(G_strTransactionType) == 2
                                && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                            {
                                // Operator precedence makes this test type 6, or type 2 with both
                                // a ticket and an original ID. Such requests send the card data
                                // that was read, even though a card identifier is present.
                                objRequest.Entry_Data_Source = strCardEntry;
                                objRequest.Account_Data_Information = strCardDataInfo.Trim();
                            }
                            else
                            {
                                // A 102 request (OTT exchange) sends keyed entry. It uses a
                                // one-order token when it has an original ticket (void), and a
                                // one-time token otherwise.
                                if (objRequest.Transaction_Type == "102")
                                {
                                    objRequest.Entry_Data_Source = "3";

                                    // Inside the 102 path, a type 2 with a ticket number gets the
                                    // one-order-token fields. The original ID is not needed for
                                    // that choice.
                                    if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum))
                                    {
                                        log.Info(THREAD_ID + "Setting TOKEN_TYPE OOT");
                                        objRequest.TOKEN_TYPE = "2";
                                        objRequest.Input_Identifier = "0100";
                                        objRequest.Output_Identifier = "000001";
                                        objRequest.Get_Token_Flag = "3";
                                        objRequest.SUB_SEQUENT_TRANSACTION_TYPE = "2";
                                    }
                                    else
                                    {
                                        log.Info(THREAD_ID + "Setting TOKEN_TYPE OTT");
                                        objRequest.TOKEN_TYPE = "1";
                                    }

                                }
                                else
                                {
                                    // Entry source 15 with token type 1 or 2 marks a token
                                    // request. E355 mode "A" replaces the mode from the entry
                                    // data.
                                    objRequest.Entry_Data_Source = "15";
                                    GlobalVar.CardEntryModeE355 = "A";

                                    if (int.Parse(G_strTransactionType) == 5
                                        || int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum))
                                    {
                                        objRequest.TOKEN_TYPE = "2";
                                        //For POST AUTH ONLY
                                        if (int.Parse(G_strTransactionType) == 5
                                            && string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                        {
                                            // A post-auth without a one-order token is sent as
                                            // keyed entry with no token type, and its E355 mode is
                                            // set back to "K".
                                            objRequest.TOKEN_TYPE = string.Empty;
                                            objRequest.Entry_Data_Source = "3";
                                            GlobalVar.CardEntryModeE355 = "K";
                                        }
                                    }
                                    else
                                    {
                                        objRequest.TOKEN_TYPE = "1";
                                    }
                                }
                                // Every token path in this branch sends empty account subfields
                                // instead of card data.
                                objRequest.Account_Data_Information = "%1D%1D";

                                if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                {
                                    if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                    {
                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 1");
                                        objRequest.ECOM_INDICATOR = "1";
                                    }
                                    else
                                    {
                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 0");
                                        objRequest.ECOM_INDICATOR = "0";
                                    }
                                }
                                else
                                {
                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value");
                                    objRequest.ECOM_INDICATOR = "0";

                                }
                            }

                        }
                        else
                        {
                            if (isPaymentWalletTransaction)
                            {
                                // Wallet entry source "B" maps to 18, and any other value to none.
                                // The swiper type and P2PE fields are cleared because no card was
                                // read.
                                if (!string.IsNullOrEmpty(objTransRequest.EntrySource) && objTransRequest.EntrySource.ToUpper() == "B")
                                {
                                    log.Info(GlobalVar.THREAD_ID + "Setting Entry data source for alternate payment");
                                    objRequest.Entry_Data_Source = "18";
                                }
                                else
                                {
                                    log.Info(GlobalVar.THREAD_ID + "Setting Entry data source for alternate payment Empty");
                                    objRequest.Entry_Data_Source = string.Empty;
                                }
                                objRequest.Device_Card_Swiper_Type = "";
                                objRequest.Account_Data_Information = "%1D%1D";
                                objRequest.P2PE_flag = "00";
                                objRequest.P2PE_Failure_Code = "00";
                            }
                            else
                            {
                                // Ordinary card requests send the entry mode and track part from
                                // the card-number build. Types 4, 244, 9 and 36 send the
                                // placeholders set for them earlier.
                                objRequest.Entry_Data_Source = strCardEntry;
                                objRequest.Account_Data_Information = strCardDataInfo.Trim();
                            }
                        }

                        if (objTransRequest.DCCOffered == "1")
                        {
                            // DCC fields are copied only when DCCOffered is exactly "1". The
                            // approved-transaction ID reuses OrigTransactionIdentifier.
                            objRequest.DCCForeignCurrencyCode = objTransRequest.DCCCurrencyCode;
                            objRequest.DCCExchangeRate = objTransRequest.DCCExchangeRate;
                            objRequest.DCCForeignAmount = objTransRequest.DCCFgnAmount;
                            objRequest.DCCOffered = objTransRequest.DCCOffered;
                            objRequest.ApprovedTransIdentifier = objTransRequest.OrigTransactionIdentifier;
                        }

                        // Type 39 (IVR) becomes host type 123 with keyed placeholders, so every
                        // card field set above is replaced.
                        if (int.Parse(objTransRequest.TransactionType) == 39)
                        {
                            // For type 39 the approval code is checked only here, after most of
                            // the host request has been built.
                            if (string.IsNullOrEmpty(objTransRequest.ApprovalCode))
                            {
                                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "20001", "INVALID APPROVALCODE LENGTH");
                                return strResponse;
                            }

                            log.Info(THREAD_ID + "Preparing IVR Request.");

                            // The declined ID, approval code and IVR ticket are copied as in the
                            // type 40 replay, but onto a newly built request.
                            objRequest.Declined_Transaction_Identifier = objTransRequest.OrigTransactionIdentifier;
                            objRequest.ApprovalCode = objTransRequest.ApprovalCode;
                            objRequest.IVR_Ticket_Number = objTransRequest.OrigGaldeNoTicketNum;

                            objRequest.Transaction_Type = "123";

                            objRequest.Entry_Data_Source = "3";
                            objRequest.Account_Data_Information = "%1D%1D";
                            objRequest.Card_Holder_ID_Code = "1";
                            objRequest.P2PE_flag = "00";
                            objRequest.P2PE_Failure_Code = "";
                            objRequest.P2PE_Failure_Reason = "";
                            GlobalVar.CardEntryModeE355 = "K";

                            // The response builder therefore receives host type "123".
                            strHostTransType = objRequest.Transaction_Type;

                            log.Info(THREAD_ID + " ClE355Communicator.TRANSACTION_TYPE :" + ClE355Communicator.TRANSACTION_TYPE);
                        }
                    }

                    // Shared with the response builder. This must happen before any GetResponse
                    // call that follows.
                    ClXMLRespMsgBuilder.HostTransactionType = strHostTransType;

                    // The e-commerce indicator is set again here for every path, including type 29
                    // and type 40. "Y", "1" and "01" mean 1, and everything else, including empty,
                    // means 0.
                    if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                    {
                        if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                        {
                            log.Info(THREAD_ID + "Setting EcommerceIndicator to 1");
                            objRequest.ECOM_INDICATOR = "1";
                        }
                        else
                        {
                            log.Info(THREAD_ID + "Setting EcommerceIndicator to 0");
                            objRequest.ECOM_INDICATOR = "0";
                        }
                    }
                    else
                    {
                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value");
                        objRequest.ECOM_INDICATOR = "0";
                    }


                    if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                    {
                        // On the web-service path, the request is serialised twice, once for
                        // lastRequest and once to send. Both give the same JSON, because
                        // objRequest is not changed in between.
                        ClE355Communicator.lastRequest = objClADSDKHandler.GetJsonRequestFromObject(objRequest, intClientNo);
                        // TRANSACTION_TYPE keeps the mapped POS type, not the host type, for later
                        // checks such as the type 21 alert.
                        ClE355Communicator.TRANSACTION_TYPE = objTransRequest.TransactionType;

                        string strTransactionData = objClADSDKHandler.GetJsonRequestFromObject(objRequest, intClientNo);

                        // All sending, retrying and offline handling for mode 6 happens in
                        // DoHostCommunicationForWebService. None of the socket-path logic below
                        // applies to it.
                        strResponse = DoHostCommunicationForWebService(strTransactionData, strPOSRequest, intClientNo, isDCCTransaction);
                    }
                    else
                    {
                        // The expiry is read from the session again here, so
                        // ClE355Communicator.EMVCardExpiryDate is up to date even for types 29 and
                        // 40, which skip the earlier read.
                        ClE355Communicator.EMVCardExpiryDate = string.Empty;
                        ClientSessionManager.Instance.TokenSessionInfo.TryGetValue("EMVCardExipry", out ClE355Communicator.EMVCardExpiryDate);
                        ClE355Communicator.TRANSACTION_TYPE = objTransRequest.TransactionType;
                        strTransactionRequest = objClADSDKHandler.GetJsonRequestFromObject(objRequest, intClientNo);
                        // lastRequest is the plain JSON. A key-exchange retry resends it, and a
                        // later type 40 request replays it.
                        ClE355Communicator.lastRequest = strTransactionRequest;

                        // Holds the last host response once the loop ends. The code after the loop
                        // reads its flag and its response text.
                        HostResponse objHOSTResp = null;

                        // The loop repeats only on host decrypt failures (394). A key exchange is
                        // tried once, then the hex transport, and then the host response is
                        // returned as it is. Every other outcome leaves through break or return.
                        do
                        {
                            //IF NEW TERMINAL BUILD KEY EXCHANGE REQUEST
                            if (GlobalVar.strAESKEY == GlobalVar.gstrDefaultKey)
                            {
                                // This check runs on every pass, so a terminal still on the
                                // default key also gets a key exchange before a retry.
                                BuildKeyExchangeRequest("BEFORE TRANSACTION");
                            }

                            //USE AESKEY
                            if (!string.IsNullOrEmpty(GlobalVar.strAESKEY) && INT_HOST_DEC_FAILED_COUNTER < 3)
                            {
                                // Encryption_Flag is not a local. It is "01" (session AES key)
                                // while fewer than three decrypt failures are counted, "02"
                                // (default key) while that key's own counter is below three, and
                                // "00" otherwise. For example, once INT_HOST_DEC_FAILED_COUNTER
                                // reaches 3, a non-empty default key gives "02".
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

                            // RequestEMVData is not a local. It keeps its previous value when this
                            // request has no EMV string.
                            if (!string.IsNullOrEmpty(strHostTermID))
                                RequestEMVData = strHostTermID;

                            // The hex STX/ETX form is kept only for the stored reversal record.
                            string strHostReqStrWithSTXETX = "STX" + UtilsMethods.StringToHex(strTransactionRequest) + "ETX";
                            // hh is the 12-hour clock with no AM/PM marker, so 14:05:09 appears as
                            // 020509 in this value.
                            string strDateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
                            // reqTime is passed to DoGaldeNoCommunication together with the
                            // wrapped request.
                            DateTime reqTime = DateTime.Now;

                            // The JSON is wrapped with the AES key, the timestamp, the form factor
                            // ID and the encryption flag. This wrapper is what goes to the host.
                            objHostRequest = objClADSDKHandler.GetHostRequestWithPayload(strTransactionRequest,
                                                                                                        GlobalVar.strAESKEY,
                                                                                                        strDateTime,
                                                                                                        objRequest.Form_Factor_ID,
                                                                                                        intClientNo,
                                                                                                        Encryption_Flag);
                            // The wrapper is serialised to JSON. This string is what
                            // DoGaldeNoCommunication sends and what the debug log shows.
                            string strHostTransRequest = objClADSDKHandler.GetJsonRequestFromObject(objHostRequest, intClientNo);
                            log.Debug(THREAD_ID + " strTransactionRequestPayloadRequest : " + strHostTransRequest + "Transaction Type: " + objRequest.Transaction_Type);

                            // BuildReversal may change Transaction_Type on objRequest, so it is
                            // saved here and restored afterwards.
                            string strSaveTransType = objRequest.Transaction_Type;

                            // The reversal is built before sending, so it can be stored straight
                            // away if the host does not answer.
                            string strReversal = objClADSDKHandler.BuildReversal(objRequest, strTransactionRequest, intClientNo);

                            // The reversal is wrapped with the same key, timestamp and flag as the
                            // request.
                            HostRequest objReversalRequest = objClADSDKHandler.GetHostRequestWithPayload(strReversal,
                                                                                                            GlobalVar.strAESKEY,
                                                                                                            strDateTime,
                                                                                                            objRequest.Form_Factor_ID,
                                                                                                            intClientNo,
                                                                                                            Encryption_Flag);
                            // Serialised reversal wrapper. It is saved only when the host may have
                            // received the request.
                            string strReversalRequest = objClADSDKHandler.GetJsonRequestFromObject(objReversalRequest, intClientNo);


                            objRequest.Transaction_Type = strSaveTransType;
                            log.Debug(THREAD_ID + "Transaction Type After Reversal: " + objRequest.Transaction_Type);

                            // A new response object on each pass. The offline and marker paths use
                            // its response field before any host reply is decoded.
                            objHOSTResp = new HostResponse();
                            // Stays 0 unless OfflineTransValidation fills it. Its value is sent in
                            // the offline-mode alert.
                            int offlineError = 0;
                            // For types 5 and 2, BuildOfflineResponse is tried before any host
                            // contact. A non-empty result answers at once, and nothing is sent to
                            // the host.
                            if (objTransRequest.TransactionType == "5"
                                || objTransRequest.TransactionType == "2")
                            {
                                objHOSTResp.response = BuildOfflineResponse(objRequest, objTransRequest, strPOSRequest, strDateTime, intClientNo, Encryption_Flag, strCardType, strHostTransType, false);

                                if (!string.IsNullOrEmpty(objHOSTResp.response))
                                {
                                    ClE355Communicator.lastResponse = objHOSTResp.response;
                                    if (AESDK_CONFIG.SMALLOW)
                                    {
                                        // The offline alert is raised only when
                                        // AESDK_CONFIG.SMALLOW is on.
                                        objHostComunicator.GenericThreadAlertCall("CreateOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID, "", offlineError.ToString(), null, "", "", "", "");
                                    }

                                    // The offline response is passed to GetResponse with true as
                                    // the second argument, the same way as a real host reply
                                    // further down.
                                    strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHOSTResp.response);
                                    return strResponse;
                                }
                            }

                            // The returned string is either a host reply or one of the markers
                            // "01", "02" or "03" followed by FS. The checks below test for these
                            // markers with Contains.
                            string strPaymentResponse = DoGaldeNoCommunication(strHostTransRequest, reqTime, "01", THREAD_ID);

                            log.Info(THREAD_ID + "HostResponse ==>" + strPaymentResponse);
                            log.Info(THREAD_ID + "AESDK_CONFIG.OFFLINEENABLED ==>" + AESDK_CONFIG.OFFLINEENABLED.ToString());
                            log.Info(THREAD_ID + "AESDK_CONFIG.OFFLINEENABLED ==>" + strCardType);
                            // The "_type" suffix added for the ini lookup is removed, because the
                            // offline rules below compare the bare three-character code.
                            if (strCardType.Contains("_"))
                            {
                                // For example, "PLC_1" becomes "PLC". A card type without '_' is
                                // left as it is.
                                strCardType = strCardType.Split('_')[0];
                            }

                            // "01" followed by FS means the host could not be reached. That case
                            // never stores a reversal. "02" and "03" do store one, because the
                            // request may have reached the host.
                            if (strPaymentResponse.Contains("01\u001C"))
                            {
                                // An unknown card type counts as "XXC", that is credit, so the
                                // offline rules can still judge it.
                                strCardType = string.IsNullOrEmpty(strCardType) ? "XXC" : strCardType;
                                // For card-identifier and token-void requests, offline processing
                                // needs the POS to supply the card type and expiry, because there
                                // was no card read. If either is missing, the request is declined
                                // with 40001.
                                if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                {
                                    //Fill Data Manually for CIB VOID
                                    if (!string.IsNullOrEmpty(objTransRequest.CardType))
                                    {
                                        // The POS card type is upper-cased, so "plc" becomes
                                        // "PLC". A one-character value makes Substring(2) in the
                                        // offline rules throw, and the request then ends with
                                        // 40001.
                                        strCardType = objTransRequest.CardType.ToUpper();
                                    }
                                    else
                                    {
                                        log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                        // THREAD_ID, with every " - " removed and the result
                                        // trimmed, must parse as an integer, or int.Parse throws
                                        // into the outer catch.
                                        string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                        return strResponse;
                                    }

                                    // The expiry comes from ECOMMInfo, which the start of the
                                    // method guarantees is not null.
                                    if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardExpiryDate))
                                    {
                                        log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                        string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                        return strResponse;
                                    }
                                }
                                else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier))
                                {
                                    // Operator precedence makes this test 6, 4 or 5, or 2 with
                                    // both a ticket and an original ID. Those requests keep the
                                    // BIN card type, while a type 2 with only a ticket must supply
                                    // card type and expiry.
                                    if (int.Parse(G_strTransactionType) == 6
                                        || int.Parse(G_strTransactionType) == 4
                                        || int.Parse(G_strTransactionType) == 5
                                        || int.Parse(G_strTransactionType) == 2
                                        && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                                    {
                                        //Skip
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(objTransRequest.CardType))
                                        {
                                            strCardType = objTransRequest.CardType.ToUpper();
                                        }
                                        else
                                        {
                                            log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                            string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                    "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                            return strResponse;
                                        }

                                        if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardExpiryDate))
                                        {
                                            log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                            string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                    "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                            return strResponse;
                                        }
                                    }
                                }

                                // Offline approval needs all of the following: offline mode on, a
                                // card that is not debit and not "GCC", a type other than 4 or 5,
                                // not a wallet, and not sub-type 51. Debit gets its own decline,
                                // 30021, and every other case declines as a communication error.
                                if (AESDK_CONFIG.OFFLINEENABLED
                                           && strCardType.Substring(2) != "D"
                                           && strCardType != "GCC"
                                           && int.Parse(G_strTransactionType) != 4
                                           && int.Parse(G_strTransactionType) != 5
                                           && !isPaymentWalletTransaction
                                           && objTransRequest.SubTransType != "51")
                                {
                                    // When validation fails, OfflineTransValidation has already
                                    // filled strResponse with the decline, and it is returned as
                                    // it is.
                                    if (OfflineTransValidation(objRequest, objTransRequest, strPOSRequest, out strResponse, out offlineError, strCardType))
                                    {
                                        // A token void only has its e-commerce indicator set again
                                        // before the offline response is built.
                                        if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                        {
                                            if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                            {
                                                if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 1 for Offline");
                                                    objRequest.ECOM_INDICATOR = "1";
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 for Offline");
                                                    objRequest.ECOM_INDICATOR = "0";
                                                }
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value for Offline");
                                                objRequest.ECOM_INDICATOR = "0";
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier) && !isOTTExchRequest)//OTT Exchange needs host response , hence not allowing to build offline request in this case
                                        {
                                            // Operator precedence makes this test type 6, or type
                                            // 2 with both a ticket and an original ID. Those
                                            // requests keep their card data in the offline record.
                                            if (int.Parse(G_strTransactionType) == 6
                                                || int.Parse(G_strTransactionType) == 2
                                                && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                                            {
                                                //Skip
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Building CI based OTT Exchange Request for host for offline mode");

                                                // Other card-identifier requests are turned into a
                                                // 102 OTT-exchange request for the offline record.
                                                // They get the same token fields as the online
                                                // builder, and both tokens are cleared.
                                                objRequest.Transaction_Type = "102";
                                                objRequest.Card_Identifier = objTransRequest.ECOMMInfo.CardIdentifier;

                                                objRequest.Entry_Data_Source = "3";

                                                if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum))
                                                {
                                                    log.Info(THREAD_ID + "Setting TOKEN_TYPE OOT for Offline Request");
                                                    objRequest.TOKEN_TYPE = "2";
                                                    objRequest.Input_Identifier = "0100";
                                                    objRequest.Output_Identifier = "000001";
                                                    objRequest.Get_Token_Flag = "3";
                                                    objRequest.SUB_SEQUENT_TRANSACTION_TYPE = "2";
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting TOKEN_TYPE OTT for Offline Request");
                                                    objRequest.TOKEN_TYPE = "1";
                                                }

                                                objRequest.Account_Data_Information = "%1D%1D";

                                                if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                                {
                                                    if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 1 for Offline");
                                                        objRequest.ECOM_INDICATOR = "1";
                                                    }
                                                    else
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 for Offline");
                                                        objRequest.ECOM_INDICATOR = "0";
                                                    }
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value for Offline");
                                                    objRequest.ECOM_INDICATOR = "0";
                                                }

                                                objRequest.ONE_TIME_TOKEN = string.Empty;
                                                objRequest.ONE_ORDER_TOKEN = string.Empty;
                                            }
                                        }

                                        // The last argument is true here, while the attempt made
                                        // before sending for types 5 and 2 passes false.
                                        objHOSTResp.response = BuildOfflineResponse(objRequest, objTransRequest, strPOSRequest, strDateTime, intClientNo, Encryption_Flag, strCardType, strHostTransType, true);

                                        // lastResponse now holds the offline response, just as it
                                        // holds a real host reply on the normal path.
                                        ClE355Communicator.lastResponse = objHOSTResp.response;
                                        if (AESDK_CONFIG.SMALLOW)
                                        {
                                            objHostComunicator.GenericThreadAlertCall("CreateOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID, "", offlineError.ToString(), null, "", "", "", "");
                                        }

                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHOSTResp.response);
                                        return strResponse;
                                    }
                                    else
                                    {
                                        return strResponse;
                                    }
                                }
                                else if (AESDK_CONFIG.OFFLINEENABLED
                                           && strCardType.Substring(2) == "D"
                                           && int.Parse(G_strTransactionType) != 4
                                           && int.Parse(G_strTransactionType) != 5
                                           && !isPaymentWalletTransaction
                                           && objTransRequest.SubTransType != "51")
                                {
                                    // The bare three-character card type replaces CARD_TYPE so
                                    // that the decline carries it.
                                    objRequest.CARD_TYPE = strCardType;
                                    string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "30021",
                                        "Debit Not Allowed In Offline", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));

                                    strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                    return strResponse;
                                }
                                else
                                {
                                    objRequest.CARD_TYPE = strCardType;
                                    // 40002 covers every case the offline rules reject for other
                                    // reasons: offline mode off, a GCC card, type 4 or 5, a
                                    // wallet, or sub-type 51.
                                    string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40002",
                                    "COMMUNICATION ERROR", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));

                                    strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                    return strResponse;
                                }
                            }
                            else if (strPaymentResponse.Contains("02\u001C") || strPaymentResponse.Contains("03\u001C"))
                            {
                                //Save in persistence
                                try
                                {
                                    // The reversal is saved before any offline decision, so a
                                    // request that may have reached the host is reversed later.
                                    // OTT-exchange requests are excluded.
                                    if (!isOTTExchRequest)
                                    {
                                        log.Info(GlobalVar.gThreadNo(1) + "In Reversal handling , strHostResponse  response: - " + strPaymentResponse);
                                        log.Info(GlobalVar.gThreadNo(1) + "GOING FOR REVERSAL-");
                                        // The stored record holds the hex STX/ETX form of the
                                        // plain request, the wrapped request and the wrapped
                                        // reversal.
                                        objClADSDKHandler.SaveReversalinDB(strHostReqStrWithSTXETX, 1, strHostTransRequest, strReversalRequest, intClientNo);
                                    }
                                    else
                                    {
                                        log.Info(THREAD_ID + "OTT Exchange Request. Not Saving Reversal Request in DB");
                                    }

                                    // Only "03" raises the invalid-server-response alert. "02"
                                    // saves the reversal without an alert.
                                    if (strPaymentResponse.Contains("03\u001C"))
                                    {
                                        if (AESDK_CONFIG.SMALLOW)
                                        {
                                            objHostComunicator.GenericThreadAlertCall("CreateInvalidServerResponseAlert",
                                                AESDK_CONFIG.TERMINAL_ID, "", "", null, "", "", "", "");
                                        }
                                    }

                                    // From here on, the offline rules match the "01" path. Only
                                    // the final decline differs.
                                    strCardType = string.IsNullOrEmpty(strCardType) ? "XXC" : strCardType;
                                    if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                    {
                                        //Fill Data Manually for CIB VOID
                                        if (!string.IsNullOrEmpty(objTransRequest.CardType))
                                        {
                                            strCardType = objTransRequest.CardType.ToUpper();
                                        }
                                        else
                                        {
                                            log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                            string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                    "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                            return strResponse;
                                        }

                                        if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardExpiryDate))
                                        {
                                            log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                            string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                    "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                            return strResponse;
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier))
                                    {
                                        if (int.Parse(G_strTransactionType) == 6
                                        || int.Parse(G_strTransactionType) == 4
                                        || int.Parse(G_strTransactionType) == 5
                                        || int.Parse(G_strTransactionType) == 2
                                        && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                                        {
                                            //Skip
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(objTransRequest.CardType))
                                            {
                                                strCardType = objTransRequest.CardType.ToUpper();
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                                string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                        "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                                strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                                return strResponse;
                                            }

                                            if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardExpiryDate))
                                            {
                                                log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                                string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                        "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                                strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                                return strResponse;
                                            }
                                        }
                                    }

                                    // Same offline approval test as in the "01" path, now after
                                    // the reversal has been saved.
                                    if (AESDK_CONFIG.OFFLINEENABLED
                                                && strCardType.Substring(2) != "D"
                                                && strCardType != "GCC"
                                                && int.Parse(G_strTransactionType) != 4
                                                && int.Parse(G_strTransactionType) != 5
                                                && !isPaymentWalletTransaction
                                                && objTransRequest.SubTransType != "51")
                                    {
                                        if (OfflineTransValidation(objRequest, objTransRequest, strPOSRequest, out strResponse, out offlineError, strCardType))
                                        {
                                            if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                            {
                                                if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                                {
                                                    if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 1 for Offline");
                                                        objRequest.ECOM_INDICATOR = "1";
                                                    }
                                                    else
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 for Offline");
                                                        objRequest.ECOM_INDICATOR = "0";
                                                    }
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value for Offline");
                                                    objRequest.ECOM_INDICATOR = "0";
                                                }
                                            }
                                            else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier) && !isOTTExchRequest)//OTT Exchange needs host response , hence not allowing to build offline request in this case
                                            {
                                                if (int.Parse(G_strTransactionType) == 6
                                                    || int.Parse(G_strTransactionType) == 2
                                                    && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                                                {
                                                    //Skip
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Building CI based OTT Exchange Request for host for offline mode for OWR");

                                                    objRequest.Transaction_Type = "102";
                                                    objRequest.Card_Identifier = objTransRequest.ECOMMInfo.CardIdentifier;

                                                    objRequest.Entry_Data_Source = "3";

                                                    if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum))
                                                    {
                                                        log.Info(THREAD_ID + "Setting TOKEN_TYPE OOT for Offline Request");
                                                        objRequest.TOKEN_TYPE = "2";
                                                        objRequest.Input_Identifier = "0100";
                                                        objRequest.Output_Identifier = "000001";
                                                        objRequest.Get_Token_Flag = "3";
                                                        objRequest.SUB_SEQUENT_TRANSACTION_TYPE = "2";
                                                    }
                                                    else
                                                    {
                                                        log.Info(THREAD_ID + "Setting TOKEN_TYPE OTT for Offline Request");
                                                        objRequest.TOKEN_TYPE = "1";
                                                    }

                                                    objRequest.Account_Data_Information = "%1D%1D";

                                                    if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                                    {
                                                        if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                                        {
                                                            log.Info(THREAD_ID + "Setting EcommerceIndicator to 1 for Offline");
                                                            objRequest.ECOM_INDICATOR = "1";
                                                        }
                                                        else
                                                        {
                                                            log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 for Offline");
                                                            objRequest.ECOM_INDICATOR = "0";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value for Offline");
                                                        objRequest.ECOM_INDICATOR = "0";
                                                    }

                                                    objRequest.ONE_TIME_TOKEN = string.Empty;
                                                    objRequest.ONE_ORDER_TOKEN = string.Empty;
                                                }
                                            }

                                            objHOSTResp.response = BuildOfflineResponse(objRequest, objTransRequest, strPOSRequest, strDateTime, intClientNo, Encryption_Flag, strCardType, strHostTransType, true);

                                            ClE355Communicator.lastResponse = objHOSTResp.response;
                                            if (AESDK_CONFIG.SMALLOW)
                                            {
                                                objHostComunicator.GenericThreadAlertCall("CreateOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID, "", offlineError.ToString(), null, "", "", "", "");
                                            }

                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHOSTResp.response);
                                            return strResponse;
                                        }
                                        else
                                        {
                                            return strResponse;
                                        }
                                    }
                                    else if (AESDK_CONFIG.OFFLINEENABLED
                                               && strCardType.Substring(2) == "D"
                                               && int.Parse(G_strTransactionType) != 4
                                               && int.Parse(G_strTransactionType) != 5
                                               && !isPaymentWalletTransaction
                                               && objTransRequest.SubTransType != "51")
                                    {
                                        objRequest.CARD_TYPE = strCardType;

                                        string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "30021",
                                            "Debit Not Allowed In Offline", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));

                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                        return strResponse;
                                    }
                                    else
                                    {
                                        // In this timeout path, CARD_TYPE is not set before the
                                        // decline is built, unlike in the "01" path.
                                        string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40018",
                                            "HOST TRANSACTION TIMEOUT", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));

                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                        return strResponse;
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // Any failure in the saving or offline steps answers 40001.
                                    // This catch does not undo a reversal that SaveReversalinDB
                                    // has already stored.
                                    log.Error(THREAD_ID + "Exception in Saving Reversal in DB : " + ex.Message);
                                    strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "ADSDK Internal Error");
                                    return strResponse;
                                }
                            }

                            // Only a real host reply is decrypted. In the markers case,
                            // objHOSTResp stays the empty object created above.
                            if (!strPaymentResponse.Contains("01\u001C") && !strPaymentResponse.Contains("02\u001C")
                                && !strPaymentResponse.Contains("03\u001C"))
                            {
                                // Decoded with the current AES key. The responseCode and
                                // flgAESDK_DEC_FAILED of the result drive the rest of the method.
                                objHOSTResp = objClADSDKHandler.GetHostResponseObjectFromResponse(strPaymentResponse, GlobalVar.strAESKEY, intClientNo);
                            }


                            // The last four card digits are included in the alert. This throws if
                            // CardNumber is null or shorter than four characters.
                            if (ClE355Communicator.TRANSACTION_TYPE == "21" && AESDK_CONFIG.SMALLOW)
                            {
                                if (strPaymentResponse.Contains("03\u001C") || strPaymentResponse.Contains("02\u001C")
                                || strPaymentResponse.Contains("01\u001C"))
                                {
                                    objHostComunicator.GenericThreadAlertCall("CreateInvalidServerResponseAlert",
                                        AESDK_CONFIG.TERMINAL_ID, strDateTime, "", null, objHOSTResp.response, ClE355Communicator.TRANSACTION_TYPE, G_strTransAmount, objTransRequest.CardNumber.Substring(objTransRequest.CardNumber.Length - 4));
                                }
                            }

                            // These host response codes are handled like a communication failure
                            // and go through the same offline approval rules. Unlike the timeout
                            // paths, this path has no debit decline or final decline. A request
                            // that does not qualify falls through and is returned with the host's
                            // own response.
                            if (objHOSTResp.responseCode == "512" || objHOSTResp.responseCode == "561"
                                || objHOSTResp.responseCode == "351" || objHOSTResp.responseCode == "345"
                                || objHOSTResp.responseCode == "346" || objHOSTResp.responseCode == "478"
                                || objHOSTResp.responseCode == "597" || objHOSTResp.responseCode == "228")
                            {
                                // These codes reach the offline rules only after a real host
                                // reply, and no reversal is saved for them.
                                log.Info(THREAD_ID + "HostResponse Code ==>" + objHOSTResp.responseCode);
                                strCardType = string.IsNullOrEmpty(strCardType) ? "XXC" : strCardType;
                                // The card type for token voids is filled in the same way as in
                                // the timeout paths.
                                if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                {
                                    //Fill Data Manually for CIB VOID
                                    if (!string.IsNullOrEmpty(objTransRequest.CardType))
                                    {
                                        strCardType = objTransRequest.CardType.ToUpper();
                                    }
                                    else
                                    {
                                        log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                        string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                        return strResponse;
                                    }

                                    if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardExpiryDate))
                                    {
                                        log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                        string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                        return strResponse;
                                    }
                                }
                                else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier))
                                {
                                    if (int.Parse(G_strTransactionType) == 6
                                        || int.Parse(G_strTransactionType) == 4
                                        || int.Parse(G_strTransactionType) == 5
                                        || int.Parse(G_strTransactionType) == 2
                                        && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                                    {
                                        //Skip
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(objTransRequest.CardType))
                                        {
                                            strCardType = objTransRequest.CardType.ToUpper();
                                        }
                                        else
                                        {
                                            log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                            string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                    "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                            return strResponse;
                                        }

                                        if (string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardExpiryDate))
                                        {
                                            log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                            string strResponseMsg = BuildOfflineDeclinedTransResponse(objRequest, "40001",
                                                    "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponseMsg);
                                            return strResponse;
                                        }
                                    }
                                }

                                if (AESDK_CONFIG.OFFLINEENABLED
                                           && strCardType.Substring(2) != "D"
                                           && strCardType != "GCC"
                                           && int.Parse(G_strTransactionType) != 4
                                           && int.Parse(G_strTransactionType) != 5
                                           && !isPaymentWalletTransaction
                                           && objTransRequest.SubTransType != "51")
                                {
                                    if (OfflineTransValidation(objRequest, objTransRequest, strPOSRequest, out strResponse, out offlineError, strCardType))
                                    {
                                        if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.OneOrderToken))
                                        {
                                            if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                            {
                                                if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 1 for Offline");
                                                    objRequest.ECOM_INDICATOR = "1";
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 for Offline");
                                                    objRequest.ECOM_INDICATOR = "0";
                                                }
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value for Offline");
                                                objRequest.ECOM_INDICATOR = "0";
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.CardIdentifier) && !isOTTExchRequest)//OTT Exchange needs host response , hence not allowing to build offline request in this case
                                        {
                                            if (int.Parse(G_strTransactionType) == 6
                                                || int.Parse(G_strTransactionType) == 2
                                                && (!string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum) && !string.IsNullOrEmpty(objTransRequest.OrigTransactionIdentifier)))
                                            {
                                                //Skip
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Building CI based OTT Exchange Request for host for offline mode");

                                                objRequest.Transaction_Type = "102";
                                                objRequest.Card_Identifier = objTransRequest.ECOMMInfo.CardIdentifier;

                                                objRequest.Entry_Data_Source = "3";

                                                if (int.Parse(G_strTransactionType) == 2 && !string.IsNullOrEmpty(objTransRequest.OrigGaldeNoTicketNum))
                                                {
                                                    log.Info(THREAD_ID + "Setting TOKEN_TYPE OOT for Offline Request");
                                                    objRequest.TOKEN_TYPE = "2";
                                                    objRequest.Input_Identifier = "0100";
                                                    objRequest.Output_Identifier = "000001";
                                                    objRequest.Get_Token_Flag = "3";
                                                    objRequest.SUB_SEQUENT_TRANSACTION_TYPE = "2";
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting TOKEN_TYPE OTT for Offline Request");
                                                    objRequest.TOKEN_TYPE = "1";
                                                }

                                                objRequest.Account_Data_Information = "%1D%1D";

                                                if (!string.IsNullOrEmpty(objTransRequest.EcommerceIndicator))
                                                {
                                                    if (objTransRequest.EcommerceIndicator.ToUpper() == "Y" || objTransRequest.EcommerceIndicator == "1" || objTransRequest.EcommerceIndicator == "01")
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 1 for Offline");
                                                        objRequest.ECOM_INDICATOR = "1";
                                                    }
                                                    else
                                                    {
                                                        log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 for Offline");
                                                        objRequest.ECOM_INDICATOR = "0";
                                                    }
                                                }
                                                else
                                                {
                                                    log.Info(THREAD_ID + "Setting EcommerceIndicator to 0 as received empty value for Offline");
                                                    objRequest.ECOM_INDICATOR = "0";
                                                }

                                                objRequest.ONE_TIME_TOKEN = string.Empty;
                                                objRequest.ONE_ORDER_TOKEN = string.Empty;
                                            }
                                        }

                                        objHOSTResp.response = BuildOfflineResponse(objRequest, objTransRequest, strPOSRequest, strDateTime, intClientNo, Encryption_Flag, strCardType, strHostTransType, true);

                                        ClE355Communicator.lastResponse = objHOSTResp.response;
                                        if (AESDK_CONFIG.SMALLOW)
                                        {
                                            objHostComunicator.GenericThreadAlertCall("CreateOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID, "", offlineError.ToString(), null, "", "", "", "");
                                        }

                                        strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHOSTResp.response);
                                        return strResponse;
                                    }
                                    else
                                    {
                                        // The decline text comes from OfflineTransValidation, as
                                        // in the other offline paths.
                                        return strResponse;
                                    }
                                }
                            }

                            // Both the raw and the "10"-prefixed form of the decrypt-failure code
                            // are accepted.
                            if (objHOSTResp.responseCode == "10394" || objHOSTResp.responseCode == "394")
                            {
                                // Counts decrypt failures across calls. The same counter also
                                // decides Encryption_Flag at the top of the loop.
                                INT_HOST_DEC_FAILED_COUNTER++;
                                log.Info(THREAD_ID + "HOSTDECFAILED received from host, counter : " + INT_HOST_DEC_FAILED_COUNTER);

                                // The first failure causes one key exchange and a resend. The next
                                // one switches to hex. Another failure after that ends the loop
                                // and returns the host response. INT_HOST_DEC_FAILED_COUNTER is
                                // not reset here, so its value carries over to later calls.
                                if (INT_HOST_DEC_FAILED_COUNTER < 2)
                                {
                                    log.Info(THREAD_ID + "Going for key exchange, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                    BuildKeyExchangeRequest("ON KEY_EXCHANGE FAILED");
                                    log.Info(THREAD_ID + "Going for Retry Transaction");
                                    // The request is resent unchanged, but it is encrypted again
                                    // at the top of the loop with the new key.
                                    strTransactionRequest = ClE355Communicator.lastRequest;
                                }
                                else
                                {
                                    log.Info(THREAD_ID + "Maximum attempts exceeded, counter : " + INT_HOST_DEC_FAILED_COUNTER);

                                    if (!flgUseHex)
                                    {
                                        log.Info(THREAD_ID + "Going with Hex");
                                        flgUseHex = true;
                                        log.Info(THREAD_ID + "Going for Retry Transaction");
                                        // If the hex resend gets any other response, the loop ends
                                        // with flgUseHex still true. Only a second decrypt failure
                                        // sets it back to false.
                                        strTransactionRequest = ClE355Communicator.lastRequest;
                                        continue;
                                    }

                                    flgUseHex = false;
                                    log.Info(THREAD_ID + "Hex also received HOSTDECFAILED... Sending response back");
                                    // The decrypt-failure response then goes through the normal
                                    // reply steps below.
                                    break;
                                }
                            }
                            else
                            {
                                // Any code other than 394 and 10394 ends the loop at once.
                                break;
                            }
                        } while (1 == 1);



                        // The device could not decrypt the host reply, so it is reported as 40004
                        // and no receipt data is built.
                        if (objHOSTResp.flgAESDK_DEC_FAILED)
                        {
                            // The host response is still passed on, with code 40004. No approval
                            // total and no receipt data are added.
                            log.Info(THREAD_ID + "AESDK DEC FAILED... Sending failed response");
                            strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, objHOSTResp.response, "40004", "INVALID SERVER RESPONSE");
                        }
                        else
                        {
                            if (AESDK_CONFIG.SMALLOW)
                            {
                                // The invalid-server-response alert is resolved whenever the reply
                                // decoded, whatever its code.
                                objHostComunicator.GenericThreadAlertCall("ResolveInvalidServerResponseAlert",
                                                                AESDK_CONFIG.TERMINAL_ID, "", "", null, "", "", "", "");
                            }

                            // lastResponse keeps the host JSON as it was before the receipt fields
                            // are added. In the running total that follows, "000" and "00000" trim
                            // to empty and count as approvals, while "00100" does not. For
                            // example, a stored "25.00" plus a Transaction_Amount of "10.00"
                            // becomes "35.00".
                            ClE355Communicator.lastResponse = objHOSTResp.response;
                            // A running total of approved amounts. Only an all-zero response
                            // code counts as an approval.
                            if (!string.IsNullOrEmpty(objHOSTResp.responseCode) && objHOSTResp.responseCode.Trim('0').Length == 0)
                                ClE355Communicator.lastTransactionTotalAmount = (decimal.Parse(objRequest.Transaction_Amount) + decimal.Parse(string.IsNullOrEmpty(ClE355Communicator.lastTransactionTotalAmount) ? "0" : ClE355Communicator.lastTransactionTotalAmount)).ToString();

                            #region Manually filling Required Receipt data
                            // The decrypted host JSON is enriched with fields the host does not
                            // send: the card expiry, the fallback flag, EMV data and receipt text.
                            // It is then serialised again.
                            ClGaldeNoResponse objPayResponse = new ClGaldeNoResponse();
                            // The host JSON is deserialised into ClGaldeNoResponse. Fields that
                            // the JSON lacks keep their defaults.
                            objPayResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(objHOSTResp.response);
                            // CardExp is the expiry read from the session before sending. It is
                            // empty when the card gave none.
                            objPayResponse.CardExp = ClE355Communicator.EMVCardExpiryDate;
                            // Convert.ToInt32 on the bool gives "1" for a fallback read and "0"
                            // otherwise.
                            objPayResponse.FallBackIndicator = Convert.ToInt32(ClE355Communicator.isFallback).ToString();

                            string Language_Indicator = string.Empty;
                            // The receipt language is chosen in this order: the request, then the
                            // card BIN response, then the device setting. The ReceiptDetails calls
                            // always use the device language.
                            if (!string.IsNullOrEmpty(objTransRequest.LanguageIndicator))
                            {
                                log.Info(THREAD_ID + "Setting Language Indicator from TransRequest : " + objTransRequest.LanguageIndicator);
                                Language_Indicator = objTransRequest.LanguageIndicator;
                            }
                            else if (!string.IsNullOrEmpty(strGCBLanguageIndicator))
                            {
                                log.Info(THREAD_ID + "Setting Language Indicator from GetCardBinRequest : " + strGCBLanguageIndicator);
                                // strGCBLanguageIndicator is not set in this method. It is used
                                // only when the POS sent no language.
                                Language_Indicator = strGCBLanguageIndicator;
                            }
                            else
                            {
                                log.Info(THREAD_ID + "Setting Language Indicator from Config : " + AESDK_CONFIG.DEVICELANGUAGE);
                                Language_Indicator = AESDK_CONFIG.DEVICELANGUAGE;
                            }

                            // Receipt text is added only when the session has an entry mode. Other
                            // transactions return the host response without receipt fields.
                            if (ClientSessionManager.Instance.TokenSessionInfo.ContainsKey("EntryMode"))
                            {
                                log.Debug(THREAD_ID + " EntryMode : " + ClientSessionManager.Instance.TokenSessionInfo["EntryMode"]);
                                // The choice follows strCardEntry, not the session EntryMode
                                // logged above. Overrides such as "3" for types 4 and 244
                                // therefore give MSD receipt text even after a chip read.
                                if (strCardEntry == "6" || strCardEntry == "17")
                                {
                                    objPayResponse.EmvFlag = "1";
                                    // The EMV receipt data is stamped with the date and time from
                                    // the host reply.
                                    objPayResponse.EmvData = BuildEMVData(objPayResponse.TransactionDate, objPayResponse.TransactionTime);

                                    log.Info(THREAD_ID + "Building Additional Receipt Info and ReceiptDetails for EMV");
                                    objPayResponse.AdditionalReceiptInfo = GetAdditionalReceiptInfoForEMV(objPayResponse.TotalApprovedAmount, objPayResponse.ApprovalCode,
                                      strCardType, strCardEntry, objRequest.Transaction_Date, objRequest.Transaction_Time, Language_Indicator);
                                    objPayResponse.ReceiptDetails = GetReceiptDetailsInfoForEMV(objPayResponse.TotalApprovedAmount, objPayResponse.ApprovalCode,
                                     strCardType, strCardEntry, objRequest.Transaction_Date, objRequest.Transaction_Time, AESDK_CONFIG.DEVICELANGUAGE);
                                }
                                else
                                {
                                    // Every entry mode other than 6 and 17 gets the MSD receipt
                                    // text, including keyed and KI-based entries.
                                    objPayResponse.EmvFlag = "0";

                                    log.Info(THREAD_ID + "Building Additional Receipt Info and ReceiptDetails for MSD");
                                    objPayResponse.AdditionalReceiptInfo = GetAdditionalReceiptInfoForMSD(objPayResponse.TotalApprovedAmount, objPayResponse.ApprovalCode,
                                     strCardType, strCardEntry, objRequest.Transaction_Date, objRequest.Transaction_Time, Language_Indicator);
                                    objPayResponse.ReceiptDetails = GetReceiptDetailsInfoForMSD(objPayResponse.TotalApprovedAmount, objPayResponse.ApprovalCode,
                                      strCardType, strCardEntry, objRequest.Transaction_Date, objRequest.Transaction_Time, AESDK_CONFIG.DEVICELANGUAGE);
                                }
                            }
                            // The enriched object replaces the response text, and GetResponse
                            // below works from this version.
                            objHOSTResp.response = objClADSDKHandler.GetJsonRequestFromObject(objPayResponse, intClientNo);
                            #endregion

                            ClGaldeNoResponse objResponse = new ClGaldeNoResponse();
                            // GetResponse fills objResponse. Its download flags may start a
                            // background BIN upgrade, which runs after this method returns and
                            // does not delay the POS reply.
                            strResponse = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHOSTResp.response, string.Empty, string.Empty, objResponse);
                            // GetResponse fills objResponse from the enriched reply. Both "1" and
                            // "01" enable the download check.
                            if (objResponse.AutoDownloadFlag == "1" || objResponse.AutoDownloadFlag == "01")
                            {
                                ClAutoInstallManager autoIntsall = new ClAutoInstallManager();

                                // Only download type 9 or 09 starts the BIN upgrade. Other
                                // download types are not acted on here.
                                if (objResponse.DownloadType == "9" || objResponse.DownloadType == "09")
                                {
                                    log.Info(THREAD_ID + "Bin Upgrade Trigger has found");
                                    // The handler field is replaced by a new ClADSDKHandler, so
                                    // later calls on this instance use the new one.
                                    objClADSDKHandler = new ClADSDKHandler();
                                    // The download date and time are saved before the upgrade
                                    // thread starts.
                                    objClADSDKHandler.SaveSCP(objResponse.DownloadDate, objResponse.DownloadTime);
                                    ThreadStart objBinUpgrade = new ThreadStart(() =>
                                    {
                                        CheckBinUpgrade();
                                    });
                                    Thread thBinUpgrade = new Thread(objBinUpgrade);
                                    // A background thread does not keep the process alive, so an
                                    // unfinished BIN upgrade stops when the application exits.
                                    thBinUpgrade.IsBackground = true;
                                    thBinUpgrade.Start();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This branch cannot be reached, because invalid requests returned earlier.
                    objValidationResult.IsValidRequest = false;
                    strResponse = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // This logs the line of the innermost frame where the exception happened. That
                // line number is only present when PDB files are deployed. Otherwise it is 0.
                int line = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                log.Info(THREAD_ID + "Exception BuildTransRequest0: " + line);
                log.Info(THREAD_ID + "Exception BuildTransRequest1: " + ex.StackTrace);
                log.Info(THREAD_ID + "Exception BuildTransRequest2: " + ex.Message);
                // Static state changed before the failure, such as signatureReceiptFlag,
                // CardEntryModeE355 or the sequence counters, is left as it is.
                strResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "ADSDK Internal Error");
            }

            // Reached with the reply from the host path, from the web-service path, or from the
            // outer catch.
            return strResponse;
        }
    }
}
