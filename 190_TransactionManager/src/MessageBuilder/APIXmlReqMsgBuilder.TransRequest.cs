/*
 * Builds the outgoing TransRequest message string for one transaction request, or returns an empty
 * string when the request fails validation or any unguarded step throws. The request is first
 * checked against a per-call copy of a rule set chosen for its spec version. Valid requests then
 * go through a series of steps that each read and sometimes rewrite objRequest: amount and
 * language normalization, an approval-code check with date retries for one transaction type, and
 * flattening of tickets, EPP items, shipping addresses and many optional fields into delimited
 * strings and a key/value dictionary. A final branch emits either a compact legacy message or a
 * full message whose JSON part belteTraHelper wraps according to the code returned by
 * CanEncryptRequest, and the approval-code step leaves its outcome in the class member
 * ADSDK_DRIVEN_IVR_RESPONSE_CODE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Data.SQLite;
using System.Globalization;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System.Net.Mail;
using ServiceManager;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Web;
using System.Reflection.Emit;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using LoggerManager = ServiceManager.LoggerManager;
namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        /// <summary>
        /// objRequest is modified in place (date, time, language, total and ticket count fields),
        /// so callers see the normalized values afterwards; objValidationResult is replaced by the
        /// validation engine and forced invalid if an exception escapes to the outer catch;
        /// intClientNo is passed to the debug logger and to BuildBELTETRARequest.
        /// </summary>
        public string BuildTransRequest(APITransDetails.TransRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo, string strRequest)
        {
            // Stays empty unless one of the message branches assigns it, so an invalid request or
            // an exception before assembly ends with an empty return value.
            string strTransReqMsg = string.Empty;
            // Computed once at entry and handed unchanged to every BuildBELTETRARequest call
            // below, so all wrapping modes stamp the same value regardless of how long the
            // building takes.
            string date_string = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                // Missing date and time are filled before validation so the rule set sees
                // populated fields; the date uses the same MMddyyyy layout that the approval-code
                // retries later parse with ParseExact.
                if (string.IsNullOrEmpty(objRequest.TransactionDate))
                    objRequest.TransactionDate = DateTime.Now.ToString("MMddyyyy");
                if (string.IsNullOrEmpty(objRequest.TransactionTime))
                    objRequest.TransactionTime = DateTime.Now.ToString("HHmmss");


                Object objCloneRuleSet = RULE_SET.Clone(RULE_SET.TransRequest); // The object exists in memory until garbage collection,It wont be shared with another call						
                // The version-specific rule set is derived from the per-call clone and replaces
                // it, keyed on the request's ADSDKSpecVer rather than the global AESDKSpecVersion
                // used further down.
                objCloneRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objCloneRuleSet);
                // The engine's result overwrites the caller's ref object, so even on later failure
                // the caller holds the engine's result object, which the outer catch then flags
                // invalid.
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objCloneRuleSet, true);
                // Everything that builds a message lives inside this block; an invalid request
                // skips straight to the final return and yields an empty string.
                if (objValidationResult.IsValidRequest)
                {
                    // The value returned by LanguageIndicator replaces the request's own, so the
                    // later "3.4" JSON entry carries the converted indicator, not the raw input.
                    string languageIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = languageIndicator;
                    // A null total is turned into an empty string so the later concatenations and
                    // the legacy split see "" instead of null; an empty total is left as is.
                    if (string.IsNullOrEmpty(objRequest.TransAmountDetails.TransactionTotal))
                        objRequest.TransAmountDetails.TransactionTotal = string.Empty;
                    else
                    {
                        // Totals already containing "~" are treated as already paired and left
                        // untouched, which keeps this step from doubling the pair if the same
                        // request object is built twice.
                        if (!objRequest.TransAmountDetails.TransactionTotal.Contains("~"))
                        {
                            if (!string.IsNullOrEmpty(objRequest.TransAmountDetails.TenderAmount))
                            {
                                // With a tender amount the total becomes "total~tender", e.g.
                                // TransactionTotal "10.00" and TenderAmount "8.00" give
                                // "10.00~8.00".
                                objRequest.TransAmountDetails.TransactionTotal = objRequest.TransAmountDetails.TransactionTotal + "~" + objRequest.TransAmountDetails.TenderAmount;
                            }
                            else
                            {
                                // Without a tender amount the total is paired with itself, so
                                // "10.00" becomes "10.00~10.00"; every later consumer can
                                // therefore rely on two "~"-separated parts.
                                objRequest.TransAmountDetails.TransactionTotal = objRequest.TransAmountDetails.TransactionTotal + "~" + objRequest.TransAmountDetails.TransactionTotal;

                            }

                        }


                    }

                    // Holds "number~amount" for a single gift card, and stays empty unless both
                    // the number and the amount are present.
                    string GiftCardList = string.Empty;
                    try
                    {
                        // Both the list wrapper and its single GiftCard entry are checked because
                        // either may be absent in the deserialized request; any unexpected failure
                        // is only logged and the list stays empty.
                        if ((objRequest.GiftCardList != null) && (objRequest.GiftCardList.GiftCard != null))
                        {
                            if ((!string.IsNullOrEmpty(objRequest.GiftCardList.GiftCard.GiftCardNumber)) && (!string.IsNullOrEmpty(objRequest.GiftCardList.GiftCard.Amount)))
                                GiftCardList = objRequest.GiftCardList.GiftCard.GiftCardNumber + "~" + objRequest.GiftCardList.GiftCard.Amount;
                        }

                    }
                    catch (Exception ex)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in getting GC number and amount: " + ex.Message);
                    }

                    // Only transaction type "89" runs the approval-code check; for all other types
                    // ADSDK_DRIVEN_IVR_RESPONSE_CODE is not touched by this method and keeps
                    // whatever value it already had.
                    if (objRequest.TransactionType == "89")
                    {
                        try
                        {
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Checking Approval Code Validation");
                            string cardNo = objRequest.CardNumber;
                            string amount = objRequest.TransAmountDetails.TenderAmount;
                            string subTran = objRequest.SubTransType;
                            string transDate = objRequest.TransactionDate;
                            // All inputs are captured once so each retry below differs only in the
                            // date argument passed to ValidateApprovalCode.
                            string origGaldeNoTicket = objRequest.OrigGaldeNoTicketNum;
                            //IVR validation only for Approval code or IVR Approval code
                            string approvalCode = string.Empty;
                            // An IVR authorization number takes precedence over the plain approval
                            // code; the approval code is used only when IVRAuthNumber is null or
                            // empty.
                            if (!string.IsNullOrEmpty(objRequest.IVRAuthNumber))
                                approvalCode = objRequest.IVRAuthNumber;
                            else
                                approvalCode = objRequest.ApprovalCode;
                            // Up to four attempts are made, in this order: the request's own date,
                            // the day before it, today's Eastern date, and the day before that;
                            // the first success sets "00000" and stops the chain.
                            bool isValidIVROCode = GlobalVar.ValidateApprovalCode(cardNo, amount, transDate, origGaldeNoTicket, subTran, approvalCode);
                            if (isValidIVROCode)
                            {
                                ADSDK_DRIVEN_IVR_RESPONSE_CODE = "00000";
                            }
                            else
                            {
                                // GlobalVar.isValidInputs is read only after the first attempt
                                // fails; when it is false no date retries are made and the failure
                                // code "40055" is recorded at once.
                                if (!GlobalVar.isValidInputs)
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Inputs are not valid to validate IVR Approval Code");
                                    ADSDK_DRIVEN_IVR_RESPONSE_CODE = "40055";
                                }
                                else
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "IVR Approval Code Validation Failed. Retrying with previous transaction date");
                                    CultureInfo ci = CultureInfo.CurrentCulture;
                                    // ParseExact with "MMddyyyy" requires the request date in that
                                    // exact layout; a mismatch throws FormatException, which the
                                    // catch at the end of this block turns into "40055".
                                    DateTime dt = DateTime.ParseExact(transDate, "MMddyyyy", ci);
                                    // AddDays handles month and year boundaries, so the first day
                                    // of a month rolls back to the last day of the previous month
                                    // before being reformatted as MMddyyyy.
                                    dt = dt.AddDays(-1);
                                    string strDt = dt.ToString("MMddyyyy");
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Retrying with previous day :- " + strDt);
                                    // Same inputs as the first attempt, only the date is replaced
                                    // by the previous day's string.
                                    isValidIVROCode = GlobalVar.ValidateApprovalCode(cardNo, amount, strDt, origGaldeNoTicket, subTran, approvalCode);
                                    if (isValidIVROCode)
                                    {
                                        ADSDK_DRIVEN_IVR_RESPONSE_CODE = "00000";
                                    }
                                    else
                                    {
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "IVR Approval Code Validation Failed. Retrying with Current date in EST");
                                        // The zone is looked up by the system id "Eastern Standard
                                        // Time"; if the host cannot resolve that id,
                                        // FindSystemTimeZoneById throws and the catch below
                                        // records "40055".
                                        TimeZoneInfo easternZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
                                        // Converting from UtcNow rather than local time makes this
                                        // date independent of the server's own time zone,
                                        // including daylight-saving shifts that ConvertTimeFromUtc
                                        // applies for the zone.
                                        DateTime estTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, easternZone);
                                        string strESTDt = estTime.ToString("MMddyyyy");
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Retrying with Current EST date :- " + strESTDt);
                                        isValidIVROCode = GlobalVar.ValidateApprovalCode(cardNo, amount, strESTDt, origGaldeNoTicket, subTran, approvalCode);
                                        if (isValidIVROCode)
                                        {
                                            ADSDK_DRIVEN_IVR_RESPONSE_CODE = "00000";
                                        }
                                        else
                                        {
                                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "IVR Approval Code Validation Failed. Retrying with Previous of current date in EST");
                                            ci = CultureInfo.CurrentCulture;
                                            // The Eastern date string is parsed back so that one
                                            // day can be subtracted with the same month and year
                                            // rollover rules as the first retry.
                                            dt = DateTime.ParseExact(strESTDt, "MMddyyyy", ci);
                                            dt = dt.AddDays(-1);
                                            string strPrevESTDt = dt.ToString("MMddyyyy");
                                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Retrying with previous EST date:- " + strPrevESTDt);
                                            isValidIVROCode = GlobalVar.ValidateApprovalCode(cardNo, amount, strPrevESTDt, origGaldeNoTicket, subTran, approvalCode);
                                            if (isValidIVROCode)
                                            {
                                                ADSDK_DRIVEN_IVR_RESPONSE_CODE = "00000";
                                            }
                                            else
                                            {
                                                // Reached only when all four dated attempts fail;
                                                // the same code is used for invalid inputs and for
                                                // exceptions, so callers cannot tell these cases
                                                // apart from this value.
                                                ADSDK_DRIVEN_IVR_RESPONSE_CODE = "40055";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception error)
                        {
                            // Any exception in the check, including parse and time-zone failures,
                            // is logged and mapped to the failure code rather than stopping
                            // message building.
                            log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error occurred while validating IVR approval code: " + error.Message.ToString());
                            ADSDK_DRIVEN_IVR_RESPONSE_CODE = "40055";
                        }
                    }

                    // Starts as null rather than empty so the IsNullOrEmpty check below can detect
                    // that no product record was appended; string concatenation treats the initial
                    // null as empty.
                    string ProductTicketIDs = null;

                    // These three stay empty when TicketProductData is absent, so the later ticket
                    // string then reduces to two \x1c separators and nothing else.
                    string ProductTicketCount = string.Empty;
                    string TicketCount = string.Empty;
                    string TicketNumber = string.Empty;
                    if ((objRequest.TicketProductData != null))
                    {
                        // A missing ticket count is written back into the request as "0", so the
                        // request object itself is normalized, not just the local copy.
                        if (string.IsNullOrEmpty(objRequest.TicketProductData.TicketCount))
                            objRequest.TicketProductData.TicketCount = "0";
                        TicketCount = objRequest.TicketProductData.TicketCount;
                        // Fallback used when no product record could be built: an empty record
                        // framed by the same \x1e start and \x1d end markers used for real
                        // products.
                        string ticketParamString = "\x001e" + "~~~~~~~~" + "\x001d";
                        try
                        {
                            // TicketNumber and ProductTicketCount come only from the single Ticket
                            // entry; when it is absent both stay empty and the fallback record is
                            // used.
                            if ((objRequest.TicketProductData.Tickets != null) && (objRequest.TicketProductData.Tickets.Ticket != null))
                            {
                                TicketNumber = objRequest.TicketProductData.Tickets.Ticket.TicketNumber;
                                ProductTicketCount = objRequest.TicketProductData.Tickets.Ticket.ProductCount;

                                // The loop runs ProductCount times, not once per list item; a null
                                // count converts to 0 and skips the loop, a non-numeric count
                                // throws FormatException, and an index past the list throws, in
                                // each case the catch below logs and keeps whatever was already
                                // appended.
                                for (int i = 0; i <= (Convert.ToInt32(objRequest.TicketProductData.Tickets.Ticket.ProductCount) - 1); i++)
                                {
                                    string strProductName = string.Empty;
                                    if ((objRequest.TicketProductData.Tickets.Ticket.Products != null) && (objRequest.TicketProductData.Tickets.Ticket.Products.Product != null))
                                    {
                                        // An empty product list adds nothing on any pass, which
                                        // leaves ProductTicketIDs null and lets the fallback
                                        // record take over.
                                        if (objRequest.TicketProductData.Tickets.Ticket.Products.Product.Count > 0)
                                        {
                                            // An empty name becomes "", and any "&amp;" in a name
                                            // is turned back into "&" before it is placed in the
                                            // record.
                                            if (string.IsNullOrEmpty(objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName))
                                                strProductName = "";
                                            else
                                                strProductName = objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName.Replace("&amp;", "&");

                                            // Each product is one record opened by \x1e with ten
                                            // "~"-separated fields in a fixed order; the receiver
                                            // depends on that order, so new fields must be
                                            // appended, not inserted.
                                            ProductTicketIDs = ProductTicketIDs +
                                                           "\x001e" +
                                                               objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductID + "~" +
                                                                   strProductName + "~" +
                                                                       objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductShortDescription + "~" +
                                                                            objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductStatementDescriptor + "~" +
                                                                                 objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].DepartmentID + "~" +
                                                                                           objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].DepartmentName + "~" +
                                                                                                     objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Quantity + "~" +
                                                                                                             objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Price + "~" +
                                                                                                                  objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Tax + "~" +
                                                                                                                 objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductTypeFlag;
                                                                                                                            
                                            // The closing \x1d is added once, after the last
                                            // record; with ProductCount "2" the result is \x1e
                                            // record0 \x1e record1 \x1d.
                                            if (i == (Convert.ToInt32(objRequest.TicketProductData.Tickets.Ticket.ProductCount) - 1))
                                                ProductTicketIDs = ProductTicketIDs + "\x001d";

                                        }
                                    }
                                }

                            }
                        }
                        catch (Exception error)
                        {
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in getting product ticket count: " + error.Message);
                        }

                        // Covers a missing Tickets block, an empty product list, a zero count and
                        // a failure before the first record.
                        if (string.IsNullOrEmpty(ProductTicketIDs))
                            ProductTicketIDs = ticketParamString;

                    }

                    string EPPDetailsData = string.Empty;
                    try
                    {
                        // A null or empty ProductCount disables the whole EPP block, leaving
                        // EPPDetailsData empty for the "12.62" entry.
                        if ((objRequest.EPPDetailsInfo != null) && (!string.IsNullOrEmpty(objRequest.EPPDetailsInfo.ProductCount)))
                        {
                            if ((objRequest.EPPDetailsInfo.EPPDetails != null) && (objRequest.EPPDetailsInfo.EPPDetails.EPPProductData != null))
                            {
                                // As with tickets, the loop trusts ProductCount rather than the
                                // array length; a mismatch throws into the catch below, which
                                // keeps any items already appended.
                                for (int i = 0; i < Convert.ToInt32(objRequest.EPPDetailsInfo.ProductCount); i++)
                                {

                                    // The count and a \x1f separator prefix only the first item,
                                    // and every item, including the last, ends with \x1d; with
                                    // ProductCount "2" the result is 2\x1f item0 \x1d item1 \x1d,
                                    // each item holding eighteen "~"-separated fields.
                                    EPPDetailsData = EPPDetailsData + (i == 0 ? objRequest.EPPDetailsInfo.ProductCount + "\x001f" : string.Empty) +
                                             objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].ItemCode + "~" +
                                                objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].Quantity + "~" +
                                                     objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].SignIndicator + "~" +
                                                         objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].Price + "~" +
                                                              objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].MBASDiscountQuantity + "~" +
                                                                  objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].MBASDiscountAmount + "~" +
                                                                      objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].EligibilityFlag + "~" +
                                                                          objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].RedemptionReqAmount + "~" +
                                                                               objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].ManufacturerDiscountAmount + "~" +
                                                                                    objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].ManufacturerDiscountType + "~" +
                                                                                        objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].AdjustmentPrice + "~" +
                                                                                            objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].ItemReferenceNumber + "~" +
                                                                                                objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].PurseID + "~" +
                                                                                                   objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].MBASStoreDiscountQuantity + "~" +
                                                                                                        objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].MBASStoreDiscountAmount + "~" +
                                                                                                            objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].StoreDiscountAmount + "~" +
                                                                                                                objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].StoreDiscountType + "~" +
                                                                                                                    objRequest.EPPDetailsInfo.EPPDetails.EPPProductData[i].MBASEligibilityFlags +
                                                                                                                        "\x001d";
                                }
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in getting EPPDetailsInfo data: " + error.Message);
                    }
                    string strShippingFlag = string.Empty;
                    string strshippingAddress = string.Empty;
                    string strShippingCount = string.Empty;
                    try
                    {
                        // Without ShippingInfo or with an empty ShippingIdCount, strShippingFlag
                        // stays empty and the later JSON concatenations receive an empty shipping
                        // part.
                        if ((objRequest.ShippingInfo != null) && (!string.IsNullOrEmpty(objRequest.ShippingInfo.ShippingIdCount)))
                        {
                            strShippingCount = objRequest.ShippingInfo.ShippingIdCount;
                            if ((objRequest.ShippingInfo.ShippingAddresses != null) && (objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo != null))
                            {
                                // One JSON pair is produced per address, up to ShippingIdCount; an
                                // index past the address array throws into the catch below.
                                for (int i = 0; i < Convert.ToInt32(objRequest.ShippingInfo.ShippingIdCount); i++)
                                {
                                    // Rebuilt from scratch on every pass; each address is eighteen
                                    // "~"-separated fields, and only the accumulated
                                    // strShippingFlag carries earlier addresses forward.
                                    strshippingAddress = objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].AddressId + "~" +
                                                                   objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].FirstName + "~" +
                                                                        objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].MiddleName + "~" +
                                                                            objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].LastName + "~" +
                                                                                objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].AddressLine1 + "~" +
                                                                                    objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].AddressLine2 + "~" +
                                                                                         objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].AddressLine3 + "~" +
                                                                                              objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].Zip + "~" +
                                                                                                   objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].City + "~" +
                                                                                                        objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].State + "~" +
                                                                                                            objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].Province + "~" +
                                                                                                                 objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].Country + "~" +
                                                                                                                     objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].MobileNumber + "~" +
                                                                                                                          objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].OtherNumber + "~" +
                                                                                                                              objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].EmailId + "~" +
                                                                                                                                  objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].Method + "~" +
                                                                                                                                       objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].Company + "~" +
                                                                                                                                            objRequest.ShippingInfo.ShippingAddresses.ShippingAddressInfo[i].AddressNote;
                                    // The key is plain string concatenation of "6.99.1" and i+1,
                                    // so the first two addresses get keys "6.99.11" and "6.99.12".
                                    strShippingFlag = strShippingFlag + "\"" + "6.99.1" + (i + 1) + "\":" + "\"" + strshippingAddress + "\"";

                                    // A comma is placed only between pairs, never after the last
                                    // one, so the fragment can be spliced into a JSON object with
                                    // its own separators.
                                    if (i != (Convert.ToInt32(objRequest.ShippingInfo.ShippingIdCount) - 1))
                                    {
                                        strShippingFlag = strShippingFlag + ",";
                                    }
                                }
                                // The count is prepended as a separate pair, so two addresses give
                                // "6.99.1":"2","6.99.11":"...","6.99.12":"...".
                                strShippingFlag = "\"" + "6.99.1" + "\":" + "\"" + objRequest.ShippingInfo.ShippingIdCount + "\"" + "," + strShippingFlag ?? "";
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in getting shippinginfo data: " + error.Message);
                    }

                    APITransDetails apiDetails = new APITransDetails();
                    string paymentDetailsData = string.Empty;
                    Dictionary<string, string> resultParamList = new Dictionary<string, string>();
                    // The returned code for this CCTID decides both which wrapping mode is used at
                    // the end and whether ticket data is sent inline in the message text.
                    string canEncrypt = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    string cardDetailsData = string.Empty;
                    // Caller-supplied tags enter the dictionary before any fixed field, so they
                    // share the same key space as the numbered keys added below.
                    if (objRequest.AdditionalTags != null)
                    {
                        if (objRequest.AdditionalTags.Tags != null)
                        {
                            foreach (var tag in objRequest.AdditionalTags.Tags.Tag)
                            {
                                try
                                {
                                    // A null key or value throws here and a repeated key makes Add
                                    // throw; either way only that tag is logged and skipped, and
                                    // the loop moves on.
                                    if (!string.IsNullOrEmpty(tag.Key.ToString()))
                                        resultParamList.Add(tag.Key.ToString(), tag.Value.ToString());
                                }
                                catch (Exception error)
                                {
                                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in adding Key-Value from AdditionalTags : " + error.Message);
                                    continue;
                                }
                            }
                        }
                    }
                    bool isUpdatedTokenJson = false;
                    bool isUpdatedPLCCPaymentMethod = false;
                    // GlobalVar.AESDKSpecVersion is parsed with the current culture into a double,
                    // so versions compare numerically, e.g. "6.13" is at least 6.127 and therefore
                    // blanks EnableNFCReader in the full message.
                    if (Convert.ToDouble(GlobalVar.AESDKSpecVersion) >= 6.127)
                    {
                        isUpdatedTokenJson = true;
                    }
                    else if (Convert.ToDouble(GlobalVar.AESDKSpecVersion) >= 6.128)
                    {
                        isUpdatedPLCCPaymentMethod = true;
                    }
                    try
                    {
                        // All fixed keys are added in one try block with Add, so the first
                        // exception, such as a key already supplied through AdditionalTags, stops
                        // every later Add and the dictionary is serialized with only the entries
                        // added before it.
                        resultParamList.Add("300.58", objRequest.CashBackFlag);
                        resultParamList.Add("302.62", objRequest.AlternatePaymentData);
                        resultParamList.Add("4.100", objRequest.PostAuthSequenceNo);
                        resultParamList.Add("4.101", objRequest.PostAuthCount);
                        resultParamList.Add("300.55", objRequest.TransAmountDetails.FSAAmount);
                        resultParamList.Add("4.8", objRequest.TransAmountDetails.DonationAmount);
                        resultParamList.Add("4.6", objRequest.TransAmountDetails.TipAmount);
                        resultParamList.Add("7.7", objRequest.TransAmountDetails.DutyTotalAmount);
                        resultParamList.Add("7.6", objRequest.TransAmountDetails.FreightTotalAmount);
                        resultParamList.Add("7.1", objRequest.TransAmountDetails.ServicesTotalAmount);
                        resultParamList.Add("7.2", objRequest.TransAmountDetails.ProductTotalAmount);
                        resultParamList.Add("4.7", objRequest.TransAmountDetails.TaxAmount);
                        resultParamList.Add("7.3", objRequest.TransAmountDetails.Discount);
                        resultParamList.Add("300.54", objRequest.TransAmountDetails.EBTAmount);
                        resultParamList.Add("300.83", objRequest.TransAmountDetails.AlternateTaxAmount);
                        resultParamList.Add("4.5", objRequest.TransAmountDetails.TenderAmount);
                        resultParamList.Add("4.9", objRequest.TransAmountDetails.CashBackAmount);
                        resultParamList.Add("4.131", objRequest.TransAmountDetails.CashBackFees);
                        resultParamList.Add("4.10", objRequest.TransAmountDetails.ConvenienceFees);
                        resultParamList.Add("4.143", objRequest.TransAmountDetails.OTCAmount);
                        resultParamList.Add("4.144", objRequest.TransAmountDetails.FoodAmount);
                        resultParamList.Add("4.145", objRequest.TransAmountDetails.OtherAmount);
                        resultParamList.Add("4.127", objRequest.TransAmountDetails.CoPaymentAmount);
                        resultParamList.Add("4.135", objRequest.TransAmountDetails.DentalAmount);
                        resultParamList.Add("4.128", objRequest.TransAmountDetails.HealthCareAmount);
                        resultParamList.Add("4.126", objRequest.TransAmountDetails.PrescriptionAmount);
                        resultParamList.Add("4.134", objRequest.TransAmountDetails.VisionOpticalAmount);
                        resultParamList.Add("300.65", objRequest.SubTransType);
                        resultParamList.Add("300.66", objRequest.ShowResponse);
                        resultParamList.Add("300.38", objRequest.IsTokenizedTransaction);
                        resultParamList.Add("300.39", objRequest.AllowknukleBuster);
                        resultParamList.Add("300.61", objRequest.ProcessingMode);
                        resultParamList.Add("303.39", objRequest.RegionCode);
                        resultParamList.Add("4.136", objRequest.ProcessorFailoverIndicator);
                        resultParamList.Add("12.118", objRequest.ThirdPartyTransactionID);
                        resultParamList.Add("303.42", objRequest.PinPromptIndicator);
                        resultParamList.Add("12.87", objRequest.OptIndicator);
                        resultParamList.Add("12.227", objRequest.TokenId);
                        resultParamList.Add("4.149", objRequest.TransAmountDetails.TotalTicketTaxAmount);
                        // Optional nested sections contribute keys only when present; a null
                        // section adds nothing, unlike the top-level fields, which are added even
                        // when their value is null.
                        if ((objRequest.GiftCardList != null) && (objRequest.GiftCardList.GiftCard != null))
                        {
                            resultParamList.Add("4.74", objRequest.GiftCardList.GiftCard.CardActivationDate);
                            resultParamList.Add("300.70", objRequest.GiftCardList.GiftCard.CardExpirationDate);
                            resultParamList.Add("300.71", objRequest.GiftCardList.GiftCard.GiftTrack2Data);
                        }
                        if (objRequest.EPPDetailsInfo != null)
                        {
                            resultParamList.Add("4.129", objRequest.EPPDetailsInfo.AmountDue);
                            resultParamList.Add("4.2", objRequest.EPPDetailsInfo.STAN);
                            resultParamList.Add("4.130", objRequest.EPPDetailsInfo.LifecycleID);
                            resultParamList.Add("3.46", objRequest.EPPDetailsInfo.POSCapability);
                            resultParamList.Add("4.89", objRequest.EPPDetailsInfo.TermsVersion);
                            resultParamList.Add("4.71", objRequest.EPPDetailsInfo.ProductIdentificationData);
                            // The flattened EPP string built earlier travels as a single value
                            // under this key, including its \x1f and \x1d separators.
                            resultParamList.Add("12.62", EPPDetailsData);

                        }
                        if (objRequest.CardDataInfo != null)
                        {
                            resultParamList.Add("301.47", objRequest.CardDataInfo.CardDataSource);
                            resultParamList.Add("301.48", objRequest.CardDataInfo.EncryptionMode);
                            resultParamList.Add("301.49", objRequest.CardDataInfo.TrackData);
                            resultParamList.Add("8.1", objRequest.CardDataInfo.EMVDetailsData);
                            resultParamList.Add("301.50", objRequest.CardDataInfo.CVVData);
                            resultParamList.Add("4.16", objRequest.CardDataInfo.PINBlock);
                            resultParamList.Add("4.17", objRequest.CardDataInfo.KSNBlock);
                            resultParamList.Add("4.41", objRequest.CardDataInfo.EncryptionFailCode);
                            resultParamList.Add("4.42", objRequest.CardDataInfo.EncryptionFailMsg);
                        }
                        if (objRequest.CheckInfo != null)
                        {
                            resultParamList.Add("13.11", objRequest.CheckInfo.StateName);
                        }
                        if (objRequest.Level3ProductsData != null)
                        {
                            resultParamList.Add("7.4", objRequest.Level3ProductsData.Level3ProductCount);
                        }
                        resultParamList.Add("4.73", objRequest.ProgramId);
                        resultParamList.Add("71.7", objRequest.ProcessorToken);
                        resultParamList.Add("72.1", objRequest.CardType);
                        resultParamList.Add("72.87", objRequest.SubCardType);
                        // A foreign currency code wins over the plain currency code for key
                        // "72.74"; exactly one of them is sent.
                        if (!string.IsNullOrEmpty(objRequest.DCCForeignCurrencyCode))
                        {
                            resultParamList.Add("72.74", objRequest.DCCForeignCurrencyCode);
                        }
                        else
                        {
                            resultParamList.Add("72.74", objRequest.DCCCurrencyCode);
                        }
                        resultParamList.Add("72.56", objRequest.DCCExchangeRate);
                        resultParamList.Add("72.57", objRequest.DCCFgnAmount);
                        resultParamList.Add("72.58", objRequest.DCCOffered);
                        resultParamList.Add("302.79", objRequest.DCCTransParentId);
                        resultParamList.Add("4.70", objRequest.CardExpiryDate);
                        resultParamList.Add("300.59", objRequest.CVBFlag);
                        // When isUpdatedPLCCPaymentMethod is set the key is still sent, but with
                        // an empty value, so the key set stays the same across versions.
                        if (!isUpdatedPLCCPaymentMethod)
                        {
                            resultParamList.Add("300.62", objRequest.ProcessCardFlag);
                        }
                        else
                        {
                            resultParamList.Add("300.62", String.Empty);
                        }
                        resultParamList.Add("301.9", objRequest.PONumber);
                        resultParamList.Add("300.56", objRequest.PODate);
                        resultParamList.Add("7.12", objRequest.TaxExemptFlag);
                        resultParamList.Add("302.63", objRequest.ADSDKSpecVer);
                        resultParamList.Add("302.65", objRequest.POSType);
                        resultParamList.Add("301.44", objRequest.DeviceId);
                        resultParamList.Add("4.36", objRequest.SubTransType);
                        // Numeric comparison again: "6.13" is at most 6.131 and keeps
                        // CustomerCode, while "6.2" exceeds it and sends "7.10" empty.
                        if (Convert.ToDouble(GlobalVar.AESDKSpecVersion) <= 6.131)
                        {
                            resultParamList.Add("7.10", objRequest.CustomerCode);
                        }
                        else
                        {
                            resultParamList.Add("7.10", String.Empty);
                        }
                        resultParamList.Add("12.54", objRequest.CustomerId);
                        resultParamList.Add("3.4", objRequest.LanguageIndicator);
                        resultParamList.Add("4.29", objRequest.GaldeNoTicketNum);
                        resultParamList.Add("4.91", objRequest.IVRAuthNumber);
                        resultParamList.Add("300.91", objRequest.FleetPromptCode);

                        resultParamList.Add("300.73", objRequest.AllowZipPrompt);
                        resultParamList.Add("300.93", objRequest.PartialAllowed);
                        resultParamList.Add("14.14", objRequest.VoucherNumber);
                        resultParamList.Add("302.95", objRequest.FeedbackFlag);
                        resultParamList.Add("302.96", objRequest.CVVFlag);
                        resultParamList.Add("302.97", objRequest.CustomerType);
                        resultParamList.Add("302.98", objRequest.SSNFlag);

                        resultParamList.Add("6.58", objRequest.SSN);
                        resultParamList.Add("6.42", objRequest.CustomerEmail);
                        if (objRequest.FraudScoreInfo != null)
                        {
                            resultParamList.Add("12.65", objRequest.FraudScoreInfo.LoggedInState);
                            resultParamList.Add("12.68", objRequest.FraudScoreInfo.PickupStore);
                            resultParamList.Add("12.69", objRequest.FraudScoreInfo.PickupState);
                            resultParamList.Add("301.82", objRequest.FraudScoreInfo.ShippingMethod);
                            resultParamList.Add("301.83", objRequest.FraudScoreInfo.ShippingCompany);
                            resultParamList.Add("301.84", objRequest.FraudScoreInfo.EGCMessage);
                            resultParamList.Add("301.85", objRequest.FraudScoreInfo.EGCEmail);
                            resultParamList.Add("301.86", objRequest.FraudScoreInfo.DeviceFingerPrintId);
                            resultParamList.Add("12.213", objRequest.FraudScoreInfo.RNFInquiry);
                        }
                        if (objRequest.RentalInfo != null)
                        {
                            resultParamList.Add("19.1", objRequest.RentalInfo.RentalCity);
                            resultParamList.Add("19.2", objRequest.RentalInfo.RentalState);
                            resultParamList.Add("19.3", objRequest.RentalInfo.RentalCountry);
                            resultParamList.Add("19.4", objRequest.RentalInfo.RentalDate);
                            resultParamList.Add("19.5", objRequest.RentalInfo.RentalTime);
                            resultParamList.Add("19.6", objRequest.RentalInfo.RentalDuration);
                            resultParamList.Add("19.7", objRequest.RentalInfo.RentalExtraCharge);
                            resultParamList.Add("19.8", objRequest.RentalInfo.RentalClassID);
                            resultParamList.Add("19.9", objRequest.RentalInfo.RentalTaxIndicator);
                            resultParamList.Add("19.10", objRequest.RentalInfo.ReturnCity);
                            resultParamList.Add("19.11", objRequest.RentalInfo.ReturnState);
                            resultParamList.Add("19.12", objRequest.RentalInfo.ReturnCountry);
                            resultParamList.Add("19.13", objRequest.RentalInfo.ReturnDate);
                            resultParamList.Add("19.14", objRequest.RentalInfo.ReturnTime);
                            resultParamList.Add("19.15", objRequest.RentalInfo.AmountExtraCharge);
                            resultParamList.Add("19.16", objRequest.RentalInfo.RenterName);
                            resultParamList.Add("19.17", objRequest.RentalInfo.RentalAgreementNo);
                            resultParamList.Add("19.18", objRequest.RentalInfo.DelayChargeIndicator);
                        }
                        resultParamList.Add("12.59", objRequest.InputIdentifier);
                        resultParamList.Add("12.60", objRequest.OutputDataMatrix);
                        resultParamList.Add("12.115", objRequest.InputIdData);
                        resultParamList.Add("12.114", objRequest.LoyaltyLookupFlag);
                        resultParamList.Add("12.63", objRequest.SessionId);
                        resultParamList.Add("4.118", objRequest.MerchantCategoryCode);
                        resultParamList.Add("4.140", objRequest.CustomerStatus);
                        resultParamList.Add("5.21", objRequest.ClerkName);
                        if (objRequest.ECOMMInfo != null)
                        {
                            resultParamList.Add("1.1", objRequest.ECOMMInfo.MerchantIdentifier);
                            resultParamList.Add("1.2", objRequest.ECOMMInfo.StoreId);
                            resultParamList.Add("1.3", objRequest.ECOMMInfo.TerminalId);
                            resultParamList.Add("4.60", objRequest.ECOMMInfo.CVV);
                            resultParamList.Add("4.103", objRequest.ECOMMInfo.OneOrderToken);
                            resultParamList.Add("4.44", objRequest.ECOMMInfo.OneTimeToken);
                            resultParamList.Add("72.16", objRequest.ECOMMInfo.CardIdentifier);
                            resultParamList.Add("12.74", objRequest.ECOMMInfo.DomainId);
                            resultParamList.Add("12.85", objRequest.ECOMMInfo.TemplateId);
                            resultParamList.Add("12.71", objRequest.ECOMMInfo.URLType);
                            resultParamList.Add("12.2", objRequest.ECOMMInfo.SourcePostBackUrl);
                        }
                        resultParamList.Add("72.21", objRequest.ProcessorResponseCode);
                        resultParamList.Add("72.26", objRequest.ProcessorResponseText);
                        resultParamList.Add("12.102", objRequest.SubWalletIdentifier);
                        if (objRequest.FleetPromptsData != null)
                        {
                            resultParamList.Add("14.1", objRequest.FleetPromptsData.Odometer);
                            resultParamList.Add("14.2", objRequest.FleetPromptsData.VehicleNumber);
                            resultParamList.Add("14.3", objRequest.FleetPromptsData.JobNumber);
                            resultParamList.Add("14.4", objRequest.FleetPromptsData.DriverIDNumber);
                            resultParamList.Add("14.5", objRequest.FleetPromptsData.EmployeeIDNumber);
                            resultParamList.Add("14.6", objRequest.FleetPromptsData.LicenseNumber);
                            resultParamList.Add("14.7", objRequest.FleetPromptsData.JobID);
                            resultParamList.Add("14.8", objRequest.FleetPromptsData.DeptNumber);
                            resultParamList.Add("14.9", objRequest.FleetPromptsData.CustomerData);
                            resultParamList.Add("14.10", objRequest.FleetPromptsData.UserID);
                            resultParamList.Add("14.11", objRequest.FleetPromptsData.VehicleIDNumber);
                            resultParamList.Add("14.12", objRequest.FleetPromptsData.PurchaseRestrictionsCode);
                            resultParamList.Add("303.11", objRequest.FleetPromptsData.OdometerFlag);
                            resultParamList.Add("303.12", objRequest.FleetPromptsData.VehicleNumberFlag);
                            resultParamList.Add("303.13", objRequest.FleetPromptsData.JobNumberFlag);
                            resultParamList.Add("303.14", objRequest.FleetPromptsData.DriverIDNumberFlag);
                            resultParamList.Add("303.15", objRequest.FleetPromptsData.EmployeeIDNumberFlag);
                            resultParamList.Add("303.16", objRequest.FleetPromptsData.LicenseNumberFlag);
                            resultParamList.Add("303.17", objRequest.FleetPromptsData.JobIDFlag);
                            resultParamList.Add("303.18", objRequest.FleetPromptsData.DeptNumberFlag);
                            resultParamList.Add("303.19", objRequest.FleetPromptsData.CustomerDataFlag);
                            resultParamList.Add("303.20", objRequest.FleetPromptsData.UserIDFlag);
                            resultParamList.Add("303.21", objRequest.FleetPromptsData.VehicleIDNumberFlag);
                            resultParamList.Add("303.22", objRequest.FleetPromptsData.PurchaseRestrictionsCodeFlag);
                            resultParamList.Add("303.46", objRequest.FleetPromptsData.TrailerNumberFlag);
                            resultParamList.Add("14.16", objRequest.FleetPromptsData.TrailerNumber);
                            resultParamList.Add("303.47", objRequest.FleetPromptsData.ReeferHoursFlag);
                            resultParamList.Add("14.17", objRequest.FleetPromptsData.ReeferHours);
                            resultParamList.Add("303.48", objRequest.FleetPromptsData.ExtendedDriverIDFlag);
                            resultParamList.Add("14.18", objRequest.FleetPromptsData.ExtendedDriverID);
                            resultParamList.Add("303.49", objRequest.FleetPromptsData.UnitNumberFlag);
                            resultParamList.Add("14.19", objRequest.FleetPromptsData.UnitNumber);
                            resultParamList.Add("303.50", objRequest.FleetPromptsData.FleetDriverLicenseStateFlag);
                            resultParamList.Add("14.20", objRequest.FleetPromptsData.FleetDriverLicenseState);
                            resultParamList.Add("303.51", objRequest.FleetPromptsData.VehicleLicenseStateFlag);
                            resultParamList.Add("14.21", objRequest.FleetPromptsData.VehicleLicenseState);
                            resultParamList.Add("303.52", objRequest.FleetPromptsData.TrailerLicenseFlag);
                            resultParamList.Add("14.22", objRequest.FleetPromptsData.TrailerLicense);
                            resultParamList.Add("303.53", objRequest.FleetPromptsData.TrailerLicenseStateFlag);
                            resultParamList.Add("14.23", objRequest.FleetPromptsData.TrailerLicenseState);
                            resultParamList.Add("303.54", objRequest.FleetPromptsData.FleetIDFlag);
                            resultParamList.Add("14.24", objRequest.FleetPromptsData.FleetID);
                            resultParamList.Add("303.55", objRequest.FleetPromptsData.MaintainanceIDFlag);
                            resultParamList.Add("14.25", objRequest.FleetPromptsData.MaintainanceID);
                            resultParamList.Add("303.56", objRequest.FleetPromptsData.HubometerFlag);
                            resultParamList.Add("14.26", objRequest.FleetPromptsData.Hubometer);
                            resultParamList.Add("303.57", objRequest.FleetPromptsData.TripNumberFlag);
                            resultParamList.Add("14.27", objRequest.FleetPromptsData.TripNumber);
                            resultParamList.Add("303.58", objRequest.FleetPromptsData.VoyagerDataFlag);
                            resultParamList.Add("14.28", objRequest.FleetPromptsData.VoyagerData);
                            resultParamList.Add("303.59", objRequest.FleetPromptsData.VehicleLicenseNumberFlag);
                            resultParamList.Add("14.29", objRequest.FleetPromptsData.VehicleLicenseNumber);
                            resultParamList.Add("303.60", objRequest.FleetPromptsData.PONumberFlag);
                            resultParamList.Add("18.24", objRequest.FleetPromptsData.PONumber);

                        }
                        if (objRequest.SettlementInfo != null)
                        {
                        }

                        if (objRequest.BillingAddress != null)
                        {
                            resultParamList.Add("6.1", objRequest.BillingAddress.BillingFirstName);
                            resultParamList.Add("6.2", objRequest.BillingAddress.BillingMiddleName);
                            resultParamList.Add("6.3", objRequest.BillingAddress.BillingLastName);
                            resultParamList.Add("6.4", objRequest.BillingAddress.BillingAddressLine1);
                            resultParamList.Add("6.5", objRequest.BillingAddress.BillingAddressLine2);
                            resultParamList.Add("6.6", objRequest.BillingAddress.BillingCity);
                            resultParamList.Add("6.7", objRequest.BillingAddress.BillingState);
                            resultParamList.Add("6.8", objRequest.BillingAddress.BillingCountry);
                            resultParamList.Add("6.9", objRequest.BillingAddress.BillingZip);
                            resultParamList.Add("6.10", objRequest.BillingAddress.BillingMobileNumber);
                            resultParamList.Add("6.11", objRequest.BillingAddress.BillingEmailId);
                            resultParamList.Add("6.12", objRequest.BillingAddress.BillingAddressLine3);
                            resultParamList.Add("6.15", objRequest.BillingAddress.BillingProvince);
                            resultParamList.Add("6.100", objRequest.BillingAddress.BillingOtherNumber);
                        }
                        resultParamList.Add("5.19", objRequest.POSAccountType);
                    }
                    catch (Exception exc)
                    {
                        // Entries added before the failure are kept, so the JSON built next may
                        // carry a partial set of fields.
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error while sending additional details to PED: " + exc.Message);
                    }
                    // The dictionary is turned into the text that later sits between the JParam
                    // braces; a partially filled dictionary is serialized as is.
                    paymentDetailsData = BuildJSONParamString(resultParamList);
                    // The dictionary is no longer used after serialization; only
                    // paymentDetailsData carries its content forward.
                    resultParamList = null;
                    // UPC and fleet data are converted as fragments that are later joined with
                    // commas into the same JSON object as the payment and shipping fragments.
                    string UPCParamString = GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.UPCDetails);
                    string FleetDataParamString = GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.FleetData);
                    string Level3ParamString = string.Empty;
                    // Only the exact string "1" selects the backward-compatible mapping of level 3
                    // products; any other value, including null, uses the generic conversion.
                    if (GlobalVar.gstrBackwordCompatibilityMatrix == "1")
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BackwordCompatability value for L3ProductData from PED : " + GlobalVar.gstrBackwordCompatibilityMatrix);
                        Level3ParamString = MapBackwordCompatabilityL3Products(objRequest);
                    }
                    else
                    {
                        Level3ParamString = GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.Level3ProductsData);
                    }

                    try
                    {
                        // Wrapped in an empty catch so a logging failure, such as a null
                        // TransAmountDetails at this point, can never abort the build.
                        LoggerManager.Logger.Write_Debug_Log("Request Type:" + objRequest.TransactionType + " Ref#" + objRequest.ReferenceNumber + " Amt:" + objRequest.TransAmountDetails.TransactionTotal, intClientNo, log);
                    }
                    catch (Exception ex)
                    { }

                    // The legacy path produces a short message with no JSON part and no
                    // BuildBELTETRARequest wrapping, independent of the encryption code.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        string strTotalAmount = objRequest.TransAmountDetails.TransactionTotal;
                        if (!string.IsNullOrEmpty(strTotalAmount))
                        {
                            // Only a total with exactly two parts is collapsed to its second part,
                            // e.g. "10.00~8.00" becomes "8.00"; the request object itself is
                            // updated, so the total stays collapsed after this call.
                            string[] strSplitTotalAmount = strTotalAmount.Split('~');
                            if (strSplitTotalAmount != null && strSplitTotalAmount.Length == 2)
                            {
                                objRequest.TransAmountDetails.TransactionTotal = strSplitTotalAmount[1];
                            }
                        }
                        string origWhizTicketNum = string.Empty;
                        // In client mode 3 the original ticket field carries CardToken instead of
                        // OrigGaldeNoTicketNum.
                        if (AESDK_CONFIG.CLIENT_MODE == 3)
                        {
                            origWhizTicketNum = objRequest.CardToken;
                        }
                        else
                        {
                            origWhizTicketNum = objRequest.OrigGaldeNoTicketNum;
                        }
                        if (AESDK_CONFIG.CLIENT_MODE == 3)
                        {
                            // Client mode 3 additionally sends referenceID, registerNo and the
                            // software version; the other mode stops after amountNoBar.
                            strTransReqMsg = "<TransRequest>" +
                           "&TransAmountDetails=" + objRequest.TransAmountDetails.ServicesTotalAmount + "~" + objRequest.TransAmountDetails.ProductTotalAmount + "~" +
                                objRequest.TransAmountDetails.TaxAmount + "~" + objRequest.TransAmountDetails.Discount + "~" + objRequest.TransAmountDetails.TransactionTotal +
                           "&GiftCardList=" + GiftCardList +
                          "&transactionType=" + objRequest.TransactionType +
                           "&origWhizTicketNum=" + origWhizTicketNum +
                            "&WhizTicketNum=" + objRequest.GaldeNoTicketNum +
                           "&currencyCode=" + objRequest.CurrencyCode +
                           "&clerkID=" + objRequest.ClerkID +
                            "&date=" + objRequest.TransactionDate +
                           "&time=" + objRequest.TransactionTime +
                           "&tipEnableFlag=" + objRequest.TipEligible +
                           "&amountNoBar=" + objRequest.AmountNoBar +
                          "&referenceID=" + objRequest.ReferenceNumber +
                          "&registerNo=" + objRequest.POSID +
                           "&AESDKver=" + GlobalVar.GstrSoftVer +
                           "</TransRequest>";
                        }
                        else
                        {
                            strTransReqMsg = "<TransRequest>" +
                       "&TransAmountDetails=" + objRequest.TransAmountDetails.ServicesTotalAmount + "~" + objRequest.TransAmountDetails.ProductTotalAmount + "~" +
                            objRequest.TransAmountDetails.TaxAmount + "~" + objRequest.TransAmountDetails.Discount + "~" + objRequest.TransAmountDetails.TransactionTotal +
                       "&GiftCardList=" + GiftCardList +
                      "&transactionType=" + objRequest.TransactionType +
                       "&origWhizTicketNum=" + origWhizTicketNum +
                        "&WhizTicketNum=" + objRequest.GaldeNoTicketNum +
                       "&currencyCode=" + objRequest.CurrencyCode +
                       "&clerkID=" + objRequest.ClerkID +
                        "&date=" + objRequest.TransactionDate +
                       "&time=" + objRequest.TransactionTime +
                       "&tipEnableFlag=" + objRequest.TipEligible +
                       "&amountNoBar=" + objRequest.AmountNoBar +
                       "</TransRequest>";
                        }


                    }
                    else
                    {
                        // Ticket count, ticket number and product count are joined by \x1c,
                        // followed directly by the product records, e.g. 1\x1c T1 \x1c 2 \x1e rec0
                        // \x1e rec1 \x1d.
                        string ticketParamString = ((TicketCount + "\x001c") + TicketNumber + "\x001c" + ProductTicketCount) + ProductTicketIDs;
                        // Fields follow a fixed order and are joined as "&Key=value";
                        // BillingAddress, ShippingAddress and CheckInfo are dereferenced directly
                        // here, so any of them being null ends in the outer catch with an empty
                        // result; TransAmountDetails yields six "~" parts because TransactionTotal
                        // already holds "total~tender"; the closing tag sits after ThreadID, so
                        // AdditionalInfo and the JParam part appended below follow it; only an
                        // exact canEncrypt of "0" keeps the ticket string inline, all other codes
                        // send TicketProductData empty.
                        strTransReqMsg = "<TransRequest>" +
                                            "&POSID=" + objRequest.POSID +
                                            "&APPID=" + objRequest.APPID +
                                            "&CCTID=" + objRequest.CCTID +
                                            "&KI=" + objRequest.KI +
                                            "&KIType=" + objRequest.KIType +
                                            "&CardToken=" + objRequest.CardToken +
                                            "&CustomerIdentifier=" + objRequest.CustomerIdentifier +
                                            "&CardPresent=" + objRequest.CardPresent +
                                            "&PurchaserPresent=" + objRequest.PurchaserPresent +
                                            "&EntrySource=" + objRequest.EntrySource +
                                            "&KeyedEntryAVSFlag=" + objRequest.KeyedEntryAVSFlag +
                                            "&KeyedEntryReasonCode=" + objRequest.KeyedEntryReasonCode +
                                            "&GiftPurchaseAuthIndicator=" + objRequest.GiftPurchaseAuthIndicator +
                                            "&EcommerceIndicator=" + objRequest.EcommerceIndicator +
                                             (!isUpdatedTokenJson ? "&EnableNFCReader=" + objRequest.EnableNFCReader : "&EnableNFCReader=" + String.Empty) +
                                            "&TransAmountDetails=" + objRequest.TransAmountDetails.ServicesTotalAmount + "~" + objRequest.TransAmountDetails.ProductTotalAmount + "~" +
                                                objRequest.TransAmountDetails.TaxAmount + "~" + objRequest.TransAmountDetails.Discount + "~" + objRequest.TransAmountDetails.TransactionTotal +
                                            "&GiftCardList=" + GiftCardList +
                                            "&CardNumber=" + objRequest.CardNumber +
                                            "&TransactionType=" + objRequest.TransactionType +
                                            "&InvoiceNumber=" + objRequest.InvoiceNumber +
                                            "&ReceiptNumber=" + objRequest.ReceiptNumber +
                                            "&ReferenceNumber=" + objRequest.ReferenceNumber +
                                            "&POSIP=" + objRequest.POSIP +
                                            "&POSClientName=" + objRequest.POSClientName +
                                            "&POSVersion=" + objRequest.POSVersion +
                                            "&CustomerFirstName=" + objRequest.CustomerFirstName +
                                            "&CustomerLastName=" + objRequest.CustomerLastName +
                                            "&WalletIdentifier=" + objRequest.WalletIdentifier +
                                            "&DLIntellicheckFlag=" + objRequest.DLIntellicheckFlag +
                                            "&BillingAddress=" + objRequest.BillingAddress.BillingFirstName + " " + objRequest.BillingAddress.BillingMiddleName + " " + objRequest.BillingAddress.BillingLastName + "~" + objRequest.BillingAddress.BillingAddressLine1 + "~" + objRequest.BillingAddress.BillingAddressLine2 + "~" + objRequest.BillingAddress.BillingAddressLine3 + "~" + objRequest.BillingAddress.BillingCity + "~" + objRequest.BillingAddress.BillingState + "~" + objRequest.BillingAddress.BillingProvince + "~" + objRequest.BillingAddress.BillingCountry + "~" + objRequest.BillingAddress.BillingZip + "~" + objRequest.BillingAddress.BillingMobileNumber + "~" + objRequest.BillingAddress.BillingOtherNumber + "~" + objRequest.BillingAddress.BillingEmailId +
                                            "&ShippingAddress=" + objRequest.ShippingAddress.ShippingFirstName + "~" + objRequest.ShippingAddress.ShippingAddressLine1 + "~" + objRequest.ShippingAddress.ShippingAddressLine2 + "~" + objRequest.ShippingAddress.ShippingAddressLine3 + "~" + objRequest.ShippingAddress.ShippingCity + "~" + objRequest.ShippingAddress.ShippingState + "~" + objRequest.ShippingAddress.ShippingProvince + "~" + objRequest.ShippingAddress.ShippingCountry + "~" + objRequest.ShippingAddress.ShippingZip + "~" + objRequest.ShippingAddress.ShippingMobileNumber + "~" + objRequest.ShippingAddress.ShippingOtherNumber + "~" + objRequest.ShippingAddress.ShippingEmailId +
                                            "&CheckInfo=" + objRequest.CheckInfo.DriverLicenseEntryMode + "~" + objRequest.CheckInfo.DriverLicenseData + "~" + objRequest.CheckInfo.DriverLicenseState + "~" + objRequest.CheckInfo.CheckEntryMode + "~" + objRequest.CheckInfo.FullMICR + "~" + objRequest.CheckInfo.RoutingNumber + "~" + objRequest.CheckInfo.AccountNumber + "~" + objRequest.CheckInfo.CheckNumber + "~" + objRequest.CheckInfo.CheckType + "~" + objRequest.CheckInfo.ConsumerDOB + "~" + objRequest.CheckInfo.OtherIDType + "~" + objRequest.CheckInfo.OtherIDEntryMode + "~" + objRequest.CheckInfo.OtherIDData + "~" + objRequest.CheckInfo.OtherIDState +
                                            "&PreSaleDate=" + objRequest.PreSaleDate +
                                            "&PreApprovalRefNumber=" + objRequest.PreApprovalRefNumber +
                                            "&GiftCardType=" + objRequest.GiftCardType +
                                            "&GiftCardTypePassCode=" + objRequest.GiftCardTypePassCode +
                                            "&OrigGaldeNoTicketNum=" + objRequest.OrigGaldeNoTicketNum +
                                            "&OrigTransactionIdentifier=" + objRequest.OrigTransactionIdentifier +
                                            "&ApprovalCode=" + objRequest.ApprovalCode +
                                            "&ReferralNum=" + objRequest.ReferralNum +
                                            "&EqualPayPlanNum=" + objRequest.EqualPayPlanNum +
                                            "&CurrencyCode=" + objRequest.CurrencyCode +
                                            "&ClerkID=" + objRequest.ClerkID +
                                            "&TransactionDate=" + objRequest.TransactionDate +
                                            "&TransactionTime=" + objRequest.TransactionTime +
                                            "&TipEligible=" + objRequest.TipEligible +
                                            "&AmountNoBar=" + objRequest.AmountNoBar +
                                            "&BatchNumber=" + objRequest.BatchNumber +
                                            "&TicketProductData=" + (canEncrypt != "0" ? string.Empty : ticketParamString) +
                                            "&TenderTypeRestrictions=" + objRequest.TenderTypeRestrictions +
                                            "&SignatureFlag=" + objRequest.SignatureFlag +
                                            "&PLCCPaymentMethod=" + objRequest.PLCCPaymentMethod +
                                            "&AESDKSoftVer=" + GlobalVar.GstrSoftVer +
                                            "&Reserved1=" + objRequest.Reserved1 +
                                            "&Reserved2=" + objRequest.Reserved2 +
                                            "&ThreadID=</TransRequest>" +
                                            "&AdditionalInfo=";

                        // In this mode JParam holds only the payment fields, and the ticket, UPC,
                        // fleet, level 3 and shipping fragments are passed separately as card
                        // details for BuildBELTETRARequest with mode "02".
                        if (canEncrypt == "1" || canEncrypt == "01")
                        {
                            strTransReqMsg = strTransReqMsg + "&JParam={" + paymentDetailsData + "}";
                            // The ticket string is placed under key "7.5" as a quoted value, so
                            // its \x1c, \x1e and \x1d separators travel inside that single JSON
                            // string.
                            cardDetailsData = "{" + "\"7.5\":" + "\"" + ticketParamString + "\"" + "," + UPCParamString + "," + FleetDataParamString + "," + Level3ParamString + "," + strShippingFlag + "}";
                            strTransReqMsg = belteTraHelper.BuildBELTETRARequest(strTransReqMsg, "02", date_string, intClientNo, cardDetailsData);
                        }
                        else if (canEncrypt == "0" || canEncrypt == "00")
                        {
                            // In this mode everything, including UPC, fleet, level 3 and shipping
                            // data, goes inside JParam and no separate card details are passed;
                            // the ticket string travels only in the inline TicketProductData
                            // field, and only when the code is exactly "0".
                            strTransReqMsg = strTransReqMsg + "&JParam={" + paymentDetailsData + "," + UPCParamString + "," + FleetDataParamString + "," + Level3ParamString + "," + strShippingFlag + "}";
                            strTransReqMsg = belteTraHelper.BuildBELTETRARequest(strTransReqMsg, "00", date_string, intClientNo, null);
                        }
                        else if (canEncrypt == "5" || canEncrypt == "05" || canEncrypt == "8" || canEncrypt == "08")
                        {
                            // Codes 5 and 8, with or without a leading zero, share one layout
                            // identical to mode "02" but are wrapped with mode "05".
                            strTransReqMsg = strTransReqMsg + "&JParam={" + paymentDetailsData + "}";
                            cardDetailsData = "{" + "\"7.5\":" + "\"" + ticketParamString + "\"" + "," + UPCParamString + "," + FleetDataParamString + "," + Level3ParamString + "," + strShippingFlag + "}";
                            strTransReqMsg = belteTraHelper.BuildBELTETRARequest(strTransReqMsg, "05", date_string, intClientNo, cardDetailsData);
                        }

                    }
                    // If canEncrypt matches none of the handled codes, the message is returned
                    // without any JParam part and without BuildBELTETRARequest wrapping.
                    return strTransReqMsg;
                }
            }
            catch (Exception error)
            {
                // Any unhandled exception marks the request invalid for the caller even if
                // validation passed, and the message built so far is discarded in favour of
                // whatever strTransReqMsg last held.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildTransRequest: " + error.Message);
                objValidationResult.IsValidRequest = false;
            }
            // Reached for invalid requests and after the outer catch; in both cases the value is
            // the empty string set at the start unless an exception interrupted a later
            // assignment.
            return strTransReqMsg;
        }
    }
}
