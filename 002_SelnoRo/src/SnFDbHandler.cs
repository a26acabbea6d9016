/*
 * Reads and writes the local SQLite tables behind the store-and-forward queue, the per-terminal
 * setup rows and the static CCT address mappings, all through the one helper held by each
 * instance. Every statement is built as text, with string values passed through ToSqlText, while
 * Insert and Update take column-to-value dictionaries from the helper. InsertSnFData writes each
 * queued row with an empty Status, and the pending counters select on exactly that value, so the
 * insert and the counts depend on each other. Terminal setup rows are written and looked up by TID
 * or by SerialID, and the setup limits are stored as text and parsed back on read.
 * GetStaticBELTETRAConfiguration fills the shared GlobalVar.htConfig map instead of returning one,
 * while the other readers hand back new collections.
 */
using System;
using System.Data;
using System.Reflection;
using log4net;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using TransactionManager.DbManager;
using ServiceManager.UtilityManager;

namespace SelnoRo
{
    /// <summary>
    /// Data access over the local SQLite store for the store-and-forward table tblTransSnF, the
    /// terminal setup table tblTIDSetup and the static BELTETRA configuration table. Every public method
    /// catches its own exceptions, logs them and returns a fallback value (0, false, an empty or
    /// partly filled object), so callers cannot tell a database failure from an empty result.
    /// </summary>
    public class SnFDbHandler
    {
        /// <summary>
        /// One helper per handler instance, used by every query and command in the class; no method
        /// here opens or closes a connection itself.
        /// </summary>
        private ClSQLiteHelper SQLiteHelper = new ClSQLiteHelper();      
        //Handles logging efforts.
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only tells the garbage collector to skip finalization for this object; it releases
        /// nothing and does not touch the helper.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the value as a quoted SQL text literal
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string ToSqlText(string strValue)
        {
            // Wraps the value in single quotes and doubles any quote inside it, so O'Neil becomes
            // 'O''Neil'. A null input becomes '', so a null key matches rows whose column holds
            // empty text, never rows where it is NULL.
            return "'" + (strValue ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Counts every row for the terminal whatever its Status or Request_Type, so sent and
        /// pending rows are both included, unlike the Status = '' counters below. The result stays
        /// 0 if the scalar call throws.
        /// </summary>
        public int GetTotalOfflineCountByTID(string strMPOSTID, int intClientNo)
        {
            int intCount = default(int);
            try
            {
                
                // SQLite table names are case-insensitive, so tblTransSNF names the same table
                // that InsertSnFData writes as tblTransSnF.
                string strQuery = "Select COUNT(*) from tblTransSNF where TID =" + ToSqlText(strMPOSTID);
                intCount = SQLiteHelper.ExecuteScalar(strQuery);
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "In GetTotalOfflineCount - Exception : " + Ex.Message);
            }
            return intCount;

        }

        /// <summary>
        /// Function returns true if the input TID value exists in the database
        /// else returns false
        /// </summary>
        /// <param name="strTID"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public bool IsTIDExists(string strTID, int intClientNo)
        {
            try
            {
                //Connecting to database..
                string strQuery = "select * from tblTIDSetup where TID =" + ToSqlText(strTID);

                // All columns are fetched only to test whether at least one row exists; a null TID
                // is sent as '' and so matches only rows holding empty text.
                DataTable dtTemp = SQLiteHelper.GetDataTable(strQuery);

                if (dtTemp.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsTIDExists] Exception : " + Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Function updates the Terminal Setup details
        /// into the database
        /// and returns true or false appropriately
        /// </summary>
        /// <param name="ObjTIDSetup"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public bool UpdateTIDSetup(ClTIDSetup ObjTIDSetup, int intClientNo)
        {
            // This log line runs before the try block, so a null ObjTIDSetup throws a
            // NullReferenceException to the caller instead of returning false.
            log.Info(GlobalVar.gThreadNo(intClientNo) + "In UpdateTIDSetup function for TID : " + ObjTIDSetup.TID);

            try
            {
                // The Date column is not written, so the row keeps the timestamp stamped by
                // InsertIntblTIDSetup. MachineName and MachineID are not written either;
                // UpdateIntblTIDSetup is the variant that also sets them.
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                dictNameVal.Add("TID", ObjTIDSetup.TID);
                dictNameVal.Add("TIDType", ObjTIDSetup.TIDType);
                dictNameVal.Add("IsPaymentTID", ObjTIDSetup.IsPaymentTID);
                dictNameVal.Add("OfflineAllowed", ObjTIDSetup.OfflineAllowed);
                dictNameVal.Add("SerialID", ObjTIDSetup.SerialID);
                dictNameVal.Add("MID", ObjTIDSetup.MID);
                dictNameVal.Add("SID", ObjTIDSetup.SID);
                dictNameVal.Add("SeedKey", ObjTIDSetup.SeedKey);
                dictNameVal.Add("RSA_Key", ObjTIDSetup.RSA_Key);
                // Both limits are stored as their ToString text; GetDetailsByTID reads them back
                // with int.TryParse and uses 0 for anything it cannot parse.
                dictNameVal.Add("TransCountLimit", ObjTIDSetup.TransCountLimit.ToString());
                dictNameVal.Add("TransAmountLimit", ObjTIDSetup.TransAmountLimit.ToString());
                dictNameVal.Add("SMAllowed", ObjTIDSetup.SMAllowed);
                dictNameVal.Add("SMDeviceCode", ObjTIDSetup.SMDeviceCode);
                dictNameVal.Add("CurrentApplicationVersion", ObjTIDSetup.CurrentApplicationVersion);
                dictNameVal.Add("MacAddress", ObjTIDSetup.MacAddress);
                dictNameVal.Add("ApplicationName", ObjTIDSetup.ApplicationName);
                dictNameVal.Add("OSVersion", ObjTIDSetup.OSVersion);
                dictNameVal.Add("ConnectionType", ObjTIDSetup.ConnectionType);

                // The row is matched on TID and the TID column is rewritten with the same value,
                // so this call cannot rename a terminal. Every row sharing that TID receives the
                // same values.
                bool Result = SQLiteHelper.Update("tblTIDSetup", dictNameVal, "TID=" + ToSqlText(ObjTIDSetup.TID));
                if (Result)
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "Record updated successfully for : " + ObjTIDSetup.TID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "Record not updated successfully for : " + ObjTIDSetup.TID);
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "Exception in UpdateTIDSetup : " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Function returns the details for the Terminal Setup
        /// as a Hashtable object
        /// </summary>
        /// <returns></returns>
        public Hashtable GetDetailsForTIDSetup()
        {
            // Maps TID text to row ID text. DBNull values turn into empty strings through
            // ToString, so a row with a NULL TID is stored under the key "".
            Hashtable ht = new Hashtable();
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT ID,TID FROM tblTIDSetup";
                DataTable dt = new DataTable();
                dt = SQLiteHelper.GetDataTable(strQuery);

                string strID = string.Empty;
                string strTID = string.Empty;

                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        strTID = dt.Rows[i]["TID"].ToString();
                        strID = dt.Rows[i]["ID"].ToString();
                        // Hashtable.Add throws on a duplicate key, so a second row with the same
                        // TID ends the loop in the catch block and the caller gets only the rows
                        // read before it.
                        ht.Add(strTID, strID);
                    }
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetDetailsForTIDSetup] Exception : " + Ex.Message);
            }
            return ht;
        }

        /// <summary>
        /// Function returns the total number of transactions needed to be sent
        /// (inside tblTransSnF) during SnF time
        /// </summary>
        /// <returns></returns>
        public int GetTotalCountInTransSnFForOffline()
        {
            int intCount = 0;
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT ID FROM tblTransSnF WHERE Status = '' AND (Request_Type <> 'OWR' AND Request_Type <> 'RV') ORDER BY ID ASC";

                // Counts pending rows, meaning Status equal to empty text, except those with
                // Request_Type OWR or RV. With pending rows OT, OV, OS, OWR and RV this gives 3.
                // Rows whose Status is NULL are never counted, because NULL = '' is not true in
                // SQL. The ORDER BY has no effect on the count.
                DataTable dt = new DataTable();
                dt = SQLiteHelper.GetDataTable(strQuery);

                intCount = dt.Rows.Count;
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetTotalCountInTransSnFForOffline] Exception : " + Ex.Message);
            }
            return intCount;
        }
        /// <summary>
        /// Function inserts records to the SnF table tblTransSnF
        /// </summary>
        /// <param name="ObjTransSnF"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public bool InsertSnFData(ClTransSnF ObjTransSnF, int intClientNo)
        {
            try
            {
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                // The Date column takes the object's DateTime value, while the separate
                // Req_DateTime column keeps the request's own time.
                dictNameVal.Add("Date", ObjTransSnF.DateTime);
                dictNameVal.Add("TID", ObjTransSnF.TID);
                dictNameVal.Add("OL_GaldeNoTicketNo", ObjTransSnF.OL_GaldeNoTicketNo);
                dictNameVal.Add("Req_DateTime", ObjTransSnF.Req_DateTime);
                dictNameVal.Add("Seed_Key", ObjTransSnF.SeedKey);
                dictNameVal.Add("Request_Type", ObjTransSnF.RequestType);
                dictNameVal.Add("Request_Text", ObjTransSnF.Request_Text);
                dictNameVal.Add("TransAmount", ObjTransSnF.TransAmount.ToString());
                // An empty Status marks the row as pending; every counter that filters on Status =
                // '' depends on this exact value, so a NULL here would hide the row from them.
                dictNameVal.Add("Status", "");

                // The values go into a new row without checking for an existing one, so the same
                // transaction passed twice is queued twice.
                bool Result = SQLiteHelper.Insert("tblTransSnF", dictNameVal);
                if (Result)
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[InsertSnFData] SnF record inserted successfully for : " + ObjTransSnF.TID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[InsertSnFData] SnF record not inserted successfully for : " + ObjTransSnF.TID);
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[InsertSnFData] Exception : " + Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Function returns the total number of transactions
        ///  needed to be sent (Request_Type : 'OT' or 'OWR')
        /// during SnF time
        /// </summary>
        /// <returns></returns>
        public int GetTotalOfflineSaleCount()
        {
            int intCount = 0;
            DataTable dt = new DataTable();
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND (Request_Type = 'OT' OR Request_Type = 'OWR')";

                // OWR rows are counted here as sales, yet GetTotalCountInTransSnFForOffline leaves
                // them out, so the two totals are not meant to add up to each other.
                dt = SQLiteHelper.GetDataTable(strQuery);

                intCount = dt.Rows.Count;
                return intCount;
            }
            catch (Exception Ex)
            {
                // These parameterless counters have no client number, so the log prefix always
                // uses thread label 1.
                log.Error(GlobalVar.gThreadNo(1) + "[GetTotalOfflineSaleCount] Exception : " + Ex.Message);
                return intCount;
            }
        }
        /// <summary>
        /// Function returns the total number of transactions
        ///  needed to be sent (Request_Type : 'OV')
        /// during SnF time
        /// </summary>
        /// <returns></returns>
        public int GetTotalOfflineVoidCount()
        {
            int intCount = 0;
            DataTable dt = new DataTable();
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND Request_Type = 'OV'";

                // Counts only pending OV rows; a void row whose Status is no longer empty drops
                // out of this total.
                dt = SQLiteHelper.GetDataTable(strQuery);

                intCount = dt.Rows.Count;
                return intCount;
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetTotalOfflineVoidCount] Exception : " + Ex.Message);
                return intCount;
            }
        }
        /// <summary>
        /// Function returns the total number of transactions
        ///  needed to be sent (Request_Type : 'OS')
        /// during SnF time
        /// </summary>
        /// <returns></returns>
        public int GetTotalOfflineSignCount()
        {
            int intCount = 0;
            DataTable dt = new DataTable();
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND Request_Type = 'OS'";

                // Counts only pending OS rows, under the same empty-Status rule as the other
                // counters.
                dt = SQLiteHelper.GetDataTable(strQuery);

                intCount = dt.Rows.Count;
                return intCount;
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetTotalOfflineSignCount] Exception : " + Ex.Message);
                return intCount;
            }
        }
        /// <summary>
        /// Function returns the total number of transactions
        ///  needed to be sent (Request_Type : 'RV')
        /// during SnF time
        /// </summary>
        /// <returns></returns>
        public int GetTotalOfflineReversalCount()
        {
            int intCount = 0;
            DataTable dt = new DataTable();
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND Request_Type = 'RV'";

                // Counts pending RV rows, which GetTotalCountInTransSnFForOffline leaves out.
                dt = SQLiteHelper.GetDataTable(strQuery);

                intCount = dt.Rows.Count;
                return intCount;
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetTotalOfflineReversalCount] Exception : " + Ex.Message);
                return intCount;
            }
        }
        /// <summary>
        /// Function returns the Terminal Setup
        ///  details in a Class object
        /// </summary>
        /// <param name="strTerminalId"></param>
        /// <returns></returns>
        public ClTIDSetup GetDetailsByTID(string strTerminalId)
        {
            // A fresh object is returned in every case; if no row matches or the query fails, it
            // comes back as its constructor left it, so callers must test its fields rather than
            // expect null.
            ClTIDSetup ObjClTIDSetup = new ClTIDSetup();
            try
            {
                string strQuery = string.Empty;

                //Connecting to database..
                strQuery = "SELECT * FROM tblTIDSetup WHERE TID=" + ToSqlText(strTerminalId);
                DataTable dt = new DataTable();
                dt = SQLiteHelper.GetDataTable(strQuery);

                // Only the first returned row is mapped if several rows share the TID.
                if (dt.Rows.Count > 0)
                {
                    ObjClTIDSetup.DateTime = dt.Rows[0]["Date"].ToString();
                    ObjClTIDSetup.TID = dt.Rows[0]["TID"].ToString();
                    ObjClTIDSetup.TIDType = dt.Rows[0]["TIDType"].ToString();
                    ObjClTIDSetup.IsPaymentTID = dt.Rows[0]["IsPaymentTID"].ToString();
                    ObjClTIDSetup.OfflineAllowed = dt.Rows[0]["OfflineAllowed"].ToString();
                    ObjClTIDSetup.SerialID = dt.Rows[0]["SerialID"].ToString();
                    ObjClTIDSetup.MID = dt.Rows[0]["MID"].ToString();
                    ObjClTIDSetup.SID = dt.Rows[0]["SID"].ToString();
                    ObjClTIDSetup.SeedKey = dt.Rows[0]["SeedKey"].ToString();
                    ObjClTIDSetup.RSA_Key = dt.Rows[0]["RSA_Key"].ToString();
                    // RSA_Status is read here but none of the insert or update methods in this
                    // class write it.
                    ObjClTIDSetup.RSAStatus = dt.Rows[0]["RSA_Status"].ToString();

                    int intTransCountLimit = 0;
                    int intConvertedCount = 0;
                    // TryParse turns a stored "50" into 50, while NULL (read as empty text) or
                    // "abc" fails and leaves 0.
                    if (int.TryParse(Convert.ToString(dt.Rows[0]["TransCountLimit"]), out intTransCountLimit)) intConvertedCount = intTransCountLimit;
                    ObjClTIDSetup.TransCountLimit = intConvertedCount;

                    int intTransAmountLimit = 0;
                    int intConvertedAmount = 0;
                    // The amount limit is parsed as a whole int, so a stored "12.50" or a value
                    // above int.MaxValue fails to parse and becomes 0.
                    if (int.TryParse(Convert.ToString(dt.Rows[0]["TransAmountLimit"]), out intTransAmountLimit)) intConvertedAmount = intTransAmountLimit;
                    ObjClTIDSetup.TransAmountLimit = intConvertedAmount;
                }
            }
            catch (Exception Ex)
            {
                // A column missing from the table makes the DataRow indexer throw; the fields
                // assigned before that column stay filled and the rest keep their defaults.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetDetailsByTID] Exception :" + Ex.Message);
            }
            return ObjClTIDSetup;
        }
        /// <summary>
        /// Function returns the total list of 
        /// IP and Port configurations 
        /// (including DNS and gateway details)
        /// from the database table
        /// tblStaticBELTETRAConfiguration
        /// </summary>
        /// <returns></returns>
        public List<ClStaticBELTETRAConfiguration> GetTotalRecordsInStaticBELTETRAConfiguration()
        {
            List<ClStaticBELTETRAConfiguration> ObjClStaticBELTETRAConfiguration = new List<ClStaticBELTETRAConfiguration>();
            try
            {
                // Despite the list type, LIMIT 1 returns at most one row: the one with the lowest
                // CCTIP among rows whose AutoInstallStatus is not 2. Rows where AutoInstallStatus
                // is NULL are skipped too, because NULL <> 2 is not true in SQL.
                string strQuery = "select * from tblStaticBELTETRAConfiguration where AutoInstallStatus <> 2 order by CCTIP asc limit 1";

                DataTable dtTemp = new DataTable();

                dtTemp = SQLiteHelper.GetDataTable(strQuery);
                if (dtTemp.Rows.Count > 0)
                {
                    // Select with no filter returns every row of the table, which here is at most
                    // one.
                    DataRow[] drArray = dtTemp.Select();
                    foreach (DataRow row in drArray)
                    {
                        ClStaticBELTETRAConfiguration temp = new ClStaticBELTETRAConfiguration();
                        temp.POSID = row["POSID"].ToString();
                        temp.ADSDKSpecVer = row["ADSDKSpecVer"].ToString();
                        temp.ClerkID = row["ClerkID"].ToString();
                        temp.CCTID = row["CCTID"].ToString();
                        temp.CCTIP = row["CCTIP"].ToString();
                        temp.DNS1Address = row["DNS1Address"].ToString();
                        temp.DNS2Address = row["DNS2Address"].ToString();
                        temp.GatewayAddress = row["GatewayAddress"].ToString();
                        temp.SubnetMaskAddress = row["SubnetMaskAddress"].ToString();
                        temp.Status = row["Status"].ToString();
                        temp.AutoInstallationStatus = row["AutoInstallStatus"].ToString();
                        ObjClStaticBELTETRAConfiguration.Add(temp);
                    }
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetTotalCountInStaticBELTETRAConfiguration] Exception : " + Ex.Message);
            }
            return ObjClStaticBELTETRAConfiguration;
        }
        /// <summary>
        /// Function updates the source IP and encryption details
        /// for the given serial number
        /// in the database table tblTIDSetup
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="sourceIP"></param>
        /// <param name="encryptionFlag"></param>
        /// <param name="SerialID"></param>
        public bool UpdateRecordForEncryptionType(string terminalID, string sourceIP, int encryptionFlag, string SerialID)
        {
            // Loopback is stored as Reserved1 when the caller passes a null or empty source IP.
            string strSourceIP = "127.0.0.1";

            try
            {
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(sourceIP)) strSourceIP = sourceIP;
                dictNameVal.Add("Reserved1", strSourceIP);
                dictNameVal.Add("Reserved2", encryptionFlag.ToString());
                // Rows are matched by SerialID only, and every row holding that serial gets the
                // same Reserved1 and Reserved2 values. The encryption flag is stored as its
                // decimal text, so 1 becomes "1".
                bool Result = SQLiteHelper.Update("tblTIDSetup", dictNameVal, "SerialID=" + ToSqlText(SerialID));
                if (Result)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "encryptionFlag updated successfully for serial number : " + SerialID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to update encryptionFlag for serial number : " + SerialID);
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[UpdateRecordForEncryptionType] Exception : " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Function returns true if the input serial ID value exists in the database
        /// else returns false
        /// </summary>
        /// <param name="strSerialID"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public bool IsSerialIDExists(string strSerialID, int intClientNo)
        {
            try
            {
                //Connecting to database..
                string strQuery = "select * from tblTIDSetup where SerialID =" + ToSqlText(strSerialID);

                // Only serial numbers are compared here; a null serial is sent as '' and matches
                // rows with an empty SerialID.
                DataTable dtTemp = SQLiteHelper.GetDataTable(strQuery);

                if (dtTemp.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsTIDExists] Exception : " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Function returns true if the input serial & TerminalID value exists in the database
        /// else returns false
        /// </summary>
        /// <param name="strSerialID"></param>
        /// <param name="intClientNo"></param>
        /// <param name="strTerminalID"></param>
        /// <returns></returns>
        public bool IsSerialIDExists(string strSerialID, int intClientNo, string strTerminalID)
        {
            try
            {
                //Connecting to database..
                string strQuery = "select * from tblTIDSetup where SerialID =" + ToSqlText(strSerialID) + " and TID =" + ToSqlText(strTerminalID);

                // True only when one row holds both values; a serial registered under a different
                // TID gives false.
                DataTable dtTemp = SQLiteHelper.GetDataTable(strQuery);

                if (dtTemp.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsTIDExists] Exception : " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Function inserts the Terminal Setup details
        /// into the database
        /// and returns true or false appropriately
        /// </summary>
        /// <param name="ObjTIDSetup"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public bool InsertIntblTIDSetup(ClTIDSetup ObjTIDSetup, int intClientNo)
        {
            // This log line sits outside the try block, so a null ObjTIDSetup throws to the caller
            // instead of returning false.
            log.Info(GlobalVar.gThreadNo(intClientNo) + "[tblTIDSetupInsert] Saving Terminal details into database : " + ObjTIDSetup.TID);

            try
            {
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                // Local time is used, not UTC.
                DateTime now = DateTime.Now;
                // Each part is zero-padded into year-month-day hour:minute:second, so month 3
                // becomes "03" and hour 9 becomes "09". Hour runs from 0 to 23, giving a 24-hour
                // clock.
                string Datetime = now.Year.ToString().PadLeft(4, '0') + "-" +
                                                        now.Month.ToString().PadLeft(2, '0') + "-" +
                                                        now.Day.ToString().PadLeft(2, '0') + " " +
                                                        now.Hour.ToString().PadLeft(2, '0') + ":" +
                                                        now.Minute.ToString().PadLeft(2, '0') + ":" +
                                                        now.Second.ToString().PadLeft(2, '0');

                // The stamp is also written back into the caller's object, so after the call
                // ObjTIDSetup.DateTime holds the value stored in the row.
                ObjTIDSetup.DateTime = Datetime.ToString();
                dictNameVal.Add("Date", ObjTIDSetup.DateTime);
                dictNameVal.Add("TID", ObjTIDSetup.TID);
                dictNameVal.Add("TIDType", ObjTIDSetup.TIDType);
                dictNameVal.Add("IsPaymentTID", ObjTIDSetup.IsPaymentTID);
                dictNameVal.Add("OfflineAllowed", ObjTIDSetup.OfflineAllowed);
                dictNameVal.Add("SerialID", ObjTIDSetup.SerialID);
                dictNameVal.Add("MID", ObjTIDSetup.MID);
                dictNameVal.Add("SID", ObjTIDSetup.SID);
                dictNameVal.Add("SeedKey", ObjTIDSetup.SeedKey);
                dictNameVal.Add("RSA_Key", ObjTIDSetup.RSA_Key);
                dictNameVal.Add("TransCountLimit", ObjTIDSetup.TransCountLimit.ToString());
                dictNameVal.Add("TransAmountLimit", ObjTIDSetup.TransAmountLimit.ToString());
                dictNameVal.Add("SMAllowed", ObjTIDSetup.SMAllowed);
                dictNameVal.Add("SMDeviceCode", ObjTIDSetup.SMDeviceCode);
                dictNameVal.Add("CurrentApplicationVersion", ObjTIDSetup.CurrentApplicationVersion);
                dictNameVal.Add("MacAddress", ObjTIDSetup.MacAddress);
                dictNameVal.Add("ApplicationName", ObjTIDSetup.ApplicationName);
                dictNameVal.Add("OSVersion", ObjTIDSetup.OSVersion);
                dictNameVal.Add("ConnectionType", ObjTIDSetup.ConnectionType);
                dictNameVal.Add("MachineName", ObjTIDSetup.MachineName);
                dictNameVal.Add("MachineID", ObjTIDSetup.MachineID);


                // A new row is added without checking for an existing TID or serial; IsTIDExists
                // and IsSerialIDExists are the lookups available for that.
                bool Result = SQLiteHelper.Insert("tblTIDSetup", dictNameVal);
                if (Result)
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[tblTIDSetupInsert] Record inserted successfully for : " + ObjTIDSetup.TID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[tblTIDSetupInsert] Record not inserted successfully for : " + ObjTIDSetup.TID);
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[tblTIDSetupInsert] Exception : " + Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Function updates the Terminal Setup details
        /// into the database
        /// and returns true or false appropriately
        /// </summary>
        /// <param name="ObjTIDSetup"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        private bool UpdateIntblTIDSetup(ClTIDSetup ObjTIDSetup, int intClientNo)
        {
            // As in the public methods, this log line runs before the try block, so a null
            // argument throws rather than returning false.
            log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateIntblTIDSetup] Updating terminal ID : " + ObjTIDSetup.TID);

            try
            {
                // Differs from UpdateTIDSetup only in also writing MachineName and MachineID; Date
                // is still left unchanged.
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                dictNameVal.Add("TID", ObjTIDSetup.TID);
                dictNameVal.Add("TIDType", ObjTIDSetup.TIDType);
                dictNameVal.Add("IsPaymentTID", ObjTIDSetup.IsPaymentTID);
                dictNameVal.Add("OfflineAllowed", ObjTIDSetup.OfflineAllowed);
                dictNameVal.Add("SerialID", ObjTIDSetup.SerialID);
                dictNameVal.Add("MID", ObjTIDSetup.MID);
                dictNameVal.Add("SID", ObjTIDSetup.SID);
                dictNameVal.Add("SeedKey", ObjTIDSetup.SeedKey);
                dictNameVal.Add("RSA_Key", ObjTIDSetup.RSA_Key);
                dictNameVal.Add("TransCountLimit", ObjTIDSetup.TransCountLimit.ToString());
                dictNameVal.Add("TransAmountLimit", ObjTIDSetup.TransAmountLimit.ToString());
                dictNameVal.Add("SMAllowed", ObjTIDSetup.SMAllowed);
                dictNameVal.Add("SMDeviceCode", ObjTIDSetup.SMDeviceCode);
                dictNameVal.Add("CurrentApplicationVersion", ObjTIDSetup.CurrentApplicationVersion);
                dictNameVal.Add("MacAddress", ObjTIDSetup.MacAddress);
                dictNameVal.Add("ApplicationName", ObjTIDSetup.ApplicationName);
                dictNameVal.Add("OSVersion", ObjTIDSetup.OSVersion);
                dictNameVal.Add("ConnectionType", ObjTIDSetup.ConnectionType);
                dictNameVal.Add("MachineName", ObjTIDSetup.MachineName);
                dictNameVal.Add("MachineID", ObjTIDSetup.MachineID);

                // Matched on TID, so every row with that TID is overwritten with these values.
                bool Result = SQLiteHelper.Update("tblTIDSetup", dictNameVal, "TID=" + ToSqlText(ObjTIDSetup.TID));
                if (Result)
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateIntblTIDSetup] Record updated successfully for : " + ObjTIDSetup.TID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateIntblTIDSetup] Record not updated successfully for : " + ObjTIDSetup.TID);
                    return false;
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[UpdateIntblTIDSetup] Exception : " + Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Function sets the FA push status (Reserved3)
        /// for the given serial number
        /// in the database table tblTIDSetup
        /// </summary>
        /// <param name="strPEDSerialNumber"></param>
        public void InsertFAPushStatus(string strPEDSerialNumber)
        {
            try
            {
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                // Reserved3 is set to "1" on every tblTIDSetup row whose SerialID matches; nothing
                // here ever sets it back.
                dictNameVal.Add("Reserved3", "1");
                // Nothing is returned, so callers cannot learn whether a row was updated; the
                // outcome only reaches the log.
                bool Result = SQLiteHelper.Update("tblTIDSetup", dictNameVal, "SerialID" + "=" + ToSqlText(strPEDSerialNumber));
                if (Result)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Record updated successfully for : " + strPEDSerialNumber);
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Record not updated successfully for : " + strPEDSerialNumber);
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[InsertFAPushStatus]  Exception - " + Ex.Message);
            }
            finally
            {
                SQLiteHelper = null;
            }
        }
        /// <summary>
        /// Function loads the details for the CCTIP and CCTID
        /// (for Mapping purpose) into GlobalVar.htConfig
        /// </summary>
        /// <returns></returns>
        public void GetStaticBELTETRAConfiguration()
        {
            log.Info(GlobalVar.gThreadNo(1) + " GetStaticBELTETRAConfiguration Called for to retrieve CCTID and CCTIP ");
            DataTable dtTemp = new DataTable();
            // The shared map is cleared before the query runs, so after a failure it is left empty
            // or holding only the rows added before the error.
            GlobalVar.htConfig.Clear();
            try
            {
                // The IS NULL and empty-text tests are needed because configurationtype <> '3' is
                // not true for a NULL column, so without them rows with no type would be dropped.
                // Only rows with status '1' are loaded.
                string strQuery = "select CCTID, CCTIP from tblstaticcctconfiguration where status ='1' and (configurationtype <> '3' OR configurationtype IS NULL OR configurationtype='')";
                dtTemp = SQLiteHelper.GetDataTable(strQuery);

                if (dtTemp.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        string strCCTID = dtTemp.Rows[i]["CCTID"].ToString();
                        string strCCTIP = dtTemp.Rows[i]["CCTIP"].ToString();

                        // The map goes from CCTID to CCTIP; a duplicate CCTID makes Hashtable.Add
                        // throw, which stops the loop and leaves the map partly filled.
                        GlobalVar.htConfig.Add(strCCTID, strCCTIP);
                        log.Info(GlobalVar.gThreadNo(1) + " Configuration found for CCTID " + strCCTID + " CCTIP " + strCCTIP);
                    }
                }
                log.Info(GlobalVar.gThreadNo(1) + "Record received from DB " + dtTemp.Rows.Count);
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetStaticBELTETRAConfiguration] Exception : " + Ex.Message);
            }
        }
        /// <summary>
        /// Function returns the CCTIP and CCTID mappings
        /// in a Hashtable object
        /// </summary>
        /// <returns></returns>
        public Hashtable GetStaticCCTIDIPConfiguration()
        {

            log.Info(GlobalVar.gThreadNo(1) + " GetStaticBELTETRAConfiguration Called for to retrieve CCTID and CCTIP ");
            DataTable dtTemp = new DataTable();
            // A new local table is returned, so unlike GetStaticBELTETRAConfiguration this call
            // leaves GlobalVar.htConfig untouched.
            Hashtable htTemp = new Hashtable();
            try
            {
                // No status or type filter is applied here, unlike GetStaticBELTETRAConfiguration, so
                // every mapping in the table is returned.
                string strQuery = "select CCTID, CCTIP from tblstaticcctconfiguration ";
                dtTemp = SQLiteHelper.GetDataTable(strQuery);
                if (dtTemp.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        string strCCTID = dtTemp.Rows[i]["CCTID"].ToString();
                        string strCCTIP = dtTemp.Rows[i]["CCTIP"].ToString();

                        // A repeated CCTID throws here, so the caller receives only the mappings
                        // read before the duplicate.
                        htTemp.Add(strCCTID, strCCTIP);
                        log.Info(GlobalVar.gThreadNo(1) + " Configuration found for CCTID " + strCCTID + " CCTIP " + strCCTIP);
                    }
                }
                log.Info(GlobalVar.gThreadNo(1) + "Record received from DB " + dtTemp.Rows.Count);
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetStaticBELTETRAConfiguration] Exception : " + Ex.Message);
            }
            return htTemp;
        }
        /// <summary>
        /// Function returns all the CCTID and IP mappings
        /// </summary>
        /// <returns></returns>
        public List<ClStaticBELTETRAConfiguration> GetTotalRecordInStaticBELTETRAConfigurationCCTIDIPMapping()
        {
            List<ClStaticBELTETRAConfiguration> ObjClStaticBELTETRAConfiguration = new List<ClStaticBELTETRAConfiguration>();
            try
            {
                // No filter, order or limit is applied, so this returns every row, including those
                // with AutoInstallStatus 2 that GetTotalRecordsInStaticBELTETRAConfiguration
                // skips.
                string strQuery = "select * from tblStaticBELTETRAConfiguration";
                DataTable dtTemp = new DataTable();
                dtTemp = SQLiteHelper.GetDataTable(strQuery);
                if (dtTemp.Rows.Count > 0)
                {
                    DataRow[] drArray = dtTemp.Select();
                    foreach (DataRow row in drArray)
                    {
                        ClStaticBELTETRAConfiguration temp = new ClStaticBELTETRAConfiguration();
                        temp.POSID = row["POSID"].ToString();
                        temp.ADSDKSpecVer = row["ADSDKSpecVer"].ToString();
                        temp.ClerkID = row["ClerkID"].ToString();
                        temp.CCTID = row["CCTID"].ToString();
                        temp.CCTIP = row["CCTIP"].ToString();
                        temp.DNS1Address = row["DNS1Address"].ToString();
                        temp.DNS2Address = row["DNS2Address"].ToString();
                        temp.GatewayAddress = row["GatewayAddress"].ToString();
                        temp.SubnetMaskAddress = row["SubnetMaskAddress"].ToString();
                        temp.Status = row["Status"].ToString();
                        // The AutoInstallStatus column goes into the AutoInstallationStatus
                        // property, the same mapping the single-row reader uses.
                        temp.AutoInstallationStatus = row["AutoInstallStatus"].ToString();
                        ObjClStaticBELTETRAConfiguration.Add(temp);
                    }
                }
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetTotalCountInStaticBELTETRAConfiguration] Exception : " + Ex.Message);
            }
            return ObjClStaticBELTETRAConfiguration;
        }
        /// <summary>
        /// Function updates the BELTETRA Register Time Stamp
        /// value for the given serial number
        /// in the database table tblTIDSetup
        /// </summary>
        /// <param name="beltetraRegTimeStamp"></param>
        /// <param name="serialNumber"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public bool UpdateBELTETRARegTimeStamp(string beltetraRegTimeStamp, string serialNumber, int intClientNo)
        {
            try
            {
                // The incoming value is logged before it is checked, so an empty timestamp still
                // appears in this line.
                log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateBELTETRARegTimeStamp] Updating BELTETRARegTimeStamp = " + beltetraRegTimeStamp + " for Serial Number = " + serialNumber);
                Dictionary<string, string> dictNameVal = new Dictionary<string, string>();
                // An empty or null timestamp returns false without touching the database, so an
                // existing BELTETRARegTimeStamp is never blanked through this method.
                if (!string.IsNullOrEmpty(beltetraRegTimeStamp))
                {
                    dictNameVal.Add("BELTETRARegTimeStamp", beltetraRegTimeStamp);
                    // Matched on SerialID, so every row with that serial receives the same
                    // timestamp text, stored exactly as passed in.
                    bool Result = SQLiteHelper.Update("tblTIDSetup", dictNameVal, "SerialID" + "=" + ToSqlText(serialNumber));
                    if (Result)
                    {
                        log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateBELTETRARegTimeStamp] BELTETRARegTimeStamp updated successfully for Serial Number : " + serialNumber);
                        return true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateBELTETRARegTimeStamp] Failed to update BELTETRARegTimeStamp for Serial Number : " + serialNumber);
                        return false;
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateBELTETRARegTimeStamp] BELTETRARegTimeStamp is Empty.");
                    return false;
                }

            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[UpdateBELTETRARegTimeStamp] Error : " + Ex.Message);
                return false;
            }
        }
    }


}
