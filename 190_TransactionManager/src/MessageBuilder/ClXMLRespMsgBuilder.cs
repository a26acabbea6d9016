/*
 * Turns host and device responses into ClGaldeNoResponse objects, and turns response objects back
 * into XML or JSON text. ParseResponse first reads the input as JSON; if anything in that attempt
 * throws, it rewrites the text into tag-like tokens, reads any embedded JSON block, strips framing
 * control characters and maps tag names onto fields. Both parse paths then normalize ResponseCode
 * the same way: call-for-auth markers force "20001", "00" and "000" become "00000", and shorter
 * codes are padded to five characters with a leading "1". XmlResponseConversion hands the text to
 * GetResponse and then clears request strings held in GlobalVar, so it shares that state with
 * whatever code fills it. BuildXMLResponse and BuildGenericResponse serialize any object by its
 * runtime type, falling back to XML when JSON output fails. The version table and the two public
 * strings are static, so all instances and threads share them.
 */
#region USING DIRECTIVES


using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;

using log4net;

using System.Text.RegularExpressions;
using ServiceManager.LoggerManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using TransactionManager;
using ServiceManager.UtilityManager;
using TransactionManager.MessageBuilder;
#endregion

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        #region DATA MEMBERS


        /// <summary>
        /// One logger for the whole class, named after the declaring type, shared by every
        /// instance.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// A new helper is created with each builder instance, not shared through static state.
        /// </summary>
        private readonly ClTelbedorBELTETRAHelper ObjTelbedorBELTETRAHelper = new ClTelbedorBELTETRAHelper();
        /// <summary>
        /// Maps a version string to an ordinal that grows in the order the entries are added, so
        /// two versions are compared through their integer values rather than their keys. Lookups
        /// match the exact key string, so "6.8" and "6.08" both had to be added to reach ordinal 1.
        /// Hashtable returns null for a key that is not present.
        /// </summary>
        public static Hashtable htSpecVersion = new Hashtable();
        /// <summary>
        /// Static and shared by every instance and thread, starting empty; whatever writes it
        /// changes it for all callers.
        /// </summary>
        public static string EPPDummyDetails = string.Empty;
        /// <summary>
        /// Also static and shared across all instances and threads; it starts empty until some
        /// caller assigns it.
        /// </summary>
        public static string HostTransactionType = string.Empty;
        #endregion
        #region CONSTRUCTOR

        /// <summary>
        /// Runs once, before the first use of the class. Hashtable.Add throws on a duplicate key;
        /// that throw lands in the catch below, which leaves the table holding only the entries
        /// added before the duplicate.
        /// </summary>
        static ClXMLRespMsgBuilder()
        {
            try
            {
                // "100" maps to 100, far above the 1 to 44 run of the 6.x entries, so it compares
                // as newer than every one of them.
                htSpecVersion.Add("100", 100);
                htSpecVersion.Add("6.8", 1);
                htSpecVersion.Add("6.08", 1);
                htSpecVersion.Add("6.9", 2);
                htSpecVersion.Add("6.09", 2);
                htSpecVersion.Add("6.10", 3);
                htSpecVersion.Add("6.11", 4);
                htSpecVersion.Add("6.111", 5);
                htSpecVersion.Add("6.112", 6);
                htSpecVersion.Add("6.113", 7);
                htSpecVersion.Add("6.114", 8);
                htSpecVersion.Add("6.115", 9);
                htSpecVersion.Add("6.116", 10);
                htSpecVersion.Add("6.117", 11);
                htSpecVersion.Add("6.118", 12);
                // "6.12" gets 13, after "6.118" at 12. The ordinals follow the sequence of the
                // listed versions, which is why comparisons must use these integers and not the
                // key strings: as text, "6.12" sorts before "6.118".
                htSpecVersion.Add("6.12", 13);
                htSpecVersion.Add("6.121", 14);
                htSpecVersion.Add("6.122", 15);
                htSpecVersion.Add("6.123", 16);
                htSpecVersion.Add("6.124", 17);
                htSpecVersion.Add("6.125", 18);
                htSpecVersion.Add("6.126", 19);
                htSpecVersion.Add("6.127", 20);
                htSpecVersion.Add("6.128", 21);
                htSpecVersion.Add("6.129", 22);
                htSpecVersion.Add("6.130", 23);
                htSpecVersion.Add("6.131", 24);
                htSpecVersion.Add("6.132", 25);
                htSpecVersion.Add("6.133", 26);
                htSpecVersion.Add("6.134", 27);
                htSpecVersion.Add("6.135", 28);
                htSpecVersion.Add("6.136", 29);
                htSpecVersion.Add("6.137", 30);
                htSpecVersion.Add("6.138", 31);
                htSpecVersion.Add("6.139", 32);
                htSpecVersion.Add("6.140", 33);
                htSpecVersion.Add("6.141", 34);
                htSpecVersion.Add("6.142", 35);
                htSpecVersion.Add("6.143", 36);
                htSpecVersion.Add("6.144", 37);
                htSpecVersion.Add("6.145", 38);  //6.14.5
                htSpecVersion.Add("6.146", 39);
                htSpecVersion.Add("6.147", 40);  //6.14.7
                htSpecVersion.Add("6.148", 41);  //6.14.8
                htSpecVersion.Add("6.149", 42);  //6.14.9
                htSpecVersion.Add("6.150", 43);  //6.15.0
                htSpecVersion.Add("6.151", 44);  //6.15.1

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the type still loads; any lookup for a
                // key after the failing Add then returns null.
                log.Error(GlobalVar.gThreadNo(0) + " Exception in Loading HashTable for Response => " + ex.Message);
            }
        }
        #endregion

        #region	MEMBER	METHODS

        /// <summary>
        /// Nothing is released here. Finalization is only suppressed, so wrapping the builder in a
        /// using block is harmless.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #region Response Methods

        /// <summary>
        /// Calls GetResponse with fixed flags, empty strings and a null final argument, then clears
        /// the shared request strings so the next transaction does not reuse the previous request
        /// text. Returns an empty string when GetResponse throws.
        /// </summary>
        public string XmlResponseConversion(string responseToParse)
        {
            string response = string.Empty;
            try
            {
                response = GetResponse(false, true, string.Empty, responseToParse, string.Empty, string.Empty, null);
                // The shared request strings are reset only after GetResponse returns normally; if
                // it throws, the catch runs and they keep their old values.
                GlobalVar.strBELTETRARequest = string.Empty;
                GlobalVar.strXMLRequest = string.Empty;
                log.Info(GlobalVar.gThreadNo(1) + "GlobalVar strBELTETRARequest Variable Reset");
                if (!string.IsNullOrEmpty(response))
                    return response;
            }
            catch (Exception ex)
            {
                // On failure the caller gets an empty string, so callers cannot tell a failure
                // apart from an empty response.
                log.Error("Exception in XmlResponseConversion : " + ex.Message);
                response = string.Empty;
            }
            return response;
        }

        /// <summary>
        /// Parses a host response into a ClGaldeNoResponse. JSON text is read directly. Any
        /// exception in that attempt, including one from the normalization steps below, switches to
        /// the tag-based parser in the catch block. If the JSON attempt produced an object before
        /// failing, that object is carried into the catch, and tag values are written on top of it
        /// unless an embedded JSON block replaces it.
        /// </summary>
        public ClGaldeNoResponse ParseResponse(string responseToParse)
        {
            ClGaldeNoResponse objGaldeNoResponse = new ClGaldeNoResponse();
            try
            {
                // Text that is not JSON makes this throw, which is the normal way tag-formatted
                // responses reach the fallback parser.
                objGaldeNoResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(responseToParse);
                Logger.Write_Info_Log("Parsing Host response.", 1, log);
                // A processor code containing "CALFORAUTH", in any case, forces the call-for-auth
                // code "20001". The referral and PLCC checks below do the same, and any one of
                // them is enough.
                if (!string.IsNullOrEmpty(objGaldeNoResponse.ProcessorResponseCode) && objGaldeNoResponse.ProcessorResponseCode.ToUpper().Contains("CALFORAUTH"))
                {
                    objGaldeNoResponse.ResponseCode = "20001";
                }
                if (!string.IsNullOrEmpty(objGaldeNoResponse.ReferralNUM) && objGaldeNoResponse.ReferralNUM.ToUpper().Contains("728PC"))
                {
                    objGaldeNoResponse.ResponseCode = "20001";
                }
                if (!string.IsNullOrEmpty(objGaldeNoResponse.PLCCResultCode) && objGaldeNoResponse.PLCCResultCode.ToUpper().Contains("CALFORAUTH"))
                {
                    objGaldeNoResponse.ResponseCode = "20001";
                    // The PLCC result code is overwritten as well, so downstream code sees "20001"
                    // in both fields.
                    objGaldeNoResponse.PLCCResultCode = "20001";
                }
                // A JSON response with no ResponseCode makes .Length throw here, which sends the
                // same input to the tag parser in the catch block. The mapping to "00000" is exact
                // apart from case: "00 " with a trailing space is not mapped here, and the padding
                // step then turns it into "10000".
                if (objGaldeNoResponse.ResponseCode.Length >= 2)
                    if (objGaldeNoResponse.ResponseCode.ToUpper() == "00" || objGaldeNoResponse.ResponseCode.ToUpper() == "000") objGaldeNoResponse.ResponseCode = "00000";
                // Codes shorter than five characters after trimming get a leading "1" and zero
                // padding to four digits. For example "5" becomes "10005", "05" becomes "10005",
                // "123" becomes "10123". Codes already mapped to "00000" skip this step.
                if (objGaldeNoResponse.ResponseCode.Trim().Length < 5)
                {
                    objGaldeNoResponse.ResponseCode = "1" + objGaldeNoResponse.ResponseCode.Trim().PadLeft(4, '0');
                }

                // ResponseText is always replaced by AuthorizationResponseText on the JSON path,
                // even when that field is null or empty.
                objGaldeNoResponse.ResponseText = objGaldeNoResponse.AuthorizationResponseText;
                return objGaldeNoResponse;
            }
            catch  ///For Telbedor Response
            {
                // A second try: if this fallback fails too, the error is logged and whatever
                // object exists at that point is returned.
                try
                {
                    // Swapping '&' for '<' and '=' for '>' turns a query-style payload into tag
                    // tokens. For example "A=10.00&R=00" becomes "A>10.00<R>00", which later
                    // splits into "A>10.00" and "R>00". The swap covers the whole string, embedded
                    // JSON included.
                    responseToParse = responseToParse.Replace('&', '<');
                    responseToParse = responseToParse.Replace('=', '>');
                    string _strJParam = string.Empty;

                    // Without an "<ISOParam>" marker, the JSON block is the text GlobalVar.Between
                    // returns for the braces, wrapped in braces again. Because braces are always
                    // added back, this branch never yields an empty string: at the very least "{}"
                    // is deserialized, which replaces any object left from the first attempt with
                    // a fresh one.
                    if (!responseToParse.Contains("<ISOParam>"))
                    {
                        _strJParam = GlobalVar.Between(responseToParse, "{", "}");
                        _strJParam = "{" + _strJParam + "}";
                    }
                    else
                        _strJParam = GlobalVar.Between(responseToParse, "<JParam>", "<ISOParam>");

                    // The empty check matters only for the "<ISOParam>" branch. There, no JSON
                    // block means the tag values are written into the object already held.
                    if (!string.IsNullOrEmpty(_strJParam))
                    {
                        // A malformed JSON block throws here and skips the tag parsing entirely,
                        // so the caller gets the object as it was before this line.
                        objGaldeNoResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(_strJParam);
                        // Keeps the raw JSON text on the object so later steps can read fields the
                        // class does not map.
                        objGaldeNoResponse.JParamData = _strJParam;
                    }

                    // Removes the ASCII control characters STX, ETX, FS, GS, CAN and SUB, so
                    // framing bytes do not end up inside tag names or values.
                    responseToParse = responseToParse.Replace('\u0002'.ToString(), string.Empty);
                    responseToParse = responseToParse.Replace('\u0003'.ToString(), string.Empty);
                    responseToParse = responseToParse.Replace('\u001C'.ToString(), string.Empty);
                    responseToParse = responseToParse.Replace('\u001D'.ToString(), string.Empty);
                    responseToParse = responseToParse.Replace('\u0018'.ToString(), string.Empty);
                    responseToParse = responseToParse.Replace('\u001A'.ToString(), string.Empty);

                    // Each piece after the split looks like "NAME>value". XML-style input works
                    // too: "<R>00</R>" splits into "", "R>00" and "/R>", and only "R" matches a
                    // case. Only the text between the first and second '>' is kept as the value,
                    // so "X>a>b" yields "a".
                    string[] splittedstring = Regex.Split(responseToParse.ToString(), "<");
                    foreach (string tag in splittedstring)
                    {
                        string[] tagParams = tag.Split('>');
                        // Pieces without a '>' carry no value and are skipped.
                        if (tagParams.Length > 1)
                        {
                            // Names are trimmed and upper-cased, so matching ignores case and
                            // surrounding spaces. Unknown names are ignored. Several names share a
                            // field (CT and CARDTYPE, E and CARDEXPIRYDATE, R and RESPONSECODE,
                            // GALDENOTICKETNUM and WHIZTICKETNUM, AV and BILLINGAVSRESULT, among
                            // others), and whichever appears last in the response wins.
                            switch (tagParams[0].ToUpper().Trim())
                            {
                                case "POSID":
                                    objGaldeNoResponse.POSID = tagParams[1];
                                    break;
                                case "APPID":
                                    objGaldeNoResponse.APPID = tagParams[1];
                                    break;
                                case "CCTID":
                                    objGaldeNoResponse.CCTID = tagParams[1];
                                    break;
                                case "C":
                                    objGaldeNoResponse.CardNumber = tagParams[1];
                                    break;
                                case "CT":
                                    objGaldeNoResponse.CardType = tagParams[1];
                                    break;
                                case "CE":
                                    objGaldeNoResponse.CardEntryMode = tagParams[1];
                                    break;
                                // An empty amount value becomes "0.00" rather than an empty
                                // string. The tip and balance amounts below follow the same rule.
                                case "A":
                                    if (!string.IsNullOrEmpty(tagParams[1]))
                                        objGaldeNoResponse.sTransAmount = tagParams[1];
                                    else
                                        objGaldeNoResponse.sTransAmount = "0.00";
                                    break;
                                case "T":
                                    if (!string.IsNullOrEmpty(tagParams[1]))
                                        objGaldeNoResponse.TipAmount = tagParams[1];
                                    else
                                        objGaldeNoResponse.TipAmount = "0.00";
                                    break;
                                case "B":
                                    if (!string.IsNullOrEmpty(tagParams[1]))
                                        objGaldeNoResponse.BalanceAmount = tagParams[1];
                                    else
                                        objGaldeNoResponse.BalanceAmount = "0.00";
                                    break;
                                case "I":
                                    objGaldeNoResponse.TransactionId = tagParams[1];
                                    break;
                                case "R":
                                    objGaldeNoResponse.ResponseCode = tagParams[1];
                                    break;
                                case "X":
                                    objGaldeNoResponse.ResponseText = tagParams[1];
                                    break;
                                case "AC":
                                    objGaldeNoResponse.ApprovalCode = tagParams[1];
                                    break;
                                case "AV":
                                    objGaldeNoResponse.TELBEDOR_AVS_RESULT = tagParams[1];
                                    break;
                                case "S":
                                    objGaldeNoResponse.TransactionSequenceNumber = tagParams[1];
                                    break;
                                case "E":
                                    objGaldeNoResponse.CardExp = tagParams[1];
                                    break;
                                // Card holder names longer than 30 characters are cut to their
                                // first 30 characters.
                                case "N":
                                    if (tagParams[1].Length > 30)
                                        objGaldeNoResponse.CardHolderName = tagParams[1].Substring(0, 30);
                                    else
                                        objGaldeNoResponse.CardHolderName = tagParams[1];
                                    break;
                                case "CN":
                                    objGaldeNoResponse.CustomerTokenNumber = tagParams[1];
                                    break;
                                case "SF":
                                    objGaldeNoResponse.SignatureReceiptFlag = tagParams[1];
                                    break;
                                case "EF":
                                    objGaldeNoResponse.EmvFlag = tagParams[1];
                                    break;
                                case "ED":
                                    objGaldeNoResponse.EmvData = tagParams[1];
                                    break;
                                case "VD":
                                    objGaldeNoResponse.VoidData = tagParams[1];
                                    break;
                                case "UP":
                                    objGaldeNoResponse.Usepoints = tagParams[1];
                                    break;
                                case "BP":
                                    objGaldeNoResponse.BalancePoint = tagParams[1];
                                    break;
                                case "LE":
                                    objGaldeNoResponse.Expiry = tagParams[1];
                                    break;
                                case "LL":
                                    objGaldeNoResponse.LoyaltyLevel = tagParams[1];
                                    break;
                                case "LPD":
                                    objGaldeNoResponse.LastPaymentDate = tagParams[1];
                                    break;
                                case "LP":
                                    objGaldeNoResponse.LastPaymentAmount = tagParams[1];
                                    break;
                                case "RN":
                                    objGaldeNoResponse.ReferralNUM = tagParams[1];
                                    break;
                                case "RD":
                                    objGaldeNoResponse.ReferralDialInformation = tagParams[1];
                                    break;
                                case "OC":
                                    objGaldeNoResponse.OpenToPayCash = tagParams[1];
                                    break;
                                case "OB":
                                    objGaldeNoResponse.OpenToBuy = tagParams[1];
                                    break;
                                case "PR":
                                    objGaldeNoResponse.ProcessorResponseCode = tagParams[1];
                                    break;
                                case "PM":
                                    objGaldeNoResponse.ProcessorMerchantId = tagParams[1];
                                    break;
                                case "R1":
                                    objGaldeNoResponse.Reserved1 = tagParams[1];
                                    break;
                                case "R2":
                                    objGaldeNoResponse.Reserved2 = tagParams[1];
                                    break;
                                case "FORCEDCOMPLIANCECODE":
                                    objGaldeNoResponse.ForcedComplianceCode = tagParams[1];
                                    break;
                                case "BATCHNUMBER":
                                    objGaldeNoResponse.BatchNumber = tagParams[1];
                                    break;
                                case "GALDENOTICKETNUM":
                                    objGaldeNoResponse.WhizTicketNum = tagParams[1];
                                    break;
                                case "BUTTONRETURN":
                                    objGaldeNoResponse.ButtonReturn = tagParams[1];
                                    break;
                                case "SIGNATUREDATA":
                                    objGaldeNoResponse.SignatureData = tagParams[1];
                                    break;
                                case "STATUSCODE":
                                    objGaldeNoResponse.StatusCode = tagParams[1];
                                    break;
                                case "STATUS":
                                    objGaldeNoResponse.Status = tagParams[1];
                                    break;
                                case "TYPE":
                                    objGaldeNoResponse.Type = tagParams[1];
                                    break;
                                case "LISTITEM":
                                    objGaldeNoResponse.ListItem = tagParams[1];
                                    break;
                                case "CUSTOMERIDENTIFIER":
                                    objGaldeNoResponse.CustomerIdentifier = tagParams[1];
                                    break;
                                case "CARDLASTFOUR":
                                    objGaldeNoResponse.CardLastFour = tagParams[1];
                                    break;
                                case "CARDTOKEN":
                                    objGaldeNoResponse.CardToken = tagParams[1];
                                    break;
                                // FIRSTNAME and LASTNAME values are trimmed, while the
                                // APPLICANTFIRSTNAME and APPLICANTLASTNAME cases below store the
                                // same fields untrimmed.
                                case "FIRSTNAME":
                                    objGaldeNoResponse.FirstName = tagParams[1].Trim();
                                    break;
                                case "LASTNAME":
                                    objGaldeNoResponse.LastName = tagParams[1].Trim();
                                    break;
                                case "CARDEXPIRYDATE":
                                    objGaldeNoResponse.CardExp = tagParams[1];
                                    break;
                                // Both spellings of the validation-result tag fill the same field.
                                case "CUSTOMEINFOVALIDATIONRESULT":
                                    objGaldeNoResponse.CustomerInfoValidationResult = tagParams[1];
                                    break;
                                case "CUSTOMERINFOVALIDATIONRESULT":
                                    objGaldeNoResponse.CustomerInfoValidationResult = tagParams[1];
                                    break;
                                case "CARDTOKENDETAILDATA":
                                    objGaldeNoResponse.CardTokenDetailData = tagParams[1];
                                    break;
                                case "BUTTONSELECTION":
                                    objGaldeNoResponse.ButtonSelection = tagParams[1];
                                    break;
                                case "INPUTDATA":
                                    objGaldeNoResponse.InputData = tagParams[1];
                                    break;
                                case "ACCOUNTTYPE":
                                    objGaldeNoResponse.AccountType = tagParams[1];
                                    break;
                                case "CUSTNAME":
                                    objGaldeNoResponse.CustName = tagParams[1];
                                    break;
                                case "RESPONSECODE":
                                    objGaldeNoResponse.ResponseCode = tagParams[1];
                                    break;
                                case "RESPONSETEXT":
                                    objGaldeNoResponse.ResponseText = tagParams[1];
                                    break;
                                case "BILLINGAVSRESULT":
                                    objGaldeNoResponse.TELBEDOR_AVS_RESULT = tagParams[1];
                                    break;
                                case "REFERENCENUM":
                                    objGaldeNoResponse.ReferenceNum = tagParams[1];
                                    break;
                                case "APPROVEDCREDITLIMIT":
                                    objGaldeNoResponse.ApprovedCreditLimit = tagParams[1];
                                    break;
                                case "SECONDARYCARDVALIDATIONRESULTCODE":
                                    objGaldeNoResponse.SecondaryCardValidationResultCode = tagParams[1];
                                    break;
                                case "PLCCRESULTCODE":
                                    objGaldeNoResponse.PLCCResultCode = tagParams[1];
                                    break;
                                case "PLCCRESULTMESSAGE":
                                    objGaldeNoResponse.PLCCResultMessage = tagParams[1];
                                    break;
                                case "HEADER":
                                    objGaldeNoResponse.Header = tagParams[1];
                                    break;
                                case "CI":
                                    objGaldeNoResponse.CardIdentifier = tagParams[1];
                                    break;
                                case "TT":
                                    objGaldeNoResponse.TransactionToken = tagParams[1];
                                    break;
                                case "RT":
                                    objGaldeNoResponse.ReceiptToken = tagParams[1];
                                    break;
                                case "CC":
                                    objGaldeNoResponse.CorpCardToken = tagParams[1];
                                    break;
                                case "ET":
                                    objGaldeNoResponse.EcomToken = tagParams[1];
                                    break;
                                case "MT":
                                    objGaldeNoResponse.CrmToken = tagParams[1];
                                    break;
                                #region Email Opt IN
                                // These applicant tags write into the same FirstName and LastName
                                // fields as the FIRSTNAME and LASTNAME cases, so the later tag in
                                // the response decides the stored value.
                                case "APPLICANTFIRSTNAME":
                                    objGaldeNoResponse.FirstName = tagParams[1];
                                    break;
                                case "APPLICANTLASTNAME":
                                    objGaldeNoResponse.LastName = tagParams[1];
                                    break;
                                case "APPLICANTMIDDLENAME":
                                    objGaldeNoResponse.MiddleName = tagParams[1];
                                    break;
                                case "APPLICANTCURRENTADDRESS1":
                                    objGaldeNoResponse.AddressLine1 = tagParams[1];
                                    break;
                                case "APPLICANTCURRENTADDRESS2":
                                    objGaldeNoResponse.AddressLine2 = tagParams[1];
                                    break;
                                case "APPLICANTCURRENTCITY":
                                    objGaldeNoResponse.City = tagParams[1];
                                    break;
                                case "APPLICANTSTATE":
                                    objGaldeNoResponse.StateCode = tagParams[1];
                                    break;
                                case "APPLICANTZIP":
                                    objGaldeNoResponse.ZipCode = tagParams[1];
                                    break;
                                case "APPLICANTID":
                                    objGaldeNoResponse.ApplicantID = tagParams[1];
                                    break;
                                case "EMAILOPTIONRESPONSECODE":
                                    objGaldeNoResponse.EmailOptionResponse = tagParams[1];
                                    break;
                                #endregion Email Opt IN
                                case "TY":
                                    objGaldeNoResponse.TransactionTypeCode = tagParams[1];
                                    break;
                                case "GIFTCARDTYPEPASSCODE":
                                    objGaldeNoResponse.GiftCardTypePassCode = tagParams[1];
                                    break;
                                case "PROCESSORTOKEN":
                                    objGaldeNoResponse.ProcessorToken = tagParams[1];
                                    break;
                                case "SIGNATURETYPE":
                                    objGaldeNoResponse.SignatureType = tagParams[1];
                                    break;
                                case "PARTIALFLAG":
                                    objGaldeNoResponse.PartialTenderFlag = tagParams[1];
                                    break;
                                #region Ecom Response
                                case "ECOMRESPONSECODE":
                                    objGaldeNoResponse.EcomResponseCode = tagParams[1];
                                    break;
                                case "ECOMRESPONSETEXT":
                                    objGaldeNoResponse.EcomResponseText = tagParams[1];
                                    break;
                                #endregion Ecom Response
                                // An all-zero date value is stored as empty. The short tag LPD
                                // stores its value unchanged.
                                case "LASTPAYMENTDATE":
                                    if (tagParams[1] == "00000000")
                                        objGaldeNoResponse.LastPaymentDate = "";
                                    else
                                        objGaldeNoResponse.LastPaymentDate = tagParams[1];
                                    break;
                                case "LASTPAYMENTAMOUNT":
                                    objGaldeNoResponse.LastPaymentAmount = tagParams[1];
                                    break;
                                case "STATUSTYPE":
                                    objGaldeNoResponse.StatusType = tagParams[1];
                                    break;
                                case "CCTSCREENNAME":
                                    objGaldeNoResponse.BELTETRAScreenName = tagParams[1];
                                    break;
                                case "CCTVERSION":
                                    objGaldeNoResponse.BELTETRAVersion = tagParams[1];
                                    break;
                                case "AESDKVERSION":
                                    objGaldeNoResponse.AESDKVersion = tagParams[1];
                                    break;

                                case "TRANSACTIONIDENTIFIER":
                                    objGaldeNoResponse.TransactionIdentifier = tagParams[1];
                                    break;
                                case "RETURNAMOUNT":
                                    objGaldeNoResponse.ReturnAmount = tagParams[1];
                                    break;
                                #region Batch
                                case "BATCHDETAILS":
                                    objGaldeNoResponse.BatchDetails = tagParams[1];
                                    break;
                                case "APPROVEDCOUNT":
                                    objGaldeNoResponse.ApprovedCount = tagParams[1];
                                    break;
                                case "DECLINEDCOUNT":
                                    objGaldeNoResponse.DeclinedCount = tagParams[1];
                                    break;
                                case "PENDINGCOUNT":
                                    objGaldeNoResponse.PendingCount = tagParams[1];
                                    break;
                                case "PENDINGREASON":
                                    objGaldeNoResponse.PendingReason = tagParams[1];
                                    break;
                                case "CREDITSETTLEMENTSTATUS":
                                    objGaldeNoResponse.CreditSettlementStatus = tagParams[1];
                                    break;
                                case "DEBITSETTLEMENTSTATUS":
                                    objGaldeNoResponse.DebitSettlementStatus = tagParams[1];
                                    break;
                                #endregion Batch
                                case "KI":
                                    objGaldeNoResponse.KI = tagParams[1];
                                    break;
                                case "KITYPE":
                                    objGaldeNoResponse.KIType = tagParams[1];
                                    break;
                                case "CARDTYPE":
                                    objGaldeNoResponse.CardType = tagParams[1];
                                    break;
                                case "OPENTOPAYCASH":
                                    objGaldeNoResponse.OpenToPayCash = tagParams[1];
                                    break;
                                case "OPENTOBUY":
                                    objGaldeNoResponse.OpenToBuy = tagParams[1];
                                    break;
                                case "PROCESSORRESPONSECODE":
                                    objGaldeNoResponse.ProcessorResponseCode = tagParams[1];
                                    break;
                                case "SERVERIP":
                                    objGaldeNoResponse.DownloadServerIP = tagParams[1];
                                    break;
                                case "LOOKUPTYPE":
                                    objGaldeNoResponse.LookupType = tagParams[1];
                                    break;
                                case "SERVERPORT":
                                    objGaldeNoResponse.Downloadport = tagParams[1];
                                    break;
                                case "USERNAME":
                                    objGaldeNoResponse.UserName = tagParams[1];
                                    break;
                                case "CBI":
                                    objGaldeNoResponse.CardBrandIndicator = tagParams[1];
                                    break;
                                case "PASSWORD":
                                    objGaldeNoResponse.Password = tagParams[1];
                                    break;
                                case "BDN":
                                    objGaldeNoResponse.BrandDivisionNNumber = tagParams[1];
                                    break;
                                case "UPLOADPATH":
                                    objGaldeNoResponse.UploadPath = tagParams[1];
                                    break;
                                case "RESTARTRESPONSEDATA":
                                    objGaldeNoResponse.RestartResponseData = tagParams[1];
                                    break;
                                case "CALIBRESPONSEDATA":
                                    objGaldeNoResponse.CalibResponseData = tagParams[1];
                                    break;
                                case "WHIZTICKETNUM":
                                    objGaldeNoResponse.WhizTicketNum = tagParams[1];
                                    break;
                                // DATA is read two ways depending on whether the whole response
                                // text contains "GetTokenResponse".
                                case "DATA":
                                    if (responseToParse.Contains("GetTokenResponse"))  // To resolve issue related to token passback on PtToken API call slotting in token key itself.
                                    {
                                        if (tagParams[1].Contains("GC"))
                                        {
                                            // Replace removes every occurrence of "GC" in the
                                            // value, not only a leading one.
                                            tagParams[1] = tagParams[1].Replace("GC", string.Empty);
                                        }
                                        objGaldeNoResponse.CardToken = tagParams[1];
                                    }
                                    else
                                    {
                                        // In every other response, DATA fills ConfirmEmailData
                                        // instead of the card token.
                                        objGaldeNoResponse.ConfirmEmailData = tagParams[1];
                                    }
                                    break;
                                #region V4.50

                                // Stores the feature flags as the raw string; no bit decoding
                                // happens here.
                                case "POSFEATURELISTFLAGS":
                                    objGaldeNoResponse.POSFeatureListFlags = tagParams[1];  //V4.50 POSFeatureBitField Support
                                    break;
                                case "CASHBACKAMOUNT":
                                    objGaldeNoResponse.CashBackAmount = tagParams[1];
                                    break;

                                #endregion V4.50


                                #region V4.56
                                case "TERMINALID":
                                    objGaldeNoResponse.TerminalID = tagParams[1];
                                    break;
                                #endregion V4.56
                            }
                        }
                    }

                    // After all tags are applied, the same call-for-auth rules as the JSON path
                    // run, now using values that may have come from tags.
                    if (!string.IsNullOrEmpty(objGaldeNoResponse.ProcessorResponseCode) && objGaldeNoResponse.ProcessorResponseCode.ToUpper().Contains("CALFORAUTH"))
                    {
                        if (objGaldeNoResponse.ProcessorResponseCode.Trim() == "20001")
                        {
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "ResponseCode received for calforAuth: " + objGaldeNoResponse.ProcessorResponseCode);
                        }
                        else
                        {
                            objGaldeNoResponse.ResponseCode = "20001";
                        }
                    }
                    // Any referral number containing "728PC", in any case, forces "20001".
                    if (!string.IsNullOrEmpty(objGaldeNoResponse.ReferralNUM) && objGaldeNoResponse.ReferralNUM.ToUpper().Contains("728PC"))
                    {
                        objGaldeNoResponse.ResponseCode = "20001";
                    }
                    if (!string.IsNullOrEmpty(objGaldeNoResponse.PLCCResultCode) && objGaldeNoResponse.PLCCResultCode.ToUpper().Contains("CALFORAUTH"))
                    {
                        if (objGaldeNoResponse.PLCCResultCode.Trim() == "20001")
                        {
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "ResponseCode received for calforAuth: " + objGaldeNoResponse.ProcessorResponseCode);
                        }
                        else
                        {
                            objGaldeNoResponse.ResponseCode = "20001";
                            objGaldeNoResponse.PLCCResultCode = "20001";
                        }
                    }
                    // This comparison is exact, with no case change or length check. A null
                    // ResponseCode is tolerated here and stays null, because the padding step
                    // skips null or empty codes. On the JSON path, a null code instead throws.
                    if (objGaldeNoResponse.ResponseCode == "00" || objGaldeNoResponse.ResponseCode == "000") objGaldeNoResponse.ResponseCode = "00000";
                    if (!string.IsNullOrEmpty(objGaldeNoResponse.ResponseCode) && objGaldeNoResponse.ResponseCode.Trim().Length < 5)
                    {
                        // Same padding as the JSON path: for example "51" becomes "10051".
                        objGaldeNoResponse.ResponseCode = "1" + objGaldeNoResponse.ResponseCode.Trim().PadLeft(4, '0');
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so callers get a partly filled object
                    // rather than an exception.
                    log.Error(GlobalVar.gThreadNo(1) + " Exception in ParseResponse : " + ex.Message);
                }
            }
            // Reached only through the catch path; the JSON path returns early at its own return
            // statement.
            return objGaldeNoResponse;
        }

        /// <summary>
        /// Serializes any object with XmlSerializer, using its runtime type, with no XML
        /// declaration. Returns an empty string when serialization fails, for example for a null
        /// object or a type XmlSerializer cannot handle.
        /// </summary>
        public string BuildXMLResponse(object objResponse)
        {
            string strResponse = string.Empty;
            try
            {
                object o = objResponse;
                XmlWriterSettings xmlsetting = new XmlWriterSettings();
                xmlsetting.OmitXmlDeclaration = true;
                StringWriter writer = new StringWriter();
                XmlWriter xmlWriter = XmlWriter.Create(writer, xmlsetting);
                XmlSerializerNamespaces nameSapces = new XmlSerializerNamespaces();
                // Registering an empty prefix with an empty namespace stops the serializer from
                // adding the default xsi and xsd namespace declarations to the root element.
                nameSapces.Add("", "");
                XmlSerializer x = new XmlSerializer(o.GetType());
                x.Serialize(xmlWriter, o, nameSapces);
                // The text comes from the StringWriter, so the result is only the serialized
                // element with no declaration line.
                return writer.ToString();
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildXMLResponse : " + ex.Message);
            }
            return strResponse;
        }
        /// <summary>
        /// Chooses JSON or XML output from AESDK_CONFIG.ISJSON. Any exception in either branch
        /// falls to the inner catch, which retries as XML. If that retry throws too, the outer
        /// catch logs with inThreadID and returns strResp.
        /// </summary>
        public string BuildGenericResponse(object objResponse, string strRequest, int inThreadID)
        {
            string strResp = string.Empty;

            try
            {
                try
                {
                    if (AESDK_CONFIG.ISJSON)
                    {
                        // The meaning of the two flag arguments is set by GlobalVar.SerializeJson.
                        strResp = GlobalVar.SerializeJson(objResponse, true, false);

                        // Re-parsing and printing with Formatting.None collapses the JSON to a
                        // single line, whatever layout SerializeJson produced. Invalid JSON makes
                        // JToken.Parse throw, which sends control to the XML fallback.
                        strResp = JToken.Parse(strResp).ToString(Newtonsoft.Json.Formatting.None);

                        // GetType().Name is the short class name without namespace, used as the
                        // single top-level key.
                        string strResponseCode = objResponse.GetType().Name.ToString();

                        strResponseCode = "{\"" + strResponseCode + "\":";

                        // Wraps the payload under its type name: an object of type ClFoo
                        // serialized as {"A":1} becomes {"ClFoo":{"A":1}}.
                        strResp = strResponseCode + strResp + "}";
                        return strResp;
                    }
                    else
                    {
                        // Same serialization steps as BuildXMLResponse, used when JSON output is
                        // switched off.
                        object o = objResponse;
                        XmlWriterSettings xmlsetting = new XmlWriterSettings();
                        xmlsetting.OmitXmlDeclaration = true;
                        StringWriter writer = new StringWriter();
                        XmlWriter xmlWriter = XmlWriter.Create(writer, xmlsetting);
                        XmlSerializerNamespaces nameSapces = new XmlSerializerNamespaces();
                        nameSapces.Add("", "");
                        XmlSerializer x = new XmlSerializer(o.GetType());
                        x.Serialize(xmlWriter, o, nameSapces);
                        return writer.ToString();
                    }
                }
                catch (Exception)
                {
                    // The fallback repeats the XML steps. If the XML branch itself was what
                    // failed, this usually fails the same way and moves on to the outer catch.
                    object o = objResponse;
                    XmlWriterSettings xmlsetting = new XmlWriterSettings();
                    xmlsetting.OmitXmlDeclaration = true;
                    StringWriter writer = new StringWriter();
                    XmlWriter xmlWriter = XmlWriter.Create(writer, xmlsetting);
                    XmlSerializerNamespaces nameSapces = new XmlSerializerNamespaces();
                    nameSapces.Add("", "");
                    XmlSerializer x = new XmlSerializer(o.GetType());
                    x.Serialize(xmlWriter, o, nameSapces);
                    return writer.ToString();

                }
            }
            catch (Exception ex)
            {
                // After logging, the method returns strResp: empty, or the raw SerializeJson text
                // if the failure came after that text was assigned, such as when JToken.Parse
                // threw and the XML retry failed too.
                Logger.Write_Error_Log("Exception in Build Generic Response => " + ex.Message, inThreadID, log);
            }
            return strResp;
        }
        #endregion
        #endregion
    }
}
