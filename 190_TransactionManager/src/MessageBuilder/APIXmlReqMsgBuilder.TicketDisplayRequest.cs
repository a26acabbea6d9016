/*
 * Builds the ticket-display request string for a BELTETRA device from an APIShowDetails request.
 * It clones a validation rule set, adjusts it to the request's spec version, validates, then
 * flattens the ticket's products into a separator-delimited block and gathers display and session
 * fields into a JSON parameter string. GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED picks the product
 * record shape and the final layout. The older layout is returned as is; the newer one is framed
 * by belteTraHelper.BuildBELTETRARequest. The validation outcome goes back through the ref
 * parameter.
 */
using System;
using System.Collections.Generic;
using log4net;
using ServiceManager.UtilityManager;
using TransactionManager.MessageBuilder;
using System.Web;
namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        #region Builder Constructs

        /// <summary>
        /// Function  
        /// Purpose: Function to build the BELTETRATicketDisplayRequest
        /// </summary>
        /// <param name="objRequest"></param>
        /// <param name="objValidationResult"></param>
        /// <returns>string</returns>
        public String BuildBELTETRATicketDisplayRequest(APIShowDetails.BELTETRATicketDisplayRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Stays empty when validation fails, so the caller gets an empty string alongside
            // IsValidRequest false.
            String strRespMsg = string.Empty;
            // Stamp is passed to BuildBELTETRARequest for framing; "hh" is the 12-hour clock with no
            // AM/PM marker, so 01:00 and 13:00 give the same digits.
            string currentDateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {

                // Cloned so that the spec-version adjustment below does not alter the shared
                // BELTETRATicketDisplayRequest rule set.
                object ruleSet = RULE_SET.Clone(RULE_SET.BELTETRATicketDisplayRequest);

                // Must run before validation, because GET_VALIDATION_RESULT below checks the
                // request against this adjusted set.
                ruleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, ruleSet);

                //Validate Request
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, ruleSet,true);
                // A message is assembled only for a valid request; otherwise the method returns
                // the empty string.
                if (objValidationResult.IsValidRequest == true)
                {

                    //Calc length if Products

                    String strProductLength = null;
                    // These three stay empty when the ticket data is absent, so TicketProductData
                    // then carries only its char 28 separators ahead of the product block.
                    String strTktCnt = String.Empty;
                    String strTktNo = String.Empty;
                    String strProdCount = String.Empty;
                    // Each level down to Ticket is null-checked; Products and Products.Product are
                    // not.
                    if (objRequest.TicketProductData != null)
                    {
                        if (objRequest.TicketProductData.Tickets != null)
                        {
                            if (objRequest.TicketProductData.Tickets.Ticket != null)
                            {
                                // Runs ProductCount times, with the count parsed from a string. A
                                // non-numeric count throws, and Product must hold at least
                                // ProductCount entries or indexing throws. Either failure lands in
                                // the catch below, which marks the request invalid.
                                for (int i = 0; i <= Convert.ToInt32(objRequest.TicketProductData.Tickets.Ticket.ProductCount) - 1; i++)
                                {
                                    string prodName = string.Empty;
                                    // With an empty product list no record is added for any index,
                                    // which leaves the blank placeholder below to fill the block.
                                    if (objRequest.TicketProductData.Tickets.Ticket.Products.Product.Count > 0)
                                    { //STRY0019308
                                        // Null or empty names become empty fields rather than
                                        // being skipped, which keeps the field positions intact.
                                        if (String.IsNullOrEmpty(objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName))
                                        {
                                            prodName = "";
                                        }
                                        else {   //BUG513705
                                            // Turns an escaped ampersand back into a plain one
                                            // before it is framed, e.g. "Salt &amp; Pepper"
                                            // becomes "Salt & Pepper".
                                            prodName = objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductName.Replace("&amp;", "&");
                                        }
                                        // Each record starts with char 30 and joins its fields
                                        // with "~". After the last record, char 29 closes the
                                        // block.
                                        if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                                        { 
                                        // Older apps get five fields: ID, name, quantity, price
                                        // and a literal 0. For example, two products give char30
                                        // "1~Tea~2~3.00~0" char30 "2~Cake~1~4.50~0" char29.
                                        strProductLength = strProductLength + ((char)30) + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductID + "~" + prodName + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Quantity + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Price + "~" +  "0";
                                        }
                                        else
                                        {
                                        // Newer apps get ten fields per record, adding
                                        // descriptions, department, tax and the product type flag.
                                        strProductLength = strProductLength + ((char)30) + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductID + "~" + prodName + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductShortDescription + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductStatementDescriptor + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].DepartmentID + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].DepartmentName + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Quantity + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Price + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].Tax + "~" + objRequest.TicketProductData.Tickets.Ticket.Products.Product[i].ProductTypeFlag;
                                        }
                                        //Adding Group Separator after the last column name.
                                        if (i == Convert.ToInt32(objRequest.TicketProductData.Tickets.Ticket.ProductCount) - 1)
                                            strProductLength = strProductLength + "" + ((char)29);
                                    }

                                }
                                // Read only when Ticket is present. These values head the
                                // TicketProductData field, separated by char 28.
                                strTktCnt = objRequest.TicketProductData.TicketCount;
                                strTktNo = objRequest.TicketProductData.Tickets.Ticket.TicketNumber;
                                strProdCount = objRequest.TicketProductData.Tickets.Ticket.ProductCount;
                            }
                        }
                    }

                    // STRY0019308 : Builind Blank Products if cart not added. 
                    if (string.IsNullOrEmpty(strProductLength))
                    {
                        // With no products, a single record of empty fields (char 30, eight
                        // tildes, char 29) keeps the block's framing in place.
                        strProductLength = ((char)30) + "~" + "~" + "~" + "~" + "~" + "~" + "~" + "~" + "" + "" + "" + ((char)29);
                    }

                    // The converted indicator is written back onto the request. The newer layout
                    // sends that value, while the older layout always sends an empty
                    // LangIndicator.
                    string languageindicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = languageindicator;
                    string jsonData = string.Empty;

                    // Maps numeric tags to request fields for BuildJSONParamString. Dictionary.Add
                    // throws on a repeated key, so every tag added here must be unique.
                    Dictionary<string, string> kvp = new Dictionary<string, string>();

                    kvp.Add("302.47", objRequest.HeaderText);
                    kvp.Add("302.48", objRequest.ButtonText1);
                    kvp.Add("302.49", objRequest.ButtonText2);
                    kvp.Add("302.50", objRequest.ButtonText3);
                    kvp.Add("302.51", objRequest.FooterText);
                    kvp.Add("302.63", objRequest.ADSDKSpecVer);
                    
                    kvp.Add("302.64", objRequest.TransSubTotalAmount);
                   
                    kvp.Add("4.1", objRequest.TransactionType);
                    kvp.Add("300.58", objRequest.CashBackFlag);
                    kvp.Add("12.63", objRequest.SessionId);
                    kvp.Add("303.34", objRequest.EnableSplitScreen);
                    kvp.Add("303.30", objRequest.SplitMessage);
                    kvp.Add("303.31", objRequest.TextBoxEntryType);
                    kvp.Add("303.32", objRequest.Format);
                    kvp.Add("301.34", objRequest.LookUpFlag);

                    kvp.Add("303.62", objRequest.HeaderText1);
                    kvp.Add("301.63", objRequest.SplitMessage1);


                    // The result is placed inside the JParam braces of the newer layout only; the
                    // older layout does not use it.
                    jsonData = BuildJSONParamString(kvp);
                    kvp = null;

                    // The same global flag that chose the record shape also chooses the message
                    // layout, so records and layout always match.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        // Older layout is returned unframed, without BuildBELTETRARequest, and puts an
                        // extra char 29 after the block that already ends in one.
                        strRespMsg = ("<BELTETRATicketDisplayRequest>" + "&TicketProductData=" + strTktCnt + ((char)28) + strTktNo + ((char)28) + strProdCount +
                            strProductLength + ((char)29) + "&TransTotalAmount=" + objRequest.TransTotalAmount + "&TaxAmount=" + objRequest.TaxAmount + "&LangIndicator=" + "" + "&ClerkID=" + objRequest.ClerkID + "</BELTETRATicketDisplayRequest>");

                    }
                    else
                    {
                         // The value returned for this CCTID selects the code passed to
                         // BuildBELTETRARequest below.
                         string appVer = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                          // Fields are joined as "&Name=value" pairs. ThreadID is sent empty, and
                          // AdditionalInfo and JParam are appended after the closing tag.
                          strRespMsg = "<BELTETRATicketDisplayRequest>" +
                             "&POSID=" + objRequest.POSID +
                            "&APPID=" + objRequest.APPID +
                            "&CCTID=" + objRequest.CCTID +
                            "&DisplayFlag=" + objRequest.DisplayFlag +
                            "&AllowCardReader=" + objRequest.AllowCardReader +
                            "&TicketProductData=" + strTktCnt + ((char)28) + strTktNo + ((char)28) + strProdCount +
                            strProductLength +
                            "&TransTotalDiscountAmt=" + objRequest.TransTotalDiscountAmt +
                            "&TransTotalQuantity=" + objRequest.TransTotalQuantity +
                            "&TransTotalAmount=" + objRequest.TransTotalAmount +
                            "&TaxAmount=" + objRequest.TaxAmount +
                            "&LangIndicator=" + objRequest.LanguageIndicator +
                            "&ClerkID=" + objRequest.ClerkID + "&ThreadID=" + "</BELTETRATicketDisplayRequest>" +
                            "&AdditionalInfo=" +
                            "&JParam={" + jsonData + "}";

                         // Versions 5 and 8, with or without a leading zero, get code "07". Any
                         // other value, including null, gets "00"; for example, "05" gives "07"
                         // and "6" gives "00".
                         if (appVer == "5" || appVer == "05" || appVer == "8" || appVer == "08")
                         {
                             strRespMsg = belteTraHelper.BuildBELTETRARequest(strRespMsg, "07", currentDateTime, intClientNo);
                         }
                         else 
                         {
                             strRespMsg = belteTraHelper.BuildBELTETRARequest(strRespMsg, "00", currentDateTime, intClientNo);
                         }

                    }
                }
            }
            catch (Exception e)
            {
                // Parse, index and framing errors are logged at Info level and reported to the
                // caller only through IsValidRequest. strRespMsg keeps whatever was assigned
                // before the throw.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildBELTETRATicketDisplayRequest : " + e.Message);
                objValidationResult.IsValidRequest = false;
            }
            // Either the empty string, the unframed older message, or the newer message as framed
            // by BuildBELTETRARequest.
            return strRespMsg;
        }
        #endregion
    }
}
