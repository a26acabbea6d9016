/*
 * Builds the TransDetailData record returned to the client from a parsed gateway response held in
 * ClGaldeNoResponse. The one method works in a fixed order. It sets the response code and text,
 * with an optional replacement from the custom response message collection. It then marks up the
 * EMV receipt text, copies the receipt, UPC and EPP data found in the JSON parameters, copies the
 * card, amount and token fields, and builds the grouped loyalty, DCC, e-commerce, billing, fraud
 * and check objects, plus the tender list in POS mode 27. A final pass nulls every field that the
 * configured AESDK spec version predates. Several steps write back into the response object, and
 * the class member EPPDummyDetails carries a product block from the purse step to the product
 * step.
 */
using AESDK.AES;
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using ServiceManager.ResponseHandler;
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {

        /// <summary>
        ///  This method maps the values provided by GetTransactionDetail method 
        ///  in ClTelbedorTransProcessObj.
        /// </summary>
        /// <param name="objResponse">object of ClGaldeNoResponse, which holds the response from Telbedor server</param>
        /// <returns>returns TransDetailData, which holds the parsed response values in TransDetailData objects.</returns>
        public TransDetailData TransResponseValuesCustomization(ClGaldeNoResponse objResponse)
        {
            // Both objects are created before the try, so the method always returns a non-null
            // record, even when a step below throws part-way through mapping.
            TransDetailData objTransDetail = new TransDetailData();
            // rmHelper serves three later steps. Get_CVV_Result fills ECOMMInfo.CVVResult on every
            // call, while ParseEmvReceiptData and AdditionalReceiptInfoData run only in POS mode
            // 27. Creating it before the try means the outer catch never has to deal with a failed
            // construction mid-mapping.
            ResponseMessageHelper rmHelper = new ResponseMessageHelper();
            // Everything up to the return runs inside this try. A null objResponse fails on the
            // first property read and returns the empty record created above. A throw in any step
            // without its own try, such as the tender split in POS mode 27, stops all later
            // mapping, including the spec-version blanking. The client then gets the fields filled
            // so far and none of the version nulling.
            try
            {

                // The gateway code is copied first and is replaced further down only when a custom
                // response message matches a declined or failed result.
                objTransDetail.ResponseCode = objResponse.ResponseCode; // Response code

                objTransDetail.TransactionResponseText = objResponse.TransactionResponseText; // Response code text

                // This overwrites the text set just above. The authorization text wins when
                // present; otherwise the plain ResponseText is used, even if it is null or empty.
                if (!string.IsNullOrEmpty(objResponse.AuthorizationResponseText))
                    objTransDetail.TransactionResponseText = objResponse.AuthorizationResponseText;
                else
                    objTransDetail.TransactionResponseText = objResponse.ResponseText;

                // Only a non-"00000" result is looked up in the custom response message
                // collection, so approved transactions always keep the gateway's own code and
                // text.
                if (objResponse.ResponseCode != "00000")
                {
                    // FindResponseMessage reports a hit through this flag, passed by ref. The
                    // returned ClResponseParam is read only when the flag is true. The same flag
                    // is reused for the "ALL" lookup, which is reached only after the first lookup
                    // has left it false.
                    bool driverMessageFound = false;
                    // The instance made here is replaced by the lookup result before anything
                    // reads it, so its default values play no part in the outcome.
                    ClResponseParam driverMessage = new ClResponseParam();

                    // A null card type is turned into an empty string so that ToUpper below cannot
                    // throw. This writes back into objResponse, so the caller sees the change too.
                    if (string.IsNullOrEmpty(objResponse.CardType))
                    {
                        // Only a null or empty card type is replaced. A non-empty value is
                        // upper-cased just to build the lookup key, so objResponse.CardType keeps
                        // its original casing, and that casing is what the client's CardType
                        // receives further down. On a "00000" response this whole block is
                        // skipped, so a null card type stays null there.
                        objResponse.CardType = string.Empty;
                    }
                    //Finding message from File
                    driverMessage = ServiceManager.UtilityManager.GlobalVar.objResponseMessageCollection.FindResponseMessage(objResponse.CardType.ToUpper(), "AESDK", objResponse.ResponseText, ref driverMessageFound);
                    // A match keyed on the specific card type takes priority over the "ALL" match
                    // tried in the else branch.
                    if (driverMessageFound)
                    {
                        // Both the code and the text come from the matched entry, so the gateway
                        // text chosen above is dropped even when CustomPOSResponseText is empty.
                        // This replacement happens before the spec-version step, which may later
                        // move the text into ResponseText for newer clients.
                        objTransDetail.ResponseCode = driverMessage.ResponseCode;
                        objTransDetail.TransactionResponseText = driverMessage.CustomPOSResponseText;

                        // Both log lines read the values back from objTransDetail, so they record
                        // what the client will receive. Each is prefixed with the label that
                        // gThreadNo builds from gintClientNo.
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "CustomResponse ResponseCode: " + objTransDetail.ResponseCode);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "CustomResponse ResponseText: " + objTransDetail.TransactionResponseText);
                    }
                    //finding blank card type from file
                    else
                    {
                        // As with the first lookup, this fresh instance is overwritten by the
                        // result of the call below before anything reads it.
                        driverMessage = new ClResponseParam();
                        // This is the fallback lookup under the card type "ALL". It is tried only
                        // when no entry exists for the response's own card type.
                        driverMessage = ServiceManager.UtilityManager.GlobalVar.objResponseMessageCollection.FindResponseMessage("ALL", "AESDK", objResponse.ResponseText, ref driverMessageFound);

                        // If neither lookup finds a match, the gateway code and text from above
                        // are left untouched.
                        if (driverMessageFound)
                        {
                            objTransDetail.ResponseCode = driverMessage.ResponseCode;
                            objTransDetail.TransactionResponseText = driverMessage.CustomPOSResponseText;

                            // These labels have a space before the colon, unlike the card-type
                            // match above, which lets the log show which of the two lookups
                            // supplied the custom response.
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "CustomResponse ResponseCode : " + objTransDetail.ResponseCode);
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "CustomResponse ResponseText : " + objTransDetail.TransactionResponseText);
                        }
                    }
                }

                else
                {
                    // The test above is an exact ordinal string match. A code such as "0" or
                    // "00000 " does not reach this branch and goes to the custom message lookup
                    // instead.
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Response code : " + objResponse.ResponseCode + ", Skip custom response change");
                }


                // Each Replace puts an "[FS]" marker in front of every occurrence of a receipt
                // label, including the first one. For example, "MerchantID~123TerminalID~45"
                // becomes "[FS]MerchantID~123[FS]TerminalID~45".
                if (!string.IsNullOrEmpty(objResponse.EmvData))
                {
                    // These replacements write back into objResponse.EmvData, so later code that
                    // reads objResponse.EmvData (the POS mode 27 receipt block) sees the marked-up
                    // text.
                    objResponse.EmvData = objResponse.EmvData.Replace("MerchantID~", "[FS]MerchantID~");
                    // Replace is ordinal and case-sensitive, so a label spelled differently, such
                    // as "merchantid~", gets no marker. None of these labels contains another, so
                    // one label never picks up two markers in a single pass. Because the marked
                    // text is stored back on objResponse, mapping the same response object a
                    // second time adds another marker before each of these labels.
                    objResponse.EmvData = objResponse.EmvData.Replace("TerminalID~", "[FS]TerminalID~");
                    objResponse.EmvData = objResponse.EmvData.Replace("Sequence No~", "[FS]Sequence No~");
                    objResponse.EmvData = objResponse.EmvData.Replace("HRC~", "[FS]HRC~");
                    objResponse.EmvData = objResponse.EmvData.Replace("ARC~", "[FS]ARC~");
                    objResponse.EmvData = objResponse.EmvData.Replace("ISO~", "[FS]ISO~");
                    objResponse.EmvData = objResponse.EmvData.Replace("AID~", "[FS]AID~");
                    objResponse.EmvData = objResponse.EmvData.Replace("TVR~", "[FS]TVR~");
                    objResponse.EmvData = objResponse.EmvData.Replace("TSI~", "[FS]TSI~");
                    objResponse.EmvData = objResponse.EmvData.Replace("IAD~", "[FS]IAD~");
                    objResponse.EmvData = objResponse.EmvData.Replace("App Pref Name~", "[FS]App Pref Name~");
                    objResponse.EmvData = objResponse.EmvData.Replace("App Label~", "[FS]App Label~");
                    objResponse.EmvData = objResponse.EmvData.Replace("CHName~", "[FS]CHName~");
                    objResponse.EmvData = objResponse.EmvData.Replace("Account Type~", "[FS]Account Type~");
                    objResponse.EmvData = objResponse.EmvData.Replace("RespDate~", "[FS]RespDate~");
                    objResponse.EmvData = objResponse.EmvData.Replace("RespTime~", "[FS]RespTime~");
                    objResponse.EmvData = objResponse.EmvData.Replace("CID~", "[FS]CID~");
                    // The last replacement goes only into the outgoing record. objResponse.EmvData
                    // therefore keeps every marker except the one before "Issuer Cntry Code~".
                    objTransDetail.EMVData = objResponse.EmvData.Replace("Issuer Cntry Code~", "[FS]Issuer Cntry Code~");
                }
                else
                {
                    // An empty EMV field is sent as an empty string rather than null.
                    objTransDetail.EMVData = string.Empty;
                }

                // All of the parsing in this block, including EPP purses and products, receipt
                // details and UPC data, runs only when the gateway returned JSON parameter data.
                if (!string.IsNullOrEmpty((objResponse.JParamData)))
                {
                    // The raw JSON text is only searched with Contains below and is never parsed
                    // in this method. The structured values come from objResponse's own
                    // properties. Because the search is a plain substring test, a key name also
                    // matches when it appears inside some value.
                    string jParamData = objResponse.JParamData;
                    try
                    {
                        // A fresh receipt-info object is always created first, so the client gets
                        // a container even when the receipt data is not forwarded.
                        objTransDetail.AdditionalReceiptInfo = new AdditionalReceiptInfo();
                        // If the forwarding branch below is taken, this whole object, list
                        // included, is replaced by objResponse.AdditionalReceiptInfo, which may
                        // itself be null. The list made here survives only on the other branch.
                        objTransDetail.AdditionalReceiptInfo.Line = new List<string>();
                        // Receipt lines are forwarded only when the JSON mentions
                        // AdditionalReceiptInfo and SENDRECEIPTDATA is enabled. In every other
                        // case the client gets a single empty line.
                        if ((jParamData.Trim().Contains("AdditionalReceiptInfo")) && (ServiceManager.UtilityManager.AESDK_CONFIG.SENDRECEIPTDATA == true))
                        {
                            objTransDetail.AdditionalReceiptInfo = objResponse.AdditionalReceiptInfo;
                        }
                        else
                        {
                            // The client therefore receives a Line list holding exactly one empty
                            // string, not an empty list.
                            objTransDetail.AdditionalReceiptInfo.Line.Add("");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A throw here leaves AdditionalReceiptInfo as it stood when the exception
                        // occurred. The UPC, EPP and receipt-detail sections below still run,
                        // because each one has its own try.
                        log.Info("Exception In Region ParseJsonParam : " + ex.Message);
                    }

                    // Each section has its own try, so one getter that throws leaves the other
                    // sections still mapped. The failure is only logged.
                    try
                    {
                        // Both UPC values are read through getters on the response object. A throw
                        // from either getter leaves only that one field unset. Nothing in the
                        // spec-version pass below touches UPCDetails or UPCDenialDetails, so every
                        // client version receives them when present.
                        objTransDetail.UPCDetails = objResponse.GetUPCDetails;
                    }
                    catch (Exception ex)
                    {
                        log.Info("Exception In Region ParseJsonParam [UPC Details] : " + ex.Message);
                    }

                    try
                    {
                        objTransDetail.UPCDenialDetails = objResponse.GetUPCDenialDetails;
                    }
                    catch (Exception ex)
                    {
                        log.Info("Exception In Region ParseJsonParam [UPC DenialDetails] : " + ex.Message);
                    }

                    try
                    {
                        // The scalar EPP fields are copied before the delimited list is parsed. A
                        // parse failure further down still leaves these values in the record.
                        objTransDetail.EPPDetailsInfo = new EPPDetailsInfo();
                        // These scalars are set even when EPP_Details_Info is empty. Spec versions
                        // before 6.12 still replace the whole EPPDetailsInfo with null. From 6.12
                        // up to 6.121, TermsConditionsResponseData, TotalPurseCount and
                        // PurseDetails are cleared, and from 6.121 up to 6.122 only the purse
                        // members are cleared.
                        objTransDetail.EPPDetailsInfo.STAN = objResponse.STAN;
                        objTransDetail.EPPDetailsInfo.AuthorizationID = objResponse.AuthorizationID;
                        objTransDetail.EPPDetailsInfo.POSCapability = objResponse.POSCapability;
                        objTransDetail.EPPDetailsInfo.AmountDue = objResponse.AmountDue;
                        objTransDetail.EPPDetailsInfo.TermsConditionsResponseData = objResponse.TermsConditionsResponseData;
                        objTransDetail.EPPDetailsInfo.ProductDescription = objResponse.ProductDescription;
                        objTransDetail.EPPDetailsInfo.CardStatus = objResponse.CardStatus;
                        objTransDetail.EPPDetailsInfo.DigitalDelivery = objResponse.DigitalDelivery;
                        objTransDetail.EPPDetailsInfo.TermsVersion = objResponse.TermsVersion;
                        // Without EPP_Details_Info the record carries only the scalars above.
                        // PurseDetails, EPPDetails, TotalPurseCount and ProductCount then all stay
                        // unset.
                        if (!string.IsNullOrEmpty(objResponse.EPP_Details_Info))
                        {
                            // A char 30 separator means the string carries a purse list in the
                            // form: purse count, char 31, then purses separated by char 30. One of
                            // those segments may itself be a product block that contains char 31.
                            if (objResponse.EPP_Details_Info.Contains(Convert.ToString((char)30)))
                            {
                                // PurseDetails exists before the split, so a failure in the steps
                                // below still leaves an empty PurseDetails object whose PurseData
                                // list is null.
                                objTransDetail.EPPDetailsInfo.PurseDetails = new PurseDetails();
                                // The split is limited to 2 parts, so any later char 31 stays
                                // inside the purse text. If there is no char 31 at all, index 1
                                // does not exist, and the exception is caught below, which skips
                                // all EPP list parsing.
                                string[] strTotalPurses = objResponse.EPP_Details_Info.Split(new char[] { (char)31 }, 2);
                                // The purse count is passed through exactly as received. It is not
                                // checked against the number of purses actually parsed.
                                objTransDetail.EPPDetailsInfo.TotalPurseCount = strTotalPurses[0];
                                // Empty entries are dropped, so doubled or trailing char 30
                                // separators do not create blank purses. For example, with <30>
                                // meaning char 30, the purse text "P1~Cash<30>P2~Food<30>" gives
                                // just the two segments "P1~Cash" and "P2~Food".
                                string[] strPurses = strTotalPurses[1].Split(new char[] { (char)30 }, StringSplitOptions.RemoveEmptyEntries);
                                
                                // A count that is not numeric throws here and ends EPP parsing
                                // through the catch below. A count of zero leaves PurseData null,
                                // and no purse segment is examined, so an embedded product block
                                // is not picked up from this path.
                                if (Convert.ToInt32(objTransDetail.EPPDetailsInfo.TotalPurseCount) > 0)
                                {
                                    // For example, with <30> and <31> meaning chars 30 and 31, the
                                    // string "2<31>P1~Cash~+~10.00~5.00~00<30>P2~Food" gives
                                    // TotalPurseCount "2" and two PurseData entries. The first has
                                    // all six fields set. The second has only PurseID "P2" and
                                    // PurseDescription "Food".
                                    objTransDetail.EPPDetailsInfo.PurseDetails.PurseData = new List<PurseData>();
                                    // The loop walks every segment whatever TotalPurseCount says.
                                    // A count of "1" with three segments still yields three
                                    // entries, and a count larger than the number of segments
                                    // yields fewer.
                                    foreach (var strPurse in strPurses)
                                    {
                                        // A segment containing char 31 is the product block, with
                                        // its own "count char31 products" form. It is kept in the
                                        // EPPDummyDetails member rather than being treated as a
                                        // purse.
                                        if (!strPurse.Contains(Convert.ToChar(31)))
                                        {
                                            var PurseInfo = new PurseData();
                                            // Split on '~' keeps empty fields, so later positions
                                            // are preserved. For example, "P1~~+" gives PurseID
                                            // "P1", an empty PurseDescription and SignIndicator
                                            // "+".
                                            var singlePurse = strPurse.Split('~');
                                            // A segment with no '~' still produces a PurseData
                                            // entry, but with every field left unset, so the list
                                            // length follows the number of segments.
                                            if (singlePurse.Length > 1)
                                            {
                                                // Fields are matched by position: ID, description,
                                                // sign indicator, remaining balance, amount
                                                // authorized, response code. Anything after the
                                                // sixth field is ignored.
                                                for (int i = 0; i < singlePurse.Length; i++)
                                                {
                                                    // The switch maps by index alone, so each member
                                                    // depends on its position in the gateway text. A new
                                                    // trailing field needs only a new case at the end,
                                                    // while any change to the order of the existing
                                                    // fields changes which member each value lands in.
                                                    switch (i)
                                                    {
                                                        case 0:
                                                            {
                                                                PurseInfo.PurseID = singlePurse[i];
                                                                break;
                                                            }
                                                        case 1:
                                                            {
                                                                PurseInfo.PurseDescription = singlePurse[i];
                                                                break;
                                                            }
                                                        case 2:
                                                            {
                                                                PurseInfo.SignIndicator = singlePurse[i];
                                                                break;
                                                            }
                                                        case 3:
                                                            {
                                                                PurseInfo.RemainingBalance = singlePurse[i];
                                                                break;
                                                            }
                                                        case 4:
                                                            {
                                                                PurseInfo.AmountAuthorized = singlePurse[i];
                                                                break;
                                                            }
                                                        case 5:
                                                            {
                                                                PurseInfo.PurseResponseCode = singlePurse[i];
                                                                break;
                                                            }
                                                    }
                                                }
                                            }
                                            objTransDetail.EPPDetailsInfo.PurseDetails.PurseData.Add(PurseInfo);
                                        }
                                        else
                                        {
                                            // If more than one segment contains char 31, each
                                            // assignment replaces the one before it. Only the
                                            // final product block is then parsed in the step
                                            // below.
                                            EPPDummyDetails = strPurse;
                                        }
                                    }
                                }
                            }

                            // Products are parsed either when there was no purse list at all, in
                            // which case the whole string is the product block, or when a product
                            // block was found among the purses. EPPDummyDetails is a class member,
                            // so it is read here rather than a local value.
                            if (!objResponse.EPP_Details_Info.Contains(Convert.ToString((char)30)) || !string.IsNullOrEmpty(EPPDummyDetails))
                            {
                                // When a product block was found inside the purse list, it is used
                                // in preference to the full EPP string.
                                string EppProductDetails = !string.IsNullOrEmpty(EPPDummyDetails) ? EPPDummyDetails : objResponse.EPP_Details_Info;
                                // EPPDetails is created before the count split, so a product block
                                // without char 31 still leaves an empty EPPDetails object in the
                                // record, with EPPProductData null.
                                objTransDetail.EPPDetailsInfo.EPPDetails = new EPPDetails();
                                // This split has no limit, so index 0 is the product count and
                                // index 1 is the text up to the next char 31. A block with no char
                                // 31 throws here and is caught below.
                                string[] strCountProducts = EppProductDetails.Split(new char[] { (char)31 }, StringSplitOptions.None);
                                // For example, the product block "1<31>0123~2~+~3.50" gives
                                // ProductCount "1" and the product text "0123~2~+~3.50". That text
                                // becomes one product with ItemCode, Quantity, SignIndicator and
                                // Price set. Text after a second char 31 is dropped, because only
                                // index 1 is read.
                                objTransDetail.EPPDetailsInfo.ProductCount = strCountProducts[0];
                                // Products are separated by char 29, and empty entries are
                                // dropped, so a trailing separator does not add a blank product.
                                string[] strProducts = strCountProducts[1].Split(new char[] { (char)29 }, StringSplitOptions.RemoveEmptyEntries);

                                // As with purses, a non-numeric count aborts parsing through the
                                // catch, and a count of zero leaves EPPProductData null.
                                if (Convert.ToInt32(objTransDetail.EPPDetailsInfo.ProductCount) > 0)
                                {
                                    // Like the purse loop, this loop ignores ProductCount and adds
                                    // one entry for each non-empty char 29 segment.
                                    objTransDetail.EPPDetailsInfo.EPPDetails.EPPProductData = new List<EPPProductData>();
                                    foreach (var strProduct in strProducts)
                                    {
                                        var EPPProduct = new EPPProductData();
                                        // No split option is given, so empty fields stay in place
                                        // and later fields keep their positions. For example,
                                        // "0123~~+" leaves Quantity as an empty string rather than
                                        // shifting SignIndicator into it.
                                        string[] strData = strProduct.Split(new char[] { '~' });
                                        // A product with no '~' is still added, with every field
                                        // unset.
                                        if (strData.Length > 1)
                                        {
                                            // Fields are matched by position, from 0 (ItemCode) to
                                            // 17 (MBASEligibilityFlags). Extra trailing fields are
                                            // ignored, and missing trailing fields simply stay
                                            // unset.
                                            for (int i = 0; i < strData.Length; i++)
                                            {
                                                switch (i)
                                                {
                                                    case 0:
                                                        {
                                                            EPPProduct.ItemCode = strData[i];
                                                            break;
                                                        }
                                                    case 1:
                                                        {
                                                            EPPProduct.Quantity = strData[i];
                                                            break;
                                                        }
                                                    case 2:
                                                        {
                                                            EPPProduct.SignIndicator = strData[i];
                                                            break;
                                                        }
                                                    case 3:
                                                        {
                                                            EPPProduct.Price = strData[i];
                                                            break;
                                                        }
                                                    case 4:
                                                        {
                                                            EPPProduct.MBASDiscountQuantity = strData[i];
                                                            break;
                                                        }
                                                    case 5:
                                                        {
                                                            EPPProduct.MBASDiscountAmount = strData[i];
                                                            break;
                                                        }
                                                    case 6:
                                                        {
                                                            EPPProduct.EligibilityFlag = strData[i];
                                                            break;
                                                        }
                                                    case 7:
                                                        {
                                                        EPPProduct.RedemptionReqAmount = strData[i];
                                                            break;
                                                        }
                                                    case 8:
                                                        {
                                                            EPPProduct.ManufacturerDiscountAmount = strData[i];
                                                            break;
                                                        }
                                                    case 9:
                                                        {
                                                            EPPProduct.ManufacturerDiscountType = strData[i];
                                                            break;
                                                        }
                                                    case 10:
                                                        {
                                                            EPPProduct.AdjustmentPrice = strData[i];
                                                            break;
                                                        }
                                                    case 11:
                                                        {
                                                            EPPProduct.ItemReferenceNumber = strData[i];
                                                            break;
                                                        }
                                                    case 12:
                                                        {
                                                            EPPProduct.PurseID = strData[i];
                                                            break;
                                                        }
                                                    case 13:
                                                        {
                                                            EPPProduct.MBASStoreDiscountQuantity = strData[i];
                                                            break;
                                                        }
                                                    case 14:
                                                        {
                                                            EPPProduct.MBASStoreDiscountAmount = strData[i];
                                                            break;
                                                        }
                                                    case 15:
                                                        {
                                                            EPPProduct.StoreDiscountAmount = strData[i];
                                                            break;
                                                        }
                                                    case 16:
                                                        {
                                                            EPPProduct.StoreDiscountType = strData[i];
                                                            break;
                                                        }
                                                    case 17:
                                                        {
                                                            EPPProduct.MBASEligibilityFlags = strData[i];
                                                            break;
                                                        }
                                                }
                                            }
                                        }
                                        objTransDetail.EPPDetailsInfo.EPPDetails.EPPProductData.Add(EPPProduct);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any EPP parse failure is only logged. Whatever was filled in before the
                        // failure stays in the record.
                        log.Info("Exception In Region Parse EPPDetails : " + ex.Message);
                    }

                    try
                    {
                        // Receipt details are copied only when the raw JSON mentions
                        // ReceiptDetails. Otherwise the field stays unset.
                        if ((jParamData.Trim().Contains("ReceiptDetails")))
                        {
                            // ReceiptDetails comes from the response object's own property. The
                            // JSON text check only decides whether it is passed on. Spec versions
                            // before 6.130 null it again in the pass below.
                            objTransDetail.ReceiptDetails = objResponse.ReceiptDetails;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A throw here leaves ReceiptDetails unset. The card mapping that follows
                        // lies outside the JSON block and still runs.
                        log.Info("Exception In Region ReceiptDetails: " + ex.Message);
                    }
                }

                // The hashed card number is preferred. The masked number, and the masking rules
                // below, are used only when no hash came back.
                objTransDetail.CardNumber = objResponse.CardNumber; //Hashed Card Number

                // The test is on the value just copied, so an empty hashed number counts as
                // missing, the same as null.
                if (string.IsNullOrEmpty(objTransDetail.CardNumber))
                {
                    // In POS mode 5, or when MaskedCardNumber is null or 4 characters or fewer,
                    // this raw masked value is what the client receives, and it may itself be
                    // null.
                    objTransDetail.CardNumber = objResponse.MaskedCardNumber; //Masked Card Number

                    // In POS mode 5 the masked number is passed through exactly as the gateway
                    // sent it.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != 5)
                    {
                        // Numbers of 4 characters or fewer are left as received, so Substring
                        // below always has at least 4 characters to take.
                        if (!string.IsNullOrEmpty(objResponse.MaskedCardNumber) && objResponse.MaskedCardNumber.Length > 4)
                        {
                            // With HIDECARDBINRANGE set, only the last 4 digits survive, padded
                            // with X to the original length. For example, "411111******1111" (16
                            // characters) becomes "XXXXXXXXXXXX1111".
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.HIDECARDBINRANGE)
                            {
                                string maskedCardNumber = objResponse.MaskedCardNumber.Substring(objResponse.MaskedCardNumber.Length - 4);
                                objTransDetail.CardNumber = maskedCardNumber.PadLeft(objResponse.MaskedCardNumber.Length, 'X');

                            }
                            else
                            {
                                // Without HIDECARDBINRANGE, the formatting is left to
                                // GlobalVar.Masking, so the digits that stay visible depend on
                                // that helper rather than on this method.
                                objTransDetail.CardNumber = ServiceManager.UtilityManager.GlobalVar.Masking(objResponse.MaskedCardNumber);
                            }
                        }
                    }
                }

                // CardType takes the value after the possible rewrite near the top. On a
                // non-"00000" response a null card type therefore arrives as an empty string,
                // while on a "00000" response it stays null.
                objTransDetail.CardType = objResponse.CardType;
                objTransDetail.SubCardType = objResponse.SubCardType;
                objTransDetail.KI = objResponse.KI;
                objTransDetail.KIType = objResponse.KIType;

                // POS mode 27 gets the entry mode translated through getcardEntryMode. Every other
                // mode gets the raw gateway value.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27)
                {
                    // The translation is done by GlobalVar.getcardEntryMode from the raw gateway
                    // value, so the format the client sees in mode 27 depends on that helper.
                    objTransDetail.CardEntryMode = ServiceManager.UtilityManager.GlobalVar.getcardEntryMode(objResponse.CardEntryMode);
                }
                else
                {
                    objTransDetail.CardEntryMode = objResponse.CardEntryMode;
                }
                objTransDetail.TransactionAmount = objResponse.sTransAmount; //Transaction amount
                objTransDetail.TotalApprovedAmount = objResponse.TotalApprovedAmount;
                objTransDetail.TipAmount = objResponse.TipAmount;
                objTransDetail.DonationAmount = objResponse.DonationAmount;
                objTransDetail.RequestedTipAmount = objResponse.RequestedTipAmount;
                // TransactionIdentifier may still be replaced further down. When TransactionId is
                // null or empty, GaldeNoTransactionID is used instead, and that fallback may be
                // null too.
                objTransDetail.TransactionIdentifier = objResponse.TransactionId;

                // When the host returns no reference number, SOURCE_TRANSACTION_ID takes its
                // place. EchoReferenceNumber is set only when the host supplied a real reference
                // number, so in the fallback case it stays unset.
                if (string.IsNullOrEmpty(objResponse.ReferenceNumber))
                {
                    // In this fallback the client still gets a ReferenceNumber, but spec versions
                    // before 6.10 null ReferenceNumber in every case. EchoReferenceNumber is
                    // nulled before 6.130 even when the host did supply it.
                    objTransDetail.ReferenceNumber = objResponse.SOURCE_TRANSACTION_ID;
                }
                else
                {
                    objTransDetail.ReferenceNumber = objResponse.ReferenceNumber;
                    objTransDetail.EchoReferenceNumber = objResponse.ReferenceNumber;
                }

                // SplitType and SplitPaymentNum, along with SubCardType and RequestedTipAmount
                // above, are cleared for spec versions before 6.112.
                objTransDetail.SplitType = objResponse.SplitType;
                objTransDetail.SplitPaymentNum = objResponse.SplitPaymentNum;
                // DeviceId is cleared for spec versions before 6.10. DonationAmount and
                // CardExpiryDate, set above, are cleared only before 6.8.
                objTransDetail.DeviceId = objResponse.DeviceId;
                objTransDetail.ApprovalCode = objResponse.ApprovalCode;
                objTransDetail.BalanceAmount = objResponse.BalanceAmount;

                objTransDetail.TransactionSequenceNumber = objResponse.TransactionSequenceNumber; //Invoice Number

                objTransDetail.CardExpiryDate = objResponse.CardExp;
                objTransDetail.CustomerName = objResponse.CardHolderName;
                objTransDetail.CustomerTokenNumber = objResponse.CustomerTokenNumber;

                objTransDetail.SignatureReceiptFlag = objResponse.SignatureReceiptFlag;
                objTransDetail.PartialApprovedFlag = objResponse.PartialTenderFlag; //Partial Approved Flag
                objTransDetail.EMVFlag = objResponse.EmvFlag; //EMV Flag   

                // Record separators (char 30) in the void data are turned into the literal text
                // "[RS]" for the client.
                if (!string.IsNullOrEmpty(objResponse.VoidData))
                    objTransDetail.VoidData = objResponse.VoidData.Replace(Convert.ToString((char)30), "[RS]");
                else
                    objTransDetail.VoidData = objResponse.VoidData;

                // The referral, open-to-buy, last-payment and processor fields in this run are not
                // touched by any spec-version branch below, so every client version receives them
                // as copied.
                objTransDetail.ReferralNUM = objResponse.ReferralNUM;
                objTransDetail.ReferralDialInformation = objResponse.ReferralDialInformation;
                objTransDetail.OpenToPayCash = objResponse.OpenToPayCash;
                objTransDetail.OpenToBuy = objResponse.OpenToBuy;
                objTransDetail.LastPaymentDate = objResponse.LastPaymentDate;
                objTransDetail.LastPaymentAmount = objResponse.LastPaymentAmount;
                objTransDetail.ProcessorResponseCode = objResponse.ProcessorResponseCode;
                objTransDetail.GiftCardTypePassCode = objResponse.GiftCardTypePassCode;
                objTransDetail.ProcessorMerchantId = objResponse.ProcessorMerchantId;
                objTransDetail.ForcedComplianceCode = objResponse.ForcedComplianceCode;
                objTransDetail.CardIdentifier = objResponse.CardIdentifier;

                objTransDetail.TransactionToken = objResponse.TransactionToken;
                objTransDetail.ReceiptToken = objResponse.ReceiptToken;
                objTransDetail.CorpCardToken = objResponse.CorpCardToken;
                objTransDetail.EcomToken = objResponse.EcomToken;

                // The e-commerce response code and text are cleared for spec versions before 6.10.
                objTransDetail.EcomResponseCode = objResponse.EcomResponseCode;
                objTransDetail.EcomResponseText = objResponse.EcomResponseText;

                // The CRM token falls back to MERCHANT_TOKEN when the response carries no CRM
                // token.
                if (Convert.ToString(objResponse.CrmToken) == null || string.IsNullOrEmpty(Convert.ToString(objResponse.CrmToken)))
                {
                    // Whether Convert.ToString yields null or an empty string for a missing token,
                    // IsNullOrEmpty treats both as absent. MERCHANT_TOKEN is then used as it
                    // stands, even when it is also empty.
                    objTransDetail.CRMToken = objResponse.MERCHANT_TOKEN;
                }
                else
                {
                    objTransDetail.CRMToken = objResponse.CrmToken;
                }

                objTransDetail.ProcessorToken = objResponse.ProcessorToken;
                // The processor token response code and text are cleared for spec versions before
                // 6.9, while ProcessorToken itself is never cleared.
                objTransDetail.ProcessorTokenRespCode = objResponse.ProcessorTokenRespCode;
                objTransDetail.ProcessorTokenRespText = objResponse.ProcessorTokenRespText;
                objTransDetail.TelbedorProcessorId = objResponse.TelbedorProcessorId;
                objTransDetail.LanguageIndicator = objResponse.LanguageIndicator;
                // TotalApprovedAmount is assigned a second time here, from the same source value
                // as before.
                objTransDetail.TotalApprovedAmount = objResponse.TotalApprovedAmount;
                objTransDetail.FallbackIndicator = objResponse.FallBackIndicator;
                objTransDetail.CashbackAmount = objResponse.CashBackAmount;
                objTransDetail.EBTType = objResponse.EBTTypeIndicator;
                objTransDetail.EBTCashBalance = objResponse.EBTCashBalance;
                objTransDetail.Reserved1 = objResponse.Reserved1;
                objTransDetail.Reserved2 = objResponse.Reserved2;
                // AddressVerificationResultCode is cleared before 6.139. The four Orig fields and
                // ProcessorFailoverIndicator are cleared before 6.141, ProcessorReferenceNumber
                // and CardIndicator before 6.145, and TokenId before 6.151.
                objTransDetail.AddressVerificationResultCode = objResponse.AddressVerificationResultCode;
                objTransDetail.OrigResponseCode = objResponse.OrigResponseCode;
                objTransDetail.OrigResponseText = objResponse.OrigResponseText;
                objTransDetail.OrigTransactionIdentifier = objResponse.OrigTransactionIdentifier;
                objTransDetail.OrigGaldeNoTicketNum = objResponse.OrigGaldeNoTicketNum;
                objTransDetail.ProcessorFailoverIndicator = objResponse.ProcessorFailoverIndicator;
                objTransDetail.ProcessorReferenceNumber = objResponse.ProcessorReferenceNumber;
                objTransDetail.CardIndicator = objResponse.CardIndicator;
                objTransDetail.TokenId = objResponse.TokenId;
                objTransDetail.PromoCode = objResponse.PromoCode;
                objTransDetail.Term = objResponse.Term;
                objTransDetail.AnnualPercentageRate = objResponse.AnnualPercentRate;
                objTransDetail.AnnualPercentageRateType = objResponse.AnnualPercentageRateType;
                // This top-level CVVResult is the raw CVV_RESULT. ECOMMInfo.CVVResult below is
                // built from TELBEDOR_CVV_RESULT through rmHelper, so the two can differ. This one
                // is cleared for spec versions before 6.139.
                objTransDetail.CVVResult = objResponse.CVV_RESULT;
                // The GaldeNo transaction ID is used only when TransactionId was empty.
                if (string.IsNullOrEmpty(objTransDetail.TransactionIdentifier)) objTransDetail.TransactionIdentifier = objResponse.GaldeNoTransactionID;
                // AuthAVSResult comes from TELBEDOR_AVS_RESULT, while
                // AddressVerificationResultCode above is copied from its own field, so the two can
                // carry different values.
                objTransDetail.AuthAVSResult = objResponse.TELBEDOR_AVS_RESULT;

                objTransDetail.EMVDataInTLVFormat = objResponse.EMVDataInTLVFormat;

                objTransDetail.TransactionDate = objResponse.TransactionDate;
                objTransDetail.TransactionTime = objResponse.TransactionTime;
                objTransDetail.StateIdentifier = objResponse.StateIdentifier;
                objTransDetail.BenefitBeginningDate = objResponse.BenefitBeginningDate;
                objTransDetail.BenefitExpiryDate = objResponse.BenefitExpiryDate;
                objTransDetail.IssuerNumber = objResponse.IssuerNumber;
                // PINBlock and KSNBlock are copied straight from PIN and KSN, and no spec-version
                // branch below nulls them, so every client version receives them when the response
                // carries them.
                objTransDetail.PINBlock = objResponse.PIN;
                objTransDetail.KSNBlock = objResponse.KSN;
                objTransDetail.Level3Capable = objResponse.Level3Capable;
                objTransDetail.InterOperableToken = objResponse.InterOperableToken;

                objTransDetail.WalletIdentifier = objResponse.WalletIdentifier;
                // PayWalletIdentifier fills in only when WalletIdentifier is empty.
                if (string.IsNullOrEmpty(objTransDetail.WalletIdentifier)) objTransDetail.WalletIdentifier = objResponse.PayWalletIdentifier;
                // AuthorizationID appears twice in the record: here at the top level and, when
                // JSON parameter data was present, inside EPPDetailsInfo.
                objTransDetail.AuthorizationID = objResponse.AuthorizationID;
                objTransDetail.QRCodeURL = objResponse.QRCodeURL;
                // QRCodeURL, CurrencyCode and ResponsePaymentId are cleared for spec versions
                // before 6.146.
                objTransDetail.CurrencyCode = objResponse.CurrencyCode;
                objTransDetail.ResponsePaymentId = objResponse.ResponsePaymentId;

                // Loyalty, DCC, ECOMM, billing, fraud and check objects are always created at this
                // point. Because of this, the null checks in the spec-version section always find
                // LoyaltyInfo and ECOMMInfo present unless an earlier branch has cleared them.
                objTransDetail.LoyaltyInfo = new LoyaltyInfo();
                // LoyaltyInfo is built even when every loyalty value is empty, so the client gets
                // an object with null members. BalancePoint, Usepoints, Expiry and LoyaltyLevel
                // are never cleared. Discount is cleared before 6.128, the next four members
                // before 6.130, and LoyaltyMessage before 6.135.
                objTransDetail.LoyaltyInfo.BalancePoint = objResponse.BalancePoint;
                objTransDetail.LoyaltyInfo.Usepoints = objResponse.Usepoints;
                objTransDetail.LoyaltyInfo.Expiry = objResponse.Expiry;
                objTransDetail.LoyaltyInfo.LoyaltyLevel = objResponse.LoyaltyLevel;
                objTransDetail.LoyaltyInfo.Discount = objResponse.Discount;
                objTransDetail.LoyaltyInfo.LoyaltyTransId = objResponse.LoyaltyTransId;
                objTransDetail.LoyaltyInfo.RewardId = objResponse.RewardId;
                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = objResponse.LoyaltyPromotionId;
                objTransDetail.LoyaltyInfo.LoyaltyAmount = objResponse.LoyaltyAmount;
                objTransDetail.LoyaltyInfo.LoyaltyMessage = objResponse.LoyaltyMessage;

                // DCCDetails is always created here. Only spec versions before 6.8 replace it with
                // null.
                objTransDetail.DCCDetails = new DCCDetails();
                objTransDetail.DCCDetails.DCCCurrencyCode = objResponse.DCCCurrencyCode;
                objTransDetail.DCCDetails.DCCAlphaCurrencyCode = objResponse.DCCAlphaCurrencyCode;
                objTransDetail.DCCDetails.DCCCurrencyName = objResponse.DCCCurrencyName;
                objTransDetail.DCCDetails.DCCExchangeRate = objResponse.DCCExchangeRate;
                objTransDetail.DCCDetails.DCCFgnAmount = objResponse.DCCFgnAmount;
                objTransDetail.DCCDetails.DCCOffered = objResponse.DCCOffered;
                objTransDetail.DCCDetails.DCCValidHours = objResponse.DCCValidHours;
                objTransDetail.DCCDetails.DCCMarginRatePercent = objResponse.DCCMarginRatePercent;
                objTransDetail.DCCDetails.DCCCommissionPercent = objResponse.DCCCommissionPercent;
                objTransDetail.DCCDetails.DCCExchRateSrcName = objResponse.DCCExchRateSrcName;
                objTransDetail.DCCDetails.DCCExchRateSrcTime = objResponse.DCCExchRateSrcTime;
                objTransDetail.DCCDetails.DCCMinorUnits = objResponse.DCCMinorUnits;
                objTransDetail.DCCDetails.DCCResponseCode = objResponse.DCCResponseCode;

                // ECOMMInfo is always created and never set to null by the spec pass. Only its
                // OneTimeToken member is cleared, for versions before 6.128.
                objTransDetail.ECOMMInfo = new ECOMMInfo();
                objTransDetail.ECOMMInfo.MerchantIdentifier = objResponse.MerchantIdentifier;
                objTransDetail.ECOMMInfo.StoreId = objResponse.StoreIdentifier;
                objTransDetail.ECOMMInfo.TerminalId = objResponse.TerminalID;
                // The e-commerce order token is the same TransactionToken that is already mapped
                // above.
                objTransDetail.ECOMMInfo.OneOrderToken = objResponse.TransactionToken;
                // Unlike the top-level CVVResult, this value passes through
                // rmHelper.Get_CVV_Result and comes from TELBEDOR_CVV_RESULT.
                objTransDetail.ECOMMInfo.CVVResult = rmHelper.Get_CVV_Result(objResponse.TELBEDOR_CVV_RESULT);
                objTransDetail.ECOMMInfo.PaypageUrl = objResponse.URL_FROM_HOST;
                objTransDetail.ECOMMInfo.OneTimeToken = objResponse.OneTimeToken;

                // The tender list, parsed EMV receipt details and rebuilt receipt lines are
                // produced only in POS mode 27. Every other mode sends EMVDetailsData as null.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27)
                {

                    // Whether Convert.ToString yields null or an empty string for a missing value,
                    // IsNullOrEmpty treats both as absent. In that case EMVDetailsData stays unset
                    // even in mode 27. Spec versions before 6.9 null it anyway.
                    if (!string.IsNullOrEmpty(Convert.ToString(objResponse.EMVDataInTLVFormat)))
                    {

                        objTransDetail.EMVDetailsData = rmHelper.ParseEmvReceiptData(objResponse.EMVDataInTLVFormat);

                    }

                    if (!string.IsNullOrEmpty(Convert.ToString(objResponse.EmvData)))
                    {
                        // In mode 27 this replaces the receipt info chosen in the JSON block
                        // above. It is built from objResponse, whose EmvData already carries the
                        // "[FS]" markers.
                        objTransDetail.AdditionalReceiptInfo = rmHelper.AdditionalReceiptInfoData(objResponse);
                    }

                    // The tender string has the form: count, char 31, tender info. Multiple
                    // tenders are separated by char 30, and the fields within a tender are
                    // separated by "%7E", the URL-encoded form of '~'.
                    string strMultipleTender = objResponse.MULTI_TENDER_DETAILS;

                    // With no tender string, TenderDetails is never created and stays unset for
                    // the client.
                    if (!string.IsNullOrEmpty(strMultipleTender))
                    {
                        // This stays null unless the tender info contains char 30, and that null
                        // is what sends parsing to the single-tender branch below.
                        string[] strOneTimeToken = null;

                        // If there is no char 31, index 1 below does not exist. The exception
                        // reaches the outer catch, which stops all remaining mapping for this
                        // response.
                        var strTender = strMultipleTender.Split(new char[] { (char)31 }, StringSplitOptions.None);

                        string strTenderCount = String.Empty;
                        string strTenderInfo = String.Empty;

                        // For example,
                        // "2<31>T1%7E****1111%7E5.00%7ECREDIT<30>T2%7E****2222%7E3.00%7EGIFT"
                        // gives the count "2" and everything after the first char 31 as tender
                        // info. Any text after a second char 31 would be dropped, because only
                        // index 1 is read.
                        strTenderCount = strTender[0];

                        strTenderInfo = strTender[1];

                        if (strTenderInfo.Contains(Convert.ToString((char)30)))
                        {

                            // Empty segments are kept here. A trailing char 30 therefore leaves an
                            // empty last segment, which splits into a single field, and reading
                            // that tender's second field throws into the outer catch.
                            strOneTimeToken = strTenderInfo.Split(new char[] { (char)30 }, StringSplitOptions.None);

                        }


                        objTransDetail.TenderDetails = new TenderDetails();
                        // The count is copied as received and is not compared with the number of
                        // tenders actually parsed.
                        objTransDetail.TenderDetails.TenderCount = strTenderCount;
                        objTransDetail.TenderDetails.TenderInfo = new TenderInfo();
                        objTransDetail.TenderDetails.TenderInfo.TenderData = new List<TenderData>();
                        // One TenderData object is reused as an accumulator. Each loop pass after
                        // the first adds the previous tender and starts a new one, and the add
                        // after the branches stores the last one. With three segments, passes two
                        // and three add tenders one and two, and the final add stores tender
                        // three.
                        TenderData Tendingdata = new TenderData();
                        // The char 30 branch is taken only when the split produced a non-empty
                        // first element. Otherwise the single tender in strTenderInfo is parsed
                        // instead.
                        if (strOneTimeToken != null && !string.IsNullOrEmpty(strOneTimeToken[0]))
                        {
                            for (int i = 0; i < strOneTimeToken.Length; i++)
                            {
                                if (i > 0)
                                {
                                    objTransDetail.TenderDetails.TenderInfo.TenderData.Add(Tendingdata);
                                    Tendingdata = new TenderData();
                                }
                                // Every tender needs at least four "%7E" fields (token, masked
                                // card, amount, type). With fewer, the code throws into the outer
                                // catch.
                                string[] aa = strOneTimeToken[i].Split(new string[] { "%7E" }, StringSplitOptions.None);
                                // Split never yields null elements, so each of these expressions
                                // gives the field itself, and empty fields stay as empty strings.
                                Tendingdata.OneTimeToken = string.IsNullOrEmpty(Convert.ToString(aa[0])) ? "" : aa[0];
                                Tendingdata.MaskedCardNo = string.IsNullOrEmpty(Convert.ToString(aa[1])) ? "" : aa[1];
                                Tendingdata.TenderAmount = string.IsNullOrEmpty(Convert.ToString(aa[2])) ? "" : aa[2];
                                Tendingdata.TenderType = string.IsNullOrEmpty(Convert.ToString(aa[3])) ? "" : aa[3];

                                // A fifth field is read as the card type and a sixth as the
                                // third-party token. Missing optional fields are sent as empty
                                // strings rather than null.
                                if (aa.Length == 4)
                                {
                                    Tendingdata.CardType = string.Empty;
                                    Tendingdata.ThirdPartyToken = string.Empty;
                                }
                                else if (aa.Length == 5)
                                {
                                    Tendingdata.CardType = string.IsNullOrEmpty(Convert.ToString(aa[4])) ? "" : aa[4];
                                    Tendingdata.ThirdPartyToken = string.Empty;
                                }
                                else
                                {
                                    // This branch covers six or more fields, and anything after
                                    // the sixth is ignored. For example,
                                    // "T1%7E****1111%7E5.00%7ECREDIT%7EVISA%7ETP9%7EX" gives
                                    // CardType "VISA" and ThirdPartyToken "TP9", and "X" is
                                    // dropped.
                                    Tendingdata.CardType = string.IsNullOrEmpty(Convert.ToString(aa[4])) ? "" : aa[4];
                                    Tendingdata.ThirdPartyToken = string.IsNullOrEmpty(Convert.ToString(aa[5])) ? "" : aa[5];
                                }

                            }
                        }
                        else
                        {
                            // This parses the single-tender case with the same field layout and
                            // the same four-field minimum.
                            string[] aa = strTenderInfo.Split(new string[] { "%7E" }, StringSplitOptions.None);
                            // This branch is also taken when the tender info contains char 30 but
                            // starts with it, as in "<30>T1%7E...". The whole tender info,
                            // separators included, is then split on "%7E" as if it were one
                            // tender.
                            Tendingdata.OneTimeToken = string.IsNullOrEmpty(Convert.ToString(aa[0])) ? "" : aa[0];
                            Tendingdata.MaskedCardNo = string.IsNullOrEmpty(Convert.ToString(aa[1])) ? "" : aa[1];
                            Tendingdata.TenderAmount = string.IsNullOrEmpty(Convert.ToString(aa[2])) ? "" : aa[2];
                            Tendingdata.TenderType = string.IsNullOrEmpty(Convert.ToString(aa[3])) ? "" : aa[3];

                            if (aa.Length == 4)
                            {
                                Tendingdata.CardType = string.Empty;
                                Tendingdata.ThirdPartyToken = string.Empty;
                            }
                            else if (aa.Length == 5)
                            {
                                Tendingdata.CardType = string.IsNullOrEmpty(Convert.ToString(aa[4])) ? "" : aa[4];
                                Tendingdata.ThirdPartyToken = string.Empty;
                            }
                            else
                            {
                                Tendingdata.CardType = string.IsNullOrEmpty(Convert.ToString(aa[4])) ? "" : aa[4];
                                Tendingdata.ThirdPartyToken = string.IsNullOrEmpty(Convert.ToString(aa[5])) ? "" : aa[5];
                            }

                        }

                        // This add runs on both branches, so a parsed tender string always yields
                        // at least one TenderData entry.
                        objTransDetail.TenderDetails.TenderInfo.TenderData.Add(Tendingdata);

                    }
                }

                else
                {
                    // Outside POS mode 27, EMV receipt details are never sent.
                    objTransDetail.EMVDetailsData = null;
                }

                // These two fields are always sent as empty strings. Older spec versions then turn
                // them into null below.
                objTransDetail.PromotionCode = string.Empty;
                objTransDetail.CardClass = string.Empty;

                // The fleet getters are wrapped separately, so a failure here leaves fleet data
                // unset without aborting the rest of the mapping.
                try
                {
                    // Both values come from getters on the response object. If FleetPromptCode
                    // throws, FleetPromptsData is never read and stays unset, which is the null
                    // case the spec-version fleet checks below allow for.
                    objTransDetail.FleetPromptCode = objResponse.FleetPromptCode;
                    objTransDetail.FleetPromptsData = objResponse.FleetPromptsData;

                }
                catch (Exception ex)
                {
                    // This failure is logged at Error level, unlike the Info-level logs in the
                    // JSON sections, and mapping carries on with the billing fields.
                    log.Error("Exception in Getting FleetPromptsData => " + ex.Message);
                }

                // BillingAddress is always created here, and spec versions before 6.113 replace it
                // with null.
                objTransDetail.BillingAddress = new BillingAddress();
                objTransDetail.BillingAddress.BillingFirstName = objResponse.BillingFirstName;
                objTransDetail.BillingAddress.BillingMiddleName = objResponse.BillingMiddleName;
                objTransDetail.BillingAddress.BillingLastName = objResponse.BillingLastName;
                objTransDetail.BillingAddress.BillingAddressLine1 = objResponse.BillingAddressLine1;
                objTransDetail.BillingAddress.BillingAddressLine2 = objResponse.BillingAddressLine2;
                objTransDetail.BillingAddress.BillingAddressLine3 = objResponse.BillingAddressLine3;
                objTransDetail.BillingAddress.BillingZip = objResponse.BillingZip;
                objTransDetail.BillingAddress.BillingCity = objResponse.BillingCity;
                objTransDetail.BillingAddress.BillingState = objResponse.BillingState;
                objTransDetail.BillingAddress.BillingProvince = objResponse.BillingProvince;
                objTransDetail.BillingAddress.BillingCountry = objResponse.BillingCountry;
                objTransDetail.BillingAddress.BillingMobileNumber = objResponse.BillingMobileNumber;
                objTransDetail.BillingAddress.BillingOtherNumber = objResponse.BillingOtherNumber;
                objTransDetail.BillingAddress.BillingEmailId = objResponse.BillingEmailId;

                // FraudScoreInfo is dropped entirely before 6.10. From 6.10 up to 6.117 its
                // members from ServiceIdentifier to ProcessorDecision are cleared, then only
                // ProcessorDecision up to 6.122, while RulesTripped and Remarks are cleared for
                // every version before 6.148.
                objTransDetail.FraudScoreInfo = new FraudScoreInfo();
                objTransDetail.FraudScoreInfo.RequestId = objResponse.EcomRequestID;
                objTransDetail.FraudScoreInfo.Decision = objResponse.EcomDecision;
                // RequestToken takes EcomToken, the same source as the top-level EcomToken field
                // above, so both carry the same value.
                objTransDetail.FraudScoreInfo.RequestToken = objResponse.EcomToken;
                objTransDetail.FraudScoreInfo.Score = objResponse.FraudScore;
                objTransDetail.FraudScoreInfo.ServiceIdentifier = objResponse.ServiceIdentifier;
                objTransDetail.FraudScoreInfo.ReqTypeIndicator = objResponse.ReqTypeIndicator;
                objTransDetail.FraudScoreInfo.PostalCode = objResponse.CardMemberPostalCode;
                objTransDetail.FraudScoreInfo.StreetAddr = objResponse.CardMemberStreetAddress;
                objTransDetail.FraudScoreInfo.FirstAndLastName = objResponse.CardMemberFirstandLastName;
                objTransDetail.FraudScoreInfo.PhoneNumber = objResponse.CardMemberPhoneNumber;
                objTransDetail.FraudScoreInfo.Email = objResponse.CardMemberEmailAddress;
                objTransDetail.FraudScoreInfo.ProcessorDecision = objResponse.ProcessorDecision;
                objTransDetail.FraudScoreInfo.RulesTripped = objResponse.RulesTripped;
                objTransDetail.FraudScoreInfo.Remarks = objResponse.Remarks;
                // CheckClearingStatus comes from ECA_STATUS_CODE and is cleared for spec versions
                // before 6.123, together with the EBT available balance fields.
                objTransDetail.CheckClearingStatus = objResponse.ECA_STATUS_CODE;
                objTransDetail.ProcessorResponseText = objResponse.ProcessorResponseText;

                // CheckInfo is dropped before 6.129. From 6.129 up to 6.130 ReturnCheckNote and
                // DenialRecordNumber are cleared, and DenialRecordNumber alone stays cleared until
                // 6.136.
                objTransDetail.CheckInfo = new CheckInfo();
                objTransDetail.CheckInfo.CheckTraceId = objResponse.CHECK_TRACE_ID;
                objTransDetail.CheckInfo.CheckNumber = objResponse.RESPONSE_CHECK_NUMBER;
                objTransDetail.CheckInfo.BillingControlNumber = objResponse.BILLING_CONTROL_NUMBER;
                objTransDetail.CheckInfo.ReturnCheckFee = objResponse.RETURN_CHECK_FEE;
                objTransDetail.CheckInfo.ReturnCheckNote = objResponse.ReturnCheckNote;
                objTransDetail.CheckInfo.DenialRecordNumber = objResponse.DenialRecordNumber;

                // The OTC and food approved amounts are cleared for spec versions before 6.136.
                objTransDetail.OTCAvailableBalance = objResponse.OTCAvailableBalance;
                objTransDetail.OTCApprovedAmount = objResponse.OTCApprovedAmount;
                objTransDetail.FoodApprovedAmount = objResponse.FoodApprovedAmount;
                // PaymentReferenceNumber comes from ReferenceId, separate from ReferenceNumber
                // above, and is cleared for every spec version before 6.148.
                objTransDetail.PaymentReferenceNumber = objResponse.ReferenceId;

                #region Specific Spec version changes

                // This section blanks every field the client's interface spec version does not
                // define, so older clients never receive newer elements.
                try
                {
                    // When no spec version is configured, nothing is blanked, and
                    // TransactionResponseText is not moved into ResponseText.
                    if (!(string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion)))
                    {
                        // m_strSpec is read once, but htSpecVersion is looked up and int.Parse'd
                        // again in every else-if test. A cutoff key missing from the table
                        // therefore throws as soon as its test is reached, and the blanking of
                        // that branch and every later one, along with the ResponseText move, is
                        // skipped.
                        string m_strSpec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
                        // Versions are compared through the ordinal numbers stored in
                        // htSpecVersion, not as strings, because "6.10" would sort before "6.9" as
                        // text. An unknown version string gives a null entry, and ToString then
                        // throws into the catch below, so no field is blanked.
                        if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.8"].ToString()))
                        {
                            // Branches run from the oldest cutoff to the newest, and only the
                            // first matching one runs. Each branch must therefore list every field
                            // added at its own cutoff or later. A new field needs a null line in
                            // every branch below the version that introduced it.
                            objTransDetail.DonationAmount = null;
                            objTransDetail.CardExpiryDate = null;
                            objTransDetail.DCCDetails = null;
                            objTransDetail.EMVDetailsData = null;
                            objTransDetail.ProcessorTokenRespCode = null;
                            objTransDetail.ProcessorTokenRespText = null;
                            objTransDetail.PaypageUrl = null;

                            objTransDetail.DeviceId = null;
                            objTransDetail.ReferenceNumber = null;
                            // FraudScoreInfo is set to null here, so the FraudScoreInfo check near
                            // the end of this branch always finds null and its two lines never run
                            // in this range.
                            objTransDetail.FraudScoreInfo = null;
                            objTransDetail.PromotionCode = null;
                            objTransDetail.CardClass = null;
                            objTransDetail.SubCardType = null;
                            objTransDetail.RequestedTipAmount = null;
                            objTransDetail.SplitType = null;
                            objTransDetail.SplitPaymentNum = null;
                            objTransDetail.BillingAddress = null;
                            objTransDetail.EPPDetailsInfo = null;
                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;
                            objTransDetail.EcomResponseCode = null;
                            objTransDetail.EcomResponseText = null;
                            // The loyalty and ECOMM objects are always created above. The null
                            // checks protect only against changes to that earlier code.
                            // FleetPromptsData, on the other hand, can really be null if the
                            // getter returned nothing or threw.
                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.9"].ToString()))
                        {
                            // Compared with the branch above, versions from 6.8 keep
                            // DonationAmount, CardExpiryDate and DCCDetails. Everything else in
                            // the earlier list is still cleared, and FraudScoreInfo is again
                            // dropped as a whole, so the RulesTripped check at the end of this
                            // branch finds null.
                            objTransDetail.EMVDetailsData = null;
                            objTransDetail.ProcessorTokenRespCode = null;
                            objTransDetail.ProcessorTokenRespText = null;
                            objTransDetail.PaypageUrl = null;

                            objTransDetail.DeviceId = null;
                            objTransDetail.ReferenceNumber = null;
                            objTransDetail.FraudScoreInfo = null;
                            objTransDetail.PromotionCode = null;
                            objTransDetail.CardClass = null;
                            objTransDetail.SubCardType = null;
                            objTransDetail.RequestedTipAmount = null;
                            objTransDetail.SplitType = null;
                            objTransDetail.SplitPaymentNum = null;
                            objTransDetail.BillingAddress = null;
                            objTransDetail.EPPDetailsInfo = null;
                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;
                            objTransDetail.EcomResponseCode = null;
                            objTransDetail.EcomResponseText = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.10"].ToString()))
                        {
                            // From 6.9, EMVDetailsData and the processor token response code and
                            // text are kept as well. This range starts clearing at PaypageUrl.
                            objTransDetail.PaypageUrl = null;

                            objTransDetail.DeviceId = null;
                            objTransDetail.ReferenceNumber = null;
                            objTransDetail.FraudScoreInfo = null;
                            objTransDetail.PromotionCode = null;
                            objTransDetail.CardClass = null;
                            objTransDetail.SubCardType = null;
                            objTransDetail.RequestedTipAmount = null;
                            objTransDetail.SplitType = null;
                            objTransDetail.SplitPaymentNum = null;
                            objTransDetail.BillingAddress = null;
                            objTransDetail.EPPDetailsInfo = null;
                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;
                            objTransDetail.EcomResponseCode = null;
                            objTransDetail.EcomResponseText = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.11"].ToString()))
                        {
                            // From 6.10, PaypageUrl, DeviceId, ReferenceNumber and the e-commerce
                            // response code and text are kept. FraudScoreInfo now survives as an
                            // object, so the member-by-member clearing in this branch takes effect
                            // for the first time.
                            objTransDetail.PromotionCode = null;
                            objTransDetail.CardClass = null;
                            objTransDetail.SubCardType = null;
                            objTransDetail.RequestedTipAmount = null;
                            objTransDetail.SplitType = null;
                            objTransDetail.SplitPaymentNum = null;
                            objTransDetail.BillingAddress = null;
                            objTransDetail.EPPDetailsInfo = null;

                            // From 6.10 onward FraudScoreInfo is sent, but its newer members are
                            // cleared one by one instead of dropping the whole object.
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ServiceIdentifier = null;
                                objTransDetail.FraudScoreInfo.ReqTypeIndicator = null;
                                objTransDetail.FraudScoreInfo.PostalCode = null;
                                objTransDetail.FraudScoreInfo.StreetAddr = null;
                                objTransDetail.FraudScoreInfo.FirstAndLastName = null;
                                objTransDetail.FraudScoreInfo.PhoneNumber = null;
                                objTransDetail.FraudScoreInfo.Email = null;
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }

                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.112"].ToString()))
                        {
                            // From 6.11, PromotionCode and CardClass are kept, so the empty
                            // strings set for them earlier reach the client.
                            objTransDetail.SubCardType = null;
                            objTransDetail.RequestedTipAmount = null;
                            objTransDetail.SplitType = null;
                            objTransDetail.SplitPaymentNum = null;
                            objTransDetail.BillingAddress = null;
                            objTransDetail.EPPDetailsInfo = null;

                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ServiceIdentifier = null;
                                objTransDetail.FraudScoreInfo.ReqTypeIndicator = null;
                                objTransDetail.FraudScoreInfo.PostalCode = null;
                                objTransDetail.FraudScoreInfo.StreetAddr = null;
                                objTransDetail.FraudScoreInfo.FirstAndLastName = null;
                                objTransDetail.FraudScoreInfo.PhoneNumber = null;
                                objTransDetail.FraudScoreInfo.Email = null;
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }

                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.113"].ToString()))
                        {
                            // From 6.112, SubCardType, RequestedTipAmount, SplitType and
                            // SplitPaymentNum are kept.
                            objTransDetail.BillingAddress = null;
                            objTransDetail.EPPDetailsInfo = null;
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ServiceIdentifier = null;
                                objTransDetail.FraudScoreInfo.ReqTypeIndicator = null;
                                objTransDetail.FraudScoreInfo.PostalCode = null;
                                objTransDetail.FraudScoreInfo.StreetAddr = null;
                                objTransDetail.FraudScoreInfo.FirstAndLastName = null;
                                objTransDetail.FraudScoreInfo.PhoneNumber = null;
                                objTransDetail.FraudScoreInfo.Email = null;
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }

                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.117"].ToString()))
                        {
                            // From 6.113, BillingAddress is kept. EPPDetailsInfo is still removed,
                            // here after the fraud member clearing rather than before it, which
                            // gives the same result.
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ServiceIdentifier = null;
                                objTransDetail.FraudScoreInfo.ReqTypeIndicator = null;
                                objTransDetail.FraudScoreInfo.PostalCode = null;
                                objTransDetail.FraudScoreInfo.StreetAddr = null;
                                objTransDetail.FraudScoreInfo.FirstAndLastName = null;
                                objTransDetail.FraudScoreInfo.PhoneNumber = null;
                                objTransDetail.FraudScoreInfo.Email = null;
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }

                            objTransDetail.EPPDetailsInfo = null;
                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.12"].ToString()))
                        {
                            // From 6.117, only ProcessorDecision is removed from FraudScoreInfo.
                            // The other fraud members cleared in the ranges above are now sent.
                            objTransDetail.EPPDetailsInfo = null;

                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }

                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.121"].ToString()))
                        {
                            // From 6.12 onward EPP details are sent. Only the terms data and purse
                            // parts introduced later are removed here.
                            if (objTransDetail.EPPDetailsInfo != null)
                            {
                                // For example, with spec "6.12" the tests against 6.8 through 6.12
                                // all fail, because the version is not below them, and the test
                                // against 6.121 succeeds. Only this branch then runs, provided the
                                // table ranks the cutoffs in the order they are tested.
                                objTransDetail.EPPDetailsInfo.TermsConditionsResponseData = null;
                                objTransDetail.EPPDetailsInfo.TotalPurseCount = null;
                                objTransDetail.EPPDetailsInfo.PurseDetails = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }

                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }

                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.122"].ToString()))
                        {
                            // ProcessorDecision is still removed in this range and is first sent
                            // from 6.122.
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.ProcessorDecision = null;
                            }
                            // From 6.121, the terms data is kept and only the purse count and
                            // purse list are removed.
                            if (objTransDetail.EPPDetailsInfo != null)
                            {
                                objTransDetail.EPPDetailsInfo.TotalPurseCount = null;
                                objTransDetail.EPPDetailsInfo.PurseDetails = null;
                            }
                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }

                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.123"].ToString()))
                        {
                            // From 6.122, ProcessorDecision and the whole EPP record, purse count
                            // and purse list included, are sent.
                            objTransDetail.EBTCashAvailableBalance = null;
                            objTransDetail.EBTFoodAvailableBalance = null;
                            objTransDetail.CheckClearingStatus = null;

                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                        {
                            // From 6.123, the EBT cash and food available balances and
                            // CheckClearingStatus are kept.
                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.Discount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.ECOMMInfo != null)
                            {
                                objTransDetail.ECOMMInfo.OneTimeToken = null;
                            }
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;

                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.129"].ToString()))
                        {
                            // From 6.128, the ECOMMInfo one-time token is kept along with the
                            // loyalty discount.
                            objTransDetail.CheckInfo = null;
                            objTransDetail.ReceiptDetails = null;
                            objTransDetail.EchoReferenceNumber = null;
                            // Loyalty Discount is kept from 6.128 onward, and only the later
                            // loyalty members are cleared.
                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.130"].ToString()))
                        {
                            // ReceiptDetails and EchoReferenceNumber are still cleared in this
                            // range and are first sent from 6.130.
                            objTransDetail.ReceiptDetails = null;
                            // From 6.129, CheckInfo is sent without the two members that were
                            // added later.
                            if (objTransDetail.CheckInfo != null)
                            {
                                objTransDetail.CheckInfo.ReturnCheckNote = null;
                                objTransDetail.CheckInfo.DenialRecordNumber = null;
                            }
                            objTransDetail.EchoReferenceNumber = null;
                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.LoyaltyTransId = null;
                                objTransDetail.LoyaltyInfo.RewardId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyPromotionId = null;
                                objTransDetail.LoyaltyInfo.LoyaltyAmount = null;
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }

                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.135"].ToString()))
                        {
                            // From 6.130, ReceiptDetails, EchoReferenceNumber,
                            // CheckInfo.ReturnCheckNote and every loyalty member except
                            // LoyaltyMessage are sent.
                            if (objTransDetail.LoyaltyInfo != null)
                            {
                                objTransDetail.LoyaltyInfo.LoyaltyMessage = null;
                            }
                            if (objTransDetail.CheckInfo != null)
                            {
                                objTransDetail.CheckInfo.DenialRecordNumber = null;
                            }
                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }

                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.136"].ToString()))
                        {
                            // From 6.135, LoyaltyMessage is sent, and DenialRecordNumber is still
                            // removed.
                            if (objTransDetail.CheckInfo != null)
                            {
                                objTransDetail.CheckInfo.DenialRecordNumber = null;
                            }
                            objTransDetail.OTCAvailableBalance = null;
                            objTransDetail.OTCApprovedAmount = null;
                            objTransDetail.FoodApprovedAmount = null;
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }

                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.139"].ToString()))
                        {
                            // From 6.136, DenialRecordNumber and the OTC and food approved amounts
                            // are sent.
                            objTransDetail.AddressVerificationResultCode = null;
                            objTransDetail.CVVResult = null;
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }

                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.141"].ToString()))
                        {
                            // From 6.139, AddressVerificationResultCode and CVVResult are sent.
                            objTransDetail.OrigResponseCode = null;
                            objTransDetail.OrigResponseText = null;
                            objTransDetail.OrigTransactionIdentifier = null;
                            objTransDetail.OrigGaldeNoTicketNum = null;
                            objTransDetail.ProcessorFailoverIndicator = null;
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.145"].ToString()))
                        {
                            // From 6.141, the original response code, text and identifiers and
                            // ProcessorFailoverIndicator are sent.
                            objTransDetail.ProcessorReferenceNumber = null;
                            objTransDetail.CardIndicator = null;
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.146"].ToString()))
                        {
                            // From 6.145, ProcessorReferenceNumber and CardIndicator are sent.
                            objTransDetail.QRCodeURL = null;
                            objTransDetail.CurrencyCode = null;
                            objTransDetail.ResponsePaymentId = null;

                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.147"].ToString()))
                        {
                            // From 6.146, QRCodeURL, CurrencyCode and ResponsePaymentId are sent.
                            if (objTransDetail.FleetPromptsData != null)
                            {
                                objTransDetail.FleetPromptsData.TrailerNumber = null;
                                objTransDetail.FleetPromptsData.ReeferHours = null;
                                objTransDetail.FleetPromptsData.ExtendedDriverID = null;
                                objTransDetail.FleetPromptsData.UnitNumber = null;
                                objTransDetail.FleetPromptsData.FleetDriverLicenseState = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseState = null;
                                objTransDetail.FleetPromptsData.TrailerLicense = null;
                                objTransDetail.FleetPromptsData.TrailerLicenseState = null;
                                objTransDetail.FleetPromptsData.FleetID = null;
                                objTransDetail.FleetPromptsData.MaintainanceID = null;
                                objTransDetail.FleetPromptsData.Hubometer = null;
                                objTransDetail.FleetPromptsData.TripNumber = null;
                                objTransDetail.FleetPromptsData.VoyagerData = null;
                                objTransDetail.FleetPromptsData.VehicleLicenseNumber = null;
                                objTransDetail.FleetPromptsData.PONumber = null;
                            }
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;                            
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.148"].ToString()))
                        {
                            // From 6.147, every fleet prompt member is sent. What remains cleared
                            // are the fraud RulesTripped and Remarks, PaymentReferenceNumber and
                            // TokenId.
                            if (objTransDetail.FraudScoreInfo != null)
                            {
                                objTransDetail.FraudScoreInfo.RulesTripped = null;
                                objTransDetail.FraudScoreInfo.Remarks = null;
                            }
                            objTransDetail.PaymentReferenceNumber = null;
                            objTransDetail.TokenId = null;                            
                        }
                        else if (int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.151"].ToString()))
                        {
                            // The 6.148 to 6.150 range only lacks TokenId.
                            objTransDetail.TokenId = null;
                        }
                        // This check is separate from the chain above and runs for every known
                        // version. From 6.124 onward the text moves into ResponseText and
                        // TransactionResponseText is sent as null, so clients see exactly one of
                        // the two.
                        if (!(int.Parse(htSpecVersion[m_strSpec].ToString()) < int.Parse(htSpecVersion["6.124"].ToString())))
                        {
                            // For example, with a response text of "APPROVED" and a version at or
                            // after 6.124, the client gets ResponseText "APPROVED" and
                            // TransactionResponseText null. Below 6.124 it gets
                            // TransactionResponseText, and ResponseText stays unset because
                            // nothing else in this method assigns it. This check also runs after a
                            // branch above has matched.
                            objTransDetail.ResponseText = objTransDetail.TransactionResponseText;
                            objTransDetail.TransactionResponseText = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A spec-version failure is only logged. Any fields already blanked stay
                    // blanked, and the rest are sent unchanged.
                    log.Info("SpecVersion Handling : - " + ex.Message);
                }

                # endregion
            }

            catch (Exception ex)
            {
                // An unexpected failure returns the partly filled record. A default response error
                // tag is recorded, but only if no error has already been set for this request.
                log.Error("Exception in TransResponseValuesCustomization => " + ex.Message);
                // gstrRequestForResponseError is a shared global. The default tag is written only
                // when it is empty, and any value already stored there is left in place.
                if (string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.gstrRequestForResponseError))
                    ServiceManager.UtilityManager.GlobalVar.gstrRequestForResponseError = "<TransResponse>"; //Response

            }
            // The record is returned on every path, including after a caught failure. A non-null
            // result therefore does not mean that mapping or the spec-version blanking finished.
            return objTransDetail;
        }
    }
}
