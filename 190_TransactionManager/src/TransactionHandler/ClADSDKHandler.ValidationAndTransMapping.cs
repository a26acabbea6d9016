/*
 * Converts requests received from a POS into the request objects sent to the payment host. Each
 * host field comes from the POS data, from the shared settings in AESDK_CONFIG and GlobalVar, or
 * from a fixed value. The card-validation mapper copies a few values and adds constants. The
 * transaction mapper first works out the host transaction type from the card type returned by the
 * BIN lookup and the POS type, using the GlobalVar.TransactionType table with TransactionType.ini
 * as a fallback. It then draws batch and sequence numbers and fills amounts, ticket and fleet
 * product lists, addresses and fleet prompts. Each mapper catches and logs its own exceptions, so
 * the caller still gets an object back, possibly only partly filled, and the transaction mapper
 * also writes class fields and may rewrite TransactionType on the POS request it was given.
 */
using log4net;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using TransactionManager.BinManagement;
using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APITransDetails;
using UtilityManager = ServiceManager.UtilityManager;

namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// Builds the host card-validation request from the e-commerce block of the POS request.
        /// Only three values come from the POS data: the merchant, store and terminal ids, plus one
        /// card reference. Everything else is a constant or the configured API version. If
        /// ECOMMInfo is null, the first line throws. The exception is logged and the new object is
        /// returned with nothing set.
        /// </summary>
        private CIValidationRequestToHost MapCIValidationRequestFromPOSToHostObject(CIValidationRequest objCIValidationRequestFromPOS, int inThreadID)
        {
            // Created before the try so that it can still be returned from the catch block when
            // mapping fails part way.
            CIValidationRequestToHost objCIValidationRequestToHost = new CIValidationRequestToHost();

            try
            {
                objCIValidationRequestToHost.MERCHANT_ID = objCIValidationRequestFromPOS.ECOMMInfo.MerchantIdentifier;
                objCIValidationRequestToHost.STORE_ID = objCIValidationRequestFromPOS.ECOMMInfo.StoreId;
                objCIValidationRequestToHost.TERMINAL_ID = objCIValidationRequestFromPOS.ECOMMInfo.TerminalId;

                if (!string.IsNullOrEmpty(objCIValidationRequestFromPOS.ECOMMInfo.CardIdentifier))
                    objCIValidationRequestToHost.CARD_IDENTIFIER = objCIValidationRequestFromPOS.ECOMMInfo.CardIdentifier;
                else
                    objCIValidationRequestToHost.CARD_IDENTIFIER = string.Empty;

                // Picks one card reference in priority order: card identifier, then KI, then
                // CRMToken. INPUT_MATRIX records which kind was sent, "0100" for a card identifier
                // and "0010" for either token. When none is present, MERCHANT_TOKEN is set to
                // empty and INPUT_MATRIX is not assigned here.
                if (!string.IsNullOrEmpty(objCIValidationRequestFromPOS.ECOMMInfo.CardIdentifier))
                {
                    objCIValidationRequestToHost.CARD_IDENTIFIER = objCIValidationRequestFromPOS.ECOMMInfo.CardIdentifier;
                    objCIValidationRequestToHost.INPUT_MATRIX = "0100";
                }
                else if (!string.IsNullOrEmpty(objCIValidationRequestFromPOS.KI))
                {
                    objCIValidationRequestToHost.MERCHANT_TOKEN = objCIValidationRequestFromPOS.KI;
                    objCIValidationRequestToHost.INPUT_MATRIX = "0010";
                }
                else if (!string.IsNullOrEmpty(objCIValidationRequestFromPOS.CRMToken))
                {
                    objCIValidationRequestToHost.MERCHANT_TOKEN = objCIValidationRequestFromPOS.CRMToken;
                    objCIValidationRequestToHost.INPUT_MATRIX = "0010";
                }
                else
                    objCIValidationRequestToHost.MERCHANT_TOKEN = string.Empty;

				// From here on, every field is the same for all validation requests. API_VERSION
				// is the only one read from configuration, so changing a constant changes every
				// request.
				objCIValidationRequestToHost.CURRENCY_CODE = "840";
                objCIValidationRequestToHost.CARDHOLDERID_CODE = "1";
                objCIValidationRequestToHost.API_VERSION = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                objCIValidationRequestToHost.SERIAL_NUMBER = "";
                objCIValidationRequestToHost.FORM_FACTOR_CODE = "13";
                objCIValidationRequestToHost.LANGUAGE_INDICATOR = "00";
                objCIValidationRequestToHost.SOURCE_IP_ADDRESS = "00.00.00.00";
                objCIValidationRequestToHost.TRANSACTION_TYPE = "102";
                objCIValidationRequestToHost.TRANSACTION_SEQUENCE_NUMBER = "000000";
                objCIValidationRequestToHost.ENTRY_DATA_SOURCE = "3";
                objCIValidationRequestToHost.ACCOUNT_DATA_INFORMATION = "%1D%1D";
                objCIValidationRequestToHost.SOFTWARE_VERSION = "1.0";
                objCIValidationRequestToHost.SPEC_VERSION = "1.0";
                objCIValidationRequestToHost.OS_VERSION = "1.0";
                objCIValidationRequestToHost.TIMEZONE = string.Empty;
                objCIValidationRequestToHost.GET_TOKEN_TYPE_IN_RETURN = "4";
                objCIValidationRequestToHost.OUTPUT_MATRIX = "100000";
            }
            catch (Exception ex)
            {
                Logger.Write_Fatal_Log("Exception in MapCIValidationRequestFromPOSToHostObject : " + ex.Message, inThreadID, log);
            }

            return objCIValidationRequestToHost;
        }

        /// <summary>
        /// Builds the host transaction request from a POS transaction request. Most of the device,
        /// card and transaction-type logic runs only when POS_MODE is 21. Amounts, identifiers,
        /// product data, fleet data, addresses and fleet prompts are filled in every mode. The
        /// method can rewrite objTransrequestFromPOS.TransactionType and sets the class fields
        /// strCardDataInfo and Transaction_Type as side effects. Each section has its own catch, so
        /// one failing section leaves its fields unset while later sections still run. The outer
        /// catch ends the whole mapping.
        /// </summary>
        public TransactionRequestToHost MapTransRequestFromPOSToHostObject(TransRequest objTransrequestFromPOS, int inThreadID, bool IsBackward)
        {
            TransactionRequestToHost objTransactionRequestToHost = new TransactionRequestToHost();
            string strTicketproducttrailer = "\u001e~~~~~~~~\u001d";
            // Fallback value for FleetProduct_Data, used only when the built fleet list is empty.
            string strFleetproducttrailer = "\u001e~~~~~~~~\u001d";
            // Starts as null, so the first concatenation in the fleet section produces a string
            // that begins with the separator character.
            string strProductlist = null;
            string strFleetProductlist = null;
            // These two are filled through ref by RevrsalSequenceNumber when the host type is a
            // reversal.
            string strReversalIdentifier = string.Empty;
            string strReversalReason = string.Empty;
            string strHostTransactionType = string.Empty;
            StringBuilder strticketStringBuilder = new StringBuilder();

            try
            {
                // Device identity, card-type lookup, host transaction type, batch and sequence
                // numbers, and the fixed host header fields are set only in this mode.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                {
                    if (objTransrequestFromPOS.POSID != null)
                    {
                        // A POSID containing "D" or "R" anywhere has its first character dropped,
                        // whatever that character is. For example, "D12" gives DeviceID "Reg12"
                        // and REGISTRATION_NUMBER "12". A single-character POSID of "D" sets
                        // neither field. Any other POSID, such as "7", gives DeviceID "Reg7" and
                        // leaves REGISTRATION_NUMBER unassigned.
                        if (objTransrequestFromPOS.POSID.Contains("D") || objTransrequestFromPOS.POSID.Contains("R"))
                        {
                            if (objTransrequestFromPOS.POSID.Length >= 2)
                            {
                                objTransactionRequestToHost.DeviceID = "Reg" + objTransrequestFromPOS.POSID.Substring(1, objTransrequestFromPOS.POSID.Length - 1);
                                objTransactionRequestToHost.REGISTRATION_NUMBER = objTransrequestFromPOS.POSID.Substring(1, objTransrequestFromPOS.POSID.Length - 1);
                            }
                        }
                        else
                        {
                            objTransactionRequestToHost.DeviceID = "Reg" + objTransrequestFromPOS.POSID;
                        }
                    }

                    // Only "D" marks the device as indoor; an "R" POSID leaves INDOOR_OUTDOOR
                    // unassigned.
                    if (objTransrequestFromPOS.POSID != null && objTransrequestFromPOS.POSID.Contains("D"))
                    {
                        objTransactionRequestToHost.INDOOR_OUTDOOR = "1";
                    }
                    objTransactionRequestToHost.P2PE_flag = ServiceManager.UtilityManager.AESDK_CONFIG.P2PE_FLAG;
                    objTransactionRequestToHost.P2PE_Failure_Code = ServiceManager.UtilityManager.AESDK_CONFIG.P2PE_FAILURECODE;
                    objTransactionRequestToHost.P2PE_Failure_Reason = ServiceManager.UtilityManager.AESDK_CONFIG.P2PE_FAILUREREASON;

                    if (objTransrequestFromPOS.TrackDataDetails != null)
                    {
                        // The result is kept in the class field strCardDataInfo, so other code in
                        // the class can see the last track data read.
                        strCardDataInfo = GetCardTrackData(objTransrequestFromPOS, true);

                        if (!string.IsNullOrEmpty(strCardDataInfo))
                        {
                            // The card data holds three parts split by character 28: the entry
                            // data source, the account data, and the value passed to the BIN
                            // lookup. With fewer than three parts, the indexing throws and the
                            // outer catch ends the mapping with only the device fields set.
                            string[] strCardData = strCardDataInfo.Split((char)28);
                            objTransactionRequestToHost.Entry_Data_Source = strCardData[0];
                            objTransactionRequestToHost.Account_Data_Information = strCardData[1];
                            strFleetProductlist = strCardData[2];
                        }
                    }

                    // This text drives the card-type route. When track data is missing or empty,
                    // the fallback mapping in the else branch is used instead.
                    if (!string.IsNullOrEmpty(strFleetProductlist))
                    {
                        string strstrCardType = string.Empty;
                        ClBinManagement objClBinManagement = new ClBinManagement();
                        // The last character of the returned card type is treated as the
                        // debit/credit marker. The rest of the string is used unchanged as the
                        // prefix of the lookup key.
                        strstrCardType = objClBinManagement.GetBin(strFleetProductlist); // Card Type will be either Debit or Credit

                        try
                        {
                            // A debit card is downgraded to credit when both PIN and KSN blocks
                            // are missing, or when either block parses as the number zero. For
                            // example, "0000" parses to 0 and becomes credit. A block with hex
                            // letters fails TryParse and stays debit. Each rule replaces only the
                            // last character, so several matching rules still leave a single "C".
                            if (strstrCardType.Substring(strstrCardType.Length - 1, 1).ToString() == "D")
                            {
                                if (string.IsNullOrEmpty(objTransrequestFromPOS.PINBlock) && string.IsNullOrEmpty(objTransrequestFromPOS.KSNBlock))
                                {
                                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + " KSN & PIN Block Missing Will Process As Credit ");
                                    strstrCardType = strstrCardType.Remove(strstrCardType.Length - 1, 1) + "C";
                                }
                                if (!string.IsNullOrEmpty(objTransrequestFromPOS.PINBlock))
                                {
                                    double strPINBlock = 0;
                                    if (double.TryParse(objTransrequestFromPOS.PINBlock, out strPINBlock) && strPINBlock == 0)
                                    {
                                        strstrCardType = strstrCardType.Remove(strstrCardType.Length - 1, 1) + "C";
                                    }
                                }
                                if (!string.IsNullOrEmpty(objTransrequestFromPOS.KSNBlock))
                                {
                                    double strKSNblock = 0;
                                    if (double.TryParse(objTransrequestFromPOS.KSNBlock, out strKSNblock) && strKSNblock == 0)
                                    {
                                        strstrCardType = strstrCardType.Remove(strstrCardType.Length - 1, 1) + "C";
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception here, such as an empty or null card type from the
                            // lookup, is only logged. The card type then continues as it was
                            // returned.
                            log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + " Exception Check KSN & PIN Block ");
                        }

                        try
                        {

                            // Normalises the POS type through an integer so that "05" becomes "5"
                            // before the key is built. If the conversion fails, the class field
                            // Transaction_Type becomes 0 and the POS string is left as it was.
                            Transaction_Type = Convert.ToInt32(objTransrequestFromPOS.TransactionType);
                            objTransrequestFromPOS.TransactionType = Transaction_Type.ToString();
                        }
                        catch (Exception ex)
                        {
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error Occured while Transaction Type conversion to Integer : " + ex.Message);
                            Transaction_Type = 0;
                        }

                        // In this mode the key uses the integer value, so "05" gives the suffix
                        // "_5".
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 5)
                        {
                            strstrCardType = strstrCardType + "_" + Transaction_Type;
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Card Type Set for TransactionType file : " + strstrCardType);
                        }
                        else
                        {
                            // Only leading zeros are removed, so "20" stays "20" and does not
                            // take the key of type "2".
                            if (objTransrequestFromPOS.TransactionType.Contains("0"))
                            {
                                // TrimStart only strips leading zeros, so an all-zero type such as
                                // "0" leaves an empty suffix and the key ends in "_".
                                strstrCardType = strstrCardType + "_" + objTransrequestFromPOS.TransactionType.TrimStart('0');
                                strstrCardType = strstrCardType.Trim();
                            }
                            else
                            {
                                strstrCardType = strstrCardType + "_" + objTransrequestFromPOS.TransactionType;
                            }
                        }

                        try
                        {
                            // The dictionary indexer throws when the key is absent. The catch then
                            // reads the same key from the TransactionType section of
                            // TransactionType.ini in the strPathName folder. The file is opened
                            // again on every miss.
                            strHostTransactionType = ServiceManager.UtilityManager.GlobalVar.TransactionType[strstrCardType];
                        }
                        catch (Exception ex)
                        {
                            string TransTypeFilePath = strPathName + "\\TransactionType.ini";
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "INI File path : " + TransTypeFilePath);

                            ClINIHandler clINIHandler = new ClINIHandler(TransTypeFilePath);
                            strHostTransactionType = clINIHandler.Read("TransactionType", strstrCardType);

                        }
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "TransactionType : " + strHostTransactionType);

                        // When neither the table nor the INI file yields a value, the POS type is
                        // passed to the host unchanged.
                        if (!string.IsNullOrEmpty(strHostTransactionType))
                        {
                            objTransrequestFromPOS.TransactionType = strHostTransactionType.Trim();

                            // Host types "6", "26" and "246" are sent as reversals. Their sequence
                            // number comes from RevrsalSequenceNumber, which also fills the
                            // reversal identifier and reason. Every other type takes a new
                            // sequence through GetSequence and also calls GetSequenceForPos with
                            // the terminal id plus POSID as key. Both paths take a batch number.
                            if (objTransrequestFromPOS.TransactionType == "6" || objTransrequestFromPOS.TransactionType == "26" || objTransrequestFromPOS.TransactionType == "246")
                            {
                                objTransactionRequestToHost.Transaction_Sequence_Number = RevrsalSequenceNumber(objTransrequestFromPOS, ref strReversalIdentifier, ref strReversalReason);
                                objTransactionRequestToHost.REVERSAL_IDENTIFIER = strReversalIdentifier;
                                objTransactionRequestToHost.REVERSAL_REASON = strReversalReason;
                                objTransactionRequestToHost.Batch_Number = GetBatch(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                            }
                            else
                            {
                                objTransactionRequestToHost.REVERSAL_IDENTIFIER = string.Empty;
                                objTransactionRequestToHost.REVERSAL_REASON = string.Empty;
                                objTransactionRequestToHost.Batch_Number = GetBatch(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                                objTransactionRequestToHost.Transaction_Sequence_Number = GetSequence(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                                GetSequenceForPos(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID + objTransrequestFromPOS.POSID);
                            }
                        }
                        // This is the final host type. GetCardHolderID later derives the
                        // cardholder code from it, so it must be set before the identifiers block
                        // runs.
                        objTransactionRequestToHost.Transaction_Type = objTransrequestFromPOS.TransactionType;
                    }
                    else
                    {
                        // Fallback mapping when there is no BIN input: POS type 5 becomes 4, type
                        // 6 or the exact string "20" becomes 5, and type 9 becomes 6. Leading
                        // zeros are ignored, so "009" counts as 9, but "20" is compared as
                        // written. Any other POS type leaves Transaction_Type null here.
                        if (objTransrequestFromPOS.TransactionType.TrimStart(new char[] { '0' }) == "5")
                        {
                            objTransactionRequestToHost.Transaction_Type = "4";
                            objTransactionRequestToHost.Entry_Data_Source = "3";
                            objTransactionRequestToHost.Account_Data_Information = "%1D%1D%1D";
                        }
                        if (objTransrequestFromPOS.TransactionType.TrimStart(new char[] { '0' }) == "6" || objTransrequestFromPOS.TransactionType == "20")
                        {
                            objTransactionRequestToHost.Transaction_Type = "5";
                            objTransactionRequestToHost.Entry_Data_Source = "3";
                            objTransactionRequestToHost.Account_Data_Information = "%1D%1D%1D";
                        }
                        if (objTransrequestFromPOS.TransactionType.TrimStart(new char[] { '0' }) == "9")
                        {
                            objTransactionRequestToHost.Transaction_Type = "6";
                            objTransactionRequestToHost.Entry_Data_Source = "3";
                            objTransactionRequestToHost.Account_Data_Information = "%1D%1D%1D";
                            // Type 9 takes its sequence number from the reversal routine, like the
                            // reversal types in the BIN route.
                            objTransactionRequestToHost.Transaction_Sequence_Number = RevrsalSequenceNumber(objTransrequestFromPOS, ref strReversalIdentifier, ref strReversalReason);
                            objTransactionRequestToHost.Batch_Number = GetBatch(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        }
                        // The ?? guards against the null left by an unmatched POS type. Every
                        // result other than 6 or 9, including null, gets a fresh batch and
                        // sequence. A POS type 6 maps to host type 5, so it takes a fresh
                        // sequence.
                        if ((objTransactionRequestToHost.Transaction_Type ?? string.Empty).TrimStart(new char[] { '0' }) != "9" && (objTransactionRequestToHost.Transaction_Type ?? string.Empty).TrimStart(new char[] { '0' }) != "6")
                        {
                            objTransactionRequestToHost.Batch_Number = GetBatch(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                            objTransactionRequestToHost.Transaction_Sequence_Number = GetSequence(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                            GetSequenceForPos(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID + objTransrequestFromPOS.POSID);
                        }
                    }
                    // Merchant, store and terminal identity come from configuration, not from the
                    // POS request. Form_Factor_ID reuses the terminal id.
                    objTransactionRequestToHost.MerchantIdentifier = ServiceManager.UtilityManager.AESDK_CONFIG.MERCHANT_ID;
                    objTransactionRequestToHost.StoreID = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID;
                    objTransactionRequestToHost.Form_Factor_ID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                    string strMACAddress = ServiceManager.UtilityManager.GlobalVar.GetMACAddress();
                    objTransactionRequestToHost.Form_Factor_Serial_Number = ServiceManager.UtilityManager.GlobalVar.SERIAL_NO;
                    objTransactionRequestToHost.Form_Factor_MAC_Address = strMACAddress;
                    objTransactionRequestToHost.Form_Factor_Source_IP_Address = ServiceManager.UtilityManager.GlobalVar.GetIP();
                    objTransactionRequestToHost.Form_Factor_Code = "17";
                    objTransactionRequestToHost.Form_Factor_Model = "AESDK";
                    objTransactionRequestToHost.Software_Version = ServiceManager.UtilityManager.GlobalVar.GstrSoftVer;
                    objTransactionRequestToHost.Specs_Version = "1.8";
                    objTransactionRequestToHost.OS_Version = "RFS00190";
                    objTransactionRequestToHost.Time_Zone = "1";
                    objTransactionRequestToHost.Industry_Code = "1";
                    // PIN and KSN blocks are passed on as received. The debit/credit downgrade
                    // above changes only the lookup key, not these values.
                    objTransactionRequestToHost.PINBlock = objTransrequestFromPOS.PINBlock;
                    objTransactionRequestToHost.KSNBlock = objTransrequestFromPOS.KSNBlock;
                    objTransactionRequestToHost.Currency_Code = "840";
                    objTransactionRequestToHost.Country_Code = "840";
                    objTransactionRequestToHost.Sub_Trans_Type = "17";
                    objTransactionRequestToHost.BASE_SOFTWARE_VERSION = ServiceManager.UtilityManager.GlobalVar.GstrSoftVer;
                    objTransactionRequestToHost.TRANS_EXTRA_FLAG = "1";
                    objTransactionRequestToHost.RECEIPTNUMBER = objTransrequestFromPOS.ReceiptNumber;
                    objTransactionRequestToHost.REFERENCENUMBER = objTransrequestFromPOS.ReferenceNumber;
                    objTransactionRequestToHost.CLERKID = objTransrequestFromPOS.ClerkID;
                    objTransactionRequestToHost.POSCLIENTNAME = objTransrequestFromPOS.POSClientName;
                    objTransactionRequestToHost.POSIP = objTransrequestFromPOS.POSIP;
                    objTransactionRequestToHost.POSVERSION = objTransrequestFromPOS.POSVersion;
                    objTransactionRequestToHost.ENTERPRISE_SDK_VERSION = ServiceManager.UtilityManager.GlobalVar.GstrSoftVer;
                    objTransactionRequestToHost.TERMINAL_ENTRY_CAPABILITY = "4";
                }

                // Tax and tip must be converted first, because the transaction amount below is
                // derived by subtracting them from the total.
                try
                {
                    objTransactionRequestToHost.Tax_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TaxAmount, inThreadID);
                    objTransactionRequestToHost.Tip_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TipAmount, inThreadID);
                    // A total containing "~" carries the requested total after the first "~". For
                    // example, "10.00~12.50" with tax "1.00" and tip "0.50" gives
                    // Total_Requested_Amount "12.50" and Transaction_Amount "11.00".
                    if (objTransrequestFromPOS.TransAmountDetails.TransactionTotal.Contains("~"))
                    {
                        try
                        {
                            objTransactionRequestToHost.Total_Requested_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TransactionTotal.Substring(objTransrequestFromPOS.TransAmountDetails.TransactionTotal.IndexOf('~') + 1), inThreadID);
                            double intTdSum = Convert.ToDouble(objTransactionRequestToHost.Tax_Amount) + Convert.ToDouble(objTransactionRequestToHost.Tip_Amount);
                            objTransactionRequestToHost.Transaction_Amount = GetAmountInHostFormat(Convert.ToString(Convert.ToDouble(objTransactionRequestToHost.Total_Requested_Amount) - intTdSum), inThreadID);
                        }
                        catch (Exception ex)
                        {
                            // A failure here, such as a tax value that is not numeric and so comes
                            // back unchanged from the formatter, sets both amounts to "0.00". This
                            // works because the formatter turns a null amount into zero.
                            Logger.Write_Error_Log("Exception in checking transaction and requested amount :" + ex.Message, inThreadID, log);
                            objTransactionRequestToHost.Transaction_Amount = GetAmountInHostFormat(null, inThreadID);
                            objTransactionRequestToHost.Total_Requested_Amount = GetAmountInHostFormat(null, inThreadID);
                        }
                    }
                    else
                    {
                        // Without "~", the whole text is the total. For example, total "25", tax
                        // "2" and tip "3" give "25.00" and "20.00". A failure on this path goes to
                        // the catch below with no zero fallback, so the amounts may stay unset.
                        double intTdSum = Convert.ToDouble(objTransactionRequestToHost.Tax_Amount) + Convert.ToDouble(objTransactionRequestToHost.Tip_Amount);
                        objTransactionRequestToHost.Total_Requested_Amount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.TransactionTotal, inThreadID);
                        objTransactionRequestToHost.Transaction_Amount = GetAmountInHostFormat(Convert.ToString(Convert.ToDouble(objTransactionRequestToHost.Total_Requested_Amount) - intTdSum), inThreadID);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write_Error_Log("Exception :" + ex.Message, inThreadID, log);
                }

                try
                {
                    // Service, product and discount totals are sent only in this POS mode and are
                    // formatted the same way as the other amounts.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                    {
                        objTransactionRequestToHost.Services_Total = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.ServicesTotalAmount, inThreadID);
                        objTransactionRequestToHost.Product_Total = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.ProductTotalAmount, inThreadID);
                        objTransactionRequestToHost.Total_Discount = GetAmountInHostFormat(objTransrequestFromPOS.TransAmountDetails.Discount, inThreadID);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write_Error_Log("Exception in  ServicesTotalAmount ProductTotalAmount  Discount conversion :" + ex.Message, inThreadID, log);
                }

                try
                {
                    objTransactionRequestToHost.POS_ID = objTransrequestFromPOS.POSID;
                    objTransactionRequestToHost.Language_Indicator = "00";
                    objTransactionRequestToHost.API_Version = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                    // GetCardHolderID turns a null or non-numeric type into "1".
                    objTransactionRequestToHost.Card_Holder_ID_Code = GetCardHolderID(objTransactionRequestToHost.Transaction_Type, inThreadID);
                    objTransactionRequestToHost.Transaction_Date = objTransrequestFromPOS.TransactionDate;
                    objTransactionRequestToHost.Transaction_Time = objTransrequestFromPOS.TransactionTime;
                    objTransactionRequestToHost.Communication_Type = "1";
                    objTransactionRequestToHost.Original_GaldeNo_Ticket_Number = objTransrequestFromPOS.OrigGaldeNoTicketNum;
                    // The POS reference number is sent both as REFERENCENUMBER (mode 21 only) and
                    // as Source_Transaction_ID.
                    objTransactionRequestToHost.Source_Transaction_ID = objTransrequestFromPOS.ReferenceNumber;
                    objTransactionRequestToHost.Invoice_Number = objTransrequestFromPOS.InvoiceNumber;
                }
                catch (Exception ex)
                {
                    Logger.Write_Error_Log("Exception " + ex.Message, inThreadID, log);
                }

                //Product Data
                if (objTransrequestFromPOS.TicketProductData != null && objTransrequestFromPOS.TicketProductData.Tickets != null)
                {
                    // Defaults a missing ticket count to "0" on the POS object; the count sent to
                    // the host comes from ProductCount instead.
                    if (objTransrequestFromPOS.TicketProductData == null || string.IsNullOrEmpty(objTransrequestFromPOS.TicketProductData.TicketCount))
                    {
                        objTransrequestFromPOS.TicketProductData.TicketCount = "0";
                    }

                    // Ticket layout: ticket number, character 31, product count, then one block
                    // per product that starts with character 31. Character 29 is appended after
                    // the last product.
                    strticketStringBuilder.Append(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.TicketNumber + (char)31 + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount);
                    string strProductName = string.Empty;

                    if (objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product.Count > 0)
                    {
                        // The loop runs to ProductCount, not to the list size. A count larger than
                        // the list throws an out-of-range error, and the outer catch then ends the
                        // whole mapping, leaving fleet, address and prompt fields unset. A smaller
                        // count drops the extra products.
                        for (int i = 0; i <= Convert.ToInt32(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount) - 1; i++)
                        {
                            if (string.IsNullOrEmpty(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName))
                            {
                                strProductName = "";
                            }
                            else
                            {
                                strProductName = objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName.Replace("&amp;", "&");
                            }

                            // Each product is 25 "~"-separated fields in a fixed order, with Price
                            // appearing twice. Null fields become empty text between the tildes.
                            // The order sets each field's position in the string, so inserting or
                            // moving a field shifts every field after it.
                            strticketStringBuilder.Append((char)31 + objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductID + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].Quantity + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].Price + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemDiscountFlag + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemDiscountAmount + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemUnitOfMeasurement + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemCreditDebitIndicator + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemNetGrossIndicator + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemLocalTaxAmount + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ItemCommodityCode + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].DepartmentID + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].DepartmentName + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductShortDescription + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductStatementDescriptor + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductTypeFlag + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ServiceLevel + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ProductSequenceNumber + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].Price + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].DiscountPercentage + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].Tax + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].PurchaseOrderNumber + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ReserveField1 + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ReserveField2 + "~" +
                                                                 objTransrequestFromPOS.TicketProductData.Tickets.Ticket.Products.Product[i].ReserveField3);
                            // Character 29 goes only after the last product covered by
                            // ProductCount. A count of "0" with a non-empty list runs no
                            // iterations and appends no closing character.
                            if (i == Convert.ToInt32(objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount) - 1)
                                strticketStringBuilder.Append((char)29);
                        }
                    }
                    else
                    {
                        // An empty product list still produces a block with character 31
                        // immediately followed by character 29.
                        strticketStringBuilder.Append((char)31 + "" + (char)29);
                    }

                    // The string is URL-encoded as UTF-8, and dots and apostrophes are replaced
                    // with their escapes. The regex then uppercases the hex of every escape, so
                    // character 31 becomes "%1F" rather than "%1f". Spaces come out as "+" from
                    // UrlEncode.
                    string data = HttpUtility.UrlEncode(strticketStringBuilder.ToString(), System.Text.Encoding.UTF8);
                    data = data.Replace(".", "%2E");
                    data = data.Replace("'", "%27");
                    data = Regex.Replace(data, "%[a-f\\d]{2}", m => m.Value.ToUpper());
                    objTransactionRequestToHost.Product_Data = data;
                    // The ticket count sent to the host is the product count of the single ticket,
                    // not TicketCount.
                    objTransactionRequestToHost.Form_Factor_Ticket_Count = objTransrequestFromPOS.TicketProductData.Tickets.Ticket.ProductCount;
                }

                //Fleet Data
                try
                {
                    // The list starts with character 31 and the fleet product count. For example,
                    // a count of "2" gives character 31, "2", then two product blocks, then
                    // character 29. A null FleetProducts throws here, and the catch below leaves
                    // the fleet fields unset while the rest of the mapping continues.
                    strProductlist = strProductlist + (char)31 + objTransrequestFromPOS.FleetProducts.FleetProductCount;
                    if (objTransrequestFromPOS.FleetProducts.FleetProduct.Count > 0)
                    {
                        // Same count-driven loop as the ticket products. A count larger than
                        // FleetProduct throws, and the catch below skips both fleet fields.
                        for (int i = 0; i <= Convert.ToInt32(objTransrequestFromPOS.FleetProducts.FleetProductCount) - 1; i++)
                        {
                            // Nine "~"-separated fields per fleet product, in a fixed order.
                            strProductlist = strProductlist + (char)31 +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetProductSeqNo + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetProductDataType + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetServiceLevel + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetNACSCode + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetProductName + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetUnitOfMeasure + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetProductQuantity + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetProductUnitPrice + "~" +
                                                 objTransrequestFromPOS.FleetProducts.FleetProduct[i].FleetProductTotalAmount;
                            if (i == Convert.ToInt32(objTransrequestFromPOS.FleetProducts.FleetProductCount) - 1)
                            {
                                strProductlist = strProductlist + (char)29;
                            }
                        }
                    }
                    else
                    {
                        strProductlist = strProductlist + (char)31 + "" + (char)29;
                    }

                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "FleetProductList : " + strProductlist);

                    if (string.IsNullOrEmpty(strProductlist))
                    {
                        strProductlist = strFleetproducttrailer;
                    }
                    else
                    {
                        // Encoded with UrlEncode's default encoding. Unlike the ticket data, the
                        // whole string is uppercased when assigned below, so product names and
                        // units are uppercased along with the hex escapes.
                        strProductlist = HttpUtility.UrlEncode(strProductlist);
                        strProductlist = strProductlist.Replace(".", "%2E");
                        strProductlist = strProductlist.Replace("'", "%27");
                    }
                    objTransactionRequestToHost.FleetProduct_Count = objTransrequestFromPOS.FleetProducts.FleetProductCount;
                    objTransactionRequestToHost.FleetProduct_Data = strProductlist.ToUpper();
                }
                catch (Exception ex)
                {
                    Logger.Write_Error_Log("Exception :" + ex.Message, inThreadID, log);
                }

                //Billing & Shipping Address
                if (objTransrequestFromPOS.BillingAddress != null)
                {
                    objTransactionRequestToHost.Billing_First_Name = objTransrequestFromPOS.BillingAddress.BillingFirstName;
                    objTransactionRequestToHost.Billing_Middle_Name = objTransrequestFromPOS.BillingAddress.BillingMiddleName;
                    objTransactionRequestToHost.Billing_Last_Name = objTransrequestFromPOS.BillingAddress.BillingLastName;
                    objTransactionRequestToHost.Billing_Address1 = objTransrequestFromPOS.BillingAddress.BillingAddressLine1;
                    objTransactionRequestToHost.Billing_Address2 = objTransrequestFromPOS.BillingAddress.BillingAddressLine2 + " " + objTransrequestFromPOS.BillingAddress.BillingAddressLine3;
                    objTransactionRequestToHost.Billing_City = objTransrequestFromPOS.BillingAddress.BillingCity;
                    objTransactionRequestToHost.Billing_State = objTransrequestFromPOS.BillingAddress.BillingState;
                    objTransactionRequestToHost.Billing_Country = objTransrequestFromPOS.BillingAddress.BillingCountry;
                    objTransactionRequestToHost.Billing_Zip = objTransrequestFromPOS.BillingAddress.BillingZip;
                    objTransactionRequestToHost.Billing_Cell_Number = objTransrequestFromPOS.BillingAddress.BillingMobileNumber;
                    objTransactionRequestToHost.Billing_Email_Id = objTransrequestFromPOS.BillingAddress.BillingEmailId;
                }

                if (objTransrequestFromPOS.ShippingAddress != null)
                {
                    objTransactionRequestToHost.Shipping_First_Name = objTransrequestFromPOS.ShippingAddress.ShippingFirstName;
                    objTransactionRequestToHost.Shipping_Middle_Name = objTransrequestFromPOS.ShippingAddress.ShippingMiddleName;
                    objTransactionRequestToHost.Shipping_Last_Name = objTransrequestFromPOS.ShippingAddress.ShippingLastName;
                    objTransactionRequestToHost.Shipping_Address1 = objTransrequestFromPOS.ShippingAddress.ShippingAddressLine1;
                    objTransactionRequestToHost.Shipping_Address2 = objTransrequestFromPOS.ShippingAddress.ShippingAddressLine2 + " " + objTransrequestFromPOS.ShippingAddress.ShippingAddressLine3;
                    objTransactionRequestToHost.Shipping_City = objTransrequestFromPOS.ShippingAddress.ShippingCity;
                    objTransactionRequestToHost.Shipping_State = objTransrequestFromPOS.ShippingAddress.ShippingState;
                    objTransactionRequestToHost.Shipping_Country = objTransrequestFromPOS.ShippingAddress.ShippingCountry;
                    objTransactionRequestToHost.Shipping_Zip = objTransrequestFromPOS.ShippingAddress.ShippingZip;
                    objTransactionRequestToHost.Shipping_Cell_Number = objTransrequestFromPOS.ShippingAddress.ShippingMobileNumber;
                    objTransactionRequestToHost.Shipping_Email_Id = objTransrequestFromPOS.ShippingAddress.ShippingEmailId;
                }

                // Only the prompt flags are copied, one to one, from the POS fleet prompts.
                if (objTransrequestFromPOS.FleetPromptsData != null)
                {
                    objTransactionRequestToHost.Odometer = objTransrequestFromPOS.FleetPromptsData.OdometerFlag;
                    objTransactionRequestToHost.VehicleNumber = objTransrequestFromPOS.FleetPromptsData.VehicleNumberFlag;
                    objTransactionRequestToHost.JobNumber = objTransrequestFromPOS.FleetPromptsData.JobNumberFlag;
                    objTransactionRequestToHost.DriverIDNumber = objTransrequestFromPOS.FleetPromptsData.DriverIDNumberFlag;
                    objTransactionRequestToHost.EmployeeIDNumber = objTransrequestFromPOS.FleetPromptsData.EmployeeIDNumberFlag;
                    objTransactionRequestToHost.LicenseNumber = objTransrequestFromPOS.FleetPromptsData.LicenseNumberFlag;
                    objTransactionRequestToHost.JobID = objTransrequestFromPOS.FleetPromptsData.JobIDFlag;
                    objTransactionRequestToHost.DeptNumber = objTransrequestFromPOS.FleetPromptsData.DeptNumberFlag;
                    objTransactionRequestToHost.CustomerData = objTransrequestFromPOS.FleetPromptsData.CustomerDataFlag;
                    objTransactionRequestToHost.UserID = objTransrequestFromPOS.FleetPromptsData.UserIDFlag;
                    objTransactionRequestToHost.VehicleIDNumber = objTransrequestFromPOS.FleetPromptsData.VehicleIDNumberFlag;
                    objTransactionRequestToHost.PurchaseRestriconsCode = objTransrequestFromPOS.FleetPromptsData.PurchaseRestrictionsCodeFlag;
                }

                // Runs last, so in mode 24 these fixed device values replace anything set earlier.
                // Mode 21 only adds its swiper type.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 24)
                {
                    objTransactionRequestToHost.Device_Card_Swiper_Type = "12";
                    objTransactionRequestToHost.DeviceID = "Reg2";
                    objTransactionRequestToHost.REGISTRATION_NUMBER = "2";
                }
                else if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                {
                    objTransactionRequestToHost.Device_Card_Swiper_Type = "17";
                }
            }
            catch (Exception ex)
            {
                // Any exception not handled by an inner catch ends the mapping here. The object is
                // returned with whatever fields were set before the failure.
                Logger.Write_Fatal_Log("Exception in MapTransRequestFromPOSToHostObject : " + ex.Message, inThreadID, log);
            }

            return objTransactionRequestToHost;
        }

        /// <summary>
        /// Maps a host transaction type to a cardholder ID code by numeric range: 1-10 gives "1",
        /// 21-30 gives "3", 241-250 gives "8", 41-60 gives "4", 201 or 203 gives "5", and 221 or
        /// 229 gives "7". Anything else gives "1". For example, "26" gives "3" and "246" gives "8".
        /// The ranges do not overlap, so the order of the checks does not change the result.
        /// </summary>
        private string GetCardHolderID(string strHostTransactionType, int inThreadID)
        {
            try
            {
                // Convert.ToInt16 returns 0 for null, which falls through to "1". Non-numeric text
                // or a value above the Int16 range, such as "40000", throws and also returns "1"
                // after logging.
                int intHostTranType = Convert.ToInt16(strHostTransactionType);
                if (intHostTranType >= 1 && intHostTranType <= 10)
                    return "1";
                else if (intHostTranType >= 21 && intHostTranType <= 30)
                    return "3";
                else if (intHostTranType >= 241 && intHostTranType <= 250)
                    return "8";
                else if (intHostTranType >= 41 && intHostTranType <= 60)
                    return "4";
                else if (intHostTranType == 203 || intHostTranType == 201)
                    return "5";
                else if (intHostTranType == 221 || intHostTranType == 229)
                    return "7";
                else

                    return "1";
            }
            catch (Exception ex)
            {
                Logger.Write_Fatal_Log("Exception in GetCardHolderID : " + ex.Message, inThreadID, log);
                return "1";
            }
        }

        private string GetAmountInHostFormat(string strAmount, int inThreadID)
        {
            string tempstrAmount = strAmount;

            try
            {
                double dAmount = Convert.ToDouble(strAmount);

                // Both branches format the same way, so zero and non-zero amounts come out alike,
                // for example "0" becomes "0.00".
                if (dAmount == 0)
                {
                    tempstrAmount = dAmount.ToString("0.00");
                }
                else
                {
                    tempstrAmount = dAmount.ToString("0.00");
                }
            }
            catch (Exception ex)
            {
                Logger.Write_Fatal_Log("Exception in GetAmountInHostFormat : " + ex.Message, inThreadID, log);
            }
            return tempstrAmount;
        }

    }
}
