/*
 * Turns a request and, when there is one, the terminal's answer into the serialized transaction
 * reply returned to the point of sale. BuildTransResponse picks one of three paths from its two
 * flags and fills a TransResponse with one or more TransDetailData entries. It then passes that
 * object first to PrintGrayLogResp for masked logging and then to BuildGenericResponse for the
 * final text. The training path invents outcomes from the request's amount, the no-answer path
 * builds one blank entry carrying the given code, and the answer path copies parsed terminal
 * fields. Rank lookups in htSpecVersion decide which reply fields are moved or nulled.
 */
using AESDK.AES;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using log4net;
using log4net.Util;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Configuration;

// [PT-563] TranasctionManger Integration with Universal POSDriver


namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder:IDisposable
    {
        /// <summary>
        /// Builds the transaction reply string in one of three ways: a simulated reply in training
        /// mode, a bare error reply when there is no terminal answer, or a reply filled from the
        /// terminal's answer. Any exception escaping the inner steps is logged and an empty string
        /// is returned.
        /// </summary>
        public string BuildTransResponse(Boolean flgBuildTrainingModeResponse, Boolean flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText, ClGaldeNoResponse objClGaldeNoResp = null)
        {
            
            // strResponse is assigned only at the very end, after logging. When an earlier step
            // throws, the catch at the bottom sees it still empty, and none of the half-built
            // reply leaves the method.
            string strResponse = String.Empty;
            string strResponseMessageTime = String.Empty;
            string strProcessingMode = String.Empty;

            // The helper reads values from the raw request by tag name. On the answer path it also
            // maps a numeric currency code to currency details.
            ResponseMessageHelper objResponseMessageHelper = new ResponseMessageHelper();

            // This try covers all three paths and the final serialization. The narrower try blocks
            // nested inside catch only their own step and let the build go on, so which catch is
            // reached decides whether the caller gets a reply or an empty string.
            try
            {
                string trainingModeResponseCode = ""; //Approved
                string trainingModeResponseText = ""; //Code: 00000, Response Message Approved 
                string strTransType = "";
                string strECommIndicator = "";
                string strEntrySource = "";
                string strTenderAmount = "";
                string strMerID = ""; //MerchantIdentifier
                string strStoreID = ""; //StoreIdentifier
                string strTermID = ""; //TerminalIdentifier
                string strOneOrderToken = ""; //OneOrderToken
                string strCardToken = ""; //CardToken
                string strProcessorResponseCode = string.Empty;
                string strProcessorResponseText = string.Empty;
                string strBalance = string.Empty;
                // The training path replaces this default object at once with one built by the
                // flag constructor. The other two paths keep it but replace its TransDetailsData
                // with a new list, so no entries from the default constructor are ever sent.
                TransResponse objTransResponse = new TransResponse();
                // The masking loop below writes strCardNumber once per entry, and the receipt
                // lines read it afterwards. Every receipt therefore shows the value computed for
                // the last entry.
                string strCardNumber = "";

                // Training mode takes priority. When its flag is set, flgIsBELTETRAResponse,
                // strBELTETRAResponse, strResponseCode and strResponseText are never read, and the
                // outcome comes only from request values.
                if (flgBuildTrainingModeResponse)
                {
                    // Every later training step uses TransDetailsData, its entry list and each
                    // entry's AdditionalReceiptInfo and ECOMMInfo without null checks. If this
                    // constructor leaves any of them null, the dereference throws to the outer
                    // catch and the method returns an empty string.
                    objTransResponse = new TransResponse(flgBuildTrainingModeResponse);
                    // The request values in this block decide which outcome is simulated. Only
                    // POSID is written straight onto the reply here; the others are compared
                    // against fixed values further down or copied into particular entry fields.
                    objTransResponse.POSID = objResponseMessageHelper.Get_Value_From_Request(strRequest, "POSID");                        

                        // strTransType is compared as exact text in some places ("04", "05", "01",
                        // "81") and parsed as a number in others (39, 40). For example, "4" fails
                        // the text check for "04", while "40" and "40.0" both pass the numeric
                        // check for 40.
                        strTransType = objResponseMessageHelper.Get_Value_From_Request(strRequest, "TransactionType");
                        strECommIndicator = objResponseMessageHelper.Get_Value_From_Request(strRequest, "EcommerceIndicator");
                        // The entry source picks the style of the simulated receipt lines below.
                        // It is upper-cased and trimmed before comparison.
                        strEntrySource = objResponseMessageHelper.Get_Value_From_Request(strRequest, "EntrySource");

                        strTenderAmount = objResponseMessageHelper.Get_Value_From_Request(strRequest, "TenderAmount");

                        //PANDEMIC-5596-passing one orderToken in Training mode transaction response
                        strMerID = objResponseMessageHelper.Get_Value_From_Request(strRequest, "MerchantIdentifier");
                        strStoreID = objResponseMessageHelper.Get_Value_From_Request(strRequest, "StoreId");
                        strTermID = objResponseMessageHelper.Get_Value_From_Request(strRequest, "TerminalId");
                        strOneOrderToken = objResponseMessageHelper.Get_Value_From_Request(strRequest, "OneOrderToken");
                        // The card token feeds only the masked CardNumber on each entry and,
                        // through the slice below, the card tail printed on the simulated receipt
                        // lines.
                        strCardToken = objResponseMessageHelper.Get_Value_From_Request(strRequest, "CardToken");

                        ///[PT-828] Pilot Settlement changes..
                        strProcessingMode = objResponseMessageHelper.Get_Value_From_Request(strRequest, "ProcessingMode");
                        strProcessorResponseCode = objResponseMessageHelper.Get_Value_From_Request(strRequest, "ProcessorResponseCode");
                        strProcessorResponseText = objResponseMessageHelper.Get_Value_From_Request(strRequest, "ProcessorResponseText");


                    String strTransAmount;
                    // TransactionTotal may already be a "~"-separated list. Only pieces 0 and 1
                    // are used, but the count of pieces still matters: with a third piece the
                    // non-02 outcome table is skipped completely.
                    strTransAmount = objResponseMessageHelper.Get_Value_From_Request(strRequest, "TransactionTotal");
                    // If the total has no "~", the tender amount is appended after one so that
                    // index 1 always exists after the split. For example, "25.00" with tender
                    // "5.03" becomes "25.00~5.03". If the total already has a "~", the tender
                    // amount is ignored and whatever follows the first "~" is used.
                    if (!strTransAmount.Contains("~"))
                    {
                        strTransAmount = strTransAmount + "~" + strTenderAmount;
                    }
                    ServiceManager.LoggerManager.Logger.Write_Debug_Log("strTransAmount : " + strTransAmount, 1, log);

                    // Index 1 of this array is the amount that drives every simulated outcome
                    // below. Its text is matched exactly, so "5.3" does not match the "5.03" case.
                    string[] strTenderAmounts = strTransAmount.Split('~');
                    // The length is worth logging because the non-02 branch acts only when it is
                    // exactly 2. For example, "25.00~5.03~1" splits into 3 pieces, no simulated
                    // code is chosen, and the entries keep the constructor's values.
                    ServiceManager.LoggerManager.Logger.Write_Debug_Log("strTenderAmount.length" + strTenderAmounts.Length, 1, log);


                    //PANDEMIC-3018 Add Line Items to Receipt Response Object
                    foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                        {
                         //PANDEMIC-5596-Changed CardNumber to CardToken for masking
                            try
                            {
                                // The length checks below run on the output of MaskTokenData, not
                                // on the raw token. The printed tail therefore depends on the
                                // length of the masked text.
                                objTransDetObj.CardNumber = ServiceManager.LoggerManager.Logger.MaskTokenData(strCardToken);

                                // A 16-character masked token keeps its last 8 characters. A
                                // shorter one keeps length/2 characters starting at length/2, so a
                                // 15-character value yields characters 7 to 13 and drops the last
                                // one. Longer values leave strCardNumber empty.
                                if (objTransDetObj.CardNumber.Length == 16)
                                    strCardNumber = objTransDetObj.CardNumber.Substring(objTransDetObj.CardNumber.Length / 2, objTransDetObj.CardNumber.Length / 2);
                                else if (objTransDetObj.CardNumber.Length < 16)
                                    strCardNumber = objTransDetObj.CardNumber.Substring(objTransDetObj.CardNumber.Length / 2, objTransDetObj.CardNumber.Length / 2);
                            }
                            catch (Exception )
                            {
                                // If masking or slicing throws, the unmasked token is placed in
                                // CardNumber.
                                objTransDetObj.CardNumber = strCardToken;
                            }

                            //PANDEMIC-5310-APIV4 Synthetic voice stop safeguarding
                            //START [PT - 828] Setting ApprovalCode = SYNTHETIC
                            if (strProcessingMode == "6" || strProcessingMode == "06")
                            {
                                // A processing mode of 6, with or without a leading zero, stamps
                                // ApprovalCode SYNTHETIC on every entry. This happens before any
                                // outcome is chosen, and only the settlement blanking for type 81
                                // clears ApprovalCode again.
                                objTransDetObj.ApprovalCode = "SYNTHETIC";
                                log.Info(GlobalVar.gThreadNo(1) + "Setting ApprovalCode = SYNTHETIC");
                            }
                            //END [PT - 828] Setting ApprovalCode = SYNTHETIC
                        }
                        // Each branch gives AdditionalReceiptInfo.Line a new list, so any lines
                        // the constructor put there are dropped. For example, " i " selects the
                        // chip-style set after trimming and upper-casing.
                        if (strEntrySource.ToUpper().Trim() == "I")
                        {
                            foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                            {
                                
                                //PANDEMIC-3018 Add Line Items to Receipt Response Object
                                objTransDetObj.AdditionalReceiptInfo.Line = new List<string>();
                               // This loop body runs exactly once (i = 1).
                               for (int i = 1; i < 2; i++)
                                {

                                    // The receipt text is fixed sample data. Only the card tail in
                                    // the CARD line comes from the request, and the amount line
                                    // does not follow TenderAmount or TransactionTotal.
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("Amount: USD $50.00");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("CARD : VISA CREDIT " + strCardNumber + " EMV");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("APPROVAL CODE: 003170");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("AID: A0000000031010 ");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("TVR: 0010008000 ");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("IAD: 06010A03A40002");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("TSI: 6800");

                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("APPLICATION CRYPTOGRAM : FFA417880F14D53B");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("APPLICATION PREFERRED NAME : Credit");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("APPLICATION LABEL :DISCOVER");
                                    

                                }

                                objTransDetObj.CardEntryMode = "I";
                            }
                        }
                        else if (strEntrySource.ToUpper().Trim() == "S")
                        {
                            foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                            {

                                //PANDEMIC-3018 Add Line Items to Receipt Response Object
                                objTransDetObj.AdditionalReceiptInfo.Line = new List<string>();
                                for (int i = 1; i < 2; i++)
                                {

                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("Amount: USD $50.00");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("CARD : VISA CREDIT " + strCardNumber + " SWIPE");
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("APPROVAL CODE: 003170");                                    

                                }

                                objTransDetObj.CardEntryMode = "S";
                            }
                        }                        
                        else
                        {
                            foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                            {
                              //PANDEMIC-3018 Add Line Items to Receipt Response Object
                                objTransDetObj.AdditionalReceiptInfo.Line = new List<string>();
                                for (int i = 1; i < 2; i++)
                                {
                                    // Other entry sources get a list holding one empty string, not
                                    // an empty list, so the receipt-line collection always has at
                                    // least one item.
                                    objTransDetObj.AdditionalReceiptInfo.Line.Add("");
                                }
                            }

                        }

                        // POS ID 02 takes its own branch, and that branch never ends approved. The
                        // approval set first is always replaced, and the amount table, the 5.00
                        // override, partial approval and the 101.00 case are not applied. POSID is
                        // trimmed and upper-cased first, so " 02 " matches but "2" does not.
                        if (objTransResponse.POSID.Trim().ToUpper() == "02")
                        {                           
                            trainingModeResponseCode = "00000";
                            trainingModeResponseText = "APPROVED - TRAINING MODE";
                            try
                            {
                                // Types 39 and 40, compared by numeric value, give card data
                                // mismatch 30083; every other type gives communication error
                                // 40002, for example "01". If strTransType cannot be parsed as a
                                // number, control jumps to the empty catch before any entry is
                                // touched. The entries then keep the constructor's codes and
                                // amount, while the local code stays 00000.
                                if (Convert.ToDouble(strTransType) == 40 || Convert.ToDouble(strTransType) == 39)
                                {
                                    trainingModeResponseCode = "30083";
                                    trainingModeResponseText = "CARD DATA MISMATCH";
                                    objTransResponse.GaldeNoTicketNum = "";                                   
                                }
                                else
                                {
                                    trainingModeResponseCode = "40002";
                                    trainingModeResponseText = "COMMUNICATION ERROR";
                                    objTransResponse.GaldeNoTicketNum = "";                                    
                                }
                                // On this branch every entry gets the chosen code and text, and
                                // TransactionIdentifier and OneOrderToken are blanked for all
                                // types. The final loop can still set them again, because amounts
                                // 100.01 and 100.02 write fixed identifiers there even on this
                                // branch.
                                foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                                {
                                    objTransDetObj.ResponseCode = trainingModeResponseCode;
                                    objTransDetObj.TransactionResponseText = trainingModeResponseText;
                                    objTransDetObj.TransactionIdentifier = "";
                                    objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                    // strTenderAmounts[1] exists because of the "~" append above,
                                    // but it can be an empty string.
                                    if (!string.IsNullOrEmpty(Convert.ToString(strTenderAmounts[1])))
                                    {
                                        objTransDetObj.TransactionAmount = Convert.ToString(strTenderAmounts[1]);
                                    }

                                }
                            }
                            catch (Exception )
                            {

                            }                                                      
                        }
                        else
                        {
                            #region TrainingModeResponseValuesCustomization
                            //Overriding the Approved amount for certain codes

                            if (strTenderAmounts.Length == 2)
                            {                               
                                // The non-02 branch starts from approval and lets the amount
                                // choose a failure. When the split does not give exactly two
                                // pieces, none of this runs, the local code stays empty, and the
                                // fixed OneOrderToken in the final loop is never applied.
                                trainingModeResponseCode = "00000";
                                trainingModeResponseText = "APPROVED - TRAINING MODE";

                                // An empty second piece skips both the table and the 5.00 check.
                                // It still reaches the per-entry loop below, so every entry gets
                                // the 00000 approval code and text.
                                if (!string.IsNullOrEmpty(strTenderAmounts[1]))
                                {
                                    //PANDEMIC-623-Converting gateway response code to payapi response code
                                    switch (strTenderAmounts[1])
                                    {                                      
                                        // Every failure case also clears GaldeNoTicketNum, so a
                                        // simulated failure carries no ticket number. Spacing
                                        // counts: " 1.10" does not match and falls to default,
                                        // which stays approved.
                                        case "1.10":
                                            trainingModeResponseCode = "40097";
                                            trainingModeResponseText = "BELTETRA IS BUSY";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "5.03":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "DECLINED";
                                            objTransResponse.GaldeNoTicketNum = "";                                      
                                            break;
                                        case "5.02":
                                            // Several cases share code 20006 and differ only in
                                            // their text. The code alone does not tell them apart;
                                            // only TransactionResponseText does, or ResponseText
                                            // once the spec-version move below applies.
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "CALL FOR AUTH";
                                            objTransResponse.GaldeNoTicketNum = "";                                      
                                            break;
                                        case "999.12":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "CALL FOR AUTH";
                                            objTransResponse.GaldeNoTicketNum = "";                                      
                                            break;
                                        case "5.04":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "INVALID PIN";
                                            objTransResponse.GaldeNoTicketNum = "";                                     
                                            break;
                                        case "5.05":
                                            trainingModeResponseCode = "10228";
                                            trainingModeResponseText = "PROCESSOR NOT REACHABLE";
                                            objTransResponse.GaldeNoTicketNum = "";                                      
                                            break;
                                        case "999.09":
                                            trainingModeResponseCode = "10228";
                                            trainingModeResponseText = "PROCESSOR NOT REACHABLE";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "5.06":
                                            trainingModeResponseCode = "10345";
                                            trainingModeResponseText = "HSM NOT REACHABLE";
                                            objTransResponse.GaldeNoTicketNum = "";                                      
                                            break;
                                        case "5.07":
                                            trainingModeResponseCode = "10346";
                                            trainingModeResponseText = "HSM FAILED TO RESPONSE";
                                            objTransResponse.GaldeNoTicketNum = "";                                     
                                            break;
                                        case "5.12":
                                            trainingModeResponseCode = "10346";
                                            trainingModeResponseText = "HSM FAILED TO RESPONSE";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            
                                            break;
                                        case "5.08":
                                            trainingModeResponseCode = "10512";
                                            trainingModeResponseText = "PLEASE TRY AGAIN 512";
                                            objTransResponse.GaldeNoTicketNum = "";                                      
                                            break;
                                        case "5.09":
                                            trainingModeResponseCode = "10561";
                                            trainingModeResponseText = "PLEASE TRY AGAIN 561";
                                            objTransResponse.GaldeNoTicketNum = "";
                                          
                                            break;
                                        case "5.10":
                                            trainingModeResponseCode = "10478";
                                            trainingModeResponseText = "PLEASE TRY AGAIN 478";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            
                                            break;
                                        case "5.11":
                                            trainingModeResponseCode = "10351";
                                            trainingModeResponseText = "PLEASE TRY AGAIN 351";
                                            objTransResponse.GaldeNoTicketNum = "";
                                           
                                            break;
                                        case "5.13":
                                            trainingModeResponseCode = "10347";
                                            trainingModeResponseText = "HSM DECRYPTION FAILED";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            
                                            break;
                                        case "5.14":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "SNF DECLINED";
                                            objTransResponse.GaldeNoTicketNum = "";
                                          
                                            break;
                                        //START [PT - 828] Response Code has confused with GaldeNo Response codes.
                                        case "999.01":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "REFERRAL";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.02":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "ACCOUNT OVER LIMIT";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.03":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "SYSTEM NOT AVAILABLE";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.04":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "CALL-ME";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.05":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "PENDING INFORMATION";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.06":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "INACTIVE STORE OR CARD";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.07":
                                            trainingModeResponseCode = "10597";
                                            trainingModeResponseText = "NO RESPONSE FROM PROCESSOR";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.08":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "PROCESSOR NOT AVAILABLE";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.10":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "CALL FOR AUTHORIZATION";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "999.11":
                                            trainingModeResponseCode = "20006";
                                            trainingModeResponseText = "CALL CENTER";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        //END [PT - 828] Response Code has confused with GaldeNo Response codes.
                                        case "2.29":
                                            trainingModeResponseCode = "40003";
                                            trainingModeResponseText = "TRANSACTION TIMEOUT";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "9.99":
                                            trainingModeResponseCode = "40099";
                                            trainingModeResponseText = "BELTETRA NOT READY";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        // The same limit is listed in three spellings because the
                                        // match is on text. "40010", "40010.0" and "40010.00" all
                                        // give 40010, while "40010.000" falls to default and stays
                                        // approved.
                                        case "40010.0":
                                            trainingModeResponseCode = "40010";
                                            trainingModeResponseText = "OFFLINE AMOUNT LIMIT EXCEEDED";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        //PANDEMIC-2280 - 40010 Response code was not there in Command Line
                                        case "40010.00":
                                            trainingModeResponseCode = "40010";
                                            trainingModeResponseText = "OFFLINE AMOUNT LIMIT EXCEEDED";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;
                                        case "40010":
                                            trainingModeResponseCode = "40010";
                                            trainingModeResponseText = "OFFLINE AMOUNT LIMIT EXCEEDED";
                                            objTransResponse.GaldeNoTicketNum = "";
                                            break;                                            
                                        //START[PT - 1749] Burst INVOICE
                                        //START[PT - 4461] Updating GaldeNoTicket Number for Cash Transaction
                                        case "100.01":
                                            // The 100.0x amounts keep the 00000 approval and only
                                            // replace the ticket number with a fixed value. Unlike
                                            // the failure cases, they do not clear it.
                                            objTransResponse.GaldeNoTicketNum = "1234567890123456789";
                                            break;
                                        case "100.02":
                                            objTransResponse.GaldeNoTicketNum = "1234567890123456799";
                                            break;
                                        case "100.03":
                                            objTransResponse.GaldeNoTicketNum = "1234567890123456778";
                                            break;
                                        //END[PT - 1749]
                                        //END[PT - 4461]
                                        default:
                                            // An amount with no case leaves the approval code and
                                            // the constructor's ticket number as they are.
                                            break;
                                    }

                                    //START [PT - 828] Response Code has confused with GaldeNo Response codes.
                                    if (Convert.ToDouble(strTenderAmounts[1]) == Convert.ToDouble(5.00))
                                    {
                                        if (Convert.ToDouble(strTransType) != 40 && Convert.ToDouble(strTransType) != 39 )
                                        {
                                            trainingModeResponseCode = "10001";
                                            trainingModeResponseText = "DECLINED";
                                            objTransResponse.GaldeNoTicketNum = "";
                                        }
                                       
                                    }
                                    //END [PT - 828]... Response Code has confused with GaldeNo Response codes.
                                }

                                    foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                                    {
                                        // Unlike the 02 branch, TransactionIdentifier and
                                        // OneOrderToken are not blanked for every outcome here.
                                        // The checks below decide per code and per type.
                                        objTransDetObj.ResponseCode = trainingModeResponseCode;
                                        objTransDetObj.TransactionResponseText = trainingModeResponseText;

                                        // Simulates a partial approval at half the amount. "10.10"
                                        // gives 5.05 and "15.10" gives 7.55.
                                        if (strTenderAmounts[1] == "10.10" || strTenderAmounts[1] == "15.10")
                                        {
                                            objTransDetObj.TotalApprovedAmount = Convert.ToString(Convert.ToDouble(strTenderAmounts[1]) / 2);
                                            objTransDetObj.PartialApprovedFlag = "Y";
                                        }

                                        //PANDEMIC-986-Blanking TransIdentifier for declined and fail transactions
                                        if (trainingModeResponseCode == "40097" || trainingModeResponseCode == "40003" || trainingModeResponseCode == "40002" || trainingModeResponseCode == "40099" || trainingModeResponseCode == "40010")
                                        {
                                            // Only the 4xxxx failure codes lose
                                            // TransactionIdentifier here. Declines such as 20006
                                            // and 10001 and the 10xxx processor errors keep
                                            // whatever identifier the constructor supplied.
                                            objTransDetObj.TransactionIdentifier = "";
                                        }
                                        // OneOrderToken survives only for types 04 and 05 with an
                                        // approving code and an indicator other than N. The block
                                        // at 499 applies the same rule again and then sets the
                                        // token value.
                                        if (strTransType == "04" || strTransType == "05") //PANDEMIC-14389 - Use OneOrderToken and CardToken
                                        {
                                            if (trainingModeResponseCode == "40097" || trainingModeResponseCode == "40003" || trainingModeResponseCode == "40002" || trainingModeResponseCode == "40099"
                                            || trainingModeResponseCode == "40010" || trainingModeResponseCode == "10001" || trainingModeResponseCode == "20006" || trainingModeResponseCode == "20001")
                                            {
                                                objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                            }
                                            else if (strECommIndicator.ToUpper() == "N") //STORY: 15414 - OneOrderToken or CardToken fix when E-Commerce indicator Y or U or H. // not printing one token for N as Ecommerce resutfull output is missing in "<ECommerceNotificationParam>"
                                            {
                                                objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                            }                                                                                 
                                        }
                                        else
                                        {
                                            // Any type other than 04 and 05 loses OneOrderToken,
                                            // approved or not.
                                            objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                        }

                                        if (!string.IsNullOrEmpty(Convert.ToString(strTenderAmounts[1])))
                                        {
                                            // TransactionAmount is replaced with the second amount
                                            // piece, not the total. For example, total "25.00"
                                            // with tender "5.03" reports 5.03.
                                            objTransDetObj.TransactionAmount = Convert.ToString(strTenderAmounts[1]);
                                        }

                                        // PT-1423 POS Mode Value is configured as "2" Added to fix  SIGNED TXN is not Detected //START[PT - 1749]
                                        if (strTenderAmounts[1] == "101.00") // Signed Txn Test case in Training Mode
                                        {
                                            // Amount 101.00 simulates a chip-required decline, but
                                            // only when the request carries no processor response
                                            // code or text of its own.
                                            if (!string.IsNullOrEmpty(strProcessorResponseCode) || !string.IsNullOrEmpty(strProcessorResponseText))
                                            {

                                            }
                                            else
                                            {
                                                // These values replace the code and text this loop
                                                // has just written, but trainingModeResponseCode is
                                                // not changed and stays 00000. The OneOrderToken
                                                // check in the final loop, which reads that
                                                // variable, still treats the entry as approved.
                                                objTransDetObj.ProcessorResponseCode = "65";
                                                objTransDetObj.ProcessorResponseText = "Chip Read Req., Insert Card";
                                                objTransDetObj.EMVData = string.Empty;
                                                objTransDetObj.ResponseCode = "20006";
                                                objTransDetObj.TransactionResponseText = "DECLINED";
                                                objTransResponse.GaldeNoTicketNum = string.Empty;

                                                //END[PT - 1749]
                                            }
                                        }
                                    }
                            }
                            #endregion
                        }                       
                        
                        // This runs for every training reply after the code selection, so it
                        // overwrites or sets the date, time and e-commerce fields last.
                        foreach (TransDetailData objTransDetObj in objTransResponse.TransDetailsData.TransDetailData)
                        {                           
                            // Each entry has its own try. When a step fails, the error is logged,
                            // the rest of that entry's steps are skipped and the loop moves on to
                            // the next entry.
                            try
                            {
                                // Date and time come from the local clock at build time, not from
                                // the request.
                                objTransDetObj.TransactionDate = DateTime.Now.ToString("yyyyMMdd");
                                objTransDetObj.TransactionTime = DateTime.Now.ToString("HHmmss");

                                // ECOMMInfo is filled only when merchant, store and terminal
                                // identifiers are all present. Otherwise its fields keep their
                                // defaults.
                                if(!String.IsNullOrEmpty(strMerID) && !String.IsNullOrEmpty(strStoreID) && !String.IsNullOrEmpty(strTermID))
                                {
                                    objTransDetObj.ECOMMInfo.MerchantIdentifier = strMerID;
                                    objTransDetObj.ECOMMInfo.StoreId = strStoreID;
                                    objTransDetObj.ECOMMInfo.TerminalId = strTermID;

                                    // On the POS ID 02 branch the local code is 30083 or 40002,
                                    // which is neither in the decline list below nor 00000. For
                                    // type 04 or 05 with an indicator other than N, the token is
                                    // left as that branch set it, which is empty.
                                    if (strTransType == "04" || strTransType == "05") //PANDEMIC-14389 - Use OneOrderToken and CardToken

                                    { //PANDEMIC-11498
                                        // STORY: 15414 - OneOrderToken or CardToken fix when E-Commerce indicator Y or U or H.
                                        if (trainingModeResponseCode == "40097" || trainingModeResponseCode == "40003" || trainingModeResponseCode == "40002" || trainingModeResponseCode == "40099"
                                            || trainingModeResponseCode == "40010" || trainingModeResponseCode == "10001" || trainingModeResponseCode == "20006" || trainingModeResponseCode == "20001")
                                        {
                                            objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                        }
                                        else if (strECommIndicator.ToUpper() == "N") // STORY: 15414 - OneOrderToken or CardToken fix when E-Commerce indicator Y or U or H. // not printing one token for N as Ecommerce resutfull output is missing in "<ECommerceNotificationParam>"
                                        {
                                            objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                        }
                                        else if (trainingModeResponseCode == "00000")
                                        {
                                            // The fixed token is set only on an approved result
                                            // (00000).
                                            objTransDetObj.ECOMMInfo.OneOrderToken = "4111114958531111";
                                        }                                        
                                    }
                                    else
                                    {
                                        objTransDetObj.ECOMMInfo.OneOrderToken = "";
                                    }
                                    
                                    // Amounts 100.01 and 100.02 set fixed identifiers for any
                                    // type. Amount 100.03 sets only CardIdentifier, and only for
                                    // type 01.
                                    if (!string.IsNullOrEmpty(Convert.ToString(strTenderAmounts[1])))
                                    {

                                        //PANDEMIC-3324, PanoramicPOSDriver Integration with Training & Simulator Mode
                                        //START[PT - 1749] Burst INVOICE 
                                        //START[PT - 1581] Incorrect Training mode Response for Check and PDL transactions.

                                        if (Convert.ToString(strTenderAmounts[1]) == "100.01")
                                        {

                                            // The fixed identifiers for 100.01 and 100.02 are
                                            // written after the OneOrderToken rules above, so they
                                            // replace any blank token for every type and on both
                                            // branches. They apply only when all three ECOMM
                                            // identifiers were present, because this code sits
                                            // inside that check.
                                            objTransDetObj.ECOMMInfo.OneOrderToken = "200000000000000000000000000013455689";
                                            objTransDetObj.CardIdentifier = "124657955475454542";
                                            objTransDetObj.TransactionIdentifier = "223456789012345672";
                                        }
                                        else if (Convert.ToString(strTenderAmounts[1]) == "100.02" )
                                        {

                                            objTransDetObj.ECOMMInfo.OneOrderToken = "200000000000000000000000000014555989";
                                            objTransDetObj.CardIdentifier = "124657955475454542";
                                            objTransDetObj.TransactionIdentifier = "223456789012345673";
                                        }
                                        else if (Convert.ToString(strTenderAmounts[1]) == "100.03" && strTransType == "01")
                                        {
                                            objTransDetObj.CardIdentifier = "124657955475454542";
                                        }
                                        //END[PT - 1749]...
                                    }
                                    //END[PT - 1581]...

                                    objTransDetObj.ECOMMInfo.CVVResult = "0";
                                    // Every entry that passed the identifier check gets CVVResult
                                    // "0" and a fixed PaypageUrl. Type 81 later empties CVVResult
                                    // but leaves PaypageUrl as it is.
                                    objTransDetObj.ECOMMInfo.PaypageUrl = "https://www.solmeren.com/galdeno/paypage?a=jdggi...dbk868";
                                }

                                //PANDEMIC-1360-5.120 string/number changes
                                ///[PT-625] Added SpecVersion as part of parser error fix.
                                if (!(int.Parse(htSpecVersion[GlobalVar.AESDKSpecVersion].ToString()) < int.Parse(htSpecVersion["6.124"].ToString())))
                                {
                                    // The ranks stored in htSpecVersion are compared, not the
                                    // version strings. When the current version's rank is not
                                    // below the rank for "6.124", the text moves to ResponseText.
                                    // This runs after all code selection, so the moved text is the
                                    // final one, including the 101.00 decline. If the lookup
                                    // throws, the type 81 blanking after it is skipped for this
                                    // entry.
                                    objTransDetObj.ResponseText = objTransDetObj.TransactionResponseText;
                                    objTransDetObj.TransactionResponseText = null;

                                }

                                // Type 81 (settlement) replies carry no card or amount data.
                                // Fields set to empty serialize as empty elements, while fields
                                // set to null are dropped.
                                if (strTransType == "81") //PANDEMIC-5579 Empty value for some attributes in SettlementReq
                                {
                                    // The settlement blanking is the last step for the entry. It
                                    // therefore replaces the amount, card, entry mode, identifiers
                                    // and the SYNTHETIC approval code set earlier.
                                    objTransDetObj.CardNumber = string.Empty;
                                    objTransDetObj.CardType = string.Empty;
                                    objTransDetObj.TransactionTypeCode = string.Empty;
                                    objTransDetObj.CardEntryMode = string.Empty;
                                    objTransDetObj.TransactionAmount = string.Empty;
                                    objTransDetObj.RequestedTipAmount = string.Empty;
                                    objTransDetObj.TipAmount = null;
                                    objTransDetObj.DonationAmount = null;
                                    objTransDetObj.ApprovalCode = string.Empty;
                                    objTransDetObj.BalanceAmount = string.Empty;
                                    objTransDetObj.TransactionSequenceNumber = string.Empty;
                                    objTransDetObj.CardExpiryDate = string.Empty;
                                    objTransDetObj.SignatureReceiptFlag = string.Empty;
                                    objTransDetObj.PartialApprovedFlag = string.Empty;
                                    objTransDetObj.EMVFlag = string.Empty;
                                    objTransDetObj.EMVData = string.Empty;
                                    objTransDetObj.TransactionIdentifier = string.Empty;
                                    // For settlement, ResponseText is set to the approval text
                                    // whatever code the amount chose, and ResponseCode is not
                                    // touched.
                                    objTransDetObj.ResponseText = "APPROVED - TRAINING MODE";

                                    //PANDEMIC-10242 CVVResult tag missing in the Training Mode XML Response for Settle API
                                    objTransDetObj.ECOMMInfo.CVVResult = string.Empty;
                                    // UPCDetails gets a new empty object rather than null, so its
                                    // element stays in the settlement reply.
                                    objTransDetObj.UPCDetails = new UPCDetails();
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error($"{GlobalVar.gThreadNo(1)}Exception in TrainingMode BuildTransResponse => { ex.Message}");
                            }
                        }
                        // These reply-level settlement values are applied once after all entries
                        // are processed.
                        if (strTransType == "81")
                        {
                            // These values belong to the whole reply, not to any entry, so they
                            // are set once after the loop. The training path has no spec-version
                            // trimming of SessionId, so this value is always kept for type 81.
                            objTransResponse.BatchNumber = string.Empty;
                            objTransResponse.GaldeNoTicketNum = string.Empty;
                            objTransResponse.SessionId = "m3WfK3100001Md2521jrp"; // PANDEMIC-7605-Deprecated tags - SessionID
                        }
                }
                else if (!flgIsBELTETRAResponse)
                {
                    //PANDEMIC-3893-P2PE Fix - Fetch the Identity data from Request
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    // On this path GetIdentityData's three identifiers are the only values taken
                    // from the request. ClerkID, SessionId and OfflineCount are not set here.
                    objTransResponse.APPID = objIdentityData.AppID;
                    objTransResponse.POSID = objIdentityData.PosID;
                    objTransResponse.CCTID = objIdentityData.BeltetraID;

                   
                    // The new list holds exactly one entry, so this path always returns one detail
                    // record whatever the request contained.
                    objTransResponse.TransDetailsData = new TransDetailsData();
                    objTransResponse.TransDetailsData.TransDetailData = new List<TransDetailData>();

                    TransDetailData objTransDetObj = new TransDetailData();
                    // Every string field is set to empty instead of being left null, so each
                    // appears as an element in the reply. LoyaltyInfo gets a new object for the
                    // same reason.
                    objTransDetObj.CardNumber = string.Empty;
                    objTransDetObj.CardType = string.Empty;
                    objTransDetObj.CardEntryMode = string.Empty;
                    objTransDetObj.KI = string.Empty;
                    objTransDetObj.KIType = string.Empty;
                    objTransDetObj.TransactionTypeCode = string.Empty;
                    objTransDetObj.TransactionAmount = string.Empty;
                    objTransDetObj.TipAmount = string.Empty;
                    objTransDetObj.TransactionIdentifier = string.Empty;
                    objTransDetObj.ApprovalCode = string.Empty;
                    objTransDetObj.BalanceAmount = string.Empty;
                    objTransDetObj.AuthAVSResult = string.Empty;
                    objTransDetObj.TransactionSequenceNumber = string.Empty;
                    objTransDetObj.CardExpiryDate = string.Empty;
                    objTransDetObj.CustomerName = string.Empty;
                    objTransDetObj.CustomerTokenNumber = string.Empty;
                    objTransDetObj.SignatureReceiptFlag = string.Empty;
                    objTransDetObj.PartialApprovedFlag = string.Empty;
                    objTransDetObj.EMVFlag = string.Empty;
                    objTransDetObj.EMVData = string.Empty;
                    objTransDetObj.TransactionDate = string.Empty;
                    objTransDetObj.TransactionTime = string.Empty;
                    objTransDetObj.TotalApprovedAmount = string.Empty;
                    objTransDetObj.LoyaltyInfo = new LoyaltyInfo();
                    objTransDetObj.ReferralNUM = string.Empty;
                    objTransDetObj.ReferralDialInformation = string.Empty;
                    objTransDetObj.OpenToPayCash = string.Empty;
                    objTransDetObj.OpenToBuy = string.Empty;
                    objTransDetObj.ProcessorResponseCode = string.Empty;
                    objTransDetObj.ProcessorResponseText = string.Empty;
                    objTransDetObj.ProcessorMerchantId = string.Empty;
                    objTransDetObj.ForcedComplianceCode = string.Empty;
                    objTransDetObj.TransactionToken = string.Empty;
                    objTransDetObj.ReceiptToken = string.Empty;
                    objTransDetObj.EcomToken = string.Empty;
                    objTransDetObj.CRMToken = string.Empty;
                    objTransDetObj.EBTType = string.Empty;
                    objTransDetObj.EBTCashBalance = string.Empty;
                    objTransDetObj.Reserved1 = string.Empty;
                    objTransDetObj.CashbackAmount = string.Empty;
                    objTransDetObj.Reserved1 = string.Empty;
                    objTransDetObj.Reserved2 = string.Empty;
                    objTransDetObj.AddressVerificationResultCode = string.Empty;
                    objTransDetObj.OrigResponseCode = string.Empty;
                    objTransDetObj.OrigResponseText = string.Empty;
                    objTransDetObj.OrigTransactionIdentifier = string.Empty;
                    objTransDetObj.OrigGaldeNoTicketNum = string.Empty;
                    objTransDetObj.ProcessorFailoverIndicator = string.Empty;
                    objTransDetObj.ProcessorReferenceNumber = string.Empty;
                    objTransDetObj.CardIndicator = string.Empty;
                    objTransDetObj.QRCodeURL = string.Empty;
                    objTransDetObj.CurrencyCode = string.Empty;
                    objTransDetObj.ResponsePaymentId = string.Empty;
                    objTransDetObj.TokenId = string.Empty;
                    // FraudScoreInfo is only cleared when the constructor has already created it.
                    if (objTransDetObj.FraudScoreInfo != null)
                    {
                        objTransDetObj.FraudScoreInfo.RulesTripped = string.Empty;
                        objTransDetObj.FraudScoreInfo.Remarks = string.Empty;
                    }
                    objTransDetObj.PaymentReferenceNumber = string.Empty;
                    objTransDetObj.CVVResult = string.Empty;                    

                    // The caller's code and text are the only outcome data on this path. They are
                    // written as given, without any mapping or check.
                    objTransDetObj.ResponseCode = strResponseCode;
                    objTransDetObj.TransactionResponseText = strResponseText;

                    //START BELTETRAException
                    try
                    {
                    //PANDEMIC-234 - ADSDK response driven on BuildTransResponse.

                        if (!String.IsNullOrEmpty(GlobalVar.AESDKSpecVersion))
                        {
                            // Unlike the training path, this lookup is skipped when the spec
                            // version is empty. A failure here is logged and leaves the text in
                            // TransactionResponseText.
                            if (!(int.Parse(htSpecVersion[GlobalVar.AESDKSpecVersion].ToString()) < int.Parse(htSpecVersion["6.124"].ToString())))
                            {
                                objTransDetObj.ResponseText = objTransDetObj.TransactionResponseText;
                                objTransDetObj.TransactionResponseText = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error($"{GlobalVar.gThreadNo(1)}Exception in ADSDK driven BuildTransResponse [ResponseText] => { ex.Message}");
                    }//END BELTETRAException

                    objTransResponse.TransDetailsData.TransDetailData.Add(objTransDetObj);
                    // There is no terminal answer to supply a batch or a ticket, so both
                    // reply-level values are emptied.
                    objTransResponse.BatchNumber = string.Empty;
                    objTransResponse.GaldeNoTicketNum = string.Empty;
                    objIdentityData = null;



                }
                else
                {
                    // The terminal's answer is parsed. The fields taken from it here may later be
                    // overwritten by the identity fallbacks and the spec-version trimming below.
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // The whole answer is parsed once here for the reply-level fields. When it
                    // holds several "<C>" records, each record is parsed again below for its own
                    // entry.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);

                    // Identity, clerk, session, batch and ticket on the reply all come from this
                    // whole-answer parse, even when the answer holds several records.
                    objTransResponse.APPID = objClGaldeNoResponse.APPID;
                    objTransResponse.POSID = objClGaldeNoResponse.POSID;
                    objTransResponse.CCTID = objClGaldeNoResponse.CCTID;
                    objTransResponse.ClerkID = objClGaldeNoResponse.ClerkID;
                    objTransResponse.SessionId = objClGaldeNoResponse.SessionID;
                    objTransResponse.BatchNumber = objClGaldeNoResponse.BatchNumber;
                    objTransResponse.GaldeNoTicketNum = objClGaldeNoResponse.WhizTicketNum;

                    objTransResponse.OfflineCount = new OfflineCount();
                    // OfflineCount and AdditionalTags are always created here. The spec-version
                    // ladder below may set them back to null for older versions.
                    objTransResponse.OfflineCount.Limit = objClGaldeNoResponse.Limit;
                    objTransResponse.OfflineCount.Used = objClGaldeNoResponse.Used;
                    
                    objTransResponse.AdditionalTags = new APITransDetails.AdditionalTags();
                    objTransResponse.AdditionalTags.Tags = new APITransDetails.Tags();
                    objTransResponse.AdditionalTags.Tags.Tag = new List<APITransDetails.Tag>();

                    // POS_MODE 27 sends three keyed tags from the answer. Every other mode sends
                    // two empty tags, so the tag list is never empty.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27)
                    {
                        APITransDetails.Tag objTempTag = new APITransDetails.Tag();
                        // objTempTag is given a new Tag before each Add, so the three list items
                        // are separate objects, each with its own key and value.
                        objTempTag.Key = "12.107";
                        objTempTag.Value = objClGaldeNoResponse.CUSTOM_FIELD_1;
                        objTransResponse.AdditionalTags.Tags.Tag.Add(objTempTag);

                        objTempTag = new APITransDetails.Tag();
                        objTempTag.Key = "17.7";
                        objTempTag.Value = objClGaldeNoResponse.DISCLAIMER_DATA;
                        objTransResponse.AdditionalTags.Tags.Tag.Add(objTempTag);

                        objTempTag = new APITransDetails.Tag();
                        objTempTag.Key = "17.8";
                        objTempTag.Value = objClGaldeNoResponse.DONATION_DATA;
                        objTransResponse.AdditionalTags.Tags.Tag.Add(objTempTag);
                    }
                    else
                    {
                        for (int iTempCount = 0; iTempCount < 2; iTempCount++)
                        {
                            APITransDetails.Tag objTempTag = new APITransDetails.Tag();
                            objTempTag.Key = string.Empty;
                            objTempTag.Value = string.Empty;
                            objTransResponse.AdditionalTags.Tags.Tag.Add(objTempTag);
                        }
                    }

                    // The type is resolved in this order: the answer's type, then
                    // HostTransactionType, then the type parsed from the request. For example, an
                    // answer type "102" with host type "01" becomes "01", while "102" with no host
                    // type stays "102".
                    string strReqTransactionType = objClGaldeNoResponse.TransactionTypeCode;

                    // The host type fills in when the answer has no type, and also replaces the
                    // value "102".
                    if (string.IsNullOrEmpty(strReqTransactionType) && !string.IsNullOrEmpty(HostTransactionType))
                    {
                        strReqTransactionType = HostTransactionType; //If TransactionType tagis missing in the PV, Format validation error.
                    }

                    if (!string.IsNullOrEmpty(strReqTransactionType) && !string.IsNullOrEmpty(HostTransactionType) && strReqTransactionType == "102")
                    {
                        strReqTransactionType = HostTransactionType; //If TransactionType tagis missing in the PV, Format validation error.
                    }

                    //START [PT-13984] Updating Transaction Type value in Response
                    #region Updating TransactionType value in Response
                    try
                    {
                        //PANDEMIC-13856 - Handling Json XML request.
                        if (!strRequest.Contains("{\"TRANSREQUEST\":\"\"}"))
                        {
                            // The request is parsed only when neither the answer nor the host gave
                            // a type. It is never parsed when the request contains the exact
                            // empty-TRANSREQUEST JSON text. Any parse failure falls into the bare
                            // catch and leaves the type empty.
                            if (string.IsNullOrEmpty(strReqTransactionType) && !string.IsNullOrEmpty(strRequest))
                            {
                                APITransDetails.TransRequest objTransRequest = new APITransDetails.TransRequest();
                                // The upper-cased copy is used only to detect the format. Text
                                // that names TRANSREQUEST but lacks the XML closing tag is treated
                                // as JSON, and everything else goes to XmlSerializer.
                                string strTempReq = strRequest.ToUpper();
                                XmlSerializer serializer = null;
                                //TranasctionManger Integration with Universal POSDriver START - End Of Message Token for MobilepayApp sent
                                if (!strTempReq.Contains("</TRANSREQUEST>") && strTempReq.Contains("TRANSREQUEST"))
                                {
                                    // strRequest itself is overwritten with the converted JSON.
                                    // The later GetIdentityData fallback and BuildGenericResponse
                                    // both receive this converted text instead of the original
                                    // request.
                                    strRequest = GlobalVar.GetJsonInDeserializableFormat(strRequest, "TransRequest");
                                    objTransRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<APITransDetails.TransRequest>(strRequest);
                                }
                                else
                                {
                                    //Deserializing the Data on the String object     
                                    serializer = new XmlSerializer(typeof(APITransDetails.TransRequest));
                                    object result = serializer.Deserialize(new StringReader(strRequest));

                                    //Casting the Result into the Request Object
                                    objTransRequest = (APITransDetails.TransRequest)result;
                                }                          

                                // If the parsed request has no TransactionType, the resolved type
                                // becomes null, and that null is written onto every entry.
                                strReqTransactionType = objTransRequest.TransactionType;
                            }
                            
                        }
                        // Mobile TransactionType tag is override with POS tag          
                    }
                    catch
                    {
                        //Ignoring exceptions as Catch block will be executed when Command line calling and request is available in ADSDK Response
                    }
                    #endregion updating TransactionType in Response
                    //END [PT-13984] Updating Transaction Type value in Response

                    //START [PT-563] [TransactionType= 8 Print BATCH CLOSE REPORT]
                    if (strBELTETRAResponse.Contains("<C>"))
                    {
                        // "<C>" contains no regex metacharacters, so Regex.Split cuts on that
                        // literal text. Piece 0 is whatever comes before the first "<C>" and is
                        // skipped. For example, "H<C>a<C>b" gives two entries, parsed from "<C>a"
                        // and "<C>b".
                        string[] strCredResponses = Regex.Split(strBELTETRAResponse.ToString(), "<C>");

                        objTransResponse.TransDetailsData = new TransDetailsData();
                        objTransResponse.TransDetailsData.TransDetailData = new List<TransDetailData>();
                        for (int iCount = 1; iCount < strCredResponses.Length; iCount++)
                        {
                            // objClGaldeNoResponse is reused for each record. After the loop it
                            // holds the last record, so the auto-download values copied near the
                            // end come from that record and not from the whole answer.
                            objClGaldeNoResponse = new ClGaldeNoResponse();
                            objClGaldeNoResponse = ParseResponse("<C>" + strCredResponses[iCount]);
                            TransDetailData objTransDetObj = new TransDetailData();
                            objTransDetObj = TransResponseValuesCustomization(objClGaldeNoResponse);
                            // The resolved type is written after customization, so it replaces
                            // whatever type TransResponseValuesCustomization set on the entry.
                            objTransDetObj.TransactionTypeCode = strReqTransactionType;

                            // Entries built in this loop get no DCC details and no POS_MODE 4
                            // receipt data. The reply keeps the ticket number from the
                            // whole-answer parse.
                            objTransResponse.TransDetailsData.TransDetailData.Add(objTransDetObj);
                        }
                    }
                    else
                    {
                        objTransResponse.TransDetailsData = new TransDetailsData();
                        objTransResponse.TransDetailsData.TransDetailData = new List<TransDetailData>();
                        TransDetailData objTransDetObj = new TransDetailData();
                        objTransDetObj = TransResponseValuesCustomization(objClGaldeNoResponse);
                        // Here too the resolved type replaces the customized entry's type.
                        objTransDetObj.TransactionTypeCode = strReqTransactionType;
                        //START[PT-4142] DCC information are missing in the Response
                        if (objClGaldeNoResponse.DCCOffered == "1")
                        {
                            // DCCCurrencyCode must be numeric or Convert.ToInt32 throws, which
                            // sends the method to the outer catch. Index 1 of the returned array
                            // is used as the currency name.
                            string[] strCurrencyDetails = objResponseMessageHelper.ToGetCurrencyDetailsFromCurrencyCode(Convert.ToInt32(objClGaldeNoResponse.DCCCurrencyCode));
                            // DCC details are taken from the answer only when DCCOffered is
                            // exactly "1". For "0" every field is blanked except DCCOffered, so
                            // the element still appears. For any other value, including empty, the
                            // entry keeps what customization produced.
                            objTransDetObj.DCCDetails = new DCCDetails();
                            objTransDetObj.DCCDetails.DCCCurrencyCode = objClGaldeNoResponse.DCCCurrencyCode;
                            objTransDetObj.DCCDetails.DCCAlphaCurrencyCode = objClGaldeNoResponse.DCCForeignCurrencyName;
                            // The currency name is element 1 of the helper's array. If the helper
                            // returns fewer than two elements, this index throws to the outer
                            // catch and the reply is empty.
                            objTransDetObj.DCCDetails.DCCCurrencyName = strCurrencyDetails[1];
                            objTransDetObj.DCCDetails.DCCExchangeRate = objClGaldeNoResponse.DCCExchangeRate;
                            objTransDetObj.DCCDetails.DCCFgnAmount = objClGaldeNoResponse.DCCFgnAmount;
                            objTransDetObj.DCCDetails.DCCOffered = objClGaldeNoResponse.DCCOffered;
                            objTransDetObj.DCCDetails.DCCValidHours = objClGaldeNoResponse.DCCValidHours;
                            objTransDetObj.DCCDetails.DCCMarginRatePercent = objClGaldeNoResponse.DCCMarginRatePercent;
                            objTransDetObj.DCCDetails.DCCCommissionPercent = objClGaldeNoResponse.DCCCommissionPercent;
                            objTransDetObj.DCCDetails.DCCExchRateSrcName = objClGaldeNoResponse.DCCExchRateSrcName;
                            objTransDetObj.DCCDetails.DCCExchRateSrcTime = objClGaldeNoResponse.DCCExchRateSrcTime;
                            objTransDetObj.DCCDetails.DCCMinorUnits = objClGaldeNoResponse.DCCMinorUnits;
                            objTransDetObj.DCCDetails.DCCResponseCode = objClGaldeNoResponse.DCCResponseCode;
                        }
                        else if (objClGaldeNoResponse.DCCOffered == "0")
                        {
                            objTransDetObj.DCCDetails = new DCCDetails();
                            objTransDetObj.DCCDetails.DCCCurrencyCode = "";
                            objTransDetObj.DCCDetails.DCCAlphaCurrencyCode = "";
                            objTransDetObj.DCCDetails.DCCCurrencyName = "";
                            objTransDetObj.DCCDetails.DCCExchangeRate = "";
                            objTransDetObj.DCCDetails.DCCFgnAmount = "";
                            objTransDetObj.DCCDetails.DCCOffered = "0";
                            objTransDetObj.DCCDetails.DCCValidHours = "";
                            objTransDetObj.DCCDetails.DCCMarginRatePercent = "";
                            objTransDetObj.DCCDetails.DCCCommissionPercent = "";
                            objTransDetObj.DCCDetails.DCCExchRateSrcName = "";
                            objTransDetObj.DCCDetails.DCCExchRateSrcTime = "";
                            objTransDetObj.DCCDetails.DCCMinorUnits = "";
                            objTransDetObj.DCCDetails.DCCResponseCode = "";
                        }
                        //END[PT-4142] DCC information are missing in the Response
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 4)
                        {
                            // POS_MODE 4 replaces the entry mode with GlobalVar.CardEntryModeE355
                            // and takes receipt info and receipt details from the parsed answer.
                            // Other modes keep the values from customization.
                            objTransDetObj.CardEntryMode = GlobalVar.CardEntryModeE355;

                            log.Info(GlobalVar.gThreadNo(1) + "SetUp AdditionalReceiptInfo and  ReceiptDetails to XML Response");

                            objTransDetObj.AdditionalReceiptInfo =  objClGaldeNoResponse.AdditionalReceiptInfo;
                            // GlobalReceiptInfo customer copy details              
                            objTransDetObj.ReceiptDetails = objClGaldeNoResponse.ReceiptDetails;
                        }
                        objTransResponse.TransDetailsData.TransDetailData.Add(objTransDetObj);
                        // This replaces the ticket number set from WhizTicketNum above, but only
                        // for a single-record answer.
                        objTransResponse.GaldeNoTicketNum = objClGaldeNoResponse.GaldenoTicketNumber;                       
                    }

                    // The request identity is used only when the answer gave none of the three
                    // identifiers.
                    if (string.IsNullOrEmpty(objTransResponse.APPID) && string.IsNullOrEmpty(objTransResponse.POSID) && string.IsNullOrEmpty(objTransResponse.CCTID))
                    {
                        //PANDEMIC-3893-P2PE Fix - Fetch the Identity data from Request
                        ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objTransResponse.APPID = objIdentityData.AppID;
                        objTransResponse.POSID = objIdentityData.PosID;
                        objTransResponse.CCTID = objIdentityData.BeltetraID;
                    }
                    //START[PT-3410] Overridding BELTETRA Exception Error in APIV4 GSON Request response build
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        // When this flag is set, the identity fields are overwritten from
                        // GlobalVar.strBELTETRARequest, after the fallback above and whatever it
                        // did. This deserialization has no try of its own, so invalid XML there
                        // sends the method to the outer catch and returns an empty reply.
                        XmlSerializer serializer = null;
                        APITransDetails.TransRequest objTransRequest = new APITransDetails.TransRequest();
                        serializer = new XmlSerializer(typeof(APITransDetails.TransRequest));
                        objTransRequest = (APITransDetails.TransRequest)serializer.Deserialize(new StringReader(GlobalVar.strBELTETRARequest));
                        objTransResponse.APPID = objTransRequest.APPID;
                        objTransResponse.POSID = objTransRequest.POSID;
                        objTransResponse.CCTID = objTransRequest.CCTID;
                    }
                    //END[PT-3410]
                    try
                    {
                        if ((!string.IsNullOrEmpty(GlobalVar.AESDKSpecVersion)))
                        {
                            // The ladder compares integer ranks from htSpecVersion, from the
                            // oldest threshold upward, and only the first matching branch runs.
                            // For example, a rank between those of "6.113" and "6.124" loses
                            // SessionId and OfflineCount but keeps ClerkID and AdditionalTags. A
                            // rank at or above "6.133" keeps all four.
                            string AESDKSpecValue = GlobalVar.AESDKSpecVersion;

                        //PANDEMIC-7605-Deprecated tags  for SpecVersions < 6.11- ClerkID
                        if (int.Parse(htSpecVersion[AESDKSpecValue].ToString()) < int.Parse(htSpecVersion["6.11"].ToString()))
                        { 
                            // Below 6.11 all four reply-level items are removed, including the
                            // AdditionalTags built above.
                            objTransResponse.ClerkID = null;
                            objTransResponse.AdditionalTags = null;
                            objTransResponse.SessionId = null;
                            objTransResponse.OfflineCount = null;
                        }

                            //START[PT - 3238] SessionId tag is getting blank in the TM mode Txn Response for SpecVersion 6.11 and 6.12
                            else if (int.Parse(htSpecVersion[AESDKSpecValue].ToString()) < int.Parse(htSpecVersion["6.113"].ToString()))
                            {
                                objTransResponse.ClerkID = null;
                                objTransResponse.SessionId = null;
                                objTransResponse.OfflineCount = null;
                            }
                            //END[PT-3238]
                        else if (int.Parse(htSpecVersion[AESDKSpecValue].ToString()) < int.Parse(htSpecVersion["6.124"].ToString()))
                                {
                                    //PANDEMIC-7605-Deprecated tags - SessionID - ClerkID, AdditionalData
                                    objTransResponse.SessionId = null;
                                    objTransResponse.OfflineCount = null;
                                }
                                else if (int.Parse(htSpecVersion[AESDKSpecValue].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                                {
                                    //PANDEMIC-7605-Deprecated tags - SessionID - ClerkID, AdditionalData   
                                    objTransResponse.SessionId = null;
                                    objTransResponse.OfflineCount = null;
                                }
                                else if (int.Parse(htSpecVersion[AESDKSpecValue].ToString()) < int.Parse(htSpecVersion["6.133"].ToString()))
                                {
                                    //PANDEMIC-7605-Deprecated tags - SessionID - ClerkID, AdditionalData   
                                    objTransResponse.OfflineCount = null;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed lookup, from an unknown version key or a value that is not an
                        // integer, is logged here. All four items then stay in place and the reply
                        // is still built.
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildTransResponse => " + ex.Message);
                    }

                    //PANDEMIC-5787 - Implement Auto Download Changes - START
                    if (objClGaldeNoResp != null)
                    {
                        // The caller's object is how the auto-download values leave this method.
                        // It is filled only on this answer path; on the training and no-answer
                        // paths it stays as the caller passed it.
                        objClGaldeNoResp.AutoDownloadFlag = objClGaldeNoResponse.AutoDownloadFlag;
                        objClGaldeNoResp.DownloadType = objClGaldeNoResponse.DownloadType;
                        objClGaldeNoResp.DownloadDate = objClGaldeNoResponse.DownloadDate;
                        objClGaldeNoResp.DownloadTime = objClGaldeNoResponse.DownloadTime;
                    }

                    //PANDEMIC-5787 - Implement Auto Download Changes - END
                    objClGaldeNoResponse = null;
                }

                // Logging happens before serialization and sees the final trimmed reply.
                PrintGrayLogResp(objTransResponse);
                // PrintGrayLogResp catches its own errors, so a logging failure never stops
                // serialization here. An exception from BuildGenericResponse ends in the catch
                // below with an empty return.
                strResponse = BuildGenericResponse(objTransResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. strResponse is still empty because its
                // assignment never completed.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildTransResponse => " + ex.Message);
            }
            return strResponse;
        }

        /// <summary>
        /// Writes a masked copy of the reply to the log. The reply is serialized, masked as text,
        /// deserialized into a new TransResponse, and that object is printed. The round trip needs
        /// the masked text to stay valid XML for TransResponse; if it does not, or any step throws,
        /// only an error line is written and the caller carries on.
        /// </summary>
        private void PrintGrayLogResp(TransResponse objResponse)
        {
            try
            {
                // Masking is applied to the serialized text, so it changes only what is logged,
                // not the object later passed to BuildGenericResponse.
                string maskTransResp = Logger.Mask_Log(GlobalVar.Serialize(objResponse));

                ////Deserialize Mask Response
                Object objDeserializedResponse = new XmlSerializer(typeof(TransResponse)).Deserialize(new StringReader(maskTransResp));

                ////Print GrayLog with masked value
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "TransResponse [GrayLog] : " + Logger.PrintGrayLog(objDeserializedResponse));
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so BuildTransResponse always goes on to
                // serialize the reply.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception while printing GrayLog [TransResponse] : " + ex.Message);
            }
        }
    }
}
