/*
 * Builds the host request object for one point-of-sale transaction, with AESDK_CONFIG.POS_MODE
 * choosing which branches run. Modes 21 and 5 derive a card type from the card number, look up a
 * host transaction type, and draw batch and sequence numbers from GetBatch, GetSequence or
 * RevrsalSequenceNumber. Modes 21, 24 and 5 take merchant and device identity from configuration;
 * other modes read it from the request's ECOMMInfo. Intermediate values live in class members such
 * as strCardNumber and strTransactionType. Later steps overwrite fields set earlier, so step order
 * decides the final values, and a failure is logged while the partly filled object is still
 * returned.
 */
#region Using Directives
using log4net;
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Text;


using ServiceManager;
using ServiceManager.LoggerManager;
using ServiceManager.SecurityManager;
using ServiceManager.UtilityManager;

using TransactionManager;
using TransactionManager.BinManagement;
using TransactionManager.MessageBuilder;
using TransactionManager.TransactionHandler;

using System.Net.Security;

using System.Text.RegularExpressions;
using System.Web;
using System.Reflection;
using System.Configuration;
using LoggerManager = ServiceManager.LoggerManager;


#endregion

namespace TransactionManager.TransactionHandler
{
    /// <summary>
    /// Class is responsible for handling Transactions
    /// </summary>
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// Maps the trans request from POS to host object
        /// </summary>
        /// <param name="objTransrequestFromPOS">The obj transrequest from POS.</param>
        /// <param name="inThreadID">The in thread ID.</param>
        /// <returns>The request object for the host.</returns>
        private TransactionRequestToHost MapTransRequestFromPOSToHostObject(APITransDetails.TransRequest objTransrequestFromPOS, int inThreadID)
        {
            // The object is created before the try, so the final return always hands back an
            // object even when a stage throws; any field that a failed stage did not reach keeps
            // its initial value.
            TransactionRequestToHost objTransreq = new TransactionRequestToHost();
            try
            {
                // Only modes 21 and 5 take the card-number path. That path picks a host
                // transaction type from the card's BIN and the POS transaction type, and it
                // assigns batch and sequence numbers.
                if ((AESDK_CONFIG.POS_MODE == 21 ) || (AESDK_CONFIG.POS_MODE == 5))
                {
                    if (AESDK_CONFIG.POS_MODE == 21)
                    {
                        if (objTransrequestFromPOS.POSID != null)
                        {
                            // Contains matches the letter anywhere in POSID, but Substring always
                            // drops the first character. POSID "D12" gives DeviceID "Reg12" and
                            // REGISTRATION_NUMBER "12", while a one-character "D" or "R" sets
                            // neither. An ID with neither letter, such as "7", keeps every
                            // character and becomes "Reg7" with no registration number.
                            if ((objTransrequestFromPOS.POSID.Contains("D")) || (objTransrequestFromPOS.POSID.Contains("R")))
                            {
                                if (objTransrequestFromPOS.POSID.Length >= 2)
                                {
                                    objTransreq.DeviceID = "Reg" + objTransrequestFromPOS.POSID.Substring(1, objTransrequestFromPOS.POSID.Length - 1);

                                    objTransreq.REGISTRATION_NUMBER = objTransrequestFromPOS.POSID.Substring(1, objTransrequestFromPOS.POSID.Length - 1);
                                }
                            }
                            else
                            {
                                objTransreq.DeviceID = "Reg" + objTransrequestFromPOS.POSID;
                            }
                        }

                        // Any POSID containing "D" sets INDOOR_OUTDOOR to "1", even when the ID
                        // was too short to produce a DeviceID above; other IDs leave the field
                        // unset.
                        if (objTransrequestFromPOS.POSID != null && objTransrequestFromPOS.POSID.Contains("D"))
                        {
                            objTransreq.INDOOR_OUTDOOR = "1";
                        }
                    }

                    // The P2PE fields come straight from configuration in both modes; nothing in
                    // the request changes them.
                    objTransreq.P2PE_flag = AESDK_CONFIG.P2PE_FLAG;
                    objTransreq.P2PE_Failure_Code = AESDK_CONFIG.P2PE_FAILURECODE;
                    objTransreq.P2PE_Failure_Reason = AESDK_CONFIG.P2PE_FAILUREREASON;

                    if (AESDK_CONFIG.POS_MODE == 21)
                    {
                        if (objTransrequestFromPOS.CardDataInfo != null)
                        {
                            strCardDataInfo = GetCardTrackData(objTransrequestFromPOS);
                            if (!String.IsNullOrEmpty(strCardDataInfo))
                            {
                                string[] strCardDataInfoArray = strCardDataInfo.Split('\u001C');
                                objTransreq.Entry_Data_Source = objTransrequestFromPOS.CardDataInfo.CardDataSource;
                                objTransreq.Account_Data_Information = strCardDataInfoArray[0];
                                strCardNumber = strCardDataInfoArray[1];
                            }
                        }
                    }

                    if (AESDK_CONFIG.POS_MODE == 5)
                    {
                        // In mode 5 the card number comes directly from the request and the entry
                        // source is fixed at "3". The mode 21 block above and this one exclude
                        // each other, so only one of them sets strCardNumber.
                        strCardNumber = objTransrequestFromPOS.CardNumber;
                        objTransreq.Entry_Data_Source = "3";
                    }


                    // Every step up to the host transaction type needs a non-empty strCardNumber.
                    // This method sets that class member only in the two branches above and never
                    // clears it, so its value here can come from an earlier call. With no card
                    // number, the else branch further down maps a few POS types directly.
                    if (!string.IsNullOrEmpty(strCardNumber))
                    {
                        string strCardType = String.Empty;
                        ClBinManagement objBINMgr = new ClBinManagement();

                        // Entry source "6" takes the chip path. The card type is looked up from
                        // the BIN table using both the card number and the parsed EMV value under
                        // key "4F". The raw EMV string goes to EMV_DATA and the request's
                        // TrackData replaces the account data. Chip data with empty EMVDetailsData
                        // leaves strCardType empty.
                        if ((objTransrequestFromPOS.CardDataInfo != null) && (objTransrequestFromPOS.CardDataInfo.CardDataSource == "6"))
                        {
                            try
                            {

                                Hashtable hasAIDData = new Hashtable();
                                if (!String.IsNullOrEmpty(objTransrequestFromPOS.CardDataInfo.EMVDetailsData))
                                {
                                    hasAIDData = GetAIDdata(objTransrequestFromPOS.CardDataInfo.EMVDetailsData);

                                    // Only the first entry keyed "4F" is used. If no such key
                                    // exists, strCardType stays empty.
                                    foreach (DictionaryEntry entry in hasAIDData)
                                    {
                                        if (Convert.ToString(entry.Key) == "4F")
                                        {
                                            strCardType = objBINMgr.GetBin(Convert.ToString(entry.Value), strCardNumber);
                                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "strCardType : " + strCardType);
                                            break;
                                        }
                                    }

                                    objTransreq.EMV_DATA = objTransrequestFromPOS.CardDataInfo.EMVDetailsData; ;
                                    objTransreq.Account_Data_Information = objTransrequestFromPOS.CardDataInfo.TrackData;
                                    strTransactionType = objTransrequestFromPOS.TransactionType.Replace("0", "");
                                }
                            }
                            catch (Exception e1)
                            {
                                // A failure while parsing or looking up the EMV data is only
                                // logged, and strCardType stays empty. The card-type check below
                                // then throws on the empty string and logs again.
                                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in getting AID : " + e1.Message);
                            }
                        }
                        else
                        {
                            // Mode 5 never consults the BIN table. Its card type is the fixed
                            // string "GCC", which later forms lookup keys such as "GCC_1".
                            if (AESDK_CONFIG.POS_MODE == 5)
                            {
                                strCardType = "GCC";
                                log.Info(THREAD_ID + "Setting HardCoded Card Type for STAND_ALONE_PROCESSING_MODE : " + strCardType);
                            }
                            else
                            {
                                // Mode 21 without chip data looks the card type up by card number
                                // alone.
                                strCardType = objBINMgr.GetBin(strCardNumber);
                            }
                        }

                        try
                        {
                            // A card type ending in "D" is rewritten to end in "C" when PIN and
                            // KSN are both empty, or when either one parses to the number zero;
                            // for example, "XD" with PINBlock "0000" becomes "XC". Each rule
                            // replaces only the last character, so several matching rules still
                            // leave one "C". An empty strCardType makes Substring throw, and the
                            // catch logs it.
                            if (strCardType.Substring(strCardType.Length - 1, 1).ToString() == "D")
                            {
                                if (String.IsNullOrEmpty(objTransrequestFromPOS.CardDataInfo.PINBlock) && String.IsNullOrEmpty(objTransrequestFromPOS.CardDataInfo.KSNBlock))
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + " KSN & PIN Block Missing Will Process As Credit ");
                                    strCardType = strCardType.Remove(strCardType.Length - 1, 1) + "C";
                                }

                                if (!String.IsNullOrEmpty(objTransrequestFromPOS.CardDataInfo.PINBlock))
                                {
                                    double dblPinBlock = 0;
                                    // Double.TryParse reads the block as a decimal number. A block
                                    // that does not parse, such as one containing hex letters,
                                    // leaves the "D" suffix in place.
                                    if (Double.TryParse(objTransrequestFromPOS.CardDataInfo.PINBlock, out dblPinBlock))
                                    {
                                        if (dblPinBlock == 0)
                                        {
                                            strCardType = strCardType.Remove(strCardType.Length - 1, 1) + "C";
                                        }
                                    }
                                }

                                if (!String.IsNullOrEmpty(objTransrequestFromPOS.CardDataInfo.KSNBlock))
                                {
                                    double dblKSN = 0;
                                    if (Double.TryParse(objTransrequestFromPOS.CardDataInfo.KSNBlock, out dblKSN))
                                    {
                                        if (dblKSN == 0)
                                        {
                                            strCardType = strCardType.Remove(strCardType.Length - 1, 1) + "C";
                                        }
                                    }
                                }
                            }

                            // This assignment sits inside the same try, so it is skipped whenever
                            // the card-type checks above throw.
                            if (AESDK_CONFIG.POS_MODE == 5)
                            {
                                objTransreq.EBT_TYPE_INDICATOR = "";
                            }
                            else
                            {
                                objTransreq.EBT_TYPE_INDICATOR = "1";
                            }
                        }
                        catch (Exception)
                        {
                            log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + " Exception Check KSN & PIN Block ");
                        }

