/*
 * Builds the outbound request strings for user-input, show-screen, show-list,
 * cancel-last-transaction, bypass-screen, signature-status and signature operations. Each builder
 * takes the rule set from RULE_SET.Clone, narrows it to the request's ADSDKSpecVer, and validates
 * the request into the ref VALIDATION_RESULT. Only a valid request is turned into a flat string of
 * "&Name=value" pairs between an opening and closing tag, followed by a JParam block that
 * BuildJSONParamString makes from a dictionary of numbered keys. The string is then usually passed
 * to belteTraHelper.BuildBELTETRARequest with a two-digit code chosen from what CanEncryptRequest
 * returns for the CCTID. Any exception is logged, IsValidRequest is set false, and whatever string
 * was built so far is returned.
 */
using ServiceManager.UtilityManager;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web.Script.Serialization;

using System.Linq;
using UtilityManager = ServiceManager.UtilityManager;




namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        /// <summary>
        /// Joins the dictionary into the inside of a JSON object, without the braces, as
        /// "key":"value" pairs separated by commas, in the order the dictionary enumerates them.
        /// Null or empty values are dropped, except for key 301.23, which is always kept. For
        /// example, {"302.63":"2","12.63":""} becomes "302.63":"2" with quotes, and callers wrap
        /// the result as JParam={...}.
        /// </summary>
        private string BuildJSONParamString(Dictionary<string, string> dtJSONParamsToBuild)
        {
            // Starting empty means a dictionary whose values are all empty yields an empty string,
            // so the caller's JParam becomes "{}".
            string strJSONParamToBuild = string.Empty;
            try
            {
                foreach (KeyValuePair<string, string> objJSONParams in dtJSONParamsToBuild)
                {
                    // Dictionary keys cannot be null, but a value can be; Convert.ToString on a
                    // null string gives null, which the IsNullOrEmpty test below then skips.
                    string strKey = Convert.ToString(objJSONParams.Key);
                    string strValue = Convert.ToString(objJSONParams.Value);

                    // Only populated values are written, so optional request fields that were not
                    // supplied never appear in JParam.
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        strJSONParamToBuild = strJSONParamToBuild + "\"" + strKey + "\":\"" + strValue + "\",";
                    }
                    else if (strKey == "301.23")
                    {
                        // Key 301.23 is kept even when empty. BuildShowListRequest adds it with an
                        // empty value and later replaces the text "301.23":"" with its nested
                        // options object, so dropping it here would lose the options list.
                        strJSONParamToBuild = strJSONParamToBuild + "\"" + strKey + "\":\"" + strValue + "\",";
                    }
                }

                // Removes the comma left after the last pair. The guard matters because Substring
                // with length -1 on an empty string would throw.
                if (!string.IsNullOrEmpty(strJSONParamToBuild))
                    strJSONParamToBuild = strJSONParamToBuild.Substring(0, strJSONParamToBuild.Length - 1);
            }
            catch (Exception ex)
            {
                // On failure the partially built string is still returned, and no validation flag
                // is touched here; only the log entry shows the problem.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Exception in BuildJSONParamString : " + ex.Message);
            }
            return strJSONParamToBuild;
        }



        /// <summary>
        /// Validates a GetUserInputRequest and, if valid, builds its message string. It writes the
        /// normalized LanguageIndicator and the reduced ScreenTimeOut back into objRequest, so the
        /// caller's object is changed. It returns an empty string when validation fails; callers
        /// must check objValidationResult.IsValidRequest rather than the string alone.
        /// </summary>
        private string BuildGetUserInputRequest(APIGetDetails.GetUserInputRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            // Timestamp in month, day, year, 12-hour hour, minute, second order, passed to
            // BuildBELTETRARequest; two calls in the same second get the same value.
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.GetUserInputRequest);

                // Validation depends on the spec version the caller sends, because the rules are
                // narrowed by ADSDKSpecVer before they are applied.
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                // The ref argument is replaced here; from this point the catch block marks this
                // new result object invalid, and before this point it marks the caller's original
                // object.
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);


                if (objValidationResult.IsValidRequest)
                {
                    // The normalized indicator is written back so that the JSON key 3.4 below
                    // carries the normalized value, not the raw input.
                    string LangIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = LangIndicator;

                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();
                    // The code returned for the CCTID decides, at the end, which mode code
                    // BuildBELTETRARequest receives, or whether it is called at all.
                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);

                    string strJSONParam = string.Empty;

                    // Each key is added once with Add; adding a key twice would throw and send
                    // control to the catch block, marking the request invalid.
                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    dtJSONParamsToBuild.Add("12.63", objRequest.SessionId);

                    dtJSONParamsToBuild.Add("303.6", objRequest.DefaultText);

                    dtJSONParamsToBuild.Add("303.25", objRequest.BackgroundImage);

                    dtJSONParamsToBuild.Add("301.27", objRequest.MessageLine3);

                    dtJSONParamsToBuild.Add("303.24", objRequest.MessageLine4);

                    dtJSONParamsToBuild.Add("303.26", objRequest.UserInputLabel);

                    dtJSONParamsToBuild.Add("3.4", objRequest.LanguageIndicator);

                    // Paragraphs are joined with "~" and each "&amp;" is turned back into "&". For
                    // example, ["A &amp; B", "C"] gives "A & B~C". With no ListData the value
                    // stays empty, and BuildJSONParamString then drops key 303.61.
                    string strpara = string.Empty;
                    if (objRequest.ListData != null)
                    {
                        // The bound Count - 1 means an empty Paragraph list runs no iterations and
                        // leaves strpara empty.
                        for (int i = 0; i <= Convert.ToInt32(objRequest.ListData.Paragraph.Count) - 1; i++)
                        {
                            if (i == 0)
                            {
                                strpara = objRequest.ListData.Paragraph[i].Replace("&amp;", "&");
                            }
                            else
                            {
                                strpara = strpara + "~" + objRequest.ListData.Paragraph[i].Replace("&amp;", "&");
                            }
                        }
                    }
                    dtJSONParamsToBuild.Add("303.61", strpara);

                    // Every key added above goes through the empty-value filter, so only fields
                    // the caller supplied reach JParam.
                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);

                    dtJSONParamsToBuild = null;

                    // A numeric ScreenTimeOut is reduced by 5 before it is sent, for example "30"
                    // becomes "25". A non-numeric value is sent unchanged. Because objRequest
                    // itself is updated, building the same object twice reduces it twice.
                    if (!string.IsNullOrEmpty(objRequest.ScreenTimeOut))
                    {
                        int outNum = 0;
                        if (Int32.TryParse(objRequest.ScreenTimeOut, out outNum))
                        {
                            objRequest.ScreenTimeOut = Convert.ToString(outNum - 5);
                        }
                    }

                    // The body is a sequence of "&Name=value" pairs placed between the tags, with
                    // values inserted as given. ThreadID and AdditionalInfo are sent empty, and
                    // JParam carries the JSON built above inside braces.
                    strRequest = "<GetUserInputRequest>" +
                                 "&POSID=" + objRequest.POSID +
                                 "&APPID=" + objRequest.APPID +
                                 "&CCTID=" + objRequest.CCTID +
                                "&Type=" + objRequest.Type +
                                "&HeaderText=" + objRequest.HeaderText +
                                "&MessageLine1=" + objRequest.MessageLine1 +
                                "&MessageLine2=" + objRequest.MessageLine2 +
                                "&ButtonText1=" + objRequest.ButtonText1 +
                                "&ButtonText2=" + objRequest.ButtonText2 +
                                "&ButtonText3=" + objRequest.ButtonText3 +
                                "&MinInputLimit=" + objRequest.MinInputLimit +
                                "&MaxInputLimit=" + objRequest.MaxInputLimit +
                                "&Format=" + objRequest.Format +
                                "&ScreenTimeOut=" + objRequest.ScreenTimeOut +
                                "&AllowCancel=" + objRequest.AllowCancel +
                                "&ThreadID=" +
                                 "</GetUserInputRequest>" +
                                 "&AdditionalInfo=" + //Additional Info
                                 "&JParam={" + strJSONParam + "}";

                    // Codes 1/01 map to mode "02", 0/00 to "00", and 5/05/8/08 to "05". Any other
                    // code leaves strRequest unwrapped, and it is returned as built.
                    if (LogSessionYN == "1" || LogSessionYN == "01")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "02", strThreadId, intClientNo, null); //Call the function that handles all BELTETRA requests.
                    }
                    else if (LogSessionYN == "0" || LogSessionYN == "00")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strThreadId, intClientNo, null);
                    }
                    else if (LogSessionYN == "5" || LogSessionYN == "05" || LogSessionYN == "8" || LogSessionYN == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "05", strThreadId, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged at Info level. Setting IsValidRequest false makes the caller treat the
                // request as rejected, even if strRequest was already partly or fully built.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildGetUserInputRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Validates a ShowScreenRequest and builds one of two message shapes depending on the
        /// shared flag GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED. It writes LanguageIndicator,
        /// TimeOut and possibly LineDisplay back into objRequest, and returns an empty string when
        /// validation fails.
        /// </summary>
        private string BuildShowScreenRequest(APIShowDetails.ShowScreenRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                // Same validation sequence as the other builders: the template's rule set,
                // narrowed by ADSDKSpecVer, is applied to the request.
                object objRuleSet = RULE_SET.Clone(RULE_SET.ShowScreenRequest);

                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);

                if (objValidationResult.IsValidRequest)
                {
                    string LangIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = LangIndicator;

                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();


                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    string strJSONParam = string.Empty;

                    // These JSON keys are used only by the ShowScreenRequest shape; the
                    // ConfirmEmailRequest branch below does not include JParam.
                    dtJSONParamsToBuild.Add("300.67", objRequest.ShowCheckBox);

                    dtJSONParamsToBuild.Add("300.68", objRequest.CheckBoxText);

                    dtJSONParamsToBuild.Add("301.27", objRequest.MessageLine3);

                    dtJSONParamsToBuild.Add("300.40", objRequest.ActivityFlag);

                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    dtJSONParamsToBuild.Add("12.63", objRequest.SessionId);

                    dtJSONParamsToBuild.Add("303.25", objRequest.BackgroundImage);

                    dtJSONParamsToBuild.Add("3.4", objRequest.LanguageIndicator);

                    dtJSONParamsToBuild.Add("72.121", objRequest.QRCodeURL);

                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);


                    dtJSONParamsToBuild = null;

                    // A numeric TimeOut is reduced by 1, for example "10" becomes "9". A
                    // non-numeric value is left as it is.
                    if (!string.IsNullOrEmpty(objRequest.TimeOut))
                    {
                        int outNum = 0;
                        if (Int32.TryParse(objRequest.TimeOut, out outNum))
                        {
                            objRequest.TimeOut = Convert.ToString(outNum - 1);
                        }
                    }

                    // When the flag is set, a ConfirmEmailRequest is built instead. It carries
                    // only the two message lines, fixed empty fields and LangIndicator 0, and it
                    // is returned without passing through BuildBELTETRARequest.
                    if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        // Each flag records whether any space-separated word of its line passes
                        // UtilsMethods.IsValidEmail; the flags decide the line order below.
                        bool msgLine1Email = false;
                        bool msgLine2Email = false;
                        if (!string.IsNullOrEmpty(objRequest.MessageLine1))
                        {
                            string[] msgLine1 = objRequest.MessageLine1.Split(' ');
                            if (msgLine1 != null && msgLine1.Length > 0)
                            {
                                foreach (string val in msgLine1)
                                {
                                    // The first matching word is enough, so the scan stops there.
                                    if (UtilsMethods.IsValidEmail(val))
                                    {
                                        msgLine1Email = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(objRequest.MessageLine2))
                        {
                            string[] msgLine2 = objRequest.MessageLine2.Split(' ');
                            if (msgLine2 != null && msgLine2.Length > 0)
                            {
                                foreach (string val in msgLine2)
                                {
                                    if (UtilsMethods.IsValidEmail(val))
                                    {
                                        msgLine2Email = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (msgLine1Email && !msgLine2Email)
                        {
                            strRequest = "<ConfirmEmailRequest>" +
                                "&szConfirmation=" +
                                "&szType=" +
                                "&szMessageLine1=" + objRequest.MessageLine1 +
                                "&szMessageLine2=" + objRequest.MessageLine2 +
                                "&szMessageLine3=" +
                                 "&LangIndicator=0" +
                                 "</ConfirmEmailRequest>";
                        }
                        else if (!msgLine1Email && msgLine2Email)
                        {
                            strRequest = "<ConfirmEmailRequest>" +
                                "&szConfirmation=" +
                                "&szType=" +
                                "&szMessageLine1=" + objRequest.MessageLine2 +
                                "&szMessageLine2=" + objRequest.MessageLine1 +
                                "&szMessageLine3=" +
                                 "&LangIndicator=0" +
                                 "</ConfirmEmailRequest>";
                        }
                        else
                        {
                            // Both lines or neither line holds an address, so the original order
                            // is kept.
                            strRequest = "<ConfirmEmailRequest>" +
                                "&szConfirmation=" +
                                "&szType=" +
                                "&szMessageLine1=" + objRequest.MessageLine1 +
                                "&szMessageLine2=" + objRequest.MessageLine2 +
                                "&szMessageLine3=" +
                                 "&LangIndicator=0" +
                                 "</ConfirmEmailRequest>";
                        }
                    }
                    else
                    {
                        // When ButtonMsg is present, the buttons are packed as "Button1~text",
                        // "Button2~text" and "Button3~text", separated by the ASCII file-separator
                        // character 0x1C. For example, "Yes", "No" and null give Button1~Yes, then
                        // 0x1C, then Button2~No, then 0x1C, then Button3~, because null
                        // concatenates as empty.
                        string strButtonMsg = string.Empty;
                        if (objRequest.ButtonMsg != null)
                            strButtonMsg = "Button1~" + objRequest.ButtonMsg.Button1Text + "\x1C" + "Button2~" + objRequest.ButtonMsg.Button2Text + "\x1C" + "Button3~" + objRequest.ButtonMsg.Button3Text;

                        // An empty LineDisplay defaults to "1", and the default is also written
                        // back into the request object.
                        if (string.IsNullOrEmpty(objRequest.LineDisplay))
                        {
                            objRequest.LineDisplay = "1";
                        }

                        // ThreadID and AdditionalInfo are sent empty, and JParam is always
                        // appended, as "{}" if no JSON field had a value.
                        strRequest = "<ShowScreenRequest>" +
                                 "&POSID=" + objRequest.POSID +
                                 "&APPID=" + objRequest.APPID +
                                 "&CCTID=" + objRequest.CCTID +
                                 "&Header=" + objRequest.Header +
                                 "&MessageLine1=" + objRequest.MessageLine1 +
                                 "&MessageLine2=" + objRequest.MessageLine2 +
                                 "&ButtonMsg=" + strButtonMsg +
                                 "&TimeOut=" + objRequest.TimeOut +
                                 "&LineDisplay=" + objRequest.LineDisplay +
                                 "&ThreadID=" +
                                 "</ShowScreenRequest>" +
                                 "&AdditionalInfo=" + //Additional Info
                                 "&JParam={" + strJSONParam + "}";

                        // Same mapping as for user input: 1/01 to "02", 0/00 to "00", and
                        // 5/05/8/08 to "05". Any other code leaves the string unwrapped.
                        if (LogSessionYN == "1" || LogSessionYN == "01")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "02", strThreadId, intClientNo, null); //Call the function that handles all BELTETRA requests.
                        }
                        else if (LogSessionYN == "0" || LogSessionYN == "00")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strThreadId, intClientNo, null);  //Call the function that handles all BELTETRA requests.
                        }
                        else if (LogSessionYN == "5" || LogSessionYN == "05" || LogSessionYN == "8" || LogSessionYN == "08")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "05", strThreadId, intClientNo, null);  //Call the function that handles all BELTETRA requests.
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildShowScreenRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Validates a ShowListRequest and builds a message whose JParam can nest an options object
        /// under key 301.23. It writes LanguageIndicator and ScreenTimeOut back into objRequest and
        /// returns an empty string when validation fails.
        /// </summary>
        private string BuildShowListRequest(APIShowDetails.ShowListRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.ShowListRequest);

                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);

                if (objValidationResult.IsValidRequest)
                {
                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();

                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    string strJSONParam = string.Empty, strJSONOptMsg = string.Empty, strListData = string.Empty;

                    // Paragraphs are joined with "~" after turning "&amp;" back into "&". Here the
                    // result goes into the ListData field of the body, not into JParam.
                    if (objRequest.ListData != null)
                    {
                        for (int i = 0; i <= Convert.ToInt32(objRequest.ListData.Paragraph.Count) - 1; i++)
                        {
                            if (i == 0)
                            {
                                strListData = objRequest.ListData.Paragraph[i].Replace("&amp;", "&");
                            }
                            else
                            {
                                strListData = strListData + "~" + objRequest.ListData.Paragraph[i].Replace("&amp;", "&");
                            }
                        }
                    }
                    string LangIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = LangIndicator;

                    // Flat JSON fields; any of them left empty are dropped by
                    // BuildJSONParamString.
                    dtJSONParamsToBuild.Add("301.22", objRequest.OptionsType);

                    dtJSONParamsToBuild.Add("302.59", objRequest.CustomDisplay1);

                    dtJSONParamsToBuild.Add("302.60", objRequest.CustomDisplay2);

                    dtJSONParamsToBuild.Add("302.61", objRequest.OptionsMsgCount);

                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    dtJSONParamsToBuild.Add("302.50", objRequest.ButtonText3);

                    dtJSONParamsToBuild.Add("302.93", objRequest.FontStyle);

                    dtJSONParamsToBuild.Add("12.63", objRequest.SessionId);

                    dtJSONParamsToBuild.Add("303.25", objRequest.BackgroundImage);

                    dtJSONParamsToBuild.Add("3.4", objRequest.LanguageIndicator);

                    // Each OptionsValue becomes a one-pair fragment, and all fragments from all
                    // line items are joined with commas and wrapped in braces. For example, line
                    // items [A, B] and [C] give
                    // {"OptionsValue":"A","OptionsValue":"B","OptionsValue":"C"}, with the key
                    // name repeated.
                    if (objRequest.OptionsMsg != null)
                    {
                        for (int i = 0; i < objRequest.OptionsMsg.LineItem.Count; i++)
                        {
                            Dictionary<string, string> dtJSONParamsToBuild1 = new Dictionary<string, string>();
                            string strLineItem = string.Empty;

                            for (int j = 0; j < objRequest.OptionsMsg.LineItem[i].OptionsValue.Count; j++)
                            {
                                // The single dictionary is reused for every value, so it is
                                // cleared first; otherwise Add would throw on the existing
                                // "OptionsValue" key.
                                dtJSONParamsToBuild1.Clear();
                                dtJSONParamsToBuild1.Add("OptionsValue", objRequest.OptionsMsg.LineItem[i].OptionsValue[j]);
                                string strOptValue = BuildJSONParamString(dtJSONParamsToBuild1);
                                // An empty OptionsValue yields an empty fragment and is skipped,
                                // so it adds no stray comma within a line item.
                                if (!string.IsNullOrEmpty(strOptValue))
                                    strLineItem = string.IsNullOrEmpty(strLineItem) ? strOptValue : strLineItem + "," + strOptValue;
                            }
                            // Line items are joined with commas. The first item starts the string,
                            // so there is no leading comma.
                            if (i > 0)
                            {
                                strJSONOptMsg = strJSONOptMsg + "," + strLineItem;
                            }
                            else
                            {
                                strJSONOptMsg = strLineItem;
                            }
                        }
                        strJSONOptMsg = "{" + strJSONOptMsg + "}";
                    }
                    // The placeholder is added last, so 301.23 ends up last in JParam.
                    // BuildJSONParamString keeps it even though it is empty, producing "301.23":""
                    // for the replacement below.
                    dtJSONParamsToBuild.Add("301.23", "");
                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);
                    // The quoted empty value is replaced by the unquoted braces object, so the
                    // options nest as a JSON object. When OptionsMsg is null, 301.23 stays as an
                    // empty string.
                    if (objRequest.OptionsMsg != null)
                        strJSONParam = strJSONParam.Replace("\"301.23\":\"\"", "\"301.23\":" + strJSONOptMsg);

                    // As in the user-input builder, a numeric ScreenTimeOut is reduced by 5 and
                    // written back into the request.
                    if (!string.IsNullOrEmpty(objRequest.ScreenTimeOut))
                    {
                        int outNum = 0;
                        if (Int32.TryParse(objRequest.ScreenTimeOut, out outNum))
                        {
                            objRequest.ScreenTimeOut = Convert.ToString(outNum - 5);
                        }
                    }


                    // The body includes the joined ListData string and the reduced timeout.
                    // ThreadID and AdditionalInfo are sent empty.
                    strRequest = "<ShowListRequest>" +
                                  "&POSID=" + objRequest.POSID +
                                  "&APPID=" + objRequest.APPID +
                                  "&CCTID=" + objRequest.CCTID +
                                  "&HeaderText=" + objRequest.HeaderText +
                                  "&ListData=" + strListData +
                                  "&ButtonText1=" + objRequest.ButtonText1 +
                                  "&ButtonText2=" + objRequest.ButtonText2 +
                                  "&ScreenTimout=" + objRequest.ScreenTimeOut +
                                  "&AllowCancel=" + objRequest.AllowCancel +
                                  "&ThreadID=" +
                                  "</ShowListRequest>" +
                                  "&AdditionalInfo=" + //Additional Info
                                  "&JParam={" + strJSONParam + "}";

                    // Same code mapping as the other screen builders. An unrecognized code returns
                    // the string without BuildBELTETRARequest.
                    if (LogSessionYN == "1" || LogSessionYN == "01")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "02", strThreadId, intClientNo, null);  //Call the function that handles all BELTETRA requests.
                    }
                    else if (LogSessionYN == "0" || LogSessionYN == "00")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strThreadId, intClientNo, null);  //Call the function that handles all BELTETRA requests.
                    }
                    else if (LogSessionYN == "5" || LogSessionYN == "05" || LogSessionYN == "8" || LogSessionYN == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "05", strThreadId, intClientNo, null);  //Call the function that handles all BELTETRA requests.
                    }
                }

            }
            catch (Exception ex)
            {
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildShowListRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Validates a CancelLastTransRequest and builds its message. It fills a missing Date and
        /// Time before validation, so the rule set always sees both fields present.
        /// </summary>
        private string BuildCancelLastTransRequest(APITransDetails.CancelLastTransRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                if (string.IsNullOrEmpty(objRequest.Date))
                {
                    // Defaults to the current date as MMddyyyy, for example 03052024, and the
                    // value is written into the request.
                    objRequest.Date = DateTime.Now.ToString("MMddyyyy");
                }
                if (string.IsNullOrEmpty(objRequest.Time))
                {
                    // Uses the 24-hour format HHmmss, for example 142530, unlike the 12-hour
                    // thread-id stamp.
                    objRequest.Time = DateTime.Now.ToString("HHmmss");
                } 

                object objRuleSet = RULE_SET.Clone(RULE_SET.CancelLastTransRequest);

                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);

                if (objValidationResult.IsValidRequest)
                {
                    string strJSONParam = string.Empty;

                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();


                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    dtJSONParamsToBuild.Add("12.63", objRequest.SessionId);

                    // Passed as given; like the other keys it is dropped from JParam when empty.
                    dtJSONParamsToBuild.Add("303.36", objRequest.MatchTimestampWithPreviousTransTimestamp);

                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);

                    dtJSONParamsToBuild = null;

                    // The transaction fields, including the possibly defaulted Date and Time, go
                    // into the body, and only three optional keys go into JParam.
                    strRequest = "<CancelLastTransRequest>" +
                                 "&POSID=" + objRequest.POSID +
                                 "&APPID=" + objRequest.APPID +
                                 "&CCTID=" + objRequest.CCTID +
                                 "&TransactionType=" + objRequest.TransactionType +
                                 "&GaldeNoTicketNum=" + objRequest.GaldeNoTicketNum +
                                 "&TransactionIdentifier=" + objRequest.TransactionIdentifier +
                                 "&Date=" + objRequest.Date +
                                 "&Time=" + objRequest.Time +
                                 "&MidVoidReason=" + objRequest.MidVoidReason +
                                 "&ClerkID=" + objRequest.ClerkID +
                                 "&ThreadID=" +
                                 "</CancelLastTransRequest>" +
                                 "&AdditionalInfo=" + //Additional Info
                                 "&JParam={" + strJSONParam + "}";

                    // Here only 8/08 selects mode "07"; every other code, including unrecognized
                    // ones, selects "00". The string is therefore always wrapped, unlike in the
                    // screen builders.
                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (LogSessionYN == "8" || LogSessionYN == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strThreadId, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strThreadId, intClientNo, null);
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception after validation still sets the flag false, so the caller rejects
                // the request even though validation passed.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildCancelLastTransRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Validates a ByPassScreenRequest and builds its message. It writes the normalized
        /// LanguageIndicator back into objRequest and returns an empty string when validation
        /// fails.
        /// </summary>
        private string BuildByPassScreenRequest(APIShowDetails.ByPassScreenRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.ByPassScreenRequest);

                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);

                if (objValidationResult.IsValidRequest)
                {
                    string LangIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = LangIndicator;
                    string strJSONParam = string.Empty;

                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();


                    // The bypass options travel only in JParam, while ByPassReason and ClerkID go
                    // in the body.
                    dtJSONParamsToBuild.Add("302.71", objRequest.ByPassOptions);

                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    dtJSONParamsToBuild.Add("12.63", objRequest.SessionId);

                    dtJSONParamsToBuild.Add("3.4", objRequest.LanguageIndicator);

                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);

                    dtJSONParamsToBuild = null;


                    // ThreadID and AdditionalInfo are sent empty. JParam holds only the non-empty
                    // keys added above.
                    strRequest = "<ByPassScreenRequest>" +
                                 "&POSID=" + objRequest.POSID +
                                 "&APPID=" + objRequest.APPID +
                                 "&CCTID=" + objRequest.CCTID +
                                 "&ByPassReason=" + objRequest.ByPassReason +
                                 "&ClerkID=" + objRequest.ClerkID + 
                                 "&ThreadID=" +
                                 "</ByPassScreenRequest>" +
                                 "&AdditionalInfo=" + //Additional Info
                                 "&JParam={" + strJSONParam + "}";//JParm

                    // 8/08 selects mode "07" and every other code selects "00", so the message is
                    // always wrapped.
                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (LogSessionYN == "8" || LogSessionYN == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strThreadId, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strThreadId, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildByPassScreenRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Validates a GetSignatureStatusRequest and builds its message. Its JParam carries only
        /// the spec version, so it is "{}" when ADSDKSpecVer is empty.
        /// </summary>
        private string BuildGetSignatureStatusRequest(APIGetDetails.GetSignatureStatusRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.GetSignatureStatusRequest);

                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);

                if (objValidationResult.IsValidRequest)
                {
                    string strJSONParam = string.Empty;

                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();


                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);

                    dtJSONParamsToBuild = null;

                    // SignatureDataFlag and ClerkID are the only request-specific fields in the
                    // body.
                    strRequest = "<GetSignatureStatusRequest>" +
                                "&POSID=" + objRequest.POSID +
                                 "&APPID=" + objRequest.APPID +
                                 "&CCTID=" + objRequest.CCTID +
                                 "&SignatureDataFlag=" + objRequest.SignatureDataFlag +
                                 "&ClerkID=" + objRequest.ClerkID +
                                 "&ThreadID=" +
                                 "</GetSignatureStatusRequest>" +
                                 "&AdditionalInfo=" + //Additional Info
                                 "&JParam={" + strJSONParam + "}";

                    // 8/08 selects mode "07" and every other code selects "00", so the message is
                    // always wrapped.
                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (LogSessionYN == "8" || LogSessionYN == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", strThreadId, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", strThreadId, intClientNo, null);
                    }
                }

            }
            catch (Exception ex)
            {
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildGetSignatureStatusRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Validates a SignatureRequest and builds the message in strRequestMsg. It may change
        /// SignatureType and sets a process-wide GlobalVar flag, so calling it has effects beyond
        /// the returned string.
        /// </summary>
        private string BuildSignatureRequest(APIGetDetails.SignatureRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo, string strRequest)
        {
            string strRequestMsg = string.Empty;
            string strThreadId = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.SignatureRequest);

                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    string LangIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = LangIndicator;
                    string LogSessionYN = belteTraHelper.CanEncryptRequest(objRequest.CCTID);

                    // SignatureType "05" is sent as "03", and GlobalVar.Do4ByteArrayConversion is
                    // set to true instead. The flag is static shared state, and this method never
                    // sets it back to false.
                    if (objRequest.SignatureType != null)
                        if (objRequest.SignatureType == "05")
                        {
                            ServiceManager.UtilityManager.GlobalVar.Do4ByteArrayConversion = true;
                            objRequest.SignatureType = "03";
                        }
                    string strJSONParam = string.Empty, strSignListData = string.Empty;

                    Dictionary<string, string> dtJSONParamsToBuild = new Dictionary<string, string>();

                    // Signature data and type travel in JParam, not in the body. The rewritten
                    // type "03" is what gets sent.
                    dtJSONParamsToBuild.Add("9.1", objRequest.SignatureData);

                    dtJSONParamsToBuild.Add("302.52", objRequest.SignatureType);

                    dtJSONParamsToBuild.Add("302.63", objRequest.ADSDKSpecVer);

                    // Button keys are added only when ButtonMsg exists; button texts left null or
                    // empty are then dropped by BuildJSONParamString.
                    if (objRequest.ButtonMsg != null)
                    {
                        dtJSONParamsToBuild.Add("302.53", objRequest.ButtonMsg.ButtonSizeFlag);

                        dtJSONParamsToBuild.Add("302.54", objRequest.ButtonMsg.Button1Text);

                        dtJSONParamsToBuild.Add("302.55", objRequest.ButtonMsg.Button2Text);

                        dtJSONParamsToBuild.Add("302.56", objRequest.ButtonMsg.Button3Text);

                        dtJSONParamsToBuild.Add("302.86", objRequest.ButtonMsg.Button4Text);

                    }
                    dtJSONParamsToBuild.Add("12.116", objRequest.ECAFlag);

                    dtJSONParamsToBuild.Add("12.63", objRequest.SessionId);

                    dtJSONParamsToBuild.Add("3.4", objRequest.LanguageIndicator);

                    strJSONParam = BuildJSONParamString(dtJSONParamsToBuild);

                    dtJSONParamsToBuild = null;

                    // The list data is formatted by GlobalVar.BuildGenericResponse and appended
                    // after a comma inside the JParam braces, next to the flat keys.
                    strSignListData = ServiceManager.UtilityManager.GlobalVar.BuildGenericResponse(objRequest.ListData);

                    // JParam here is "{" + strJSONParam + "," + strSignListData + "}", so both
                    // parts must be valid JSON fragments without braces for the block to be a
                    // single object.
                    strRequestMsg = "<SignatureRequest>" +
                                "&POSID=" + objRequest.POSID +
                                 "&APPID=" + objRequest.APPID +
                                 "&CCTID=" + objRequest.CCTID +
                                 "&TransactionIdentifier=" + objRequest.TransactionIdentifier +
                                 "&SignUploadFlag=" + objRequest.SignUploadFlag +
                                 "&HeaderLine=" + objRequest.HeaderLine +
                                 "&CustomDisplay1=" + objRequest.CustomDisplay1 +
                                 "&CustomDisplay2=" + objRequest.CustomDisplay2 +
                                 "&ThreadID=" +
                                 "</SignatureRequest>" +
                                 "&AdditionalInfo=" + //Additional Info
                                 "&JParam={" + strJSONParam + "," + strSignListData + "}";

                    // Here 5/05 and 8/08 both select mode "07"; every other code selects "00", so
                    // the message is always wrapped.
                    if (LogSessionYN == "5" || LogSessionYN == "05" || LogSessionYN == "8" || LogSessionYN == "08")
                    {
                        strRequestMsg = belteTraHelper.BuildBELTETRARequest(strRequestMsg, "07", strThreadId, intClientNo, null);
                    }
                    else
                    {
                        strRequestMsg = belteTraHelper.BuildBELTETRARequest(strRequestMsg, "00", strThreadId, intClientNo, null);
                    }
                }

            }
            catch (Exception ex)
            {
                // Even an exception after the type rewrite leaves Do4ByteArrayConversion set,
                // while the request is marked invalid.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Error in BuildSignatureRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequestMsg;
        }
    }
}
