/*
 * Builds the outbound request strings for WIC card, other-amount, stored-batch, featured-list,
 * static IP, lane, device and configuration-parameter requests. Each builder validates its request
 * object against a rule set adjusted for ADSDKSpecVer and writes the outcome into the caller's
 * VALIDATION_RESULT through ref. A passing request is assembled as
 * <Name>&Field=value...&ThreadID=</Name>&AdditionalInfo=&JParam={...}, where JParam holds numeric
 * tag/value pairs from BuildJSONParamString. Most builders then hand that string to
 * belteTraHelper.BuildBELTETRARequest with a two-digit mode, while the two device builders emit
 * Newtonsoft JSON between literal <<STX>> and <<ETX>> markers instead. An exception reaching a
 * builder's outer handler is logged and marks the result invalid, and the configuration builder
 * also writes two static members that outlive the call.
 */
using static TransactionManager.MessageBuilder.APIUtilityDetails;
using Newtonsoft.Json;
using ServiceManager.UtilityManager;
using System;
using System.Collections.Generic;
using System.Reflection;


namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        /// <summary>
        /// Validates a WIC card request and builds its message, whose JParam joins the tag pairs
        /// with JSON converted from PrescriptionData and BlockWICTrans, all inside one brace pair.
        /// </summary>
        private string BuildWICCardRequest(WICCardRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo, string strRequest)
        {
            string strRequestMsg = string.Empty;
            // Timestamp taken once per call, before validation, and later passed to
            // BuildBELTETRARequest along with the finished message.
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                // The rule set for this request type is cloned and then run through the
                // spec-version step, and the set that step returns is the one validated against;
                // the validation result replaces whatever object the caller passed in through ref.
                object objRuleSet = RULE_SET.Clone(RULE_SET.WICCardRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                // An invalid request skips assembly, so strRequestMsg keeps its empty initial
                // value and the empty string is returned.
                if (objValidationResult.IsValidRequest)
                {
                    // The indicator is converted by LanguageIndicator and written back into the
                    // request, so the LangIndicator body field carries the converted value rather
                    // than the caller's.
                    string langIndicator = LanguageIndicator(objRequest.LangIndicator);
                    objRequest.LangIndicator = langIndicator;
                    string strJParam = string.Empty;
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    // Dictionary.Add throws on a repeated key, so each tag may appear once; a
                    // throw here lands in the outer catch and marks the request invalid.
                    dictionary.Add("302.63", objRequest.ADSDKSpecVer);
                    dictionary.Add("302.1", objRequest.HotCardListDate);
                    dictionary.Add("302.2", objRequest.HotCardListTime);
                    dictionary.Add("12.63", objRequest.SessionId);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    // Both nested objects go through the same XML-to-JSON conversion and are
                    // appended after the tag pairs, separated by commas.
                    string strPrescriptionData = GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.PrescriptionData);
                    string strBlockWICTrans = GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.BlockWICTrans);
                    try
                    {
                        // A numeric ScreenTimeOut is sent five lower, so "30" goes out as "25"; a
                        // non-numeric value is left unchanged and an empty one goes out empty. The
                        // request object itself is modified.
                        if (!string.IsNullOrEmpty(objRequest.ScreenTimeOut))
                        {
                            int result = 0;
                            if (int.TryParse(objRequest.ScreenTimeOut, out result))
                            {
                                objRequest.ScreenTimeOut = Convert.ToString(result - 5);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while adjusting the timeout is only logged; the message is
                        // still built with ScreenTimeOut as it stands.
                        log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildWICCardRequest[ScreenTimeOut]: " + ex.Message);
                    }
                    // Field order here is the wire layout: ThreadID is left empty and the closing
                    // tag follows it directly, then an empty AdditionalInfo and JParam. A null
                    // field concatenates as an empty value.
                    strRequestMsg = "<WICCardRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&Header=" + objRequest.Header + "&MessageLine1=" + objRequest.MessageLine1 + "&MessageLine2=" + objRequest.MessageLine2 + "&WICTransType=" + objRequest.WICTransType + "&TransactionDate=" + objRequest.TransactionDate + "&TransactionTime=" + objRequest.TransactionTime + "&LangIndicator=" + objRequest.LangIndicator + "&DisplayOnly=" + objRequest.DisplayOnly + "&ClerkID=" + objRequest.ClerkID + "&ScreenTimeOut=" + objRequest.ScreenTimeOut + "&ThreadID=</WICCardRequest>&AdditionalInfo=&JParam={" + strJParam + "," + strPrescriptionData + "," + strBlockWICTrans + "}";
                    // CanEncryptRequest gives the indicator for this CCTID; "8" and "08" select
                    // mode "07" for the wrapper, and any other value selects "00".
                    string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                    {
                        strRequestMsg = belteTraHelper.BuildBELTETRARequest(strRequestMsg, "07", dateTime, intClientNo, null);
                    }
                    else
                    {
                        strRequestMsg = belteTraHelper.BuildBELTETRARequest(strRequestMsg, "00", dateTime, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in validation or assembly end up here and mark the result
                // invalid, so callers should check IsValidRequest rather than rely on the returned
                // string alone.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildWICCardRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequestMsg;
        }

        /// <summary>
        /// Builds an other-amount prompt request; besides the usual tag pairs it flattens the
        /// button list into one body field and sends TimeOut one lower.
        /// </summary>
        private string BuildOtherAmountRequest(OtherAmountRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.OtherAmountRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    // Converted before the dictionary is filled because the "3.4" entry reads
                    // objRequest.LanguageIndicator; reversing the order would put the unconverted
                    // value into JParam.
                    string langIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = langIndicator;
                    string strJParam = string.Empty;
                    // Read early but used only at the end to pick the wrapper mode; unlike the
                    // other builders, "5" and "05" also select "07" here.
                    string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("302.63", objRequest.ADSDKSpecVer);
                    dictionary.Add("302.75", objRequest.PromptType);
                    dictionary.Add("302.76", objRequest.LabelSymbol);
                    dictionary.Add("302.77", objRequest.AmountForCalculation);
                    dictionary.Add("12.63", objRequest.SessionId);
                    dictionary.Add("3.4", objRequest.LanguageIndicator);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    string strButtonData = null;
                    // With no ButtonsData or no ButtonData list, strButtonData stays null and the
                    // ButtonsData field is sent empty.
                    if (objRequest.ButtonsData != null && objRequest.ButtonsData.ButtonData != null)
                    {
                        int count = objRequest.ButtonsData.ButtonData.Count;
                        // NumberofButtons is parsed with Convert.ToInt32, so a null gives 0 and a
                        // non-numeric value throws into the outer catch; a count that differs from
                        // the list size marks the result invalid with "BUTTON DATA MISMATCH".
                        if (count != Convert.ToInt32(objRequest.NumberofButtons))
                        {
                            objValidationResult.IsValidRequest = false;
                            objValidationResult.ErrorsInRequest = "BUTTON DATA MISMATCH";
                        }
                        foreach (ButtonData current in objRequest.ButtonsData.ButtonData)
                        {
                            strButtonData = strButtonData + current.DisplayItem + "~" + current.ReturnAmount + "\u001e";
                        }
                        // Drops only the trailing separator; an empty list leaves strButtonData
                        // null, so Substring is never called with length 0.
                        if (!string.IsNullOrEmpty(strButtonData))
                        {
                            strButtonData = strButtonData.Substring(0, strButtonData.Length - 1);
                        }
                    }
                    // A numeric TimeOut is sent one lower, "60" becoming "59"; other values pass
                    // through as given.
                    if (!string.IsNullOrEmpty(objRequest.TimeOut))
                    {
                        int result = 0;
                        if (int.TryParse(objRequest.TimeOut, out result))
                        {
                            objRequest.TimeOut = Convert.ToString(result - 1);
                        }
                    }
                    // The field is spelled "Timeout" in this message and "TimeOut" in
                    // UploadStoredBatchRequest, so the spelling must be kept per message type.
                    strRequest = "<OtherAmountRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&HeaderText=" + objRequest.HeaderText + "&MessageLine1=" + objRequest.MessageLine1 + "&MessageLine2=" + objRequest.MessageLine2 + "&NumberofButtons=" + objRequest.NumberofButtons + "&ButtonsData=" + strButtonData + "&LabelText=" + objRequest.LabelText + "&MaxInputLength=" + objRequest.MaxInputLength + "&Button1Text=" + objRequest.Button1Text + "&Button2Text=" + objRequest.Button2Text + "&Timeout=" + objRequest.TimeOut + "&ClerkID=" + objRequest.ClerkID + "&ThreadID=</OtherAmountRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    if (strEncryptionIndicator == "5" || strEncryptionIndicator == "05" || strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", dateTime, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildOtherAmountRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        /// <summary>
        /// Builds the smallest batch message: identifiers and ClerkID in the body, spec version and
        /// session in JParam.
        /// </summary>
        private string BuildGetStoredBatchRequest(GetStoredBatchRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.GetStoredBatchRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    string strJParam = string.Empty;
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("302.63", objRequest.ADSDKSpecVer);
                    dictionary.Add("12.63", objRequest.SessionId);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    strRequest = "<GetStoredBatchRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&ClerkID=" + objRequest.ClerkID + "&ThreadID=</GetStoredBatchRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", dateTime, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the WIC builder, failures here are logged at Info level.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildGetStoredBatchRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        /// <summary>
        /// Same shape as the stored-batch fetch, plus TimeOut in the body and BatchActionCode as an
        /// extra JParam tag.
        /// </summary>
        private string BuildUploadStoredBatchRequest(UploadStoredBatchRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.UploadStoredBatchRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    // TimeOut is lowered by one before it is placed in the body, so "120" is sent
                    // as "119"; a non-numeric value is sent unchanged.
                    if (!string.IsNullOrEmpty(objRequest.TimeOut))
                    {
                        int result = 0;
                        if (int.TryParse(objRequest.TimeOut, out result))
                        {
                            objRequest.TimeOut = Convert.ToString(result - 1);
                        }
                    }
                    string strJParam = string.Empty;
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("301.15", objRequest.BatchActionCode);
                    dictionary.Add("302.63", objRequest.ADSDKSpecVer);
                    dictionary.Add("12.63", objRequest.SessionId);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    strRequest = "<UploadStoredBatchRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&ClerkID=" + objRequest.ClerkID + "&TimeOut=" + objRequest.TimeOut + "&ThreadID=</UploadStoredBatchRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", dateTime, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildUploadStoredBatchRequest: " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        /// <summary>
        /// The only public builder in this file; it returns from inside the try instead of through
        /// one local, and its ClerkID is the literal 111 rather than a request field.
        /// </summary>
        public string BuildPosFeaturedListRequest(PosFeaturedListRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.PosFeaturedListRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                objValidationResult.IsValidRequest = true;
                if (objValidationResult.IsValidRequest)
                {
                    string strJParam = string.Empty;
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("302.63", objRequest.ADSDKSpecVer);
                    dictionary.Add("12.63", objRequest.SessionId);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    string strRequest = "<PosFeaturedListRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&ClerkID=111" + "&ThreadID=</PosFeaturedListRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    // Wrapped with mode "00" without consulting CanEncryptRequest, whatever
                    // indicator the CCTID has.
                    strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                    return strRequest;
                }
                objValidationResult.IsValidRequest = false;
                return string.Empty;
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception : " + ex.Message);
                objValidationResult.IsValidRequest = false;
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends the five network addresses as plain body fields; JParam holds only the spec
        /// version, with no SessionId tag.
        /// </summary>
        private string BuildSetStaticIPAddrRequest(SetStaticIPAddrRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.SetStaticIPAddrRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    string strJParam = string.Empty;
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("302.63", objRequest.ADSDKSpecVer);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    strRequest = "<SetStaticIPAddrRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&IPAddress=" + objRequest.IPAddress + "&DNS1Address=" + objRequest.DNS1Address + "&DNS2Address=" + objRequest.DNS2Address + "&GatewayAddress=" + objRequest.GatewayAddress + "&SubnetMaskAddress=" + objRequest.SubnetMaskAddress + "&ClerkID=" + objRequest.ClerkID + "&ThreadID=</SetStaticIPAddrRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    // Always mode "00"; CanEncryptRequest is not called for this request type.
                    strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildSetStaticIPAddrRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        /// <summary>
        /// Unlike most builders, ADSDKSpecVer travels as a body field here instead of a JParam tag,
        /// and MessageLine3 goes into JParam rather than the body.
        /// </summary>
        private string BuildLaneRequest(LaneRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.LaneRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    // Converted and written back before "3.4" is added, so JParam carries the
                    // converted indicator; the body has no language field of its own.
                    string langIndicator = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = langIndicator;
                    string strJParam = string.Empty;
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("12.63", objRequest.SessionId);
                    dictionary.Add("3.4", objRequest.LanguageIndicator);
                    dictionary.Add("301.27", objRequest.MessageLine3);
                    strJParam = BuildJSONParamString(dictionary);
                    dictionary = null;
                    strRequest = "<LaneRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&ADSDKSpecVer=" + objRequest.ADSDKSpecVer + "&LaneType=" + objRequest.LaneType + "&DisplayType=" + objRequest.DisplayType + "&HeaderText=" + objRequest.HeaderText + "&MessageLine1=" + objRequest.MessageLine1 + "&MessageLine2=" + objRequest.MessageLine2 + "&ClerkID=" + objRequest.ClerkID + "&ThreadID=</LaneRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", dateTime, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildLaneRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        /// <summary>
        /// Validates like the other builders but takes no timestamp and does not use intClientNo,
        /// since nothing here goes through the wrapper.
        /// </summary>
        private string BuildDeviceOperationRequest(DeviceOperationRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.DeviceOperationRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    // Device commands are sent as JSON of the whole request object between literal
                    // <<STX>> and <<ETX>> markers. They never pass through BuildBELTETRARequest, so no
                    // encryption mode applies.
                    strRequest = "<<STX>>{\"DeviceOperationRequest\":" + JsonConvert.SerializeObject(objRequest) + "}<<ETX>>";
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildDeviceOperationRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        private string BuildDeviceDataRequest(DeviceDataRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.DeviceDataRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    // Same framing as the device-operation message, with DeviceDataRequest as the
                    // outer key; Newtonsoft serializes the request object's public members,
                    // ADSDKSpecVer included.
                    strRequest = "<<STX>>{\"DeviceDataRequest\":" + JsonConvert.SerializeObject(objRequest) + "}<<ETX>>";
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildDeviceDataRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }

        /// <summary>
        /// Answers some requested parameters locally from AESDK_CONFIG and the properties of type,
        /// records those answers in the static getJSONConfigParamFromRequest, removes answered
        /// entries marked "2", and sends the remaining ParamInfo list in JParam.
        /// </summary>
        private string BuildGetConfigParamRequest(GetConfigParamRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            try
            {
                object objRuleSet = RULE_SET.Clone(RULE_SET.GetConfigParamRequest);
                objRuleSet = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, objRuleSet);
                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, objRuleSet, true);
                if (objValidationResult.IsValidRequest)
                {
                    string strJParam = string.Empty;
                    // Position in ParamInfo; it moves past entries that stay in the list and holds
                    // still when an entry is removed.
                    int paramIndex = 0;
                    try
                    {
                        // With no details or no ParamInfo list, the local lookup is skipped and
                        // paramIndex stays 0.
                        bool flag = objRequest.GetConfigParamDetails == null || objRequest.GetConfigParamDetails.ParamInfo == null;
                        if (!flag)
                        {
                            // The static accumulator is cleared only when there is a list to scan;
                            // every fragment appended below has the form
                            // {"302.90":"2","302.83":"<id>","302.84":"<value>"}; so the result is
                            // a run of such objects, each ending in a semicolon.
                            APIXmlReqMsgBuilder.getJSONConfigParamFromRequest = string.Empty;
                            int count = objRequest.GetConfigParamDetails.ParamInfo.Count;
                            int entriesVisited = 0;
                            // The loop runs once per original entry, counted by entriesVisited. It does not
                            // depend on paramIndex, because removals shrink the list while paramIndex only moves
                            // past kept entries. Example: three entries with indicators
                            // "2","0","1" end with paramIndex = 2 and two entries left.
                            while (entriesVisited < count)
                            {
                                try
                                {
                                    // Only indicators "2" and "0" get a local lookup; any other
                                    // value keeps the entry for the outgoing list and moves
                                    // paramIndex on.
                                    if (Convert.ToString(objRequest.GetConfigParamDetails.ParamInfo[paramIndex].FFIndicator) == "2" || Convert.ToString(objRequest.GetConfigParamDetails.ParamInfo[paramIndex].FFIndicator) == "0")
                                    {
                                        Tuple<string, string> tuple;
                                        // ParameterID is the key into keyValuePairs_ConfigParams,
                                        // and Item1 of the found tuple is matched against property
                                        // names by exact, case-sensitive string comparison.
                                        if (AESDK_CONFIG.keyValuePairs_ConfigParams.TryGetValue(Convert.ToString(objRequest.GetConfigParamDetails.ParamInfo[paramIndex].ParameterID), out tuple))
                                        {
                                            PropertyInfo[] properties = type.GetProperties();
                                            foreach (PropertyInfo propertyInfo in properties)
                                            {
                                                if (Convert.ToString(propertyInfo.Name) == Convert.ToString(tuple.Item1))
                                                {
                                                    // Appends the matched property's current value, read
                                                    // with a null target so it must be a static
                                                    // property; for ID "17" and value "ON" the fragment
                                                    // is {"302.90":"2","302.83":"17","302.84":"ON"};
                                                    // with the separator.
                                                    APIXmlReqMsgBuilder.getJSONConfigParamFromRequest = string.Concat(new string[]
                                                    {
                                                        APIXmlReqMsgBuilder.getJSONConfigParamFromRequest,
                                                        "{\"302.90\":\"2\",\"302.83\":\"",
                                                        objRequest.GetConfigParamDetails.ParamInfo[paramIndex].ParameterID,
                                                        "\",\"302.84\":\"",
                                                        Convert.ToString(propertyInfo.GetValue(null, null)),
                                                        "\"};"
                                                    });
                                                    // Indicator "2" entries are answered here and taken
                                                    // out of the list; "0" entries are answered and also
                                                    // kept, so they still go out in JParam.
                                                    if (Convert.ToString(objRequest.GetConfigParamDetails.ParamInfo[paramIndex].FFIndicator) != "0")
                                                    {
                                                        // After RemoveAt, the next entry slides into the
                                                        // same index, so paramIndex must not be increased here.
                                                        objRequest.GetConfigParamDetails.ParamInfo.RemoveAt(paramIndex);
                                                        break;
                                                    }
                                                    paramIndex++;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // An ID missing from the dictionary is still recorded,
                                            // with the literal value "Invalid Request Field"; as
                                            // with a match, "2" entries are removed and "0"
                                            // entries kept.
                                            APIXmlReqMsgBuilder.getJSONConfigParamFromRequest = APIXmlReqMsgBuilder.getJSONConfigParamFromRequest + "{\"302.90\":\"2\",\"302.83\":\"" + objRequest.GetConfigParamDetails.ParamInfo[paramIndex].ParameterID + "\",\"302.84\":\"Invalid Request Field\"};";
                                            if (Convert.ToString(objRequest.GetConfigParamDetails.ParamInfo[paramIndex].FFIndicator) == "2")
                                            {
                                                objRequest.GetConfigParamDetails.ParamInfo.RemoveAt(paramIndex);
                                            }
                                            else
                                            {
                                                paramIndex++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        paramIndex++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one entry is only logged; the visit is still
                                    // counted below and paramIndex stays where it was.
                                    APIXmlReqMsgBuilder.log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[Exception In Getting matching Values] : " + ex.Message);
                                }
                                entriesVisited++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure outside the per-entry handler is logged and assembly continues
                        // with whatever list and index had been reached.
                        APIXmlReqMsgBuilder.log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetADSDKParams] Error in BuildGetConfigParamRequest: " + ex.Message);
                    }
                    // paramIndex is the index the loop reached, which is the number of entries it stepped
                    // past and left in the list. It is stored before the remaining list is turned
                    // into JSON.
                    APIXmlReqMsgBuilder.GET_PARAMS_COUNT_LIMIT = paramIndex;
                    paramIndex = 0;
                    // The list is converted after the removals, so entries answered locally with
                    // indicator "2" are not sent, while "0" entries are both answered locally and
                    // sent.
                    strJParam = GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.GetConfigParamDetails);
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("12.63", objRequest.SessionId);
                    // The session tag follows the converted details after a comma, inside the
                    // single JParam brace pair.
                    strJParam = strJParam + "," + BuildJSONParamString(dictionary);
                    dictionary = null;
                    // ADSDKSpecVer is a body field here, and this message carries no ClerkID.
                    strRequest = "<GetConfigParamRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&ADSDKSpecVer=" + objRequest.ADSDKSpecVer + "&ThreadID=</GetConfigParamRequest>&AdditionalInfo=&JParam={" + strJParam + "}";
                    string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                    if (strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", dateTime, intClientNo, null);
                    }
                    else
                    {
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuilGetConfigRequest : " + ex.Message);
                // A failure here, including one inside the wrapper, leaves the result invalid
                // while strRequest keeps the value it held when the exception occurred.
                objValidationResult.IsValidRequest = false;
            }
            return strRequest;
        }
    }
}
