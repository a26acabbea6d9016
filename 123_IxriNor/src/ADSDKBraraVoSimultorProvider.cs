/*
 * Answers card-payment requests given as XML strings and returns XML responses built from fixed
 * codes, random numbers and data typed into a dialog, with no device involved. The constructor
 * loads the card lists and three settings. ProcessRequest is the main entry: unless TIMEOUT is
 * "85", CCTPORT "8030" and CCTDEVICECODE "16", it answers from ProcessTimeOut, CCTNOTReady or
 * BELTETRAConnectionFailed; otherwise it dispatches on the root element name.
 * CreditDebitCardResponse and GiftCardResponse match the entered card against the loaded lists and
 * append approved responses to a storage file whose path InitADSDK sets. Voids, refunds and
 * adjustments read the original back from that file by identifier and ticket number. Most methods
 * log exceptions and return an empty string.
 */
using IxriNor.Constant;
using IxriNor.Entity;
using IxriNor.PaymentDeviceApp;
using IxriNor.Properties;
using IxriNor.Request;
using IxriNor.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Linq;

namespace IxriNor
{
    /// <summary>
    /// One instance carries the state that calls share: the card lists and gating settings loaded
    /// in the constructor, the storage path set by InitADSDK, and the latest dialog in braraVoApp.
    /// Calls on an instance therefore depend on order: construct, call InitADSDK, then send
    /// requests through ProcessRequest, and close an open dialog with a CloseTransactionRequest.
    /// Every response builder returns a serialized XML string, and an empty string is what callers
    /// get after any caught exception.
    /// </summary>
    public class ADSDKBraraVoSimultorProvider : IIxriNorProvider
    {
        /// <summary>
        /// Used in both directions. DeserializeResponse turns an incoming request string into the
        /// typed request object, and SerializeRequest turns response objects (and, for logging,
        /// request objects) into XML. Every SerializeRequest call in this class passes true as the
        /// second argument, so all output shares one format.
        /// </summary>
        private readonly IRequestResponseSerializer serializer;
        /// <summary>
        /// Receives both normal response dumps from GenerateLogInfo and exception text from
        /// ExecptionInfo; everything is written with LogInformation, including failures.
        /// </summary>
        private readonly Logging _logger;
        /// <summary>
        /// Used for two things: to load creditDebitCardDetailList once in the constructor and to
        /// supply GetRandomCreditCardDetails when no card number was entered or for pay-at-table
        /// voids.
        /// </summary>
        private readonly CreditDebitCardDetail creditDebitCard;
        /// <summary>
        /// Used to load giftCardDetailList in the constructor and to supply
        /// GetRandomGiftCardDetails when a gift transaction has no usable listed card.
        /// </summary>
        private readonly GiftCardDetail giftCard;
        /// <summary>
        /// Loaded once in the constructor and searched by CheckCardDetail on number, expiry and
        /// CVV. CheckCardDetail hands back the entry found in this list, and later code writes into
        /// that entry (CVV in CheckCardDetail, Type in the "06" and "05" cases).
        /// </summary>
        private List<CreditDebitCardDetail> creditDebitCardDetailList;
        /// <summary>
        /// Loaded once in the constructor; CheckGiftCardNumber returns the first entry whose
        /// CardNumber equals the entered text exactly.
        /// </summary>
        private List<GiftCardDetail> giftCardDetailList;
        /// <summary>
        /// Cached Environment.NewLine that GenerateLogInfo puts between the log heading and the
        /// response XML.
        /// </summary>
        private readonly string newLine;
        /// <summary>
        /// Raw TIMEOUT text in seconds from the config file. ProcessRequest handles requests
        /// normally only for the exact string "85". Any other value goes to ProcessTimeOut, which
        /// parses it to choose between the two timeout responses or none. It stays null when the
        /// config file does not exist; int.Parse then throws inside ProcessTimeOut and the request
        /// gets an empty string.
        /// </summary>
        private string timeoutValue;
        /// <summary>
        /// Read from the CCTPORT setting. Any value other than "8030" makes every request take the
        /// "BELTETRA NOT READY" path.
        /// </summary>
        private string beltetraPortValue;
        /// <summary>
        /// Read from the CCTDEVICECODE setting. Any value other than "16" makes every request take
        /// the "BELTETRA CONNECTION FAIL" path.
        /// </summary>
        private string beltetraDeviceCodeValue;
        /// <summary>
        /// One Random shared by every Generate* property and the referral-number expressions. Each
        /// read of a property draws fresh values. The upper bound of Next is exclusive, so for
        /// example Next(100, 999) yields 100 to 998 and never 999.
        /// </summary>
        private readonly Random random;
        /// <summary>
        /// Owns the transaction storage file. Approved responses are appended with
        /// WriteXMLResponseTransaction, and later voids, refunds and adjustments find the original
        /// with SelectTransactionNode by identifier and ticket number. Voids remove the original
        /// with RemoveTransactionNode before writing their own record.
        /// </summary>
        private readonly XMLTransactionResponse xmlTransactionsResponse;
        /// <summary>
        /// Assigned only in InitADSDK. Every storage call in this class passes this path, so
        /// transactions handled before InitADSDK hand the storage helper a null path.
        /// </summary>
        private string xmlFilePath;
        /// <summary>
        /// The most recent dialog. Each card transaction replaces it after ShowDialog returns, and
        /// the response code reads the entered data from it (GetData, IsCancelTransaction,
        /// isStoreAndForwardChecked). Helpers such as GenerateInvalidCVVLengthResponse and
        /// GeneratePayAtTableAdjustResponse read it again, so they must run while it still holds
        /// the current transaction's dialog. ProcessTimeOut and a later CloseTransactionRequest
        /// call Close on it.
        /// </summary>
        private BraraVoDeviceApp braraVoApp;
        #region Private Properties
        /// <summary>
        /// Draws 100 to 998, always three digits. Used only for the pay-at-table adjust sequence
        /// number.
        /// </summary>
        private string GenerateThreeDigitNumber
        {
            get
            {
                return random.Next(100, 999).ToString();
            }
        }

        /// <summary>
        /// Draws 1000 to 9998, always four digits. Callers prefix it with "OK" to form approval
        /// codes such as "OK4821".
        /// </summary>
        private string GenerateFourDigitNumber
        {
            get
            {
                return random.Next(1000, 9999).ToString();
            }
        }

        /// <summary>
        /// Draws 10000 to 9998, always five digits. The most used generator here: batch numbers,
        /// sequence numbers and the base of the "OL"-prefixed approval code.
        /// </summary>
        private string GenerateFiveDigitNumber
        {
            get
            {
                return random.Next(10000, 99999).ToString();
            }
        }

        /// <summary>
        /// Draws 100000 to 999998, always six digits. Used for the pay-at-table batch and sequence
        /// numbers.
        /// </summary>
        private string GenerateSixDigitNumber
        {
            get
            {
                return random.Next(100000, 999999).ToString();
            }
        }

        /// <summary>
        /// Two seven-digit draws (1000000 to 9999998) joined as text, so the result always has
        /// exactly 14 digits, e.g. "4821733" + "1029384" gives "48217331029384". Used for card
        /// identifiers and receipt tokens.
        /// </summary>
        private string GenerateFourteenDigitNumber
        {
            get
            {
                return random.Next(1000000, 9999999).ToString() + random.Next(1000000, 9999999).ToString();
            }
        }

        /// <summary>
        /// Three five-digit draws joined as text, always 15 digits, e.g. "48213" + "10293" +
        /// "77120" gives "482131029377120". Used for transaction identifiers and ticket numbers of
        /// new transactions.
        /// </summary>
        private string GenerateFifteenDigitNumber
        {
            get
            {
                return random.Next(10000, 99999).ToString() + random.Next(10000, 99999).ToString() + random.Next(10000, 99999).ToString();
            }
        }

        /// <summary>
        /// One six-digit and two five-digit draws, 6 + 5 + 5 = 16 digits. Used for gift receipt
        /// tokens and pay-at-table card identifiers.
        /// </summary>
        private string GenerateSixteenDigitNumber
        {
            get
            {
                return random.Next(100000, 999999).ToString() + random.Next(10000, 99999).ToString() + random.Next(10000, 99999).ToString();
            }
        }

        /// <summary>
        /// Three six-digit draws, always 18 digits. Used only as the fallback when a pay-at-table
        /// request carries no original identifier or ticket number.
        /// </summary>
        private string GenerateEighteenDigitNumber
        {
            get
            {
                return random.Next(100000, 999999).ToString() + random.Next(100000, 999999).ToString() + random.Next(100000, 999999).ToString();
            }
        }
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger"></param>
        public ADSDKBraraVoSimultorProvider(Logging logger)
        {
            // All request parsing and response formatting in this class goes through this one
            // serializer instance.
            serializer = new IxriNorRequestResponseXMLSerializer();
            _logger = logger;
            creditDebitCard = new CreditDebitCardDetail();
            giftCard = new GiftCardDetail();
            // Both card lists are read once here; later matching and balance checks see only these
            // loaded copies, never a fresh read of their source.
            giftCardDetailList = giftCard.GetGiftCardDetail();
            creditDebitCardDetailList = creditDebitCard.GetCreditDebitCardDetail();
            newLine = Environment.NewLine;
            random = new Random();
            // The storage helper gets the same logger, so storage and response messages land in
            // one log.
            xmlTransactionsResponse = new XMLTransactionResponse(logger);
            // Runs last, after every other field is set. It can throw (missing setting key,
            // repeated key, non-numeric TIMEOUT), which fails construction. When the config file
            // is absent it returns without setting anything and the three settings stay null.
            CheckConfiguration();
        }

        /// <summary>
        /// Method to call Exit interface
        /// </summary>
        /// <param name="reqStr"></param>
        /// <returns></returns>
        public string ExitADSDK(string reqStr)
        {
            // Replaced inside the try. If deserializing, serializing or logging throws, the catch
            // only logs, respStr stays empty and the caller receives an empty string instead of an
            // XML response.
            BraraVoExitResponse objBraraVoExitResponse = new BraraVoExitResponse();
            string respStr = string.Empty;
            try
            {
                //Deserialize the XML request and assign it to BraraVoExitRequest object
                BraraVoExitRequest objBraraVoExitRequest = serializer.DeserializeResponse<BraraVoExitRequest>(reqStr);
                // Exit is approved with "00000" "APPROVAL" no matter what the request holds. The
                // ?. accesses copy null ids when the request deserializes to null rather than
                // throwing.
                objBraraVoExitResponse = new BraraVoExitResponse
                {
                    APPID = objBraraVoExitRequest?.APPID,
                    CCTID = objBraraVoExitRequest?.CCTID,
                    POSID = objBraraVoExitRequest?.POSID,
                    ResponseCode = "00000",
                    ResponseText = "APPROVAL"
                };

                //Serialize and get the response XML
                respStr = serializer.SerializeRequest(objBraraVoExitResponse, true);
                //Writes the debug info
                _logger.LogInformation(GenerateLogInfo("ExitADSDK", "BraraVoExitResponse", respStr));
            }
            //Writes the Exception occured.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("ExitADSDK", ex)); }

            // Empty string only after a caught exception; otherwise the serialized approval.
            return respStr;
        }

        /// <summary>
        /// Method to call Initialization interface
        /// </summary>
        /// <param name="reqStr"></param>
        /// <returns></returns>
        public string InitADSDK(string reqStr)
        {
            // Runs before the try, so a failure creating the storage file reaches the caller
            // instead of being logged. The returned path is kept in xmlFilePath and used by every
            // later select, write and remove call, which is why InitADSDK must precede card
            // transactions. Each call replaces the path with the one just returned.
            xmlFilePath = xmlTransactionsResponse.CreateXMLTransactionsStorageFile();
            BraraVoInitializationResponse objBraraVoInitializationResponse = new BraraVoInitializationResponse();
            string respStr = string.Empty;
            try
            {
                //Deserialize the XML request and assign it to BraraVoInitializationRequest object
                BraraVoInitializationRequest objBraraVoInitializationReq = serializer.DeserializeResponse<BraraVoInitializationRequest>(reqStr);
                // Initialization is approved with "00000" no matter what the request holds; only
                // the three ids are echoed back.
                objBraraVoInitializationResponse = new BraraVoInitializationResponse
                {
                    APPID = objBraraVoInitializationReq?.APPID,
                    CCTID = objBraraVoInitializationReq?.CCTID,
                    POSID = objBraraVoInitializationReq?.POSID,
                    ResponseCode = "00000",
                    ResponseText = "APPROVAL"
                };

                //Serialize and get the response XML
                respStr = serializer.SerializeRequest(objBraraVoInitializationResponse, true);
                //Writes the debug info
                _logger.LogInformation(GenerateLogInfo("InitADSDK", "BraraVoInitializationResponse", respStr));
            }
            //Writes the Exception occurred.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("InitADSDK", ex)); }

            return respStr;
        }

        /// <summary>
        /// Handles GetUserInputRequest: it shows a dialog built from the request and returns what
        /// was typed and which button was pressed, with approval "00000" and ticket number "1".
        /// ProcessRequest calls it for that root element; it is also public and runs its own try,
        /// so any failure comes back as an empty string.
        /// </summary>
        public string FenletecLookUpSignUpResponse(string reqStr)
        {
            string respStr = string.Empty;
            try
            {
                //Deserialize the XML request and assign it to BraraVoGetUserInputRequest object
                BraraVoGetUserInputRequest transReqDeserialize = serializer.DeserializeResponse<BraraVoGetUserInputRequest>(reqStr);
                // Kept in the shared field so a later CloseTransactionRequest in ProcessRequest
                // closes this dialog as well.
                braraVoApp = new BraraVoDeviceApp(transReqDeserialize);
                braraVoApp.ShowDialog();

                // Read only after ShowDialog returns, so it holds what was entered before the
                // dialog closed.
                TransactionDeviceDataApp cardDetails = braraVoApp.GetData;

                // POSID is read without ?., so a request that deserializes to null throws here and
                // the catch returns an empty string. InputData and ButtonSelection come from the
                // dialog data; a null GetData would likewise throw into the catch.
                BraraVoGetUserInputResponse objBraraVoGetUserInputResponse = new BraraVoGetUserInputResponse
                {
                    POSID = transReqDeserialize.POSID,
                    APPID = transReqDeserialize?.APPID,
                    CCTID = transReqDeserialize?.CCTID,
                    ResponseCode = "00000",
                    ResponseText = "APPROVAL",
                    GaldeNoTicketNum = "1",
                    InputData = cardDetails.LookUpInput,
                    ButtonSelection = cardDetails.LookUpButtonSelection
                };
                //Serialize and get the response XML
                respStr = serializer.SerializeRequest(objBraraVoGetUserInputResponse, true);
                //Writes the debug info
                _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoGetUserInputRequest", respStr));
            }
            //Writes the Exception occured.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("FenletecLookUpSignUpResponse", ex)); }
            return respStr;
        }