                        try
                        {
                            // Converting through Int32 strips leading zeros and surrounding
                            // spaces, so "01" becomes 1 and TransactionType is rewritten as "1". A
                            // null type converts to 0 and becomes "0". A non-numeric type sets
                            // Transaction_Type to 0 and leaves TransactionType as it was sent.
                            Transaction_Type = Convert.ToInt32(objTransrequestFromPOS.TransactionType);
                            objTransrequestFromPOS.TransactionType = Transaction_Type.ToString();
                        }
                        catch (Exception e1)
                        {
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception Occured while Transaction Type conversion to Integer : " + e1.Message);
                            Transaction_Type = 0;
                        }

                        // The lookup key is the card type, an underscore and the POS type. Mode 5
                        // uses the integer Transaction_Type, so "GCC" with type "02" gives
                        // "GCC_2", and a failed conversion gives "GCC_0". Other modes append the
                        // TransactionType string with leading zeros trimmed, so "XC" with "10"
                        // gives "XC_10".
                        if (AESDK_CONFIG.POS_MODE == 5)
                        {
                            strCardType = strCardType + "_" + Transaction_Type.ToString();
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Card Type Set to search in TransactionType file : " + strCardType);
                        }
                        else
                        {
                            if (objTransrequestFromPOS.TransactionType.Contains("0"))
                            {
                                strCardType = strCardType + "_" + objTransrequestFromPOS.TransactionType.TrimStart('0');
                                strCardType = strCardType.Trim();
                            }
                            else
                            {
                                strCardType = strCardType + "_" + objTransrequestFromPOS.TransactionType;
                            }
                        }

