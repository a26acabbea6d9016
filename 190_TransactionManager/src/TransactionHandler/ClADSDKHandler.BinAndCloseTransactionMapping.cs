/*
 * Prepares card data exchanged between the POS and the host. ParseBinRequest frames the raw track
 * strings with their sentinels, picks a card number from whichever tracks are present, classifies
 * it through ClBinManagement and returns an approved, rejected or read-error response with fleet
 * prompts. The three Map methods copy merchant, store and terminal identifiers from the POS
 * request's ECOMMInfo into a host request object and fill the remaining fields with fixed
 * defaults. Each mapper catches its own exceptions, logs them as fatal and still returns the
 * object with whatever was assigned before the failure.
 */
using System;
using log4net;

using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APIGetDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using ServiceManager.UtilityManager;
using ServiceManager.LoggerManager;

using Newtonsoft.Json;

using System.Linq;



using System.Security.Cryptography;
using TransactionManager.BinManagement;
using LoggerManager = ServiceManager.LoggerManager;

namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// Parse the Bin data Request
        /// </summary>
        /// <param name="objGetCardBINRequestFromPOS"></param>
        /// <returns></returns>
        private GetCardBINResponse ParseBinRequest(GetCardBINRequest objGetCardBINRequestFromPOS, bool isBackward)
        {
            GetCardBINResponse objGetCardBINResponseToPOS = new GetCardBINResponse();
            try
            {
                // Track 1 is framed with a "%" start sentinel and a "?" end sentinel, added only
                // when missing. The request object is changed in place, so GetCardNumber below
                // sees the framed value. For example, "ABC" becomes "%ABC" and then "%ABC?", while
                // "%ABC?" is left unchanged.
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data))
                {
                    string start = objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data.Substring(0, 1);
                    if (start != "%")
                    {
                        objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data = "%" + objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data;
                    }
                    string startEnd = objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data;
                    // The last character is read after the start sentinel may have been added, so
                    // a one-character input "A" becomes "%A" and then "%A?".
                    string end = objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data.Substring(startEnd.Length - 1, 1);
                    if (end != "?")
                    {
                        objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data = objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data + "?";
                    }
                }

                // Track 2 follows the same rule as Track 1, but its start sentinel is ";" instead
                // of "%".
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data))
                {
                    string start = objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data.Substring(0, 1);
                    if (start != ";")
                    {
                        objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data = ";" + objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data;
                    }
                    string startEnd = objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data;
                    string end = objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data.Substring(startEnd.Length - 1, 1);
                    if (end != "?")
                    {
                        objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data = objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data + "?";
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while framing is only logged. Processing continues with the response
                // fields below, using whatever track values were already changed.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception -  " + ex.Message.ToString());
            }

            objGetCardBINResponseToPOS.POSID = objGetCardBINRequestFromPOS.POSID;
            objGetCardBINResponseToPOS.APPID = objGetCardBINRequestFromPOS.APPID;
            objGetCardBINResponseToPOS.CCTID = objGetCardBINRequestFromPOS.CCTID;
            // The response starts as approved. Only the two rejection branches after the BIN
            // lookup overwrite this code and text.
            objGetCardBINResponseToPOS.ResponseCode = "00000";
            objGetCardBINResponseToPOS.ResponseText = "Approved";

            // Entry mode defaults to swiped ("S"). It becomes "K" only when no track 1 or track 2
            // data is present and a card number was supplied directly.
            objGetCardBINResponseToPOS.CardEntryMode = "S";

            // Branch order sets the second argument to GetCardNumber. It is 4 when tracks 1, 2 and
            // 3 are all present, 3 for tracks 1 and 2, and 2 whenever track 2 is present without
            // track 1, with or without track 3. It is 1 for track 1 alone. Track 3 on its own
            // falls through to the keyed-entry branch.
            if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data) && !string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data) && !string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track3Data))
            {
                objGetCardBINRequestFromPOS.CardNumber = GetCardNumber(objGetCardBINRequestFromPOS, 4, true);
            }
            else if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data) && !string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data))
            {
                objGetCardBINRequestFromPOS.CardNumber = GetCardNumber(objGetCardBINRequestFromPOS, 3, true);
            }
            else if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track2Data))
            {
                objGetCardBINRequestFromPOS.CardNumber = GetCardNumber(objGetCardBINRequestFromPOS, 2, true);
            }
            else if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.TrackDataDetails.Track1Data))
            {
                // TrackDataPresent is set only here, when track 1 is the sole source. The debit
                // check after the BIN lookup reads it.
                TrackDataPresent = 1;
                objGetCardBINRequestFromPOS.CardNumber = GetCardNumber(objGetCardBINRequestFromPOS, 1, true);
            }
            else {
                // With no usable track data, the card number already on the request is kept, and
                // it is marked as keyed only if it is non-empty.
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.CardNumber))
                {
                    objGetCardBINResponseToPOS.CardEntryMode = "K";
                }
            }

            ClBinManagement ObjBINValidation = new ClBinManagement();

            // GetBin returns a string code for the card number chosen above. That code is used
            // both to detect rejection and, on success, as the CardType sent back to the POS.
            string CardType = ObjBINValidation.GetBin(objGetCardBINRequestFromPOS.CardNumber);

            // Any code containing "invalid" or "XXC" ends processing with response code 40006 and
            // no card type or prompts.
            if (CardType.Contains("invalid") || CardType.Contains("XXC"))
            {
                objGetCardBINResponseToPOS.ResponseText = "Invalid Card";
                objGetCardBINResponseToPOS.ResponseCode = "40006";
                return objGetCardBINResponseToPOS;
            }
            else if (CardType.Length==3 && CardType.Substring(2,1)=="D" && TrackDataPresent==1)
            {
                // Reached when the code is exactly three characters with "D" as its third
                // character, for example "XYD", and the number came from track 1 alone. The
                // request is answered with a card read error, 40089, instead of a card type.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "- Debit Card With Track 1 Present");
                objGetCardBINResponseToPOS.ResponseText = "Card Read Error";
                objGetCardBINResponseToPOS.ResponseCode = "40089";
                return objGetCardBINResponseToPOS;
            }
            else
            {

                // Success path. The response carries the BIN code, and GetPromts receives that
                // code together with the request, which now holds the resolved card number.
                objGetCardBINResponseToPOS.CardType = CardType;
                FleetPromptsData objFleetPrompts = new FleetPromptsData();

                objFleetPrompts = GetPromts(CardType, objGetCardBINRequestFromPOS, true);
                objGetCardBINResponseToPOS.FleetPromptsData = objFleetPrompts;
                return objGetCardBINResponseToPOS;
            }
        }

                
        /// <summary>
        /// Builds the host close-transaction request. The merchant, store and terminal identifiers,
        /// original ticket number, transaction time and date, and invoice number come from the POS
        /// request, and every other field is a constant.
        /// </summary>
        private CloseTransactionRequestToHost MapCloseTransactionRequestFromPOSToHostObject(CloseTransactionRequest objCloseTransactionRequestFromPOS, int inThreadID)
        {
            CloseTransactionRequestToHost objCloseTransactionRequestToHost = new CloseTransactionRequestToHost();
            try
            {
                objCloseTransactionRequestToHost.MERCHANT_ID = objCloseTransactionRequestFromPOS.ECOMMInfo.MerchantIdentifier;
                objCloseTransactionRequestToHost.STORE_ID = objCloseTransactionRequestFromPOS.ECOMMInfo.StoreId;
                objCloseTransactionRequestToHost.TERMINAL_ID = objCloseTransactionRequestFromPOS.ECOMMInfo.TerminalId;
                objCloseTransactionRequestToHost.ORIGINAL_GALDENO_TICKET_NUMBER = objCloseTransactionRequestFromPOS.OrigGaldeNoTicketNum;
                objCloseTransactionRequestToHost.SERIAL_NUMBER = "";
                objCloseTransactionRequestToHost.FORM_FACTOR_CODE = "13";
                objCloseTransactionRequestToHost.LANGUAGE_INDICATOR = "00";
                objCloseTransactionRequestToHost.SOURCE_IP_ADDRESS = "00.00.00.00";
                // Close requests use transaction type "120", while the BIN and token mappings use
                // "102".
                objCloseTransactionRequestToHost.TRANSACTION_TYPE = "120";

                objCloseTransactionRequestToHost.TRANSACTION_SEQUENCE_NUMBER = "000000";
                objCloseTransactionRequestToHost.TRANSACTION_TIME = objCloseTransactionRequestFromPOS.TransactionTime;
                objCloseTransactionRequestToHost.TRANSACTION_DATE = objCloseTransactionRequestFromPOS.TransactionDate;
                objCloseTransactionRequestToHost.SOFTWARE_VERSION = "1.0";
                objCloseTransactionRequestToHost.SPEC_VERSION = "1.0";

                objCloseTransactionRequestToHost.TIMEZONE = string.Empty;
                objCloseTransactionRequestToHost.COMMUNICATION_TYPE = "1";

                // This second assignment overrides the "13" set earlier in the same block, so the
                // host receives form factor "8" for close requests.
                objCloseTransactionRequestToHost.FORM_FACTOR_CODE = "8";
                objCloseTransactionRequestToHost.INVOICE_NUMBER = objCloseTransactionRequestFromPOS.InvoiceNumber;
            }
            catch (Exception ex)
            {
                // A NullReferenceException, for example when ECOMMInfo is null, lands here. The
                // caller still receives the object with only the fields assigned before the
                // failing line.
                LoggerManager.Logger.Write_Fatal_Log("Exception in MapCloseTransactionRequestFromPOSToHostObject : " + ex.Message, inThreadID, log);
            }
            
            return objCloseTransactionRequestToHost;
        }

        /// <summary>
        /// Map the get bin post request from pos to host
        /// </summary>
        /// <param name="objGetCardBINRequestFromPOS"></param>
        /// <param name="inThreadID"></param>
        /// <returns></returns>
        private GetCardBINToHost MapGetCardBINRequestFromPOSToHostObject(GetCardBINRequest objGetCardBINRequestFromPOS, int inThreadID)
        {
            GetCardBINToHost objGetCardBINRequestToHost = new GetCardBINToHost();
            try
            {
                objGetCardBINRequestToHost.MERCHANT_ID = objGetCardBINRequestFromPOS.ECOMMInfo.MerchantIdentifier;
                objGetCardBINRequestToHost.STORE_ID = objGetCardBINRequestFromPOS.ECOMMInfo.StoreId;
                objGetCardBINRequestToHost.TERMINAL_ID = objGetCardBINRequestFromPOS.ECOMMInfo.TerminalId;

                // CARD_IDENTIFIER is normalized so that it is never null. A null or empty input is
                // sent as an empty string.
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.ECOMMInfo.CardIdentifier))
                    objGetCardBINRequestToHost.CARD_IDENTIFIER = objGetCardBINRequestFromPOS.ECOMMInfo.CardIdentifier;
                else
                    objGetCardBINRequestToHost.CARD_IDENTIFIER = string.Empty;
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.ECOMMInfo.MerchantToken))
                    objGetCardBINRequestToHost.MERCHANT_TOKEN = objGetCardBINRequestFromPOS.ECOMMInfo.MerchantToken;
                // Token precedence: CRMToken overrides ECOMMInfo.MerchantToken, and if neither is
                // set the field becomes an empty string. For example, MerchantToken "A" with
                // CRMToken "B" gives "B", while MerchantToken "A" with an empty CRMToken keeps
                // "A".
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.CRMToken))
                    objGetCardBINRequestToHost.MERCHANT_TOKEN = objGetCardBINRequestFromPOS.CRMToken;                
                else if (string.IsNullOrEmpty(objGetCardBINRequestToHost.MERCHANT_TOKEN))
                    objGetCardBINRequestToHost.MERCHANT_TOKEN = string.Empty;

                // The Cvv property is checked before CVV, and the first non-empty one wins. If
                // both are empty, an empty string is sent.
                if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.ECOMMInfo.Cvv))
                    objGetCardBINRequestToHost.CVV = objGetCardBINRequestFromPOS.ECOMMInfo.Cvv;
                else if (!string.IsNullOrEmpty(objGetCardBINRequestFromPOS.ECOMMInfo.CVV))
                    objGetCardBINRequestToHost.CVV = objGetCardBINRequestFromPOS.ECOMMInfo.CVV;
                else
                    objGetCardBINRequestToHost.CVV = string.Empty;

                objGetCardBINRequestToHost.CURRENCY_CODE = "840";
                objGetCardBINRequestToHost.CARDHOLDERID_CODE = "1";
                objGetCardBINRequestToHost.API_VERSION = AESDK_CONFIG.API_VERSION;
                objGetCardBINRequestToHost.TRANSACTION_AMOUNT = "0.00";
                objGetCardBINRequestToHost.SERIAL_NUMBER = "";
                objGetCardBINRequestToHost.FORM_FACTOR_CODE = "13";
                objGetCardBINRequestToHost.LANGUAGE_INDICATOR = "00";
                objGetCardBINRequestToHost.SOURCE_IP_ADDRESS = "00.00.00.00";
                objGetCardBINRequestToHost.TRANSACTION_TYPE = "102";
                objGetCardBINRequestToHost.TRANSACTION_SEQUENCE_NUMBER = "000000";
                objGetCardBINRequestToHost.ENTRY_DATA_SOURCE = "3";
                // For a BIN request, the account data holds only the two URL-encoded group
                // separators, with no card number, expiry or CVV between them.
                objGetCardBINRequestToHost.ACCOUNT_DATA_INFORMATION = "%1D%1D";
                objGetCardBINRequestToHost.SOFTWARE_VERSION = "1.0";
                objGetCardBINRequestToHost.SPEC_VERSION = "1.0";
                objGetCardBINRequestToHost.OS_VERSION = "1.0";
                objGetCardBINRequestToHost.TIMEZONE = string.Empty;
                // The token-request fields are set only when a merchant token was resolved above.
                // Without one, INPUT_MATRIX, GET_TOKEN_TYPE_IN_RETURN and OUTPUT_MATRIX keep
                // whatever GetCardBINToHost initializes them to.
                if (!string.IsNullOrEmpty(objGetCardBINRequestToHost.MERCHANT_TOKEN))
                {
                    objGetCardBINRequestToHost.INPUT_MATRIX = "0010";// Pass 0010 if requesting for Token
                    objGetCardBINRequestToHost.GET_TOKEN_TYPE_IN_RETURN = "1";
                    objGetCardBINRequestToHost.OUTPUT_MATRIX = "000010";
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Fatal_Log("Exception in MapGetCardBINRequestFromPOSToHostObject : " + ex.Message, inThreadID, log);
            }
            
            return objGetCardBINRequestToHost;
        }



        /// <summary>
        /// Produces the same host object type and the same constant defaults as the BIN mapping,
        /// but for a token request. It skips the merchant-token handling, builds
        /// ACCOUNT_DATA_INFORMATION from the card fields and adds the session id.
        /// </summary>
        private GetCardBINToHost MapGetTokenRequestFromPOSToHostObject(GetTokenRequest objGetTokenRequestFromPOS, int inThreadID)
        {
            GetCardBINToHost objGetCardBINRequestToHost = new GetCardBINToHost();
            try
            {
                objGetCardBINRequestToHost.MERCHANT_ID = objGetTokenRequestFromPOS.ECOMMInfo.MerchantIdentifier;
                objGetCardBINRequestToHost.STORE_ID = objGetTokenRequestFromPOS.ECOMMInfo.StoreId;
                objGetCardBINRequestToHost.TERMINAL_ID = objGetTokenRequestFromPOS.ECOMMInfo.TerminalId;

                if (!string.IsNullOrEmpty(objGetTokenRequestFromPOS.ECOMMInfo.CardIdentifier))
                    objGetCardBINRequestToHost.CARD_IDENTIFIER = objGetTokenRequestFromPOS.ECOMMInfo.CardIdentifier;
                else
                    objGetCardBINRequestToHost.CARD_IDENTIFIER = string.Empty;

                if (!string.IsNullOrEmpty(objGetTokenRequestFromPOS.ECOMMInfo.Cvv))
                    objGetCardBINRequestToHost.CVV = objGetTokenRequestFromPOS.ECOMMInfo.Cvv;
                else if (!string.IsNullOrEmpty(objGetTokenRequestFromPOS.ECOMMInfo.CVV))
                    objGetCardBINRequestToHost.CVV = objGetTokenRequestFromPOS.ECOMMInfo.CVV;
                else
                    objGetCardBINRequestToHost.CVV = string.Empty;

                objGetCardBINRequestToHost.CURRENCY_CODE = "840";
                objGetCardBINRequestToHost.CARDHOLDERID_CODE = "1";
                objGetCardBINRequestToHost.API_VERSION = AESDK_CONFIG.API_VERSION;
                objGetCardBINRequestToHost.TRANSACTION_AMOUNT = "0.00";
                objGetCardBINRequestToHost.SERIAL_NUMBER = "";
                objGetCardBINRequestToHost.FORM_FACTOR_CODE = "13";
                objGetCardBINRequestToHost.LANGUAGE_INDICATOR = "00";
                objGetCardBINRequestToHost.SOURCE_IP_ADDRESS = "00.00.00.00";
                objGetCardBINRequestToHost.TRANSACTION_TYPE = "102";
                objGetCardBINRequestToHost.TRANSACTION_SEQUENCE_NUMBER = "000000";
                objGetCardBINRequestToHost.ENTRY_DATA_SOURCE = "3";
                
                // This line depends on CVV having been resolved above, so the two blocks must stay
                // in this order. Fields are joined with "%1D", so number "N", expiry "E" and CVV
                // "C" give "N%1DE%1DC". An empty CVV leaves a trailing separator, and a null card
                // number or expiry is concatenated as an empty string.
                objGetCardBINRequestToHost.ACCOUNT_DATA_INFORMATION = objGetTokenRequestFromPOS.ECOMMInfo.CardNumber + "%1D" + objGetTokenRequestFromPOS.ECOMMInfo.CardExpiry + "%1D" + objGetCardBINRequestToHost.CVV;
                objGetCardBINRequestToHost.SOFTWARE_VERSION = "1.0";
                objGetCardBINRequestToHost.SPEC_VERSION = "1.0";
                objGetCardBINRequestToHost.OS_VERSION = "1.0";
                objGetCardBINRequestToHost.TIMEZONE = string.Empty;
                // SESSION_ID is copied only in the token mapping. The BIN mapping never sets it.
                objGetCardBINRequestToHost.SESSION_ID = objGetTokenRequestFromPOS.ECOMMInfo.SessionId;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Fatal_Log("Exception in MapGetCardBINRequestFromPOSToHostObject : " + ex.Message, inThreadID, log);
            }
            
            return objGetCardBINRequestToHost;
        }
        
    }
}