        /// <summary>
        /// Method to call the appropriate interfaces based on the request
        /// </summary>
        /// <param name="reqStr"></param>
        /// <returns></returns>
        public string ProcessRequest(string reqStr)
        {
            // respStr never changes and is returned only after a caught exception; resultVal
            // carries the result of the normal path.
            string respStr = string.Empty;
            string resultVal = string.Empty;
            //Handling the Timeout scenario
            if (timeoutValue != "85")
            {
                // Any TIMEOUT other than the exact string "85" diverts every request type. For
                // example "95" returns a timed-out TransRequest response after a 95-second sleep,
                // "60" a response-timeout after 60 seconds, "88" an empty string, and a null value
                // ends in a logged exception. The three checks run in this order, so a bad TIMEOUT
                // hides bad port and device-code settings.
                return ProcessTimeOut(reqStr);
            }
            if (beltetraPortValue != "8030")
            {
                // Reached only with TIMEOUT "85". Checked before the device code, so a wrong port
                // wins when both are wrong.
                return CCTNOTReady(reqStr);
            }
            if (beltetraDeviceCodeValue != "16")
            {
                // Reached only when TIMEOUT and port are both accepted; a wrong device code gives
                // the connection-fail responses.
                return BELTETRAConnectionFailed(reqStr);
            }
            try
            {
                // Parsed only to choose the handler; every case deserializes reqStr again into its
                // own request type. Malformed XML throws here and the catch returns an empty
                // string.
                XDocument doc = XDocument.Parse(reqStr);
                //Geting the original interface name with namespace value
                string s = doc.Root.Name.LocalName;
                // Dispatch compares the local name only, so a root in any namespace still matches.
                // Roots with no case fall to default and return an empty string without logging.
                switch (s)
                {
                    //Trans Request
                    case "TransRequest":
                        // Takes the first PaymentType element anywhere in the document.
                        // Descendants is given a name with no namespace, so it finds only elements
                        // outside any namespace.
                        var paymentTypeResult = doc.Descendants("PaymentType").Select(xml => xml).FirstOrDefault();
                        // When no PaymentType element exists, paymentTypeResult is null and
                        // reading .Value throws; the catch then returns an empty string.
                        if (string.IsNullOrEmpty(paymentTypeResult.Value))
                        {
                            // An empty PaymentType is treated as credit card. reqStr is cleared so
                            // it can be rebuilt from the changed document, because the
                            // deserializer below reads reqStr, not doc.
                            reqStr = string.Empty;
                            paymentTypeResult.SetValue(PaymentType.CreditCard);

                            // Rebuilds the request text by concatenating the document's top-level
                            // nodes. The XML declaration is held by XDocument.Declaration and is
                            // not one of the nodes, so the rebuilt string has none.
                            doc.Nodes().ToList().ForEach((node) =>
                            {
                                reqStr = reqStr + node;
                            });
                        }

                        //Deserialize the XML request and assign it to BraraVoTransRequest object
                        BraraVoTransRequest transReqDeserialize = serializer.DeserializeResponse<BraraVoTransRequest>(reqStr);
                        // && binds tighter than ||, so this reads as (not null and CreditCard) or
                        // (not null and Debit). Both credit and debit are handled by the same
                        // method.
                        if (transReqDeserialize != null && transReqDeserialize.PaymentType == PaymentType.CreditCard || transReqDeserialize != null && transReqDeserialize.PaymentType == PaymentType.Debit)
                        {
                            resultVal = CreditDebitCardResponse(transReqDeserialize);
                            break;
                        }
                        else if (transReqDeserialize != null && transReqDeserialize.PaymentType == PaymentType.GiftCard)
                        {
                            // Gift payments take their own flow, which matches the entered number
                            // against the gift list rather than the credit list.
                            resultVal = GiftCardResponse(transReqDeserialize);
                            break;
                        }
                        // Any other payment type, or a request that deserializes to null, returns
                        // an empty string without logging.
                        resultVal = string.Empty;
                        break;
                    //Close Trans Request
                    case "CloseTransactionRequest":
                        // Closes the dialog left by the previous transaction, if any. The field
                        // keeps the reference, so a second close request calls Close on the same
                        // dialog again.
                        if(braraVoApp!=null)
                        braraVoApp.Close();
                        // Deserialized after the close, so the dialog is closed even when the
                        // request body cannot be read.
                        BraraVoCloseTransactionRequest objBraraVoCloseTransactionRequest = serializer.DeserializeResponse<BraraVoCloseTransactionRequest>(reqStr);

                        // Only CloseReasonCode "APPROVED" gets an approval. Any other reason, or a
                        // missing request, gets "40098" "BELTETRA CONNECTION FAIL".
                        if (objBraraVoCloseTransactionRequest?.CloseReasonCode == "APPROVED")
                        {
                            BraraVoCloseTransactionResponse objBraraVoCloseTransactionResponse = new BraraVoCloseTransactionResponse
                            {
                                POSID = objBraraVoCloseTransactionRequest?.POSID,
                                APPID = objBraraVoCloseTransactionRequest?.APPID,
                                CCTID = objBraraVoCloseTransactionRequest?.CCTID,
                                ResponseCode = "00000",
                                ResponseText = "APPROVAL",
                                ECOMMInfo = new ECOMMInfo()
                            };
                            //Serialize and get the response XML
                            resultVal = serializer.SerializeRequest(objBraraVoCloseTransactionResponse, true);
                            //Writes the debug info
                            _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoCloseTransactionResponse", resultVal));
                            break;
                        }

                        // Every reason other than "APPROVED" gets the same ids echoed with
                        // "40098". BELTETRAConnectionFailed answers a close with "40099" and the
                        // same text, so the two paths differ only by code.
                        BraraVoCloseTransactionResponse objParBraraVoCloseTransactionResponse = new BraraVoCloseTransactionResponse
                        {
                            POSID = objBraraVoCloseTransactionRequest?.POSID,
                            APPID = objBraraVoCloseTransactionRequest?.APPID,
                            CCTID = objBraraVoCloseTransactionRequest?.CCTID,
                            ResponseCode = "40098",
                            ResponseText = "BELTETRA CONNECTION FAIL",
                            ECOMMInfo = new ECOMMInfo()
                        };
                        //Serialize and get the response XML
                        resultVal = serializer.SerializeRequest(objParBraraVoCloseTransactionResponse, true);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoCloseTransactionResponse", resultVal));
                        break;
                    //GetCardBin Request
                    case "GetCardBINRequest":
                        //Deserialize the XML request and assign it to BraraVoGetCardBINRequest object
                        BraraVoGetCardBINRequest objBraraVoGetCardBINRequest = serializer.DeserializeResponse<BraraVoGetCardBINRequest>(reqStr);
                        // GetCardBINRequest is always answered "30006" "Invalid Request Format"
                        // with card type "XXC", empty token fields and "000000" as the validation
                        // result, whatever the request holds. POSID is read without ?., so a
                        // request that deserializes to null throws into the catch.
                        BraraVoGetCardBINResponse objParBraraVoGetCardBINResponse = new BraraVoGetCardBINResponse
                        {
                            POSID = objBraraVoGetCardBINRequest.POSID,
                            APPID = objBraraVoGetCardBINRequest?.APPID,
                            CCTID = objBraraVoGetCardBINRequest?.CCTID,
                            ResponseCode = "30006",
                            ResponseText = "Invalid Request Format",
                            KI = "",
                            KIType = "",
                            CardType = "XXC",
                            CardToken = "",
                            CardEntryMode = "",
                            CardDataSource = "",
                            CardTokenDetailData = "",
                            CardExpiryDate = "",
                            CustomerInfoValidationResult = "000000",
                            CustomerIdentifier = "",
                            DCCOffered = "0"
                        };
                        //Serialize and get the response XML
                        resultVal = serializer.SerializeRequest(objParBraraVoGetCardBINResponse, true);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoGetCardBINResponse", resultVal));
                        break;
                    //ByPassScreen Request
                    case "ByPassScreenRequest":
                        //Deserialize the XML request and assign it to BraraVoBypassScreenRequest object
                        BraraVoBypassScreenRequest objBraraVoBypassScreenRequest = serializer.DeserializeResponse<BraraVoBypassScreenRequest>(reqStr);
                        //Based on userinput returns the appropriate response  
                        if (objBraraVoBypassScreenRequest?.ByPassReason == "APPROVAL")
                        {
                            // Only ByPassReason "APPROVAL" approves. Reading POSID without ?. is
                            // reached only when the ?. test above found a non-null request.
                            BraraVoBypassScreenResponse objBraraVoBypassScreenResponse = new BraraVoBypassScreenResponse
                            {
                                POSID = objBraraVoBypassScreenRequest.POSID,
                                APPID = objBraraVoBypassScreenRequest?.APPID,
                                CCTID = objBraraVoBypassScreenRequest?.CCTID,
                                ResponseCode = "00000",
                                ResponseText = "APPROVAL"
                            };
                            //Serialize and get the response XML
                            resultVal = serializer.SerializeRequest(objBraraVoBypassScreenResponse, true);
                            //Writes the debug info
                            _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoBypassScreenResponse", resultVal));
                            break;
                        }

                        // Any other reason, or a null request, answers "40098" with ids fixed at
                        // "1" instead of echoed from the request.
                        BraraVoBypassScreenResponse objParBraraVoByPassScreenResponse = new BraraVoBypassScreenResponse
                        {
                            POSID = "1",
                            APPID = "1",
                            CCTID = "1",
                            ResponseCode = "40098",
                            ResponseText = "BELTETRA CONNECTION FAIL"
                        };
                        //Serialize and get the response XML
                        resultVal = serializer.SerializeRequest(objParBraraVoByPassScreenResponse, true);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoBypassScreenResponse", resultVal));
                        break;

                    case "CancelLastTransRequest":
                        //Deserialize the XML request and assign it to BraraVoCancelLastTransRequest object
                        BraraVoCancelLastTransRequest objBraraVoCancelLastTransRequest = serializer.DeserializeResponse<BraraVoCancelLastTransRequest>(reqStr);
                        //Based on userinput returns the appropriate response  
                        if (objBraraVoCancelLastTransRequest?.CCTID == "1")
                        {
                            // Cancel-last approves only when the request's CCTID is exactly "1";
                            // "2", or a null request, gets the "40098" answer below. Neither
                            // answer reads or changes the storage file.
                            BraraVoCancelLastTransResponse objBraraVoCancelLastTransResponse = new BraraVoCancelLastTransResponse
                            {
                                POSID = objBraraVoCancelLastTransRequest.POSID,
                                APPID = objBraraVoCancelLastTransRequest?.APPID,
                                CCTID = objBraraVoCancelLastTransRequest?.CCTID,
                                ResponseCode = "00000",
                                ResponseText = "APPROVAL"
                            };
                            //Serialize and get the response XML
                            resultVal = serializer.SerializeRequest(objBraraVoCancelLastTransResponse, true);
                            //Writes the debug info
                            _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoCancelLastTransResponse", resultVal));
                            break;
                        }

                        // Failure answer for every CCTID other than "1"; the ids are echoed, and
                        // the ?. accesses keep a null request from throwing.
                        BraraVoCancelLastTransResponse objParBraraVoCancelLastTransResponse = new BraraVoCancelLastTransResponse
                        {
                            POSID = objBraraVoCancelLastTransRequest?.POSID,
                            APPID = objBraraVoCancelLastTransRequest?.APPID,
                            CCTID = objBraraVoCancelLastTransRequest?.CCTID,
                            ResponseCode = "40098",
                            ResponseText = "BELTETRA CONNECTION FAIL",
                        };
                        //Serialize and get the response XML
                        resultVal = serializer.SerializeRequest(objParBraraVoCancelLastTransResponse, true);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("ProcessRequest", "BraraVoCancelLastTransResponse", resultVal));
                        break;
                    //Fenletec Interface
                    case "GetUserInputRequest":
                        // User-input requests skip the payment-type handling entirely. That method
                        // catches its own exceptions, so a failure comes back here as an empty
                        // resultVal.
                        resultVal = FenletecLookUpSignUpResponse(reqStr);
                        break;
                    // Unknown roots leave resultVal empty; the caller cannot tell them apart from
                    // a caught exception.
                    default:
                        break;
                }
                // Returned from inside the try, so the normal path never reaches the respStr
                // return below.
                return resultVal;
            }

            //Writes the Exception occured.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("ProcessRequest", ex)); }
            return respStr;
        }

        /// <summary>
        /// Method to handle the TiMeOut scenario
        /// </summary>
        /// <param name="reqStr"></param>
        /// <returns></returns>
        private string ProcessTimeOut(string reqStr)
        {
            // Stays empty for every request except a TransRequest with a timeout outside 85 to 90,
            // and after any caught exception.
            string respStr = string.Empty;
            try
            {
                // Parsed before timeoutValue, so both malformed XML and a null or non-numeric
                // TIMEOUT throw into the catch and return an empty string.
                XDocument doc = XDocument.Parse(reqStr);
                // Whole seconds; the sleep below waits config * 1000 ms. "95" parses to 95, while
                // "9.5" or "ninety" throws into the catch.
                int config = int.Parse(timeoutValue); //seconds
                // Above 90 selects the "30002" "Transaction Timed Out - 0052" response with type
                // code "1". Below 85 selects "40003" "RESPONSE TIMEOUT" with an empty type code.
                bool isTimeout = config > 90 ? true : false;
                List<string> lines = new List<string>();
                // Receipt lines exist only for the above-90 case; below 85 the response carries an
                // empty line list.
                if (isTimeout)
                {
                    lines.Add("AMOUNT: 0.00");
                    lines.Add("CARD:     ");
                    lines.Add("APPROVAL CODE:");
                }

                // Values 85 to 90 skip the switch and return an empty string. The string "85"
                // never reaches here, since ProcessRequest handles it normally, but "085" parses
                // to 85 and lands in that empty range.
                if (config > 90 || config < 85)
                {
                    // Only TransRequest gets a timeout response; every other root in the timeout
                    // range returns an empty string.
                    switch (doc.Root.Name.LocalName)
                    {
                        //Trans Request
                        case "TransRequest":
                            //Deserialize the XML request and assign it to BraraVoTransRequest object
                            BraraVoTransRequest transReqDeserialize = serializer.DeserializeResponse<BraraVoTransRequest>(reqStr);
                            // The amount is the part after the first '~', e.g. "A~12.50" gives
                            // "12.50". A total without '~' leaves one element and amount[1]
                            // throws; a null total leaves amount null and also throws. Both end in
                            // the catch.
                            string[] amount = transReqDeserialize?.TransAmountDetails?.TransactionTotal?.Split('~');
                            string transactionType = transReqDeserialize?.TransactionType;
                            // The dialog gets the amount and transaction type; its reference goes
                            // into the shared field so CloseTransactionRequest can reach it.
                            braraVoApp = new BraraVoDeviceApp(amount[1].ToString(), transactionType);
                            braraVoApp.ShowDialog();
                            // The sleep starts only after ShowDialog returns, so the caller waits
                            // for the dialog plus the configured seconds, e.g. 95 s for TIMEOUT 95
                            // or 60 s for TIMEOUT 60.
                            System.Threading.Thread.Sleep(config * 1000);
                            // Ids are fixed at "1" rather than echoed from the request. Identifier
                            // and batch are drawn fresh on every call, and the ticket number is
                            // eighteen zeros. The three isTimeout tests pick the type code,
                            // response code and text described above.
                            BraraVoTransResponse objParBraraVoTransResponse = new BraraVoTransResponse
                            {
                                POSID = "1",
                                APPID = "1",
                                CCTID = "1",
                                TransDetailsData = new TransDetailsData
                                {
                                    TransDetailData = new TransDetailData
                                    {
                                        CardNumber = "",
                                        CardType = "XXC",
                                        TransactionTypeCode = isTimeout ? "1" : "",
                                        CardEntryMode = "",
                                        TransactionAmount = "0.00",
                                        TipAmount = "0.00",
                                        TransactionIdentifier = GenerateFifteenDigitNumber,
                                        ResponseCode = isTimeout ? "30002" : "40003",
                                        ReferralNUM = "",
                                        TransactionResponseText = isTimeout ? "Transaction Timed Out - 0052" : "RESPONSE TIMEOUT",
                                        ApprovalCode = "",
                                        BalanceAmount = "0.00",
                                        TransactionSequenceNumber = "",
                                        CardExpiryDate = "",
                                        CustomerName = "",
                                        CustomerTokenNumber = "",
                                        SignatureReceiptFlag = "0",
                                        EMVFlag = "0",
                                        EMVData = "",
                                        AdditionalReceiptInfo = new AdditionalReceiptInfo
                                        {
                                            Line = lines
                                        },
                                        VoidData = "",
                                        LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                        ReferralDialInformation = "",
                                        OpenToPayCash = "",
                                        OpenToBuy = "",
                                        ProcessorResponseCode = "",
                                        ProcessorMerchantId = "",
                                        ForcedComplianceCode = "",
                                        CardIdentifier = "",
                                        TransactionToken = "",
                                        ReceiptToken = "",
                                        CorpCardToken = "",
                                        EcomToken = "",
                                        FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                        ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                        DCCDetails = new DCCDetails(),
                                        LanguageIndicator = "00",
                                        TotalApprovedAmount = "0.00",
                                        FallbackIndicator = "0",
                                        Reserved1 = "",
                                        Reserved2 = ""
                                    }
                                },
                                BatchNumber = GenerateFiveDigitNumber,
                                GaldeNoTicketNum = "000000000000000000"
                            };
                            //Serialize and get the response XML
                            respStr = serializer.SerializeRequest(objParBraraVoTransResponse, true);

                            //Writes the debug info
                            _logger.LogInformation(GenerateLogInfo("ProcessTimeOut", "BraraVoTimeout", respStr));

                            // Called after the response is built and logged; the field keeps the
                            // reference to the closed dialog.
                            if (braraVoApp != null)
                                braraVoApp.Close();

                            break;

                        default:
                            break;
                    }
                }
            }
            //Writes the Exception occured.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("ProcessTimeOut", ex)); }
            // Empty unless the TransRequest timeout case ran without an exception.
            return respStr;

        }

