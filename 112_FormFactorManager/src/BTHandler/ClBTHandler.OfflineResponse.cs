/*
 * Takes a card transaction that cannot reach the host and either stores it locally for later
 * forwarding or declines it, then returns the POS response. OfflineTransValidation is the gate: it
 * checks card expiry, the offline amount limit, the stored offline count and the card's PAN
 * sequence and card type, and returns a ready decline when a check fails. BuildOfflineResponse
 * sets the offline fields and serializes the host request twice. For void and refund types it
 * matches the original ticket's stored amount, saves the record under a type tag, and builds an
 * approval that BuildEMVData fills for chip entry. Both methods read shared session and E355
 * static state, and the response method also writes to it.
 */
namespace FormFactorManager.BTHandler
{
    #region .NET References
    using System;
    using System.Text.RegularExpressions;
    using System.Linq;
    using System.Globalization;
    using log4net;
    #endregion
    using SelnoRo;
    using FormFactorManager;
    using ServiceManager.ResponseHandler;
    using ServiceManager.UtilityManager;
    using TransactionManager.MessageBuilder;
    using static TransactionManager.MessageBuilder.APITransDetails;
    using TransactionManager.TransactionHandler;
    
    /// <summary>
    /// Class definition.
    /// </summary>
    public partial class ClBTHandler
    {
        #region OfflineInitialization
        /// <summary>
        /// Returns the serialized POS response: an approval once the offline record is saved, a
        /// decline response, an internal-error response on any exception, or an empty string when a
        /// void or refund's original ticket is not found and allowTransNotFound is false. The host
        /// request object is changed in place (time, ticket number, reversal fields), so callers
        /// see those values afterwards. strOrigHostTransType is only used as the suffix appended to
        /// the saved payload for tagged CI records.
        /// </summary>
        public string BuildOfflineResponse(TransactionRequestToHost objTransactionRequestToHost, TransRequest objRequest, string strPOSRequest, string strDateTime,
        int intClientNo, string Encryption_Flag, string strCardType, string strOrigHostTransType, bool allowTransNotFound = true)
        {
            ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
            string strRetval = string.Empty;
            try
            {
                // A null ECOMMInfo is replaced with an all-empty instance so the card expiry read
                // in the refund branch below cannot throw on a null object.
                if (objRequest.ECOMMInfo == null)
                {
                    log.Info(THREAD_ID + "Initializing ECOMMInfo object from BuildOfflineResponse");
                    objRequest.ECOMMInfo = new ECOMMInfo();
                    objRequest.ECOMMInfo.MerchantIdentifier = string.Empty;
                    objRequest.ECOMMInfo.StoreId = string.Empty;
                    objRequest.ECOMMInfo.TerminalId = string.Empty;
                    objRequest.ECOMMInfo.CVV = string.Empty;
                    objRequest.ECOMMInfo.OneOrderToken = string.Empty;
                    objRequest.ECOMMInfo.OneTimeToken = string.Empty;
                    objRequest.ECOMMInfo.CardIdentifier = string.Empty;
                    objRequest.ECOMMInfo.CardExpiryDate = string.Empty;
                    objRequest.ECOMMInfo.DomainId = string.Empty;
                    objRequest.ECOMMInfo.TemplateId = string.Empty;
                    objRequest.ECOMMInfo.URLType = string.Empty;
                    objRequest.ECOMMInfo.SourcePostBackUrl = string.Empty;
                }
                
                // This second copy of the request is read only for its TransactionType in the CI
                // sale/refund branch. A bad JSON string throws here and ends in the internal-error
                // response.
                TransRequest objTransRequest = GlobalVar.Deserialize<TransRequest>(strPOSRequest);

                // The current local time replaces the request time. The approval's TransactionTime
                // and the receipt blocks reuse this value, so all of them agree with the stored
                // record.
                objTransactionRequestToHost.Transaction_Time = DateTime.Now.ToString("HHmmss");
                objTransactionRequestToHost.Communication_Type = "2";
                // Ticket number is "O", then the two-digit year, the day of month and the "mm"
                // custom format value of now, then the terminal ID and the sequence number from
                // its fourth character on. For example, sequence "000456" adds "456". A sequence
                // shorter than three characters throws and ends in the internal-error response.
                objTransactionRequestToHost.Offline_Ticket_Number = "O" + DateTime.Now.ToString("yy") + DateTime.Now.ToString("dd") + DateTime.Now.ToString("mm") + AESDK_CONFIG.TERMINAL_ID + objTransactionRequestToHost.Transaction_Sequence_Number.Substring(3);
                // Any null along this chain throws, which lands in the catch block and yields the
                // internal-error response.
                objTransactionRequestToHost.Form_Factor_Ticket_Count = objRequest.TicketProductData.Tickets.Ticket.ProductCount;
                // Reversal fields are blanked before serialization so the stored offline payload
                // carries none.
                objTransactionRequestToHost.REVERSAL_IDENTIFIER = string.Empty;
                objTransactionRequestToHost.REVERSAL_REASON = string.Empty;
                
                // Serialized after the offline fields above are set, so the payload includes the
                // new time, ticket number and cleared reversal values.
                string strOfflineRequest = objClADSDKHandler.GetJsonRequestFromObject(objTransactionRequestToHost, intClientNo);
                // Both host requests are wrapped with the same payload, AES key and time. The
                // first one's JSON is the main stored payload; the second one's JSON is logged and
                // passed as the extra payload argument, sometimes with a "_ReqType:" suffix.
                HostRequest objHostRequest = objClADSDKHandler.GetHostRequestWithPayload(strOfflineRequest, GlobalVar.strAESKEY, strDateTime,
                objTransactionRequestToHost.Form_Factor_ID, intClientNo);

                HostRequest objHostRequest_New = objClADSDKHandler.GetHostRequestWithPayload(strOfflineRequest, GlobalVar.strAESKEY, strDateTime,
                objTransactionRequestToHost.Form_Factor_ID, intClientNo);

                string strofflineHostRequest = objClADSDKHandler.GetJsonRequestFromObject(objHostRequest, intClientNo);
                string strofflineHostRequest_New_128 = objClADSDKHandler.GetJsonRequestFromObject(objHostRequest_New, intClientNo);
                log.Info(THREAD_ID + "Offline Request ==>" + strofflineHostRequest_New_128);

                // A total that parses to zero is declined before anything is saved. A total that
                // is not numeric throws and becomes the internal-error response.
                if (double.Parse(objTransactionRequestToHost.Total_Requested_Amount) == 0)
                {
                    log.Info(THREAD_ID + "Zero Amount Transaction Found in Offline Mode");
                    // The thread ID is turned into an int by removing " - " and trimming. Any text
                    // left that is not numeric throws inside this call.
                    return BuildOfflineDeclinedTransResponse(objTransactionRequestToHost, "40056", "OL-$0.00 TRANSACTION NOT ALLOWED", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                }

                // Types "5" and "2" are the ones the logs call void and refund. They must point to
                // an earlier offline ticket, whose stored amount gates the save.
                if (objRequest.TransactionType == "5" || objRequest.TransactionType == "2")
                {
                    log.Info(THREAD_ID + "Offline Request OrigGaldeNoTicketNum==>" + objRequest.OrigGaldeNoTicketNum);
                    // The result is read as one of three outcomes: the text "TRANS NOT FOUND", an
                    // amount string to compare, or empty.
                    string strOfflinePreviousTransDetails = objLanteZaMPOSSaFManager.ValidateForOflineTicketNo(objRequest.OrigGaldeNoTicketNum);
                    // An empty or null lookup becomes "00". It then parses to 0, so only a
                    // Transaction_Amount of zero counts as a match below.
                    strOfflinePreviousTransDetails = (string.IsNullOrEmpty(strOfflinePreviousTransDetails) ? "00" : strOfflinePreviousTransDetails);

                    log.Info(THREAD_ID + "Offline Request Transaction strAmount==>" + objTransactionRequestToHost.Transaction_Amount + "  " + strOfflinePreviousTransDetails);

                    // Dont change this IF statement. Currently ideal is ignore the Original Trans Number field and process the transaction passed in it. Here the boolean allowTransNotFound   is to prevent this.
                    if (strOfflinePreviousTransDetails == "TRANS NOT FOUND" & allowTransNotFound)
                    {
                        // With allowTransNotFound true, a missing original ticket still saves the
                        // void or refund without any amount check.
                        if (objRequest.TransactionType == "5")
                        {
                            log.Info(THREAD_ID + "TRANS NOT FOUND. Saving Offline Void Transaction.");
                            objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest, strDateTime, "OV", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128, "");
                        }
                        else
                        {
                            log.Info(THREAD_ID + "TRANS NOT FOUND. Saving Offline Refund Transaction.");
                            // Host type "102" is saved under the tagged CI refund record with the
                            // original host type appended. Other refunds go in as plain "OT"
                            // records.
                            if (objTransactionRequestToHost.Transaction_Type == "102")
                            {
                                log.Info(THREAD_ID + "Saving CI base Refund transaction as OTT/OOT Exch. Request");
                                // CardEntryModeE355 is a static on GlobalVar. Setting it here
                                // changes it for any later code that reads it, not only for this
                                // transaction.
                                GlobalVar.CardEntryModeE355 = "A";
                                objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                                strDateTime, "OTTR", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128 + "_ReqType:" + strOrigHostTransType, "");
                            }
                            else
                            {
                                objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                                strDateTime, "OT", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128, "");
                            }
                        }
                    }
                    else
                    {
                        // Dont change this IF statement. Currently ideal is to send response as "DECLINED - TRANS NOT FOUND (Offline)" to POS when the Original Trans Number Field is Invalid.
                        if (strOfflinePreviousTransDetails == "TRANS NOT FOUND" && !allowTransNotFound)
                        {
                            log.Info(THREAD_ID + "TRANS NOT FOUND. Returning Empty Response.");
                            // An empty string, not a decline message, is what tells the caller the
                            // original ticket was not found. Callers must treat empty as that
                            // case.
                            return string.Empty;
                        }
                        else if (double.Parse(objTransactionRequestToHost.Transaction_Amount) ==
                        double.Parse(strOfflinePreviousTransDetails))
                        {
                            // Only a matching amount lets a void or refund of a known ticket be
                            // saved.
                            if (objRequest.TransactionType == "5")
                            {
                                log.Info(THREAD_ID + "Amount Matched. Saving Offline Void Transaction.");
                                objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                                strDateTime, "OV", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128, "");
                            }
                            else
                            {
                                log.Info(THREAD_ID + "Amount Matched. Saving Offline Refund Transaction.");
                                // added for EMV related refund with CI transactions
                                if (objTransactionRequestToHost.Transaction_Type == "102" ||
                                (int.Parse(objTransactionRequestToHost.Transaction_Type) == int.Parse("2") && !string.IsNullOrEmpty(objTransactionRequestToHost.Original_GaldeNo_Ticket_Number)
                                && !string.IsNullOrEmpty(objTransactionRequestToHost.ONE_ORDER_TOKEN)))
                                {
                                    string strCardTypeAlpha = string.Empty;
                                    // Card type comes from the parameter first, then from the
                                    // request, upper-cased. If both are empty, the refund is
                                    // declined with 40001 before anything is saved.
                                    if (!string.IsNullOrEmpty(strCardType))
                                        strCardTypeAlpha = strCardType.ToUpper();
                                    else if (!string.IsNullOrEmpty(objRequest.CardType))
                                        strCardTypeAlpha = objRequest.CardType.ToUpper();
                                    else
                                    {
                                        log.Info(THREAD_ID + "Received Empty Card Type for CI based transaction.");
                                        return BuildOfflineDeclinedTransResponse(objTransactionRequestToHost,"40001", "Mandatory data not entered for Card Type (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                    }

                                    // Only the presence of an expiry date is checked here; its
                                    // format is not validated. An empty one declines with 40001.
                                    if (!string.IsNullOrEmpty(objRequest.ECOMMInfo.CardExpiryDate))
                                    {
                                        string strCardExpiryDate = objRequest.ECOMMInfo.CardExpiryDate.ToUpper();
                                    }
                                    else
                                    {
                                        log.Info(THREAD_ID + "Received Empty Card Expiry Date for CI based transaction.");
                                        return BuildOfflineDeclinedTransResponse(objTransactionRequestToHost,"40001", "Mandatory data not entered for Card Expiry Date (Offline)", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                    }

                                }

                                // The card checks above never route anything; routing depends only
                                // on "102". A type-2 refund with a token still falls through to
                                // the plain "OT" save.
                                if (objTransactionRequestToHost.Transaction_Type == "102")
                                {
                                    log.Info(THREAD_ID + "Saving CI base Refund transaction as OTT/OOT Exch. Request");
                                    GlobalVar.CardEntryModeE355 = "A";
                                    objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                                    strDateTime, "OTTR", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128 + "_ReqType:" + strOrigHostTransType, "");
                                }
                                else
                                {
                                    objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                                    strDateTime, "OT", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128, "");
                                }
                            }
                        }
                        else
                        {
                            // Here the thread ID is parsed after removing "-" only, unlike the " -
                            // " removal in other declines, then trimmed.
                            return BuildOfflineDeclinedTransResponse(objTransactionRequestToHost,"30008", "Amount Mismatch",int.Parse(THREAD_ID.Replace("-","").Trim()));
                        }
                    }
                }
                else
                {
                    log.Info(THREAD_ID + "Saving Offline Transaction.");
                    // Non-void, non-refund requests skip any original-ticket lookup. Only host
                    // type "102" is split further, by the POS transaction type.
                    if (objTransactionRequestToHost.Transaction_Type == "102")
                    {
                        // Both sides are compared as ints, so "1" and "01" both match the sale
                        // branch. A non-numeric type throws.
                        if (int.Parse(objTransRequest.TransactionType) == int.Parse("01"))
                        {
                            log.Info(THREAD_ID + "Saving CI base Sale transaction as OTT/OOT Exch. Request");
                            GlobalVar.CardEntryModeE355 = "A";
                            objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                            strDateTime, "OTTS", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128 + "_ReqType:" + strOrigHostTransType, "");
                        }
                        else if (int.Parse(objTransRequest.TransactionType) == int.Parse("02"))
                        {
                            log.Info(THREAD_ID + "Saving CI base Refund transaction as OTT/OOT Exch. Request");
                            GlobalVar.CardEntryModeE355 = "A";
                            objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                            strDateTime, "OTTR", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128 + "_ReqType:" + strOrigHostTransType, "");
                        }
                        else
                        {
                            log.Info(THREAD_ID + "Saving CI base Transaction as OTT/OOT Exch. Request");
                            // Other CI types leave CardEntryModeE355 untouched and save a plain
                            // record, unlike the sale and refund branches.
                            objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                            strDateTime, "OT", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128, "");
                        }

                    }
                    else
                    {
                        objLanteZaMPOSSaFManager.SaveOfflineRequest_AES(strofflineHostRequest,
                        strDateTime, "OT", GlobalVar.gintClientNo, GlobalVar.strAESKEY, "", strofflineHostRequest_New_128, "");
                    }
                }
                // Every path that reaches here has saved exactly one offline record; each decline
                // and the empty return leave earlier.
                log.Info(THREAD_ID + "Offline Request Saved Successful");

                // Send Aproval response to POS
                ClGaldeNoResponse objTransResp = new ClGaldeNoResponse();
                objTransResp.TerminalID = objTransactionRequestToHost.Form_Factor_ID;
                objTransResp.TransactionSequenceNumber = objTransactionRequestToHost.Transaction_Sequence_Number;
                // strBatchNum is a class member, not a parameter, so the batch reported is
                // whatever that field holds at this point.
                objTransResp.BatchNumber = strBatchNum;
                objTransResp.TransactionDate = objTransactionRequestToHost.Transaction_Date;
                objTransResp.TransactionTime = objTransactionRequestToHost.Transaction_Time;
                // The offline ticket number acts as the transaction identifier. It is also copied
                // to both ticket fields further down.
                objTransResp.TransactionIdentifier = objTransactionRequestToHost.Offline_Ticket_Number;
                objTransResp.KIType = string.Empty;
                // Type "123" passes through the approval code already on the host request. Every
                // other type gets "OL" plus the sequence number, e.g. sequence "000456" gives
                // "OL000456".
                if (objTransactionRequestToHost.Transaction_Type == "123")
                    objTransResp.ApprovalCode =  objTransactionRequestToHost.ApprovalCode;
                else
                    objTransResp.ApprovalCode = "OL" + objTransactionRequestToHost.Transaction_Sequence_Number;
                // Check for HostRequest.CardType
                if (!string.IsNullOrEmpty(objTransactionRequestToHost.CARD_TYPE))
                {
                    log.Info(THREAD_ID + "Setting Card Type for Offline TransResponse from Host Request : " + objTransactionRequestToHost.CARD_TYPE);
                    objTransResp.CardType = objTransactionRequestToHost.CARD_TYPE;
                }
                else
                {
                    log.Info(THREAD_ID + "Setting Card Type for Offline TransResponse from Card Type : " + strCardType);
                    objTransResp.CardType = strCardType;
                }
                objTransResp.TotalApprovedAmount = objTransactionRequestToHost.Total_Requested_Amount;

                // E355 communication
                if (ClientSessionManager.Instance.TokenSessionInfo.ContainsKey("EntryMode"))
                {
                    log.Debug(THREAD_ID + " EntryMode : " + ClientSessionManager.Instance.TokenSessionInfo["EntryMode"]);
                    // Language Indicator processed to display fare offers and EMV specific languages
                    string strLanguageIndicator = string.Empty;
                    // Language order: the request, then the language kept from the earlier card
                    // BIN request, then the device config. It feeds only the additional receipt
                    // info; receipt details always use the device config language.
                    if (!string.IsNullOrEmpty(objRequest.LanguageIndicator))
                    {
                        log.Info(THREAD_ID + "Setting Language Indicator from TransRequest Offline: " + objRequest.LanguageIndicator);
                        strLanguageIndicator = objRequest.LanguageIndicator;
                    }
                    else if (!string.IsNullOrEmpty(strGCBLanguageIndicator))
                    {
                        log.Info(THREAD_ID + "Setting Language Indicator from GetCardBinRequest Offline: " + strGCBLanguageIndicator);
                        strLanguageIndicator = strGCBLanguageIndicator;
                    }
                    else
                    {
                        log.Info(THREAD_ID + "Setting Language Indicator from Config Offline: " + AESDK_CONFIG.DEVICELANGUAGE);
                        strLanguageIndicator = AESDK_CONFIG.DEVICELANGUAGE;
                    }
                    // Language indicator end
                    if (ClientSessionManager.Instance.TokenSessionInfo["EntryMode"] == "6" ||
                        ClientSessionManager.Instance.TokenSessionInfo["EntryMode"] == "17")
                    {
                        log.Info(THREAD_ID + "Building offline EMV data");
                        objTransResp.EmvFlag = "1";
                        // Passes the response's own date and time, so the "RespDate"/"RespTime"
                        // entries match the approval fields.
                        objTransResp.EmvData = BuildEMVData(objTransResp.TransactionDate, objTransResp.TransactionTime);
                        log.Info(THREAD_ID + "Building Offline Additional Receipt Info and ReceiptDetails for EMV");
                        objTransResp.AdditionalReceiptInfo = GetAdditionalReceiptInfoForEMV(
                                            objTransResp.TotalApprovedAmount,
                                            objTransResp.ApprovalCode,
                                            objTransResp.CardType,
                                            strCardEntry,
                                            objTransactionRequestToHost.Transaction_Date,
                                            objTransactionRequestToHost.Transaction_Time, strLanguageIndicator);

                        objTransResp.ReceiptDetails = GetReceiptDetailsInfoForEMV(
                                            objTransResp.TotalApprovedAmount,
                                            objTransResp.ApprovalCode,
                                            objTransResp.CardType,
                                            strCardEntry,
                                            objTransactionRequestToHost.Transaction_Date,
                                            objTransactionRequestToHost.Transaction_Time, AESDK_CONFIG.DEVICELANGUAGE);
                    }
                    else
                    {
                        objTransResp.EmvFlag = "0";
                        log.Info(THREAD_ID + "Building Offline Additional Receipt Info and ReceiptDetails for MSD");
                        objTransResp.AdditionalReceiptInfo = GetAdditionalReceiptInfoForMSD(
                                            objTransResp.TotalApprovedAmount,
                                            objTransResp.ApprovalCode,
                                            objTransResp.CardType,
                                            strCardEntry,
                                            objTransactionRequestToHost.Transaction_Date,
                                            objTransactionRequestToHost.Transaction_Time, strLanguageIndicator);
                        objTransResp.ReceiptDetails = GetReceiptDetailsInfoForMSD(
                                            objTransResp.TotalApprovedAmount,
                                            objTransResp.ApprovalCode,
                                            objTransResp.CardType,
                                            strCardEntry,
                                            objTransactionRequestToHost.Transaction_Date,
                                            objTransactionRequestToHost.Transaction_Time, AESDK_CONFIG.DEVICELANGUAGE);
                    }
                }
                // E355 communication end

                objTransResp.ResponseCode = "00000";
                // The approval always reports a zero balance and response code "00000", whatever
                // amount was approved.
                objTransResp.BalanceAmount = "0";
                objTransResp.AuthorizationResponseText = "APPROVAL";
                objTransResp.GaldeNoTransactionID = objTransactionRequestToHost.Offline_Ticket_Number;
                objTransResp.GaldenoTicketNumber = objTransactionRequestToHost.Offline_Ticket_Number;
                // Expiry and fallback come from static E355 state left by the last card read, not
                // from this request.
                objTransResp.CardExp = ClE355Communicator.EMVCardExpiryDate;
                // Convert.ToInt32 on a bool gives 1 or 0, so the indicator is "1" or "0".
                objTransResp.FallBackIndicator = Convert.ToInt32(ClE355Communicator.isFallback).ToString();
                // Voids ("5") never carry a card number, and neither does an empty token.
                // Otherwise the token is always masked one of two ways.
                if (objRequest.TransactionType != "5" && !string.IsNullOrEmpty(ClE355Communicator.CardToken))
                {
                    if (AESDK_CONFIG.HIDECARDBINRANGE)
                    {
                        // Keeps the last four characters and pads with 'X' to the token's length,
                        // e.g. a 16-character token ending "3456" becomes "XXXXXXXXXXXX3456". A
                        // token shorter than four characters throws here.
                        string last4 = ClE355Communicator.CardToken.Substring(ClE355Communicator.CardToken.Length - 4);
                        objTransResp.CardNumber = last4.PadLeft(ClE355Communicator.CardToken.Length, 'X');
                    }
                    else
                    {
                        // With the BIN range shown, masking is left to GlobalVar.Masking.
                        objTransResp.CardNumber = GlobalVar.Masking(ClE355Communicator.CardToken);
                    }
                }

                // The response is serialized with the same client number used for the host
                // request.
                strRetval = objClADSDKHandler.GetJsonRequestFromObject(objTransResp, intClientNo);
                log.Info(THREAD_ID + "Offline Approval response build for POS");
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception buildOfflineResponse: " + ex.Message);
                // The catch does not undo an offline record already saved before the exception.
                // The POS can then get an internal error for a transaction that was already
                // stored.
                return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001",
                "ADSDK Internal Error", null);
            }
            return strRetval;
        }
        #endregion

        #region buildEMVData
        /// <summary>
        /// Builds a single string of "Label~value" entries with no separator between entries, e.g.
        /// "MerchantID~" + merchant ID + "TerminalID~" + terminal ID + "ARC~" and so on. Values
        /// come from the session's EMV tag table, the config and the date and time passed in. A
        /// missing tag adds an empty value, since Concat treats null as empty. On an exception the
        /// text built so far is returned and the error is only logged.
        /// </summary>
        public string BuildEMVData(string strDate, string strTime)
        {
            string strEmvData = string.Empty;
            try
            {
                strEmvData = string.Concat(strEmvData, "MerchantID~", AESDK_CONFIG.MERCHANT_ID);
                // Each tag lookup resets strValue first, so a value from the previous tag is never
                // carried into the next label.
                string strKey = "9F1C";
                string strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                // The TerminalID entry is taken from config, not from the tag just looked up.
                strEmvData = string.Concat(strEmvData, "TerminalID~", AESDK_CONFIG.TERMINAL_ID);
                strKey = "8A";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                strEmvData = string.Concat(strEmvData, "ARC~", strValue);
                strKey = "4F";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                strEmvData = string.Concat(strEmvData, "AID~", strValue);
                strKey = "95";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                strEmvData = string.Concat(strEmvData, "TVR~", strValue);
                strKey = "9B";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                strEmvData = string.Concat(strEmvData, "TSI~", strValue);
                strKey = "9F10";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                strEmvData = string.Concat(strEmvData, "IAD~", strValue);
                strKey = "9F27";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                strEmvData = string.Concat(strEmvData, "CID~", strValue);
                strKey = "9F12";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                // The preferred name is hex-decoded only when decoding gives non-empty text.
                // Otherwise the raw hex string is kept.
                if (!string.IsNullOrEmpty(strValue))
                {
                    if (!string.IsNullOrEmpty(UtilsMethods.HexToString(strValue)))
                        strValue = UtilsMethods.HexToString(strValue);
                }
                strEmvData = string.Concat(strEmvData, "App Pref Name~", strValue);
                strKey = "50";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                if (!string.IsNullOrEmpty(strValue))
                {
                    if (!string.IsNullOrEmpty(UtilsMethods.HexToString(strValue)))
                        strValue = UtilsMethods.HexToString(strValue);
                }
                strEmvData = string.Concat(strEmvData, "App Label~", strValue);
                strKey = "5F20";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                // The cardholder name comes from tag 5F20 if present and non-empty. Otherwise tag
                // 9F0B is tried.
                if (string.IsNullOrEmpty(strValue))
                {
                    strKey = "9F0B";
                    strValue = string.Empty;
                    ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                }
                if (!string.IsNullOrEmpty(strValue))
                {
                    if (!string.IsNullOrEmpty(UtilsMethods.HexToString(strValue)))
                        strValue = Regex.Replace(UtilsMethods.HexToString(strValue), "[^0-9a-zA-Z]+", " ");
                }
                strEmvData = string.Concat(strEmvData, "CHName~", strValue);
                strKey = "5F28";
                strValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strKey, out strValue);
                // The country code tag is added exactly as stored, without hex decoding.
                strEmvData = string.Concat(strEmvData, "Issuer Cntry Code~", strValue);
                strEmvData = string.Concat(strEmvData, "RespDate~", strDate);
                strEmvData = string.Concat(strEmvData, "RespTime~", strTime);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception buildEMVData: " + ex.Message);
            }
            return strEmvData;
        }
        #endregion

        #region OfflineTransValidation

        /// <summary>
        /// Returns true when the offline transaction may go ahead. Otherwise it returns false with
        /// strOutPut holding the complete POS decline, or an internal-error response on an
        /// exception. transactioncount gets the stored offline count for this terminal, except on
        /// the IVR early return and on an expiry-parse decline, where it stays 0. Checks run in
        /// order: expiry, amount limit, count limit, then PAN sequence and card type. Voids and
        /// requests that name an original ticket or identifier skip all four.
        /// </summary>
        private bool OfflineTransValidation(TransactionRequestToHost objTransactionRequestToHost,
        TransRequest objRequest, string strPOSRequest, out string strOutPut, out int transactioncount, string strCardType)
        {
            bool returnvalue = true;
            strOutPut = string.Empty;
            transactioncount = 0;
            try
            {
                log.Debug(THREAD_ID + "objRequest.TransactionType : " + objTransactionRequestToHost.Transaction_Type);
                // The IVR sub-type returns true before any check or count query, so
                // transactioncount stays 0 for it.
                if (objTransactionRequestToHost.Sub_Trans_Type == HOST_SUB_TRANSACTION_TYPE.PLC_RECORD_IVR_TRANSACTION_TYPE)
                {
                    return true;
                }
                log.Debug(THREAD_ID + "OfflineTransValidation Expiry Date : " + ClE355Communicator.EMVCardExpiryDate);
                // If no date is parsed below, this default of 01/01/0001 stays in place. It is
                // before the current month, so the expiry check declines unless one of its
                // exemptions applies.
                DateTime dtExpirationDate = new DateTime();

                // Added this because the Object is always null from Offline VD. GC Transactions. Its parsing for SALE Alone, but throwing null refrence for others
                if (objRequest.ECOMMInfo == null)
                {
                    log.Info(THREAD_ID + "Initializing ECOMMInfo object from OfflineTransValidation");
                    // The empty instance lets the CardIdentifier and token reads below run without
                    // null checks.
                    objRequest.ECOMMInfo = new ECOMMInfo();
                    objRequest.ECOMMInfo.MerchantIdentifier = string.Empty;
                    objRequest.ECOMMInfo.StoreId = string.Empty;
                    objRequest.ECOMMInfo.TerminalId = string.Empty;
                    objRequest.ECOMMInfo.CVV = string.Empty;
                    objRequest.ECOMMInfo.OneOrderToken = string.Empty;
                    objRequest.ECOMMInfo.OneTimeToken = string.Empty;
                    objRequest.ECOMMInfo.CardIdentifier = string.Empty;
                    objRequest.ECOMMInfo.CardExpiryDate = string.Empty;
                    objRequest.ECOMMInfo.DomainId = string.Empty;
                    objRequest.ECOMMInfo.TemplateId = string.Empty;
                    objRequest.ECOMMInfo.URLType = string.Empty;
                    objRequest.ECOMMInfo.SourcePostBackUrl = string.Empty;
                }

                try
                {
                    // Token-based requests take the expiry from ECOMMInfo in MMyy form. A card
                    // identifier, or a type-02 refund with an original ticket and one-order token,
                    // counts as token-based. Other requests take it from the E355 reader.
                    if (!string.IsNullOrEmpty(objRequest.ECOMMInfo.CardIdentifier) ||
                    (int.Parse(G_strTransactionType) == int.Parse("02") && !string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) &&
                    !string.IsNullOrEmpty(objRequest.ECOMMInfo.OneOrderToken)))
                    {
                        // Validation for Exchange orders during OFFLINE processing
                        if (int.Parse(G_strTransactionType) == int.Parse("06") ||
                        (int.Parse(G_strTransactionType) == int.Parse("02") && (!string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) &&
                        !string.IsNullOrEmpty(objRequest.OrigTransactionIdentifier))))
                        {
                        }
                        else
                        {
                            // An "MMyy" parse gives the first day of that month. For example,
                            // "0625" becomes June 1, 2025. It is compared with the first day of the
                            // current month, so that card counts as valid through all of June 2025.
                            dtExpirationDate = DateTime.ParseExact(objRequest.ECOMMInfo.CardExpiryDate, "MMyy", CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // For reader cards, a value not in MMyy form throws and goes to the catch,
                        // which tries the reversed YYMM order instead.
                        dtExpirationDate = DateTime.ParseExact(ClE355Communicator.EMVCardExpiryDate, "MMyy", CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex)
                {
                    log.Info(THREAD_ID + "Error occurred while parsing date in OfflineTransValidation : " + ex.Message);
                    // The catch repeats the same routing test. A bad token-based expiry declines
                    // with 40001, except for exchange (06) or a refund with original ticket and
                    // identifier, which continue with the default date.
                    if (!string.IsNullOrEmpty(objRequest.ECOMMInfo.CardIdentifier) ||
                    (int.Parse(G_strTransactionType) == int.Parse("02") && !string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) &&
                    !string.IsNullOrEmpty(objRequest.ECOMMInfo.OneOrderToken)))
                    {
                        if (int.Parse(G_strTransactionType) == int.Parse("06") ||
                        (int.Parse(G_strTransactionType) == int.Parse("02") && (!string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) &&
                        !string.IsNullOrEmpty(objRequest.OrigTransactionIdentifier))))
                        {
                        }
                        else
                        {
                            // This decline parses the thread ID after removing " -", then trims.
                            strOutPut = BuildOfflineDeclinedTransResponse(objTransactionRequestToHost, "40001", "Invalid Data Input for CardExpiryDate (Offline)", int.Parse(THREAD_ID.Replace(" -", "").Trim()));
                            strOutPut = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strOutPut, "40001", "Invalid Data Input for CardExpiryDate (Offline)", null);
                            return false;
                        }
                    }
                    else
                    {
                        // Swaps the halves of a reader expiry, e.g. "2506" becomes "0625", June
                        // 2025. A value shorter than four characters throws from this catch and
                        // lands in the outer catch as an internal error.
                        if (!string.IsNullOrEmpty(ClE355Communicator.EMVCardExpiryDate))
                            dtExpirationDate = DateTime.ParseExact(ClE355Communicator.EMVCardExpiryDate.Substring(2) + ClE355Communicator.EMVCardExpiryDate.Substring(0, 2), "MMyy", CultureInfo.InvariantCulture);
                    }
                }
                // Ticks below a day are dropped from the difference, but both dates are month
                // starts, so any card expiring before the current month gives a negative value.
                DateTime dtCurrentDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

                TimeSpan ts = dtExpirationDate - dtCurrentDate;

                double daysDifference = ts.Days;

                SnFDbHandler objSnfDbHandler = new SnFDbHandler();
                // Counts the offline records already stored for this terminal. The count is
                // queried for every non-IVR request, even ones the checks below exempt.
                transactioncount = objSnfDbHandler.GetTotalOfflineCountByTID(AESDK_CONFIG.TERMINAL_ID, GlobalVar.gintClientNo);

                log.Debug(THREAD_ID + "OfflineTransValidation Expiry Date OK: ");
                if (daysDifference < 0 && objRequest.TransactionType != "5" && string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) && string.IsNullOrEmpty(objRequest.OrigTransactionIdentifier))
                {
                    strOutPut = BuildOfflineDeclinedTransResponse(objTransactionRequestToHost, "30015", "OL EXPIRED CARD", int.Parse(THREAD_ID.Replace("-", "").Trim()));
                    strOutPut = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strOutPut, "30015", "OL EXPIRED CARD", null);
                    return false;
                }
                else if (double.Parse(AESDK_CONFIG.OFFTXNAMOUNTLIMIT) < double.Parse(objTransactionRequestToHost.Transaction_Amount) && objRequest.TransactionType != "5" && string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) && string.IsNullOrEmpty(objRequest.OrigTransactionIdentifier))
                {
                    strOutPut = BuildOfflineDeclinedTransResponse(objTransactionRequestToHost, "30010", "Offline Amount Limit Exceeded", int.Parse(THREAD_ID.Replace("-", "").Trim()));
                    strOutPut = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strOutPut, "30010", "Offline Amount Limit Exceeded", null);
                    return false;
                }
                else
                {
                    // The count limit is also inclusive: with a limit of 50, a count of 50 passes
                    // and 51 declines.
                    if (int.Parse(AESDK_CONFIG.OFFTXNCOUNTLIMIT) < transactioncount && objRequest.TransactionType != "5" && string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) && string.IsNullOrEmpty(objRequest.OrigTransactionIdentifier))
                    {
                        strOutPut = BuildOfflineDeclinedTransResponse(objTransactionRequestToHost, "40011", "Offline Transaction Count Exceeded", int.Parse(THREAD_ID.Replace("-", "").Trim()));
                        strOutPut = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strOutPut, "40011", "Offline Transaction Count Exceeded", null);
                        return false;
                    }
                    log.Debug(THREAD_ID + "OfflineTransValidation  OFFTXNCOUNTLIMIT OK: ");
                }
                // The PAN sequence check runs only when tag 9F34 is in the session's EMV table,
                // under the same void and original-reference exemptions.
                if (ClientSessionManager.Instance.EMVtagInfo.ContainsKey("9F34") && objRequest.TransactionType != "5" && string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) && string.IsNullOrEmpty(objRequest.OrigTransactionIdentifier))
                {
                    string strPanSeqNo = ClientSessionManager.Instance.EMVtagInfo["9F34"];
                    log.Debug(THREAD_ID + "OfflineTransValidation  " + strPanSeqNo);
                    // Only the first two characters are compared. A tag value shorter than two
                    // characters throws and becomes the internal-error response.
                    strPanSeqNo = strPanSeqNo.Substring(0, 2);
                    //Added this check to get CardType if CardType is empty.for Completion transaction. It will fix invalid card scenario for completion
                    if (string.IsNullOrEmpty(objTransactionRequestToHost.CARD_TYPE))
                    {
                        // Writing the caller's card type back onto the host request changes the
                        // object the caller holds, so later response building sees it.
                        objTransactionRequestToHost.CARD_TYPE = strCardType;
                        log.Info(THREAD_ID + "Setting card type for Offline validation : " + objTransactionRequestToHost.CARD_TYPE);
                    }
                    // Sequence "02" or "42" is declined. So is a card type whose text from the
                    // third character on is exactly "D", e.g. a three-character type ending in
                    // "D". A card type shorter than two characters, or still null, throws here.
                    if ((strPanSeqNo == "02" || strPanSeqNo == "42") || objTransactionRequestToHost.CARD_TYPE.Substring(2) == "D")
                    {
                        strOutPut = BuildOfflineDeclinedTransResponse(objTransactionRequestToHost, "30013", "OL INVALID CARD", int.Parse(THREAD_ID.Replace("-", "").Trim()));
                        strOutPut = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strOutPut, "30013", "OL INVALID CARD", null);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception fails validation with a generic 40001 internal-error
                // response, never a specific decline.
                log.Error(THREAD_ID + "Exception OfflineTransValidation: " + ex.Message);
                strOutPut = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001",
                "ADSDK Internal Error", null);
                return false;
            }
            // Reached only when every applicable check passed, so this is always true.
            return returnvalue;
        }
        #endregion
    }
}
