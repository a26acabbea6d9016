using System;
using System.Collections;
using static TransactionManager.MessageBuilder.APIUtilityDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using static TransactionManager.MessageBuilder.APIGetDetails;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;
using log4net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Message Builder class for AES/API in XML Format
    /// </summary>
    public partial class APIXmlReqMsgBuilder
    {
        #region <<Build AESDK prepareTransactionRequest() method XML>>

        /// <summary>
        /// Build XML Request for DeRegistration
        /// </summary>
        public string BuildDeRegistrationRequest(DeRegistrationRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Stays empty unless a branch below assigns it, so a failed validation returns an
            // empty string and the caller must check objValidationResult.IsValidRequest.
            string strRequest = string.Empty;
            // The timestamp handed to BuildBELTETRARequest is month, day, four-digit year, then
            // the hour on the 12-hour "hh" clock, minutes and seconds, with no separators.
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            Dictionary<string, string> dicRequest = new Dictionary<string, string>();
            try
            {
                // The DeRegistrationRequest rule set goes through RULE_SET.Clone and then
                // GetRuleSetForSpecVersion with the caller's spec version. The result of that pair
                // is what the request is validated against.
                object clonedClass = RULE_SET.Clone(RULE_SET.DeRegistrationRequest);
                clonedClass = this.ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, clonedClass);

                // The ref argument is replaced by the engine's result, so anything the caller put
                // in it beforehand is discarded.
                objValidationResult = this.ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, clonedClass);
                if (objValidationResult.IsValidRequest)
                {
                    string strJParam = string.Empty;
                    // Only the deregistration mode goes into the JParam block.
                    // BuildJSONParamString's output is placed between the braces of
                    // "&JParam={...}" in both branches below.
                    dicRequest.Add("303.4", objRequest.DeRegistrationMode);
                    strJParam = BuildJSONParamString(dicRequest);

                    // Training mode builds the request straight from the caller's fields, with no
                    // database lookup and no check that a serial number was given.
                    if (AESDK_CONFIG.TRAINING_MODE)
                    {
                        strRequest = "<DeRegistrationRequest>&POSID=" + objRequest.POSID +
                                    "&APPID=" + objRequest.APPID +
                                    "&CCTID=" + objRequest.CCTID +
                                    "&ClerkID=" + objRequest.ClerkID +
                                    "&MerchantId=" + objRequest.MacAddress +
                                    "&TerminalId=" + objRequest.TerminalId +
                                    "&SerialNumber=" + objRequest.SerialNumber +
                                    "&MacID=" + objRequest.MacAddress +
                                    "&CorporateID=" + objRequest.CorporateID +
                                    "&RegisterName=" + objRequest.RegisterName +
                                    "&ThreadID=</DeRegistrationRequest>&AdditionalInfo=&JParam={" + strJParam + "}";

                        // Both the training and the live branch wrap the body with the code "00".
                        strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo);
                    }
                    else if (!string.IsNullOrEmpty(objRequest.SerialNumber))
                    {
                        // Outside training mode the serial number must already exist in the
                        // database. With no serial number at all, neither branch runs, and an
                        // empty string comes back while the validation result still says valid.
                        DbHandler objDbHandler = new DbHandler();
                        bool isSerialIdExists = objDbHandler.IsSerialIDExists(objRequest.SerialNumber, intClientNo);
                        if (isSerialIdExists)
                        {
                            // Mode "2" resets Reserved3 to "0" for this serial before the lookup.
                            // A failed update is only logged, and the request is still built and
                            // sent.
                            if (objRequest.DeRegistrationMode == "2")
                            {
                                ClSQLiteHelper objSqliteHelper = new ClSQLiteHelper();
                                Dictionary<string, string> Columns = new Dictionary<string, string>();
                                Columns.Add("Reserved3", "0");
                                // Single quotes are doubled so the serial stays inside the SQL
                                // string literal. For example, a value A'B becomes A''B in the
                                // WHERE clause.
                                bool isupdated = objSqliteHelper.Update("tblTIDSetup", Columns, "SerialID='" + objRequest.SerialNumber.Replace("'", "''") + "'");
                                if (isupdated)
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Received DeRegistrationMode as 2, Update Reserved3 column value to 0 against serial number : " + objRequest.SerialNumber);
                                }
                                else
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Received DeRegistrationMode as 2, Reserved3 column value not updated against serial number : " + objRequest.SerialNumber);
                                }
                            }

                            DataTable dtDataFromDB = new DataTable();
                            // The lookup only matches rows whose ConnectionType is 'TCP'. A serial
                            // that IsSerialIDExists accepts may therefore return no row here.
                            string strSQuery = "SELECT MID,TID,SerialID,MacAddress,MachineName FROM tblTIDSetup WHERE ConnectionType='TCP' AND SerialID='" + objRequest.SerialNumber.Replace("'", "''") + "'";
                            ClSQLiteHelper objClsqliteHelper = new ClSQLiteHelper();
                            dtDataFromDB = objClsqliteHelper.GetDataTable(strSQuery);

                            string strMACID = "";
                            string strTID = "";
                            string strMID = "";
                            string strSerialNumber = "";
                            string strRegisterName = "";
                            // With no matching row, all five identity fields stay empty strings
                            // and the request is still built with blank values.
                            if (dtDataFromDB.Rows.Count > 0)
                            {
                                strTID = dtDataFromDB.Rows[0]["TID"].ToString();
                                strMID = dtDataFromDB.Rows[0]["MID"].ToString();
                                strMACID = dtDataFromDB.Rows[0]["MacAddress"].ToString();
                                strSerialNumber = dtDataFromDB.Rows[0]["SerialID"].ToString();
                                strRegisterName = dtDataFromDB.Rows[0]["MachineName"].ToString();
                            }
                            // POSID, APPID, CCTID, ClerkID and CorporateID come from the caller.
                            // MerchantId, TerminalId, SerialNumber, MacID and RegisterName come
                            // from the stored tblTIDSetup row.
                            strRequest = "<DeRegistrationRequest>&POSID=" + objRequest.POSID +
                                    "&APPID=" + objRequest.APPID +
                                    "&CCTID=" + objRequest.CCTID +
                                    "&ClerkID=" + objRequest.ClerkID +
                                    "&MerchantId=" + strMID +
                                    "&TerminalId=" + strTID +
                                    "&SerialNumber=" + strSerialNumber +
                                    "&MacID=" + strMACID +
                                    "&CorporateID=" + objRequest.CorporateID +
                                    "&RegisterName=" + strRegisterName +
                                    "&ThreadID=</DeRegistrationRequest>&AdditionalInfo=&JParam={" + strJParam + "}";

                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo);
                        }
                        else
                        {
                            // An unknown serial number is turned into a validation failure, so the
                            // caller sees IsValidRequest false with this message and receives an
                            // empty string.
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BuildDeRegistrationRequest SerialNumber doesn't exist in DB");
                            objValidationResult.IsValidRequest = false;
                            objValidationResult.ErrorsInRequest = "SerialNumber doesn't exist in Db";
                        }
                    }
                }
                else
                {
                    // On this path ErrorsInRequest holds whatever the validation engine reported,
                    // and the method returns an empty string.
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BuildDeRegistrationRequest SerialNumber doesn't exist");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and marks the request invalid. If BuildBELTETRARequest
                // was the call that threw, strRequest still holds the unwrapped body and is
                // returned as is.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildDeRegistrationRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Build XML Request for AESDKRegistration
        /// </summary>
        public string BuildAESDKRegistrationRequest(AESDKRegistrationRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Same pattern as deregistration but with no database step. Every field comes from the
            // caller, and the JParam block is left empty.
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                // Validation uses the AESDKRegistrationRequest rule set, adjusted for the
                // request's spec version.
                object clonedClass = RULE_SET.Clone(RULE_SET.AESDKRegistrationRequest);
                clonedClass = this.ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, clonedClass);

                objValidationResult = this.ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, clonedClass);
                if (objValidationResult.IsValidRequest)
                {
                    // Values are concatenated as given, with no escaping. A value containing "&"
                    // or "<" therefore becomes part of the frame's delimiters.
                    strRequest = "<AESDKRegistrationRequest>&POSID=" + objRequest.POSID +
                                "&ADSDKSpecVer=" + objRequest.ADSDKSpecVer +
                                "&SessionId=" + objRequest.SessionId +
                                "&CorpID=" + objRequest.CorpID +
                                "&Environment=" + objRequest.Environment +
                                "&RegistrationFlag=" + objRequest.RegistrationFlag +
                                "&PrimaryUrl=" + objRequest.PrimaryUrl +
                                "&SecondaryUrl=" + objRequest.SecondaryUrl +
                                "&CommunicationType=" + objRequest.CommunicationType +
                                "&ConfigFilePath=" + objRequest.ConfigFilePath +
                                "&ThreadID=</AESDKRegistrationRequest>&AdditionalInfo=&JParam={}";

                    // The body is wrapped with code "00" and the timestamp taken at the start of
                    // the method.
                    strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, IsValidRequest is set to false, and the string returned
                // is either empty or the unwrapped body.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildAESDKRegistrationRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Build XML Request for BELTETRA Configuration Request
        /// </summary>
        private string BuildBELTETRAConfigurationRequest(BELTETRAConfigurationRequest objRequest, string strRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Unlike the other builders, this method returns a complete response built by
            // ClXMLRespMsgBuilder, not a frame to send on. strRequest is the caller's raw request
            // text, which is echoed into that response.
            string strcctRequest = string.Empty;
            ClXMLRespMsgBuilder xmlRespBuilder = new ClXMLRespMsgBuilder();
            DbHandler objDbHandler = new DbHandler();

            // While SetBELTETRAConfigurationInProcess is set, the request is declined with 40001
            // before any validation or file or database work.
            if (SetBELTETRAConfigurationInProcess)
            {
                string response = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", "DECLINED - Set BELTETRAConfiguration already InProcess");
                // IsValidRequest is set to true on purpose here and in the not-registered case,
                // because the decline travels inside the returned response, not through the
                // validation result.
                objValidationResult.IsValidRequest = true;
                return response;
            }

            // In POS-driven registration mode the SDK has to be registered first. Otherwise the
            // request is answered with 40019.
            if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !AESDK_CONFIG.IS_REGISTERED)
            {
                string response = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40019", "AESDK NOT REGISTERED");
                objValidationResult.IsValidRequest = true;
                return response;
            }

            try
            {
                // The same folder rule appears in WriteDataIntoFile: use ADSDK_DLL_PATH with a
                // trailing backslash, or fall back to the application base directory.
                string strDLLPath = string.Empty;
                if (!string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    strDLLPath = AESDK_CONFIG.ADSDK_DLL_PATH + "\\";
                }
                else
                {
                    strDLLPath = AppDomain.CurrentDomain.BaseDirectory;
                }

                ////Load rule set
                this.ObjValidationEngine.LOAD_RULE_SET(strDLLPath);
                // Only this builder reloads the rule set from disk, using the folder chosen above,
                // before it clones the BELTETRAConfigurationRequest rules.
                object clonedClass = RULE_SET.Clone(RULE_SET.BELTETRAConfigurationRequest);
                clonedClass = this.ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, clonedClass);

                objValidationResult = this.ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, clonedClass);
                if (objValidationResult.IsValidRequest)
                {
                    // Maps each CCTID to its CCTIP. It is used to reject duplicates in the request
                    // and later to write termconfig.cfg.
                    Hashtable htbllist = new Hashtable();
                    string strBELTETRAId = string.Empty;
                    String strCCTIP = String.Empty;

                    if (objRequest.BELTETRAConfiguration != null && objRequest.BELTETRAConfiguration.BELTETRADetails != null)
                    {
                        // The upper bound is Count - 1, so an empty list skips the loop and the
                        // method goes on with an empty table.
                        for (int beltetraIterator = 0; beltetraIterator <= (Convert.ToInt32(objRequest.BELTETRAConfiguration.BELTETRADetails.Count) - 1); beltetraIterator++)
                        {
                            strBELTETRAId = objRequest.BELTETRAConfiguration.BELTETRADetails[beltetraIterator].CCTID;
                            strCCTIP = objRequest.BELTETRAConfiguration.BELTETRADetails[beltetraIterator].CCTIP;

                            // CCTID is tested before CCTIP. For example, entries (A, IP1), (A,
                            // IP2) are declined as a duplicate CCTID, while (A, IP1), (B, IP1) are
                            // declined as a duplicate CCTIP.
                            if (htbllist.ContainsKey(strBELTETRAId) == false)
                            {
                                if (htbllist.ContainsValue(strCCTIP) == false)
                                {
                                    htbllist.Add(strBELTETRAId, strCCTIP);
                                }
                                else
                                {
                                    // Rejecting a duplicate returns at once. No file or database
                                    // change has happened yet, and objValidationResult keeps the
                                    // engine's valid result.
                                    strcctRequest = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", "DECLINED - Received duplicate CCTIP in the request.");
                                    return strcctRequest;
                                }
                            }
                            else
                            {
                                strcctRequest = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", "DECLINED - Received duplicate CCTID in the request.");
                                return strcctRequest;
                            }

                        }
                    }

                    // ConfigurationType "2" or "02" does not write termconfig.cfg, and every other
                    // type, including unrecognised ones, does.
                    if (objRequest.ConfigurationType != "2" && objRequest.ConfigurationType != "02")
                    {
                        // An empty or missing BELTETRADetails list still writes the file, which then
                        // holds no terminal lines.
                        WriteDataIntoFile(htbllist);
                    }
                    // Any rows already in tblStaticBELTETRAConfiguration are deleted before the
                    // inserts below, so each accepted request replaces the stored set instead of
                    // adding to it.
                    ClSQLiteHelper objClsqliteHelper = new ClSQLiteHelper();
                    int intStaticBELTETRARecords = objDbHandler.GetTotalCountInStaticBELTETRAConfiguration();
                    if (intStaticBELTETRARecords > 0)
                    {
                        string strSQuery = "DELETE from tblStaticBELTETRAConfiguration";
                        // A result of zero rows is only logged. The method carries on with the
                        // inserts.
                        int intResult = objClsqliteHelper.ExecuteNonQuery(strSQuery);

                        if (intResult > 0)
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "[BuildBELTETRAConfigurationRequest] Records deleted successfully from StaticBELTETRAConfiguration Setup for AESDK");
                        else
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "[BuildBELTETRAConfigurationRequest] Record deletion failed from StaticBELTETRAConfiguration Setup for AESDK as No Records will be there or Error Occurred while deletion");
                    }

                    // Holds only the result of the last insert attempted. An earlier failed insert
                    // followed by a successful one leaves it true.
                    bool IsConfigAdd = false;
                    // Type 2 rows are stored with Status "0", while types 1 and 3 use "1". Apart
                    // from that, the three branches fill the row the same way.
                    if (objRequest.ConfigurationType == "2" || objRequest.ConfigurationType == "02")//Continous(2) or daily till success(2) 
                    {
                        // BELTETRAConfiguration is null-checked here as in the loop above; a missing
                        // block is treated like an empty terminal list.
                        if (objRequest.BELTETRAConfiguration != null && objRequest.BELTETRAConfiguration.BELTETRADetails != null && objRequest.BELTETRAConfiguration.BELTETRADetails.Count > 0)
                        {
                            foreach (var item in objRequest.BELTETRAConfiguration.BELTETRADetails)
                            {
                                // A CCTID that still has a stored row is logged and skipped
                                // without updating it, which leaves IsConfigAdd as it was.
                                int intCount = objDbHandler.GetTotalCountInStaticBELTETRAConfiguration(item.CCTID);
                                if (intCount > 0)
                                {
                                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[BuildBELTETRAConfigurationRequest] [ConfigurationType-02] Can Not Add Record in Database as record is already present for CCTID = " + item.CCTID);
                                }
                                else
                                {
                                    ClStaticBELTETRAConfiguration cctconfiguration = new ClStaticBELTETRAConfiguration();
                                    cctconfiguration.POSID = objRequest.POSID;
                                    cctconfiguration.ADSDKSpecVer = objRequest.ADSDKSpecVer;
                                    // ClerkID is always stored as "111", whatever clerk sent the
                                    // request.
                                    cctconfiguration.ClerkID = "111";
                                    cctconfiguration.CCTID = item.CCTID;
                                    cctconfiguration.CCTIP = item.CCTIP;
                                    cctconfiguration.DNS1Address = objRequest.DNS1Address;
                                    cctconfiguration.DNS2Address = objRequest.DNS2Address;
                                    cctconfiguration.GatewayAddress = objRequest.GatewayAddress;
                                    cctconfiguration.SubnetMaskAddress = objRequest.SubnetMaskAddress; ;
                                    cctconfiguration.Status = "0";
                                    cctconfiguration.AutoInstallationStatus = "0";
                                    cctconfiguration.ConfigurationType = objRequest.ConfigurationType;
                                    // DNS, gateway and subnet values are taken from the request
                                    // level, so every terminal row in one request gets the same
                                    // network settings.
                                    IsConfigAdd = objDbHandler.InsertBELTETRAConfigurationData(cctconfiguration, intClientNo);
                                }
                            }
                        }

                    }
                    else if (objRequest.ConfigurationType == "1" || objRequest.ConfigurationType == "01")//once
                    {
                        // Type 1 is handled like type 2 except for the status value, and a failed
                        // insert here does not change the response.
                        if (objRequest.BELTETRAConfiguration != null && objRequest.BELTETRAConfiguration.BELTETRADetails != null && objRequest.BELTETRAConfiguration.BELTETRADetails.Count > 0)
                        {
                            foreach (var item in objRequest.BELTETRAConfiguration.BELTETRADetails)
                            {
                                int intCount = objDbHandler.GetTotalCountInStaticBELTETRAConfiguration(item.CCTID);
                                if (intCount > 0)
                                {
                                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[BuildBELTETRAConfigurationRequest] [ConfigurationType-01]-Can Not Add Record in Database as record is already present for CCTID = " + item.CCTID);
                                }
                                else
                                {
                                    ClStaticBELTETRAConfiguration cctconfiguration = new ClStaticBELTETRAConfiguration();
                                    cctconfiguration.POSID = objRequest.POSID;
                                    cctconfiguration.ADSDKSpecVer = objRequest.ADSDKSpecVer;
                                    cctconfiguration.ClerkID = "111";
                                    cctconfiguration.CCTID = item.CCTID;
                                    cctconfiguration.CCTIP = item.CCTIP;
                                    cctconfiguration.DNS1Address = objRequest.DNS1Address;
                                    cctconfiguration.DNS2Address = objRequest.DNS2Address;
                                    cctconfiguration.GatewayAddress = objRequest.GatewayAddress;
                                    cctconfiguration.SubnetMaskAddress = objRequest.SubnetMaskAddress; ;
                                    // Status "1" for this type, while type 2 uses "0".
                                    cctconfiguration.Status = "1";
                                    cctconfiguration.AutoInstallationStatus = "0";
                                    cctconfiguration.ConfigurationType = objRequest.ConfigurationType;
                                    IsConfigAdd = objDbHandler.InsertBELTETRAConfigurationData(cctconfiguration, intClientNo);
                                }
                            }
                        }

                    }
                    else if (objRequest.ConfigurationType == "03" || objRequest.ConfigurationType == "3")
                    {
                        // Type 3 fills rows exactly as type 1 does, including Status "1".
                        if (objRequest.BELTETRAConfiguration != null && objRequest.BELTETRAConfiguration.BELTETRADetails != null && objRequest.BELTETRAConfiguration.BELTETRADetails.Count > 0)
                        {
                            foreach (var item in objRequest.BELTETRAConfiguration.BELTETRADetails)
                            {
                                int intCount = objDbHandler.GetTotalCountInStaticBELTETRAConfiguration(item.CCTID);
                                if (intCount > 0)
                                {
                                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[BuildBELTETRAConfigurationRequest] [ConfigurationType-03]-Can Not Add Record in Database as record is already present for CCTID = " + item.CCTID);
                                }
                                else
                                {
                                    ClStaticBELTETRAConfiguration cctconfiguration = new ClStaticBELTETRAConfiguration();
                                    cctconfiguration.POSID = objRequest.POSID;
                                    cctconfiguration.ADSDKSpecVer = objRequest.ADSDKSpecVer;
                                    cctconfiguration.ClerkID = "111";
                                    cctconfiguration.CCTID = item.CCTID;
                                    cctconfiguration.CCTIP = item.CCTIP;
                                    cctconfiguration.DNS1Address = objRequest.DNS1Address;
                                    cctconfiguration.DNS2Address = objRequest.DNS2Address;
                                    cctconfiguration.GatewayAddress = objRequest.GatewayAddress;
                                    cctconfiguration.SubnetMaskAddress = objRequest.SubnetMaskAddress; ;
                                    cctconfiguration.Status = "1";
                                    cctconfiguration.AutoInstallationStatus = "0";
                                    cctconfiguration.ConfigurationType = objRequest.ConfigurationType;
                                    IsConfigAdd = objDbHandler.InsertBELTETRAConfigurationData(cctconfiguration, intClientNo);
                                }

                            }
                        }
                    }
                    // if continous didn't save in database, giving transaction failure response
                    if (objRequest.ConfigurationType == "2" || objRequest.ConfigurationType == "02")
                    {
                        // Only type 2 turns an insert failure into a decline. If every CCTID was
                        // skipped, or the list was empty, IsConfigAdd is still false and the
                        // request is declined too.
                        if (!IsConfigAdd)
                        {
                            strcctRequest = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", "DECLINED - Error in Data Insertion.");
                            return strcctRequest;
                        }
                    }

                    // Every other outcome is approved with 00000, including an unrecognised
                    // ConfigurationType, which writes the file but stores no rows.
                    strcctRequest = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "00000", "APPROVAL");
                    objValidationResult.IsValidRequest = true;
                }
                else
                {
                    // A failed validation is answered with 40001, and the engine's error text is
                    // the response message.
                    strcctRequest = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", objValidationResult.ErrorsInRequest);
                    objValidationResult.IsValidRequest = false;
                }
                return strcctRequest;
            }
            catch (Exception ex)
            {
                // The exception message becomes the text of a 40001 response, so the caller still
                // receives a response string, with IsValidRequest false.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildBELTETRAConfigurationRequest : " + ex.Message);
                strcctRequest = xmlRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", ex.Message.ToString());
                objValidationResult.IsValidRequest = false;
                return strcctRequest;
            }
        }

        /// <summary>
        /// Write BELTETRA data to file function
        /// </summary>
        private void WriteDataIntoFile(Hashtable ht)
        {
            try
            {
                // The folder is resolved as in the configuration builder, so the file lands next
                // to the rule set that was just loaded.
                string strDLLPath = string.Empty;
                if (!string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    strDLLPath = AESDK_CONFIG.ADSDK_DLL_PATH + "\\";
                }
                else
                {
                    strDLLPath = AppDomain.CurrentDomain.BaseDirectory;
                }

                // In POS-driven mode an existing file is deleted first. The StreamWriter(path)
                // constructor also creates or truncates the file, so in either mode only the new
                // entries remain.
                if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven)
                {
                    if (File.Exists(strDLLPath + "termconfig.cfg"))
                    {
                        File.Delete(strDLLPath + "termconfig.cfg");
                    }
                }
                TextWriter tsw = new StreamWriter(strDLLPath + "termconfig.cfg");
                string strData = string.Empty;
                // The counter starts at 1 and is printed with "D2", so the first entries read
                // TERM01, TERM02, and a hundredth would read TERM100.
                int j = 1;
                // The numbering follows the Hashtable's enumeration order, which .NET does not tie
                // to the order in which entries were added.
                foreach (DictionaryEntry entry in ht)
                {
                    // Each line is the IP first, then the CCTID. For example, key A with value IP1
                    // as the first entry is written as "#TERM01=IP1,A".
                    strData = "#TERM" + j.ToString("D2") + "=" + entry.Value + "," + entry.Key;
                    j = j + 1;
                    tsw.WriteLine(strData);
                }
                // The writer is closed only after the loop finishes. An exception while writing
                // goes to the catch below.
                tsw.Close();
                tsw.Dispose();


            }
            catch (Exception ex)
            {
                // Errors are only logged. The configuration builder does not learn about them and
                // goes on to update the database and approve.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in writing data into file [BuildBELTETRAConfigurationRequest]: " + ex.Message);
            }

        }



        /// <summary>
        /// Build XML Request for GetSCPDetails Request
        /// </summary>
        private string BuildGetSCPDetailsRequest(GetSCPDetailsRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Unlike the validated builders, this method runs no rule-set check and marks the
            // request valid as long as no exception occurs.
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                // All five fields are copied from the request unchanged, and the JParam block is
                // empty.
                strRequest = "<GetSCPDetailsRequest>&POSID=" + objRequest.POSID +
                            "&APPID=" + objRequest.APPID +
                            "&CCTID=" + objRequest.CCTID +
                            "&ClerkID=" + objRequest.ClerkID +
                            "&CorporateID=" + objRequest.CorporateID +
                            "&ThreadID=</GetSCPDetailsRequest>&AdditionalInfo=&JParam={}";

                // The flag is set before the wrapping call, so an exception there changes it back
                // to false in the catch.
                objValidationResult.IsValidRequest = true;
                strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo);
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildGetSCPDetailsRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Build XML Request for File Downloader Request
        /// </summary>
        private string BuildFileDownloderRequest(FileDownloaderRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Builds one packet of a file transfer from the request's file metadata and data,
            // again without rule-set validation.
            string strRequest = string.Empty;

            try
            {
                // Only the file name is logged on entry.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "in BuildFileDownloderRequest " + objRequest.FileName);

                // This frame is built inline with its own STX/ETX markers and an empty DateTime
                // and EncFlag, and it does not go through BuildBELTETRARequest.
                strRequest = "<<STX>>[P]&DateTime=&EncFlag=&TxnDetails=<FileDownloaderRequest>&FileName=" + objRequest.FileName +
                            "&FileSize=" + objRequest.FileSize +
                            "&FileOffset=" + objRequest.FileOffset +
                            "&PacketSize=" + objRequest.PacketSize +
                            "&FileData=" + objRequest.FileData +
                            "&Filetype=" + objRequest.Filetype +
                            "&FileExt=" + objRequest.FileExt +
                            "&ThreadID=</FileDownloaderRequest><<ETX>>";

                // The complete frame is logged, including the FileData field.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BuildFileDownloderRequest: " + strRequest);
                // Any frame built without an exception is reported as valid, whatever its field
                // values are.
                objValidationResult.IsValidRequest = true;
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildFileDownloderRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;
        }

        /// <summary>
        /// Build XML Request for CloseTransaction
        /// </summary>
        public string BuildCloseTransactionRequest(CloseTransactionRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // The JParam dictionary is filled below only after validation succeeds.
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
            string strJParam = string.Empty;
            Dictionary<string, string> dicRequest = new Dictionary<string, string>();

            try
            {
                // Validation uses the CloseTransactionRequest rule set, adjusted for the request's
                // spec version.
                object clonedClass = RULE_SET.Clone(RULE_SET.CloseTransactionRequest);
                clonedClass = this.ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, clonedClass);

                objValidationResult = this.ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, clonedClass);
                if (objValidationResult.IsValidRequest)
                {
                    // The language indicator is normalised by LanguageIndicator and written back
                    // into the request object, so the caller's object is changed as well as the
                    // tag sent under 3.4.
                    string strReqLang = LanguageIndicator(objRequest.LanguageIndicator);
                    objRequest.LanguageIndicator = strReqLang;

                    dicRequest.Add("5.1", objRequest.InvoiceNumber);
                    dicRequest.Add("4.24", objRequest.OrigGaldeNoTicketNum);
                    
                    // An EndWIC value from the caller is sent as given. When it is empty or null,
                    // the tag defaults to "0" for CLIENT_MODE 2 and to "1" for any other mode.
                    if (!string.IsNullOrEmpty(objRequest.EndWIC))
                    {
                        dicRequest.Add("302.58", objRequest.EndWIC);
                    }
                    else if (AESDK_CONFIG.CLIENT_MODE == 2)
                    {
                        dicRequest.Add("302.58", "0");
                    }
                    else
                    {
                        dicRequest.Add("302.58", "1");
                    }

                    dicRequest.Add("4.18", objRequest.TransactionDate);
                    dicRequest.Add("4.19", objRequest.TransactionTime);
                    // The spec version, processing mode, session and background image are passed
                    // through as given, and Dictionary.Add accepts null values here.
                    dicRequest.Add("302.63", objRequest.ADSDKSpecVer);
                    dicRequest.Add("300.61", objRequest.ProcessingMode);
                    dicRequest.Add("12.63", objRequest.SessionId);
                    dicRequest.Add("303.25", objRequest.BackgroundImage);
                    dicRequest.Add("3.4", objRequest.LanguageIndicator);

                    // The JParam string is built before the old-app check, and the legacy frame
                    // below does not use it.
                    strJParam = BuildJSONParamString(dicRequest);
                    // When an old terminal application has been detected, only the close reason
                    // and clerk are sent, with no JParam block and no BuildBELTETRARequest wrapping.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        strRequest = "<CloseTransactionRequest>&CloseReasonCode=" + objRequest.CloseReasonCode +
                                    "&ClerkID=" + objRequest.ClerkID +
                                    "</CloseTransactionRequest>";
                    }
                    else
                    {
                        // The current frame carries the POS, application and terminal IDs and the
                        // JParam block, ahead of encryption-based wrapping.
                        strRequest = "<CloseTransactionRequest>&POSID=" + objRequest.POSID +
                                    "&APPID=" + objRequest.APPID +
                                    "&CCTID=" + objRequest.CCTID +
                                    "&CloseReasonCode=" + objRequest.CloseReasonCode +
                                    "&ClerkID=" + objRequest.ClerkID +
                                    "&ThreadID=</CloseTransactionRequest>&AdditionalInfo=&JParam={" + strJParam + "}";

                        // Encryption indicator "8" or "08" for the terminal selects wrapping code
                        // "07", and any other value, including empty, selects "00".
                        string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);

                        if (strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "07", dateTime, intClientNo);
                        }
                        else
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the caller's client number, and the method returns
                // an empty string or whatever body was built before the failure.
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Error in BuildCloseTransactionRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            return strRequest;


        }

        /// <summary>
        /// Build XML Request for GetCardBIN
        /// </summary>
        public string BuildGetCardBINRequest(GetCardBINRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            // Timestamp used only for the wrapping call. The body below carries its own date and
            // time fields.
            string strRequest = string.Empty;
            string dateTime = DateTime.Now.ToString("MMddyyyyhhmmss");

            try
            {
                // A missing CustomerInfoValidation is replaced with a default instance, so
                // validation and the concatenation below never dereference null.
                if (objRequest.CustomerInfoValidation == null) objRequest.CustomerInfoValidation = new APIGetDetails.CustomerInfoValidation();

                object clonedClass = RULE_SET.Clone(RULE_SET.GetCardBINRequest);
                clonedClass = this.ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, clonedClass);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, clonedClass);
                if (objValidationResult.IsValidRequest)
                {
                    // An old terminal application in CLIENT_MODE 3 gets a GetTokenRequest instead,
                    // which sends TenderAmount as TotalAmount with the clerk and no wrapping.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED && AESDK_CONFIG.CLIENT_MODE == 3)
                    {
                        strRequest = "<GetTokenRequest>&TotalAmount=" + objRequest.TenderAmount +
                                     "&ClerkID=" + objRequest.ClerkID + "</GetTokenRequest>";
                    }
                    else
                    {
                        Dictionary<string, string> dicRequest = new Dictionary<string, string>();
                        // The encryption indicator is looked up per CCTID before the body is
                        // built, and it decides the wrapping code at the end.
                        string strEncryptionIndicator = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                        string strJParam = string.Empty;
                        // Caller-supplied tags go in first. If one uses the same key as a fixed
                        // tag added below, that later Add throws, the outer catch marks the
                        // request invalid, and an empty string is returned.
                        if (objRequest.AdditionalTags != null && objRequest.AdditionalTags.Tags != null)
                        {
                            foreach (var item in objRequest.AdditionalTags.Tags.Tag)
                            {
                                try
                                {
                                    // Each tag is added in its own try, so a null Value or a
                                    // repeated Key is logged and skipped without stopping the
                                    // other tags.
                                    if (!string.IsNullOrEmpty(item.Key)) dicRequest.Add(item.Key.ToString(), item.Value.ToString());
                                }
                                catch (Exception ex)
                                {
                                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in adding Key-Value from AdditionalTags : " + ex.Message);
                                }

                            }
                        }
                        // The language is normalised and written back to the request, as in the
                        // close-transaction builder.
                        string strReqLang = LanguageIndicator(objRequest.LanguageIndicator);
                        objRequest.LanguageIndicator = strReqLang;

                        // The fixed tags are added unconditionally, so a null field is still sent
                        // with its key.
                        dicRequest.Add("301.13", objRequest.HeaderMessage);
                        dicRequest.Add("301.11", objRequest.AllowManualFallback);
                        dicRequest.Add("301.12", objRequest.PromptConfirmFlag);
                        dicRequest.Add("300.61", objRequest.ProcessingMode);
                        dicRequest.Add("302.63", objRequest.ADSDKSpecVer);
                        dicRequest.Add("300.58", objRequest.CashBackFlag);
                        dicRequest.Add("302.95", objRequest.FeedbackFlag);
                        dicRequest.Add("302.96", objRequest.CVVFlag);
                        dicRequest.Add("72.1", objRequest.CardType);

                        // The loyalty merchant URL is sent under 303.3 only when a LoyaltyPassData
                        // block is present.
                        if (objRequest.LoyaltyPassData != null)
                        {
                            dicRequest.Add("303.3", objRequest.LoyaltyPassData.MerchantURL);
                        }
                           
                        dicRequest.Add("4.1", objRequest.TransactionType);
                        dicRequest.Add("12.63", objRequest.SessionId);
                        dicRequest.Add("3.4", objRequest.LanguageIndicator);
                        dicRequest.Add("72.21", objRequest.ProcessorResponseCode);
                        dicRequest.Add("72.26", objRequest.ProcessorResponseText);
                        dicRequest.Add("303.23", objRequest.PromptForFleetValues);
                        dicRequest.Add("4.136", objRequest.ProcessorFailoverIndicator);
                        dicRequest.Add("303.41", objRequest.BinRangeIdentifier);
                        dicRequest.Add("303.42", objRequest.PinPromptIndicator);

                        strJParam = BuildJSONParamString(dicRequest);

                        // The body starts with the opening element, and the ThreadID field is
                        // followed immediately by the closing element.
                        strRequest = "<GetCardBINRequest>";

                        strRequest = strRequest + "&POSID=" + objRequest.POSID +
                                    "&APPID=" + objRequest.APPID +
                                    "&CCTID=" + objRequest.CCTID +
                                    "&LookUpFlag=" + objRequest.LookUpFlag +
                                    "&AllowKeyedEntry=" + objRequest.AllowKeyedEntry +
                                    "&EntrySource=" + objRequest.EntrySource +
                                    "&CardNumber=" + objRequest.CardNumber +
                                    "&KI=" + objRequest.KI +
                                    "&KIType=" + objRequest.KIType +
                                    "&TenderAmount=" + objRequest.TenderAmount +
                                    "&CustomerInfoValidation=ValidateEmail~" + objRequest.CustomerInfoValidation.ValidateEmail + "\u001C" + "ValidatePhoneNum~" + objRequest.CustomerInfoValidation.ValidatePhoneNum + "\u001C" + "ValidateZipCode~" + objRequest.CustomerInfoValidation.ValidateZipCode + "\u001C" + "Reserved1~" + objRequest.CustomerInfoValidation.Reserved1 + "\u001C" + "Reserved2~" + objRequest.CustomerInfoValidation.Reserved2 +
                                    "&ClerkID=" + objRequest.ClerkID +
                                    "&Date=" + System.DateTime.Now.ToString("MMddyyyy") +
                                    "&Time=" + System.DateTime.Now.ToString("HHmmss") +
                                    "&ThreadID=" + "</GetCardBINRequest>&AdditionalInfo=&JParam={" + strJParam + "}";

                        // Indicator "1"/"01" selects wrapping code "02", "0"/"00" selects "00",
                        // and "5", "05", "8" or "08" select "05". Any other value leaves
                        // strRequest as the unwrapped body.
                        if (strEncryptionIndicator == "1" || strEncryptionIndicator == "01")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "02", dateTime, intClientNo);
                        }
                        else if (strEncryptionIndicator == "0" || strEncryptionIndicator == "00")
                        {
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "00", dateTime, intClientNo);
                        }
                        else if (strEncryptionIndicator == "5" || strEncryptionIndicator == "05" ||
                                    strEncryptionIndicator == "8" || strEncryptionIndicator == "08")
                        {
                            // Indicators 5 and 8 share wrapping code "05" here, although close
                            // transaction maps 8 to "07".
                            strRequest = belteTraHelper.BuildBELTETRARequest(strRequest, "05", dateTime, intClientNo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other builders, the exception is logged, IsValidRequest becomes false,
                // and strRequest holds whatever was built before the failure.
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Error in BuildGetCardBINRequest : " + ex.Message);
                objValidationResult.IsValidRequest = false;
            }

            // The caller gets an empty string when validation fails, the legacy token frame, a
            // wrapped frame, or an unwrapped body for an unlisted encryption indicator.
            return strRequest;
        }

        #endregion
    }
}
