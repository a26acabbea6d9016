/*
 * Converts a device's transaction reply into the TransResponse returned to the caller, and can
 * also produce scripted replies for training mode. BuildResponse deserializes a successful JSON
 * reply and then updates each TransDetailData in place. For each detail it builds the EMV strings
 * and both receipt line lists through the helpers below, masks and trims fields, moves fields
 * according to the spec version, and replaces decline text with configured custom messages.
 * GetReceiptDetails supplies the receipt lines, using GetCardType for card labels. Those helpers
 * read ReceiptInfo, so ReceiptInfo is cleared only after they run. Helper failures are logged and
 * produce empty or partial results instead of propagating.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Collections.Generic;
using UtilityManager;
using static UtilityManager.JsonHelper;
using System.Linq;

namespace IApiInterface.Response
{

    /// <summary>
    /// Response to a transaction request, serialized with TransResponse as its XML root element.
    /// POSID, APPID and CCTID are inherited members, and the code below fills them from the
    /// identity or the request.
    /// </summary>
    [XmlRootAttribute("TransResponse")]
    public class TransResponse : ResponseBase
    {
        /// <summary>
        /// The dotted strings are the JSON key names Newtonsoft uses when reading the reply. The C#
        /// property names never appear in the JSON.
        /// </summary>
        [JsonProperty("4.13")]
        public string BatchNumber { get; set; }

        [JsonProperty("4.29")]
        public string GaldeNoTicketNum { get; set; }

        /// <summary>
        /// Holds the per-transaction detail list that BuildResponse processes one entry at a time.
        /// In XML it is written under the element name TransDetailsData.
        /// </summary>
        [JsonProperty("302.3")]
        [XmlElement(ElementName = "TransDetailsData")]
        public TransDetailsData TransDetailsData { get; set; }

        /// <summary>
        /// Tagged with spec version 6.113 through AdsdkSpec. BuildResponse reads JSON through an
        /// AdsdkSpecVersionPropertyResolver constructed with the caller's spec version.
        /// </summary>
        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("5.4")]
        public string ClerkID { get; set; }

        /// <summary>
        /// Tagged with spec version 6.124 through AdsdkSpec, like ClerkID, and read through the
        /// same version-aware resolver.
        /// </summary>
        [AdsdkSpec(Version = "6.124")]
        [JsonProperty("71.11")]
        public string SessionId { get; set; }

        /// <summary>
        /// Key/value tags typed from the Request namespace. Training mode fills this with two empty
        /// pairs.
        /// </summary>
        [JsonProperty("300.94")]
        [XmlElement(ElementName = "AdditionalTags")]
        public Request.AdditionalTags1 AdditionalTags { get; set; }

        /// <summary>
        /// Builds the response for one device reply. A return code of "1" means strResponse is JSON
        /// to deserialize and enrich. Any other code means strResponse is plain text, returned as
        /// the text of a single detail. objIdenitity supplies the spec version used for
        /// deserialization and for the version gates, plus the identifiers on the failure path. Any
        /// exception on either path, such as malformed JSON, is logged and answered with a generic
        /// TransResponse carrying code 40005.
        /// </summary>
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                // Only the exact string "1" selects the success path. Values such as "01", " 1" or
                // null take the else branch and are treated as a decline.
                if (strReturnCode == "1")
                {
                    // Null JSON values leave properties at their defaults, and unknown keys are
                    // skipped, so a reply with extra or absent members still deserializes. The
                    // resolver is constructed with the caller's spec version.
                    var jsonSerializerSettings = new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                        ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion, true)
                    };
                    // The reply is wrapped: the TransResponse sits inside a TransJsonResponse. The
                    // inner object is the one that gets returned.
                    TransJsonResponse objTransResponse = JsonConvert.DeserializeObject<TransJsonResponse>(strResponse, jsonSerializerSettings);

                    // This assumes the reply contains TransDetailsData with a list. If either is
                    // absent, this dereference throws and the catch returns the 40005 response.
                    List<TransDetailData> objLstDetailData = objTransResponse.TransResponse.TransDetailsData.TransDetailData;

                    // Each detail is modified in place. The list is the same object the response
                    // holds, so the changes below become part of the returned result.
                    foreach (TransDetailData detailData in objLstDetailData)
                    {
                        // These values are logged before any rewrite below, so the log shows the
                        // device's original code, text and approved amount.
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ 3. RESPONSECODE   : " + detailData.ResponseCode);
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ 4. RESPONSETEXT   : " + detailData.ResponseText);
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ 5. APPROVEDAMOUNT : " + detailData.TotalApprovedAmount);

                        // Both EMV strings come from ReceiptInfo. They are empty strings when the
                        // reply had no ReceiptInfo.
                        detailData.EMVData = BuildEmvData(detailData.ReceiptInfo);
                        detailData.EMVDataInTLVFormat = BuildEmvDataInTLVFormat(detailData.ReceiptInfo);
                        // AdditionalReceiptInfo uses the "00" label set, while ReceiptDetails uses
                        // the detail's own language indicator. Both read ReceiptInfo, so they must
                        // run before ReceiptInfo is cleared at the end of this loop body.
                        detailData.AdditionalReceiptInfo = BuildAdditionalReceiptInfo(detailData);
                        detailData.ReceiptDetails = BuildReceiptDetailsInfo(detailData);

                        // With HIDECARDBINRANGE on, every character except the last four becomes X
                        // and the length is kept. For example, "1234567890123456" becomes
                        // "XXXXXXXXXXXX3456". A card number shorter than four characters makes
                        // Substring throw, which leads to the 40005 response.
                        if (!string.IsNullOrEmpty(detailData?.CardNumber) && AesdkConfig.HIDECARDBINRANGE)
                        {
                            string getLast4 = detailData.CardNumber.Substring(detailData.CardNumber.Length - 4);
                            detailData.CardNumber = getLast4.PadLeft(detailData.CardNumber.Length, 'X');
                        }

                        // Names longer than 30 characters are cut to their first 30. Null names
                        // and names of 30 characters or fewer are left unchanged.
                        if (detailData.CustomerName?.Length > 30)
                            detailData.CustomerName = detailData.CustomerName.Substring(0, 30);

                        // Spec versions are compared by the integer values stored for them in
                        // HtAdsdkSpecVersion, not as version strings. Only versions ranked above
                        // 6.129 get ReferenceNumber copied into EchoReferenceNumber. An empty or
                        // null reference leaves EchoReferenceNumber as it was.
                        if (Int32.Parse(AesdkConstant.HtAdsdkSpecVersion[objIdenitity.AdsdkSpecVersion].ToString()) > Int32.Parse(AesdkConstant.HtAdsdkSpecVersion["6.129"].ToString()))
                        {
                            if (!string.IsNullOrEmpty(detailData.ReferenceNumber))
                            {
                                detailData.EchoReferenceNumber = detailData.ReferenceNumber;
                            }
                        }

                        // Versions ranked below 6.124 expect the text in TransactionResponseText,
                        // so the text is moved there and ResponseText is nulled. Version 6.124 and
                        // later keep ResponseText. For these older versions, the decline lookup
                        // below is therefore called with a null ResponseText.
                        if (Int32.Parse(AesdkConstant.HtAdsdkSpecVersion[objIdenitity.AdsdkSpecVersion].ToString()) < Int32.Parse(AesdkConstant.HtAdsdkSpecVersion["6.124"].ToString()))
                        {
                            detailData.TransactionResponseText = detailData.ResponseText;
                            detailData.ResponseText = null;
                        }

                        // Any code other than "00000" is handled as a decline. Its code may be
                        // remapped to 20001, and its text may be replaced by a configured custom
                        // message.
                        if (detailData.ResponseCode != "00000")
                        {
                            // If the processor response code contains CALFORAUTH, or the referral
                            // number contains 728PC, the code becomes 20001. Both checks compare
                            // upper-cased values, and the change happens before the custom message
                            // lookup.
                            if (!string.IsNullOrEmpty(detailData.ProcessorResponseCode) && detailData.ProcessorResponseCode.ToUpper().Contains("CALFORAUTH") || (!string.IsNullOrEmpty(detailData.ReferralNUM) && detailData.ReferralNUM.ToUpper().Contains("728PC")))
                            {
                                detailData.ResponseCode = "20001";
                            }

                            // FindResponseMessage reports a match through isExist. The returned
                            // object is read only when isExist is true.
                            bool isExist = false;
                            ResponseParam objRespData = new ResponseParam();
                            // The first lookup is keyed by the detail's card type. Only if it
                            // finds nothing does the else branch retry with the generic "ALL" key,
                            // so a card-type-specific message wins over the generic one.
                            objRespData = AesdkVariable.AesdkResponseMessage.FindResponseMessage(detailData.CardType, "AESDK", detailData.ResponseText, ref isExist);
                            if (isExist)
                            {
                                // A configured code of "00000" means keep the current response
                                // code and replace only the text. Any other configured code
                                // replaces the response code as well.
                                if (objRespData.ResponseCode != "00000")
                                    detailData.ResponseCode = objRespData.ResponseCode;

                                detailData.ResponseText = objRespData.CustomResponseText;
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Found custom response" + detailData.ResponseText);
                            }
                            else
                            {
                                // isExist is false on entry here because the first lookup found no
                                // match. This call sets it again to report whether the generic
                                // "ALL" entry matched.
                                objRespData = AesdkVariable.AesdkResponseMessage.FindResponseMessage("ALL", "AESDK", detailData.ResponseText, ref isExist);
                                if (isExist)
                                {
                                    if (objRespData.ResponseCode != "00000")
                                        detailData.ResponseCode = objRespData.ResponseCode;

                                    detailData.ResponseText = objRespData.CustomResponseText;
                                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Found custom response" + detailData.ResponseText);
                                }
                            }

                            // Logged for every non-00000 code, whether or not a custom message was
                            // found.
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ TRANSACTION DECLINED ~~");
                        }

                        // Cleared after the EMV strings and both receipt lists have been built
                        // from it. The response therefore carries those derived forms rather than
                        // the raw ReceiptInfo.
                        detailData.ReceiptInfo = null;
                    }

                    objTransResponse.TransResponse.TransDetailsData.TransDetailData = objLstDetailData;
                    // Returns the inner TransResponse, not the TransJsonResponse wrapper it was
                    // read from.
                    return objTransResponse.TransResponse;
                }
                else
                {
                    // Failure path: no JSON is parsed. A single detail carries strReturnCode as
                    // its response code and strResponse as its text. The identifiers are copied
                    // from objIdenitity when it is not null.
                    TransResponse objResponseDetail = new TransResponse
                    {
                        POSID = objIdenitity?.POSID,
                        APPID = objIdenitity?.APPID,
                        CCTID = objIdenitity?.CCTID,
                        TransDetailsData = new TransDetailsData()
                        {
                            TransDetailData = new List<TransDetailData>()
                            {
                                new TransDetailData()
                                {
                                    ResponseCode = strReturnCode,
                                    ResponseText = strResponse
                                }
                            }
                        }
                    };

                    // Same pre-6.124 rule as the success path: the text moves to
                    // TransactionResponseText and ResponseText is nulled. objIdenitity is
                    // dereferenced here without a null check, so a null identity reaches the catch
                    // and yields the 40005 response.
                    if (Int32.Parse(AesdkConstant.HtAdsdkSpecVersion[objIdenitity.AdsdkSpecVersion].ToString()) < Int32.Parse(AesdkConstant.HtAdsdkSpecVersion["6.124"].ToString()))
                    {
                        objResponseDetail.TransDetailsData.TransDetailData[0].TransactionResponseText = strResponse;
                        objResponseDetail.TransDetailsData.TransDetailData[0].ResponseText = null;
                    }

                    // Logs the raw code and text as received, even when the text was moved out of
                    // ResponseText above.
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ 3. RESPONSECODE   : " + strReturnCode);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ 4. RESPONSETEXT   : " + strResponse);
                    // Every non-"1" return code is logged as declined, whatever its value.
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "~~ TRANSACTION DECLINED ~~");
                    return objResponseDetail;
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building TransResponse: " + ex.Message.ToString());
                // The generic response always uses code 40005 and the text Invalid PED Response,
                // whichever step failed. No partially processed detail is returned.
                return ApiHelper.BuildGenericResponseObject("TransResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Fills the existing AdditionalReceiptInfo's lines using the "00" label set and returns
        /// that same object. It does not create the object. If the reply had no
        /// AdditionalReceiptInfo, setting Line throws, the error is logged, and null is returned
        /// and stored back on the detail.
        /// </summary>
        public AdditionalReceiptInfo BuildAdditionalReceiptInfo(TransDetailData detailData)
        {
            try
            {
                detailData.AdditionalReceiptInfo.Line = GetReceiptDetails(detailData, "00");
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildAdditionalReceiptInfo: " + ex.Message.ToString());
            }
            return detailData.AdditionalReceiptInfo;
        }

        /// <summary>
        /// Maps a three-letter card type code to the label printed on receipts. For example, "VIC"
        /// gives "VISA CREDIT" and "NVD" gives "DISCOVER DEBIT". Any unlisted code is returned
        /// unchanged, so "ZZZ" prints as "ZZZ".
        /// </summary>
        public string GetCardType(string cardType)
        {
            string strCardType = string.Empty;
            try
            {
                // Matching is exact and case-sensitive, so "vic" falls through to the default and
                // is returned as typed.
                switch (cardType)
                {
                    case "AXC":
                        strCardType = "AMEX";
                        break;
                    case "CBC":
                        strCardType = "CO-BRANDED CREDIT";
                        break;
                    case "DCC":
                        strCardType = "DINERS CLUB CREDIT";
                        break;
                    case "JBC":
                        strCardType = "JCB";
                        break;
                    case "MCC":
                        strCardType = "MASTER CREDIT";
                        break;
                    case "MCD":
                        strCardType = "MASTER DEBIT";
                        break;
                    case "NVC":
                        strCardType = "DISCOVER CREDIT";
                        break;
                    case "NVD":
                        strCardType = "DISCOVER DEBIT";
                        break;
                    case "SCC":
                        strCardType = "STORE CREDIT";
                        break;
                    case "VIC":
                        strCardType = "VISA CREDIT";
                        break;
                    case "VID":
                        strCardType = "VISA DEBIT";
                        break;
                    case "IND":
                        strCardType = "INTERAC";
                        break;
                    case "GCC":
                        strCardType = "GIFT";
                        break;
                    case "PLC":
                        strCardType = "PRIVATE LABEL CREDIT";
                        break;
                    case "CUC":
                        strCardType = "CUP CREDIT";
                        break;
                    case "CUD":
                        strCardType = "CUP DEBIT";
                        break;
                    case "DBD":
                        strCardType = "DEBIT";
                        break;
                    case "CRC":
                        strCardType = "CO-BRANDED GIFT";
                        break;
                    case "PRC":
                        strCardType = "PRIVATE LABEL GIFT";
                        break;
                    case "GCP":
                        strCardType = "GIFT CARD PRE-PAID";
                        break;
                    case "XXC":
                        strCardType = "INVALID CARD";
                        break;
                    case "ALC":
                        strCardType = "ALIPAY";
                        break;
                    // The default passes the original code through, so an unrecognized type still
                    // appears on the receipt.
                    default:
                        strCardType = cardType;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in GetCardType: " + ex.Message.ToString());
            }
            return strCardType;
        }
        /// <summary>
        /// Joins AID, TVR, TSI and ARC from ReceiptInfo into one string, with percent-encoded
        /// separators between each name and value and between pairs. For example, AID "A1", TVR
        /// "T1", TSI "S1" and ARC "R1" give "AID%7EA1%1ETVR%7ET1%1ETSI%7ES1%1EARC%7ER1".
        /// </summary>
        public string BuildEmvDataInTLVFormat(ReceiptInfo receiptInfo)
        {
            // Starts as an empty string, so a null receiptInfo or a failure returns "" rather than
            // null. Null fields concatenate as empty values.
            string strEmvDataInTLVFormat = string.Empty;
            try
            {
                if (receiptInfo != null)
                {
                    strEmvDataInTLVFormat += "AID%7E" + receiptInfo.AID + "%1ETVR%7E" + receiptInfo.TVR + "%1ETSI%7E" + receiptInfo.TSI + "%1EARC%7E" + receiptInfo.ARC;
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildEmvDataInTLVFormat: " + ex.Message.ToString());
            }
            return strEmvDataInTLVFormat;
        }

        /// <summary>
        /// Builds a ten-field string in which each field is "[FS]" followed by the name, a tilde
        /// and the value. The order is fixed: MerchantID, TerminalID, ARC, AID, TVR, TSI, App Pref
        /// Name, App Label, RespDate, RespTime. The result starts with "[FS]" and has no trailing
        /// separator.
        /// </summary>
        public string BuildEmvData(ReceiptInfo receiptInfo)
        {
            // Starts empty, so a null receiptInfo yields "" instead of a partial string. Null
            // field values concatenate as nothing after their tilde.
            string strEmvData = string.Empty;
            try
            {
                if (receiptInfo != null)
                {
                    strEmvData = "[FS]MerchantID~" + receiptInfo.MerchantID +
                                            "[FS]TerminalID~" + receiptInfo.TerminalID +
                                            "[FS]ARC~" + receiptInfo.ARC +
                                            "[FS]AID~" + receiptInfo.AID +
                                            "[FS]TVR~" + receiptInfo.TVR +
                                            "[FS]TSI~" + receiptInfo.TSI +
                                            "[FS]App Pref Name~" + receiptInfo.AppPrefName +
                                            "[FS]App Label~" + receiptInfo.AppLabel +
                                            "[FS]RespDate~" + receiptInfo.RespDate +
                                            "[FS]RespTime~" + receiptInfo.RespTime;
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildEmvData: " + ex.Message.ToString());
            }
            return strEmvData;
        }

        /// <summary>
        /// Wraps one set of receipt lines, built in the detail's own language, into a
        /// ReceiptDetails holding a single ReceiptData. The ReceiptDetails is returned even if
        /// building the lines fails. In that case its ReceiptData stays unset and the error is
        /// logged.
        /// </summary>
        public ReceiptDetails BuildReceiptDetailsInfo(TransDetailData detailData)
        {
            ReceiptDetails objreceiptDetails = new ReceiptDetails();
            try
            {
                // The detail's indicator selects the label language. A null or unsupported
                // indicator leaves the English labels in GetReceiptDetails in place.
                string strLanguageIndicator = detailData.LanguageIndicator;
                List<ReceiptData> lstreceiptData = new List<ReceiptData>();

                ReceiptData objReceiptData = new ReceiptData();
                // ReceiptInfo1 is the container for the lines here. It is a different type from
                // the ReceiptInfo that holds the reply's raw receipt fields.
                objReceiptData.ReceiptInfo = new ReceiptInfo1();
                objReceiptData.ReceiptInfo.Line = GetReceiptDetails(detailData, strLanguageIndicator);
                lstreceiptData.Add(objReceiptData);

                objreceiptDetails.ReceiptData = lstreceiptData;
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildReceiptDetailsInfo: " + ex.Message.ToString());
            }
            return objreceiptDetails;
        }

        /// <summary>
        /// Produces receipt text lines for one detail. The labels default to English and are
        /// replaced as a set by a configured language entry. The first lines hold the amount and a
        /// card line with label, digits and entry mode, followed by whichever approval or EMV
        /// fields are present. There are three layouts: full EMV when ReceiptInfo exists and
        /// EMVFlag is "1", a short layout when an entry mode is known, and a single empty line
        /// otherwise.
        /// </summary>
        public List<string> GetReceiptDetails(TransDetailData detailData, string languageIndicator)
        {
            // Created before the try, so lines added before an exception are still returned.
            List<string> strReceiptDetails = new List<string>();
            try
            {
                string strCardNumber = string.Empty;
                string strCardType = string.Empty;
                string strAmount = string.Empty;
                string strCurrencyFormat = string.Empty;

                // English defaults, used when the detail has no language indicator or no matching
                // language entry is configured.
                string strlblAmount = "AMOUNT:";
                string strlblCardNumber = "CARD:";
                string strlblNetworkLabel = "Network Label:";
                string strlblApprovalCode = "APPROVAL CODE:";


                string strlblGaldeNoAID = "AID:";
                string strlblGaldeNoTVR = "TVR:";
                string strlblGaldeNoIAD = "IAD:";
                string strlblGaldeNoTSI = "TSI:";
                string strlblGaldeNoARC = "ARC:";
                string strlblGaldeNoCryptogram = "APPLICATION CRYPTOGRAM:";
                string strlblGaldeNoAppPrefName = "APPLICATION PREFERRED NAME:";
                string strlblGaldeNoAppLabel = "APPLICATION LABEL:";
                string strlblVerifiedByPIn = "Verified By Pin";

                // The gate checks the detail's own indicator, but the entry is chosen by the
                // languageIndicator argument. As a result, the "00" set passed for additional
                // receipt lines is applied only when the detail itself has a non-null indicator.
                if (detailData.LanguageIndicator != null)
                {
                    ReceiptInfoDataForLanguages objReceiptInfoLanguageData = null;
                    // Only "00", "04" and "05" are looked up. Each finds the first configured
                    // language entry with that same indicator, and Find returns null when none
                    // exists.
                    if (languageIndicator == "00")
                    {
                        objReceiptInfoLanguageData = AesdkMethod.ObjReceiptLanguage.Languages.Find(x => x.LanguageIndicator == "00");
                    }
                    else if (languageIndicator == "04")
                    {
                        objReceiptInfoLanguageData = AesdkMethod.ObjReceiptLanguage.Languages.Find(x => x.LanguageIndicator == "04");
                    }
                    else if (languageIndicator == "05")
                    {
                        objReceiptInfoLanguageData = AesdkMethod.ObjReceiptLanguage.Languages.Find(x => x.LanguageIndicator == "05");
                    }

                    // All thirteen labels are replaced together from the entry. A label the entry
                    // leaves null concatenates as nothing in the lines below.
                    if (objReceiptInfoLanguageData != null)
                    {
                        strlblAmount = objReceiptInfoLanguageData.LblAmount;
                        strlblCardNumber = objReceiptInfoLanguageData.LblCard;
                        strlblNetworkLabel = objReceiptInfoLanguageData.LblNetworkLabel;
                        strlblApprovalCode = objReceiptInfoLanguageData.LblApprovalCode;
                        strlblGaldeNoAID = objReceiptInfoLanguageData.LblAID;
                        strlblGaldeNoTVR = objReceiptInfoLanguageData.LblTVR;
                        strlblGaldeNoIAD = objReceiptInfoLanguageData.LblIAD;
                        strlblGaldeNoTSI = objReceiptInfoLanguageData.LblTSI;
                        strlblGaldeNoARC = objReceiptInfoLanguageData.LblARC;
                        strlblGaldeNoCryptogram = objReceiptInfoLanguageData.LblCryptogram;
                        strlblGaldeNoAppPrefName = objReceiptInfoLanguageData.LblAppPrefName;
                        strlblGaldeNoAppLabel = objReceiptInfoLanguageData.LblAppLabel;
                        strlblVerifiedByPIn = objReceiptInfoLanguageData.LblVerifiedByPIn;
                    }
                }

                // Only some digits are printed. A 16-character number keeps its second half, so
                // "1234567890123456" gives "90123456". Any other length keeps the last eight
                // characters. A number shorter than eight characters makes Substring throw, and
                // the method returns an empty list.
                if (detailData.CardNumber != null && !string.IsNullOrEmpty(detailData.CardNumber))
                {
                    strCardNumber = LoggerHelper.MaskTokenData(detailData.CardNumber, "CardNumber");

                    if (detailData.CardNumber.Length == 16)
                        strCardNumber = detailData.CardNumber.Substring(detailData.CardNumber.Length / 2, detailData.CardNumber.Length / 2);
                    else if (detailData.CardNumber.Length < 16)
                        strCardNumber = detailData.CardNumber.Substring(detailData.CardNumber.Length - 8);
                    else if (detailData.CardNumber.Length > 16)
                        strCardNumber = detailData.CardNumber.Substring(detailData.CardNumber.Length - 8);
                }

                // When DCCOffered is "1", the receipt shows the foreign currency code and foreign
                // amount. Otherwise it shows "USD $" with TotalApprovedAmount, so "12.50" prints
                // "AMOUNT:USD $12.50" with the English label.
                if (detailData.DCCDetails != null && detailData.DCCDetails.DCCOffered != null && detailData.DCCDetails.DCCOffered == "1")
                {
                    strCurrencyFormat = detailData.DCCDetails.DCCAlphaCurrencyCode;
                    strAmount = detailData.DCCDetails.DCCFgnAmount;
                }
                else
                {
                    strCurrencyFormat = "USD $";
                    strAmount = detailData.TotalApprovedAmount;
                }

                // A null card type is replaced with an empty string on the detail itself, and the
                // printed card label stays empty.
                if (detailData.CardType != null)
                    strCardType = GetCardType(detailData.CardType);
                else
                    detailData.CardType = string.Empty;

                // The EMV layout needs both a ReceiptInfo and EMVFlag "1". Its fields are then
                // read without null-conditional access, because ReceiptInfo was checked here.
                if (detailData.ReceiptInfo != null && detailData.EMVFlag == "1")
                {
                    // An empty amount prints the label followed by "0.00" with no currency prefix,
                    // for example "AMOUNT:0.00".
                    if (!string.IsNullOrEmpty(strAmount))
                        strReceiptDetails.Add(strlblAmount + strCurrencyFormat + strAmount);
                    else
                        strReceiptDetails.Add(strlblAmount + "0.00");

                    string strEntryMode = "EMV";

                    // Any entry mode other than "I", including null, is printed as contactless
                    // EMV.
                    if (detailData.CardEntryMode != "I")
                        strEntryMode = "CTLS EMV";

                    // The card line is label, card label, space, digits, space, entry mode. For
                    // example: "CARD:VISA CREDIT 90123456 EMV".
                    strReceiptDetails.Add(strlblCardNumber + strCardType + " " + strCardNumber + " " + strEntryMode);

                    // Each optional line is added only when its value is non-empty. The order of
                    // these checks is the order of the lines on the receipt.
                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.NetWorkLabel))
                        strReceiptDetails.Add(strlblNetworkLabel + detailData.ReceiptInfo.NetWorkLabel);

                    if (!string.IsNullOrEmpty(detailData.ApprovalCode))
                        strReceiptDetails.Add(strlblApprovalCode + detailData.ApprovalCode);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.AID))
                        strReceiptDetails.Add(strlblGaldeNoAID + detailData.ReceiptInfo.AID);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.TVR))
                        strReceiptDetails.Add(strlblGaldeNoTVR + detailData.ReceiptInfo.TVR);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.IAD))
                        strReceiptDetails.Add(strlblGaldeNoIAD + detailData.ReceiptInfo.IAD);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.TSI))
                        strReceiptDetails.Add(strlblGaldeNoTSI + detailData.ReceiptInfo.TSI);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.ARC))
                        strReceiptDetails.Add(strlblGaldeNoARC + detailData.ReceiptInfo.ARC);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.Cryptogram))
                        strReceiptDetails.Add(strlblGaldeNoCryptogram + detailData.ReceiptInfo.Cryptogram);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.AppPrefName))
                        strReceiptDetails.Add(strlblGaldeNoAppPrefName + detailData.ReceiptInfo.AppPrefName);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.AppLabel))
                        strReceiptDetails.Add(strlblGaldeNoAppLabel + detailData.ReceiptInfo.AppLabel);

                    // Only the presence of VerifiedByPin matters. The label alone is printed and
                    // the field's value never appears.
                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo.VerifiedByPin))
                        strReceiptDetails.Add(strlblVerifiedByPIn);
                }
                else if (detailData.CardEntryMode != null)
                {
                    // The non-EMV layout is taken when an entry mode is known. ReceiptInfo may be
                    // null here, so it is read through null-conditional access below.
                    if (!string.IsNullOrEmpty(strAmount))
                        strReceiptDetails.Add(strlblAmount + strCurrencyFormat + strAmount);
                    else
                        strReceiptDetails.Add(strlblAmount + "0.00");

                    string strEntryMode = "SWIPE";

                    // "K" prints KEYED, "M" or "T" print CTLS MSD, and every other mode prints
                    // SWIPE.
                    if (detailData.CardEntryMode == "K")
                        strEntryMode = "KEYED";
                    else if (detailData.CardEntryMode == "M" || detailData.CardEntryMode == "T")
                        strEntryMode = "CTLS MSD";
                    else
                        strEntryMode = "SWIPE";

                    strReceiptDetails.Add(strlblCardNumber + strCardType + " " + strCardNumber + " " + strEntryMode);

                    // In this layout the approval code comes before the network label, the reverse
                    // of the EMV layout's order.
                    if (!string.IsNullOrEmpty(detailData.ApprovalCode))
                        strReceiptDetails.Add(strlblApprovalCode + detailData.ApprovalCode);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo?.NetWorkLabel))
                        strReceiptDetails.Add(strlblNetworkLabel + detailData.ReceiptInfo.NetWorkLabel);

                    if (!string.IsNullOrEmpty(detailData.ReceiptInfo?.VerifiedByPin))
                        strReceiptDetails.Add(strlblVerifiedByPIn);
                }
                else
                {
                    // With neither layout available, the receipt is a single empty line rather
                    // than an empty list.
                    strReceiptDetails.Add(string.Empty);
                }

            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in GetReceiptDetails: " + ex.Message.ToString());
            }

            return strReceiptDetails;
        }

        /// <summary>
        /// Returns a scripted response for training mode without contacting a device. The response
        /// code and text are chosen from the request's POSID, its transaction type and the part of
        /// TransactionTotal after a tilde. Everything else comes from a fixed sample record.
        /// ApprovalCode and the e-commerce one-order token are written onto the request and then
        /// copied into the response. Any exception inside the try is logged, and the method returns
        /// null.
        /// </summary>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The argument must be a Request.TransRequest. Any other type throws here, outside the
            // try, so the exception reaches the caller instead of producing null.
            Request.TransRequest objTransRequest = (Request.TransRequest)objRequest;
            TransResponse objResponseDetail = new TransResponse();
            TransResponse objResponse = null;
            try
            {
                string strApprovedAmount = string.Empty;
                string strResponsecode;
                string strResponseText;
                string strCardNumber;
                // The chained assignment starts all five strings as empty. A code or text not set
                // by any branch below therefore stays "".
                string strCardDetails = strCardNumber = strResponseText = strResponsecode = strApprovedAmount;
                // TransactionTotal is split on '~'. For example, "10.00~5.03" gives "10.00" and
                // "5.03", and the second part selects a scripted outcome. A null total throws here
                // and the method returns null.
                string strAmount = objTransRequest.TransAmountDetails.TransactionTotal;
                string[] strSplitAmount = strAmount.Split('~');

                // Card digits for the sample receipt lines. A length of 16 or less keeps the
                // second half, so the 12-character "123456789012" gives "789012". A null number,
                // or one longer than 16 characters, leaves the empty string.
                if (objTransRequest.CardNumber?.Length == 16)
                    strCardNumber = objTransRequest.CardNumber.Substring(objTransRequest.CardNumber.Length / 2, objTransRequest.CardNumber.Length / 2);
                else if (objTransRequest.CardNumber?.Length < 16)
                    strCardNumber = objTransRequest.CardNumber.Substring(objTransRequest.CardNumber.Length / 2, objTransRequest.CardNumber.Length / 2);

                // Processing mode "6" or "06" gets a text approval code, and any other mode gets a
                // fixed numeric one. Both are stored on the request and later copied into the
                // response detail.
                if (objTransRequest.ProcessingMode == "6" || objTransRequest.ProcessingMode == "06")
                {
                    objTransRequest.ApprovalCode = "SYNTHETIC TRAINING";
                }
                else
                {
                    objTransRequest.ApprovalCode = "044648";
                }

                // POSID "02" never approves. Transaction types 39 and 40 give 30083 CARD DATA
                // MISMATCH; they are compared numerically, so "040" also matches. Every other type
                // gives 40002 COMMUNICATION ERROR. A null POSID or a non-numeric transaction type
                // throws, and the method returns null.
                if (objTransRequest.POSID.Trim() == "02")
                {
                    strResponsecode = "00000";
                    strResponseText = "APPROVED - TRAINING MODE";

                    if (Convert.ToDouble(objTransRequest.TransactionType) == 40 || Convert.ToDouble(objTransRequest.TransactionType) == 39)
                    {
                        strResponsecode = "30083";
                        strResponseText = "CARD DATA MISMATCH";
                        objResponseDetail.GaldeNoTicketNum = string.Empty;
                    }
                    else
                    {
                        strResponsecode = "40002";
                        strResponseText = "COMMUNICATION ERROR";
                        objResponseDetail.GaldeNoTicketNum = string.Empty;
                    }
                }
                else
                {
                    // For any other POSID, the default is approval, but only when the total
                    // contains exactly one tilde. With no tilde or with several, the code and text
                    // stay empty.
                    if (strSplitAmount.Length == 2)
                    {
                        strResponsecode = "00000";
                        strResponseText = "APPROVED - TRAINING MODE";

                        // An empty suffix, as in "10.00~", keeps the approval.
                        if (!string.IsNullOrEmpty(strSplitAmount[1]))
                        {
                            // Each listed suffix is compared as exact text, so "5.03" matches but
                            // "5.030" does not. The first matching branch decides the code and
                            // text.
                            if (strSplitAmount[1] == "1.10")
                            {
                                strResponsecode = "40097";
                                strResponseText = "BELTETRA IS BUSY";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.03")
                            {
                                strResponsecode = "20006";
                                strResponseText = "DECLINED";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.02" || strSplitAmount[1] == "999.12")
                            {
                                strResponsecode = "20006";
                                strResponseText = "CALL FOR AUTH";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.04")
                            {
                                strResponsecode = "20006";
                                strResponseText = "INVALID PIN";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.05" || strSplitAmount[1] == "999.09")
                            {
                                strResponsecode = "10228";
                                strResponseText = "PROCESSOR NOT REACHABLE";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.06")
                            {
                                strResponsecode = "10345";
                                strResponseText = "HSM NOT REACHABLE";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.07" || strSplitAmount[1] == "5.12")
                            {
                                strResponsecode = "10346";
                                strResponseText = "HSM FAILED TO RESPONSE";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.08")
                            {
                                strResponsecode = "10512";
                                strResponseText = "PLEASE TRY AGAIN 512";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.09")
                            {
                                strResponsecode = "10561";
                                strResponseText = "PLEASE TRY AGAIN 561";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.10")
                            {
                                strResponsecode = "10478";
                                strResponseText = "PLEASE TRY AGAIN 478";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.11")
                            {
                                strResponsecode = "10351";
                                strResponseText = "PLEASE TRY AGAIN 351";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.13")
                            {
                                strResponsecode = "10347";
                                strResponseText = "HSM DECRYPTION FAILED";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "5.14")
                            {
                                strResponsecode = "20006";
                                strResponseText = "SNF DECLINED";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.01")
                            {
                                strResponsecode = "20006";
                                strResponseText = "REFERRAL";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.02")
                            {
                                strResponsecode = "20006";
                                strResponseText = "ACCOUNT OVER LIMIT";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.03")
                            {
                                strResponsecode = "20006";
                                strResponseText = "SYSTEM NOT AVAILABLE";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.04")
                            {
                                strResponsecode = "20006";
                                strResponseText = "CALL-ME";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.05")
                            {
                                strResponsecode = "20006";
                                strResponseText = "PENDING INFORMATION";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.06")
                            {
                                strResponsecode = "20006";
                                strResponseText = "INACTIVE STORE OR CARD";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.07")
                            {
                                strResponsecode = "10597";
                                strResponseText = "NO RESPONSE FROM PROCESSOR";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.08")
                            {
                                strResponsecode = "20006";
                                strResponseText = "PROCESSOR NOT AVAILABLE";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.10")
                            {
                                strResponsecode = "20006";
                                strResponseText = "CALL FOR AUTHORIZATION";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "999.11")
                            {
                                strResponsecode = "20006";
                                strResponseText = "CALL CENTER";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "2.29")
                            {
                                strResponsecode = "40003";
                                strResponseText = "TRANSACTION TIMEOUT";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "9.99")
                            {
                                strResponsecode = "40099";
                                strResponseText = "PED/BELTETRA NOT READY";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (strSplitAmount[1] == "40010.0" || strSplitAmount[1] == "40010.00" || strSplitAmount[1] == "40010")
                            {
                                strResponsecode = "40010";
                                strResponseText = "OFFLINE AMOUNT LIMIT EXCEEDED";
                                objResponseDetail.GaldeNoTicketNum = string.Empty;
                            }
                            else if (Convert.ToDouble(strSplitAmount[1]) == Convert.ToDouble(5))
                            {
                                if (Convert.ToDouble(objTransRequest.TransactionType) != 40 && Convert.ToDouble(objTransRequest.TransactionType) != 39)
                                {
                                    strResponsecode = "10001";
                                    strResponseText = "DECLINED";
                                    objResponseDetail.GaldeNoTicketNum = string.Empty;
                                }
                            }
                        }
                    }

                    // Token handling runs only when merchant identifier, store id and terminal id
                    // are all non-empty, and it is skipped entirely for POSID "02". A null
                    // ECOMMInfo throws here, and the method returns null.
                    if (!string.IsNullOrEmpty(objTransRequest.ECOMMInfo.MerchantIdentifier) &&
                        !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.StoreId) &&
                        !string.IsNullOrEmpty(objTransRequest.ECOMMInfo.TerminalId))
                    {
                        // Only transaction types "04" and "05", compared as text here, can receive
                        // a token. All other types have the token cleared.
                        if (objTransRequest.TransactionType == "04" || objTransRequest.TransactionType == "05")
                        {
                            // Failure codes in this list clear the token before the e-commerce
                            // indicator is checked.
                            if (
                                strResponsecode == "40097" ||
                                strResponsecode == "40003" ||
                                strResponsecode == "40002" ||
                                strResponsecode == "40099" ||
                                strResponsecode == "40010" ||
                                strResponsecode == "10001" ||
                                strResponsecode == "20006" ||
                                strResponsecode == "20001"
                               )
                            {
                                objTransRequest.ECOMMInfo.OneOrderToken = string.Empty;
                            }
                            else if (objTransRequest.EcommerceIndicator.ToUpper() == "N")
                            {
                                // An e-commerce indicator of "N", in any case, clears the token. A
                                // null indicator throws in the ToUpper call and the method returns
                                // null.
                                objTransRequest.ECOMMInfo.OneOrderToken = string.Empty;
                            }
                            else if (strResponsecode.Contains("00000"))
                            {
                                // Only an approved code that got past the checks above receives
                                // the fixed sample token. Other codes, such as 10228, leave
                                // whatever token the request already carried.
                                objTransRequest.ECOMMInfo.OneOrderToken = "4111114958531111";
                            }
                        }
                        else
                        {
                            objTransRequest.ECOMMInfo.OneOrderToken = string.Empty;
                        }
                    }
                }

                // The response is the same sample record in every case. Only the identifiers,
                // approval code, response code and text, and the one-order token vary with the
                // request.
                objResponse = new TransResponse
                {
                    POSID = objTransRequest.POSID,
                    APPID = objTransRequest.APPID,
                    CCTID = objTransRequest.CCTID,
                    TransDetailsData = new TransDetailsData()
                    {
                        TransDetailData = new List<TransDetailData>()
                        {
                            new TransDetailData()
                            {
                                CardNumber = "511234xxxxxx0065",
                                CardType = "MCC",
                                TransactionTypeCode = "1",
                                SubCardType = string.Empty,
                                CardEntryMode = "M",
                                KI = string.Empty,
                                KIType = string.Empty,
                                TransactionIdentifier = "112101152101279943416",
                                TransactionAmount = "10.00",
                                TipAmount = "0.00",
                                DonationAmount = "0.00",
                                ApprovalCode = objTransRequest.ApprovalCode,
                                BalanceAmount = "0.00",
                                AuthAVSResult = string.Empty,
                                TransactionSequenceNumber = "000021",
                                CardExpiryDate = "1217",
                                CustomerName = string.Empty,
                                CustomerTokenNumber = string.Empty,
                                SignatureReceiptFlag = "0",
                                PartialApprovedFlag = "N",
                                EMVFlag = "0",
                                EMVData = "APPROVED",
                                ResponseCode = strResponsecode,
                                ResponseText = strResponseText,
                                VoidData = string.Empty,
                                LoyaltyInfo = new LoyaltyInfo()
                                {
                                    BalancePoint = string.Empty,
                                    Usepoints = string.Empty,
                                    Expiry = string.Empty,
                                    LoyaltyLevel = string.Empty,
                                    LoyaltyTransId = string.Empty,
                                    RewardId = string.Empty,
                                    LoyaltyPromotionId = string.Empty,
                                    LoyaltyAmount = string.Empty,
                                    LoyaltyMessage = string.Empty,
                                    Discount = string.Empty
                                },
                                ReferralNUM = string.Empty,
                                ReferralDialInformation = string.Empty,
                                OpenToPayCash = string.Empty,
                                OpenToBuy = string.Empty,
                                LastPaymentDate = string.Empty,
                                LastPaymentAmount = string.Empty,
                                ProcessorResponseCode = string.Empty,
                                ProcessorResponseText = string.Empty,
                                GiftCardTypePassCode = string.Empty,
                                ProcessorMerchantId = string.Empty,
                                TelbedorProcessorId = string.Empty,
                                ProcessorTokenRespCode = string.Empty,
                                ProcessorTokenRespText = string.Empty,
                                InterOperableToken = string.Empty,
                                WalletIdentifier = string.Empty,
                                TransactionDate = "20220105",
                                TransactionTime = "184841",
                                ReferenceNumber = string.Empty,
                                SplitType = string.Empty,
                                SplitPaymentNum = string.Empty,
                                DeviceId = string.Empty,
                                ForcedComplianceCode = string.Empty,
                                CardIdentifier = string.Empty,
                                TransactionToken = string.Empty,
                                ReceiptToken = string.Empty,
                                CorpCardToken = string.Empty,
                                EcomToken = string.Empty,
                                EcomResponseCode = string.Empty,
                                EcomResponseText = string.Empty,
                                CRMToken = string.Empty,
                                RequestedTipAmount = "0.00",
                                EBTCashAvailableBalance = string.Empty,
                                OTCAvailableBalance = string.Empty,
                                OTCApprovedAmount = string.Empty,
                                FoodApprovedAmount = string.Empty,
                                OrigResponseCode = string.Empty,
                                OrigResponseText = string.Empty,
                                OrigTransactionIdentifier = string.Empty,
                                OrigGaldeNoTicketNum = string.Empty,
                                ProcessorFailoverIndicator = string.Empty,
                                QRCodeURL = string.Empty,
                                CurrencyCode = string.Empty,
                                ResponsePaymentId = string.Empty,
                                ProcessorReferenceNumber = string.Empty,
                                CardIndicator = string.Empty,
                                AuthorizationID = string.Empty,
                                PromoCode = string.Empty,
                                Term = string.Empty,
                                AnnualPercentageRate = string.Empty,
                                AnnualPercentageRateType = string.Empty,
                                EBTFoodAvailableBalance = string.Empty,
                                CheckClearingStatus = string.Empty,
                                ProcessorToken = string.Empty,
                                UPCDetails = new UPCDetails()
                                {
                                    UPCCount = "2",
                                    UPCItems = new UPCItems()
                                    {
                                        UPCItem = new List<UPCItem>()
                                        {
                                            new UPCItem()
                                            {
                                                Category = "000",
                                                SubCategory = string.Empty,
                                                UPCQuantity = "10"
                                            },
                                            new UPCItem()
                                            {
                                                Category = "000",
                                                SubCategory = string.Empty,
                                                UPCQuantity = "10"
                                            }
                                        }
                                    }
                                },
                                ECOMMInfo = new ECOMMInfo()
                                {
                                    MerchantIdentifier = "100000000000",
                                    StoreId = "11111",
                                    TerminalId = "11111111",
                                    OneOrderToken = objTransRequest.ECOMMInfo.OneOrderToken,
                                    CVVResult = "0",
                                    PaypageUrl = "https://www.paypage.example/pay/paypage?a=jdggi...dbk868",
                                    OneTimeToken = string.Empty
                                },
                                BillingAddress = new BillingAddress()
                                {
                                    BillingFirstName = string.Empty,
                                    BillingMiddleName = string.Empty,
                                    BillingLastName = string.Empty,
                                    BillingAddressLine1 = string.Empty,
                                    BillingAddressLine2 = string.Empty,
                                    BillingAddressLine3 = string.Empty,
                                    BillingZip = string.Empty,
                                    BillingCity = string.Empty,
                                    BillingState = string.Empty,
                                    BillingProvince = string.Empty,
                                    BillingCountry = string.Empty,
                                    BillingMobileNumber = string.Empty,
                                    BillingOtherNumber = string.Empty,
                                    BillingEmailId = string.Empty
                                },
                                OfflineCount = new OfflineCount()
                                {
                                    Limit = "75",
                                    Used = "10"
                                },
                                FleetPromptCode = string.Empty,
                                FraudScoreInfo = new FraudScoreInfo()
                                {
                                    RequestId = string.Empty,
                                    Decision = string.Empty,
                                    RequestToken = string.Empty,
                                    Score = string.Empty,
                                    ServiceIdentifier = string.Empty,
                                    ReqTypeIndicator = string.Empty,
                                    PostalCode = string.Empty,
                                    StreetAddr = string.Empty,
                                    FirstAndLastName = string.Empty,
                                    PhoneNumber = string.Empty,
                                    Email = string.Empty,
                                    RulesTripped = string.Empty,
                                    Remarks = string.Empty,
                                    PaymentReferenceNumber = string.Empty,
                                    TokenId = string.Empty,
                                    ProcessorDecision = string.Empty,
                                    OrigDecision = string.Empty
                                },
                                DCCDetails = new DCCDetails()
                                {
                                    DCCAlphaCurrencyCode = string.Empty,
                                    DCCCommissionPercent = string.Empty,
                                    DCCCurrencyCode = string.Empty,
                                    DCCCurrencyName = string.Empty,
                                    DCCExchangeRate = string.Empty,
                                    DCCExchRateSrcName = string.Empty,
                                    DCCExchRateSrcTime = string.Empty,
                                    DCCFgnAmount = string.Empty,
                                    DCCMarginRatePercent = string.Empty,
                                    DCCMinorUnits = string.Empty,
                                    DCCOffered = string.Empty,
                                    DCCResponseCode = string.Empty,
                                    DCCValidHours = string.Empty
                                },
                                FleetPromptsData = new FleetPromptsData()
                                {
                                    CustomerData = string.Empty,
                                    DeptNumber = string.Empty,
                                    DriverIDNumber = string.Empty,
                                    EmployeeIDNumber = string.Empty,
                                    JobID = string.Empty,
                                    JobNumber = string.Empty,
                                    LicenseNumber = string.Empty,
                                    OdoMeter = string.Empty,
                                    PurchaseRestrictionsCode = string.Empty,
                                    UserID = string.Empty,
                                    VehicleIDNumber = string.Empty,
                                    VehicleNumber = string.Empty
                                },
                                CheckInfo = new CheckInfo()
                                {
                                    BillingControlNumber = string.Empty,
                                    CheckNumber = string.Empty,
                                    CheckTraceId = string.Empty,
                                    ReturnCheckFee = string.Empty,
                                    ReturnCheckNote = string.Empty,
                                    DenialRecordNumber = string.Empty
                                },
                                ReceiptDetails = new ReceiptDetails()
                                {
                                    ReceiptData = new List<ReceiptData>()
                                    {
                                        new ReceiptData()
                                        {
                                            // Receipt lines start empty in training mode. Only the
                                            // AdditionalReceiptInfo lines are set after
                                            // construction.
                                            LanguageIndicator = string.Empty,
                                            ReceiptInfo = new ReceiptInfo1()
                                            {
                                                Line = new List<string>()
                                                {

                                                }
                                            }
                                        }
                                    }
                                },
                                UPCDenialDetails = new UPCDenialDetails()
                                {
                                    UPCCount = "2",
                                    UPCItems = new UPCItems1()
                                    {
                                        UPCItem = new List<UPCItem1>()
                                        {
                                            new UPCItem1()
                                            {
                                                OriginalUPCItemPrice = string.Empty,
                                                OriginalUPCQuantity = string.Empty,
                                                UPCActionItemCode = string.Empty,
                                                UPCItemPrice = string.Empty,
                                                UPCPLUData = string.Empty,
                                                UPCQuantity = "10"
                                            },
                                            new UPCItem1()
                                            {
                                                OriginalUPCItemPrice = string.Empty,
                                                OriginalUPCQuantity = string.Empty,
                                                UPCActionItemCode = string.Empty,
                                                UPCItemPrice = string.Empty,
                                                UPCPLUData = string.Empty,
                                                UPCQuantity = "10"
                                            }
                                        }
                                    }
                                },
                                CashbackAmount = string.Empty,
                                EBTType = string.Empty,
                                LanguageIndicator = "00",
                                TotalApprovedAmount = string.Empty,
                                EBTCashBalance = string.Empty,
                                FallbackIndicator = string.Empty,
                                StateIdentifier = string.Empty,
                                BenefitBeginningDate = string.Empty,
                                BenefitExpiryDate = string.Empty,
                                IssuerNumber = string.Empty,
                                PINBlock = string.Empty,
                                KSNBlock = string.Empty,
                                EMVDataInTLVFormat = string.Empty,
                                Level3Capable = string.Empty,
                                PromotionCode = string.Empty,
                                CardClass = string.Empty,
                                EchoReferenceNumber = string.Empty,
                                AdditionalReceiptInfo = new AdditionalReceiptInfo()
                                {
                                    Line = new List<string>() { }
                                }
                            }
                        }
                    },
                    ClerkID = string.Empty,
                    SessionId = string.Empty,
                    BatchNumber = "210001",
                    GaldeNoTicketNum = "171011521012799434",
                    AdditionalTags = new Request.AdditionalTags1()
                    {
                        Tags = new Request.Tags1()
                        {
                            Tag = new List<Request.Tag1>()
                            {
                                new Request.Tag1()
                                {
                                    Key = string.Empty,
                                    Value = string.Empty
                                },
                                new Request.Tag1()
                                {
                                    Key = string.Empty,
                                    Value = string.Empty
                                }
                            }
                        }
                    }
                };

                // EntrySource, trimmed and upper-cased, picks the sample AdditionalReceiptInfo
                // lines and overrides the "M" entry mode set above. "I" gives EMV-style lines and
                // mode "I"; "S" gives swipe lines and mode "S".
                if (objTransRequest.EntrySource?.ToUpper().Trim() == "I")
                {
                    foreach (var detailData in objResponse.TransDetailsData.TransDetailData)
                    {
                        // The card line uses strCardNumber from the request. When that is empty,
                        // only the surrounding spaces remain between the card label and the entry
                        // mode.
                        detailData.AdditionalReceiptInfo.Line = new List<string>() { "Amount:USD $50.00", "CARD:VISA CREDIT " + strCardNumber + " EMV", "APPROVAL CODE: 003170", "AID:A0000000031010", "TVR:0010008000", "IAD:06010A03A40002", "TSI:6800", "APPLICATION CRYPTOGRAM:FFA417880F14D53B", "APPLICATION PREFERRED NAME:Credit", "APPLICATION LABEL:DISCOVER" };
                        detailData.CardEntryMode = "I";
                    }
                }
                else if (objTransRequest.EntrySource?.ToUpper().Trim() == "S")
                {
                    foreach (var detailData in objResponse.TransDetailsData.TransDetailData)
                    {
                        detailData.AdditionalReceiptInfo.Line = new List<string>() { "Amount:USD $50.00", "CARD: VISA CREDIT " + strCardNumber + " SWIPE", "APPROVAL CODE:003170" };
                        detailData.CardEntryMode = "S";
                    }
                }
                else
                {
                    // Any other or null source keeps entry mode "M" and gets a single empty line.
                    // This matches the empty-receipt shape GetReceiptDetails produces.
                    foreach (var detailData in objResponse.TransDetailsData.TransDetailData)
                    {
                        detailData.AdditionalReceiptInfo.Line = new List<string>() { string.Empty };
                    }
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildTrainingModeResponse: " + ex.Message.ToString());
            }
            // Null whenever anything in the try threw, because objResponse is assigned only after
            // code selection and token handling have finished.
            return objResponse;
        }


        /// <summary>
        /// Logs a masked copy of a response. It serializes the response to XML, masks that XML
        /// through LoggerHelper.MaskXmlRequest, deserializes the masked XML back into a
        /// TransResponse, and logs that copy via PrintGrayLog. The logged object is the masked
        /// copy, not the argument. Any failure along the way is logged rather than thrown.
        /// </summary>
        private void PrintGrayLogResponse(TransResponse objTransResponse, int intThreadID)
        {
            try
            {
                string strXmlData = string.Empty;
                string strResponse = string.Empty;
                var objTempResponse = new object();

                strXmlData = XmlHelper.SerializeXml(objTransResponse);
                strResponse = LoggerHelper.MaskXmlRequest(strXmlData);
                // The round trip through XML produces a separate object built from the masked
                // text.
                objTempResponse = XmlHelper.DeSerializeXml(strResponse, typeof(TransResponse));

                LogInfoMessage(AesdkMethod.GetThreadID(intThreadID) + "TransResponse [GrayLog] : " + LoggerHelper.PrintGrayLog(objTempResponse));
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadID) + "Error while printing GrayLog [TransResponse] : " + ex.Message);
            }
        }
    }
}
