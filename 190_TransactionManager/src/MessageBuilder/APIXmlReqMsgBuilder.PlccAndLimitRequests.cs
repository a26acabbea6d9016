/*
 * Turns validated request objects into the flat request strings sent onward through
 * belteTraHelper. The Build methods, other than GetLimitdetails and ResetGrid, first clone a
 * stored rule set, narrow it to the request's ADSDKSpecVer and validate against it. On success
 * they write a string of the form
 * "<Tag>&Name=value...&ThreadID=</Tag>&AdditionalInfo=&JParam={...}", with the JParam body
 * produced by BuildJSONParamString from a dictionary of numbered keys. Most then wrap that string
 * with BuildBELTETRARequest, using a code chosen from CanEncryptRequest(CCTID). SetLimit requests
 * also route each card's tender details through GetLimitdetails, which fills and renders a six-row
 * DataTable held in an instance field.
 */
using log4net;
using Newtonsoft.Json;
using ServiceManager.UtilityManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;

namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        /// <summary>
        /// Scratch table for tender types 50, 51 and 52 in SetLimit requests. BuildSetLimitRequest
        /// replaces it at the start of each call, and GetLimitdetails both fills and blanks it, so
        /// its contents only mean something during one SetLimit build.
        /// </summary>
        public DataTable dataTbl;
        /// <summary>
        /// Receives each row as BuildSetLimitRequest adds the table's six rows, so after that step
        /// it refers to the sixth row.
        /// </summary>
        public DataRow dr;
        /// <summary>
        /// Out target for the card type lookup in GetLimitdetails; TryGetValue overwrites it on
        /// every call, and it is 0 when no mapping is found.
        /// </summary>
        private int getValue = 0;

        #region Private Methods

        /// <summary>
        /// Returns an empty string when validation fails, or when Country has four or more '~'
        /// parts, with the reason left in objValidationResult. Otherwise it returns the request,
        /// wrapped only when the encryption version is one of the recognised values listed below.
        /// </summary>
        private string BuildPLCCApplicationRequest(APIPLCCDetails.PLCCApplicationRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            // Two-digit month, two-digit day, four-digit year, then hour on the 12-hour clock,
            // minutes and seconds: always 14 digits. It is passed to BuildBELTETRARequest as the
            // invoice number.
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                // Works on a clone so that GetRuleSetForSpecVersion can change the rules for this
                // spec version without touching the shared RULE_SET copy.
                object objPLCCApplicationRequest = RULE_SET.Clone<APIPLCCDetails.PLCCApplicationRequest>(RULE_SET.PLCCApplicationRequest);
                objPLCCApplicationRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objPLCCApplicationRequest);

                // The result replaces the caller's object through the ref parameter, so later
                // flags and error texts set here reach the caller.
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objPLCCApplicationRequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    // The normalised indicator is written back onto the caller's request object
                    // before it is placed in JParam under key "3.4".
                    string sLanguageIdc = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = sLanguageIdc;
                    // Read before the string is built, because the returned code decides later
                    // which wrapper code, if any, is applied.
                    string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);

                    // Null is turned into an empty string so that the split below yields one empty
                    // part rather than failing.
                    if (string.IsNullOrEmpty(objRequest.Country))
                        objRequest.Country = string.Empty;

                    // Split on '~' and padded to exactly three parts. "US" gives "US~~", "A~B"
                    // gives "A~B~", "A~B~C" is kept as is, and an empty value gives "~~".
                    string[] lstCountry = Convert.ToString(objRequest.Country).Split('~');
                    string strFormattedCountry = string.Empty;
                    if (lstCountry.Length < 4)
                    {
                        if (lstCountry.Length == 1)
                        {
                            strFormattedCountry = lstCountry[0] + "~~";
                        }
                        else if (lstCountry.Length == 2)
                        {
                            strFormattedCountry = lstCountry[0] + "~" + lstCountry[1] + "~";
                        }
                        else if (lstCountry.Length == 3)
                        {
                            strFormattedCountry = lstCountry[0] + "~" + lstCountry[1] + "~" + lstCountry[2];
                        }
                    }
                    else
                    {
                        // Four or more parts cannot fit the three-part form, so the request is
                        // marked invalid and no string is returned.
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BuildPLCCApplicationRequest: Invalid Data Input for Country");

                        objValidationResult.IsValidRequest = false;
                        objValidationResult.ErrorsInRequest = "Invalid Data Input for Country";
                        return string.Empty;
                    }

                    string strParameters = string.Empty;
                    // Each key is a distinct literal, so Add cannot fail on a duplicate key. Null
                    // property values are allowed as dictionary values and are passed to
                    // BuildJSONParamString as they are.
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    dictJParamDataL2.Add("12.87", objRequest.OptIndicator);
                    dictJParamDataL2.Add("4.36", objRequest.SubTransType);
                    dictJParamDataL2.Add("12.121", objRequest.PreScreenId);
                    dictJParamDataL2.Add("12.123", objRequest.PresentationInd);
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    dictJParamDataL2.Add("300.61", objRequest.ProcessingMode);
                    dictJParamDataL2.Add("12.63", objRequest.SessionId);
                    dictJParamDataL2.Add("4.151", objRequest.IDData);
                    dictJParamDataL2.Add("300.66", objRequest.ShowResponse);
                    dictJParamDataL2.Add("3.4", objRequest.LanguageIndicator);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;

                    // Fields are joined as "&Name=value" with no escaping, and a null property
                    // adds empty text. The closing tag sits straight after an empty ThreadID, and
                    // AdditionalInfo and JParam follow it outside the tag. Country uses the padded
                    // value, not the raw input.
                    strRequest = "<PLCCApplicationRequest>" +
                    "&POSID=" + objRequest.POSID +
                    "&APPID=" + objRequest.APPID +
                    "&CCTID=" + objRequest.CCTID +
                    "&Header=" + objRequest.Header +
                        "&POSIP=" + objRequest.POSIP +
                        "&POSClientName=" + objRequest.POSClientName +
                        "&POSVersion=" + objRequest.POSVersion +
                    "&TransactionDate=" + objRequest.TransactionDate +
                    "&TransactionTime=" + objRequest.TransactionTime +
                    "&IsStudent=" + objRequest.IsStudent +
                    "&SSN=" + objRequest.SSN +
                    "&ApplicantTitle=" + objRequest.ApplicantTitle +
                    "&ApplicantFirstName=" + objRequest.ApplicantFirstName +
                    "&ApplicantMiddleName=" + objRequest.ApplicantMiddleName +
                    "&ApplicantLastName=" + objRequest.ApplicantLastName +
                    "&DriversLicenseStateCode=" + objRequest.DriversLicenseStateCode +
                    "&DriversLicenseNumber=" + objRequest.DriversLicenseNumber +
                    "&DLIntellicheckFlag=" + objRequest.DLIntellicheckFlag +
                    "&DateOfBirth=" + objRequest.DateOfBirth +
                    "&AppNumber=" + objRequest.AppNumber +
                    "&ApplicantCurrentAddress1=" + objRequest.ApplicantCurrentAddress1 +
                    "&ApplicantCurrentAddress2=" + objRequest.ApplicantCurrentAddress2 +
                    "&ApplicantCurrentCity=" + objRequest.ApplicantCurrentCity +
                    "&ApplicantState=" + objRequest.ApplicantState +
                    "&ApplicantProvince=" + objRequest.ApplicantProvince +
                    "&ApplicantZip=" + objRequest.ApplicantZip +
                    "&ApplicantMobileNumber=" + objRequest.ApplicantMobileNumber +
                    "&ApplicantOtherNumber=" + objRequest.ApplicantOtherNumber +
                    "&PartnerNumber=" + objRequest.PartnerNumber +
                    "&ApplicantsEmailAddress=" + objRequest.ApplicantEmailAddress +
                    "&ApplicantEmailUpdateCode=" + objRequest.ApplicantEmailUpdateCode +
                    "&ApplicantHousingIndicator=" + objRequest.ApplicantHousingIndicator +
                    "&ApartmentNumber=" + objRequest.ApartmentNumber +
                    "&ApplicantType=" + objRequest.ApplicantType +
                    "&CountryIDType=" + objRequest.CountryIDType +
                    "&Country=" + strFormattedCountry +
                    "&ProgramCode=" + objRequest.ProgramCode +
                    "&UpgradeIndicator=" + objRequest.UpgradeIndicator +
                    "&UpgradeKey=" + objRequest.UpgradeKey +
                    "&CertNumber=" + objRequest.CertNumber +
                    "&SecondaryId=" + objRequest.SecondaryId +
                    "&SecondaryIdExpirationDate=" + objRequest.SecondaryIdExpirationDate +
                    "&SkipSecondaryId=" + objRequest.SkipSecondaryId +
                    "&SecondaryCardValidation=" + objRequest.SecondaryCardValidation +
                    "&SecondaryByPassReasonCode=" + objRequest.SecondaryByPassReasonCode +
                    "&CardToken=" + objRequest.CardToken +
                    "&ClerkID=" + objRequest.ClerkID +
                    "&ThreadID=</PLCCApplicationRequest>" +
                    "&AdditionalInfo=" +
                    "&JParam=" + "{" + strParameters + "}";

                    // Encryption version "1" or "01" is wrapped with code "02", "0" or "00" with
                    // "00", and "5", "05", "8" or "08" with "05". Any other version leaves the
                    // plain request string unwrapped.
                    if (strBELTETRAVersion == "1" || strBELTETRAVersion == "01")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "02", strInvoiceNum, intClientNo);
                    }
                    else if (strBELTETRAVersion == "0" || strBELTETRAVersion == "00")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                    }
                    else if (strBELTETRAVersion == "5" || strBELTETRAVersion == "05" || strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "05", strInvoiceNum, intClientNo);
                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception marks the request invalid but still returns whatever strRequest
                // held, which may already be a built but unwrapped string.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildPLCCApplicationRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            // Empty when validation failed; otherwise the built request, wrapped or not according
            // to the version check.
            return strRequest;
        }

        /// <summary>
        /// Unlike the other builders, only the card-detail section depends on validation. The
        /// JParam tail and the wrapper below are always added, so this returns a wrapped string
        /// even for an invalid request. Callers must read objValidationResult to tell success from
        /// failure.
        /// </summary>
        private string BuildSetLimitRequest(APIUtilityDetails.SetLimitRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");
            string strRequest = string.Empty;
            string strJParam = string.Empty;

            try
            {
                // Same clone, narrow-by-version and validate sequence as the other builders; the
                // result reaches the caller through the ref parameter.
                object objSetLimitRequest = RULE_SET.Clone<APIUtilityDetails.SetLimitRequest>(RULE_SET.SetLimitRequest);
                objSetLimitRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objSetLimitRequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objSetLimitRequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    // Ends with "&" so that the card segments from GetLimitdetails follow directly
                    // as the next parameter text.
                    strRequest += "<SetLimitRequest>" +
                   "&POSID=" + objRequest.POSID +
                   "&APPID=" + objRequest.APPID +
                   "&CCTID=" + objRequest.CCTID + "&";

                    //For EBT
                    int storeValue = 53;
                    // Maps incoming card type numbers to the numbers written in the request. Types
                    // 1 to 9 map to themselves, and 53 to 62 map to 10 to 19 (53 gives 10, 62
                    // gives 19). Types 10 to 19 are not keys, so GetLimitdetails finds no mapping
                    // for them.
                    Dictionary<int, int> EBTCardType = new Dictionary<int, int>();
                    for (int i = 1; i <= 19; i++)
                    {
                        if (i >= 10)
                        {
                            EBTCardType.Add(storeValue++, i);
                        }
                        else EBTCardType.Add(i, i);
                    }

                    //For SimpleCashBackAmount
                    try
                    {
                        // This table collects parameters for tender types 50, 51 and 52, one
                        // column each. It has six rows, addressed by ParameterID 1 to 6. The same
                        // table instance is shared by every SetLimitDetails item in this request;
                        // GetLimitdetails blanks its cells for each item so no values carry over.
                        dataTbl = new System.Data.DataTable();
                        // Column 0 only holds the row label. ResetGrid and the rendering loop in
                        // GetLimitdetails both start at column 1, so this column is never blanked
                        // or output.
                        dataTbl.Columns.Add("Sr.NO");
                        dataTbl.Columns.Add("50");
                        dataTbl.Columns.Add("51");
                        dataTbl.Columns.Add("52");
                        // Passing one value fills only the label column; the three tender cells
                        // start as DBNull, which renders as empty text.
                        dr = dataTbl.Rows.Add("1");
                        dr = dataTbl.Rows.Add("2");
                        dr = dataTbl.Rows.Add("3");
                        dr = dataTbl.Rows.Add("4");
                        dr = dataTbl.Rows.Add("5");
                        dr = dataTbl.Rows.Add("6");
                    }
                    catch (Exception)
                    {

                    }

                    // With no details object, a null list or an empty list, no card segments are
                    // added and the request goes straight to the trailer.
                    if (objRequest.SetLimitDetailsInfo != null && objRequest.SetLimitDetailsInfo.SetLimitDetails != null)
                    {
                        if ((objRequest.SetLimitDetailsInfo.SetLimitDetails.Count) > 0)
                        {
                            foreach (APIUtilityDetails.SetLimitDetails setLimitDetailsItem in objRequest.SetLimitDetailsInfo.SetLimitDetails)
                            {
                                // Each call returns a segment ending in "\",", so items are joined
                                // by commas. The last item's comma is removed by the TrimEnd
                                // below.
                                strRequest += GetLimitdetails(setLimitDetailsItem, EBTCardType, dataTbl);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line uses the global client number, not the intClientNo argument.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildSetLimitRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            // Built outside the try block, so a null objRequest or SessionId problem here is not
            // caught by the handler above.
            Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
            dictJParamDataL2.Add("12.63", objRequest.SessionId);
            strJParam = BuildJSONParamString(dictJParamDataL2);
            dictJParamDataL2 = null;

            // Removes every trailing comma, which here is the comma closing the last card segment,
            // e.g. "...{RS}\"," becomes "...{RS}\"".
            strRequest = strRequest.TrimEnd(',');
            strRequest += "&ThreadID=</SetLimitRequest>" +
                     "&AdditionalInfo=" +
                     "&JParam=" + "{" + strJParam + "}";

            // Version "8" or "08" is wrapped with code "07"; every other version, including an
            // empty one, with "00". Unlike PLCC, this request is never returned unwrapped.
            string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
            if (strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
            {
                strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strInvoiceNum, intClientNo);
            }
            else
            {
                strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
            }

            return strRequest;
        }

        /// <summary>
        /// Formats one card type's limits as "\"&lt;mapped type&gt;\":\"&lt;enable&gt;{RS}...\",".
        /// Segments are separated by {RS}. Tender types 50, 51 and 52 are stored in the shared
        /// table. Any other tender type has its value appended directly and blanks the table.
        /// </summary>
        public string GetLimitdetails(APIUtilityDetails.SetLimitDetails obj, Dictionary<int, int> Dict, DataTable dt)
        {
            // Built as: optional "\"<mapped type>\":\"<enable>{RS}" prefix, then the values of
            // other tender types each followed by {RS}, then six rendered table rows each followed
            // by {RS}, and finally "\",".
            string strMessage = string.Empty;
            try
            {
                // Clears any values left from the previous card, since the same table is passed
                // for every card of the request.
                if (dt != null)
                    ResetGrid(dt);

                // Copied into instance fields rather than locals, so their values remain on the
                // instance after the call.
                getCardType = obj.CardType;
                getCardTypeEnable = obj.CardTypeEnable;

                // Convert.ToInt32 throws on non-numeric text, which jumps to the outer catch and
                // returns only "\",". A null card type converts to 0, which is not a key, so no
                // prefix is written.
                bool cardTypeFound = Dict.TryGetValue(Convert.ToInt32(getCardType), out getValue);

                if (cardTypeFound == true)
                {
                    // For CardType "53" and CardTypeEnable "Y" this writes "\"10\":\"Y{RS}". When
                    // no mapping exists the prefix is skipped, but the tender text and closing
                    // "\"," are still added.
                    strMessage = strMessage + "\"" + getValue + "\":\"" + getCardTypeEnable + "{RS}";
                }

                // A null TenderDetails or TenderDetail list throws here and is caught by the outer
                // catch, so the result is only the prefix, if any, plus "\",".
                if (obj.TenderDetails.TenderDetail.Count > 0)
                {

                    foreach (APIUtilityDetails.TenderDetail tenderdetail in obj.TenderDetails.TenderDetail)
                    {
                        // Upper-cased and trimmed so that " 50 " matches the column name "50". The
                        // value stays in an instance field across items.
                        Tender_Type = tenderdetail.TenderType.ToUpper().Trim();
                        // A tender detail with no items adds nothing, and the table keeps whatever
                        // earlier details stored.
                        if (tenderdetail.TenderItem.Count > 0)
                        { 
                            foreach (APIUtilityDetails.TenderItem tenderItem in tenderdetail.TenderItem)
                            {
                                try
                                {
                                    // Values for these three types go into the table instead of
                                    // straight into the message, so they appear in the rendered
                                    // rows further down.
                                    if (Tender_Type == "50" || Tender_Type == "51" || Tender_Type == "52")
                                    {
                                        if (dt != null)
                                        {
                                            // ParameterID "1" to "6" selects rows 0 to 5, and the
                                            // tender type selects the column. An ID of "0", "7" or
                                            // non-numeric text throws and is caught below, so only
                                            // that item is dropped.
                                            dt.Rows[Convert.ToInt32(tenderItem.ParameterID.Trim()) - 1][Tender_Type] = tenderItem.ParameterValue;
                                        }

                                    }
                                    else
                                    {
                                        // Blanks every cell of the table, so tender 50, 51 or 52
                                        // values read earlier for this card are lost.
                                        strMessage = strMessage + tenderItem.ParameterValue + "{RS}";
                                        if (dt != null)
                                            ResetGrid(dt);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Catching per item lets the remaining tender items still be
                                    // processed after one bad ParameterID or value.
                                    log.Info("Exception :- " + ex.Message);
                                }
                            }


                        }
                    }

                    // Runs whenever the card has at least one tender detail, so six row segments
                    // are always added then, even when the table is entirely blank.
                    if (dt != null)
                    {
                        StringBuilder strData = new StringBuilder();
                        // With an all-blank table the rendered text is
                        // "{RS}{RS}~~{RS}~~{RS}~~{RS}~~{RS}": the first two rows are empty and the
                        // rest are separators only.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Sized to all four columns, but index 0 is never filled and stays
                            // null; string.Join treats null as empty, so the label never appears.
                            string[] Row = new string[dt.Columns.Count];
                            for (int j = 1; j < dt.Rows[i].ItemArray.Length; j++)
                            {
                                Row[j] = dt.Rows[i].ItemArray[j].ToString();

                            }
                            // Rows 1 and 2 concatenate the three tender columns with no separator.
                            // Rows 3 to 6 separate them with "~". For values A, B and C, the first
                            // rows give "SOLMEREN" and the later rows give "A~B~C".
                            if (i >= 2)
                            {
                                strData.Append(string.Concat(Row[1] + "~" + Row[2] + "~" + Row[3]));
                            }
                            else
                                strData.Append(string.Join("", Row));

                            // Each of the six rows ends with {RS}, including the last one, before
                            // the closing quote is added.
                            strData.Append("{RS}");
                        }

                        strMessage = strMessage + strData;
                    }

                }


            }
            catch
            {
                // Swallows any failure in this method and logs no detail. The text built so far is
                // still returned with the "\"," ending.
                log.Info("Exception : ");
            }
            // Every return path ends with "\",", which BuildSetLimitRequest relies on when it
            // joins segments and trims the final comma.
            return strMessage + "\",";
        }

        /// <summary>
        /// Sets every tender cell to DBNull, which renders as empty text, while keeping the row
        /// labels and the six-row shape that ParameterID indexing depends on.
        /// </summary>
        private static void ResetGrid(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                // Starts at 1 so that the label column is kept.
                for (int j = 1; j < dt.Columns.Count; j++)
                    row[j] = DBNull.Value;
            }
        }

        /// <summary>
        /// Returns an empty string when validation fails; otherwise the request is always wrapped.
        /// </summary>
        private string BuildFloorLimitOverridRequest(APIUtilityDetails.FloorLimitOverrideRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                object objFloorLimitOverrideRequest = RULE_SET.Clone<APIUtilityDetails.FloorLimitOverrideRequest>(RULE_SET.FloorLimitOverrideRequest);
                objFloorLimitOverrideRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objFloorLimitOverrideRequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objFloorLimitOverrideRequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    string strParameters = string.Empty;
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    // Five JParam entries: ticket number, override flag, action code, spec version
                    // and session id, each under its numbered key.
                    dictJParamDataL2.Add("4.30", objRequest.GaldeNoTicketNum);
                    dictJParamDataL2.Add("300.63", objRequest.OverrideFlag);
                    dictJParamDataL2.Add("300.64", objRequest.ActionCode);
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    dictJParamDataL2.Add("12.63", objRequest.SessionId);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;

                    // The three offline limits are passed through exactly as they arrive in the
                    // request; nothing here parses or checks them.
                    strRequest = "<FloorLimitOverrideRequest>" +
                        "&POSID=" + objRequest.POSID +
                        "&APPID=" + objRequest.APPID +
                        "&CCTID=" + objRequest.CCTID +
                        "&OfflineTransAmountLimit=" + objRequest.OfflineTransAmountLimit +
                        "&OfflineTransCountLimit=" + objRequest.OfflineTransCountLimit +
                        "&OfflinePLCCTransAmountLimit=" + objRequest.OfflinePLCCTransAmountLimit +
                        "&ClerkID=" + objRequest.ClerkID +
                        "&ThreadID=</FloorLimitOverrideRequest>" +
                        "&AdditionalInfo=" +
                        "&JParam=" + "{" + strParameters + "}";

                    // Version "8" or "08" gets wrapper code "07"; any other value gets "00".
                    string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strInvoiceNum, intClientNo);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildFloorLimitOverridRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// For an invalid request this returns an empty string. When the old-application flag is
        /// set it returns a short unwrapped form; otherwise it returns the full request wrapped.
        /// </summary>
        private string BuildRestartBELTETRARequest(APIUtilityDetails.RestartBELTETRARequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");
            string strRequest = string.Empty;

            try
            {
                object objRestartBELTETRARequest = RULE_SET.Clone<APIUtilityDetails.RestartBELTETRARequest>(RULE_SET.RestartBELTETRARequest);
                objRestartBELTETRARequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRestartBELTETRARequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRestartBELTETRARequest, true);


                if (objValidationResult.IsValidRequest)
                {
                    string strParameters = string.Empty;
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;
                    // Global flag, so one setting affects every Restart, Calibrate and GetStatus
                    // request built while it holds.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        strRequest = "<RestartBELTETRARequest>" +
                          "&ClerkID=" + objRequest.ClerkID +
                          "</RestartBELTETRARequest>";
                    }
                    else
                    {
                        // The full form adds the Key value and the standard ThreadID,
                        // AdditionalInfo and JParam trailer; the short form above has none of
                        // these.
                        strRequest = "<RestartBELTETRARequest>" +
                      "&POSID=" + objRequest.POSID +
                      "&APPID=" + objRequest.APPID +
                      "&CCTID=" + objRequest.CCTID +
                      "&Key=" + objRequest.Key +
                      "&ClerkID=" + objRequest.ClerkID +
                      "&ThreadID=</RestartBELTETRARequest>" +
                      "&AdditionalInfo=" +
                      "&JParam=" + "{" + strParameters + "}";


                        // CanEncryptRequest is only consulted on this branch, so the short form
                        // never goes through BuildBELTETRARequest.
                        string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                        if (strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strInvoiceNum, intClientNo);
                        }
                        else
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                        }



                    }

                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildRestartBELTETRARequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Follows the same split as the restart request: a short unwrapped form when the
        /// old-application flag is set, otherwise a full wrapped form. An empty string is returned
        /// when validation fails.
        /// </summary>
        private string BuildCalibrateBELTETRARequest(APIUtilityDetails.CalibrateBELTETRARequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                object objCalibrateBELTETRARequest = RULE_SET.Clone<APIUtilityDetails.CalibrateBELTETRARequest>(RULE_SET.CalibrateBELTETRARequest);
                objCalibrateBELTETRARequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objCalibrateBELTETRARequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objCalibrateBELTETRARequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    string strParameters = string.Empty;
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    dictJParamDataL2.Add("12.63", objRequest.SessionId);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;

                    // The short form uses the tag "CalibrationRequest", not
                    // "CalibrateBELTETRARequest", and has only ClerkID.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        strRequest = "<CalibrationRequest>" +
                                    "&ClerkID=" + objRequest.ClerkID +
                                    "</CalibrationRequest>";
                    }
                    else
                    {
                        strRequest = "<CalibrateBELTETRARequest>" +
                       "&POSID=" + objRequest.POSID +
                       "&APPID=" + objRequest.APPID +
                       "&CCTID=" + objRequest.CCTID +
                       "&ClerkID=" + objRequest.ClerkID +
                       "&ThreadID=</CalibrateBELTETRARequest>" +
                       "&AdditionalInfo=" +
                       "&JParam=" + "{" + strParameters + "}";



                        // Version "8" or "08" uses wrapper code "07"; all others use "00".
                        string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                        if (strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strInvoiceNum, intClientNo);
                        }
                        else
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildCalibrateBELTETRARequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Screen text, buttons and background image go in JParam, while Header and TimeOut stay as
        /// plain fields. Wrapping uses "07" for versions 5 and 8 and "00" otherwise.
        /// </summary>
        private string BuildEmailOptionRequest(APIShowDetails.EmailOptionRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                object objEmailOptionRequest = RULE_SET.Clone<APIShowDetails.EmailOptionRequest>(RULE_SET.EmailOptionRequest);
                objEmailOptionRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objEmailOptionRequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objEmailOptionRequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    // Changes the caller's request object in place; the normalised indicator is
                    // then placed in JParam under "3.4".
                    string sLanguageIdc = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = sLanguageIdc;

                    string strParameters = string.Empty;
                    string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    dictJParamDataL2.Add("302.89", objRequest.MessagePosition);
                    dictJParamDataL2.Add("302.87", objRequest.MessageLine1);
                    dictJParamDataL2.Add("302.88", objRequest.MessageLine2);
                    dictJParamDataL2.Add("302.48", objRequest.ButtonText1);
                    dictJParamDataL2.Add("302.49", objRequest.ButtonText2);
                    dictJParamDataL2.Add("302.50", objRequest.ButtonText3);
                    dictJParamDataL2.Add("302.86", objRequest.ButtonText4);
                    dictJParamDataL2.Add("12.63", objRequest.SessionId);
                    dictJParamDataL2.Add("303.25", objRequest.BackgroundImage);
                    dictJParamDataL2.Add("301.27", objRequest.MessageLine3);
                    dictJParamDataL2.Add("3.4", objRequest.LanguageIndicator);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;

                    // An empty or null TimeOut is left out of the adjustment and is sent as empty
                    // text.
                    if (!string.IsNullOrEmpty(objRequest.TimeOut))
                    {
                        int inttimeout = 0;
                        if (int.TryParse(objRequest.TimeOut, out inttimeout))
                        {
                            // The numeric timeout is reduced by one and written back onto the
                            // request object: "30" becomes "29" and "0" becomes "-1". Non-numeric
                            // text is sent unchanged.
                            objRequest.TimeOut = Convert.ToString(inttimeout - 1);
                        }
                    }

                    strRequest = "<EmailOptionRequest>" +
                    "&POSID=" + objRequest.POSID +
                    "&APPID=" + objRequest.APPID +
                    "&CCTID=" + objRequest.CCTID +
                    "&Header=" + objRequest.Header +
                    "&TimeOut=" + objRequest.TimeOut +
                    "&ThreadID=</EmailOptionRequest>" +
                    "&AdditionalInfo=" +
                    "&JParam=" + "{" + strParameters + "}";

                    // Version "5", "05", "8" or "08" uses wrapper code "07"; every other value
                    // uses "00".
                    if (strBELTETRAVersion == "5" || strBELTETRAVersion == "05" || strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strInvoiceNum, intClientNo);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildEmailOptionRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Same version-to-wrapper mapping as the PLCC application request. An unrecognised version
        /// returns the unwrapped string, and an invalid request returns empty.
        /// </summary>
        private string BuildGetAccountLookupRequest(APIPLCCDetails.GetAccountLookupRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                object objGetAccountLookupRequest = RULE_SET.Clone<APIPLCCDetails.GetAccountLookupRequest>(RULE_SET.GetAccountLookupRequest);
                objGetAccountLookupRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objGetAccountLookupRequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objGetAccountLookupRequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    // Language indicator normalised and written back to the caller's object, as in
                    // the other builders that send "3.4".
                    string sLanguageIdc = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = sLanguageIdc;
                    string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    string strParameters = string.Empty;
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    dictJParamDataL2.Add("12.63", objRequest.SessionId);
                    dictJParamDataL2.Add("72.87", objRequest.SubCardType);
                    dictJParamDataL2.Add("4.151", objRequest.IDData);
                    dictJParamDataL2.Add("6.53", objRequest.DateOfBirth);
                    dictJParamDataL2.Add("4.36", objRequest.SubTransType);
                    dictJParamDataL2.Add("4.68", objRequest.OrigTransactionIdentifier);
                    dictJParamDataL2.Add("3.4", objRequest.LanguageIndicator);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;

                    // TimeOut is sent exactly as received; unlike the email option request, it is
                    // not reduced by one here.
                    strRequest = "<GetAccountLookupRequest>" +
                        "&POSID=" + objRequest.POSID +
                        "&APPID=" + objRequest.APPID +
                        "&CCTID=" + objRequest.CCTID +
                         "&Header=" + objRequest.Header +
                        "&MessageLine1=" + objRequest.MessageLine1 +
                        "&MessageLine2=" + objRequest.MessageLine2 +
                        "&LookUpFlag=" + objRequest.LookUpFlag +
                        "&LookUpType=" + objRequest.LookupType +
                        "&TokenValidateFlag=" + objRequest.TokenValidateFlag +
                        "&LookUpPhone=" + objRequest.LookupPhone +
                        "&LookupZIP=" + objRequest.LookupZIP +
                        "&LookupSSN=" + objRequest.LookupSSN +
                        "&LookupAccount=" + objRequest.LookupAccount +
                        "&ShowResponse=" + objRequest.ShowResponse +
                        "&TransactionDate=" + objRequest.TransactionDate +
                        "&TransactionTime=" + objRequest.TransactionTime +
                        "&ClerkID=" + objRequest.ClerkID +
                        "&TimeOut=" + objRequest.TimeOut +
                        "&ThreadID=</GetAccountLookupRequest>" +
                        "&AdditionalInfo=" +
                        "&JParam=" + "{" + strParameters + "}";

                    // Version "1"/"01" uses code "02", "0"/"00" uses "00", and "5", "05", "8" or
                    // "08" use "05"; anything else is returned unwrapped.
                    if (strBELTETRAVersion == "1" || strBELTETRAVersion == "01")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "02", strInvoiceNum, intClientNo);
                    }
                    else if (strBELTETRAVersion == "0" || strBELTETRAVersion == "00")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                    }
                    else if (strBELTETRAVersion == "5" || strBELTETRAVersion == "05" || strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "05", strInvoiceNum, intClientNo);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildGetAccountLookupRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }
        /// <summary>
        /// Returns empty when validation fails. Otherwise it returns a short unwrapped form when
        /// the old-application flag is set, or the full form with StatusType, wrapped.
        /// </summary>
        private string BuildGetStatusRequest(APIGetDetails.GetStatusRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss"); 

            try
            {
                object objGetStatusRequest = RULE_SET.Clone<APIGetDetails.GetStatusRequest>(RULE_SET.GetStatusRequest);
                objGetStatusRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objGetStatusRequest);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objGetStatusRequest, true);

                if (objValidationResult.IsValidRequest)
                {
                    string strParameters = string.Empty;
                    Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                    dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                    dictJParamDataL2.Add("12.63", objRequest.SessionId);
                    strParameters = BuildJSONParamString(dictJParamDataL2);
                    dictJParamDataL2 = null;

                    // The short form still carries the AdditionalInfo and an empty "{}" JParam
                    // after the closing tag, but no POSID, APPID, CCTID or ThreadID.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        strRequest = "<GetStatusRequest>" +
                       "&ClerkID=" + objRequest.ClerkID +
                       "</GetStatusRequest>" +
                       "&AdditionalInfo=" +
                       "&JParam=" + "{" + "}";
                    }
                    else
                    {
                        // Read only on this branch, as the short form is never wrapped.
                        string strBELTETRAVersion = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                        strRequest = "<GetStatusRequest>" +
                        "&POSID=" + objRequest.POSID +
                        "&APPID=" + objRequest.APPID +
                        "&CCTID=" + objRequest.CCTID +
                        "&StatusType=" + objRequest.StatusType +
                        "&ClerkID=" + objRequest.ClerkID +
                        "&ThreadID=</GetStatusRequest>" +

                        "&AdditionalInfo=" +
                         "&JParam=" + "{" + strParameters + "}";

                        // Version "8" or "08" uses wrapper code "07"; all others use "00".
                        if (strBELTETRAVersion == "8" || strBELTETRAVersion == "08")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strInvoiceNum, intClientNo);
                        }
                        else
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strInvoiceNum, intClientNo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildGetStatusRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Returns the built request, or an empty string when validation fails, the global spec
        /// version is too high or an exception occurs.
        /// </summary>
        private string BuildSetCashBackLimitRequest(APIUtilityDetails.SetCashBackLimitRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo, string strRequest)
        {
            string strCashBackRequest = string.Empty;
            string strInvoiceNum = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                object objSetCashBackLimitRequest = RULE_SET.Clone<APIUtilityDetails.SetCashBackLimitRequest>(RULE_SET.SetCashBackLimitRequest);
                objSetCashBackLimitRequest = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objSetCashBackLimitRequest);

                // Validation runs first, but the version check below overrides its result and
                // error text when the global version is too high.
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objSetCashBackLimitRequest, true);

                // Uses the global spec version, not the request's ADSDKSpecVer. "6.127" parses as
                // 6.127 and passes; "6.13" parses as 6.13, which is at least 6.128, and is
                // refused. Non-numeric text throws and is caught below.
                if (Convert.ToDouble(GlobalVar.AESDKSpecVersion) >= 6.128)
                {
                    objValidationResult.IsValidRequest = false;
                    objValidationResult.ErrorsInRequest = "SetCashBackLimitRequest REQUEST NOT SUPPORTED for version greater than 6.12.7";
                }
                else
                {
                    if (objValidationResult.IsValidRequest)
                    {
                        string strParameters = string.Empty;
                        Dictionary<string, string> dictJParamDataL2 = new Dictionary<string, string>();
                        dictJParamDataL2.Add("302.63", objRequest.ADSDKSpecVer);
                        dictJParamDataL2.Add("12.63", objRequest.SessionId);
                        strParameters = BuildJSONParamString(dictJParamDataL2);
                        dictJParamDataL2 = null;

                        // Eight "LABEL~amount" pairs in fixed order, each followed by the control
                        // character U+001C, including the last. TenderTypeCnt is copied from the
                        // request, not counted from these pairs.
                        strCashBackRequest = "<SetCashBackLimitRequest>" +
                        "&POSID=" + objRequest.POSID +
                        "&APPID=" + objRequest.APPID +
                        "&CCTID=" + objRequest.CCTID +
                        "&TenderTypeCnt=" + objRequest.TenderTypeCnt +
                        "&CBLimit=CREDIT~" + objRequest.CreditAmount + "\u001C" + "DEBIT~" + objRequest.DebitAmount + "\u001C" + "GIFT~" + objRequest.GiftAmount + "\u001C" + "EBT FOOD~" + objRequest.EBTFoodAmount + "\u001C" + "EBT CASH~" + objRequest.EBTCashAmount + "\u001C" + "CHECK~" +
                        objRequest.CheckAmount + "\u001C" + "PREPAID~" + objRequest.PrepaidAmount + "\u001C" + "FSA~" + objRequest.FSAAmount + "\u001C" +
                        "&ClerkID=" + objRequest.ClerkID +
                        "&ThreadID=</SetCashBackLimitRequest>" +
                        "&AdditionalInfo=" +
                        "&JParam=" + "{" + strParameters + "}";

                        // Always wrapped with code "00"; CanEncryptRequest is not consulted for
                        // this request.
                        strCashBackRequest = belteTraHelper.BuildBELTETRARequest(strCashBackRequest, "00", strInvoiceNum, intClientNo);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildSetCashBackLimitRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            // The strRequest parameter plays no part in the result; only the locally built
            // strCashBackRequest is returned.
            return strCashBackRequest;
        }

        #endregion
    }
}
