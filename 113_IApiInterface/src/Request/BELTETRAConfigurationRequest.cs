/*
 * Validates a BELTETRA configuration request and replaces the contents of
 * tblStaticBELTETRAConfiguration with it, through the one SqliteHelper each request object owns.
 * BuildRequest first declines a request that repeats a CCTID or a CCTIP. For configuration types
 * 1, 2 and 3 (each with or without a leading zero), it then deletes the stored rows if the table
 * is not empty and inserts one row per BELTETRADetails entry via InsertBELTETRAConfigurationData.
 * Types 1 and 3 store Status "1" and are approved; type 2 stores Status "0" and is declined when
 * its latest insert attempt failed or none was made. The response code, text and send flag go back
 * through ref parameters, and GetTotalRecordsInStaticBELTETRAConfiguration reads the table back
 * into objects.
 */
#region "using"

using log4net;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using UtilityManager;
using StaticBELTETRAConfiguration = ServiceManager.UtilityManager.ClStaticBELTETRAConfiguration;

#endregion "using"

namespace IApiInterface.Request
{
    #region "BELTETRA Configuration Request Class"

    /// <summary>
    /// Deserialized from the XML root BELTETRAConfigurationRequest. The four address properties
    /// apply to every row a request inserts, while BELTETRAConfiguration carries the individual
    /// CCTID/CCTIP pairs.
    /// </summary>
    [XmlRoot(ElementName = "BELTETRAConfigurationRequest")]
    public class BELTETRAConfigurationRequest : RequestBase
    {
        #region Property

        /// <summary>
        /// Compared as an exact string. Only "1", "01", "2", "02", "3" and "03" trigger the delete
        /// and the inserts; any other value, including null, skips both and returns the request
        /// with the response fields untouched.
        /// </summary>
        [AdsdkSpecAttribute(Version = "6.124")]
        public string ConfigurationType { get; set; }

        [XmlElement(ElementName = "BELTETRAConfiguration")]
        public BELTETRAConfiguration BELTETRAConfiguration { get; set; }

        /// <summary>
        /// Copied unchanged into each row inserted, so all rows written by one request share the
        /// same DNS, gateway and subnet values.
        /// </summary>
        [AdsdkSpecAttribute(Version = "6.124")]
        public string DNS1Address { get; set; }

        [AdsdkSpecAttribute(Version = "6.124")]
        public string DNS2Address { get; set; }

        [AdsdkSpecAttribute(Version = "6.124")]
        public string GatewayAddress { get; set; }

        [AdsdkSpecAttribute(Version = "6.124")]
        public string SubnetMaskAddress { get; set; }

        #endregion Property

        #region Declaration

        /// <summary>
        /// Each request instance owns its own helper, and the count, delete, insert and select
        /// calls in this class all go through it.
        /// </summary>
        internal SqliteHelper ObjSqliteHelper = new SqliteHelper();

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declaration

        #region Overridden Method