        /// <summary>
        /// Method to return the appropriate response for credit/debit card based on the user input
        /// </summary>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        public string CreditDebitCardResponse(BraraVoTransRequest transReqDeserialize)
        {
            // Stays empty when TransactionType has no case, and when the inner try catches an
            // exception. The not-supported branches return directly instead of through resStr.
            string resStr = string.Empty;
            // Several branches index amount[1], the part after the first '~': "A~25.00" gives
            // "25.00". A total without '~' makes that index throw.
            string[] amount = transReqDeserialize?.TransAmountDetails?.TransactionTotal?.Split('~');
            string transactionType = transReqDeserialize?.TransactionType;
            // Void "06", adjust "48", "05", and reversal "02" with an original ticket number or
            // identifier open the dialog with no arguments. Every other type opens it with the
            // amount and type.
            if (IsTransactionWithoutCardDetails(transactionType, transReqDeserialize))
            {
                braraVoApp = new BraraVoDeviceApp();
                braraVoApp.ShowDialog();
            }
            else
            {
                // amount[1] is read outside any try in this method, so a total without '~'
                // propagates to ProcessRequest, whose catch logs it and returns an empty string.
                braraVoApp = new BraraVoDeviceApp(amount[1].ToString(), transactionType);
                braraVoApp.ShowDialog();
            }
            //User has not cancelled the transaction
            if (!braraVoApp.IsCancelTransaction)
            {
                // Everything below reads from this one snapshot of the entered card number,
                // expiry, security code, amounts and tip.
                TransactionDeviceDataApp cardDetails = braraVoApp.GetData;

                // Null when no listed card matches. CheckCardDetail ignores the CVV when the
                // entered security code is non-blank and not 3 or 4 characters long.
                CreditDebitCardDetail creditDebitCardDetailsByInput = CheckCardDetail(cardDetails);
                // GetCardType maps a null type to "XXC", so an unmatched card carries "XXC" unless
                // a random card replaces it below.
                string cardType = GetCardType(creditDebitCardDetailsByInput?.Type);
                string maskedCardNumber;
                // Matched cards continue here, and so do unmatched ones for every type except sale
                // "01" and refund "04"; those go to the gift-card check and not-supported
                // responses further down. When an entered number is unmatched,
                // creditDebitCardDetailsByInput stays null, so any later member read on it throws
                // into this block's catch and leaves resStr empty.
                if (creditDebitCardDetailsByInput != null || !IsValidTransactionTypeCode(transactionType))
                {
                    try
                    {
                        // An entered number is masked as typed, even when it matched no listed
                        // card.
                        if (!string.IsNullOrWhiteSpace(cardDetails?.CardNumberProperty))
                        {
                            maskedCardNumber = GetMaskedCardNumber(cardDetails?.CardNumberProperty);
                        }
                        else
                        {
                            //If no card number is entered, generate random valid card details
                            creditDebitCardDetailsByInput = creditDebitCard.GetRandomCreditCardDetails();
                            // A blank entry swaps in a random listed card: it replaces the matched
                            // details, the masked number and the card type, so the rest of the
                            // method runs on that card.
                            maskedCardNumber = GetMaskedCardNumber(creditDebitCardDetailsByInput?.CardNumber);
                            cardType = GetCardType(creditDebitCardDetailsByInput?.Type);
                        }

                        // Five digits, prefixed with "OL" when store-and-forward is checked, e.g.
                        // "48213" becomes "OL48213". It becomes the approval code of sales and
                        // reversals and appears in their receipt lines.
                        string transactionSequenceNumber = GenerateFiveDigitNumber;
                        if (braraVoApp.isStoreAndForwardChecked)
                        {
                            transactionSequenceNumber = "OL" + transactionSequenceNumber;
                        }
                        List<string> lines;
                        // Only "01" counts as a sale at this point. Adjust "48" shares the same
                        // case body but gets zero amounts, type code "7" and approval "000000".
                        bool isSale = transReqDeserialize.TransactionType.Equals("01") ? true : false;
                        // Holds the masked number for a sale and an empty string otherwise. It
                        // fills CardNumber, CustomerTokenNumber, CRMToken and ProcessorToken
                        // below, and a stored original can replace it.
                        string cardTypeCode = isSale ? maskedCardNumber : "";

                        string cardIdentifierValue;
                        string transactionIdentifierValue;
                        string batchNumberValue;
                        string galdeNoTicketNumValue;
                        // Each case builds one response. Approved responses for "01", "48", "04",
                        // "02" and "06" are appended to the storage file, but the "05" response,
                        // the pay-at-table responses and the invalid-CVV response are not.
                        switch (transReqDeserialize.TransactionType)
                        {
                            //Payment initiation request
                            case "01":

                            //Tip Adjust request
                            case "48":
                                // TableProvider true sends both sales and adjusts to the
                                // pay-at-table adjust response. That response reads the dialog
                                // again, is not stored and skips the CVV check.
                                bool isTabHold = transReqDeserialize.TableProvider == true;
                                if (isTabHold)
                                {
                                    resStr = GeneratePayAtTableAdjustResponse(transReqDeserialize);
                                    break;
                                }
                                // Validate CVV
                                if (!IsValidCVVLength(creditDebitCardDetailsByInput.CVV))
                                {
                                    // The length check reads the CVV of the matched or random list
                                    // entry. CheckCardDetail writes an entered code of the wrong
                                    // length into that entry, so code "12" on a listed number and
                                    // expiry matches and then lands here. If no entry is set (an
                                    // unmatched number on "48"), reading .CVV throws into the
                                    // catch.
                                    resStr = GenerateInvalidCVVLengthResponse(transReqDeserialize);
                                    break;
                                }
                                // Fresh identifiers for a new transaction. The stored-original
                                // branch below can replace all four.
                                cardIdentifierValue = GenerateFourteenDigitNumber;
                                transactionIdentifierValue = GenerateFifteenDigitNumber;
                                batchNumberValue =GenerateFiveDigitNumber;
                                galdeNoTicketNumValue = GenerateFifteenDigitNumber;

                                // Both original fields must be non-null; empty strings pass this
                                // test and are handed to the lookup. A stored match supplies card
                                // number, type, card identifier and batch, and the request's
                                // original identifier and ticket number are echoed, so the adjust
                                // carries the same references as the sale.
                                if (transReqDeserialize.OrigGaldeNoTicketNum != null && transReqDeserialize.OrigTransactionIdentifier != null)
                                {
                                    XmlNode result = xmlTransactionsResponse.SelectTransactionNode(xmlFilePath, transReqDeserialize?.OrigTransactionIdentifier, transReqDeserialize?.OrigGaldeNoTicketNum);
                                    // No stored match leaves the fresh identifiers and the card
                                    // data from this transaction in place.
                                    if (result != null)
                                    {
                                        XDocument doc = XDocument.Parse(result.OuterXml);
                                        cardTypeCode = doc.Descendants("CardNumber").FirstOrDefault()?.Value;
                                        cardType = doc.Descendants("CardType").FirstOrDefault()?.Value;

                                        cardIdentifierValue = doc.Descendants("CardIdentifier").FirstOrDefault()?.Value;
                                        transactionIdentifierValue = transReqDeserialize.OrigTransactionIdentifier;
                                        batchNumberValue = doc.Descendants("BatchNumber").FirstOrDefault()?.Value;
                                        galdeNoTicketNumValue = transReqDeserialize.OrigGaldeNoTicketNum;
                                    }
                                }

                                lines = new List<string>();

                                // Sale receipt lines use the dialog amount and the entered number
                                // from index 8 on, e.g. "1234567890123456" gives "90123456". When
                                // the number was blank and a random card was used, Substring(8) on
                                // the short entry throws into the catch, so such a sale returns an
                                // empty string.
                                if (isSale)
                                {
                                    lines.Add("AMOUNT: " + cardDetails.TransactionAmountProperty);
                                    lines.Add("CARD:" + creditDebitCardDetailsByInput.Type + " CREDIT" + cardDetails.CardNumberProperty.Substring(8) + "KEYED");
                                    lines.Add("APPROVAL CODE:" + transactionSequenceNumber);
                                }
                                else
                                {
                                    // Adjust receipt lines carry no amount or card digits; only
                                    // the card type name from the list entry appears.
                                    lines.Add("AMOUNT: 0.00");
                                    lines.Add("CARD:" + creditDebitCardDetailsByInput.Type + " CREDITXXXXKEYED");
                                    lines.Add("APPROVAL CODE:000000");
                                }

                                // Type code "1" for a sale and "7" for an adjust. The amount,
                                // expiry, signature flag "4", a 10 to 12 digit referral number and
                                // processor code "00" are filled only for sales. The tip is the
                                // request's TipAmount unless that is blank or "0.00", in which
                                // case the dialog tip is used. The total approved comes from the
                                // dialog when it returned data.
                                BraraVoTransResponse objParBraraVoTransResponse = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = cardTypeCode,
                                            CardType = cardType,
                                            TransactionTypeCode = isSale ? "1" : "7",
                                            CardEntryMode = "K",
                                            KI = "",
                                            KIType = "",
                                            TransactionAmount = isSale ? cardDetails?.TransactionAmountProperty : "0.00",
                                            TipAmount = (string.IsNullOrWhiteSpace(transReqDeserialize?.TransAmountDetails?.TipAmount.ToString()) || transReqDeserialize?.TransAmountDetails?.TipAmount.ToString() == "0.00") ? cardDetails?.TipProperty : transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = transactionIdentifierValue,
                                            ResponseCode = "00000",
                                            TransactionResponseText = braraVoApp.isStoreAndForwardChecked ? "OFFLINE SALE STORED" : "APPROVAL",
                                            ApprovalCode = (isSale) ? transactionSequenceNumber : "000000",
                                            BalanceAmount = "0.00",
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                                            CardExpiryDate = isSale ? cardDetails?.ExpiryDateProperty : "",
                                            CustomerName = "",
                                            CustomerTokenNumber = cardTypeCode,
                                            SignatureReceiptFlag = isSale ? "4" : "0",
                                            PartialApprovedFlag = "N",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                            ReferralNUM = (isSale) ? random.Next(99999, 999999).ToString() + random.Next(99999, 999999).ToString() : "",
                                            ReferralDialInformation = "",
                                            OpenToPayCash = "",
                                            OpenToBuy = "",
                                            LastPaymentDate = "",
                                            LastPaymentAmount = "",
                                            ProcessorResponseCode = (isSale) ? "00" : "",
                                            GiftCardTypePassCode = "",
                                            ProcessorMerchantId = "",
                                            ForcedComplianceCode = "",
                                            CardIdentifier = cardIdentifierValue,
                                            TransactionToken = "",
                                            ReceiptToken = GenerateFourteenDigitNumber,
                                            CorpCardToken = "",
                                            EcomToken = "",
                                            EcomResponseCode = "",
                                            EcomResponseText = "",
                                            CRMToken = cardTypeCode,
                                            ProcessorToken = cardTypeCode,
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = (isSale) ? "1" : "0" },
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            CashbackAmount = "0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = (cardDetails != null) ? cardDetails?.TotalAmountProperty : amount[1],
                                            FallbackIndicator = "0",
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = batchNumberValue,
                                    GaldeNoTicketNum = galdeNoTicketNumValue
                                };
                                //Writes the debug info
                                _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objParBraraVoTransResponse, true);
                                // Appended after serializing, so a later void, refund or adjust
                                // can find it by identifier and ticket number.
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                break;

                            //Refund request
                            case "04":
                                // Always true inside case "04", so a refund takes the sale-style
                                // branches below: masked number, dialog expiry and signature flag
                                // "4".
                                isSale = transReqDeserialize.TransactionType.Equals("04");
                                // The masked number, e.g. "123456XXXXXX3456". The receipt line
                                // cuts it at index 8, giving "XXXX3456", so a refund receipt never
                                // shows the leading digits.
                                cardTypeCode = isSale ? maskedCardNumber : "";

                                lines = new List<string>();

                                if (isSale)
                                {
                                    lines.Add("AMOUNT: " + cardDetails.TransactionAmountProperty);
                                    lines.Add("CARD:" + creditDebitCardDetailsByInput.Type + " CREDIT" + cardTypeCode.Substring(8) + "KEYED");
                                    lines.Add("APPROVAL CODE:" + transactionSequenceNumber);
                                }
                                else
                                {
                                    lines.Add("AMOUNT: 0.00");
                                    lines.Add("CARD:" + creditDebitCardDetailsByInput.Type + " CREDITXXXXKEYED");
                                    lines.Add("APPROVAL CODE:000000");
                                }

                                // Refund response: type code "3", approval "OK" plus four digits,
                                // amount from the request total instead of the dialog, and
                                // processor code "000". Identifier, card identifier, batch and
                                // ticket are all new, because this case never looks up an
                                // original.
                                BraraVoTransResponse objParParBraraVoTransResponse = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = cardTypeCode,
                                            CardType = cardType,
                                            CardEntryMode = "K",
                                            KI = "",
                                            KIType = "",
                                            TransactionAmount = amount[1].ToString(),
                                            TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = GenerateFifteenDigitNumber,
                                            ResponseCode = "00000",
                                            TransactionTypeCode = "3",
                                            TransactionResponseText = braraVoApp.isStoreAndForwardChecked ? "OFFLINE SALE STORED" : "APPROVAL",
                                            ApprovalCode = "OK" + GenerateFourDigitNumber,
                                            BalanceAmount = "0.00",
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                                            CardExpiryDate = isSale ? cardDetails?.ExpiryDateProperty : "",
                                            CustomerName = "",
                                            CustomerTokenNumber = cardTypeCode,
                                            SignatureReceiptFlag = isSale ? "4" : "0",
                                            PartialApprovedFlag = "N",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                            ReferralNUM = "",
                                            ReferralDialInformation = "",
                                            OpenToPayCash = "",
                                            OpenToBuy = "",
                                            LastPaymentDate = "",
                                            LastPaymentAmount = "",
                                            ProcessorResponseCode = isSale ? "000" : "",
                                            GiftCardTypePassCode = "",
                                            ProcessorMerchantId = "",
                                            ForcedComplianceCode = "",
                                            CardIdentifier = GenerateFourteenDigitNumber,
                                            TransactionToken = "",
                                            ReceiptToken = GenerateFourteenDigitNumber,
                                            CorpCardToken = "",
                                            EcomToken = "",
                                            EcomResponseCode = "",
                                            EcomResponseText = "",
                                            CRMToken = cardTypeCode,
                                            ProcessorToken = cardTypeCode,
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            CashbackAmount = "0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = (cardDetails != null) ? cardDetails?.TotalAmountProperty : amount[1],
                                            FallbackIndicator = "0",
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = GenerateFiveDigitNumber,
                                    GaldeNoTicketNum = GenerateFifteenDigitNumber
                                };
                                //Writes the debug info
                                _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objParParBraraVoTransResponse, true);
                                // Stored like a sale, so the refund itself can later be found in
                                // the storage file.
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                break;

                            //Reversal request
                            case "02":
                                //With the original transaction details, respond using the stored card details
                                if (!string.IsNullOrWhiteSpace(transReqDeserialize?.OrigGaldeNoTicketNum))
                                {
                                    if (!string.IsNullOrWhiteSpace(transReqDeserialize?.OrigTransactionIdentifier))
                                    {
                                        // Both original fields present: the stored transaction
                                        // supplies the card and the method returns at once,
                                        // skipping the empty-response log after the switch. That
                                        // helper runs inside this try, so a missing stored record
                                        // ends in the catch with an empty result.
                                        return GenerateRefundWithoutCardDetails(transReqDeserialize);
                                    }
                                }

