/*
 * Reads and writes terminal setup rows in tblTIDSetup and configuration rows in
 * tblStaticBELTETRAConfiguration through one ClSQLiteHelper, building SQL by string concatenation
 * with each text value passed through EscapeSqlValue first. Most methods wrap their database work
 * in try/catch, log the exception message with a GlobalVar.gThreadNo prefix and return a neutral
 * result (false, 0 or an empty collection), so callers cannot tell a failed query from a missing
 * row. SaveTIDSetup is the main write path: it looks for an existing SerialID and TID pair,
 * deletes older rows when none is found, and then hands off to InsertIntblTIDSetup or
 * UpdateIntblTIDSetup. LoadBeltetraTidSidData refills the shared GlobalVar.beltetraTIDSIDData map
 * from the same table.
 */
using System;
using System.Data;
using System.Reflection;
using log4net;
using System.Collections;
using System.Collections.Generic;
using ServiceManager.UtilityManager;

namespace TransactionManager.DbManager
{
    /// <summary>
    /// Description of DbHandler.
    /// Insert,Update for tables - tblTIDSetup
    /// </summary>
    public class DbHandler
    {
        /// <summary>
        /// One logger per class, named after DbHandler and shared by every instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Each DbHandler creates its own helper, and every query in this class goes through it.
        /// </summary>
        private ClSQLiteHelper SQLiteHelper = new ClSQLiteHelper();
        public DbHandler()
        {
        }

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string strValue)
        {
            // A null comes back unchanged. When it is concatenated into a quoted literal, C#
            // treats null as an empty string, so the query then compares against ''.
            if (strValue == null)
                return strValue;
            // Doubling the quote keeps it inside the literal. For example, O'Brien becomes
            // O''Brien, and inside quotes SQLite reads that back as O'Brien.
            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// Checks whether serial ID already exists in DB or not .
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="strSerialID"></param>
        /// <returns></returns>
        public bool IsSerialIDExists(string strSerialID, int intClientNo)
        {
            try
            {
                // Matches on SerialID alone, whatever the TID. The three-argument overload below
                // also requires the TID. intClientNo is used only for the log prefix.
                string strSQL = "select * from tblTIDSetup where SerialID =" + "'" + EscapeSqlValue(strSerialID) + "'";
                DataTable dtTable = SQLiteHelper.GetDataTable(strSQL);
                // Any number of matching rows, one or many, counts as existing.
                if (dtTable.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // A query failure is reported as false, which is the same answer as not found.
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsTIDExists] Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets Reserved3 value from tblTIDSetup for the given serial number.
        /// </summary>
        /// <param name="strSerialNo"></param>
        /// <returns></returns>
        public int GetReserved3Value(string strSerialNo)
        {
            // Stays 0 when the query throws, so a failure looks the same as a stored 0.
            int reserved3 = 0;
            try
            {
                string strSQL = "Select Reserved3 from tblTIDSetup where SerialID = '" + EscapeSqlValue(strSerialNo) + "'";
                // The value comes straight from ClSQLiteHelper.ExecuteScalar for the first row
                // that matches the SerialID.
                reserved3 = SQLiteHelper.ExecuteScalar(strSQL);
            }
            catch (Exception ex)
            {
                // No client number is passed in, so the log prefix is built for client 1.
                log.Error(GlobalVar.gThreadNo(1) + "[GetReserved3Value]  Exception - " + ex.Message);
            }
            return reserved3;
        }

        /// <summary>
        /// Gets ID of each TID from TID Setup table, keyed by TID .
        /// </summary>
        /// <returns></returns>
        public Hashtable GetDetailsForTIDSetup()
        {
            // Keys are TID strings and values are ID strings, both taken through ToString on the
            // row values.
            Hashtable htDetails = new Hashtable();
            try
            {
                string strSQL = string.Empty;
                strSQL = "SELECT ID,TID FROM tblTIDSetup";
                DataTable dt = new DataTable();
                dt = SQLiteHelper.GetDataTable(strSQL);
                string strId = string.Empty;
                string strTID = string.Empty;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        strTID = dt.Rows[i]["TID"].ToString();
                        strId = dt.Rows[i]["ID"].ToString();
                        // Hashtable.Add throws ArgumentException on a repeated TID. The catch
                        // below then logs it, and the returned table holds only the rows read
                        // before the duplicate.
                        htDetails.Add(strTID, strId);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetDetailsForTIDSetup] Exception : " + ex.Message);
            }
            return htDetails;
        }

        /// <summary>
        /// Checks wheather if beltetra TID already exists in DB or not .
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="strTID"></param>
        /// <returns></returns>
        public bool IsBeltetraTIDExists(string strTID, int intClientNo)
        {
            try
            {
                // Both conditions must hold: the row is marked IsPaymentTID 'Y' and its TID
                // matches. A matching TID with 'N' returns false.
                string strSQL = "select * from tblTIDSetup where IsPaymentTID='Y' AND TID='" + EscapeSqlValue(strTID) + "'";
                DataTable dtTable = SQLiteHelper.GetDataTable(strSQL);
                if (dtTable.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsBeltetraTIDExists] Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets total count in static beltetra configuration .
        /// </summary>
        /// <returns></returns>
        public int GetTotalCountInStaticBELTETRAConfiguration()
        {
            int intCount = 0;
            try
            {
                // The count is taken by loading every row into a DataTable and reading Rows.Count.
                // An error leaves it at 0.
                string strSQL = "SELECT * FROM tblStaticBELTETRAConfiguration";
                DataTable dtTable = new DataTable();
                dtTable = SQLiteHelper.GetDataTable(strSQL);
                intCount = dtTable.Rows.Count;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetTotalCountInStaticBELTETRAConfiguration] Exception : " + ex.Message);
            }
            return intCount;
        }
        /// <summary>
        /// 2.0.0 Returns the count of the give CCTID .
        /// </summary>
        /// <param name="CCTID"></param>
        /// <returns></returns>
        public int GetTotalCountInStaticBELTETRAConfiguration(string CCTID)
        {
            int intCount = 0;
            try
            {
                // Same counting approach as the parameterless overload, but limited to rows with
                // this CCTID. It is 0 when none match or the query fails.
                string strSQL = "SELECT * FROM tblStaticBELTETRAConfiguration WHERE CCTID = '" + EscapeSqlValue(CCTID) + "'";
                DataTable dtTable = new DataTable();
                dtTable = SQLiteHelper.GetDataTable(strSQL);
                intCount = dtTable.Rows.Count;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetTotalCountInStaticBELTETRAConfiguration] Exception : " + ex.Message);
            }
            return intCount;
        }


        /// <summary>
        /// Insert BELTETRAConfigurationData in tblStaticBELTETRAConfiguration by BELTETRA
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="objClStaticBELTETRAConfiguration"></param>
        /// <returns></returns>
        public bool InsertBELTETRAConfigurationData(ClStaticBELTETRAConfiguration objClStaticBELTETRAConfiguration, int intClientNo)
        {
            try
            {
                // Keys are column names passed to ClSQLiteHelper.Insert. The
                // AutoInstallationStatus property is stored under the AutoInstallStatus column.
                Dictionary<string, string> htInsert = new Dictionary<string, string>();
                htInsert.Add("POSID", objClStaticBELTETRAConfiguration.POSID);
                htInsert.Add("ADSDKSpecVer", objClStaticBELTETRAConfiguration.ADSDKSpecVer);
                htInsert.Add("ClerkID", objClStaticBELTETRAConfiguration.ClerkID);
                htInsert.Add("CCTID", objClStaticBELTETRAConfiguration.CCTID);
                htInsert.Add("CCTIP", objClStaticBELTETRAConfiguration.CCTIP);
                htInsert.Add("DNS1Address", objClStaticBELTETRAConfiguration.DNS1Address);
                htInsert.Add("DNS2Address", objClStaticBELTETRAConfiguration.DNS2Address);
                htInsert.Add("GatewayAddress", objClStaticBELTETRAConfiguration.GatewayAddress);
                htInsert.Add("SubnetMaskAddress", objClStaticBELTETRAConfiguration.SubnetMaskAddress);
                htInsert.Add("Status", objClStaticBELTETRAConfiguration.Status);
                htInsert.Add("AutoInstallStatus", objClStaticBELTETRAConfiguration.AutoInstallationStatus);
                htInsert.Add("ConfigurationType", objClStaticBELTETRAConfiguration.ConfigurationType);

                // No check for an existing CCTID is made here, so inserting the same configuration
                // twice relies on the table's own constraints, if any.
                bool result = SQLiteHelper.Insert("tblStaticBELTETRAConfiguration", htInsert);
                if (result)
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[InsertBELTETRAConfigurationData] StaticBELTETRAConfigurationData record inserted successfully for : " + objClStaticBELTETRAConfiguration.CCTID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[InsertBELTETRAConfigurationData] StaticBELTETRAConfigurationData record not inserted successfully for : " + objClStaticBELTETRAConfiguration.CCTID);
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[InsertBELTETRAConfigurationData] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Get Total Records In StaticBELTETRAConfiguration
        /// </summary>
        /// <returns></returns>
        public List<ClStaticBELTETRAConfiguration> GetTotalRecordsInStaticBELTETRAConfiguration()
        {
            List<ClStaticBELTETRAConfiguration> ListStaticBELTETRAConfiguration = new List<ClStaticBELTETRAConfiguration>();
            try
            {
                // Rows with AutoInstallStatus 2 are skipped and the rest are ordered by CCTIP.
                // Because of "limit 1", the returned list holds at most one configuration.
                string strSQL = "select * from tblStaticBELTETRAConfiguration where AutoInstallStatus <> 2 order by CCTIP asc limit 1";
                DataTable dtTable = new DataTable();
                dtTable = SQLiteHelper.GetDataTable(strSQL);

                if (dtTable.Rows.Count > 0)
                {
                    // Select with no filter returns every row of the DataTable, which here is at
                    // most one.
                    DataRow[] drTable = dtTable.Select();
                    foreach (DataRow dataRow in drTable)
                    {
                        ClStaticBELTETRAConfiguration objClStaticBELTETRAConfiguration = new ClStaticBELTETRAConfiguration();
                        // Every column is read by name with ToString, so a missing column throws.
                        // The exception is caught below, and the list is returned as it stood at
                        // that point.
                        objClStaticBELTETRAConfiguration.POSID = dataRow["POSID"].ToString();
                        objClStaticBELTETRAConfiguration.ADSDKSpecVer = dataRow["ADSDKSpecVer"].ToString();
                        objClStaticBELTETRAConfiguration.ClerkID = dataRow["ClerkID"].ToString();
                        objClStaticBELTETRAConfiguration.CCTID = dataRow["CCTID"].ToString();
                        objClStaticBELTETRAConfiguration.CCTIP = dataRow["CCTIP"].ToString();
                        objClStaticBELTETRAConfiguration.DNS1Address = dataRow["DNS1Address"].ToString();
                        objClStaticBELTETRAConfiguration.DNS2Address = dataRow["DNS2Address"].ToString();
                        objClStaticBELTETRAConfiguration.GatewayAddress = dataRow["GatewayAddress"].ToString();
                        objClStaticBELTETRAConfiguration.SubnetMaskAddress = dataRow["SubnetMaskAddress"].ToString();
                        objClStaticBELTETRAConfiguration.Status = dataRow["Status"].ToString();
                        objClStaticBELTETRAConfiguration.AutoInstallationStatus = dataRow["AutoInstallStatus"].ToString();
                        ListStaticBELTETRAConfiguration.Add(objClStaticBELTETRAConfiguration);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetTotalCountInStaticBELTETRAConfiguration] Exception : " + ex.Message);
            }
            return ListStaticBELTETRAConfiguration;
        }

        /// <summary>
        /// Updates Status field in tblStaticBELTETRAConfiguration in database for the given CCTID .
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="CCTID"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public bool UpdateStaticBELTETRAConfiguration(string CCTID, string Status, int intClientNo)
        {
            // This log call runs before the try block, so it is not covered by the catch below.
            log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateStaticBELTETRAConfiguration] Updating Status for CCTID: " + CCTID + " with Status : " + Status);
            try
            {
                Dictionary<string, string> htUpdate = new Dictionary<string, string>();
                htUpdate.Add("Status", Status);
                // Only the Status column is changed, on every row whose CCTID matches.
                bool result = SQLiteHelper.Update("tblStaticBELTETRAConfiguration", htUpdate, "CCTID='" + EscapeSqlValue(CCTID) + "'");
                if (result)
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateStaticBELTETRAConfiguration] Record updated successfully for CCTID : " + CCTID);
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateStaticBELTETRAConfiguration] Record not updated successfully for CCTID: " + CCTID);
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[UpdateStaticBELTETRAConfiguration] Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Update seedkey in tblTIDSetup for requested TID 
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="objClTIDSetup"></param>
        /// <returns></returns>
        public bool UpdateSeedKey(ClTIDSetup objClTIDSetup, int intClientNo)
        {
            try
            {
                Dictionary<string, string> htUpdate = new Dictionary<string, string>();
                // Trim makes a whitespace-only seed key count as absent, but the untrimmed value
                // is what gets stored. A null SeedKey throws here, and the catch turns that into a
                // logged false.
                if (!string.IsNullOrEmpty(objClTIDSetup.SeedKey.Trim()))
                {
                    htUpdate.Add("SeedKey", objClTIDSetup.SeedKey);
                    htUpdate.Add("CurrentApplicationVersion", objClTIDSetup.CurrentApplicationVersion);
                    // Rows are matched by TID. CurrentApplicationVersion is written together with
                    // the seed key in the same update.
                    bool result = SQLiteHelper.Update("tblTIDSetup", htUpdate, "TID='" + EscapeSqlValue(objClTIDSetup.TID) + "'");

                    if (result)
                    {
                        log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateSeedKey] Seed key updated successfully for : " + objClTIDSetup.TID);
                        return true;
                    }
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateSeedKey] Failed to update seed key for : " + objClTIDSetup.TID);
                    return false;
                }
                log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateSeedKey] Seed key is not present for : " + objClTIDSetup.TID);
                return false;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[UpdateSeedKey] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 2.0.0 Saves Terminal ID into database.
        /// </summary>
        /// <param name="ObjTIDSetup"></param>
        /// <param name="intClientNo"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        public bool SaveTIDSetup(ClTIDSetup ObjTIDSetup, int intClientNo, string strType)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] Saving Terminal details.");
                // Uses the SerialID-and-TID overload, so the same serial paired with a different
                // TID counts as not existing.
                bool isExist = IsSerialIDExists(ObjTIDSetup.SerialID, intClientNo, ObjTIDSetup.TID);

                if (!isExist)
                {
                    // For type "AESDK", when any IsPaymentTID 'N' row exists, all such rows are
                    // removed whatever their SerialID. In every other case, including AESDK with
                    // no 'N' rows, only rows with this SerialID are deleted.
                    if (strType == "AESDK" && IsAedskTIDExists(intClientNo))
                    {
                        string strSQL = "DELETE from tblTIDSetup where IsPaymentTID = 'N'";
                        // The affected-row count is only logged. Zero deletions still go on to the
                        // insert below.
                        int result = SQLiteHelper.ExecuteNonQuery(strSQL);
                        if (result > 0)
                        {
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] Record deleted successfully from TID Setup for AESDK ");
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] Record deletion failed from TID Setup for AESDK ");
                        }
                    }
                    else
                    {
                        //Delete the existing TID (from tblTIDSetup) linked with the provided SerialID
                        string strSQL = "DELETE from tblTIDSetup where SerialID = '" + EscapeSqlValue(ObjTIDSetup.SerialID) + "'";
                        // Removes any row left over from an earlier TID for this serial before the
                        // new row is inserted.
                        int result = SQLiteHelper.ExecuteNonQuery(strSQL);
                        if (result > 0)
                        {
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] BELTETRA Record deleted successfully from TID Setup for AESDK");
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] BELTETRA Record not found for TID for deletion");
                        }
                    }
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] Record not found for SerialID : " + ObjTIDSetup.SerialID);
                    // Both delete branches end here, so a new row is always attempted when the
                    // SerialID and TID pair was missing.
                    return InsertIntblTIDSetup(ObjTIDSetup, intClientNo);
                }
                log.Info(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] Record found for SerialID : " + ObjTIDSetup.SerialID);
                // The pair already exists, so the row is rewritten in place, matched by TID.
                return UpdateIntblTIDSetup(ObjTIDSetup, intClientNo);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[SaveTIDSetup] Exception : " + ex.Message);
                return false;

            }
        }
        /// <summary>
        /// Checks whether serial ID already exists in DB or not .20017-04-12
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="strSerialID"></param>
        /// <param name="strTerminalID"></param>
        /// <returns></returns>
        public bool IsSerialIDExists(string strSerialID, int intClientNo, string strTerminalID)
        {
            try
            {
                // Both values are escaped separately, and a row must match on both columns.
                string strSQL = "select * from tblTIDSetup where SerialID ='" + EscapeSqlValue(strSerialID) + "' and TID ='" + EscapeSqlValue(strTerminalID) + "'";
                DataTable dtTable = SQLiteHelper.GetDataTable(strSQL);
                if (dtTable.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsTIDExists] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Counts rows with IsPaymentTID 'N'. An exception gives false, which sends SaveTIDSetup to
        /// the SerialID delete branch instead of the bulk delete.
        /// </summary>
        private bool IsAedskTIDExists(int intClientNo)
        {
            try
            {
                string strSQL = "select count(*) from tblTIDSetup where IsPaymentTID = 'N'";
                int result = SQLiteHelper.ExecuteScalar(strSQL);
                if (result > 0)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[IsAedskTIDExists] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Inserts record into the table - tblTIDSetup for new TID.
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="ObjTIDSetup"></param>
        /// <returns></returns>
        public bool InsertIntblTIDSetup(ClTIDSetup ObjTIDSetup, int intClientNo)
        {
            log.Info(GlobalVar.gThreadNo(intClientNo) + "[tblTIDSetupInsert] Saving Terminal details into database : " + ObjTIDSetup.TID);
            try
            {
                Dictionary<string, string> htInsert = new Dictionary<string, string>();
                DateTime now = DateTime.Now;
                // Builds local time as year-month-day hour:minute:second with zero padding. For
                // example, 9 hours, 5 minutes and 3 seconds becomes "09:05:03", and month 7
                // becomes "07".
                string strDateTime = now.Year.ToString().PadLeft(4, '0') + "-" + now.Month.ToString().PadLeft(2, '0') + "-" + now.Day.ToString().PadLeft(2, '0') + " " +
                    now.Hour.ToString().PadLeft(2, '0') + ":" + now.Minute.ToString().PadLeft(2, '0') + ":" + now.Second.ToString().PadLeft(2, '0');
                // The timestamp is also written back onto the caller's ClTIDSetup object, so the
                // caller sees the value that was stored.
                ObjTIDSetup.DateTime = strDateTime;
                htInsert.Add("Date", ObjTIDSetup.DateTime);
                htInsert.Add("TID", ObjTIDSetup.TID);
                htInsert.Add("TIDType", ObjTIDSetup.TIDType);
                htInsert.Add("IsPaymentTID", ObjTIDSetup.IsPaymentTID);
                htInsert.Add("OfflineAllowed", ObjTIDSetup.OfflineAllowed);
                htInsert.Add("SerialID", ObjTIDSetup.SerialID);
                htInsert.Add("MID", ObjTIDSetup.MID);
                htInsert.Add("SID", ObjTIDSetup.SID);
                htInsert.Add("SeedKey", ObjTIDSetup.SeedKey);
                htInsert.Add("RSA_Key", ObjTIDSetup.RSA_Key);
                htInsert.Add("TransCountLimit", ObjTIDSetup.TransCountLimit.ToString());
                htInsert.Add("TransAmountLimit", ObjTIDSetup.TransAmountLimit.ToString());
                htInsert.Add("SMAllowed", ObjTIDSetup.SMAllowed);
                htInsert.Add("SMDeviceCode", ObjTIDSetup.SMDeviceCode);
                htInsert.Add("CurrentApplicationVersion", ObjTIDSetup.CurrentApplicationVersion);
                htInsert.Add("MacAddress", ObjTIDSetup.MacAddress);
                htInsert.Add("ApplicationName", ObjTIDSetup.ApplicationName);
                htInsert.Add("OSVersion", ObjTIDSetup.OSVersion);
                htInsert.Add("ConnectionType", ObjTIDSetup.ConnectionType);
                htInsert.Add("MachineName", ObjTIDSetup.MachineName);
                htInsert.Add("MachineID", ObjTIDSetup.MachineID);

                // Column names come from the dictionary keys. The insert result is passed back to
                // the caller unchanged.
                bool result = SQLiteHelper.Insert("tblTIDSetup", htInsert);
                if (result)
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
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[tblTIDSetupInsert] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Update existing terminals in tblTIDSetup .
        /// </summary>
        /// <param name="intClientNo"></param>
        /// <param name="ObjTIDSetup"></param>
        /// <returns></returns>
        private bool UpdateIntblTIDSetup(ClTIDSetup ObjTIDSetup, int intClientNo)
        {
            log.Info(GlobalVar.gThreadNo(intClientNo) + "[UpdateIntblTIDSetup] Updating terminal ID : " + ObjTIDSetup.TID);
            try
            {
                // Same columns as the insert except Date, so the row keeps the timestamp from when
                // it was first inserted.
                Dictionary<string, string> htUpdate = new Dictionary<string, string>();

                htUpdate.Add("TID", ObjTIDSetup.TID);
                htUpdate.Add("TIDType", ObjTIDSetup.TIDType);
                htUpdate.Add("IsPaymentTID", ObjTIDSetup.IsPaymentTID);
                htUpdate.Add("OfflineAllowed", ObjTIDSetup.OfflineAllowed);
                htUpdate.Add("SerialID", ObjTIDSetup.SerialID);
                htUpdate.Add("MID", ObjTIDSetup.MID);
                htUpdate.Add("SID", ObjTIDSetup.SID);
                htUpdate.Add("SeedKey", ObjTIDSetup.SeedKey);
                htUpdate.Add("RSA_Key", ObjTIDSetup.RSA_Key);
                htUpdate.Add("TransCountLimit", ObjTIDSetup.TransCountLimit.ToString());
                htUpdate.Add("TransAmountLimit", ObjTIDSetup.TransAmountLimit.ToString());
                htUpdate.Add("SMAllowed", ObjTIDSetup.SMAllowed);
                htUpdate.Add("SMDeviceCode", ObjTIDSetup.SMDeviceCode);
                htUpdate.Add("CurrentApplicationVersion", ObjTIDSetup.CurrentApplicationVersion);
                htUpdate.Add("MacAddress", ObjTIDSetup.MacAddress);
                htUpdate.Add("ApplicationName", ObjTIDSetup.ApplicationName);
                htUpdate.Add("OSVersion", ObjTIDSetup.OSVersion);
                htUpdate.Add("ConnectionType", ObjTIDSetup.ConnectionType);
                htUpdate.Add("MachineName", ObjTIDSetup.MachineName);
                htUpdate.Add("MachineID", ObjTIDSetup.MachineID);

                // Matched by TID, so every row with that TID is overwritten, including its
                // SerialID.
                bool result = SQLiteHelper.Update("tblTIDSetup", htUpdate, "TID='" + EscapeSqlValue(ObjTIDSetup.TID) + "'");
                if (result)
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
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[UpdateIntblTIDSetup] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Gets EncryptionDetails for transaction encryption purpose
        /// from TID Setup table with IsPaymentTID as Y .//20170706 V820
        /// </summary>
        /// <returns></returns>
        public Hashtable GetEncryptionDetails()
        {
            DataTable dt = new DataTable();
            Hashtable htEnKeyValues = new Hashtable();
            try
            {
                // Only payment rows (IsPaymentTID 'Y') contribute to the map.
                string strSQL = "SELECT TID,Reserved1,Reserved2 FROM tblTIDSetup WHERE IsPaymentTID='Y'";
                dt = SQLiteHelper.GetDataTable(strSQL);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string strReserved1 = dt.Rows[i]["Reserved1"].ToString();
                        string strReserved2 = dt.Rows[i]["Reserved2"].ToString();
                        // Keyed by Reserved1 with Reserved2 as the value. When two rows share a
                        // Reserved1, the first row read is kept and the later ones are skipped.
                        if (!htEnKeyValues.ContainsKey(strReserved1))
                            htEnKeyValues.Add(strReserved1, strReserved2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the thread prefix for client 1, and whatever entries were added
                // before the failure are still returned.
                log.Error(GlobalVar.gThreadNo(1) + "[GetEncryptionDetails] Exception : " + ex.Message);
            }
            return htEnKeyValues;
        }
        /// <summary>
        /// Rebuilds the shared GlobalVar.beltetraTIDSIDData map from every tblTIDSetup row, payment
        /// or not, mapping the TID column to the SID column.
        /// </summary>
        public void LoadBeltetraTidSidData()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Loading BELTETRA TID-SID Data");
                string strSQL = string.Empty;
                strSQL = "SELECT * FROM tblTIDSetup";
                DataTable dt = new DataTable();
                dt = SQLiteHelper.GetDataTable(strSQL);

                // Created on first use, then cleared, so TIDs that no longer appear in the table
                // do not survive a reload.
                if (GlobalVar.beltetraTIDSIDData == null)
                    GlobalVar.beltetraTIDSIDData = new Dictionary<string, string>();

                GlobalVar.beltetraTIDSIDData.Clear();
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        string strTerminalId = dt.Rows[i]["TID"].ToString();
                        string strSerialId = dt.Rows[i]["SID"].ToString();

                        // When several rows share a TID, the first row read wins and later ones
                        // are skipped instead of throwing.
                        if (!GlobalVar.beltetraTIDSIDData.ContainsKey(strTerminalId))
                            GlobalVar.beltetraTIDSIDData.Add(strTerminalId, strSerialId);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in LoadBeltetraTidSidData : " + ex.Message);
                // On failure, the global is replaced by a new empty dictionary rather than left
                // partly filled. Code still holding the old instance keeps its entries.
                GlobalVar.beltetraTIDSIDData = new Dictionary<string, string>();
            }
        }
    }
}