        /// <summary>
        /// Overridden Methods to Build BELTETRAConfigurationRequest
        /// </summary>
        /// <param name="objRequest"></param>
        /// <param name="intThreadID"></param>
        /// <param name="objIdentityData"></param>
        /// <param name="strResponseCode"></param>
        /// <param name="strResponseText"></param>
        /// <param name="isSendResponseToPos"></param>
        /// <returns></returns>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try // try block is added for Environment Exception Handling
            {
                // Convert it to BELTETRAConfigurationRequest object
                BELTETRAConfigurationJsonRequest objRequest_Local = new BELTETRAConfigurationJsonRequest() { BELTETRAConfigurationRequest = (BELTETRAConfigurationRequest)objRequest };

                // Only POSID and the timeout are written into the identity data, and they are set
                // before any validation, so they hold even when the request is later declined.
                objIdentityData.POSID = objRequest_Local.BELTETRAConfigurationRequest.POSID;

                //Get Timeout
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("BELTETRAConfigurationRequest");

                // Holds the outcome of the latest InsertBELTETRAConfigurationData call; the type 2
                // decision further down reads it.
                bool isBELTETRAConfigurationDataInserted = false;
                string beltetraIP = string.Empty;
                // Maps each CCTID seen so far to its CCTIP and is used only to detect repeats
                // within this one request.
                Hashtable hashTable = new Hashtable();
                int intCountOfStaticConfiguration;

                // BELTETRADetails is read before BELTETRAConfiguration is checked for null, so a request
                // without a BELTETRAConfiguration element throws here and ends in the catch block's
                // 40007 reply.
                if (objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails != null && objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration != null)
                {
                    // Example: entries (A, x) then (B, x) pass the key check for B but fail
                    // ContainsValue, giving the duplicate-CCTIP decline; (A, x) then (A, y) gives
                    // the duplicate-CCTID decline. Either decline returns before the database is
                    // touched.
                    for (int i = 0; i <= Convert.ToInt32(objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails.Count) - 1; i++)
                    {
                        // Assigns the CCTID member of this instance, so after the loop it holds
                        // the last entry's CCTID.
                        CCTID = objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails[i].CCTID;
                        beltetraIP = objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails[i].CCTIP;
                        // Hashtable compares the keys with string equality, which is
                        // case-sensitive. A null CCTID makes ContainsKey throw, which ends in the
                        // 40007 reply.
                        if (!hashTable.ContainsKey(CCTID))
                        {
                            if (!hashTable.ContainsValue(beltetraIP))
                            {
                                hashTable.Add(CCTID, beltetraIP);
                            }
                            else
                            {
                                isSendResponseToPos = true;
                                strResponseCode = "40001";
                                strResponseText = "DECLINED - Received duplicate CCTIP in the request";
                                return objRequest_Local;
                            }
                        }
                        else
                        {
                            isSendResponseToPos = true;
                            strResponseCode = "40001";
                            strResponseText = "DECLINED - Received duplicate CCTID in the request";
                            return objRequest_Local;
                        }
                    }
                }

                // Counts the stored rows. The delete below runs only when this count is positive,
                // so a DELETE is never issued against an empty table.
                intCountOfStaticConfiguration = ObjSqliteHelper.GetTotalCountInStaticBELTETRAConfiguration();

                // Every recognised type clears the whole table before inserting, so one request
                // replaces the entire stored configuration rather than merging with it.
                if (intCountOfStaticConfiguration > 0 && new[] { "1", "01", "2", "02", "3", "03" }.Contains(objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType))
                {
                    string deleteQuery = "DELETE from tblStaticBELTETRAConfiguration";
                    int rowsAffected = ObjSqliteHelper.ExecuteNonQuery(deleteQuery);
                    // When zero rows are affected, this is logged at info level and processing
                    // continues.
                    if (rowsAffected > 0)
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadID) + "[BuildBELTETRAConfigurationRequest] Records deleted successfully from StaticBELTETRAConfiguration Setup for AESDK");
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadID) + "[BuildBELTETRAConfigurationRequest] Record deletion failed from StaticBELTETRAConfiguration Setup for AESDK as No Records will be there or Error Occurred while deletion");
                    }
                }

                // Types 1 and 3 share this path. They are approved even when BELTETRADetails is
                // null or empty, in which case nothing is inserted.
                if ((objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "1") || (objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "01") || (objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "3") || (objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "03"))
                {
                    if (objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails != null && objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails.Count > 0)
                    {
                        foreach (BELTETRADetails y in objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails)
                        {
                            // An entry whose CCTID already has stored rows is logged and skipped;
                            // this does not change the flag or the response.
                            int it = ObjSqliteHelper.GetTotalCountInStaticBELTETRAConfiguration(y.CCTID);
                            string configType = objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType;
                            if (it > 0)
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "[BuildBELTETRAConfigurationRequest] [ConfigurationType-" + configType + "]-Can Not Add Record in Database as record is already present for CCTID = " + y.CCTID);
                                continue;
                            }
                            StaticBELTETRAConfiguration objStaticBELTETRAConfiguration = new StaticBELTETRAConfiguration();
                            objStaticBELTETRAConfiguration.POSID = objRequest_Local.BELTETRAConfigurationRequest.POSID;
                            objStaticBELTETRAConfiguration.ADSDKSpecVer = objRequest_Local.BELTETRAConfigurationRequest.ADSDKSpecVer;
                            objStaticBELTETRAConfiguration.ClerkID = objRequest_Local.BELTETRAConfigurationRequest.ClerkID;
                            objStaticBELTETRAConfiguration.CCTID = y.CCTID;
                            objStaticBELTETRAConfiguration.CCTIP = y.CCTIP;
                            objStaticBELTETRAConfiguration.DNS1Address = objRequest_Local.BELTETRAConfigurationRequest.DNS1Address;
                            objStaticBELTETRAConfiguration.DNS2Address = objRequest_Local.BELTETRAConfigurationRequest.DNS2Address;
                            objStaticBELTETRAConfiguration.GatewayAddress = objRequest_Local.BELTETRAConfigurationRequest.GatewayAddress;
                            objStaticBELTETRAConfiguration.SubnetMaskAddress = objRequest_Local.BELTETRAConfigurationRequest.SubnetMaskAddress;
                            // Status "1" here versus "0" in the type 2 branch is the only stored
                            // difference between the two paths, apart from ConfigurationType
                            // itself.
                            objStaticBELTETRAConfiguration.Status = "1";
                            objStaticBELTETRAConfiguration.AutoInstallationStatus = "0";
                            objStaticBELTETRAConfiguration.ConfigurationType = objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType;
                            // A failed insert for types 1 and 3 declines the request at once.
                            isBELTETRAConfigurationDataInserted = InsertBELTETRAConfigurationData(objStaticBELTETRAConfiguration, intThreadID);
                            if (!isBELTETRAConfigurationDataInserted)
                            {
                                isSendResponseToPos = true;
                                strResponseCode = "40001";
                                strResponseText = "DECLINED - Error in Data Insertion.";
                                // LoadMultiBeltetraConfigurations runs on both the decline return
                                // and the approval return. Rows inserted before the failing one
                                // stay in the table.
                                AesdkBeltetraConfig.LoadMultiBeltetraConfigurations();
                                return objRequest_Local;
                            }
                        }
                    }
                    isSendResponseToPos = true;
                    strResponseCode = "00000";
                    strResponseText = "APPROVAL";
                    AesdkBeltetraConfig.LoadMultiBeltetraConfigurations();
                    return objRequest_Local;
                }
                // Type 2 inserts rows with Status "0" and, unlike types 1 and 3, does not return
                // inside this block; the flag check that follows decides its result.
                if ((objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "2") || (objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "02"))
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "To SetStatic IP Address to Device");
                    
                    if (objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails != null && objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails.Count > 0)
                    {
                        foreach (BELTETRADetails y in objRequest_Local.BELTETRAConfigurationRequest.BELTETRAConfiguration.BELTETRADetails)
                        {
                            int it = ObjSqliteHelper.GetTotalCountInStaticBELTETRAConfiguration(y.CCTID);
                            if (it > 0)
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "[BuildBELTETRAConfigurationRequest] [ConfigurationType-02] Can Not Add Record in Database as record is already present for CCTID = " + y.CCTID);
                                continue;
                            }
                            StaticBELTETRAConfiguration objStaticBELTETRAConfiguration = new StaticBELTETRAConfiguration();
                            objStaticBELTETRAConfiguration.POSID = objRequest_Local.BELTETRAConfigurationRequest.POSID;
                            objStaticBELTETRAConfiguration.ADSDKSpecVer = objRequest_Local.BELTETRAConfigurationRequest.ADSDKSpecVer;
                            objStaticBELTETRAConfiguration.ClerkID = objRequest_Local.BELTETRAConfigurationRequest.ClerkID;
                            objStaticBELTETRAConfiguration.CCTID = y.CCTID;
                            objStaticBELTETRAConfiguration.CCTIP = y.CCTIP;
                            objStaticBELTETRAConfiguration.DNS1Address = objRequest_Local.BELTETRAConfigurationRequest.DNS1Address;
                            objStaticBELTETRAConfiguration.DNS2Address = objRequest_Local.BELTETRAConfigurationRequest.DNS2Address;
                            objStaticBELTETRAConfiguration.GatewayAddress = objRequest_Local.BELTETRAConfigurationRequest.GatewayAddress;
                            objStaticBELTETRAConfiguration.SubnetMaskAddress = objRequest_Local.BELTETRAConfigurationRequest.SubnetMaskAddress;
                            objStaticBELTETRAConfiguration.Status = "0";
                            objStaticBELTETRAConfiguration.AutoInstallationStatus = "0";
                            objStaticBELTETRAConfiguration.ConfigurationType = objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType;
                            // Each call overwrites the flag, so only the last attempted insert
                            // decides the outcome: with entries A then B, a failed insert for A
                            // followed by a successful one for B still counts as inserted.
                            isBELTETRAConfigurationDataInserted = InsertBELTETRAConfigurationData(objStaticBELTETRAConfiguration, intThreadID);
                        }
                    }
                    AesdkBeltetraConfig.LoadMultiBeltetraConfigurations();
                }

                // A type 2 request with no BELTETRADetails never sets the flag and is therefore
                // declined as an insertion error.
                if (((objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "2") || (objRequest_Local.BELTETRAConfigurationRequest.ConfigurationType == "02")) && !isBELTETRAConfigurationDataInserted)
                {
                    isSendResponseToPos = true;
                    strResponseCode = "40001";
                    strResponseText = "DECLINED - Error in Data Insertion.";
                    return objRequest_Local;
                }

                // Reached by a successful type 2 request or by any unrecognised ConfigurationType;
                // in both cases the ref response fields come back exactly as the caller passed
                // them in.
                return objRequest_Local; // return object ;
            }
            catch (Exception ex) // catch block added for Environment Exception Handling
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for BELTETRAConfigurationRequest: " + ex.Message.ToString());
                // An exception from anywhere in the method, such as a null navigation or a
                // database helper error, yields 40007 and a null result instead of the wrapper
                // object.
                return null;
            }
        }

        /// <summary>
        /// Method to Insert BELTETRA Configuration Data
        /// </summary>
        /// <param name="objStaticBELTETRAConfiguration"></param>
        /// <param name="intClientNo"></param>
        /// <returns>True / False</returns>
        public bool InsertBELTETRAConfigurationData(StaticBELTETRAConfiguration objStaticBELTETRAConfiguration, int intClientNo)
        {
            // Maps the configuration object to column/value pairs and inserts one row. It returns
            // false after logging both when SqliteHelper.Insert reports failure and when it
            // throws, so callers get one failure signal for either case.
            try //Code modified for error handling
            {
                // Dictionary keys are the column names in tblStaticBELTETRAConfiguration; note the
                // column is AutoInstallStatus while the property is AutoInstallationStatus.
                Dictionary<string, string> dictBELTETRA = new Dictionary<string, string>();

                // Null property values go into the dictionary as null, which Dictionary allows;
                // the keys are fixed and distinct, so Add cannot throw on a duplicate here.
                dictBELTETRA.Add("POSID", objStaticBELTETRAConfiguration.POSID);
                dictBELTETRA.Add("ADSDKSpecVer", objStaticBELTETRAConfiguration.ADSDKSpecVer);
                dictBELTETRA.Add("ClerkID", objStaticBELTETRAConfiguration.ClerkID);
                dictBELTETRA.Add("CCTID", objStaticBELTETRAConfiguration.CCTID);
                dictBELTETRA.Add("CCTIP", objStaticBELTETRAConfiguration.CCTIP);
                dictBELTETRA.Add("DNS1Address", objStaticBELTETRAConfiguration.DNS1Address);
                dictBELTETRA.Add("DNS2Address", objStaticBELTETRAConfiguration.DNS2Address);
                dictBELTETRA.Add("GatewayAddress", objStaticBELTETRAConfiguration.GatewayAddress);
                dictBELTETRA.Add("SubnetMaskAddress", objStaticBELTETRAConfiguration.SubnetMaskAddress);
                dictBELTETRA.Add("Status", objStaticBELTETRAConfiguration.Status);
                dictBELTETRA.Add("AutoInstallStatus", objStaticBELTETRAConfiguration.AutoInstallationStatus);
                dictBELTETRA.Add("ConfigurationType", objStaticBELTETRAConfiguration.ConfigurationType);

                bool blnResult = ObjSqliteHelper.Insert("tblStaticBELTETRAConfiguration", dictBELTETRA);
                if (blnResult)
                {
                    Log.Info(AesdkMethod.GetThreadID() + "[InsertBELTETRAConfigurationData] StaticBELTETRAConfigurationData record inserted successfully for : " + objStaticBELTETRAConfiguration.CCTID);
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "[InsertBELTETRAConfigurationData] StaticBELTETRAConfigurationData record not inserted successfully for : " + objStaticBELTETRAConfiguration.CCTID);
                    return false;
                }
            }
            catch (Exception ex) // catch block added for Environment Exception Handling
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in InsertBELTETRAConfigurationData  : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads every row of the table into objects. It returns an empty list when the table is
        /// empty or the query throws, and returns the rows mapped so far if an exception occurs
        /// partway through.
        /// </summary>
        public List<StaticBELTETRAConfiguration> GetTotalRecordsInStaticBELTETRAConfiguration(int intThreadID)
        {
            List<StaticBELTETRAConfiguration> lstStaticBELTETRAConfiguration = new List<StaticBELTETRAConfiguration>();
            try //Code modified for error handling
            {
                string strQuery = string.Empty;
                strQuery = "SELECT * FROM tblStaticBELTETRAConfiguration";

                DataTable dtbl1config = new DataTable();
                dtbl1config = ObjSqliteHelper.GetDataTable(strQuery);

                if (dtbl1config.Rows.Count > 0)
                {
                    DataRow[] foundRows = dtbl1config.Select();

                    foreach (DataRow row in foundRows)
                    {
                        StaticBELTETRAConfiguration objStaticBELTETRAConfiguration = new StaticBELTETRAConfiguration();
                        // A DBNull column becomes an empty string through ToString; a column name
                        // that is not in the result set throws and stops the mapping.
                        objStaticBELTETRAConfiguration.POSID = row["POSID"].ToString();
                        objStaticBELTETRAConfiguration.ADSDKSpecVer = row["ADSDKSpecVer"].ToString();
                        objStaticBELTETRAConfiguration.ClerkID = row["ClerkID"].ToString();
                        objStaticBELTETRAConfiguration.CCTID = row["CCTID"].ToString();
                        objStaticBELTETRAConfiguration.CCTIP = row["CCTIP"].ToString();
                        objStaticBELTETRAConfiguration.DNS1Address = row["DNS1Address"].ToString();
                        objStaticBELTETRAConfiguration.DNS2Address = row["DNS2Address"].ToString();
                        objStaticBELTETRAConfiguration.GatewayAddress = row["GatewayAddress"].ToString();
                        objStaticBELTETRAConfiguration.SubnetMaskAddress = row["SubnetMaskAddress"].ToString();
                        objStaticBELTETRAConfiguration.Status = row["Status"].ToString();
                        objStaticBELTETRAConfiguration.AutoInstallationStatus = row["AutoInstallStatus"].ToString();
                        lstStaticBELTETRAConfiguration.Add(objStaticBELTETRAConfiguration);
                    }
                }
            }
            catch (Exception ex) // catch block added for Environment Exception Handling
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in GetTotalRecordsInStaticBELTETRAConfiguration : " + ex.Message);
            }
            return lstStaticBELTETRAConfiguration;
        }

        #endregion Overridden Method
    }

    #endregion "BELTETRA Configuration Request Class"

    #region BELTETRA Configuration Class

    /// <summary>
    /// One CCTID/CCTIP pair; BuildRequest requires both values to be unique within a request.
    /// </summary>
    [XmlRoot(ElementName = "BELTETRADetails")]
    public class BELTETRADetails
    {
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }

        [XmlElement(ElementName = "CCTIP")]
        public string CCTIP { get; set; }
    }

    [XmlRoot(ElementName = "BELTETRAConfiguration")]
    public class BELTETRAConfiguration
    {
        /// <summary>
        /// XmlElement on the list makes each BELTETRADetails element a direct child of
        /// BELTETRAConfiguration, with no wrapping element around the list.
        /// </summary>
        [XmlElement(ElementName = "BELTETRADetails")]
        public List<BELTETRADetails> BELTETRADetails { get; set; }
    }

    #region JSON Class

    /// <summary>
    /// JSON envelope that nests the request under the key BELTETRAConfigurationRequest;
    /// BuildRequest returns this wrapper rather than the bare request.
    /// </summary>
    public class BELTETRAConfigurationJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("BELTETRAConfigurationRequest")]
        public BELTETRAConfigurationRequest BELTETRAConfigurationRequest { get; set; }
    }

    #endregion JSON Class

    #endregion BELTETRA Configuration Class
}
