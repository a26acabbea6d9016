/*
 * Checks POS request XML against per-field rules loaded from a JSON rule file, and trims those
 * rules to what a given spec version supports. LOAD_RULE_SET has to run first: it fills the
 * RULE_SET members and the htReqSpecVersion table, which maps version strings to ranks.
 * VALIDATE_REQUEST picks a request type from the closing root tag, deserializes the XML through
 * DeSerializeXmlRequest, and hands the object and the matching RULE_SET member to
 * GET_VALIDATION_RESULT. That method walks both objects' properties in parallel by reflection.
 * GetRuleSetForSpecVersion resolves a version, picks a GetObjectForSpecVersion overload by class
 * name, and that overload nulls the rules the version lacks, so the validator skips those fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
 
using System.Text.RegularExpressions;
using ServiceManager;
using log4net;
using System.Reflection;
using LoggerManager = ServiceManager.LoggerManager;
namespace TransactionManager.MessageBuilder
{
    public partial class ClValidationEngine
    {
        /// <summary>
        /// The card type a BIN lookup reports (numbered as ClConstants.AIDProcessingFlag).
        /// </summary>
        public enum ProcessingType
        {
            Credit = 1,
            Debit = 2
        }

        
        /// <summary>
        /// Holds the whole rule set last deserialized by LOAD_RULE_SET. Its per-request members are
        /// also copied into RULE_SET, and VALIDATE_REQUEST reads RULE_SET, not this field.
        /// </summary>
        public RULE_SET_LOCAL objParentRuleSet;
        public RULE_SET_LOCAL objParentTempRuleSet;
        
       
       #region Constructor
       
       /// <summary>
       /// The constructor sets no state. The rule tables and htReqSpecVersion are filled by
       /// LOAD_RULE_SET, and the version lookups in GetObjectForSpecVersion depend on that table.
       /// </summary>
       public ClValidationEngine()
       {
      
        }
        #endregion
        #region Rule Set Methods
        /// <summary>
        /// Loads per-request rules from strPath into RULE_SET, then rebuilds the spec-version rank
        /// table. Failures are logged rather than thrown, so a caller cannot tell from the return
        /// whether loading worked.
        /// </summary>
        public void LOAD_RULE_SET(string strPath )
        {
            try
            {
                LoggerManager.Logger.Write_Info_Log("LOAD_RULE_SET START",1,log );

                // The file is named RuleSet.ini, but its whole content is parsed as JSON below.
                string strRuleJson = strPath + @"\RuleSet.ini";
                if (!System.IO.File.Exists(strRuleJson))
                {
                    LoggerManager.Logger.Write_Info_Log("Rule set not found at : " + strRuleJson ,1,log );
                   
                    // When the file is missing the method returns before touching
                    // objParentRuleSet, RULE_SET or the version table, so values from any earlier
                    // load stay in place.
                    return;                
                }
                
                using (System.IO.StreamReader reader = new System.IO.StreamReader(strRuleJson))
                {
                    string json = reader.ReadToEnd();
                    reader.Close();
                    LoggerManager.Logger.Write_Info_Log("Loading rule set from path : " + strPath + @"\RuleSet.ini",1,log );
           
                    objParentRuleSet = new RULE_SET_LOCAL();
                    // Deserialization replaces the empty instance made on the line above.
                    // Malformed JSON throws into the outer catch after objParentRuleSet has been
                    // reset but before any RULE_SET member changes.
                    objParentRuleSet = Newtonsoft.Json.JsonConvert.DeserializeObject<RULE_SET_LOCAL>(json);

                    // Each request type's rules are copied member by member into RULE_SET. A
                    // member the JSON leaves null is copied as null, and GET_VALIDATION_RESULT
                    // treats null rules as nothing to check, reporting that request as valid.
                    RULE_SET.CloseTransactionRequest = objParentRuleSet.CloseTransactionRequest;
                    RULE_SET.SessionRequest = objParentRuleSet.SessionRequest;
                    RULE_SET.InitAdsdkRequest = objParentRuleSet.InitAdsdkRequest;
                    RULE_SET.AESDKRegistrationRequest = objParentRuleSet.AESDKRegistrationRequest;
                    RULE_SET.GetCardBINRequest = objParentRuleSet.GetCardBINRequest;
                    RULE_SET.TransRequest = objParentRuleSet.TransRequest;
                    RULE_SET.UpdateCardRequest = objParentRuleSet.UpdateCardRequest;
                    RULE_SET.BELTETRATicketDisplayRequest = objParentRuleSet.BELTETRATicketDisplayRequest;
                    RULE_SET.SignatureRequest = objParentRuleSet.SignatureRequest;
                    RULE_SET.ShowListRequest = objParentRuleSet.ShowListRequest;
                    RULE_SET.GetUserInputRequest = objParentRuleSet.GetUserInputRequest;
                    RULE_SET.ShowScreenRequest = objParentRuleSet.ShowScreenRequest;
                    RULE_SET.GetStatusRequest = objParentRuleSet.GetStatusRequest;
                    RULE_SET.ByPassScreenRequest = objParentRuleSet.ByPassScreenRequest;
                    RULE_SET.GetAccountLookupRequest = objParentRuleSet.GetAccountLookupRequest;
                    RULE_SET.EmailOptionRequest = objParentRuleSet.EmailOptionRequest;
                    RULE_SET.CancelLastTransRequest = objParentRuleSet.CancelLastTransRequest;
                    RULE_SET.GetSignatureStatusRequest = objParentRuleSet.GetSignatureStatusRequest;
                    RULE_SET.FloorLimitOverrideRequest = objParentRuleSet.FloorLimitOverrideRequest;
                    RULE_SET.CalibrateBELTETRARequest = objParentRuleSet.CalibrateBELTETRARequest;
                    RULE_SET.UploadStoredBatchRequest = objParentRuleSet.UploadStoredBatchRequest;
                    RULE_SET.RestartBELTETRARequest = objParentRuleSet.RestartBELTETRARequest;
                    RULE_SET.SetCashBackLimitRequest = objParentRuleSet.SetCashBackLimitRequest;
                    RULE_SET.OtherAmountRequest = objParentRuleSet.OtherAmountRequest;
                    RULE_SET.WICCardRequest = objParentRuleSet.WICCardRequest;
                    RULE_SET.GetStoredBatchRequest = objParentRuleSet.GetStoredBatchRequest;
                    RULE_SET.PLCCApplicationRequest = objParentRuleSet.PLCCApplicationRequest;
                    RULE_SET.BELTETRAConfigurationRequest = objParentRuleSet.BELTETRAConfigurationRequest;
                    RULE_SET.PosFeaturedListRequest = objParentRuleSet.PosFeaturedListRequest;
                    RULE_SET.GetSessionTokenRequest = objParentRuleSet.GetSessionTokenRequest;
                    RULE_SET.GetBillerTokenRequest = objParentRuleSet.GetBillerTokenRequest;
                    RULE_SET.SetStaticIPAddrRequest = objParentRuleSet.SetStaticIPAddrRequest;
                    RULE_SET.SetLimitRequest = objParentRuleSet.SetLimitRequest;
                    RULE_SET.OrderRequest = objParentRuleSet.OrderRequest;
                    RULE_SET.LaneRequest = objParentRuleSet.LaneRequest;
                    RULE_SET.GetConfigParamRequest = objParentRuleSet.GetConfigParamRequest;
                    RULE_SET.SetConfigParamRequest = objParentRuleSet.SetConfigParamRequest;
                    RULE_SET.DeRegistrationRequest = objParentRuleSet.DeRegistrationRequest;
                    RULE_SET.DeviceDataRequest = objParentRuleSet.DeviceDataRequest;
                    RULE_SET.DeviceOperationRequest = objParentRuleSet.DeviceOperationRequest;
                    
                    LoggerManager.Logger.Write_Info_Log("LOAD_RULE_SET COMPLETE",1,log );
                    LoggerManager.Logger.Write_Info_Log("Supported Spec version is " + "6.13.7",1,log );
                    try
                    {
                        if (htReqSpecVersion != null)
                        {
                            // Clearing first lets LOAD_RULE_SET run more than once. Add throws on
                            // a key that is already present, so a reload without the clear would
                            // fail at the first entry.
                            htReqSpecVersion.Clear();   
                        }

                        // Keys are exact version strings and values are ranks.
                        // GetObjectForSpecVersion compares ranks, not strings, so "6.111" (rank 5)
                        // sorts after "6.11" (rank 4) and before "6.12" (rank 13). Lookups are
                        // exact, so a spelling that is not listed, such as "6.1", is not in the
                        // table. "100" gets rank 100, above every other entry, so it never falls
                        // under any trimming threshold.
                        htReqSpecVersion.Add("100", 100);
                        // Both spellings of a version share a rank, so "6.8" and "6.08" trim the
                        // same rules.
                        htReqSpecVersion.Add("6.8", 1);
                        htReqSpecVersion.Add("6.08", 1);
                        htReqSpecVersion.Add("6.9", 2);
                        htReqSpecVersion.Add("6.09", 2);
                        htReqSpecVersion.Add("6.10", 3);

                        htReqSpecVersion.Add("6.11", 4);
                        htReqSpecVersion.Add("6.111", 5);
                      
                        htReqSpecVersion.Add("6.112", 6);
                        htReqSpecVersion.Add("6.113", 7);
                        htReqSpecVersion.Add("6.114", 8);
                        htReqSpecVersion.Add("6.115", 9);
                        htReqSpecVersion.Add("6.116", 10);
                        htReqSpecVersion.Add("6.117", 11);
                        htReqSpecVersion.Add("6.118", 12);

                        // "6.12" takes rank 13, right after "6.118" at 12. Ranks then rise by one
                        // per entry up to "6.151" at 44.
                        htReqSpecVersion.Add("6.12", 13);
                        htReqSpecVersion.Add("6.121", 14);
                        htReqSpecVersion.Add("6.122", 15);
                        htReqSpecVersion.Add("6.123", 16);
                        htReqSpecVersion.Add("6.124", 17);
                        htReqSpecVersion.Add("6.125", 18);
                        htReqSpecVersion.Add("6.126", 19);
                        htReqSpecVersion.Add("6.127", 20);
                        htReqSpecVersion.Add("6.128", 21);
                        htReqSpecVersion.Add("6.129", 22);
                        htReqSpecVersion.Add("6.130", 23);
                        htReqSpecVersion.Add("6.131", 24);
                        htReqSpecVersion.Add("6.132", 25);
                        htReqSpecVersion.Add("6.133", 26);
                        htReqSpecVersion.Add("6.134", 27);
                        htReqSpecVersion.Add("6.135", 28);
                        htReqSpecVersion.Add("6.136", 29);
                        htReqSpecVersion.Add("6.137", 30);
                        htReqSpecVersion.Add("6.138", 31);
                        htReqSpecVersion.Add("6.139", 32);
                        htReqSpecVersion.Add("6.140", 33);
                        htReqSpecVersion.Add("6.141", 34);
                        htReqSpecVersion.Add("6.142", 35);
                        htReqSpecVersion.Add("6.143", 36);
                        htReqSpecVersion.Add("6.144", 37);
                        htReqSpecVersion.Add("6.145", 38);
                        htReqSpecVersion.Add("6.146", 39);
                        htReqSpecVersion.Add("6.147", 40);
                        htReqSpecVersion.Add("6.148", 41);
                        htReqSpecVersion.Add("6.149", 42);
                        htReqSpecVersion.Add("6.150", 43);
                        htReqSpecVersion.Add("6.151", 44);
                        

                    }
                    catch (Exception hashException)
                    {
                        // A failure while filling the table is only logged. The method still logs
                        // the table as loaded and keeps the RULE_SET values already assigned.
                        LoggerManager.Logger.Write_Error_Log("Exception in Hash Table loaded for APISpecversion : " + hashException.Message,1,log);
                    }

                    LoggerManager.Logger.Write_Info_Log("Hash Table loaded for APISpecversion",1,log);
                }

           }
                
            catch(Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in LOAD_RULE_SET : " + ex.Message ,1,log );
            }
       }

        #endregion
        #region Validate REQUEST Method
         /// <summary>
         /// Returns a valid result in three cases: the text matches none of the listed closing
         /// tags, the matched RULE_SET member is null, or anything throws here. This is because
         /// objValidationResult starts out valid and is only replaced by a GET_VALIDATION_RESULT
         /// result. flgGetAllErrorsAtOnce is passed through: false stops at the first error, true
         /// gathers every message.
         /// </summary>
         public VALIDATION_RESULT VALIDATE_REQUEST(string strPOSRequest , bool flgGetAllErrorsAtOnce)
        {
           VALIDATION_RESULT objValidationResult  = new VALIDATION_RESULT();
           objValidationResult .IsValidRequest = true ;

           try
           {
                // The test is a case-insensitive substring search for the closing root tag, tried
                // in this order, and the first hit wins. Each pattern begins with "</", so
                // </CLOSETRANSACTIONREQUEST> does not also match </TRANSREQUEST>.
                if(strPOSRequest .ToUpper().Contains("</SESSIONREQUEST>"))
                {
                    // If the XML does not deserialize, DeSerializeXmlRequest yields null.
                    // GET_VALIDATION_RESULT then validates a blank instance instead, so mandatory
                    // fields are reported as missing.
                    object objRequest = DeSerializeXmlRequest(strPOSRequest,typeof(SessionRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest ,RULE_SET.SessionRequest, flgGetAllErrorsAtOnce);
                }   
                else if(strPOSRequest .ToUpper().Contains("</CLOSETRANSACTIONREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APITransDetails.CloseTransactionRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.CloseTransactionRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</AESDKREGISTRATIONREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APIUtilityDetails.AESDKRegistrationRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.AESDKRegistrationRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</GETCARDBINREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APIGetDetails.GetCardBINRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.GetCardBINRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</TRANSREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APITransDetails.TransRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.TransRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</UPDATECARDREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(UpdateCardRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.UpdateCardRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</CCTTICKETDISPLAYREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APIShowDetails.BELTETRATicketDisplayRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.BELTETRATicketDisplayRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</SIGNATUREREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APIGetDetails.SignatureRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.SignatureRequest, flgGetAllErrorsAtOnce);
                }
                else if(strPOSRequest .ToUpper().Contains("</SHOWLISTREQUEST>"))
                {
                    object objRequest = DeSerializeXmlRequest(strPOSRequest, typeof(APIShowDetails.ShowListRequest));
                    objValidationResult = GET_VALIDATION_RESULT(objRequest, RULE_SET.ShowListRequest, flgGetAllErrorsAtOnce);
                }
                else
                {
                    // Unrecognized requests are only logged, and the caller still gets
                    // IsValidRequest true.
                    LoggerManager.Logger.Write_Info_Log("Request do not match in available validation options",1,log);    
                }
           }
           catch(Exception ex)
           {
               LoggerManager.Logger.Write_Error_Log("Exception in VALIDATE_REQUEST : " + ex.Message,1,log );
           }
           return objValidationResult ;
       }
         #endregion
    

        #region Serialize Deserialize Request
        /// <summary>
        /// Reads strPOSRequest with an XmlSerializer built for typeRequestClass. The root element
        /// has to match what that type maps to, or Deserialize throws. Any failure is logged and
        /// turned into null, which VALIDATE_REQUEST passes straight on to GET_VALIDATION_RESULT.
        /// </summary>
        public object DeSerializeXmlRequest(string strPOSRequest ,Type typeRequestClass)
        {
            try
            {
                object objRequest = Activator.CreateInstance(typeRequestClass);
                
                XmlSerializer xmlSerialize = null;
                xmlSerialize = new XmlSerializer (typeRequestClass);
                return xmlSerialize.Deserialize (new StringReader (strPOSRequest));
            }
            catch(Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Error in DeSerializeXmlRequest : " + ex.Message,1,log);
                return null ;
            }
        }
        #endregion


        #region GET_VALIDATION_RESULT

        /// <summary>
        /// Walks objRequest's public properties and checks each one against the same-named property
        /// of objValidationRules. That object has the same shape but holds rule strings in place of
        /// data. Nested objects and list items are checked by recursion, and their error text is
        /// appended to this result. With flgGetAllErrorsAtOnce false the first failing field
        /// returns at once; with true, all failures accumulate, one line each.
        /// </summary>
        public VALIDATION_RESULT GET_VALIDATION_RESULT(object objRequest, object objValidationRules,bool flgGetAllErrorsAtOnce = false)
        {

            VALIDATION_RESULT objValidationResult  = new VALIDATION_RESULT();
            objValidationResult .IsValidRequest = true ;
            // Starting from an empty string lets child and field messages be appended with +=.
            objValidationResult .ErrorsInRequest = string.Empty;  
            string strProperty = string.Empty;                      
        
            
        try
        {
                    // Null rules mean there is nothing to check. A missing rule subtree, or one
                    // trimmed by GetObjectForSpecVersion, passes as valid without the request
                    // being looked at.
                    if(objValidationRules == null)
                    {
                        return objValidationResult;
                    }
                    else
                    {
                        if(objRequest == null)
                        {
                            // A missing request object is replaced by a fresh instance of the
                            // rules' type, so its fields read as empty and mandatory ones still
                            // fail. For example, an absent nested block whose rules mark a field
                            // "M" yields "Mandatory data not entered for" that field.
                            objRequest = Activator.CreateInstance(objValidationRules.GetType());
    
                        }
                        
                        Type modelType = objRequest.GetType();

                        // Properties come from the request's runtime type and are then read from
                        // the rules object with the same PropertyInfo. That requires the rules
                        // object's type to declare each of those properties.
                        PropertyInfo[] properties = modelType.GetProperties();

                        foreach (PropertyInfo property in properties)
                        {

                            
                            // Any class outside the System namespace counts as a nested message
                            // object. String and List<T> both live under System, so they fall
                            // through to the branches below.
                            if (property.PropertyType.IsClass && !property.PropertyType.FullName.StartsWith("System."))
                            {
                                 VALIDATION_RESULT objChildValidationResult  = new VALIDATION_RESULT();
                                 // The child's rules come from the same property of the rules
                                 // object. If that value is null, the child call returns valid at
                                 // once.
                                 objChildValidationResult  = GET_VALIDATION_RESULT(property.GetValue(objRequest, null),property.GetValue(objValidationRules, null),flgGetAllErrorsAtOnce);

                                 if(objChildValidationResult.IsValidRequest == false )
                                 {
                                    objValidationResult.IsValidRequest = false;
                                    // Child messages are appended in property order, so when all
                                    // errors are gathered the text lists fields depth-first.
                                    objValidationResult.ErrorsInRequest += objChildValidationResult.ErrorsInRequest;

                                    if(flgGetAllErrorsAtOnce ==false )
                                        return objValidationResult;
                                 }
                            }
                            else if(property.PropertyType.FullName.ToUpper().Contains("SYSTEM.COLLECTIONS.GENERIC.LIST"))
                            {
                                // A List<T> property pairs every rule entry with every request
                                // item: two rule entries and three items run six child
                                // validations. When the request list is null, one blank instance
                                // per rule entry is validated instead, so mandatory fields inside
                                // are still reported. An empty request list runs no checks.
                                IList objChildRequest = (IList)property.GetValue(objRequest,null);
                                IList objChildValidationRule =(IList) property.GetValue(objValidationRules,null);

                                foreach(Object objValidationRule in objChildValidationRule)
                                {
                                    if(objChildRequest == null)
                                    {
                                        // The blank instance has the rule entry's type, so the
                                        // walk below sees every rule with an empty value beside
                                        // it.
                                        Object objReqInsideprops =Activator.CreateInstance(objValidationRule.GetType());    

                                        VALIDATION_RESULT objValidationResultInsideProps  = new VALIDATION_RESULT();
                                        objValidationResultInsideProps= GET_VALIDATION_RESULT(objReqInsideprops  ,objValidationRule ,flgGetAllErrorsAtOnce);

                                        if(objValidationResultInsideProps.IsValidRequest == false )
                                        {
                                            objValidationResult.IsValidRequest = false;
                                            objValidationResult.ErrorsInRequest += objValidationResultInsideProps.ErrorsInRequest;

                                            if(flgGetAllErrorsAtOnce ==false )
                                            return objValidationResult;
                                        }
                                    }
                                    else
                                    {

                                        foreach(Object objReqInsideprops in objChildRequest)
                                        {
                                            VALIDATION_RESULT objChildValidationResult  = new VALIDATION_RESULT();
                                            objChildValidationResult  = GET_VALIDATION_RESULT(objReqInsideprops  ,objValidationRule ,flgGetAllErrorsAtOnce);

                                            if(objChildValidationResult.IsValidRequest == false )
                                            {
                                                objValidationResult.IsValidRequest = false;
                                                objValidationResult.ErrorsInRequest += objChildValidationResult.ErrorsInRequest;

                                                if(flgGetAllErrorsAtOnce ==false )
                                                return objValidationResult;
                                            }
                                        }

                                    }
                                }
                          
                            }
                            else
                            {

                                try
                                {
                                    // A leaf rule is a string "pattern#flag#length" split on '#'.
                                    // The pattern is a regular expression, the flag is "M" for
                                    // mandatory or "O" for optional, and the length is "min~max"
                                    // or just "max". An empty or null rule skips the field. A rule
                                    // with fewer than three parts throws on the indexing; the
                                    // catch below logs it, and the walk moves to the next
                                    // property.
                                    string strRegex =Convert.ToString(property.GetValue(objValidationRules, null));
                                    if(!string.IsNullOrEmpty(strRegex))
                                    {

                                        
                                        strProperty = Convert.ToString(property.Name);
                                        string strTagName = Convert.ToString(property.Name);
                                        // Convert.ToString turns a null value into an empty
                                        // string, so the Length reads below never see null.
                                        string strTagValue = Convert.ToString(property.GetValue(objRequest, null));


                                        string[] arr;
                                        arr = strRegex.Split('#');

                                        string RegularExpressionToBetested = arr[0];
                                        string strIsMandatory= arr[1];  

                                        // These defaults, minimum 0 and maximum 999, only take
                                        // effect once the matching flag below is set.
                                        int intMinLength = 0;
                                        int intMaxLength =999;

                                        string strLength =string.Empty;

                                        bool blnIsRetriveLength = false;
                                        bool blnIsRetriveMaxLength = false;

                                        strLength= arr[2];

                                        if(!string.IsNullOrEmpty(strLength) && strLength.Contains("~"))
                                        {
                                            string[] arrLength;
                                            arrLength = strLength.Split('~');

                                            try
                                            {
                                                // For "2~10" the range becomes 2 to 10 and
                                                // blnIsRetriveLength turns on. Convert.ToInt16
                                                // accepts at most 32767. A part that is empty, not a
                                                // number, or out of range throws, the empty catch
                                                // swallows it, the flag stays off, and no length
                                                // check runs for this field.
                                                intMinLength =Convert.ToInt16(arrLength[0]);
                                                intMaxLength =Convert.ToInt16(arrLength[1]);    

                                                blnIsRetriveLength  = true;
                                            }
                                            catch(Exception)
                                            {
                                            
                                            }
                                        }
                                        else if(!string.IsNullOrEmpty(strLength))
                                        {
                                        
                                            try
                                            {
                                                // A single number such as "20" sets only the maximum
                                                // and turns on blnIsRetriveMaxLength. If it fails to
                                                // parse, both flags stay off.
                                                intMaxLength =Convert.ToInt16(strLength);    
                                                blnIsRetriveMaxLength  = true;
                                            }
                                            catch(Exception)
                                            {
                                            
                                            }
                                        }

                                        // An empty value fails with flag "M" and passes untouched
                                        // with "O". Any other flag text sends even an empty value
                                        // on to the length and pattern tests.
                                        if(strIsMandatory =="M" && string.IsNullOrEmpty(strTagValue))
                                        {
                                            objValidationResult.ErrorsInRequest += "Mandatory data not entered for " + strTagName +  "\n";
                                            objValidationResult.IsValidRequest = false;

                                            if(flgGetAllErrorsAtOnce ==false )
                                                return objValidationResult;
                                            
                                        }
                                        else if(strIsMandatory =="O" && string.IsNullOrEmpty(strTagValue))
                                        {
                                                //do nothing
                                        }
                                        else
                                        {
                                        
                                            // At most one of the three checks reports per field,
                                            // because a length failure skips the pattern test.
                                            // With rule "^[0-9]+$#M#2~4": "12345" fails on length
                                            // with range 2 to 4, "ab" passes length but fails the
                                            // pattern, and "123" passes both.
                                            if ((strTagValue.Length > intMaxLength || strTagValue.Length < intMinLength) && blnIsRetriveLength ==true)
                                            {
                                                        
                                                        objValidationResult.ErrorsInRequest += "Invalid Length for Data Input " + strTagName + ", expected length range from " + intMinLength + " to " + intMaxLength +"\n";
                                                        objValidationResult.IsValidRequest = false;

                            
                                                        if(flgGetAllErrorsAtOnce ==false )
                                                          return objValidationResult;
                                   

                                            }
                                            else if (strTagValue.Length> intMaxLength && blnIsRetriveMaxLength==true)
                                            {
                                                      
                                                        // With a single maximum, such as "^.*$#O#5", a
                                                        // 6-character value fails and the message quotes 5.
                                                        // There is no lower bound in this form.
                                                        objValidationResult.ErrorsInRequest += "Invalid Length for Data Input " + strTagName + ", expected maximum length : " + intMaxLength +"\n";
                                                        objValidationResult.IsValidRequest = false;

                            
                                                        if(flgGetAllErrorsAtOnce ==false )
                                                          return objValidationResult;
                                  

                                            }
                                            else
                                            {
                                                        // Regex.Match searches anywhere in the value and
                                                        // ignores case. A pattern therefore needs its own ^
                                                        // and $ anchors to constrain the whole value;
                                                        // "[0-9]" alone accepts "a1".
                                                        Match mResultMC = Regex.Match(strTagValue, RegularExpressionToBetested, RegexOptions.IgnoreCase);
                                                        if (!mResultMC.Success)
                                                        {
                                                                objValidationResult.ErrorsInRequest += "Invalid Data Input for " + strTagName +  "\n";
                                                                objValidationResult.IsValidRequest = false;

                                                                if(flgGetAllErrorsAtOnce ==false )
                                                                    return objValidationResult;
                                           
                                                        }

                                            }
                                        }
                                    }
                                }
                                catch(Exception ex)
                                {
                                  // An exception in one leaf is logged and the walk moves on to
                                  // the next property, with no error text added for that field.
                                  LoggerManager.Logger.Write_Error_Log("Exception in GET_VALIDATION_RESULT : " + ex.Message,1,log );
                                }
                            }
                        }

                       
                   }
                }

                catch(Exception ex)
                {
                    // An exception outside a leaf ends the walk, for example a null rule list hit
                    // by the foreach above. The result keeps the errors gathered before that
                    // point.
                    LoggerManager.Logger.Write_Error_Log("Outer ==> Exception in GET_VALIDATION_RESULT : " + ex.Message,1,log );
                }

            return objValidationResult ;

        }

     #endregion


     #region GetRuleSetForSpecVersion
     /// <summary>
     /// Typed wrapper: boxes the rule set, runs the dispatch below and casts the result back to the
     /// caller's type. The null returned from the dispatcher's catch casts to null for class types.
     /// </summary>
     public T GetRuleSetForSpecVersion<T>(string strSpecVer, T objRequestRuleSet) => (T)GetRuleSetForSpecVersion(strSpecVer, (object)objRequestRuleSet);

     /// <summary>
     /// Returns one of three things: the rule set trimmed for the resolved version, the same object
     /// unchanged when no class-name test matches, or null if resolving or dispatch throws. Each
     /// branch casts to the exact class so that overload resolution picks that class's
     /// GetObjectForSpecVersion.
     /// </summary>
     public object GetRuleSetForSpecVersion(string strSpecVer , object objRequestRuleSet)
     {
            try
            {
                

                string strAESDKSpecVersion = string.Empty;
                if (!string.IsNullOrEmpty(strSpecVer))
                {

                    // The resulting string is used as a key into htReqSpecVersion, so it has to
                    // equal one of the strings LOAD_RULE_SET added. An empty strSpecVer falls back
                    // to the configured ADSDKSPECVERSION through the same call.
                    strAESDKSpecVersion = ServiceManager.UtilityManager.GlobalVar.SpecVersionChanges(strSpecVer);

                }
                else
                {
                    strAESDKSpecVersion = ServiceManager.UtilityManager.GlobalVar.SpecVersionChanges(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDKSPECVERSION);
                }


                // The class name is the text after the last '.' of the type's name. A null
                // objRequestRuleSet throws here, and the method returns null.
                string strClassName = objRequestRuleSet.GetType().ToString().Substring(objRequestRuleSet.GetType().ToString().LastIndexOf('.')+1);
              
                  
                  if (strClassName.Contains("SessionRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (SessionRequest)objRequestRuleSet);
                  }
                   // Tests use Contains, so order matters. CancelLastTransRequest has to be tested
                   // before TransRequest, because the longer name contains the shorter one.
                   if (strClassName.Contains("CancelLastTransRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APITransDetails.CancelLastTransRequest)objRequestRuleSet);
                 }if (strClassName.Contains("TransRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APITransDetails.TransRequest)objRequestRuleSet);
                 }if (strClassName.Contains("GetCardBINRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.GetCardBINRequest)objRequestRuleSet);
                 }if (strClassName.Contains("CloseTransactionRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APITransDetails.CloseTransactionRequest)objRequestRuleSet);
                 }
                   if (strClassName.Contains("GetStatusRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.GetStatusRequest)objRequestRuleSet);
                 }
                 if (strClassName.Contains("GetUserInputRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.GetUserInputRequest)objRequestRuleSet);
                 }if (strClassName.Contains("GetSignatureStatusRequest"))
                  {
                      // GetSignatureStatusRequest is tested before SignatureRequest for the same
                      // reason: its name contains "SignatureRequest".
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.GetSignatureStatusRequest)objRequestRuleSet);
                 }if (strClassName.Contains("SignatureRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.SignatureRequest)objRequestRuleSet);
                 }if (strClassName.Contains("GetAccountLookupRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIPLCCDetails.GetAccountLookupRequest)objRequestRuleSet);
                 }if (strClassName.Contains("BELTETRATicketDisplayRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIShowDetails.BELTETRATicketDisplayRequest)objRequestRuleSet);
                 }    if (strClassName.Contains("EmailOptionRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIShowDetails.EmailOptionRequest)objRequestRuleSet);
                 }if (strClassName.Contains("ByPassScreenRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIShowDetails.ByPassScreenRequest)objRequestRuleSet);
                 }if (strClassName.Contains("ShowListRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIShowDetails.ShowListRequest)objRequestRuleSet);
                 }    if (strClassName.Contains("ShowScreenRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIShowDetails.ShowScreenRequest)objRequestRuleSet);
                 }                                                             
                  if (strClassName.Contains("CalibrateBELTETRARequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.CalibrateBELTETRARequest)objRequestRuleSet);
                 }if (strClassName.Contains("BELTETRAConfigurationRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.BELTETRAConfigurationRequest)objRequestRuleSet);
                 }
                 if (strClassName.Contains("FloorLimitOverrideRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.FloorLimitOverrideRequest)objRequestRuleSet);
                 }if (strClassName.Contains("GetStoredBatchRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.GetStoredBatchRequest)objRequestRuleSet);
                 }if (strClassName.Contains("OtherAmountRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.OtherAmountRequest)objRequestRuleSet);
                 }if (strClassName.Contains("PosFeaturedListRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.PosFeaturedListRequest)objRequestRuleSet);
                 }if (strClassName.Contains("RestartBELTETRARequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.RestartBELTETRARequest)objRequestRuleSet);
                 }if (strClassName.Contains("SetCashBackLimitRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.SetCashBackLimitRequest)objRequestRuleSet);
                 }if (strClassName.Contains("SetLimitRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.SetLimitRequest)objRequestRuleSet);
                 }if (strClassName.Contains("UploadStoredBatchRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.UploadStoredBatchRequest)objRequestRuleSet);
                 }if (strClassName.Contains("PLCCApplicationRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIPLCCDetails.PLCCApplicationRequest)objRequestRuleSet);
                 }                                                                              

                  if (strClassName.Contains("GetBillerTokenRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.GetBillerTokenRequest)objRequestRuleSet);
                  }
                  if (strClassName.Contains("GetSessionTokenRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.GetSessionTokenRequest)objRequestRuleSet);
                  }
                  if (strClassName.Contains("SetStaticIPAddrRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.SetStaticIPAddrRequest)objRequestRuleSet);
                  }
                   if (strClassName.Contains("OrderRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIGetDetails.OrderRequest)objRequestRuleSet);
                  }
                 if (strClassName.Contains("LaneRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.LaneRequest)objRequestRuleSet);
                  }     if (strClassName.Contains("GetConfigParamRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.GetConfigParamRequest)objRequestRuleSet);
                  }                         
                   if (strClassName.Contains("SetConfigParamRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.SetConfigParamRequest)objRequestRuleSet);
                  }   
                  if (strClassName.Contains("DeRegistrationRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.DeRegistrationRequest)objRequestRuleSet);
                  }                                                                                                                                        
                   if (strClassName.Contains("AESDKRegistrationRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.AESDKRegistrationRequest)objRequestRuleSet);
                  }                                                                                                                                        
                   if (strClassName.Contains("DeviceDataRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.DeviceDataRequest)objRequestRuleSet);
                  }                                                                                                                                        
                  if (strClassName.Contains("DeviceOperationRequest"))
                  {
                      return GetObjectForSpecVersion(strAESDKSpecVersion, (APIUtilityDetails.DeviceOperationRequest)objRequestRuleSet);
                  }                                                                                                                                                                                                
                // A rule set whose class name matches no test comes back as passed in, with no
                // version trimming.
                return objRequestRuleSet;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in GetRuleSetForSpecVersion : " + ex.Message,1,log);
                return null;
            }
            
     }

     /// <summary>
     /// Trims in place and returns the same object. Below "6.117" (rank 11), both the
     /// SubWalletIdentifier and ADSDKSpecVer rules are dropped. From there up to before "6.12"
     /// (rank 13), only ADSDKSpecVer is dropped; for example "6.118", rank 12, falls in that band.
     /// A version missing from htReqSpecVersion throws on the lookup, is logged at info level, and
     /// leaves the rule set as it was.
     /// </summary>
     public APIGetDetails.GetBillerTokenRequest GetObjectForSpecVersion(string dblSpecVer, APIGetDetails.GetBillerTokenRequest objGetBillerTokenRequestRuleset)
     {
         try {
             if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.117"].ToString()))
             {
                 objGetBillerTokenRequestRuleset.SubWalletIdentifier = null;
                 objGetBillerTokenRequestRuleset.ADSDKSpecVer = null;
             }
             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.12"].ToString()))
             {
                 objGetBillerTokenRequestRuleset.ADSDKSpecVer = null;
             }
         } catch(Exception ex) { log.Info("Exception in AESDK spec validations -" + ex.Message); }

         return objGetBillerTokenRequestRuleset;
     }

     /// <summary>
     /// Uses the same bands as the GetBillerTokenRequest overload, except that ProcessorPayerId is
     /// also dropped below "6.117". For "6.115" (rank 9), all three rules are cleared.
     /// </summary>
     public APIGetDetails.GetSessionTokenRequest GetObjectForSpecVersion(string dblSpecVer, APIGetDetails.GetSessionTokenRequest objGetSessionTokenRequestRuleset)
     {
         try { 
             if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.117"].ToString()))
             {
                 objGetSessionTokenRequestRuleset.SubWalletIdentifier = null;
                 objGetSessionTokenRequestRuleset.ProcessorPayerId = null;
                 objGetSessionTokenRequestRuleset.ADSDKSpecVer = null;
             }
             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.12"].ToString()))
             {
                 objGetSessionTokenRequestRuleset.ADSDKSpecVer = null;
             }
         } catch (Exception ex) { log.Info("Exception in AESDK spec validations -" + ex.Message); }

         return objGetSessionTokenRequestRuleset;
     }

     /// <summary>
     /// OrderRequest rules come back unchanged for every version.
     /// </summary>
     public APIGetDetails.OrderRequest GetObjectForSpecVersion(string dblSpecVer, APIGetDetails.OrderRequest objOrderRequestRuleset)
     {
       
         return objOrderRequestRuleset;
     }

     /// <summary>
     /// Each band clears the rules for fields that start at its upper-bound version or later, so
     /// older versions drop more. Below "6.10" (rank 3) all nine listed rules go. Below "6.11"
     /// TokenType is kept, and below "6.113" CardExpiryDate and AlternatePaymentMatrix are kept as
     /// well. From "6.127" (rank 20) on, nothing is cleared. The else-if chain stops at the first
     /// band the version's rank falls under.
     /// </summary>
     public SessionRequest GetObjectForSpecVersion(string dblSpecVer, SessionRequest objSessionRequestRuleset)
     {
         try
         {
             if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.10"].ToString()))
             {
                 objSessionRequestRuleset.TokenType = null;
                 objSessionRequestRuleset.CardExpiryDate = null;
                 objSessionRequestRuleset.AlternatePaymentMatrix = null;
                 objSessionRequestRuleset.SubCardType = null;
                 objSessionRequestRuleset.CardTypeSupport = null; 
                 objSessionRequestRuleset.CardTypeDisclaimer = null; 
                 objSessionRequestRuleset.ADSDKSpecVer = null;
                 objSessionRequestRuleset.ECOMMFingerPrintInfo = null; 
                 objSessionRequestRuleset.LanguageIndicator = null; 
             }
             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.11"].ToString()))
             {
                 objSessionRequestRuleset.CardExpiryDate = null;
                 objSessionRequestRuleset.AlternatePaymentMatrix = null;
                 objSessionRequestRuleset.SubCardType = null;
                 objSessionRequestRuleset.CardTypeSupport = null;
                 objSessionRequestRuleset.CardTypeDisclaimer = null;
                 objSessionRequestRuleset.ADSDKSpecVer = null;
                 objSessionRequestRuleset.ECOMMFingerPrintInfo = null;
                 objSessionRequestRuleset.LanguageIndicator = null;
             }
             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.113"].ToString()))
             {
                 objSessionRequestRuleset.SubCardType = null;
                 objSessionRequestRuleset.CardTypeSupport = null;
                 objSessionRequestRuleset.CardTypeDisclaimer = null;
                 objSessionRequestRuleset.ADSDKSpecVer = null;
                 objSessionRequestRuleset.ECOMMFingerPrintInfo = null;
                 objSessionRequestRuleset.LanguageIndicator = null;
             }
             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.116"].ToString()))
             {
                 // For "6.115" (rank 9) the earlier tests fail, since 9 is not below 3, 4 or 7.
                 // This band then clears five rules and keeps TokenType, CardExpiryDate,
                 // AlternatePaymentMatrix and SubCardType.
                 objSessionRequestRuleset.CardTypeSupport = null;
                 objSessionRequestRuleset.CardTypeDisclaimer = null;
                 objSessionRequestRuleset.ADSDKSpecVer = null;
                 objSessionRequestRuleset.ECOMMFingerPrintInfo = null;
                 objSessionRequestRuleset.LanguageIndicator = null;
             }
             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.12"].ToString()))
             {
                 objSessionRequestRuleset.ADSDKSpecVer = null;
                 objSessionRequestRuleset.ECOMMFingerPrintInfo = null;
                 objSessionRequestRuleset.LanguageIndicator = null;
             }

             else if (Int32.Parse(htReqSpecVersion[dblSpecVer].ToString()) < Int32.Parse(htReqSpecVersion["6.127"].ToString()))
             {
                 // Versions from "6.12" up to before "6.127", such as "6.125" at rank 18, lose
                 // only the ECOMMFingerPrintInfo and LanguageIndicator rules.
                 objSessionRequestRuleset.ECOMMFingerPrintInfo = null;
                 objSessionRequestRuleset.LanguageIndicator = null;
             }
         } catch (Exception ex) { log.Info("Exception in AESDK spec validations -" + ex.Message); }
         return objSessionRequestRuleset;
     }

     #endregion
    }
}