                        // The key is tried in GlobalVar.TransactionType first. When that indexing
                        // throws, the same key is read from section "TransactionType" of
                        // TransactionType.ini under strPathName.
                        try
                        {
                            strTransactionType = GlobalVar.TransactionType[strCardType];
                        }
                        catch (Exception)
                        {
                            string strINIPath = strPathName + "\\TransactionType.ini";
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "INI File path : " + strINIPath);
                            ClINIHandler objINIHandler = new ClINIHandler(strINIPath);
                            strTransactionType = objINIHandler.Read("TransactionType", strCardType);
                        }

                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "TransactionType : " + strTransactionType);

                        // An empty lookup result skips the batch and sequence assignment, and the
                        // normalized POS type is what reaches Transaction_Type.
                        if (!String.IsNullOrEmpty(strTransactionType))
                        {
                            objTransrequestFromPOS.TransactionType = strTransactionType.Trim();
                            // Types "6", "26" and "246" take their sequence number from
                            // RevrsalSequenceNumber, which also fills the reversal identifier and
                            // reason through the ref class members. All other types get a fresh
                            // number from GetSequence, plus a per-POS sequence call keyed by
                            // terminal ID followed by POSID, whose return value is not kept. Both
                            // paths take the batch from GetBatch.
                            if (objTransrequestFromPOS.TransactionType == "6" ||
                                objTransrequestFromPOS.TransactionType == "26" ||
                                objTransrequestFromPOS.TransactionType == "246"
                               )
                            {
                                objTransreq.Transaction_Sequence_Number = RevrsalSequenceNumber(objTransrequestFromPOS, ref strReversal_Identifier, ref strReversal_Reason);
                                objTransreq.REVERSAL_IDENTIFIER = strReversal_Identifier;
                                objTransreq.REVERSAL_REASON = strReversal_Reason;
                                objTransreq.Batch_Number = GetBatch(AESDK_CONFIG.TERMINAL_ID);

                            }
                            else
                            {
                                objTransreq.REVERSAL_IDENTIFIER = string.Empty;
                                objTransreq.REVERSAL_REASON = string.Empty;
                                objTransreq.Batch_Number = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                                objTransreq.Transaction_Sequence_Number = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                                GetSequenceForPos(AESDK_CONFIG.TERMINAL_ID, AESDK_CONFIG.TERMINAL_ID + objTransrequestFromPOS.POSID);
                            }
                        }

                        // TransactionType now holds the looked-up host type when the lookup
                        // returned a value; otherwise it holds the normalized POS type.
                        objTransreq.Transaction_Type = objTransrequestFromPOS.TransactionType;
                    }
                    else
                    {
                        // Without a card number, the POS type (leading zeros trimmed) is mapped
                        // directly. "5" becomes host type "4", "6" or "20" becomes "5", and "9"
                        // becomes "6" with a reversal sequence number. Each mapped type gets entry
                        // source "3" and the fixed "%1D%1D%1D" account data.
                        if (objTransrequestFromPOS.TransactionType.TrimStart('0') == "5")
                        {
                            objTransreq.Transaction_Type = "4";
                            objTransreq.Entry_Data_Source = "3";
                            objTransreq.Account_Data_Information = "%1D%1D%1D";
                        }
                        if (objTransrequestFromPOS.TransactionType.TrimStart('0') == "6" || objTransrequestFromPOS.TransactionType.TrimStart('0') == "20")
                        {
                            objTransreq.Transaction_Type = "5";
                            objTransreq.Entry_Data_Source = "3";
                            objTransreq.Account_Data_Information = "%1D%1D%1D";
                        }
                        if (objTransrequestFromPOS.TransactionType.TrimStart('0') == "9")
                        {
                            objTransreq.Transaction_Type = "6";
                            objTransreq.Entry_Data_Source = "3";
                            objTransreq.Account_Data_Information = "%1D%1D%1D";
                            objTransreq.Transaction_Sequence_Number = RevrsalSequenceNumber(objTransrequestFromPOS, ref strReversal_Identifier, ref strReversal_Reason);
                            objTransreq.Batch_Number = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                        }

                        // Every host type except "9" and "6" gets a fresh batch and sequence here.
                        // Host type "6" already received its batch and reversal sequence in the
                        // branch above.
                        if (objTransreq.Transaction_Type.TrimStart('0') != "9" && objTransreq.Transaction_Type.TrimStart('0') != "6")
                        {
                            objTransreq.Batch_Number = GetBatch(AESDK_CONFIG.TERMINAL_ID);
                            objTransreq.Transaction_Sequence_Number = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                            GetSequenceForPos(AESDK_CONFIG.TERMINAL_ID, AESDK_CONFIG.TERMINAL_ID + objTransrequestFromPOS.POSID);
                        }
                    }
                }

                // Modes other than 21, 24 and 5 take merchant, store and terminal identity from
                // the request's ECOMMInfo. The Form_Factor_ID set here is later passed to GetBatch
                // and GetSequence, so this block must run before that branch.
                if (AESDK_CONFIG.POS_MODE != 21 && AESDK_CONFIG.POS_MODE != 24 && AESDK_CONFIG.POS_MODE != 5)
                {
                    objTransreq.MerchantIdentifier = objTransrequestFromPOS.ECOMMInfo.MerchantIdentifier;
                    objTransreq.StoreID = objTransrequestFromPOS.ECOMMInfo.StoreId;
                    objTransreq.Form_Factor_ID = objTransrequestFromPOS.ECOMMInfo.TerminalId;


                    // A one-time token takes precedence over a one-order token, and with neither,
                    // entry source "3" is used. A processor token below can still replace the
                    // entry source.
                    if (!string.IsNullOrEmpty(objTransrequestFromPOS.ECOMMInfo.OneTimeToken))
                    {
                        objTransreq.ONE_TIME_TOKEN = objTransrequestFromPOS.ECOMMInfo.OneTimeToken;
                        objTransreq.Entry_Data_Source = "15";
                        objTransreq.TOKEN_TYPE = "1";
                    }
                    else if (!string.IsNullOrEmpty(objTransrequestFromPOS.ECOMMInfo.OneOrderToken))
                    {
                        objTransreq.ONE_ORDER_TOKEN = objTransrequestFromPOS.ECOMMInfo.OneOrderToken;
                        objTransreq.Entry_Data_Source = "15";
                        objTransreq.TOKEN_TYPE = "2";
                    }
                    else
                    {
                        objTransreq.ONE_TIME_TOKEN = string.Empty;
                        objTransreq.Entry_Data_Source = "3";
                        objTransreq.TOKEN_TYPE = string.Empty;
                    }


                    // ECOMMInfo exposes both Cvv and CVV. Cvv is checked first, the first
                    // non-empty one is used, and an empty string is sent when both are empty.
                    if (!string.IsNullOrEmpty(objTransrequestFromPOS.ECOMMInfo.Cvv))
                        objTransreq.CVV = objTransrequestFromPOS.ECOMMInfo.Cvv;
                    else if (!string.IsNullOrEmpty(objTransrequestFromPOS.ECOMMInfo.CVV))
                        objTransreq.CVV = objTransrequestFromPOS.ECOMMInfo.CVV;
                    else
                        objTransreq.CVV = string.Empty;

                    // A processor token from any wallet other than the PayPal identifier becomes
                    // the account data with entry source "16". This overrides the token entry
                    // source set above and brings the card expiry and card type along. Otherwise
                    // the account data is the fixed "%1D%1D".
                    if (!string.IsNullOrEmpty(objTransrequestFromPOS.ProcessorToken) && objTransrequestFromPOS.WalletIdentifier != WALLET_IDENTIFIER.PayPal_Wallet_Identifier)
                    {
                        objTransreq.Account_Data_Information = objTransrequestFromPOS.ProcessorToken;
                        objTransreq.Entry_Data_Source = "16";
                        objTransreq.CARD_EXPIRY = objTransrequestFromPOS.CardExpiryDate;
                        objTransreq.CARD_TYPE = objTransrequestFromPOS.CardType;
                    }
                    else
                        objTransreq.Account_Data_Information = "%1D%1D";
                }

                try
                {
                    // Modes 21, 24 and 5 describe the device from configuration and machine data.
                    // The MAC address, serial number and IP come from GlobalVar, and the form
                    // factor code, model, specs version and time zone are fixed. The industry code
                    // is "1" for mode 5 and "3" for modes 21 and 24.
                    if (AESDK_CONFIG.POS_MODE == 21 || AESDK_CONFIG.POS_MODE == 24 || AESDK_CONFIG.POS_MODE == 5)
                    {
                        objTransreq.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                        objTransreq.StoreID = AESDK_CONFIG.STORE_ID;
                        objTransreq.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;

                        string strMAC = GlobalVar.GetMACAddress();
                        objTransreq.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                        objTransreq.Form_Factor_MAC_Address = strMAC;
                        objTransreq.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                        objTransreq.Form_Factor_Code = "17";
                        objTransreq.Form_Factor_Model = "AESDK";
                        objTransreq.Software_Version = GlobalVar.GstrSoftVer;
                        objTransreq.Specs_Version = "1.8";
                        objTransreq.OS_Version = HardwareInfo.OS_VERSION;
                        objTransreq.Time_Zone = "1";

                        if (AESDK_CONFIG.POS_MODE == 5)
                        {
                            objTransreq.Industry_Code = "1";
                        }
                        else
                        {
                            objTransreq.Industry_Code = "3";
                        }

                        // PIN and KSN blocks are passed on unchanged; with no CardDataInfo they
                        // stay unset.
                        if (objTransrequestFromPOS.CardDataInfo != null)
                        {
                            objTransreq.PINBlock = objTransrequestFromPOS.CardDataInfo.PINBlock;
                            objTransreq.KSNBlock = objTransrequestFromPOS.CardDataInfo.KSNBlock;
                        }

                        // Mode 5 takes the currency code from the request and falls back to
                        // AESDK_CONFIG.CURRENCY_CODE, while modes 21 and 24 use the fixed "840".
                        // In every case the country code receives the same value as the currency
                        // code.
                        if (AESDK_CONFIG.POS_MODE == 5)
                        {
                            if (!String.IsNullOrEmpty(objTransrequestFromPOS.CurrencyCode))
                            {
                                LoggerManager.Logger.Write_Info_Log("Setting Currency Code and Country code from Request : " + objTransrequestFromPOS.CurrencyCode, inThreadID, log);
                                objTransreq.Currency_Code = objTransrequestFromPOS.CurrencyCode;
                                objTransreq.Country_Code = objTransrequestFromPOS.CurrencyCode;
                            }
                            else
                            {
                                LoggerManager.Logger.Write_Info_Log("Setting Currency Code and Country code from Config : " + AESDK_CONFIG.CURRENCY_CODE.ToString(), inThreadID, log);
                                objTransreq.Currency_Code = AESDK_CONFIG.CURRENCY_CODE.ToString();
                                objTransreq.Country_Code = AESDK_CONFIG.CURRENCY_CODE.ToString();
                            }
                        }
                        else
                        {
                            objTransreq.Currency_Code = "840";
                            objTransreq.Country_Code = "840";
                        }

                        // The "17" set here is replaced further down by a value taken from the
                        // request, unless the POS transaction type is "81" or "116".
                        objTransreq.Sub_Trans_Type = "17";
                        objTransreq.TRANS_EXTRA_FLAG = "1";
                        objTransreq.RECEIPTNUMBER = objTransrequestFromPOS.ReceiptNumber;
                        objTransreq.CLERKID = objTransrequestFromPOS.ClerkID;
                        objTransreq.POSCLIENTNAME = objTransrequestFromPOS.POSClientName;
                        objTransreq.POSIP = objTransrequestFromPOS.POSIP;
                        objTransreq.POSVERSION = objTransrequestFromPOS.POSVersion;
                        objTransreq.TERMINAL_ENTRY_CAPABILITY = "4";
                    }
                    else
                    {
                        // This branch tolerates a failure to read the MAC address or serial
                        // number: the error is logged and the MAC stays empty. The IP, form factor
                        // code, software version and specs version get fixed values, and the time
                        // zone is left empty.
                        string strMAC = string.Empty;
                        try
                        {
                            strMAC = GlobalVar.GetMACAddress();
                            objTransreq.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                        }
                        catch (Exception e1)
                        {
                            LoggerManager.Logger.Write_Error_Log("Exception in getting mac ID :" + e1.Message, inThreadID, log);
                        }
                        objTransreq.Form_Factor_MAC_Address = strMAC;
                        objTransreq.Form_Factor_Source_IP_Address = "00.00.00.00";
                        objTransreq.Form_Factor_Code = "8";
                        objTransreq.Software_Version = "1.0";
                        objTransreq.Specs_Version = "1.0";
                        objTransreq.Time_Zone = string.Empty;

                        // For the card type matching PLC_TRANSACTION_DATA.STR_Card_Type (compared
                        // upper-cased and trimmed), POS type "40" is mapped by its SubTransType
                        // and other types by the type itself. "01" gives host type "201", "04"
                        // gives "203", and anything else goes through
                        // HOST_TRANSACTION_TYPE.GetHostTransactionType, as every other card type
                        // does. So TransactionType "40" with SubTransType "04" yields "203".
                        if (!string.IsNullOrEmpty(Convert.ToString(objTransrequestFromPOS.CardType)))
                        {
                            if (objTransrequestFromPOS.CardType.ToUpper().Trim() == PLC_TRANSACTION_DATA.STR_Card_Type)
                            {
                                if ("40" == objTransrequestFromPOS.TransactionType.Trim().ToString())
                                {
                                    if ("01" == objTransrequestFromPOS.SubTransType.ToString().Trim())
                                    {
                                        objTransreq.Transaction_Type = "201";
                                    }
                                    else if ("04" == objTransrequestFromPOS.SubTransType.ToString().Trim())
                                    {
                                        objTransreq.Transaction_Type = "203";
                                    }
                                    else
                                    {
                                        objTransreq.Transaction_Type = HOST_TRANSACTION_TYPE.GetHostTransactionType(objTransrequestFromPOS.TransactionType.ToString());
                                    }
                                }
                                else
                                {
                                    if ("01" == objTransrequestFromPOS.TransactionType.ToString().Trim())
                                    {
                                        objTransreq.Transaction_Type = "201";
                                    }
                                    else if ("04" == objTransrequestFromPOS.TransactionType.ToString().Trim())
                                    {
                                        objTransreq.Transaction_Type = "203";
                                    }
                                    else
                                    {
                                        objTransreq.Transaction_Type = HOST_TRANSACTION_TYPE.GetHostTransactionType(objTransrequestFromPOS.TransactionType.ToString());
                                    }
                                }

                                // That card type also gets a default POSVERSION when the request
                                // has none, and the PLCC sequence number from
                                // PLC_TRANSACTION_DATA, which is read here rather than generated.
                                objTransreq.POSVERSION = string.IsNullOrEmpty(objTransrequestFromPOS.POSVersion) ? PLC_TRANSACTION_DATA.POSVERSION : objTransrequestFromPOS.POSVersion;
                                objTransreq.PLCC_Sequence_Number = PLC_TRANSACTION_DATA.PLCC_Sequence_Number;
                            }
                            else
                            {
                                objTransreq.Transaction_Type = HOST_TRANSACTION_TYPE.GetHostTransactionType(objTransrequestFromPOS.TransactionType.ToString());
                            }
                        }
                        else
                        {
                            objTransreq.Transaction_Type = HOST_TRANSACTION_TYPE.GetHostTransactionType(objTransrequestFromPOS.TransactionType.ToString());
                        }

                        objTransreq.Enable_Keyed_Entry_Flag = "0";

                        objTransreq.POSTAUTH_COUNT = objTransrequestFromPOS.PostAuthCount;
                        objTransreq.POSTAUTH_SEQUENCE_NO = objTransrequestFromPOS.PostAuthSequenceNo;
                        // Batch and sequence numbers are keyed by Form_Factor_ID, which in this
                        // branch is the ECOMMInfo terminal ID assigned earlier.
                        objTransreq.Batch_Number = GetBatch(objTransreq.Form_Factor_ID);
                        objTransreq.Transaction_Sequence_Number = GetSequence(objTransreq.Form_Factor_ID);
                        objTransreq.Industry_Code = "5";
                        objTransreq.Currency_Code = objTransrequestFromPOS.CurrencyCode;
                        objTransreq.Country_Code = objTransrequestFromPOS.CurrencyCode;


                        // For POS type "40" the original identifier is sent as the
                        // declined-transaction identifier; for every other type it is sent as the
                        // original transaction ID.
                        if ("40" == objTransrequestFromPOS.TransactionType.Trim().ToString())
                        {
                            objTransreq.Declined_Transaction_Identifier = objTransrequestFromPOS.OrigTransactionIdentifier;
                        }
                        else
                        {
                            objTransreq.ORIGINAL_TRANSACTION_ID = objTransrequestFromPOS.OrigTransactionIdentifier;
                        }
                        objTransreq.SOURCE_POST_BACK_URL = objTransrequestFromPOS.ThirdPartyURL;
                    }

                    // These three assignments sit inside the same try as the branches above, so a
                    // failure anywhere earlier in this stage also skips the POS ID, language
                    // indicator and API version.
                    objTransreq.POS_ID = objTransrequestFromPOS.POSID;
                    objTransreq.Language_Indicator = "00";
                    objTransreq.API_Version = AESDK_CONFIG.API_VERSION;
                }
                catch (Exception e1)
                {
                    LoggerManager.Logger.Write_Error_Log("Exception :" + e1.Message, inThreadID, log);
                }

                try
                {
                    objTransreq.Tax_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TaxAmount, inThreadID);
                    objTransreq.Tip_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TipAmount, inThreadID);

                    //New Way to Set Transaction Amount and Requested Amount
                    if (objTransrequestFromPOS.TransAmountDetails.TransactionTotal.Contains("~"))
                    {
                        try
                        {
                            // For example, take a total of "5.00~12.50", with the host-format tax
                            // reading as 1.00 and the tip as 0.50. The requested total comes from
                            // "12.50" and the transaction amount is built from 11. If any step
                            // fails, both amounts are built by passing null to
                            // GetAmountInHostFormat.
                            objTransreq.Total_Requested_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TransactionTotal.Substring(objTransrequestFromPOS.TransAmountDetails.TransactionTotal.IndexOf('~') + 1), inThreadID); ;
                            double taxtip = Convert.ToDouble(objTransreq.Tax_Amount) + Convert.ToDouble(objTransreq.Tip_Amount);
                            objTransreq.Transaction_Amount = GetAmountInHostFormat(Convert.ToString(Convert.ToDouble(objTransreq.Total_Requested_Amount) - taxtip), inThreadID);
                        }
                        catch (Exception e1)
                        {
                            LoggerManager.Logger.Write_Error_Log("Exception in checking transaction and requested amount :" + e1.Message, inThreadID, log);
                            objTransreq.Transaction_Amount = GetAmountInHostFormat(null, inThreadID);
                            objTransreq.Total_Requested_Amount = GetAmountInHostFormat(null, inThreadID);
                        }
                    }
                    else
                    {
                        // Without "~", the whole TransactionTotal is the requested total, and the
                        // same subtraction gives the transaction amount. A failure here goes to
                        // the stage's catch, which assigns no fallback amounts.
                        double taxtip = Convert.ToDouble(objTransreq.Tax_Amount) + Convert.ToDouble(objTransreq.Tip_Amount);
                        objTransreq.Total_Requested_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TransactionTotal, inThreadID);
                        objTransreq.Transaction_Amount = GetAmountInHostFormat(Convert.ToString(Convert.ToDouble(objTransreq.Total_Requested_Amount) - taxtip), inThreadID);
                    }

                }
                catch (Exception e1)
                {
                    LoggerManager.Logger.Write_Error_Log("Exception :" + e1.Message, inThreadID, log);
                }

                if (AESDK_CONFIG.POS_MODE != 21 && AESDK_CONFIG.POS_MODE != 24 && AESDK_CONFIG.POS_MODE != 5)
                {
                    try
                    {

                        double dblTransAmt = 0;
                        double dblTotalReqAmt = 0;
                        dblTransAmt = Convert.ToDouble(objTransreq.Transaction_Amount);
                        dblTotalReqAmt = Convert.ToDouble(objTransreq.Total_Requested_Amount);
                        // Outside modes 21, 24 and 5, POS type "4", or "04" with a zero
                        // transaction or requested amount, is sent as host type "8", replacing the
                        // type mapped earlier. Type "04" with non-zero amounts keeps its mapped
                        // type.
                        if (((dblTransAmt == 0 || dblTotalReqAmt == 0) && objTransrequestFromPOS.TransactionType == "04") || objTransrequestFromPOS.TransactionType == "4")
                        {
                            objTransreq.Transaction_Type = "8";
                        }
                    }
                    catch (Exception e1)
                    {
                        LoggerManager.Logger.Write_Error_Log("Exception in changing transaction type for $0 pre-auth check :" + e1.Message, inThreadID, log);
                    }
                }

                try
                {
                    if (AESDK_CONFIG.POS_MODE == 21 || AESDK_CONFIG.POS_MODE == 5)
                    {
                        // Modes 21 and 5 also convert the services, product and discount totals to
                        // host format. For POS types "81" and "116", these are later replaced by
                        // the raw request strings.
                        objTransreq.Services_Total = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.ServicesTotalAmount, inThreadID);
                        objTransreq.Product_Total = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.ProductTotalAmount, inThreadID);
                        objTransreq.Total_Discount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.Discount, inThreadID);
                    }
                }
                catch (Exception e1)
                {
                    LoggerManager.Logger.Write_Error_Log("Exception in  ServicesTotalAmount ProductTotalAmount  Discount conversion :" + e1.Message, inThreadID, log);
                }
                try
                {
                    // GetCardHolderID receives the final Transaction_Type, so this call must come
                    // after every step that can change the type, including the zero-amount check
                    // above.
                    objTransreq.Card_Holder_ID_Code = GetCardHolderID(objTransreq.Transaction_Type, inThreadID);
                    objTransreq.Transaction_Date = objTransrequestFromPOS.TransactionDate;
                    objTransreq.Transaction_Time = objTransrequestFromPOS.TransactionTime;
                    objTransreq.Communication_Type = "1";

                    objTransreq.Original_GaldeNo_Ticket_Number = objTransrequestFromPOS.OrigGaldeNoTicketNum;
                    objTransreq.Source_Transaction_ID = objTransrequestFromPOS.ReferenceNumber;
                    objTransreq.Invoice_Number = objTransrequestFromPOS.InvoiceNumber;

                }
                catch (Exception e1)
                {
                    LoggerManager.Logger.Write_Error_Log("Exception " + e1.Message, inThreadID, log);
                }

                // Level 3 data is packed as the fixed header "12345", a 0x1F unit separator, the
                // product count and another separator. One '~'-joined record follows per product,
                // with separators only between records, and a closing 0x1D group separator. With a
                // count of "0", the result is the header, separator, "0", separator and group
                // separator.
                if (objTransrequestFromPOS.Level3ProductsData != null)
                {
                    StringBuilder strLeve3ProductData = new StringBuilder();
                    try
                    {
                        string strFilter = "12345";
                        strLeve3ProductData.Append(strFilter + "\u001F" + objTransrequestFromPOS.Level3ProductsData.Level3ProductCount + "\u001F");
                        // When gstrBackwordCompatibilityMatrix is "1", each record uses the longer
                        // layout. It adds tax rate, shipping comment, category, note, a run of
                        // blank slots, the tax, weighted and SNAP flags, and the bottle deposit.
                        // The other layout puts PromoCode before UPC and SKU. Blank slots are
                        // written as "~ ~" so that field positions stay fixed.
                        if (GlobalVar.gstrBackwordCompatibilityMatrix == "1")
                        {
                            log.Info(THREAD_ID + "BackwordCompatibilityMatrix received from PED" + GlobalVar.gstrBackwordCompatibilityMatrix);
                            // The loop runs by the declared Level3ProductCount, not by the list
                            // length. A count larger than the list throws, the catch logs it, and
                            // Product_Data stays null so that ticket data below can fill it.
                            for (int i = 0; i <= Convert.ToInt32(objTransrequestFromPOS.Level3ProductsData.Level3ProductCount) - 1; i++)
                            {
                                strLeve3ProductData.Append(objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductCode + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductName + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductQuantity + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductUnitPrice + "~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductDiscount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3UnitOfMeasure + "~ ~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductTax + "~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3DepartmentID + "~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductDescription + "~ ~ ~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductSeqNo + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductTotalAmount + "~ ~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductTaxRate + "~" +
                                    objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3OrderRefNumber + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3FreightAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3MonogramAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3TarriffAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3OtherAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3GiftWrapAmount + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ClassID + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductUPC + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductSKU + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3PromoCode + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ShippingComment + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductCategory + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3Note + "~ ~ ~ ~ ~ ~ ~ ~ ~ ~ ~ ~ ~ ~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductTaxFlag + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductWeightedFlag + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductSNAPFlag + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[i].L3ProductBottleDepositAmount + "~");
                                if (Convert.ToInt32(objTransrequestFromPOS.Level3ProductsData.Level3ProductCount) - 1 > i)
                                {
                                    strLeve3ProductData.Append("\u001F");
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j <= Convert.ToInt32(objTransrequestFromPOS.Level3ProductsData.Level3ProductCount) - 1; j++)
                            {
                                strLeve3ProductData.Append(objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductCode + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductName + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductQuantity + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductUnitPrice + "~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductDiscount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3UnitOfMeasure + "~ ~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductTax + "~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3DepartmentID + "~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductDescription + "~ ~ ~ ~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductSeqNo + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductTotalAmount + "~ ~ ~" +
                                    objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3OrderRefNumber + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3FreightAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3MonogramAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3TarriffAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3OtherAmount + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3GiftWrapAmount + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ClassID + "~" +
                                   objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3PromoCode + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductUPC + "~" + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductSKU + "~");
                                if (Convert.ToInt32(objTransrequestFromPOS.Level3ProductsData.Level3ProductCount) - 1 > j)
                                {
                                    strLeve3ProductData.Append("\u001F");
                                }
                            }
                        }
                        strLeve3ProductData.Append("\u001D");



                        // The packed text is URL-encoded as UTF-8, which turns spaces into '+',
                        // and then '.', '_', '*' and '-' are replaced with their percent escapes.
                        // ToUpper then upper-cases the whole string, product text included, which
                        // also turns lowercase escapes such as "%1f" into "%1F".
                        string Product_Data = System.Web.HttpUtility.UrlEncode(strLeve3ProductData.ToString(), System.Text.Encoding.UTF8);
                        Product_Data = Product_Data.Replace(".", "%2E");
                        Product_Data = Product_Data.Replace("_", "%5F");
                        Product_Data = Product_Data.Replace("*", "%2A");
                        Product_Data = Product_Data.Replace("-", "%2D");
                        objTransreq.Product_Data = Product_Data.ToUpper();

                        // The ticket count sent is the declared product count, not the number of
                        // records written.
                        objTransreq.Form_Factor_Ticket_Count = objTransrequestFromPOS.Level3ProductsData.Level3ProductCount;

                    }
                    catch (Exception e1)
                    {
                        LoggerManager.Logger.Write_Error_Log("Exception :" + e1.Message, inThreadID, log);
                    }
                }


                // Ticket product data is used only when the level 3 block produced nothing and the
                // request carries tickets. It describes a single Ticket.
                if (objTransreq.Product_Data == null && !(objTransrequestFromPOS.TicketProductData == null || objTransrequestFromPOS.TicketProductData.Tickets == null))
                {
                    StringBuilder strLevel3ProductData1 = new StringBuilder();
                    if (objTransrequestFromPOS.TicketProductData == null || String.IsNullOrEmpty(objTransrequestFromPOS.TicketProductData.TicketCount))
                    {
                        // An empty TicketCount is set to "0" on the request object itself; the
                        // packed string below uses ProductCount instead.
                        objTransrequestFromPOS.TicketProductData.TicketCount = "0";
                    }

                    // The layout is the ticket number, 0x1F and the product count. Then comes a
                    // 0x1F before each '~'-joined product record, and a 0x1D after the record at
                    // index ProductCount minus one. An empty product list ends in 0x1F followed by
                    // 0x1D. If the list is non-empty but ProductCount is "0", no records and no
                    // closing 0x1D are written.
                    strLevel3ProductData1.Append(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.TicketNumber + "\u001F" +
                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount);
                    string strProductName = string.Empty;
                    if (objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product.Count > 0)
                    {
                        for (int j = 0; j <= Convert.ToInt32(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount) - 1; j++)
                        {
                            // An empty product name is written as an empty field. Otherwise
                            // "&amp;" is turned back into "&" before encoding, so the ampersand is
                            // percent-encoded once rather than as entity text.
                            if (String.IsNullOrEmpty(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductName))
                            {
                                strProductName = "";
                            }
                            else
                            {
                                strProductName = objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductName.Replace("&amp;", "&");
                            }
                            strLevel3ProductData1.Append("\u001F" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductID + "~" + strProductName + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].Quantity + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].Price + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemDiscountFlag + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemDiscountAmount + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemUnitOfMeasurement + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemCreditDebitIndicator + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemNetGrossIndicator + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemLocalTaxAmount + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ItemCommodityCode + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].DepartmentID + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].DepartmentName + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductShortDescription + "~" + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductStatementDescriptor + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductTypeFlag + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ServiceLevel + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ProductSequenceNumber + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].Price + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].DiscountPercentage + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].Tax + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].PurchaseOrderNumber + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ReserveField1 + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ReserveField2 + "~" +
                                                         objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[j].ReserveField3);

                            if (j == Convert.ToInt32(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount) - 1)
                                strLevel3ProductData1.Append("\u001D");
                        }
                    }
                    else
                    {
                        strLevel3ProductData1.Append("\u001F\u001D");
                    }

                    // The regex upper-cases only the hex digits of each escape, so "%2f" becomes
                    // "%2F" while letters in the product text keep their case. This differs from
                    // the level 3 path, which upper-cases everything. Periods and apostrophes are
                    // also replaced with their escapes.
                    string Product_Data = System.Web.HttpUtility.UrlEncode(strLevel3ProductData1.ToString(), System.Text.Encoding.UTF8);
                    Product_Data = Product_Data.Replace(".", "%2E");
                    Product_Data = Product_Data.Replace("'", "%27");
                    Product_Data = Regex.Replace(Product_Data, "%[a-f\\d]{2}", m => m.Value.ToUpper());
                    objTransreq.Product_Data = Product_Data;
                    objTransreq.Form_Factor_Ticket_Count = objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount;
                }
                try
                {
                    // Fleet product data is built only in mode 21. The string starts from the
                    // field's current value, then adds 0x1F and the fleet product count. Next
                    // comes one 0x1F-prefixed '~'-joined record per product up to the declared
                    // count, and 0x1D after the last one. An empty product list ends in 0x1F
                    // followed by 0x1D.
                    if (AESDK_CONFIG.POS_MODE == 21)
                    {
                        if (objTransrequestFromPOS.FleetData != null)
                        {
                            objTransreq.FleetProduct_Data = objTransreq.FleetProduct_Data + "\u001F" + objTransrequestFromPOS.FleetData.FleetProductCount;
                            objTransreq.FleetProduct_Count = objTransrequestFromPOS.FleetData.FleetProductCount;

                            if (objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct.Count > 0)
                            {
                                for (int i = 0; i <= Convert.ToInt32(objTransrequestFromPOS.FleetData.FleetProductCount) - 1; i++)
                                {
                                    objTransreq.FleetProduct_Data += "\u001F" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetProductSeqNo + "~" +
                                       objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetProductDataType + "~" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetServiceLevel + "~" +
                                       objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetNACSCode + "~" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetProductName + "~" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetUnitOfMeasure + "~" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetProductQuantity + "~" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetProductUnitPrice + "~" + objTransrequestFromPOS.FleetData.FleetProducts.FleetProduct[i].FleetProductTotalAmount;
                                    if (i == Convert.ToInt32(objTransrequestFromPOS.FleetData.FleetProductCount) - 1)
                                    {
                                        objTransreq.FleetProduct_Data += "\u001D";
                                    }
                                }
                            }
                            else
                            {
                                objTransreq.FleetProduct_Data += "\u001F\u001D";
                            }
                            // The fleet data is encoded with UrlEncode's default encoding, and
                            // then periods and apostrophes are replaced with their escapes.
                            objTransreq.FleetProduct_Data = System.Web.HttpUtility.UrlEncode(objTransreq.FleetProduct_Data);
                            objTransreq.FleetProduct_Data = objTransreq.FleetProduct_Data.Replace(".", "%2E");
                            objTransreq.FleetProduct_Data = objTransreq.FleetProduct_Data.Replace("'", "%27");

                        }

                        // Without fleet data the field ends up as an empty string rather than
                        // null, after passing through the same encoding steps.
                        if (String.IsNullOrEmpty(objTransreq.FleetProduct_Data))
                        {
                            objTransreq.FleetProduct_Data = "";
                            objTransreq.FleetProduct_Data = System.Web.HttpUtility.UrlEncode(objTransreq.FleetProduct_Data);
                            objTransreq.FleetProduct_Data = objTransreq.FleetProduct_Data.Replace(".", "%2E");
                            objTransreq.FleetProduct_Data = objTransreq.FleetProduct_Data.Replace("'", "%27");
                        }

                        // Trim and ToUpper apply to the encoded text, so escape sequences and data
                        // letters alike become upper case.
                        if (objTransreq.FleetProduct_Data != null)
                        {
                            objTransreq.FleetProduct_Data = Convert.ToString(objTransreq.FleetProduct_Data).Trim().ToUpper();
                        }
                    }
                }
                catch (Exception e1)
                {
                    LoggerManager.Logger.Write_Error_Log("Exception :" + e1.Message, inThreadID, log);
                }


                if (objTransrequestFromPOS.BillingAddress != null)
                {
                    objTransreq.Billing_First_Name = objTransrequestFromPOS.BillingAddress.BillingFirstName;
                    objTransreq.Billing_Middle_Name = objTransrequestFromPOS.BillingAddress.BillingMiddleName;
                    objTransreq.Billing_Last_Name = objTransrequestFromPOS.BillingAddress.BillingLastName;
                    objTransreq.Billing_Address1 = objTransrequestFromPOS.BillingAddress.BillingAddressLine1;
                    if (!string.IsNullOrEmpty(Convert.ToString(objTransrequestFromPOS.BillingAddress.BillingAddressLine3)))
                    {
                        objTransreq.Billing_Address2 = objTransrequestFromPOS.BillingAddress.BillingAddressLine2 + " " + objTransrequestFromPOS.BillingAddress.BillingAddressLine3;
                    }
                    else
                    {
                        objTransreq.Billing_Address2 = objTransrequestFromPOS.BillingAddress.BillingAddressLine2;
                    }
                    objTransreq.Billing_City = objTransrequestFromPOS.BillingAddress.BillingCity;
                    objTransreq.Billing_State = objTransrequestFromPOS.BillingAddress.BillingState;
                    objTransreq.Billing_Country = objTransrequestFromPOS.BillingAddress.BillingCountry;
                    objTransreq.Billing_Zip = objTransrequestFromPOS.BillingAddress.BillingZip;
                    objTransreq.Billing_Cell_Number = objTransrequestFromPOS.BillingAddress.BillingMobileNumber;
                    objTransreq.Billing_Email_Id = objTransrequestFromPOS.BillingAddress.BillingEmailId;
                }

                if (objTransrequestFromPOS.ShippingAddress != null)
                {
                    objTransreq.Shipping_First_Name = objTransrequestFromPOS.ShippingAddress.ShippingFirstName;
                    objTransreq.Shipping_Middle_Name = objTransrequestFromPOS.ShippingAddress.ShippingMiddleName;
                    objTransreq.Shipping_Last_Name = objTransrequestFromPOS.ShippingAddress.ShippingLastName;
                    objTransreq.Shipping_Address1 = objTransrequestFromPOS.ShippingAddress.ShippingAddressLine1;
                    if (!string.IsNullOrEmpty(Convert.ToString(objTransrequestFromPOS.ShippingAddress.ShippingAddressLine3)))
                    {
                        objTransreq.Shipping_Address2 = objTransrequestFromPOS.ShippingAddress.ShippingAddressLine2 + " " + objTransrequestFromPOS.ShippingAddress.ShippingAddressLine3;
                    }
                    else
                    {
                        objTransreq.Shipping_Address2 = objTransrequestFromPOS.ShippingAddress.ShippingAddressLine2;
                    }
                    objTransreq.Shipping_City = objTransrequestFromPOS.ShippingAddress.ShippingCity;
                    objTransreq.Shipping_State = objTransrequestFromPOS.ShippingAddress.ShippingState;
                    objTransreq.Shipping_Country = objTransrequestFromPOS.ShippingAddress.ShippingCountry;
                    objTransreq.Shipping_Zip = objTransrequestFromPOS.ShippingAddress.ShippingZip;
                    objTransreq.Shipping_Cell_Number = objTransrequestFromPOS.ShippingAddress.ShippingMobileNumber;
                    objTransreq.Shipping_Email_Id = objTransrequestFromPOS.ShippingAddress.ShippingEmailId;
                }

                // Fleet prompt flags are copied one to one when present; without FleetPromptsData
                // these fields stay unset.
                if (objTransrequestFromPOS.FleetPromptsData != null)
                {
                    objTransreq.Odometer = objTransrequestFromPOS.FleetPromptsData.OdometerFlag;
                    objTransreq.VehicleNumber = objTransrequestFromPOS.FleetPromptsData.VehicleNumberFlag;
                    objTransreq.JobNumber = objTransrequestFromPOS.FleetPromptsData.JobNumberFlag;
                    objTransreq.DriverIDNumber = objTransrequestFromPOS.FleetPromptsData.DriverIDNumberFlag;
                    objTransreq.EmployeeIDNumber = objTransrequestFromPOS.FleetPromptsData.EmployeeIDNumberFlag;
                    objTransreq.LicenseNumber = objTransrequestFromPOS.FleetPromptsData.LicenseNumberFlag;
                    objTransreq.JobID = objTransrequestFromPOS.FleetPromptsData.JobIDFlag;
                    objTransreq.DeptNumber = objTransrequestFromPOS.FleetPromptsData.DeptNumberFlag;
                    objTransreq.CustomerData = objTransrequestFromPOS.FleetPromptsData.CustomerDataFlag;
                    objTransreq.UserID = objTransrequestFromPOS.FleetPromptsData.UserIDFlag;
                    objTransreq.VehicleIDNumber = objTransrequestFromPOS.FleetPromptsData.VehicleIDNumberFlag;
                    objTransreq.PurchaseRestriconsCode = objTransrequestFromPOS.FleetPromptsData.PurchaseRestrictionsCodeFlag;
                }

                // Mode 24 does not enter the POSID path above, so its swiper type, DeviceID and
                // registration number are fixed here. Mode 21 only sets the swiper type and keeps
                // the DeviceID derived from POSID.
                if (AESDK_CONFIG.POS_MODE == 24)
                {
                    objTransreq.Device_Card_Swiper_Type = "12";
                    objTransreq.DeviceID = "Reg2";
                    objTransreq.REGISTRATION_NUMBER = "2";
                }
                else if (AESDK_CONFIG.POS_MODE == 21)
                {
                    objTransreq.Device_Card_Swiper_Type = "17";
                }

                // POS types "81" and "116" override many earlier values. The original ticket
                // number and CVV are cleared to null, and DeviceID comes from the request or
                // defaults to "REG1". The totals are copied as raw request strings instead of host
                // format. Industry code, specs version, time zone and entry source are forced to
                // "5", "5.1", "1" and "15". The comparison is exact, so "081" does not match.
                if (objTransrequestFromPOS.TransactionType == "81" || objTransrequestFromPOS.TransactionType == "116")
                {
                    objTransreq.Original_GaldeNo_Ticket_Number = null;
                    objTransreq.CVV = null;
                    objTransreq.Source_Transaction_ID = objTransrequestFromPOS.ReferenceNumber;
                    if (!string.IsNullOrEmpty(objTransrequestFromPOS.DeviceId))
                        objTransreq.DeviceID = objTransrequestFromPOS.DeviceId;
                    else
                        objTransreq.DeviceID = "REG1";
                    objTransreq.URL_TYPE = objTransrequestFromPOS.ECOMMInfo.URLType;
                    objTransreq.DOMAIN_ID = objTransrequestFromPOS.ECOMMInfo.DomainId;
                    objTransreq.TEMPLATE_ID = objTransrequestFromPOS.ECOMMInfo.TemplateId;
                    objTransreq.SUB_SEQUENT_TRANSACTION_TYPE = objTransrequestFromPOS.SubTransType;
                    objTransreq.Services_Total = objTransrequestFromPOS.TransAmountDetails.ServicesTotalAmount;
                    objTransreq.Product_Total = objTransrequestFromPOS.TransAmountDetails.ProductTotalAmount;
                    objTransreq.Total_Discount = objTransrequestFromPOS.TransAmountDetails.Discount;
                    objTransreq.Freight_Total = objTransrequestFromPOS.TransAmountDetails.FreightTotalAmount;
                    objTransreq.Duty_Total = objTransrequestFromPOS.TransAmountDetails.DutyTotalAmount;
                    objTransreq.Industry_Code = "5";
                    objTransreq.Specs_Version = "5.1";
                    objTransreq.Time_Zone = "1";
                    objTransreq.Entry_Data_Source = "15";
                }
                else
                {
                    // All other types set Sub_Trans_Type here, replacing any earlier value. Type
                    // "40" with SubTransType "01" or "04" uses the HOST_SUB_TRANSACTION_TYPE
                    // constant and carries the approval code; everything else copies the request's
                    // SubTransType. The wallet identifier is passed through only on this path.
                    if ("40" == objTransrequestFromPOS.TransactionType.Trim().ToString() && (objTransrequestFromPOS.SubTransType == "01" || objTransrequestFromPOS.SubTransType == "04"))
                    {
                        objTransreq.Sub_Trans_Type = HOST_SUB_TRANSACTION_TYPE.PLC_RECORD_IVR_TRANSACTION_TYPE;
                        objTransreq.ApprovalCode = objTransrequestFromPOS.ApprovalCode;
                    }
                    else
                    {
                        objTransreq.Sub_Trans_Type = objTransrequestFromPOS.SubTransType;
                    }

                    objTransreq.PayWalletIdentifier = objTransrequestFromPOS.WalletIdentifier;

                }

                // Convert.ToString on the object returns its ToString result, so this check passes
                // for any non-null FraudScoreInfo whose ToString is not empty.
                if (!string.IsNullOrEmpty(Convert.ToString(objTransrequestFromPOS.FraudScoreInfo)))
                {
                    objTransreq.Device_Finger_Print_ID = objTransrequestFromPOS.FraudScoreInfo.DeviceFingerPrintId;
                }

                objTransreq.POSIP = objTransrequestFromPOS.POSIP;
                objTransreq.CUSTOMER_FIRST_NAME = objTransrequestFromPOS.CustomerFirstName;
                objTransreq.CUSTOMER_LAST_NAME = objTransrequestFromPOS.CustomerLastName;
                // TrackTwoData receives the customer's first and last names joined by a space, so
                // "A" and "B" give "A B"; with both names null it is a single space.
                objTransreq.TrackTwoData = objTransrequestFromPOS.CustomerFirstName + " " + objTransrequestFromPOS.CustomerLastName;
                objTransreq.CUSTOMER_EMAIL_ID = objTransrequestFromPOS.CustomerEmail;
                objTransreq.CUSTOMER_CELL_NUMBER = objTransrequestFromPOS.CustomerPhoneNumber;
                objTransreq.REFERENCENUMBER = objTransrequestFromPOS.ReferenceNumber;
                // Both version fields receive the same GlobalVar.GstrSoftVer value.
                objTransreq.BASE_SOFTWARE_VERSION = GlobalVar.GstrSoftVer;
                objTransreq.ENTERPRISE_SDK_VERSION = GlobalVar.GstrSoftVer;


                // Browser and device fingerprint fields are copied only when ECOMMFingerPrintInfo
                // is present.
                if (objTransrequestFromPOS.ECOMMFingerPrintInfo != null)
                {
                    objTransreq.CUSTOMER_IP_ADDRESS = objTransrequestFromPOS.ECOMMFingerPrintInfo.IPAddress;
                    objTransreq.DEVICE_OS = objTransrequestFromPOS.ECOMMFingerPrintInfo.DeviceOS;
                    objTransreq.DEVICE_TYPE = objTransrequestFromPOS.ECOMMFingerPrintInfo.DeviceType;
                    objTransreq.BROWSER_DETAIL = objTransrequestFromPOS.ECOMMFingerPrintInfo.BrowserDetails;
                    objTransreq.DEVICE_SCREEN_RESOLUTION = objTransrequestFromPOS.ECOMMFingerPrintInfo.DeviceScreenResolution;
                    objTransreq.REFERRAL_URL = objTransrequestFromPOS.ECOMMFingerPrintInfo.ReferralURL;
                    objTransreq.BROWSER_COUNTRY = objTransrequestFromPOS.ECOMMFingerPrintInfo.CountryCode;
                    objTransreq.BROWSER_STATE = objTransrequestFromPOS.ECOMMFingerPrintInfo.StateName;
                    objTransreq.BROWSER_CITY = objTransrequestFromPOS.ECOMMFingerPrintInfo.City;
                    objTransreq.BROWSER_LANGUAGE = objTransrequestFromPOS.ECOMMFingerPrintInfo.BrowserLanguage;
                    objTransreq.MERCHANT_WEBSITE_SESSION_ID = objTransrequestFromPOS.ECOMMFingerPrintInfo.WebsiteSessionID;
                    objTransreq.NETWORK_TYPE = objTransrequestFromPOS.ECOMMFingerPrintInfo.NetworkType;
                    objTransreq.NETWORK_SUB_TYPE = objTransrequestFromPOS.ECOMMFingerPrintInfo.NetworkSubType;
                    objTransreq.NETWORK_DOWNLOAD_SPEED = objTransrequestFromPOS.ECOMMFingerPrintInfo.NetworkDownloadSpeed;
                    objTransreq.NETWORK_MAX_DOWNLOAD_SPEED = objTransrequestFromPOS.ECOMMFingerPrintInfo.NetworkMaxDownloadSpeed;
                }

                objTransreq.SubWalletIdentifier = objTransrequestFromPOS.SubWalletIdentifier;
                objTransreq.CardTypeSupport = objTransrequestFromPOS.CardTypeSupport;

                // Mode 5 finishes by replacing the account data with the request's card number
                // followed by "%1D%1D%1D". It also sets account type "0" and copies the original
                // transaction ID. The final host transaction type is stored in the static
                // ClXMLRespMsgBuilder.HostTransactionType, so response building sees it, and so
                // does any request mapped afterwards.
                if (AESDK_CONFIG.POS_MODE == 5)
                {
                    objTransreq.Account_Data_Information = objTransrequestFromPOS.CardNumber + "%1D%1D%1D";
                    objTransreq.Account_Type = "0";
                    objTransreq.ORIGINAL_TRANSACTION_ID = objTransrequestFromPOS.OrigTransactionIdentifier;
                    ClXMLRespMsgBuilder.HostTransactionType = objTransreq.Transaction_Type;
                }
            }
            catch (Exception e)
            {
                // Any exception that no inner catch handles is logged as fatal. The method still
                // returns the object, with every field after the failing step left unset, so the
                // caller receives no exception.
                LoggerManager.Logger.Write_Fatal_Log("Exception in MapTransRequestFromPOSToHostObject : " + e.Message, inThreadID, log);
            }
            return objTransreq;
        }
    }
}