                                // With only one or neither original field, a fresh reversal is
                                // built for the entered or random card. Its receipt has amount and
                                // approval code lines but no card line.
                                lines = new List<string>();
                                lines.Add("AMOUNT: " + amount[1].ToString());
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);

                                // Type code "2" with approval code equal to the sequence number.
                                // Expiry and CustomerTokenNumber come from the list entry, so an
                                // entered number with no listed match leaves that entry null and
                                // reading .Expiry throws into the catch.
                                BraraVoTransResponse objParParParBraraVoTransResponse = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = maskedCardNumber,
                                            CardType = cardType,
                                            TransactionTypeCode = "2",
                                            CardEntryMode = "K",
                                            TransactionAmount = amount[1].ToString(),
                                            TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = GenerateFifteenDigitNumber,
                                            ResponseCode = "00000",
                                            TransactionResponseText = "APPROVAL",
                                            ApprovalCode = transactionSequenceNumber,
                                            BalanceAmount = "0.00",
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                                            CardExpiryDate = creditDebitCardDetailsByInput.Expiry,
                                            CustomerName = "",
                                            CustomerTokenNumber = creditDebitCardDetailsByInput.CardNumber,
                                            SignatureReceiptFlag = "4",
                                            PartialApprovedFlag = "N",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                            ReferralNUM = random.Next(99999, 999999).ToString() + random.Next(99999, 999999).ToString(),
                                            ReferralDialInformation = "",
                                            OpenToPayCash = "",
                                            OpenToBuy = "",
                                            LastPaymentDate = "",
                                            LastPaymentAmount="",
                                            GiftCardTypePassCode = "",
                                            ProcessorMerchantId = "",
                                            ProcessorResponseCode = "00",
                                            CardIdentifier = GenerateFourteenDigitNumber,
                                            TransactionToken = "",
                                            ReceiptToken = GenerateFourteenDigitNumber,
                                            CorpCardToken = "",
                                            ForcedComplianceCode = "",
                                            EcomToken = "",
                                            EcomResponseCode = "",
                                            EcomResponseText = "",
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            CashbackAmount = "0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = amount[1].ToString(),
                                            FallbackIndicator = "0",
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = GenerateFiveDigitNumber,
                                    GaldeNoTicketNum = GenerateFifteenDigitNumber
                                };
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objParParParBraraVoTransResponse, true);
                                // Stored before logging, so the reversal can later be found by its
                                // new identifier and ticket number.
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditRefundTransaction", resStr));
                                break;

                            //Void Transaction request
                            case "06":
                                // Pay-at-table voids use a random listed card and neither read nor
                                // change the storage file.
                                bool isTabHoldVoid = transReqDeserialize.TableProvider == true;
                                if (isTabHoldVoid)
                                {
                                    resStr = GeneratePayAtTableVoidResponse(transReqDeserialize);
                                    break;
                                }
                                // Finds the original by identifier and ticket number. With no
                                // match the node is null and reading OuterXml throws into the
                                // catch, so the void returns an empty string.
                                XmlNode voidResultNode = xmlTransactionsResponse.SelectTransactionNode(xmlFilePath, transReqDeserialize.OrigTransactionIdentifier, transReqDeserialize.OrigGaldeNoTicketNum);
                                XDocument docVoidTransResult = XDocument.Parse(voidResultNode.OuterXml);
                                cardTypeCode = docVoidTransResult.Descendants("CardNumber").FirstOrDefault()?.Value;
                                // Writes the stored card type into the current list entry, which
                                // is the same entry in creditDebitCardDetailList when
                                // CheckCardDetail matched. If no entry is set, this assignment
                                // throws into the catch.
                                creditDebitCardDetailsByInput.Type = docVoidTransResult.Descendants("CardType").FirstOrDefault()?.Value;

                                lines = new List<string>();
                                lines.Add("AMOUNT: " + amount[1].ToString());
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);

                                // Void response: type code "5". Identifier, sequence number,
                                // expiry, batch and ticket number come from the original, so the
                                // void carries the original's references; the amount comes from
                                // the request total.
                                BraraVoTransResponse voidObjParParParBraraVoTransResponse = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = cardTypeCode,
                                            CardType = creditDebitCardDetailsByInput.Type,
                                            TransactionTypeCode = "5",
                                            CardEntryMode = "K",
                                            TransactionAmount = amount[1].ToString(),
                                            TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = transReqDeserialize.OrigTransactionIdentifier,
                                            ResponseCode = "00000",
                                            TransactionResponseText = "APPROVAL",
                                            ApprovalCode = transactionSequenceNumber,
                                            BalanceAmount = "0.00",
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = transReqDeserialize?.OrigTransactionIdentifier,
                                            CardExpiryDate = docVoidTransResult.Descendants("CardExpiryDate").FirstOrDefault()?.Value,
                                            CustomerName = "",
                                            CustomerTokenNumber = "",
                                            SignatureReceiptFlag = "0",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                            ProcessorResponseCode = "00",
                                            ForcedComplianceCode = "",
                                            EcomToken = "",
                                            EcomResponseCode = "",
                                            EcomResponseText = "",
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            ECOMMInfo = new ECOMMInfo { CVVResult = "0" },
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            CashbackAmount = "0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = amount[1].ToString(),
                                            FallbackIndicator = "0",
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = docVoidTransResult.Descendants("BatchNumber").FirstOrDefault()?.Value,
                                    GaldeNoTicketNum = transReqDeserialize?.OrigGaldeNoTicketNum
                                };
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(voidObjParParParBraraVoTransResponse, true);
                                // The original is removed by identifier before the void is
                                // appended. The void record carries the same identifier and ticket
                                // number.
                                xmlTransactionsResponse.RemoveTransactionNode(xmlFilePath, transReqDeserialize?.OrigTransactionIdentifier);
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoVoidTransaction", resStr));
                                break;

                            //Refund with card details
                            case "05":
                                // Same lookup as the void; a missing original throws at OuterXml
                                // and the catch returns an empty string.
                                XmlNode refundResultNode = xmlTransactionsResponse.SelectTransactionNode(xmlFilePath, transReqDeserialize.OrigTransactionIdentifier, transReqDeserialize.OrigGaldeNoTicketNum);
                                XDocument docRefundTransResult = XDocument.Parse(refundResultNode.OuterXml);
                                cardTypeCode = docRefundTransResult.Descendants("CardNumber").FirstOrDefault()?.Value;
                                creditDebitCardDetailsByInput.Type = docRefundTransResult.Descendants("CardType").FirstOrDefault()?.Value;

                                lines = new List<string>();
                                lines.Add("AMOUNT: " + amount[1].ToString());
                                // The stored number is usually already masked, so cutting it at
                                // index 8 gives e.g. "XXXX3456" and the line reads "CARD:IND
                                // CREDIT XXXX3456 KEYED" for type "IND".
                                lines.Add("CARD:" + creditDebitCardDetailsByInput.Type + " CREDIT " + cardTypeCode.Substring(8) + " KEYED");
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);

                                // Type code "4" with approval "000000". The original identifier,
                                // card identifier, receipt token, batch and ticket number are
                                // reused. This response is returned without being appended to
                                // storage, and the original stays in place.
                                BraraVoTransResponse objParParParParBraraVoTransResponse = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = cardTypeCode,
                                            CardType = creditDebitCardDetailsByInput.Type,
                                            CardEntryMode = "K",
                                            KI = "",
                                            KIType = "",
                                            TransactionAmount = amount[1].ToString(),
                                            TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = transReqDeserialize.OrigTransactionIdentifier,
                                            ResponseCode = "00000",
                                            TransactionTypeCode = "4",
                                            TransactionResponseText = braraVoApp.isStoreAndForwardChecked ? "OFFLINE SALE STORED" : "APPROVAL",
                                            ApprovalCode = "000000",
                                            BalanceAmount = "0.00",
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                                            CardExpiryDate = "",
                                            CustomerName = "",
                                            CustomerTokenNumber = cardTypeCode,
                                            SignatureReceiptFlag = "4",
                                            PartialApprovedFlag = "N",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                            ReferralNUM = "",
                                            ReferralDialInformation = "",
                                            OpenToPayCash = "",
                                            OpenToBuy = "",
                                            LastPaymentDate = "",
                                            LastPaymentAmount ="",
                                            ProcessorResponseCode = "",
                                            GiftCardTypePassCode = "",
                                            ProcessorMerchantId = "",
                                            ForcedComplianceCode = "",
                                            CardIdentifier = docRefundTransResult.Descendants("CardIdentifier").FirstOrDefault()?.Value,
                                            TransactionToken = "",
                                            ReceiptToken = docRefundTransResult.Descendants("ReceiptToken").FirstOrDefault()?.Value,
                                            CorpCardToken = "",
                                            EcomToken = "",
                                            EcomResponseCode = "",
                                            EcomResponseText = "",
                                            CRMToken = cardTypeCode,
                                            ProcessorToken = cardTypeCode,
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            CashbackAmount = "0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = amount[1].ToString(),
                                            FallbackIndicator = "0",
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = docRefundTransResult.Descendants("BatchNumber").FirstOrDefault()?.Value,
                                    GaldeNoTicketNum = transReqDeserialize.OrigGaldeNoTicketNum
                                };
                                //Writes the debug info
                                _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objParParParParBraraVoTransResponse, true);
                                // Leaves the switch with resStr set; the shared log call below
                                // still runs.
                                break;

                            // Types with no case leave resStr empty, so the caller receives an
                            // empty string.
                            default:
                                break;
                        }
                        // Runs after every case that breaks, default included, and logs a
                        // serialized empty BraraVoTransResponse rather than resStr. The "02" early
                        // return skips it.
                        _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoEmptyTransaction", serializer.SerializeRequest(new BraraVoTransResponse(), true)));
                    }
                    //Writes the Exception occured.
                    catch (Exception ex) { _logger.LogInformation(ExecptionInfo("CreditDebitCardResponse", ex)); }
                }
                else
                {
                    //Gift card number entered for a credit/debit transaction, respond with card not supported
                    if (CheckGiftCardNumber(cardDetails?.CardNumberProperty) != null)
                    {
                        // Reached for an unmatched sale or refund. A listed gift number entered on
                        // a credit transaction gets "10021" "CARD NOT SUPPORTED" with card type
                        // "GCC" and type code "42". There is no try here, so a failure such as a
                        // total without '~' propagates to ProcessRequest's catch.
                        List<string> lines = new List<string>();
                        lines.Add("AMOUNT:" + amount[1].ToString());
                        // The gift mask keeps six leading characters and everything from index 15.
                        // Cutting it at 11 leaves "XXXX" and the last four of a 19-character
                        // number.
                        lines.Add("CARD:GIFT " + GetMaskedGiftCardNumber(cardDetails.CardNumberProperty).Substring(11) + " KEYED");
                        lines.Add("APPROVAL CODE:");
                        // The card number and token carry the entered number as typed; the amount
                        // and tip come from the dialog. The response is returned without being
                        // stored.
                        BraraVoTransResponse objBraraVoTransResponse = new BraraVoTransResponse
                        {
                            POSID = transReqDeserialize?.POSID,
                            APPID = transReqDeserialize?.APPID,
                            CCTID = transReqDeserialize?.CCTID,
                            TransDetailsData = new TransDetailsData
                            {
                                TransDetailData = new TransDetailData
                                {
                                    CardNumber = cardDetails?.CardNumberProperty,
                                    CardType = "GCC",
                                    TransactionTypeCode = "42",
                                    CardEntryMode = "K",
                                    KI = "",
                                    KIType = "",
                                    TransactionAmount = cardDetails?.TransactionAmountProperty,
                                    TipAmount = cardDetails?.TipProperty,
                                    TransactionIdentifier = GenerateFifteenDigitNumber,
                                    ResponseCode = "10021",
                                    TransactionResponseText = "CARD NOT SUPPORTED",
                                    ApprovalCode = "",
                                    BalanceAmount = "0.00",
                                    AuthAVSResult = "",
                                    TransactionSequenceNumber = GenerateFiveDigitNumber,
                                    CustomerName = "",
                                    CustomerTokenNumber = cardDetails?.CardNumberProperty,
                                    SignatureReceiptFlag = "0",
                                    AdditionalReceiptInfo = new AdditionalReceiptInfo
                                    {
                                        Line = lines
                                    },
                                    PartialApprovedFlag = "",
                                    EMVFlag = "0",
                                    EMVData = "",
                                    VoidData = "",
                                    LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                    ReferralNUM = "",
                                    ReferralDialInformation = "",
                                    OpenToPayCash = "",
                                    OpenToBuy = "",
                                    LastPaymentDate="",
                                    LastPaymentAmount="",
                                    ProcessorResponseCode = "",
                                    GiftCardTypePassCode = "",
                                    ProcessorMerchantId = "",
                                    ForcedComplianceCode = "",
                                    CardIdentifier = "",
                                    TransactionToken = "",
                                    ReceiptToken = "",
                                    CorpCardToken = "",
                                    EcomToken = "",
                                    EcomResponseCode="",
                                    EcomResponseText="",
                                    CRMToken="",
                                    ProcessorToken="",
                                    FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                    ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "" },
                                    DCCDetails = new DCCDetails { DCCOffered = "0" },
                                    CashbackAmount="0.00",
                                    LanguageIndicator = "00",
                                    TotalApprovedAmount = "0.00",
                                    FallbackIndicator = "0",
                                    Reserved1 = "",
                                    Reserved2 = ""
                                }
                            },
                            BatchNumber = GenerateFiveDigitNumber,
                            GaldeNoTicketNum = "000000000000000000",
                            ResponseCode = "10021",
                            ResponseText = "CARD NOT SUPPORTED"
                        };

                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));
                        // Returns before the method's shared cancel handling and its final resStr
                        // return.
                        return serializer.SerializeRequest(objBraraVoTransResponse, true);
                    }
                    //Card details are not matching, respond with card not supported
                    maskedCardNumber = string.IsNullOrWhiteSpace(cardDetails?.CardNumberProperty) ? string.Empty : GetMaskedCardNumber(cardDetails.CardNumberProperty);
                    // Neither a listed credit card nor a listed gift number. cardType is "XXC"
                    // here and GetCardNameByType returns "XXC" for it. A number shorter than 11
                    // characters makes the masking above throw, and this is also outside any try
                    // in this method.
                    List<string> linesLocal = new List<string>();
                    linesLocal.Add("AMOUNT: " + cardDetails.TransactionAmountProperty);
                    // Example: entered "1234567890123456" gives "CARD: XXC CREDIT 90123456 KEYED";
                    // a blank entry gives "CARD: XXC CREDIT  KEYED".
                    linesLocal.Add("CARD: " + GetCardNameByType(cardType) + " CREDIT " + (string.IsNullOrWhiteSpace(cardDetails?.CardNumberProperty) ? string.Empty : cardDetails.CardNumberProperty.Substring(8)) + " KEYED");
                    linesLocal.Add("APPROVAL CODE:");
                    // "10021" "CARD NOT SUPPORTED" at both levels with zero amounts, a fresh card
                    // identifier and eighteen zeros as receipt token. The expiry is echoed from
                    // the dialog, and nothing is stored.
                    BraraVoTransResponse objBraraVoTransResponseNotSupported = new BraraVoTransResponse
                    {
                        POSID = transReqDeserialize?.POSID,
                        APPID = transReqDeserialize?.APPID,
                        CCTID = transReqDeserialize?.CCTID,
                        TransDetailsData = new TransDetailsData
                        {
                            TransDetailData = new TransDetailData
                            {
                                CardNumber = maskedCardNumber,
                                CardType = cardType,
                                TransactionTypeCode = "1",
                                CardEntryMode = "K",
                                KI = "",
                                KIType = "",
                                TransactionAmount = "0.00",
                                TipAmount = "0.00",
                                TransactionIdentifier = GenerateFifteenDigitNumber,
                                ResponseCode = "10021",
                                TransactionResponseText = "CARD NOT SUPPORTED",
                                ApprovalCode = "",
                                BalanceAmount = "0.00",
                                AuthAVSResult = "",
                                TransactionSequenceNumber = GenerateFiveDigitNumber,
                                CustomerName = "",
                                CustomerTokenNumber = maskedCardNumber,
                                CardExpiryDate = cardDetails?.ExpiryDateProperty,
                                SignatureReceiptFlag = "0",
                                PartialApprovedFlag = "N",
                                EMVFlag = "0",
                                EMVData = "",
                                AdditionalReceiptInfo = new AdditionalReceiptInfo
                                {
                                    Line = linesLocal
                                },
                                VoidData = "",
                                LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                ReferralNUM = "",
                                ReferralDialInformation = "",
                                OpenToPayCash = "",
                                OpenToBuy = "",
                                LastPaymentDate="",
                                LastPaymentAmount="",
                                ProcessorResponseCode = "",
                                GiftCardTypePassCode = "",
                                ProcessorMerchantId = "",
                                ForcedComplianceCode = "",
                                CardIdentifier = GenerateFourteenDigitNumber,
                                TransactionToken = "",
                                ReceiptToken = "000000000000000000",
                                CorpCardToken = "",
                                EcomToken = "",
                                EcomResponseCode="",
                                EcomResponseText="",
                                CRMToken = "",
                                ProcessorToken = "",
                                FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                DCCDetails = new DCCDetails { DCCOffered = "0" },
                                CashbackAmount="0.00",
                                LanguageIndicator = "00",
                                TotalApprovedAmount = "0.00",
                                FallbackIndicator = "0",
                                Reserved1 = "",
                                Reserved2 = ""
                            }
                        },
                        BatchNumber = GenerateFiveDigitNumber,
                        GaldeNoTicketNum = "",
                        ResponseCode = "10021",
                        ResponseText = "CARD NOT SUPPORTED"
                    };
                    //Writes the debug info
                    _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));
                    return serializer.SerializeRequest(objBraraVoTransResponseNotSupported, true);
                }
            }
            else
            {
                // Cancelled in the dialog: every type gets the same "30001" response, built before
                // any card matching.
                resStr = CustomerCancelledTransactionResponse(transReqDeserialize);
                _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCustomerCancelledResponse", resStr));
            }

            // Empty when the type had no case or the try caught an exception.
            return resStr;
        }

        /// <summary>
        /// Gift counterpart of CreditDebitCardResponse: pick the dialog, match the entered number
        /// against the gift list, then build a response by transaction type and store most
        /// approvals. A sale with an unlisted gift number instead tries credit-card matching, and a
        /// cancelled dialog gets the shared "30001" response.
        /// </summary>
        public string GiftCardResponse(BraraVoTransRequest transReqDeserialize)
        {
            string requestData = serializer.SerializeRequest(transReqDeserialize, true);
            string resStr = string.Empty;
            string maskedCardNumber;
            BraraVoTransResponse objBraraVoTransResponse = new BraraVoTransResponse();
            // The amount is the part after the first '~', e.g. "A~40.00" gives "40.00"; every case
            // indexes amount[1].
            string[] amount = transReqDeserialize?.TransAmountDetails?.TransactionTotal?.Split('~');
            // Void "06" and refund "21" open the dialog without amount or type. For other types
            // amount[1] is read outside any try, so a total without '~' propagates to
            // ProcessRequest's catch.
            if (transReqDeserialize.TransactionType.Equals("06") || transReqDeserialize.TransactionType.Equals("21"))
            {
                braraVoApp = new BraraVoDeviceApp();
                braraVoApp.ShowDialog();
            }
            else
            {
                braraVoApp = new BraraVoDeviceApp(amount[1].ToString(), transReqDeserialize.TransactionType);
                braraVoApp.ShowDialog();
            }
            // Everything down to the final return depends on the dialog not being cancelled; a
            // cancel skips all gift and balance logic.
            if (!braraVoApp.IsCancelTransaction)
            {
                XDocument doc;
                TransactionDeviceDataApp transactionDetails = braraVoApp.GetData;
                // Exact-match lookup in the gift list; null for a blank number or an unlisted one.
                GiftCardDetail giftCardDetailsByInput = CheckGiftCardNumber(transactionDetails?.CardNumberProperty);
                // Always "GCC" in this method; only the not-supported response below reads it.
                string cardType = GetCardType("GIFT");
                // Only a sale "01" needs a listed gift card. For other types with an unlisted
                // card, the details of a random listed gift card are used.
                if (giftCardDetailsByInput != null || !transReqDeserialize.TransactionType.Equals("01"))
                {
                    try
                    {
                        //If no card number is entered, generate random valid card details
                        if (!string.IsNullOrEmpty(transactionDetails?.CardNumberProperty))
                        {
                            maskedCardNumber = GetMaskedGiftCardNumber(transactionDetails?.CardNumberProperty);
                        }
                        else
                        {
                            // A blank entry takes a random listed gift card; its masked number
                            // replaces the entered one.
                            giftCardDetailsByInput = giftCard.GetRandomGiftCardDetails();
                            maskedCardNumber = GetMaskedGiftCardNumber(giftCardDetailsByInput?.CardNumber);
                        }
                        // Covers a non-sale with an unlisted number: the number entered was masked
                        // above, but balance, type and listed number below come from a random
                        // listed gift card.
                        if (giftCardDetailsByInput == null)
                            giftCardDetailsByInput = giftCard.GetRandomGiftCardDetails();
                        string tipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString();
                        // Approval code built from the balance: "0" plus the balance without its
                        // dot, e.g. "25.00" gives "02500".
                        string transactionSequenceNumber = "0" + giftCardDetailsByInput.Balance.Replace(".", "");
                        List<string> lines = null;
                        string transactionCode = null;
                        string transactionresponseText = "APPROVAL";
                        // Sent as ProcessorResponseCode on sufficient funds; insufficient funds
                        // send "05" instead.
                        string transactionTypeCode = "01";

                        // Compares the dialog amount with the card balance. Convert.ToDecimal of a
                        // null string gives 0, so a missing amount counts as 0; text that is not a
                        // number throws into the catch.
                        GiftCardAmountDetails giftCardAmountDetailsCheckForSufficientFunds = CheckForSufficientFunds(Convert.ToDecimal(transactionDetails?.TransactionAmountProperty), Convert.ToDecimal(giftCardDetailsByInput.Balance), giftCardDetailsByInput?.GiftCardType);
                        bool isGiftCardSufficientFund = giftCardAmountDetailsCheckForSufficientFunds.IsGiftCardSufficientFund;
                        bool isSale = transReqDeserialize.TransactionType.Equals("01") ? true : false;

                        string orderAmount;
                        // SVC sales charge at most the balance. Amount 50.00 on balance 30.00:
                        // CheckForSufficientFunds returns 20.00 left over, and 50.00 − 20.00 =
                        // 30.00 is charged. Amount 10.00: leftover 0, so 10.00 is charged. The
                        // dialog's amount is overwritten with that figure, and the shared response
                        // reads it back.
                        if (isSale)
                        {
                            if (giftCardDetailsByInput?.GiftCardType == "SVC")
                            {
                                decimal orderamt= decimal.Parse(transactionDetails?.TransactionAmountProperty) - giftCardAmountDetailsCheckForSufficientFunds.OrderAmount;
                                orderAmount = orderamt.ToString();
                                transactionDetails.TransactionAmountProperty = orderAmount;
                            }
                            else
                                orderAmount = transactionDetails?.TransactionAmountProperty;
                        }
                        else
                        {
                            // Non-sales use the request total instead of the dialog amount.
                            orderAmount = amount[1].ToString();
                        }
                        // The receipt amount for a sale line: the SVC charge for SVC cards,
                        // otherwise the request total.
                        var appliedAmount = giftCardDetailsByInput?.GiftCardType == "SVC" ? orderAmount : amount[1].ToString();
                        // Cases "21", "17" and "06" build and return their own responses. "01",
                        // "12", "16" and unknown types fall through to the shared response after
                        // the switch; for an unknown type, lines and transactionCode stay null
                        // there.
                        switch (transReqDeserialize.TransactionType)
                        {
                            //Gift Card payment request
                            case "01":
                                lines = new List<string>();
                                lines.Add("AMOUNT:" + appliedAmount);
                                lines.Add("CARD:GIFT " + GetMaskedGiftCardNumber(giftCardDetailsByInput.CardNumber).Substring(11) + " KEYED");
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);
                                // Sale type code "42". Insufficient funds change only the text
                                // here; the shared response turns them into "20006" with zeroed
                                // amounts.
                                transactionCode = "42";
                                if (!isGiftCardSufficientFund)
                                {
                                    transactionresponseText = "Insufficient Funds";
                                }
                                break;
                            //Gift Card sale complete request
                            case "12":
                                // Sale completion "12" prints a zero amount but keeps the
                                // balance-based approval code, with type code "44".
                                lines = new List<string>();
                                lines.Add("AMOUNT:0.00");
                                lines.Add("CARD:GIFT " + GetMaskedGiftCardNumber(giftCardDetailsByInput.CardNumber).Substring(11) + " KEYED");
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);
                                // Only the type code and receipt lines are set; the response
                                // itself is built after the switch.
                                transactionCode = "44";
                                break;

                            //Gift Card refund request
                            case "21":
                                // Refund "21" prints the whole card balance as the amount and
                                // "000000" as approval code.
                                lines = new List<string>();
                                lines.Add("AMOUNT:" + giftCardDetailsByInput.Balance);
                                lines.Add("CARD:GIFT " + GetMaskedGiftCardNumber(giftCardDetailsByInput.CardNumber).Substring(11) + " KEYED");
                                lines.Add("APPROVAL CODE:" + "000000");
                                // Type code "54" with PartialApprovedFlag "Y". Amount and total
                                // approved are the card balance, while card number and tokens come
                                // from the request's CardNumber rather than the dialog.
                                // ProcessorResponseCode is "01" when funds were sufficient,
                                // otherwise "05".
                                BraraVoTransResponse objBraraVoTransResponseGiftRefund = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = transReqDeserialize?.CardNumber,
                                            CardType = "GCC",
                                            TransactionTypeCode = "54",
                                            CardEntryMode = "K",
                                            TransactionAmount = giftCardDetailsByInput.Balance,
                                            TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = GenerateFifteenDigitNumber,
                                            ResponseCode = "00000",
                                            TransactionResponseText = "APPROVAL",
                                            ApprovalCode = "000000",
                                            BalanceAmount = "0.00",
                                            KI="",
                                            KIType="",
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                                            CardExpiryDate = "",
                                            CustomerName = "",
                                            CustomerTokenNumber = transReqDeserialize?.CardNumber,
                                            SignatureReceiptFlag = "0",
                                            PartialApprovedFlag = "Y",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                            ReferralNUM = "",
                                            ReferralDialInformation = "",
                                            OpenToPayCash = "",
                                            OpenToBuy = "",
                                            LastPaymentDate="",
                                            LastPaymentAmount="",
                                            ProcessorResponseCode = isGiftCardSufficientFund ? transactionTypeCode : "05",
                                            GiftCardTypePassCode = "",
                                            ProcessorMerchantId = "",
                                            ForcedComplianceCode = "",
                                            CardIdentifier = "",
                                            TransactionToken = "",
                                            ReceiptToken = GenerateSixteenDigitNumber,
                                            CorpCardToken = "",
                                            EcomToken = "",
                                            EcomResponseCode="",
                                            EcomResponseText="",
                                            CRMToken = transReqDeserialize?.CardNumber,
                                            ProcessorToken = transReqDeserialize?.CardNumber,
                                            CashbackAmount="0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = giftCardDetailsByInput.Balance,
                                            FallbackIndicator = "0",
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = GenerateFiveDigitNumber,
                                    GaldeNoTicketNum = GenerateFifteenDigitNumber
                                };
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objBraraVoTransResponseGiftRefund, true);
                                // Appended to storage like other approvals, then returned without
                                // reaching the shared response.
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                //Writes the debug info
                                _logger.LogInformation(GenerateLogInfo("GiftCardResponse", "BraraVoGiftCardCashoutApprovalTransaction", objBraraVoTransResponseGiftRefund.ToString()));
                                // Returns before the shared response, so the sufficiency text and
                                // zeroing rules there do not apply.
                                return resStr;
                            case "17":
                                lines = new List<string>();
                                lines.Add("AMOUNT:" + amount[1].ToString());
                                lines.Add("CARD:GIFT " + GetMaskedGiftCardNumber(giftCardDetailsByInput.CardNumber).Substring(11) + " KEYED");
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);
                                // Type code "52" for case "17"; unlike "16", this case builds its
                                // own response.
                                transactionCode = "52";
                                // Totals above 100.00 are declined as "20006" "Card Already
                                // Issued" with zero amounts and processor code "21". 150.00 is
                                // declined, while 100.00 is approved with the card balance and
                                // processor code "01".
                                bool cardAlreadyIssued = decimal.Parse(amount[1]) > decimal.Parse("100.00");
                                bool isGiftCardSufficientFundForCashOut = Convert.ToDecimal(giftCardDetailsByInput.Balance) + Convert.ToDecimal(amount[1]) < Convert.ToDecimal("500.00");
                                // The approved form echoes the request total and tip, uses the
                                // balance-based approval code and reports the card balance
                                // unchanged. CustomerTokenNumber is empty, and batch and ticket
                                // are fresh.
                                BraraVoTransResponse objBraraVoTransResponseGift3 = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = maskedCardNumber,
                                            CardType = "GCC",
                                            TransactionTypeCode = "52",
                                            CardEntryMode = "K",
                                            TransactionAmount = cardAlreadyIssued ? "0.00" : amount[1].ToString(),
                                            TipAmount = cardAlreadyIssued ? "0.00" : transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = GenerateFifteenDigitNumber,
                                            ResponseCode = cardAlreadyIssued ? "20006" : "00000",
                                            TransactionResponseText = cardAlreadyIssued ? "Card Already Issued" : transactionresponseText,
                                            ApprovalCode = cardAlreadyIssued ? "" : transactionSequenceNumber,
                                            BalanceAmount = cardAlreadyIssued ? "0.00" : giftCardDetailsByInput.Balance,
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                                            CardExpiryDate = "",
                                            CustomerName = "",
                                            CustomerTokenNumber = "",
                                            SignatureReceiptFlag = "0",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo(),
                                            ProcessorResponseCode = cardAlreadyIssued ? "21" : transactionTypeCode,
                                            ForcedComplianceCode = "",
                                            EcomToken = "",
                                            EcomResponseCode="",
                                            EcomResponseText="",
                                            CashbackAmount="0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = cardAlreadyIssued ? "0.00" : amount[1].ToString(),
                                            FallbackIndicator = "0",
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = GenerateFiveDigitNumber,
                                    GaldeNoTicketNum = GenerateFifteenDigitNumber
                                };
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objBraraVoTransResponseGift3, true);
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                //Writes the debug info
                                _logger.LogInformation(GenerateLogInfo("GiftCardResponse", "BraraVoVoidTransaction", objBraraVoTransResponseGift3.ToString()));
                                return resStr;
                            //Gift Card - Reversal request
                            case "16":
                                // Reversal "16" sets type code "50" and uses the shared response
                                // after the switch, including its sufficiency check.
                                lines = new List<string>();
                                lines.Add("AMOUNT:" + amount[1].ToString());
                                lines.Add("CARD:GIFT " + GetMaskedGiftCardNumber(giftCardDetailsByInput.CardNumber).Substring(11) + " KEYED");
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);
                                // Only transactionCode and lines are decided here; the response is
                                // built after the switch.
                                transactionCode = "50";
                                bool isGiftCardSufficientFundForReversal = Convert.ToDecimal(giftCardDetailsByInput.Balance) + Convert.ToDecimal(amount[1]) < Convert.ToDecimal("500.00");
                                break;
                            //Void Transaction request
                            case "06":
                                // The original is read from storage by identifier and ticket
                                // number. A missing record makes OuterXml throw, and the catch
                                // leaves resStr empty.
                                doc = XDocument.Parse(xmlTransactionsResponse.SelectTransactionNode(xmlFilePath, transReqDeserialize.OrigTransactionIdentifier, transReqDeserialize.OrigGaldeNoTicketNum).OuterXml);
                                lines = new List<string>();
                                lines.Add("AMOUNT:" + amount[1].ToString());
                                lines.Add("APPROVAL CODE:" + transactionSequenceNumber);

                                // Type code "5". The stored card number is masked again, which
                                // needs at least 15 characters. Sequence number, batch and ticket
                                // come from the original. Balance and approval code come from the
                                // listed or random card, and the total approved is zeroed on
                                // insufficient funds.
                                BraraVoTransResponse objBraraVoTransResponseGift5 = new BraraVoTransResponse
                                {
                                    POSID = transReqDeserialize?.POSID,
                                    APPID = transReqDeserialize?.APPID,
                                    CCTID = transReqDeserialize?.CCTID,
                                    TransDetailsData = new TransDetailsData
                                    {
                                        TransDetailData = new TransDetailData
                                        {
                                            CardNumber = GetMaskedGiftCardNumber(doc.Descendants("CardNumber").FirstOrDefault()?.Value),
                                            CardType = "GCC",
                                            TransactionTypeCode = "5",
                                            CardEntryMode = "K",
                                            TransactionAmount = amount[1].ToString(),
                                            TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                            TransactionIdentifier = GenerateFifteenDigitNumber,
                                            ResponseCode = "00000",
                                            TransactionResponseText = transactionresponseText,
                                            ApprovalCode = transactionSequenceNumber,
                                            BalanceAmount = giftCardDetailsByInput.Balance,
                                            AuthAVSResult = "",
                                            TransactionSequenceNumber = doc.Descendants("TransactionSequenceNumber").FirstOrDefault()?.Value,
                                            CardExpiryDate = "",
                                            CustomerName = "",
                                            CustomerTokenNumber = "",
                                            SignatureReceiptFlag = "0",
                                            EMVFlag = "0",
                                            EMVData = "",
                                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                                            {
                                                Line = lines
                                            },
                                            VoidData = "",
                                            LoyaltyInfo = new LoyaltyInfo(),
                                            ProcessorResponseCode = isGiftCardSufficientFund ? transactionTypeCode : "05",
                                            ForcedComplianceCode = "",
                                            EcomToken = "",
                                            EcomResponseCode="",
                                            EcomResponseText="",
                                            CashbackAmount="0.00",
                                            LanguageIndicator = "00",
                                            TotalApprovedAmount = isGiftCardSufficientFund ? amount[1].ToString() : "0.00",
                                            FallbackIndicator = "0",
                                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                            Reserved1 = "",
                                            Reserved2 = ""
                                        }
                                    },
                                    BatchNumber = doc.Descendants("BatchNumber").FirstOrDefault()?.Value,
                                    GaldeNoTicketNum = transReqDeserialize?.OrigGaldeNoTicketNum
                                };
                                //Serialize and get the response XML
                                resStr = serializer.SerializeRequest(objBraraVoTransResponseGift5, true);
                                //Removes the transaction node from XML file and write the void response in its place
                                xmlTransactionsResponse.RemoveTransactionNode(xmlFilePath, transReqDeserialize?.OrigTransactionIdentifier);
                                // The original is removed first, then the void is appended; both
                                // use the request's original identifier and storage path.
                                xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                                _logger.LogInformation(GenerateLogInfo("GiftCardResponse", "BraraVoVoidTransaction", objBraraVoTransResponseGift5.ToString()));
                                return resStr;
                            default:
                                // Unknown types reach the shared response with null lines and a
                                // null type code.
                                break;
                        }

                        // Shared response for "01", "12", "16" and unknown types. Insufficient
                        // funds give "20006", an empty approval code, zero balance and total, and
                        // processor code "05". The balance is the listed balance minus the request
                        // amount, floored at 0: 30.00 − 12.50 gives 17.50, and 30.00 − 40.00 gives
                        // 0.00. A sale shows the listed card number and the SVC-adjusted dialog
                        // amount.
                        BraraVoTransResponse obBraraVoTransPaymentResponse = new BraraVoTransResponse
                        {
                            POSID = transReqDeserialize?.POSID,
                            APPID = transReqDeserialize?.APPID,
                            CCTID = transReqDeserialize?.CCTID,
                            TransDetailsData = new TransDetailsData
                            {
                                TransDetailData = new TransDetailData
                                {
                                    CardNumber = isSale ? giftCardDetailsByInput.CardNumber : maskedCardNumber,
                                    CardType = "GCC",
                                    TransactionTypeCode = transactionCode,
                                    CardEntryMode = "K",
                                    TransactionAmount = isSale ? transactionDetails?.TransactionAmountProperty : amount[1].ToString(),
                                    TipAmount = (string.IsNullOrEmpty(tipAmount) || tipAmount == "0.00") ? transactionDetails?.TipProperty : tipAmount,
                                    TransactionIdentifier = GenerateFifteenDigitNumber,
                                    ResponseCode = isGiftCardSufficientFund ? "00000" : "20006",
                                    TransactionResponseText = transactionresponseText,
                                    ApprovalCode = isGiftCardSufficientFund ? transactionSequenceNumber : "",
                                    BalanceAmount = !isGiftCardSufficientFund ? "0.00" : (Math.Max(Convert.ToDecimal(giftCardDetailsByInput.Balance) - Convert.ToDecimal(amount[1]), Convert.ToDecimal("0.00"))).ToString(),
                                    KI="",
                                    KIType="",
                                    AuthAVSResult = "",
                                    TransactionSequenceNumber = GenerateFiveDigitNumber,
                                    CardExpiryDate = "",
                                    CustomerName = "",
                                    CustomerTokenNumber = isSale ? maskedCardNumber : "",
                                    SignatureReceiptFlag = "0",
                                    PartialApprovedFlag = "N",
                                    EMVFlag = "0",
                                    EMVData = "",
                                    AdditionalReceiptInfo = new AdditionalReceiptInfo
                                    {
                                        Line = lines
                                    },
                                    VoidData = "",
                                    LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                    ReferralNUM = "",
                                    ReferralDialInformation = "",
                                    OpenToPayCash = "",
                                    OpenToBuy = "",
                                    LastPaymentAmount="",
                                    LastPaymentDate="",
                                    //Valid values are - :/,  00, 05, 21
                                    ProcessorResponseCode = isGiftCardSufficientFund ? transactionTypeCode : "05",
                                    GiftCardTypePassCode = "",
                                    ProcessorMerchantId = "",
                                    ForcedComplianceCode = "",
                                    CardIdentifier = "",
                                    TransactionToken = "",
                                    ReceiptToken = giftCardDetailsByInput.CardNumber,
                                    CorpCardToken = "",
                                    EcomToken = "",
                                    EcomResponseCode="",
                                    EcomResponseText="",
                                    CRMToken = isSale ? maskedCardNumber : "",
                                    ProcessorToken = maskedCardNumber,
                                    CashbackAmount="0.00",
                                    LanguageIndicator = isSale ? "" : "00",
                                    TotalApprovedAmount = isGiftCardSufficientFund ? orderAmount : "0.00",
                                    FallbackIndicator = "0",
                                    DCCDetails = new DCCDetails { DCCOffered = "0" },
                                    ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                    FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                    Reserved1 = "",
                                    Reserved2 = ""
                                }
                            },
                            BatchNumber = GenerateFiveDigitNumber,
                            GaldeNoTicketNum = GenerateFifteenDigitNumber
                        };
                        //Serialize and get the response XML
                        resStr = serializer.SerializeRequest(obBraraVoTransPaymentResponse, true);
                        // Appended like the other approvals; insufficient-fund responses are
                        // stored as well.
                        xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("GiftCardResponse", "BraraVoGiftTransaction", resStr));
                    }
                    //Writes the Exception occurred.
                    catch (Exception ex) { _logger.LogInformation(ExecptionInfo("GiftCardResponse", ex)); }
                }
                else
                {
                    // Sale with an unlisted gift number: if the same entered data matches a listed
                    // credit card, the sale is approved with card type "MCC" and type code "1".
                    // The balance is 100.00 minus the dialog total, e.g. total 40.00 gives 60.00.
                    // The response is not stored.
                    if (CheckCardDetail(transactionDetails) != null)
                    {
                        // No receipt lines are set on this response, and the entered card number
                        // is used as typed for the number and token fields.
                        BraraVoTransResponse objBraraVoTransResponse1 = new BraraVoTransResponse
                        {
                            POSID = transReqDeserialize?.POSID,
                            APPID = transReqDeserialize?.APPID,
                            CCTID = transReqDeserialize?.CCTID,
                            TransDetailsData = new TransDetailsData
                            {
                                TransDetailData = new TransDetailData
                                {
                                    CardNumber = transactionDetails.CardNumberProperty,
                                    CardType = "MCC",
                                    TransactionTypeCode = "1",
                                    CardEntryMode = "K",
                                    TransactionAmount = transactionDetails.TransactionAmountProperty,
                                    TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                                    TransactionIdentifier = GenerateFifteenDigitNumber,
                                    ResponseCode = "00000",
                                    TransactionResponseText = "APPROVAL",
                                    ApprovalCode = GenerateFiveDigitNumber,
                                    BalanceAmount = (Convert.ToDecimal("100.00") - Convert.ToDecimal(transactionDetails.TotalAmountProperty)).ToString(),
                                    KI="",
                                    KIType="",
                                    AuthAVSResult = "",
                                    TransactionSequenceNumber = GenerateFiveDigitNumber,
                                    CardExpiryDate = "",
                                    CustomerName = "",
                                    CustomerTokenNumber = transactionDetails.CardNumberProperty,
                                    SignatureReceiptFlag = "4",
                                    PartialApprovedFlag = "N",
                                    EMVFlag = "0",
                                    EMVData = "",
                                    VoidData = "",
                                    LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                    ReferralNUM = "",
                                    ReferralDialInformation = "",
                                    OpenToPayCash = "",
                                    OpenToBuy = "",
                                    LastPaymentDate="",
                                    LastPaymentAmount="",
                                    ProcessorResponseCode = "00",
                                    GiftCardTypePassCode = "",
                                    ProcessorMerchantId = "",
                                    ForcedComplianceCode = "",
                                    CardIdentifier = "",
                                    TransactionToken = "",
                                    ReceiptToken = GenerateSixteenDigitNumber,
                                    CorpCardToken = "",
                                    EcomToken = "",
                                    EcomResponseCode="",
                                    EcomResponseText="",
                                    CRMToken = transactionDetails.CardNumberProperty,
                                    ProcessorToken = transactionDetails.CardNumberProperty,
                                    CashbackAmount="0.00",
                                    LanguageIndicator = "00",
                                    TotalApprovedAmount = transactionDetails.TransactionAmountProperty,
                                    FallbackIndicator = "0",
                                    DCCDetails = new DCCDetails { DCCOffered = "0" },
                                    ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                    FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                    Reserved1 = "",
                                    Reserved2 = ""
                                }
                            },
                            BatchNumber = GenerateFiveDigitNumber,
                            GaldeNoTicketNum = GenerateFifteenDigitNumber,
                            ResponseCode = "00000",
                            ResponseText = "APPROVAL"
                        };
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("GiftCardResponse", "BraraVoGiftTransaction", serializer.SerializeRequest(objBraraVoTransResponse1, true)));
                        // Serialized twice, once for the log and once for the return value; both
                        // strings come from the same object.
                        return serializer.SerializeRequest(objBraraVoTransResponse1, true);
                    }
                    //Card is neither a valid gift card nor a matching credit card, respond with card not supported
                    maskedCardNumber = string.IsNullOrWhiteSpace(transactionDetails?.CardNumberProperty) ? string.Empty : GetMaskedCardNumber(transactionDetails.CardNumberProperty);
                    // Neither a listed gift number nor a listed credit card. cardType is "GCC", so
                    // GetCardNameByType gives "GIFT" and the line reads e.g. "CARD: GIFT CREDIT
                    // 90123456 KEYED". There is no try here, so a short or missing number
                    // propagates to ProcessRequest's catch.
                    List<string> lines = new List<string>();
                    lines.Add("AMOUNT: " + transactionDetails.TransactionAmountProperty);
                    lines.Add("CARD: " + GetCardNameByType(cardType) + " CREDIT " + (string.IsNullOrWhiteSpace(transactionDetails?.CardNumberProperty) ? string.Empty : transactionDetails.CardNumberProperty.Substring(8)) + " KEYED");
                    lines.Add("APPROVAL CODE:");
                    // Same "10021" "CARD NOT SUPPORTED" shape as the credit path, assigned to the
                    // method's outer response variable; nothing is stored.
                    objBraraVoTransResponse = new BraraVoTransResponse
                    {
                        POSID = transReqDeserialize?.POSID,
                        APPID = transReqDeserialize?.APPID,
                        CCTID = transReqDeserialize?.CCTID,
                        TransDetailsData = new TransDetailsData
                        {
                            TransDetailData = new TransDetailData
                            {
                                CardNumber = maskedCardNumber,
                                CardType = cardType,
                                TransactionTypeCode = "1",
                                CardEntryMode = "K",
                                KI = "",
                                KIType = "",
                                TransactionAmount = "0.00",
                                TipAmount = "0.00",
                                TransactionIdentifier = GenerateFifteenDigitNumber,
                                ResponseCode = "10021",
                                TransactionResponseText = "CARD NOT SUPPORTED",
                                ApprovalCode = "",
                                BalanceAmount = "0.00",
                                AuthAVSResult = "",
                                TransactionSequenceNumber = GenerateFiveDigitNumber,
                                CustomerName = "",
                                CustomerTokenNumber = maskedCardNumber,
                                CardExpiryDate = transactionDetails?.ExpiryDateProperty,
                                SignatureReceiptFlag = "0",
                                PartialApprovedFlag = "N",
                                EMVFlag = "0",
                                EMVData = "",
                                AdditionalReceiptInfo = new AdditionalReceiptInfo
                                {
                                    Line = lines
                                },
                                VoidData = "",
                                LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                ReferralNUM = "",
                                ReferralDialInformation = "",
                                OpenToPayCash = "",
                                OpenToBuy = "",
                                LastPaymentDate="",
                                LastPaymentAmount="",
                                ProcessorResponseCode = "",
                                GiftCardTypePassCode = "",
                                ProcessorMerchantId = "",
                                ForcedComplianceCode = "",
                                CardIdentifier = GenerateFourteenDigitNumber,
                                TransactionToken = "",
                                ReceiptToken = "000000000000000000",
                                CorpCardToken = "",
                                EcomToken = "",
                                EcomResponseCode="",
                                EcomResponseText="",
                                CRMToken = "",
                                ProcessorToken = "",
                                FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                DCCDetails = new DCCDetails { DCCOffered = "0" },
                                CashbackAmount="0.00",
                                LanguageIndicator = "00",
                                TotalApprovedAmount = "0.00",
                                FallbackIndicator = "0",
                                Reserved1 = "",
                                Reserved2 = ""
                            }
                        },
                        BatchNumber = GenerateFiveDigitNumber,
                        GaldeNoTicketNum = "",
                        ResponseCode = "10021",
                        ResponseText = "CARD NOT SUPPORTED"
                    };

                    //Writes the debug info
                    _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));
                    // Logged under the credit method name, then returned directly.
                    return serializer.SerializeRequest(objBraraVoTransResponse, true);
                }
            }
            else
            {
                // Cancelled in the dialog: the shared "30001" response, whatever the gift
                // transaction type.
                resStr = CustomerCancelledTransactionResponse(transReqDeserialize);
                //Writes the debug info
                _logger.LogInformation(GenerateLogInfo("GiftCardResponse", "BraraVoCustomerCancelledResponse", resStr));
            }

            // Empty when the try caught an exception; every other gift path returns or sets
            // resStr.
            return resStr;
        }

        /// <summary>
        /// Method to check whether the card has sufficient fund to perform the transaction
        /// </summary>
        /// <param name="orderAmount"></param>
        /// <param name="giftCardBalance"></param>
        /// <param name="giftCardType"></param>
        /// <returns></returns>
        private GiftCardAmountDetails CheckForSufficientFunds(decimal orderAmount, decimal giftCardBalance, string giftCardType)
        {
            // The second result travels back through GiftCardAmountDetails, since orderAmount is a
            // value parameter and changes to it are local.
            bool sufficientFunds;
            // SVC cards always count as sufficient, and the returned amount is what the balance
            // cannot cover: 50.00 against 30.00 gives 20.00, and 10.00 against 30.00 gives 0.
            if (giftCardType == "SVC")
            {
                if (orderAmount > giftCardBalance)
                {
                    orderAmount = orderAmount - giftCardBalance;
                }
                else
                {
                    orderAmount = 0;
                }
                sufficientFunds = true;
            }
            else
            {
                // Other card types need the amount strictly below the balance: 29.99 against 30.00
                // passes, while 30.00 against 30.00 fails. The amount is returned unchanged for
                // them.
                sufficientFunds = orderAmount < giftCardBalance ? true : false;
            }


            // The constructor takes the sufficiency flag first and the amount second; callers read
            // IsGiftCardSufficientFund and OrderAmount from it.
            return new GiftCardAmountDetails(sufficientFunds, orderAmount);
        }

        /// <summary>
        /// Method to return 123456XXXXXXXXX1234 kind of format for gift card number
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private string GetMaskedGiftCardNumber(string number)
        {
            // Keeps six leading characters and everything from index 15, so a 19-character number
            // shows 6 + 9 X + 4. Exactly 15 characters gives 6 + 9 X with nothing after. Shorter
            // input throws ArgumentOutOfRangeException and null throws NullReferenceException;
            // callers depend on surrounding catch blocks for that.
            return number.Substring(0, 6) + "XXXXXXXXX" + number.Substring(15);
        }

        /// <summary>
        /// Method to return 123456XXXXXX1234 kind of format for regular card number
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private string GetMaskedCardNumber(string number)
        {
            // Sixteen characters: six leading, "XXXXXX", last four, e.g. "1234567890123456" gives
            // "123456XXXXXX3456".
            if (number.Length.Equals(16))
            {
                return number.Substring(0, 6) + "XXXXXX" + number.Substring(12);
            }
            else
            {
                // Any other length keeps six leading characters, five X and everything from index
                // 11; 15 characters give 6 + 5 + 4. Lengths below 11 throw
                // ArgumentOutOfRangeException and null throws NullReferenceException.
                return number.Substring(0, 6) + "XXXXX" + number.Substring(11);
            }

        }

        /// <summary>
        /// Generates the generic log info
        /// </summary>
        /// <param name="method"></param>
        /// <param name="transactionType"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public string GenerateLogInfo(string method, string transactionType, string response)
        {
            // Only transactionType and response appear in the text. ("ExitADSDK",
            // "BraraVoExitResponse", xml) gives "method: Sending BraraVoExitResponse Simulator
            // response:" followed by a newline and the XML.
            return "method: Sending " + transactionType + " Simulator response:" + newLine + response;
        }

        /// <summary>
        /// Generates the generic exception log info
        /// </summary>
        /// <param name="method"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        public string ExecptionInfo(string method, Exception ex)
        {
            // The method name is appended directly after "in", e.g. "ExitADSDK" gives "method:
            // Exception occured inExitADSDK Simulator" followed by ex.ToString(), which includes
            // the stack trace.
            return "method: Exception occured in" + method + " Simulator" + ex.ToString();
        }

        /// <summary>
        /// Method to check if the gift card number is valid against gift card list
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private GiftCardDetail CheckGiftCardNumber(string number)
        {
            // Exact, case-sensitive comparison on the full number; the first listed match wins,
            // and blank or null input returns null without searching.
            if (!string.IsNullOrEmpty(number))
                return giftCardDetailList.FirstOrDefault(item => item.CardNumber == number);
            return null;
        }

        /// <summary>
        /// Method to check if the credit or debit card has matching details
        /// </summary>
        /// <param name="cardDetails"></param>
        /// <returns></returns>
        private CreditDebitCardDetail CheckCardDetail(TransactionDeviceDataApp cardDetails)
        {
            // Null input returns null; every caller handles a null result as no match.
            if (cardDetails != null)
            {
                // A blank security code skips the special case and goes to the three-field match
                // below.
                if (!string.IsNullOrWhiteSpace(cardDetails?.SecurityCodeProperty))
                {
                    // A non-blank code that is not 3 or 4 characters long matches on number and
                    // expiry only. CreditDebitCardResponse then rejects it through
                    // IsValidCVVLength with "INVALID CVV LENGTH" instead of treating it as an
                    // unknown card.
                    if (cardDetails?.SecurityCodeProperty.Length != 3 && cardDetails?.SecurityCodeProperty.Length != 4)
                    {
                        // The matched list entry takes the entered code as its CVV, e.g. "12" on a
                        // listed number and expiry returns that entry with CVV "12". Later lookups
                        // in this instance see the changed entry.
                        var creditDebitCardDetailsByInput = creditDebitCardDetailList.FirstOrDefault(item => item.CardNumber == cardDetails.CardNumberProperty && item.Expiry == cardDetails.ExpiryDateProperty);
                        if (creditDebitCardDetailsByInput != null)
                            creditDebitCardDetailsByInput.CVV = cardDetails.SecurityCodeProperty;
                        return creditDebitCardDetailsByInput;
                    }
                }
                // A code of 3 or 4 characters, or a blank one, must match number, expiry and CVV
                // exactly; any difference gives null.
                return creditDebitCardDetailList.FirstOrDefault(item => item.CardNumber == cardDetails.CardNumberProperty && item.Expiry == cardDetails.ExpiryDateProperty && item.CVV == cardDetails.SecurityCodeProperty);
            }
            return null;
        }

        /// <summary>
        /// Method to get the card type code by card name
        /// </summary>
        /// <param name="cardType"></param>
        /// <returns></returns>
        private string GetCardType(string cardType)
        {
            string type = string.Empty;
            // Maps card names to the response codes. Any other name, including null from an
            // unmatched card, becomes "XXC".
            switch (cardType)
            {
                case "MASTERCARD":
                    type = "MCC";
                    break;
                case "GIFT":
                    type = "GCC";
                    break;
                case "JCB":
                    type = "JCB";
                    break;
                case "DEBIT":
                    type = "DCC";
                    break;
                case "VISA":
                    type = "VIC";
                    break;
                case "DISCOVER":
                    type = "NVC";
                    break;
                case "AMEX":
                    type = "AXC";
                    break;
                case "IND":
                    type = "IND";
                    break;
                default:
                    type = "XXC";
                    break;

            }
            return type;
        }

        /// <summary>
        /// Method to get the card name by card type code
        /// </summary>
        /// <param name="cardType"></param>
        /// <returns></returns>
        private string GetCardNameByType(string cardType)
        {
            string type = string.Empty;
            // Reverse of GetCardType, used for receipt lines. "XXC" and unknown codes both come
            // back as "XXC", so an unmatched card prints "XXC" as its name.
            switch (cardType)
            {
                case "MCC":
                    type = "MASTERCARD";
                    break;
                case "GCC":
                    type = "GIFT";
                    break;
                case "JCB":
                    type = "JCB";
                    break;
                case "DCC":
                    type = "DEBIT";
                    break;
                case "VIC":
                    type = "VISA";
                    break;
                case "NVC":
                    type = "DISCOVER";
                    break;
                case "AXC":
                    type = "AMEX";
                    break;
                case "IND":
                    type = "IND";
                    break;
                default:
                    type = "XXC";
                    break;

            }
            return type;
        }

        /// <summary>
        /// Handling BELTETRA Port Number Not Ready Scenario
        /// </summary>
        /// <param name="reqStr"></param>
        /// <returns></returns>
        private string CCTNOTReady(string reqStr)
        {
            // Empty receipt list for the TransRequest response; the not-ready answer carries no
            // lines.
            List<string> lines = new List<string>();
            string respStr = string.Empty;
            try
            {
                XDocument doc = XDocument.Parse(reqStr);
                string rootName = doc.Root.Name.LocalName;
                // Only TransRequest and CloseTransactionRequest are answered; every other root
                // falls out of the switch and returns an empty string.
                switch (rootName)
                {
                    //Trans Request
                    case "TransRequest":
                        // Three-second delay before the transaction reply; the close reply below
                        // returns at once.
                        System.Threading.Thread.Sleep(3000);
                        // Ids are fixed at "1" instead of echoed. Response "40099" "BELTETRA NOT
                        // READY" with empty type code, zero amounts, fresh identifier and batch,
                        // and eighteen zeros as ticket number.
                        BraraVoTransResponse transResponse = new BraraVoTransResponse
                        {
                            POSID = "1",
                            APPID = "1",
                            CCTID = "1",
                            TransDetailsData = new TransDetailsData
                            {
                                TransDetailData = new TransDetailData
                                {
                                    CardNumber = "",
                                    CardType = "XXC",
                                    TransactionTypeCode = "",
                                    CardEntryMode = "",
                                    TransactionAmount = "0.00",
                                    TipAmount = "0.00",
                                    TransactionIdentifier =GenerateFifteenDigitNumber,
                                    ResponseCode = "40099",
                                    ReferralNUM = "",
                                    TransactionResponseText = "BELTETRA NOT READY",
                                    ApprovalCode = "",
                                    BalanceAmount = "0.00",
                                    TransactionSequenceNumber = "",
                                    CardExpiryDate = "",
                                    CustomerName = "",
                                    CustomerTokenNumber = "",
                                    SignatureReceiptFlag = "0",
                                    EMVFlag = "0",
                                    EMVData = "",
                                    AdditionalReceiptInfo = new AdditionalReceiptInfo
                                    {
                                        Line = lines
                                    },
                                    VoidData = "",
                                    LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                    ReferralDialInformation = "",
                                    OpenToPayCash = "",
                                    OpenToBuy = "",
                                    ProcessorResponseCode = "",
                                    ProcessorMerchantId = "",
                                    ForcedComplianceCode = "",
                                    CardIdentifier = "",
                                    TransactionToken = "",
                                    ReceiptToken = "",
                                    CorpCardToken = "",
                                    EcomToken = "",
                                    FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                    ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                    DCCDetails = new DCCDetails(),
                                    LanguageIndicator = "",
                                    TotalApprovedAmount = "",
                                    FallbackIndicator = "",
                                    Reserved1 = "",
                                    Reserved2 = ""
                                }
                            },
                            BatchNumber = GenerateFiveDigitNumber,
                            GaldeNoTicketNum = "000000000000000000"
                        };
                        respStr = serializer.SerializeRequest(transResponse, true);
                        _logger.LogInformation(GenerateLogInfo("CCTNOTReady", "BraraVoTimeout", respStr));
                        // Returns straight from the case; respStr is also set for the shared
                        // return below, which only the unmatched roots and a caught exception
                        // reach.
                        return respStr;
                    //Close Trans Request
                    case "CloseTransactionRequest":
                        // Close requests get the same code and text with fixed ids and an empty
                        // ECOMMInfo.
                        BraraVoCloseTransactionResponse objParBraraVoCloseTransactionResponse = new BraraVoCloseTransactionResponse
                        {
                            POSID = "1",
                            APPID = "1",
                            CCTID = "1",
                            ResponseCode = "40099",
                            ResponseText = "BELTETRA NOT READY",
                            ECOMMInfo = new ECOMMInfo()
                        };
                        //Serialize and get the response XML
                        respStr = serializer.SerializeRequest(objParBraraVoCloseTransactionResponse, true);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("CCTNOTReady", "BraraVoTimeout", respStr));
                        return respStr;
                }
            }
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("ProcessRequest", ex)); }
            // Empty for other roots and after an exception, which is logged under the name
            // "ProcessRequest".
            return respStr;

        }

        /// <summary>
        /// Handling BELTETRA Port Number - Connection Failede scenario
        /// </summary>
        /// <param name="reqStr"></param>
        /// <returns></returns>
        private string BELTETRAConnectionFailed(string reqStr)
        {
            List<string> lines = new List<string>();
            string respStr = string.Empty;
            try
            {
                XDocument doc = XDocument.Parse(reqStr);
                string rootName = doc.Root.Name.LocalName;
                // Same dispatch as CCTNOTReady: transaction and close requests only, others get an
                // empty string.
                switch (rootName)
                {
                    //Trans Request
                    case "TransRequest":
                        // Same three-second delay before the transaction reply as the not-ready
                        // path.
                        System.Threading.Thread.Sleep(3000);
                        // Same shape as the not-ready response; only the text changes. The code
                        // stays "40099", while ProcessRequest's own connection-fail answers use
                        // "40098".
                        BraraVoTransResponse transResponse = new BraraVoTransResponse
                        {
                            POSID = "1",
                            APPID = "1",
                            CCTID = "1",
                            TransDetailsData = new TransDetailsData
                            {
                                TransDetailData = new TransDetailData
                                {
                                    CardNumber = "",
                                    CardType = "XXC",
                                    TransactionTypeCode = "",
                                    CardEntryMode = "",
                                    TransactionAmount = "0.00",
                                    TipAmount = "0.00",
                                    TransactionIdentifier =GenerateFifteenDigitNumber,
                                    ResponseCode = "40099",
                                    ReferralNUM = "",
                                    TransactionResponseText = "BELTETRA CONNECTION FAIL",
                                    ApprovalCode = "",
                                    BalanceAmount = "0.00",
                                    TransactionSequenceNumber = "",
                                    CardExpiryDate = "",
                                    CustomerName = "",
                                    CustomerTokenNumber = "",
                                    SignatureReceiptFlag = "0",
                                    EMVFlag = "0",
                                    EMVData = "",
                                    AdditionalReceiptInfo = new AdditionalReceiptInfo
                                    {
                                        Line = lines
                                    },
                                    VoidData = "",
                                    LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                                    ReferralDialInformation = "",
                                    OpenToPayCash = "",
                                    OpenToBuy = "",
                                    ProcessorResponseCode = "",
                                    ProcessorMerchantId = "",
                                    ForcedComplianceCode = "",
                                    CardIdentifier = "",
                                    TransactionToken = "",
                                    ReceiptToken = "",
                                    CorpCardToken = "",
                                    EcomToken = "",
                                    FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                                    ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                                    DCCDetails = new DCCDetails(),
                                    LanguageIndicator = "",
                                    TotalApprovedAmount = "",
                                    FallbackIndicator = "",
                                    Reserved1 = "",
                                    Reserved2 = ""
                                }
                            },
                            BatchNumber = GenerateFiveDigitNumber,
                            GaldeNoTicketNum = "000000000000000000"
                        };
                        respStr = serializer.SerializeRequest(transResponse, true);
                        _logger.LogInformation(GenerateLogInfo("CCTNOTReady", "BraraVoTimeout", respStr));
                        return respStr;
                    //Close Trans Request
                    case "CloseTransactionRequest":
                        // Close requests get "40099" with fixed ids; the caller can tell this
                        // apart from ProcessRequest's rejected close only by that code.
                        BraraVoCloseTransactionResponse objParBraraVoCloseTransactionResponse = new BraraVoCloseTransactionResponse
                        {
                            POSID = "1",
                            APPID = "1",
                            CCTID = "1",
                            ResponseCode = "40099",
                            ResponseText = "BELTETRA CONNECTION FAIL",
                            ECOMMInfo = new ECOMMInfo()
                        };
                        //Serialize and get the response XML
                        respStr = serializer.SerializeRequest(objParBraraVoCloseTransactionResponse, true);
                        //Writes the debug info
                        _logger.LogInformation(GenerateLogInfo("BELTETRAConnectionFailed", "BraraVoTimeout", respStr));
                        return respStr;
                }
            }
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("BELTETRAConnectionFailed", ex)); }
            // Empty for other roots and after a logged exception.
            return respStr;

        }

        /// <summary>
        /// Reads the timeout, BELTETRA port and BELTETRA device code settings from the SDK configuration file
        /// </summary>
        private void CheckConfiguration()
        {
            //windows service application executable path
            string filePath = Path.Combine(Path.Combine(new string[] { Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) }), "TelbedorEnterpriseSDK.config");
            // A missing file leaves all three settings null. ProcessRequest then sends every
            // request to ProcessTimeOut, whose parse of the null value throws and returns an empty
            // string.
            if (File.Exists(filePath))
            {
                // XDocument.Load throws on malformed XML, and that exception leaves the
                // constructor.
                var xDoc = XDocument.Load(filePath);
                // Settings sit under configuration/appSettings as add elements with key and value
                // attributes. A missing appSettings element makes parent null and the next line
                // throw.
                var parent = xDoc.Element("configuration")?.Element("appSettings");
                // Single throws when TIMEOUT is absent or appears more than once, and an add
                // element without a key attribute throws at .Value. Any of these escapes the
                // constructor.
                var timeoutElement = parent.Elements("add").Single(x => x.Attribute("key").Value == "TIMEOUT");
                // A missing value attribute becomes "0", which later fails the "85" test and sends
                // requests to ProcessTimeOut's below-85 branch with a 0-second sleep.
                timeoutValue = timeoutElement.Attribute("value")?.Value ?? "0";
                // Parsing here makes a non-numeric TIMEOUT fail during construction instead of on
                // the first request.
                int transactionTimeoutValue = int.Parse(timeoutValue);
                // CCTPORT and CCTDEVICECODE follow the same rules: each must appear exactly once
                // among the add elements.
                var beltetraPortElement = parent.Elements("add").Single(x => x.Attribute("key").Value == "CCTPORT");
                var beltetraDeviceCodeElement = parent.Elements("add").Single(x => x.Attribute("key").Value == "CCTDEVICECODE");
                // Defaults of "0" fail ProcessRequest's "8030" and "16" tests, which selects the
                // not-ready and connection-fail answers.
                beltetraPortValue = beltetraPortElement.Attribute("value")?.Value ?? "0";
                beltetraDeviceCodeValue = beltetraDeviceCodeElement.Attribute("value")?.Value ?? "0";
            }
        }

        /// <summary>
        /// Generates the response for a transaction cancelled by the customer
        /// </summary>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        private string CustomerCancelledTransactionResponse(BraraVoTransRequest transReqDeserialize)
        {
            // "30001" "Transaction Cancelled - 0052" at both levels, with type code "1", card type
            // "XXC" and zero amounts. Identifier, sequence number and ticket are eighteen zeros;
            // only the batch is random, and the ids are echoed. Nothing is stored.
            BraraVoTransResponse objBraraVoTransResponse = new BraraVoTransResponse()
            {
                POSID = transReqDeserialize?.POSID,
                APPID = transReqDeserialize?.APPID,
                CCTID = transReqDeserialize?.CCTID,
                TransDetailsData = new TransDetailsData
                {
                    TransDetailData = new TransDetailData
                    {
                        CardNumber = "",
                        CardType = "XXC",
                        TransactionTypeCode = "1",
                        CardEntryMode = "",
                        KI = "",
                        KIType = "",
                        TransactionAmount = "0.00",
                        TipAmount = "0.00",
                        TransactionIdentifier = "000000000000000000",
                        ResponseCode = "30001",
                        TransactionResponseText = "Transaction Cancelled - 0052",
                        ApprovalCode = "",
                        BalanceAmount = "0.00",
                        AuthAVSResult = "",
                        TransactionSequenceNumber = "000000000000000000",
                        CustomerName = "",
                        CustomerTokenNumber = "",
                        SignatureReceiptFlag = "0",
                        PartialApprovedFlag = "",
                        EMVFlag = "0",
                        EMVData = "",
                        VoidData = "",
                        LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                        ReferralNUM = "",
                        ReferralDialInformation = "",
                        OpenToPayCash = "",
                        OpenToBuy = "",
                        LastPaymentDate = "",
                        LastPaymentAmount = "",
                        ProcessorResponseCode = "",
                        GiftCardTypePassCode = "",
                        ProcessorMerchantId = "",
                        ForcedComplianceCode = "",
                        CardIdentifier = "",
                        TransactionToken = "",
                        ReceiptToken = "",
                        CorpCardToken = "",
                        EcomToken = "",
                        EcomResponseCode="",
                        EcomResponseText="",
                        CRMToken = "",
                        ProcessorToken = "",
                        FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                        ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "" },
                        DCCDetails = new DCCDetails { DCCOffered = "0" },
                        CashbackAmount = "0.00",
                        LanguageIndicator = "00",
                        TotalApprovedAmount = "0.00",
                        FallbackIndicator = "0",
                        Reserved1 = "",
                        Reserved2 = ""
                    }
                },
                BatchNumber = GenerateFiveDigitNumber,
                GaldeNoTicketNum = "000000000000000000",
                ResponseCode = "30001",
                ResponseText = "Transaction Cancelled - 0052"

            };

            //Writes the debug info
            _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditTransaction", serializer.SerializeRequest(transReqDeserialize, true)));

            // Logs the request, not this response, then returns the serialized response.
            return serializer.SerializeRequest(objBraraVoTransResponse, true);
        }

        /// <summary>
        /// Checks whether the transaction type requires card validation
        /// </summary>
        /// <param name="transactionTypeCode"></param>
        /// <returns></returns>
        private bool IsValidTransactionTypeCode(string transactionTypeCode)
        {
            bool isTransactionCode = false;
            // True only for sale "01" and refund "04"; CreditDebitCardResponse requires a listed
            // card just for these two types.
            switch (transactionTypeCode)
            {
                //Payment initiation request
                case "01":

                //Refund request
                case "04":
                    isTransactionCode = true;
                    break;
                default:
                    isTransactionCode = false;
                    break;
            }

            return isTransactionCode;
        }

        /// <summary>
        /// Checks whether the CVV has 3 or 4 characters
        /// </summary>
        /// <param name="CVV"></param>
        /// <returns></returns>
        private bool IsValidCVVLength(string CVV)
        {
            // Blank or whitespace input fails before the length test.
            if (!string.IsNullOrWhiteSpace(CVV))
            {
                // "123" and "1234" pass; "12", "12345" and "" fail.
                if (CVV.Length == 3 || CVV.Length == 4)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Checks whether the transaction is processed without entering card details
        /// </summary>
        /// <param name="transactionTypeCode"></param>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        private bool IsTransactionWithoutCardDetails(string transactionTypeCode, BraraVoTransRequest transReqDeserialize)
        {
            bool isTransactionWithoutCardDetails = false;
            // Decides whether CreditDebitCardResponse opens the dialog without amount and type.
            switch (transactionTypeCode)
            {
                //Void Transaction request
                case "06":
                    // Void, adjust "48" and "05" never need card entry; their card data comes from
                    // storage, a list entry or a random card.
                    return isTransactionWithoutCardDetails = true;

                //Tip Adjust request
                case "48":
                    return isTransactionWithoutCardDetails = true;

                //Refund with card details
                case "05":
                    return isTransactionWithoutCardDetails = true;

                //Reversal request
                case "02":
                    // Reversal "02" needs card entry only when both the original ticket number and
                    // identifier are blank. Either one present opens the no-card dialog, while the
                    // "02" case uses stored data only when both are present.
                    if (string.IsNullOrWhiteSpace(transReqDeserialize?.OrigGaldeNoTicketNum))
                    {
                        if (string.IsNullOrWhiteSpace(transReqDeserialize?.OrigTransactionIdentifier))
                        {
                            return isTransactionWithoutCardDetails = false;
                        }
                    }
                    // Reached when at least one original field is non-blank.
                    return isTransactionWithoutCardDetails = true;

                default:
                    return isTransactionWithoutCardDetails = false;
            }
        }

        /// <summary>
        /// Generates the response for an invalid CVV length
        /// </summary>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        private string GenerateInvalidCVVLengthResponse(BraraVoTransRequest transReqDeserialize)
        {
            string resStr = string.Empty;
            // Has its own catch, so a failure here comes back as an empty resStr, which the caller
            // returns.
            try
            {
                // Re-reads the dialog data and repeats the card check, so it must run while
                // braraVoApp still holds the dialog for this transaction.
                TransactionDeviceDataApp cardDetails = braraVoApp.GetData;
                // Repeats the card match; for an odd-length code it returns the same list entry,
                // whose CVV was already overwritten.
                CreditDebitCardDetail creditDebitCardDetailsByInput = CheckCardDetail(cardDetails);
                string cardType = GetCardType(creditDebitCardDetailsByInput?.Type);
                // Masks the entered number; fewer than 11 characters throws, and the catch below
                // turns that into an empty result.
                string maskedCardNumber = GetMaskedCardNumber(cardDetails.CardNumberProperty);
                List<string> lines = new List<string>();
                lines.Add("AMOUNT: " + cardDetails.TransactionAmountProperty);
                // The card name comes from the matched type, e.g. "CARD: IND CREDIT 90123456
                // KEYED" for type "IND" and number "1234567890123456".
                lines.Add("CARD: " + GetCardNameByType(cardType) + " CREDIT " + cardDetails.CardNumberProperty.Substring(8) + " KEYED");
                lines.Add("APPROVAL CODE:");
                // Detail code "10007" with top-level "10021", both with text "INVALID CVV LENGTH",
                // zero amounts and eighteen zeros as receipt token. The response is not stored.
                BraraVoTransResponse objBraraVoTransResponse = new BraraVoTransResponse
                {
                    POSID = transReqDeserialize?.POSID,
                    APPID = transReqDeserialize?.APPID,
                    CCTID = transReqDeserialize?.CCTID,
                    TransDetailsData = new TransDetailsData
                    {
                        TransDetailData = new TransDetailData
                        {
                            CardNumber = maskedCardNumber,
                            CardType = cardType,
                            TransactionTypeCode = "1",
                            CardEntryMode = "K",
                            KI = "",
                            KIType = "",
                            TransactionAmount = "0.00",
                            TipAmount = "0.00",
                            TransactionIdentifier = GenerateFifteenDigitNumber,
                            ResponseCode = "10007",
                            TransactionResponseText = "INVALID CVV LENGTH",
                            ApprovalCode = "",
                            BalanceAmount = "0.00",
                            AuthAVSResult = "",
                            TransactionSequenceNumber = GenerateFiveDigitNumber,
                            CustomerName = "",
                            CustomerTokenNumber = maskedCardNumber,
                            CardExpiryDate = cardDetails?.ExpiryDateProperty,
                            SignatureReceiptFlag = "0",
                            PartialApprovedFlag = "N",
                            EMVFlag = "0",
                            EMVData = "",
                            AdditionalReceiptInfo = new AdditionalReceiptInfo
                            {
                                Line = lines
                            },
                            VoidData = "",
                            LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                            ReferralNUM = "",
                            ReferralDialInformation = "",
                            OpenToPayCash = "",
                            OpenToBuy = "",
                            LastPaymentDate="",
                            LastPaymentAmount="",
                            ProcessorResponseCode = "",
                            GiftCardTypePassCode = "",
                            ProcessorMerchantId = "",
                            ForcedComplianceCode = "",
                            CardIdentifier = GenerateFourteenDigitNumber,
                            TransactionToken = "",
                            ReceiptToken = "000000000000000000",
                            CorpCardToken = "",
                            EcomToken = "",
                            EcomResponseCode="",
                            EcomResponseText="",
                            CRMToken = "",
                            ProcessorToken = "",
                            FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                            ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                            DCCDetails = new DCCDetails { DCCOffered = "0" },
                            CashbackAmount="0.00",
                            LanguageIndicator = "00",
                            TotalApprovedAmount = "0.00",
                            FallbackIndicator = "0",
                            Reserved1 = "",
                            Reserved2 = ""
                        }
                    },
                    BatchNumber = GenerateFiveDigitNumber,
                    GaldeNoTicketNum = "",
                    ResponseCode = "10021",
                    ResponseText = "INVALID CVV LENGTH"
                };

                //Serialize and get the response XML
                resStr = serializer.SerializeRequest(objBraraVoTransResponse, true);
            }
            //Writes the Exception occured.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("GenerateInvalidCVVLengthResponse", ex)); }
            // Empty only after a caught exception.
            return resStr;
        }

        /// <summary>
        /// Generates the pay at table tip adjust response
        /// </summary>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        private string GeneratePayAtTableAdjustResponse(BraraVoTransRequest transReqDeserialize)
        {
            // No try in this method: exceptions go to CreditDebitCardResponse's catch. It reads
            // the dialog still held in braraVoApp.
            TransactionDeviceDataApp cardDetails = braraVoApp.GetData;
            CreditDebitCardDetail creditDebitCardDetailsByInput = CheckCardDetail(cardDetails);
            string cardType = GetCardType(creditDebitCardDetailsByInput?.Type);
            // The request tip wins unless it is blank or "0.00"; then the dialog tip is used.
            string tipValue = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString();
            // amount[1] is read only when the dialog returned no data; otherwise the dialog total
            // fills TotalApprovedAmount.
            string[] amount = transReqDeserialize?.TransAmountDetails?.TransactionTotal?.Split('~');
            List<string> lines = new List<string>();
            lines.Add("AMOUNT: 0.00");
            lines.Add("CARD:" + creditDebitCardDetailsByInput?.Type + " CREDITXXXXKEYED");
            lines.Add("APPROVAL CODE:000000");
            // Type code "7" with zero amount and approval "000000". Identifier and ticket echo the
            // request's original fields, or fresh eighteen-digit values when they are null.
            // Sequence is three digits and batch six, CardNumber is left unset, and nothing is
            // stored.
            BraraVoTransResponse objBraraVoTransResponse = new BraraVoTransResponse
            {
                POSID = transReqDeserialize?.POSID,
                APPID = transReqDeserialize?.APPID,
                CCTID = transReqDeserialize?.CCTID,
                TransDetailsData = new TransDetailsData
                {
                    TransDetailData = new TransDetailData
                    {
                        CardType = cardType,
                        TransactionTypeCode = "7",
                        CardEntryMode = "K",
                        KI="",
                        KIType="",
                        TransactionAmount = "0.00",
                        TipAmount = (string.IsNullOrWhiteSpace(tipValue) || tipValue == "0.00") ? cardDetails?.TipProperty : tipValue,
                        TransactionIdentifier = transReqDeserialize.OrigTransactionIdentifier ?? GenerateEighteenDigitNumber, 
                        ResponseCode = "00000",
                        TransactionResponseText = braraVoApp.isStoreAndForwardChecked ? "OFFLINE SALE STORED" : "APPROVAL",
                        ApprovalCode = "000000",
                        BalanceAmount = "0.00",
                        AuthAVSResult = "",
                        TransactionSequenceNumber = GenerateThreeDigitNumber,
                        CardExpiryDate = "",
                        CustomerName = "",
                        CustomerTokenNumber = "",
                        SignatureReceiptFlag = "0",
                        PartialApprovedFlag = "N",
                        EMVFlag = "0",
                        EMVData = "",
                        AdditionalReceiptInfo = new AdditionalReceiptInfo
                        {
                            Line = lines
                        },
                        VoidData = "",
                        LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                        ReferralNUM = "",
                        ReferralDialInformation = "",
                        OpenToPayCash = "",
                        OpenToBuy = "",
                        LastPaymentDate="",
                        LastPaymentAmount="",
                        ProcessorResponseCode = "",
                        GiftCardTypePassCode = "",
                        ProcessorMerchantId = "",
                        ForcedComplianceCode = "",
                        CardIdentifier = GenerateSixteenDigitNumber,
                        TransactionToken = "",
                        ReceiptToken = GenerateSixteenDigitNumber,
                        CorpCardToken = "",
                        EcomToken = "",
                        EcomResponseCode="",
                        EcomResponseText="",
                        ProcessorToken = "",
                        FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                        ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                        DCCDetails = new DCCDetails { DCCOffered = "0" },
                        CashbackAmount="0.00",
                        LanguageIndicator = "00",
                        TotalApprovedAmount = (cardDetails != null) ? cardDetails?.TotalAmountProperty : amount[1],
                        FallbackIndicator = "0",
                        Reserved1 = "",
                        Reserved2 = ""
                    }
                },
                BatchNumber = GenerateSixDigitNumber,
                GaldeNoTicketNum = transReqDeserialize.OrigGaldeNoTicketNum ?? GenerateEighteenDigitNumber
            };

            //Serialize and get the response XML
            return serializer.SerializeRequest(objBraraVoTransResponse, true);
        }

        /// <summary>
        /// Generates the pay at table void response
        /// </summary>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        private string GeneratePayAtTableVoidResponse(BraraVoTransRequest transReqDeserialize)
        {
            // Approval "OK" plus four digits, e.g. "OK4821"; it is both the approval code and the
            // receipt line.
            string transactionSequenceNumber = "OK" + GenerateFourDigitNumber;
            // Card data is a random listed card, not the original; storage is neither read nor
            // changed. A null random card makes the expiry read below throw into the caller's
            // catch.
            CreditDebitCardDetail creditDebitCardDetailsByInput = creditDebitCard.GetRandomCreditCardDetails();
            // Masking needs at least 11 characters in the random card's number.
            string cardTypeCode = GetMaskedCardNumber(creditDebitCardDetailsByInput?.CardNumber);
            string cardType = GetCardType(creditDebitCardDetailsByInput?.Type);
            // amount[1] throws if the total has no '~'; the caller's catch then returns an empty
            // string.
            string[] amount = transReqDeserialize?.TransAmountDetails?.TransactionTotal?.Split('~');
            List<string> lines = new List<string>();
            lines.Add("AMOUNT: " + amount[1].ToString());
            lines.Add("APPROVAL CODE:" + transactionSequenceNumber);

            // Void type code "5", processor code "000", six-digit sequence and batch. Identifier
            // and ticket echo the request's originals or fall back to eighteen-digit values.
            BraraVoTransResponse objBraraVoTransResponse = new BraraVoTransResponse
            {
                POSID = transReqDeserialize?.POSID,
                APPID = transReqDeserialize?.APPID,
                CCTID = transReqDeserialize?.CCTID,
                TransDetailsData = new TransDetailsData
                {
                    TransDetailData = new TransDetailData
                    {
                        CardNumber = cardTypeCode,
                        CardType = cardType,
                        TransactionTypeCode = "5",
                        CardEntryMode = "K",
                        TransactionAmount = amount[1].ToString(),
                        TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                        TransactionIdentifier = transReqDeserialize.OrigTransactionIdentifier ?? GenerateEighteenDigitNumber,
                        ResponseCode = "00000",
                        TransactionResponseText = "APPROVAL",
                        ApprovalCode = transactionSequenceNumber,
                        BalanceAmount = "0.00",
                        AuthAVSResult = "",
                        TransactionSequenceNumber = GenerateSixDigitNumber,
                        CardExpiryDate = creditDebitCardDetailsByInput.Expiry,
                        CustomerName = "",
                        CustomerTokenNumber = "",
                        SignatureReceiptFlag = "0",
                        EMVFlag = "0",
                        EMVData = "",
                        AdditionalReceiptInfo = new AdditionalReceiptInfo
                        {
                            Line = lines
                        },
                        VoidData = "",
                        LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                        ProcessorResponseCode = "000",
                        ForcedComplianceCode = "",
                        EcomToken = "",
                        EcomResponseCode="",
                        EcomResponseText="",
                        CashbackAmount="0.00",
                        LanguageIndicator = "00",
                        TotalApprovedAmount = amount[1].ToString(),
                        FallbackIndicator = "0",
                        DCCDetails = new DCCDetails { DCCOffered = "0" },
                        ECOMMInfo = new ECOMMInfo { CVVResult = "0" },
                        FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                        Reserved1 = "",
                        Reserved2 = ""
                    }
                },
                BatchNumber = GenerateSixDigitNumber,
                GaldeNoTicketNum = transReqDeserialize?.OrigGaldeNoTicketNum ?? GenerateEighteenDigitNumber
            };

            //Serialize and get the response XML
            return serializer.SerializeRequest(objBraraVoTransResponse, true);
        }

        /// <summary>
        /// Method to handle a refund of an original transaction without entering card details
        /// </summary>
        /// <param name="transReqDeserialize"></param>
        /// <returns></returns>
        private string GenerateRefundWithoutCardDetails(BraraVoTransRequest transReqDeserialize)
        {
            // Runs inside CreditDebitCardResponse's try, so any failure here ends as an empty
            // result there.
            string[] amount = transReqDeserialize?.TransAmountDetails?.TransactionTotal?.Split('~');
            // Approval "OK" plus four digits, used for the code and the receipt line.
            string s = "OK" + GenerateFourDigitNumber;
            // The original is read by identifier and ticket number; no match makes OuterXml throw.
            XDocument doc = XDocument.Parse(xmlTransactionsResponse.SelectTransactionNode(xmlFilePath, transReqDeserialize.OrigTransactionIdentifier, transReqDeserialize.OrigGaldeNoTicketNum).OuterXml);
            string cardNumber = doc.Descendants("CardNumber").FirstOrDefault()?.Value;
            string cardType = doc.Descendants("CardType").FirstOrDefault()?.Value;
            List<string> lines = new List<string>();
            lines.Add("AMOUNT: " + amount[1].ToString());
            // The stored number is cut at index 8, e.g. "123456XXXXXX3456" gives "CARD: IND
            // CREDITXXXX3456 KEYED" for type "IND". A stored number shorter than 8 characters
            // throws.
            lines.Add("CARD: " + GetCardNameByType(cardType) + " CREDIT" + cardNumber.Substring(8) + " KEYED");
            lines.Add("APPROVAL CODE:" + s);

            // Type code "2". Card number, type, expiry and batch come from the original, and the
            // ticket echoes the request's original. Identifier, sequence number, tokens and a 10
            // to 12 digit referral number are new.
            BraraVoTransResponse objParParParParBraraVoTransResponse = new BraraVoTransResponse
            {
                POSID = transReqDeserialize?.POSID,
                APPID = transReqDeserialize?.APPID,
                CCTID = transReqDeserialize?.CCTID,
                TransDetailsData = new TransDetailsData
                {
                    TransDetailData = new TransDetailData
                    {
                        CardNumber = cardNumber,
                        CardType = cardType,
                        TransactionTypeCode = "2",
                        CardEntryMode = "K",
                        TransactionAmount = amount[1].ToString(),
                        TipAmount = transReqDeserialize?.TransAmountDetails?.TipAmount.ToString(),
                        TransactionIdentifier = GenerateFifteenDigitNumber,
                        ResponseCode = "00000",
                        TransactionResponseText = "APPROVAL",
                        ApprovalCode = s,
                        BalanceAmount = "0.00",
                        AuthAVSResult = "",
                        TransactionSequenceNumber = GenerateFiveDigitNumber,
                        CardExpiryDate = doc.Descendants("CardExpiryDate").FirstOrDefault()?.Value,
                        CustomerName = "",
                        CustomerTokenNumber = cardNumber,
                        SignatureReceiptFlag = "0",
                        PartialApprovedFlag = "N",
                        EMVFlag = "0",
                        EMVData = "",
                        AdditionalReceiptInfo = new AdditionalReceiptInfo
                        {
                            Line = lines
                        },
                        VoidData = "",
                        LoyaltyInfo = new LoyaltyInfo { Usepoints = "", BalancePoint = "", Expiry = "", LoyaltyLevel = "" },
                        ReferralNUM = random.Next(99999, 999999).ToString() + random.Next(99999, 999999).ToString(),
                        ReferralDialInformation = "",
                        OpenToPayCash = "",
                        OpenToBuy = "",
                        LastPaymentDate="",
                        LastPaymentAmount="",
                        GiftCardTypePassCode = "",
                        ProcessorMerchantId = "",
                        ProcessorResponseCode = "000",
                        CardIdentifier = GenerateFourteenDigitNumber,
                        TransactionToken = "",
                        ReceiptToken = GenerateFourteenDigitNumber,
                        CorpCardToken = "",
                        ForcedComplianceCode = "",
                        EcomToken = "",
                        EcomResponseCode="",
                        EcomResponseText="",
                        FraudScoreInfo = new FraudScoreInfo { RequestToken = "" },
                        ECOMMInfo = new ECOMMInfo { OneOrderToken = "", CVVResult = "0" },
                        DCCDetails = new DCCDetails { DCCOffered = "0" },
                        CashbackAmount="0.00",
                        LanguageIndicator = "00",
                        TotalApprovedAmount = amount[1].ToString(),
                        FallbackIndicator = "0",
                        Reserved1 = "",
                        Reserved2 = ""
                    }
                },
                BatchNumber = doc.Descendants("BatchNumber").FirstOrDefault()?.Value,
                GaldeNoTicketNum = transReqDeserialize?.OrigGaldeNoTicketNum
            };

            string resStr = serializer.SerializeRequest(objParParParParBraraVoTransResponse, true);
            // Stored like the other reversals, so it can be found later by its new identifier and
            // the original ticket number.
            xmlTransactionsResponse.WriteXMLResponseTransaction(xmlFilePath, resStr);
            _logger.LogInformation(GenerateLogInfo("CreditDebitCardResponse", "BraraVoCreditRefundTransaction", resStr));

            // Returned directly to the "02" case, which returns it without the shared log.
            return resStr;
        }

        /// <summary>
        /// Rewrites one gift card's balance in the GiftCard resource text, a comma-separated list
        /// of card_balance_type entries, and saves the result to a .resx file. It is not called
        /// from this class, and it catches all exceptions.
        /// </summary>
        public void UpdateGiftCardBalance(string gCard, string gNewBalance, string gType)
        {
            // Stops the loop after the first matching entry; the break below ends it as well.
            bool isCurrentItemModified = false;
            try
            {
                //Check existing balance details
                string existingBalance = Properties.CardDetailsByType.GiftCard;
                // e.g. "A_10.00_SVC,B_5.00_GC" splits into two entries, each split again on '_'.
                string[] cardDetailsByType = existingBalance.Split(',');
                foreach (var item in cardDetailsByType)
                {
                    // Reads details[1] and details[2] positionally, so each entry needs card,
                    // balance and type in that order.
                    string[] details = item.Split('_');
                    if (!isCurrentItemModified)
                    {
                        if (details.Length != 0)
                        {
                            // && reads details[2] only when the card matches, so an entry with
                            // fewer than three parts throws only when its first part equals gCard;
                            // the catch below then logs it and nothing is saved.
                            if (details[0] == gCard && details[2] == gType)
                            {
                                isCurrentItemModified = true;
                                // The old entry text is rebuilt from its stored balance, so it
                                // equals the entry exactly.
                                var replaceString = gCard + "_" + details[1] + "_" + gType;
                                var replaceValue = gCard + "_" + gNewBalance + "_" + gType;
                                // ("A", "7.50", "SVC") turns "A_10.00_SVC,B_5.00_GC" into
                                // "A_7.50_SVC,B_5.00_GC". string.Replace changes every occurrence
                                // of the old text in the whole list.
                                existingBalance = existingBalance.Replace(replaceString, replaceValue);
                                // Ends at the first entry that matches both card and type.
                                break;
                            }
                        }
                    }
                }
                //update the resource file
                string resxFilePath = @".\..\..\..\Utility\IxriNor\IxriNor\Properties\CardDetailsByType.resx";
                // The path is relative to the current working directory. The file is written even
                // when no entry matched, with the text unchanged.
                UpdateResourceFile(resxFilePath, "GiftCard", existingBalance);

            }
            //Writes the Exception occured.
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("UpdateGiftCardBalance", ex)); }

        }

        /// <summary>
        /// Replaces the value of one named data entry in a .resx file and saves the file. It is
        /// public and does all its work inside one try, so failures are only logged.
        /// </summary>
        public void UpdateResourceFile(string resxFilePath, string key, string value)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                // A missing or malformed file throws here and is logged by the catch; nothing is
                // saved.
                doc.Load(resxFilePath);
                // Selects the value child of the data element whose name attribute equals key; the
                // key is placed into the XPath text as given.
                XmlNode node = doc.SelectSingleNode("/root/data[@name='" + key + "']/value");
                // With no matching entry nothing is saved and the file stays as it was.
                if (node != null)
                {
                    node.InnerText = value;
                    doc.Save(resxFilePath);
                }
                // Logged whether or not a matching node was found and saved.
                string logMessage = "UpdateResourceFile Resource updated successfully.";
                _logger.LogInformation(logMessage);
            }
            catch (Exception ex) { _logger.LogInformation(ExecptionInfo("UpdateResourceFile", ex)); }
        }
    }
}
