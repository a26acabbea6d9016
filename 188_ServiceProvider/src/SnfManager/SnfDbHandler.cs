using SecurityManager = UtilityManager.SecurityManager;
using System;
using System.Data;
using System.Reflection;
using UtilityManager;
using ServiceProvider.HostApiManager;
using Newtonsoft.Json.Linq;
using log4net;
using System.Collections.Generic;

namespace ServiceProvider.SnfManager
{
    /// <summary>
    /// Each instance owns its own SqliteHelper and the strOldTID scratch value, so calls that
    /// depend on strOldTID must go through the same instance. Several methods below create further
    /// SnfDbHandler instances for nested lookups and inserts, and those instances do not share that
    /// value.
    /// </summary>
    public class SnfDbHandler
    {
        #region Global Variable

        /// <summary>
        /// Separate log stream named SNFAPP, used by the upload-status, failed-reversal and purge
        /// methods so store-and-forward activity is written apart from the class log.
        /// </summary>
        private static readonly ILog LogSnf = LogManager.GetLogger("SNFAPP");
        /// <summary>
        /// Class logger named after SnfDbHandler, found through reflection on the declaring type of
        /// the static initializer.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created per instance. Nothing in this class opens or closes it explicitly, so connection
        /// handling is left to SqliteHelper.
        /// </summary>
        readonly SqliteHelper objSqliteHelper = new SqliteHelper();
        /// <summary>
        /// Scratch value written by IsMPOSSerialExists with the TID of the row found for a serial.
        /// SaveTidSetupForMPOS reads it and resets it to empty in its finally block, but other
        /// callers of IsMPOSSerialExists leave it set.
        /// </summary>
        string strOldTID = string.Empty;

        #endregion

        /// <summary>
        /// Only suppresses finalization. The class defines no finalizer and releases nothing here,
        /// so calling it has no other effect.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #region Database Operation

        /// <summary>
        /// Saves a terminal keyed by TID: an existing TID is updated in place and a new one is
        /// inserted. For strType AESDK and a new TID, every row with IsPaymentTID 'N' is deleted
        /// first, so a new AESDK terminal replaces earlier non-payment terminals while payment rows
        /// are kept. Returns the insert or update result, or false on any exception.
        /// </summary>
        public bool SaveTidSetup(TidSetup objTidSetup, int intClientNo, string strType)
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Saving Terminal details.");
                // IsTIDExists logs and swallows its own errors and then returns false. A failed
                // lookup therefore sends control down the insert path, just like a missing TID.
                bool isTIDExists = IsTIDExists(objTidSetup.TID, intClientNo);

                if (!isTIDExists)
                {
                    if (strType == "AESDK")
                    {
                        // Deletion is attempted only when at least one non-payment row exists. An
                        // existing TID never reaches this block, so updating an AESDK terminal
                        // keeps the other non-payment rows.
                        if (IsAedskTIDExists(intClientNo))
                        {
                            // One statement removes all non-payment rows, not only one; rows
                            // marked 'Y' stay.
                            string query = "DELETE from tblTidSetup where IsPaymentTID = 'N'";
                            int retVal = objSqliteHelper.ExecuteNonQuery(query);

                            // A zero count is only logged. The insert below runs whether or not
                            // the delete removed anything.
                            if (retVal > 0)
                            {
                                Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Record deleted successfully from TID Setup for AESDK ");
                            }
                            else
                            {
                                Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Record deletion failed from TID Setup for AESDK ");
                            }
                        }
                    }

                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Record not found for TID : " + objTidSetup.TID);
                    // Every new TID reaches this insert whatever strType is; only the AESDK case
                    // has the cleanup above.
                    return InsertInTidSetup(objTidSetup, intClientNo);
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Record found for TID : " + objTidSetup.TID);
                    return UpdateTidSetup(objTidSetup, intClientNo);
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Error in SaveTidSetup : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Saves a terminal keyed by SerialID rather than TID. A new serial is inserted. An
        /// existing serial is updated only when tblTransSnF holds no rows at all for the TID that
        /// serial was previously bound to. Example: if the serial's old TID still has two rows, the
        /// count is 2 and the method returns false without writing anything.
        /// </summary>
        public bool SaveTidSetupForMPOS(TidSetup objTidSetup, int intClientNo)
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetupForMPOS - Saving Terminal details.");
                // Besides answering, this call stores the matching row's TID in strOldTID, which
                // the else branch depends on. It must therefore run before
                // GetTotalOfflineCountByTID.
                bool isMPOSSerialExists = IsMPOSSerialExists(objTidSetup.SerialID, intClientNo);

                if (!isMPOSSerialExists)
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetupForMPOS - Record not found for SerialId : " + objTidSetup.SerialID);
                    return InsertInTidSetup(objTidSetup, intClientNo);
                }
                else
                {
                    // strOldTID is the TID of the row already stored for this serial, which can
                    // differ from objTidSetup.TID when the device is bound to a new terminal id.
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetupForMPOS - Record found for SerialId  : " + objTidSetup.SerialID + " with TID : " + strOldTID);

                    // The count has no Status filter, so rows already marked UPLOADED or DELETED
                    // but not yet purged also block the update. If the count query throws, it
                    // returns 0 and the update goes ahead.
                    int intTotalSnfCount = GetTotalOfflineCountByTID(strOldTID, intClientNo);
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetupForMPOS - Count for SnF Records is : " + intTotalSnfCount + " for TID : " + strOldTID);

                    if (intTotalSnfCount == 0)
                    {
                        // Matching is on SerialID, so this can rewrite the stored TID to
                        // objTidSetup.TID.
                        return UpdateTidSetupBySerialId(objTidSetup, intClientNo);
                    }
                    else
                    {
                        // Returns false without writing, so the existing row and its old TID stay
                        // as they were until the count for that TID reaches zero.
                        Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetupForMPOS - Record could not update . First Upload all Snf transactions against that TID : " + objTidSetup.TID);
                        return false;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In SaveTidSetup - Error in SaveTidSetup : " + exc.Message.ToString());
                return false;
            }
            finally { strOldTID = string.Empty; }
        }

        /// <summary>
        /// Overwrites the tblTidSetup rows whose SerialID matches. The column set leaves out Date,
        /// SMAllowed and SMDeviceCode, so those keep the values the row already had, whereas
        /// UpdateTidSetup does write the two SM columns. Returns the helper's Update result, or
        /// false on exception.
        /// </summary>
        public bool UpdateTidSetupBySerialId(TidSetup objTidSetup, int intClientNo)
        {
            Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In UpdateTidSetupBySerialId function for SerialId : " + objTidSetup.SerialID);

            try
            {
                Dictionary<string, string> clmnNames = new Dictionary<string, string>()  {
                                                            {"TID",objTidSetup.TID},
                                                            {"TIDType",objTidSetup.TIDType},
                                                            {"IsPaymentTID",objTidSetup.IsPaymentTID},
                                                            {"OfflineAllowed",objTidSetup.OfflineAllowed},
                                                            {"SerialID",objTidSetup.SerialID},
                                                            {"MID",objTidSetup.MID},
                                                            {"SID",objTidSetup.SID},
                                                            {"SeedKey",objTidSetup.SeedKey},
                                                            {"RSA_Key",objTidSetup.RSA_Key},
                                                            {"TransCountLimit",Convert.ToString(objTidSetup.TransCountLimit)},
                                                            {"TransAmountLimit",Convert.ToString(objTidSetup.TransAmountLimit)},
                                                            {"CurrentApplicationVersion",objTidSetup.CurrentApplicationVersion},
                                                            {"MacAddress",objTidSetup.MacAddress},
                                                            {"ApplicationName",objTidSetup.ApplicationName},
                                                            {"OSVersion",objTidSetup.OSVersion},
                                                            {"ConnectionType",objTidSetup.ConnectionType}
                                                        };

                // SerialID is also in the column set, but with the same value it is matched on, so
                // it only acts as the key.
                bool retVal = objSqliteHelper.Update("tblTidSetup", clmnNames, "SerialID=" + ToSqlText(objTidSetup.SerialID));

                if (retVal)
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "Record updated successfully for : " + objTidSetup.TID);
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "Record not updated successfully for : " + objTidSetup.TID);
                    return false;
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "Error in UpdateTidSetupBySerialId : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Counts every tblTransSnF row for a TID regardless of Status. On exception it logs and
        /// returns 0, which is the same value an empty result gives.
        /// </summary>
        public int GetTotalOfflineCountByTID(string strMPOSTID, int intClientNo)
        {
            int returnVal = 0;

            try
            {
                // The table name differs in case from tblTransSnF elsewhere; SQLite compares table
                // names case-insensitively, so both refer to the same table.
                string query = "Select COUNT(*) from tblTransSNF where TID =" + ToSqlText(strMPOSTID);
                returnVal = objSqliteHelper.ExecuteScalar(query);
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In GetTotalOfflineCount - Exception : " + exc.Message.ToString());
            }

            return returnVal;
        }

        /// <summary>
        /// Loads the payment terminal (IsPaymentTID 'Y') with the smallest ID into the static
        /// AesdkVariable terminal-id and serial fields, trimming both. With no such row, both
        /// fields are reset to empty. If the query throws, the previous static values remain.
        /// </summary>
        public void SetPedVariable()
        {
            try
            {
                string query = "Select * from tblTIDSetup where IsPaymentTID = 'Y' Order by ID LIMIT 1";
                DataTable tblMid = objSqliteHelper.GetDataTable(query);

                // LIMIT 1 means at most one row comes back, and the ORDER BY makes it the one with
                // the lowest ID.
                if (tblMid.Rows.Count > 0)
                {
                    AesdkVariable.BeltetraTerminalId = Convert.ToString(tblMid.Rows[0]["TID"]).Trim();
                    AesdkVariable.BeltetraSerialNo = Convert.ToString(tblMid.Rows[0]["SerialID"]).Trim();
                }
                else
                {
                    AesdkVariable.BeltetraTerminalId = string.Empty;
                    AesdkVariable.BeltetraSerialNo = string.Empty;
                }

                // The serial goes through EncryptionManager before logging, so only its encrypted
                // form reaches the log; the terminal id is logged as it is.
                Log.Info(AesdkMethod.GetThreadID() + "In Database -> BELTETRA_TerminalID:" + AesdkVariable.BeltetraTerminalId + " & BELTETRA_Serial#:" + SecurityManager.EncryptionManager.GetEncryptedData(AesdkVariable.ThreadId, "02", string.Empty, AesdkVariable.BeltetraSerialNo, string.Empty, string.Empty));
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID() + "[SetPedVariable] Exception : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Returns true when any tblTidSetup row has this SerialID. As a side effect, it copies the
        /// first matching row's TID into strOldTID; on no match or on exception, strOldTID is left
        /// unchanged.
        /// </summary>
        public bool IsMPOSSerialExists(string strMPOSSerial, int intClientNo)
        {
            bool retVal = false;

            try
            {
                string query = "select * from tblTidSetup where SerialID =" + ToSqlText(strMPOSSerial);
                DataTable tblMid = objSqliteHelper.GetDataTable(query);

                if (tblMid.Rows.Count > 0)
                {
                    // Only the first match is kept when several rows share the serial.
                    strOldTID = tblMid.Rows[0]["TID"].ToString();
                    retVal = true;
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In IsMPOSSerialExists - Error in IsMPOSSerialExists : " + exc.Message.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Reports whether any non-payment ('N') terminal row exists; the parameter is used only
        /// for the log prefix. Errors are logged and reported as false.
        /// </summary>
        public bool IsAedskTIDExists(int intClientNo)
        {
            bool retVal = false;

            try
            {
                string query = "select count(*) from tblTidSetup where IsPaymentTID = 'N'";
                int returnVal = objSqliteHelper.ExecuteScalar(query);

                if (returnVal > 0) return true;
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In IsTIDExists - Error in IsTIDExists : " + exc.Message.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Returns true only for a payment ('Y') row with this TID; a non-payment row with the same
        /// TID does not count. Errors give false.
        /// </summary>
        public bool IsBeltetraTIDExists(string strTID, int intClientNo)
        {
            bool retVal = false;

            try
            {
                string query = "select * from tblTidSetup where IsPaymentTID='Y' AND TID=" + ToSqlText(strTID);
                DataTable tblMid = objSqliteHelper.GetDataTable(query);

                if (tblMid.Rows.Count > 0) return true;
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In IsTIDExists - Error in IsTIDExists : " + exc.Message.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Returns true when any row, payment or not, has this TID. Exceptions are logged and give
        /// false, the same answer as a missing TID.
        /// </summary>
        public bool IsTIDExists(string strTID, int intClientNo)
        {
            bool retVal = false;

            try
            {
                Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In IsTIDExists: " + strTID);
                string query = "select * from tblTidSetup where TID =" + ToSqlText(strTID);
                DataTable tblMid = objSqliteHelper.GetDataTable(query);

                if (tblMid.Rows.Count > 0) return true;
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "In IsTIDExists - Error in IsTIDExists : " + exc.Message.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Inserts a new tblTidSetup row from objTidSetup and stamps the Date column with the
        /// current local time. The stamp is also written back into objTidSetup.DateTime, so the
        /// caller's object is changed. Returns the helper's Insert result, or false on exception.
        /// </summary>
        public bool InsertInTidSetup(TidSetup objTidSetup, int intClientNo)
        {
            Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In InsertInTidSetup - Saving Terminal details into database : " + objTidSetup.TID);

            try
            {
                Dictionary<string, string> clmnNames = new Dictionary<string, string>();

                DateTime date = DateTime.Now;
                // Builds yyyy-MM-dd HH:mm:ss by hand with zero padding. For example, month 3, hour
                // 7, minute 5 and second 9 give -03- and 07:05:09; DateTime.Hour is 0 to 23, so
                // the stamp uses a 24-hour clock.
                string dateTime = date.Year.ToString().PadLeft(4, '0') + "-" + date.Month.ToString().PadLeft(2, '0') + "-" + date.Day.ToString().PadLeft(2, '0') + " " + date.Hour.ToString().PadLeft(2, '0') + ":" + date.Minute.ToString().PadLeft(2, '0') + ":" + date.Second.ToString().PadLeft(2, '0');

                objTidSetup.DateTime = dateTime;

                clmnNames.Add("Date", objTidSetup.DateTime);
                clmnNames.Add("TID", objTidSetup.TID);
                clmnNames.Add("TIDType", objTidSetup.TIDType);
                clmnNames.Add("IsPaymentTID", objTidSetup.IsPaymentTID);
                clmnNames.Add("OfflineAllowed", objTidSetup.OfflineAllowed);
                clmnNames.Add("SerialID", objTidSetup.SerialID);
                clmnNames.Add("MID", objTidSetup.MID);
                clmnNames.Add("SID", objTidSetup.SID);
                clmnNames.Add("SeedKey", objTidSetup.SeedKey);
                clmnNames.Add("RSA_Key", objTidSetup.RSA_Key);
                // Limits are stored as plain integer text; GetDetailsByTID parses them back with
                // Int32.TryParse.
                clmnNames.Add("TransCountLimit", objTidSetup.TransCountLimit.ToString());
                clmnNames.Add("TransAmountLimit", objTidSetup.TransAmountLimit.ToString());
                clmnNames.Add("SMAllowed", objTidSetup.SMAllowed);
                clmnNames.Add("SMDeviceCode", objTidSetup.SMDeviceCode);
                clmnNames.Add("CurrentApplicationVersion", objTidSetup.CurrentApplicationVersion);
                clmnNames.Add("MacAddress", objTidSetup.MacAddress);
                clmnNames.Add("ApplicationName", objTidSetup.ApplicationName);
                clmnNames.Add("OSVersion", objTidSetup.OSVersion);
                clmnNames.Add("ConnectionType", objTidSetup.ConnectionType);
                bool retVal = objSqliteHelper.Insert("tblTidSetup", clmnNames);

                if (retVal)
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In InsertInTidSetup - Record inserted successfully for : " + objTidSetup.TID);
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In InsertInTidSetup - Record not inserted successfully for : " + objTidSetup.TID);
                    return false;
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "Error in InsertInTidSetup : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Overwrites every mapped column of the rows whose TID equals objTidSetup.TID. Date is not
        /// in the set, so the insertion timestamp survives updates.
        /// </summary>
        public bool UpdateTidSetup(TidSetup objTidSetup, int intClientNo)
        {
            Log.Info(AesdkMethod.GetThreadID(intClientNo) + "In UpdateTidSetup function for TID : " + objTidSetup.TID);

            try
            {
                Dictionary<string, string> clmnNames = new Dictionary<string, string>()  {
                                                            {"TID",objTidSetup.TID},
                                                            {"TIDType",objTidSetup.TIDType},
                                                            {"IsPaymentTID",objTidSetup.IsPaymentTID},
                                                            {"OfflineAllowed",objTidSetup.OfflineAllowed},
                                                            {"SerialID",objTidSetup.SerialID},
                                                            {"MID",objTidSetup.MID},
                                                            {"SID",objTidSetup.SID},
                                                            {"SeedKey",objTidSetup.SeedKey},
                                                            {"RSA_Key",objTidSetup.RSA_Key},
                                                            {"TransCountLimit",objTidSetup.TransCountLimit.ToString()},
                                                            {"TransAmountLimit",objTidSetup.TransAmountLimit.ToString()},
                                                            {"SMAllowed",objTidSetup.SMAllowed},
                                                            {"SMDeviceCode",objTidSetup.SMDeviceCode},
                                                            {"CurrentApplicationVersion",objTidSetup.CurrentApplicationVersion},
                                                            {"MacAddress",objTidSetup.MacAddress},
                                                            {"ApplicationName",objTidSetup.ApplicationName},
                                                            {"OSVersion",objTidSetup.OSVersion},
                                                            {"ConnectionType",objTidSetup.ConnectionType}
                                                        };

                // All rows that share the TID are updated together, not just the first.
                bool retVal = objSqliteHelper.Update("tblTidSetup", clmnNames, "TID=" + ToSqlText(objTidSetup.TID));

                if (retVal)
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "Record updated successfully for : " + objTidSetup.TID);
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "Record not updated successfully for : " + objTidSetup.TID);
                    return false;
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + "Error in UpdateTidSetup : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns the number of tblTidSetup rows, payment and non-payment together. Any exception
        /// is swallowed without logging and gives 0.
        /// </summary>
        public int GetDetailsForTidSetup()
        {
            int returnVal = 0;

            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT ID,TID FROM tblTidSetup";

                DataTable tblMid = new DataTable();
                tblMid = objSqliteHelper.GetDataTable(strQuery);
                string strTid = string.Empty;
                string strMid = string.Empty;

                if (tblMid.Rows.Count > 0)
                {
                    returnVal = tblMid.Rows.Count;
                }
            }
            catch (Exception) { }
            return returnVal;
        }

        /// <summary>
        /// Reads the first row with this TID into a new TidSetup. The result is never null: when no
        /// row matches or the query throws, the caller gets an object whose TID was not filled from
        /// the table, which is why callers test TID for emptiness. A failure part-way through the
        /// mapping leaves the fields read so far filled in, for example a column name missing from
        /// the table makes the DataRow indexer throw.
        /// </summary>
        public TidSetup GetDetailsByTID(string strTerminalId, int intThreadId)
        {
            TidSetup objTidSetup = new TidSetup();

            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT * FROM tblTidSetup WHERE TID=" + ToSqlText(strTerminalId);

                DataTable tblMid = new DataTable();
                tblMid = objSqliteHelper.GetDataTable(strQuery);

                // When several rows share the TID, only the first returned row is mapped.
                if (tblMid.Rows.Count > 0)
                {
                    objTidSetup.DateTime = tblMid.Rows[0]["Date"].ToString();
                    objTidSetup.TID = tblMid.Rows[0]["TID"].ToString();
                    objTidSetup.TIDType = tblMid.Rows[0]["TIDType"].ToString();
                    objTidSetup.IsPaymentTID = tblMid.Rows[0]["IsPaymentTID"].ToString();
                    objTidSetup.OfflineAllowed = tblMid.Rows[0]["OfflineAllowed"].ToString();
                    objTidSetup.SerialID = tblMid.Rows[0]["SerialID"].ToString();
                    objTidSetup.MID = tblMid.Rows[0]["MID"].ToString();
                    objTidSetup.SID = tblMid.Rows[0]["SID"].ToString();
                    objTidSetup.SeedKey = tblMid.Rows[0]["SeedKey"].ToString();
                    objTidSetup.RSA_Key = tblMid.Rows[0]["RSA_Key"].ToString();
                    objTidSetup.RSAStatus = tblMid.Rows[0]["RSA_Status"].ToString();

                    int transCountLimit = 0;
                    // Unparsable text falls back to 0 instead of throwing. "250" gives 250, while
                    // "abc", an empty value or a decimal such as "99.5" gives 0, because
                    // Int32.TryParse accepts only whole numbers; a DBNull cell converts to an
                    // empty string and also gives 0.
                    bool isSuccessTransCount = Int32.TryParse(Convert.ToString(tblMid.Rows[0]["TransCountLimit"]), out int i);
                    if (isSuccessTransCount) transCountLimit = i;
                    objTidSetup.TransCountLimit = transCountLimit;

                    int transAmountLimit = 0;
                    bool isSuccessTransAmount = Int32.TryParse(Convert.ToString(tblMid.Rows[0]["TransAmountLimit"]), out int j);
                    if (isSuccessTransAmount) transAmountLimit = j;
                    objTidSetup.TransAmountLimit = transAmountLimit;
                }
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Error in GetDetailsByTID :" + exc.Message.ToString());
            }

            return objTidSetup;
        }

        /// <summary>
        /// Inserts one pending row into tblTransSnF. Status is forced to an empty string whatever
        /// objTransSnf.Status holds, which makes the row visible to the Status = '' count queries
        /// and to the later UPLOADED update. The amount is written with double.ToString, so its
        /// decimal separator follows the current culture.
        /// </summary>
        public bool InsertSnFData(TransSnf objTransSnf, int intClientNo)
        {
            try
            {
                Dictionary<string, string> clmnNames = new Dictionary<string, string>();

                clmnNames.Add("Date", objTransSnf.DateTime);
                clmnNames.Add("TID", objTransSnf.TID);
                clmnNames.Add("OL_GaldeNoTicketNo", objTransSnf.OL_GaldeNoTicketNo);
                clmnNames.Add("Req_DateTime", objTransSnf.Req_DateTime);
                clmnNames.Add("Seed_Key", objTransSnf.SeedKey);
                clmnNames.Add("Request_Type", objTransSnf.RequestType);
                clmnNames.Add("Request_Text", objTransSnf.Request_Text);
                clmnNames.Add("TransAmount", objTransSnf.TransAmount.ToString());
                clmnNames.Add("Status", string.Empty);

                bool retVal = objSqliteHelper.Insert("tblTransSnF", clmnNames);

                if (retVal)
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "[InsertSnFData] SnF record inserted successfully for : " + objTransSnf.TID);
                    return true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intClientNo) + "[InsertSnFData] SnF record not inserted successfully for : " + objTransSnf.TID);
                    return false;
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intClientNo) + " Error in InsertSnFData : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes a new seed key and application version to the rows for terminalId. A key that is
        /// empty or only whitespace is rejected without touching the database, and a null key
        /// throws on Trim, which is caught and also gives false. The key itself is stored
        /// untrimmed.
        /// </summary>
        public bool UpdateSeedKey(string seedKey, string currentApplicationVersion, string terminalId, int intClientNo)
        {
            bool flgSeedKeyUpdated = false;

            try
            {
                Dictionary<string, string> clmnNames = new Dictionary<string, string>();

                if (!string.IsNullOrEmpty(seedKey.Trim()))
                {
                    clmnNames.Add("SeedKey", seedKey);
                    clmnNames.Add("CurrentApplicationVersion", currentApplicationVersion);

                    // Only these two columns change. The result mirrors SqliteHelper.Update, so
                    // whether a TID with no matching row reports success depends on that helper.
                    bool retVal = objSqliteHelper.Update("tblTidSetup", clmnNames, "TID=" + ToSqlText(terminalId));

                    if (retVal)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Key updated successfully for : " + terminalId);
                        flgSeedKeyUpdated = true;
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Key not updated successfully for : " + terminalId);
                        flgSeedKeyUpdated = false;
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Seed Key is empty for: " + terminalId);
                    flgSeedKeyUpdated = false;
                }
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID(intClientNo) + "Error in UpdateSeedKey: " + exc.Message.ToString());
            }

            return flgSeedKeyUpdated;
        }

        #region AESDK SNF Requests

        /// <summary>
        /// Counts pending rows (empty Status) whose Request_Type is OT or OWR; returns 0 on
        /// exception.
        /// </summary>
        public int GetOfflineSaleCount()
        {
            int retVal = 0;
            DataTable tblMid = new DataTable();
            try
            {
                string strQuery = string.Empty;
                // Full rows are fetched only so the DataTable's row count can be used as the
                // result.
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND (Request_Type = 'OT' OR Request_Type = 'OWR')";

                tblMid = objSqliteHelper.GetDataTable(strQuery);
                retVal = tblMid.Rows.Count;

                return retVal;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetOfflineSaleCount : " + exc.Message.ToString());
                return retVal;
            }
        }

        /// <summary>
        /// Counts pending rows of type OV, fetching full rows and using the row count.
        /// </summary>
        public int GetOfflineVoidCount()
        {
            int retVal = 0;
            DataTable tblMid = new DataTable();
            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND Request_Type = 'OV'";

                tblMid = objSqliteHelper.GetDataTable(strQuery);
                retVal = tblMid.Rows.Count;

                return retVal;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetOfflineVoidCount : " + exc.Message.ToString());
                return retVal;
            }
        }

        /// <summary>
        /// Counts pending rows of type OS, in the same way as the other counts.
        /// </summary>
        public int GetOfflineSignCount()
        {
            int retVal = 0;
            DataTable tblMid = new DataTable();
            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND Request_Type = 'OS'";

                tblMid = objSqliteHelper.GetDataTable(strQuery);
                retVal = tblMid.Rows.Count;

                return retVal;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetOfflineSignCount : " + exc.Message.ToString());
                return retVal;
            }
        }

        /// <summary>
        /// Counts pending rows of type RV.
        /// </summary>
        public int GetOfflineReversalCount()
        {
            int retVal = 0;
            DataTable tblMid = new DataTable();

            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT * FROM tblTransSnF WHERE Status = '' AND Request_Type = 'RV'";

                tblMid = objSqliteHelper.GetDataTable(strQuery);
                retVal = tblMid.Rows.Count;

                return retVal;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetOfflineReversalCount : " + exc.Message.ToString());
                return retVal;
            }
        }

        /// <summary>
        /// Counts every row in tblFailedReversalSnF. That table is read without a Status filter, so
        /// copies stay counted until something deletes them.
        /// </summary>
        public int GetOfflineFailedReversalCount()
        {
            int retVal = 0;
            DataTable tblMid = new DataTable();

            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT * FROM tblFailedReversalSnF";

                tblMid = objSqliteHelper.GetDataTable(strQuery);
                retVal = tblMid.Rows.Count;

                return retVal;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetOfflineFailedReversalCount : " + exc.Message.ToString());
                return retVal;
            }
        }

        #endregion

        /// <summary>
        /// Counts pending rows of every type except OWR and RV, so OT, OV, OS, OR and any other
        /// codes are included. A row whose Request_Type is NULL fails both &lt;&gt; tests under SQL
        /// comparison rules and is not counted.
        /// </summary>
        public int GetOfflineTransSnFCount()
        {
            int count = 0;

            DataTable tblMid = new DataTable();

            try
            {
                string strQuery = string.Empty;
                strQuery = "SELECT ID FROM tblTransSnF WHERE Status = '' AND (Request_Type <> 'OWR' AND Request_Type <> 'RV') ORDER BY ID ASC";

                tblMid = objSqliteHelper.GetDataTable(strQuery);
                count = tblMid.Rows.Count;

                return count;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetOfflineTransSnFCount : " + exc.Message.ToString());
                return count;
            }
        }

        /// <summary>
        /// Deletes only payment ('Y') terminal rows and leaves non-payment rows. Returns true even
        /// when nothing was deleted, and false only when the statement throws.
        /// </summary>
        public bool ClearTidSetupTable()
        {
            try
            {
                string query = "Delete from tblTIDSetup where IsPaymentTID = 'Y'";
                objSqliteHelper.ExecuteNonQuery(query);

                return true;
            }
            catch (Exception exc)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in clearTidSetupTable : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Marks one tblTransSnF row UPLOADED by ID, which removes it from every pending count and
        /// makes it eligible for the purge methods. A zero row count, as for an unknown ID, is
        /// logged but not reported to the caller.
        /// </summary>
        public void UpdateStatusUploadedOfSnfRecord(string strRequestId, string strRequestType, int inThreadId)
        {
            string strQuery = string.Empty;

            try
            {
                strQuery = "UPDATE tblTransSnF SET Status = 'UPLOADED' WHERE ID=" + ToSqlText(strRequestId);
                int retVal = objSqliteHelper.ExecuteNonQuery(strQuery);

                if (retVal > 0)
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(inThreadId) + "[UpdateStatusOfUploadedSNFRecord] Record Updated Successfully For : " + strRequestId);
                }
                else
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(inThreadId) + "[UpdateStatusOfUploadedSNFRecord] Error in Update For : " + strRequestId);
                }
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(inThreadId) + " Error in UpdateStatusOfUploadedSNFRecord  : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Removes one tblTransSnF row outright by ID, skipping the UPLOADED and DELETED states.
        /// strRequest and strTransType appear only in the warning logs, and the thread id comes
        /// from AesdkVariable.ThreadId.
        /// </summary>
        public void DeleteEmptyHostRequestFromDb(string strRequestID, string strRequest, string strTransType)
        {
            try
            {
                string strQuery = "DELETE FROM tblTransSnF WHERE ID=" + ToSqlText(strRequestID);
                int retVal = objSqliteHelper.ExecuteNonQuery(strQuery);

                if (retVal > 0)
                {
                    Log.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "#WARNING : For Request Type : " + strTransType + ", Record Deleted Invalid Request in Database Request : " + strRequest);
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "#WARNING : For Request Type : " + strTransType + "Error in deletion For : " + strRequest);
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Error in DeleteEmptyHostRequestFromDb: " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Copies a tblTransSnF row into tblFailedReversalSnF with INSERT ... SELECT *. Values are
        /// matched by position, not by name, so both tables need the same columns in the same
        /// order. The affected-row count is folded to 1 or 0, and any exception also gives 0.
        /// </summary>
        public int InsertRecordIntoFailedReversaltbl(string reqID)
        {
            string strQuery = string.Empty;
            int retVal = 0;

            try
            {
                strQuery = "Insert Into tblFailedReversalSnF Select * from tblTransSnF Where ID = " + ToSqlText(reqID);
                retVal = objSqliteHelper.ExecuteNonQuery(strQuery);

                if (retVal > 0)
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Record Inserted Successfully For [InsertRecordIntoFailedReversaltbl] : " + reqID);
                    retVal = 1;
                }
                else
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Error in Insertion For [InsertRecordIntoFailedReversaltbl] : " + reqID);
                    retVal = 0;
                }
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Error in InsertRecordIntoFailedReversaltbl : " + exc.Message.ToString());
                return 0;
            }

            return retVal;
        }

        /// <summary>
        /// Replaces Request_Text of the copied row in tblFailedReversalSnF. It finds the copy by
        /// the source row's ID, which the SELECT * copy carried across, so it has to run after
        /// InsertRecordIntoFailedReversaltbl.
        /// </summary>
        public void UpdateRecordIntoFailedReversaltbl(string strFailedRevRequest, string strRequestId)
        {
            string strQuery = string.Empty;

            try
            {
                strQuery = "Update tblFailedReversalSnF SET Request_Text=" + ToSqlText(strFailedRevRequest) + " Where ID = " + ToSqlText(strRequestId);
                int retVal = objSqliteHelper.ExecuteNonQuery(strQuery);

                if (retVal > 0)
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Record Updated Successfully For [UpdateRecordIntoFailedReversaltbl] : " + strRequestId);
                }
                else
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Error in Update For [UpdateRecordIntoFailedReversaltbl] : " + strRequestId);
                }
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Error in UpdateRecordIntoFailedReversaltbl : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Marks the source row UPLOADED once it has been copied to the failed-reversal table, so
        /// it drops out of the pending counts. It runs the same statement as
        /// UpdateStatusUploadedOfSnfRecord, but logs to LogSnf and stays silent when no row
        /// matches.
        /// </summary>
        public void UpdateStatusOfTransSnfTblAfterMoveFailedRevTbl(string strRequestId)
        {
            string strQuery = string.Empty;

            try
            {
                strQuery = "UPDATE tblTransSnF SET Status = 'UPLOADED' WHERE ID=" + ToSqlText(strRequestId);
                int retVal2 = objSqliteHelper.ExecuteNonQuery(strQuery);

                if (retVal2 > 0)
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "[UpdateStatusOfTransSnfTblAfterMoveFailedRevTbl] Moving from TransSnF Table To Failed Reversal Table (Successfully Done).Retried for 3 times");
                }
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Error in UpdateStatusOfTransSnfTblAfterMoveFailedRevTbl : " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Stores one offline request from a terminal and returns a code and a text joined by
        /// AesdkVariable.FieldSeparator: 005 saved, 006 decryption failed, 007 insert failed or
        /// exception text, 008 bad request, 009 TID not found. OS goes to SaveOfflineSignRequest;
        /// OT, OR, OV, OST, STR and OCT go to SaveOfflineAesRequest. A non-empty type outside both
        /// lists matches neither branch and returns the initial empty string, and OTR passes the
        /// type check but has no save call, so it ends with 007.
        /// </summary>
        public string ProcessParallelSnfDataAndInsertIntoDb(string strPayLoadRequest, string strDateTime, string strEncFlag, string strTerminalID, string strOfflineDbRequest, string strMessageType, int intThreadId, string strTicketNumber)
        {
            string strReturnVal = string.Empty;
            string strDecReqStr = string.Empty;
            string strLatestSeedKey = string.Empty;
            string doWeNeedToUploadMidTid = string.Empty;

            try
            {
                TidSetup objTidSetup = new TidSetup();
                // This separate instance, with its own SqliteHelper, serves only the TID lookups;
                // the saves below run on the current instance.
                SnfDbHandler objSnfDbHandler = new SnfDbHandler();
                SnfHandler objSnfHandler = new SnfHandler();

                if (!string.IsNullOrEmpty(strMessageType))
                {
                    if (strMessageType == "OS")
                    {
                        #region Store offline Signature Request

                        try
                        {
                            #region Validate request

                            // strOfflineDbRequest, not strPayLoadRequest, is the text checked here
                            // and later stored as Request_Text.
                            if (string.IsNullOrEmpty(strOfflineDbRequest))
                            {
                                strReturnVal = "008" + AesdkVariable.FieldSeparator + "BAD REQUEST";
                                return strReturnVal;
                            }

                            if (!string.IsNullOrEmpty(strOfflineDbRequest))
                            {
                                string payloadRequest = string.Empty;
                                // With flag 03 the text is checked as it is; with any other flag
                                // it is hex-decoded first.
                                if (strEncFlag == "03")
                                    payloadRequest = strOfflineDbRequest;
                                else
                                    payloadRequest = AesdkMethod.ConvertHexToString(strOfflineDbRequest);

                                // Only JSON syntax is checked here; field contents are first
                                // examined when the save parses the payload.
                                bool isValidRequest = JsonHelper.IsValidJson(payloadRequest);

                                if (!isValidRequest)
                                {
                                    strReturnVal = "008" + AesdkVariable.FieldSeparator + "BAD REQUEST";
                                    return strReturnVal;
                                }
                            }
                            else
                            {
                                strReturnVal = "008" + AesdkVariable.FieldSeparator + "BAD REQUEST";
                                return strReturnVal;
                            }

                            #endregion

                            objTidSetup = objSnfDbHandler.GetDetailsByTID(strTerminalID, intThreadId);

                            // GetDetailsByTID never returns null, so an empty TID on the returned
                            // object is how a missing terminal shows up.
                            if (string.IsNullOrEmpty(objTidSetup.TID))
                            {
                                strReturnVal = "009" + AesdkVariable.FieldSeparator + "TID NOT FOUND IN DB";
                                return strReturnVal;
                            }
                            else
                            {
                                bool flgSaved = false;
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineSignatureRequest from PED and Insert into Db ");
                                // strPayLoadRequest is the text parsed for fields, and
                                // strOfflineDbRequest is the text stored in the row.
                                flgSaved = SaveOfflineSignRequest(strPayLoadRequest, strDateTime, "OS", intThreadId, strOfflineDbRequest);

                                if (flgSaved)
                                {
                                    strReturnVal = "005" + AesdkVariable.FieldSeparator + "SAVED";
                                    return strReturnVal;
                                }
                                else
                                {
                                    strReturnVal = "007" + AesdkVariable.FieldSeparator + "DB INSERTION FAILED";
                                    return strReturnVal;
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessParallelSnfDataAndInsertIntoDb [To Store OfflineSiganture Request In Db] : " + exc.Message);
                            strReturnVal = "007" + AesdkVariable.FieldSeparator + exc.Message.ToString();
                            return strReturnVal;
                        }

                        #endregion

                    #region Store All Other Request
                    }
                    else if (strMessageType == "OT" ||
                                strMessageType == "OV" ||
                                strMessageType == "OCT" ||
                                strMessageType == "OR" ||
                                strMessageType == "OST" ||
                                strMessageType == "STR" ||
                                strMessageType == "OTR")
                    {
                        try
                        {
                            #region Validate request

                            // This branch only checks the stored request for emptiness; no JSON
                            // validation happens here.
                            string mposRequest = strOfflineDbRequest;
                            if (string.IsNullOrEmpty(mposRequest))
                            {
                                strReturnVal = "008" + AesdkVariable.FieldSeparator + "BAD REQUEST";
                                return strReturnVal;
                            }
                            string mposInputRequest = mposRequest;

                            #endregion

                            // STR skips the TID check, so objTidSetup stays the fresh TidSetup
                            // created above; only the 01 decryption path reads its SeedKey and
                            // SerialID.
                            if (!strMessageType.ToUpper().Contains("STR"))
                            {
                                objTidSetup = objSnfDbHandler.GetDetailsByTID(strTerminalID, intThreadId);

                                if (string.IsNullOrEmpty(objTidSetup.TID))
                                {
                                    strReturnVal = "009" + AesdkVariable.FieldSeparator + "TID NOT FOUND IN DB";
                                    return strReturnVal;
                                }
                            }

                            #region Decrypt request of beltetra and android to store unencrypted payload from pos to db

                            // With flag 01, the payload is decrypted using the terminal's stored
                            // SeedKey and SerialID plus the request date-time, and
                            // strLatestSeedKey is derived from the same three values. That derived
                            // key is what SaveOfflineAesRequest stores when POS_MODE is 26 or 27.
                            if (strEncFlag == "01")
                            {
                                #region Decrypt aes request and store in db
                                strLatestSeedKey = SecurityManager.EncryptionManager.GenerateAESKey(objTidSetup.SeedKey, objTidSetup.SerialID, strDateTime);
                                strDecReqStr = SecurityManager.EncryptionManager.GetDecryptedData(intThreadId, strEncFlag, strDateTime, strPayLoadRequest, objTidSetup.SeedKey, objTidSetup.SerialID);

                                // An empty decryption result counts as failure and returns 006
                                // before anything is saved.
                                if (string.IsNullOrEmpty(strDecReqStr))
                                {
                                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessParallelSnfDataAndInsertIntoDb - Dynamic AES Decryption FAILED.");
                                    strReturnVal = "006" + AesdkVariable.FieldSeparator + "01 DECRYPTION FAILED";
                                    return strReturnVal;
                                }
                                // The decrypted text is hex-encoded and wrapped in STX and ETX
                                // markers when it did not contain STX. If it did contain STX, only
                                // the hex encoding is applied, so any markers inside are encoded
                                // along with the rest.
                                if (!strDecReqStr.Contains("STX"))
                                    mposInputRequest = "STX" + AesdkMethod.ConvertStringToHex(strDecReqStr) + "ETX";
                                else
                                    mposInputRequest = AesdkMethod.ConvertStringToHex(strDecReqStr);
                                #endregion
                            }
                            else if (strEncFlag == "02")
                            {
                                #region Decrypt mpos request and store in db
                                // Flag 02 decrypts without any key material from tblTidSetup, and
                                // strLatestSeedKey is built from a constant prefix followed by
                                // strDateTime rather than read from the table.
                                strLatestSeedKey = "<DYNAMIC_KEY_PLACEHOLDER>" + strDateTime;
                                strDecReqStr = SecurityManager.EncryptionManager.GetDecryptedData(intThreadId, strEncFlag, strDateTime, strPayLoadRequest, string.Empty, string.Empty);
                                if (string.IsNullOrEmpty(strDecReqStr))
                                {
                                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessParallelSnfDataAndInsertIntoDb - Decryption FAILED.");
                                    strReturnVal = "006" + AesdkVariable.FieldSeparator + "02 DECRYPTION FAILED";
                                    return strReturnVal;
                                }
                                if (!strDecReqStr.Contains("STX"))
                                    mposInputRequest = "STX" + AesdkMethod.ConvertStringToHex(strDecReqStr) + "ETX";
                                else
                                    mposInputRequest = AesdkMethod.ConvertStringToHex(strDecReqStr);
                                #endregion
                            }
                            else
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessParallelSnfDataAndInsertIntoDb -In Hex Format");
                                // With no decryption flag, the payload is taken as hex. Text
                                // without STX is used unchanged, while text already containing STX
                                // gets a second pair of markers, which the Replace calls in
                                // SaveOfflineAesRequest remove along with the first.
                                if (!strPayLoadRequest.Contains("STX"))
                                {
                                    mposInputRequest = strPayLoadRequest;
                                }
                                else
                                {
                                    mposInputRequest = "STX" + strPayLoadRequest + "ETX";
                                }
                            }
                            #endregion

                            bool flgSaved = false;
                            // Each type passes its own code as Request_Type. That code then
                            // decides, inside SaveOfflineAesRequest, how the ticket number and
                            // amount are filled.
                            if (strMessageType == "OT")
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineSaleRequest from PED and Insert into Db ");
                                flgSaved = SaveOfflineAesRequest(mposInputRequest, strDateTime, "OT", intThreadId, strLatestSeedKey, strOfflineDbRequest, strTicketNumber);
                            }
                            else if (strMessageType == "OR")
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineReversalRequest from PED and Insert into Db ");
                                flgSaved = SaveOfflineAesRequest(mposInputRequest, strDateTime, "OR", intThreadId, strLatestSeedKey, strOfflineDbRequest, strTicketNumber);
                            }
                            else if (strMessageType == "OV")
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received OfflineVoidRequest from PED and Insert into Db ");
                                flgSaved = SaveOfflineAesRequest(mposInputRequest, strDateTime, "OV", intThreadId, strLatestSeedKey, strOfflineDbRequest, strTicketNumber);
                            }
                            else if (strMessageType == "OST")
                            {
                                flgSaved = SaveOfflineAesRequest(mposInputRequest, strDateTime, "OST", intThreadId, strLatestSeedKey, strOfflineDbRequest, strTicketNumber);
                            }
                            else if (strMessageType == "STR")
                            {
                                flgSaved = SaveOfflineAesRequest(mposInputRequest, strDateTime, "STR", intThreadId, strLatestSeedKey, strOfflineDbRequest, strTicketNumber);
                            }
                            else if (strMessageType == "OCT")
                            {
                                flgSaved = SaveOfflineAesRequest(mposInputRequest, strDateTime, "OCT", intThreadId, strLatestSeedKey, strOfflineDbRequest, strTicketNumber);
                            }

                            // False covers both a failed insert and an exception inside the save,
                            // because the save methods catch their own errors.
                            if (flgSaved)
                            {
                                strReturnVal = "005" + AesdkVariable.FieldSeparator + "SAVED";
                                return strReturnVal;
                            }
                            else
                            {
                                strReturnVal = "007" + AesdkVariable.FieldSeparator + "DB INSERTION FAILED";
                                return strReturnVal;
                            }
                        }
                        catch (Exception exc)
                        {
                            // An exception inside this branch returns 007 with the raw exception
                            // message as its text, unlike the outer catch, which returns 008.
                            Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessParallelSnfDataAndInsertIntoDb [To Store All Other Request In Db] : " + exc.Message);
                            strReturnVal = "007" + AesdkVariable.FieldSeparator + exc.Message.ToString();
                            return strReturnVal;
                        }
                        #endregion
                    }
                }
                else
                {
                    // A null or empty message type is rejected as a bad request.
                    strReturnVal = "008" + AesdkVariable.FieldSeparator + "BAD REQUEST";
                    return strReturnVal;
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessParallelSnfDataAndInsertIntoDb : " + exc.Message.ToString());
                strReturnVal = "008" + AesdkVariable.FieldSeparator + "BAD REQUEST";
            }

            return strReturnVal;
        }

        /// <summary>
        /// Maps a store-and-forward packet type code to a readable label for logging. The case
        /// labels are SnfPacketType members, which C# requires to be constants. An unknown code,
        /// including null, matches no case and returns an empty string.
        /// </summary>
        public string GetPacketTypeName(string strPacketType, int intThreadId)
        {
            string packetName = string.Empty;
            try
            {
                switch (strPacketType)
                {
                    case SnfPacketType.OfflineAesStatus:
                        packetName = "Sale Status";
                        break;
                    case SnfPacketType.OfflineAes:
                        packetName = "Sale Request";
                        break;
                    case SnfPacketType.OfflineAesDelete:
                        packetName = "Sale Deletion";
                        break;
                    case SnfPacketType.OfflineSaleLogging:
                        packetName = "Sale Logging";
                        break;
                    case SnfPacketType.OfflineSignStatus:
                        packetName = "Signature Status";
                        break;
                    case SnfPacketType.OfflineSignature:
                        packetName = "Signature Request";
                        break;
                    case SnfPacketType.OfflineSignatureDelete:
                        packetName = "Signature Deletion";
                        break;
                    case SnfPacketType.OfflineSignLogging:
                        packetName = "Signature Logging";
                        break;
                    case SnfPacketType.OfflineReversalStatus:
                        packetName = "Reversal Status";
                        break;
                    case SnfPacketType.OfflineReversalAes:
                        packetName = "Reversal Request";
                        break;
                    case SnfPacketType.OfflineReversalDelete:
                        packetName = "Reversal Deletion";
                        break;
                    case SnfPacketType.OfflineReversalLogging:
                        packetName = "Reversal Logging";
                        break;
                    case SnfPacketType.OfflineRefundStatus:
                        packetName = "Refund Status";
                        break;
                    case SnfPacketType.OfflineRefund:
                        packetName = "Refund Request";
                        break;
                    case SnfPacketType.OfflineRefundDelete:
                        packetName = "Refund Deletion";
                        break;
                    case SnfPacketType.OfflineRefundLogging:
                        packetName = "Refund Logging";
                        break;
                    case SnfPacketType.OfflineVoidStatus:
                        packetName = "Void Status";
                        break;
                    case SnfPacketType.OfflineVoid:
                        packetName = "Void Request";
                        break;
                    case SnfPacketType.OfflineVoidDelete:
                        packetName = "Void Deletion";
                        break;
                    case SnfPacketType.OfflineVoidLogging:
                        packetName = "Void Logging";
                        break;
                    case SnfPacketType.OfflineSurvey:
                        packetName = "Survey Request";
                        break;
                    case SnfPacketType.OfflineSetConfig:
                        packetName = "SetConfigParam Request";
                        break;
                    case SnfPacketType.OfflineSettlementStatus:
                        packetName = "Close Status";
                        break;
                    case SnfPacketType.OfflineSettlement:
                        packetName = "Close Request";
                        break;
                    case SnfPacketType.OfflineSettlementDelete:
                        packetName = "Close Deletion";
                        break;
                    case SnfPacketType.OfflineSettlementLogging:
                        packetName = "Close Logging";
                        break;
                }
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetPacketTypeName : " + exc.Message.ToString());
            }
            return packetName;
        }

        /// <summary>
        /// This function is called to get status of OL Transaction
        /// </summary>
        /// <param name="strOfGaldeNoTicketNo"></param>
        /// <returns></returns>
        public string CheckOfflineTicketNoAndGetStatusFromDb(string strOfGaldeNoTicketNo, int intThreadId)
        {
            // Purges every DELETED row first, then reads the Status of a row with this ticket
            // number and maps it: UPLOADED to 000, ERROR UPLOADING to 003, DELETED to 004, empty
            // to 002, and no row to the 001 default. Because the purge runs first, a ticket that
            // had reached DELETED is normally gone before the lookup and reports 001. 004 appears
            // only if the purge failed or the row changed in between.
            DataTable tblMid = new DataTable();
            string retVal = "001" + AesdkVariable.FieldSeparator + "TRANSACTION NOT FOUND";

            try
            {
                DeleteUploadedSnFRecords(true, string.Empty, string.Empty, "DELETED", intThreadId);

                string strQuery = "SELECT Status FROM tblTransSnF Where OL_GaldeNoTicketNo = " + ToSqlText(strOfGaldeNoTicketNo);
                tblMid = objSqliteHelper.GetDataTable(strQuery);
                if (tblMid.Rows.Count > 0)
                {
                    // Only the first returned row is examined. A NULL Status reads as an empty
                    // string through DBNull.ToString and so reports 002, while any other unmapped
                    // text keeps the 001 default.
                    switch (tblMid.Rows[0]["Status"].ToString())
                    {
                        case "UPLOADED": //Uploaded
                            LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "SNF status : Uploaded ,#OTN => " + strOfGaldeNoTicketNo);
                            retVal = "000" + AesdkVariable.FieldSeparator + "UPLOADED";
                            break;
                        case "ERROR UPLOADING": //Error
                            LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "SNF status : Error Uploading ,#OTN => " + strOfGaldeNoTicketNo);
                            retVal = "003" + AesdkVariable.FieldSeparator + "ERROR UPLOADING";
                            break;
                        case "DELETED": //Deleted
                            LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "SNF status : Deleted ,#OTN => " + strOfGaldeNoTicketNo);
                            retVal = "004" + AesdkVariable.FieldSeparator + "DELETED";
                            break;
                        case "": //Not Uploaded
                            retVal = "002" + AesdkVariable.FieldSeparator + "UPLOADING";
                            break;
                    }
                }
                else
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "SNF status : No Offline Transaction with #OTN => " + strOfGaldeNoTicketNo);
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + " Error in CheckOfflineTicketNoAndGetStatusFromDb: " + exc.Message.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Purges tblTransSnF rows by status. With flgProcessAll true, strCodition picks DELETED,
        /// UPLOADED or BOTH and every matching row goes; any other value leaves the query empty.
        /// With flgProcessAll false, only DELETED rows for strTicketNumber are removed and
        /// strCodition is ignored. Returns true only when at least one row was deleted.
        /// </summary>
        public bool DeleteUploadedSnFRecords(bool flgProcessAll, string strTicketNumber, string strTransType, string strCodition, int intThreadID)
        {
            bool isDeleted = false;

            try
            {
                if (flgProcessAll)
                {
                    string strQuery = string.Empty;
                    if (strCodition == "DELETED") strQuery = "DELETE FROM tblTransSnF WHERE Status = 'DELETED'";
                    else if (strCodition == "UPLOADED") strQuery = "DELETE FROM tblTransSnF WHERE Status = 'UPLOADED'";
                    else if (strCodition == "BOTH") strQuery = "DELETE FROM tblTransSnF WHERE Status = 'UPLOADED' or Status = 'DELETED'";

                    int retVal = objSqliteHelper.ExecuteNonQuery(strQuery);
                    if (retVal > 0)
                    {
                        isDeleted = true;
                        LogSnf.Info(AesdkMethod.GetThreadID(intThreadID) + "[DeleteUploadedSnFRecords] Record Deleted Successfully - Status : " + strCodition + " , Count : " + retVal);
                    }
                }
                else
                {
                    // The ticket filter still requires DELETED, so UPLOADED or pending rows for
                    // that ticket survive.
                    string strQuery = "DELETE FROM tblTransSnF WHERE Status = 'DELETED' AND OL_GaldeNoTicketNo = " + ToSqlText(strTicketNumber);
                    int retVal = objSqliteHelper.ExecuteNonQuery(strQuery);

                    if (retVal > 0)
                    {
                        isDeleted = true;
                        LogSnf.Info(AesdkMethod.GetThreadID(intThreadID) + "[DeleteUploadedSnFRecords] Record Deleted Successfully For : " + strTicketNumber);
                    }
                }
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(intThreadID) + "Error in DeleteUploadedSnFRecords : " + exc.Message.ToString());
            }

            return isDeleted;
        }

        /// <summary>
        /// Moves a ticket from UPLOADED to DELETED. Both conditions sit in one WHERE clause, so
        /// pending rows or rows in any other state are untouched and such a ticket returns false.
        /// The DELETED rows are later removed by the purge methods.
        /// </summary>
        public bool ModifyStatusUploadedToDeleted(string strTicketNumber, int intThreadId)
        {
            try
            {
                string query = "UPDATE tblTransSnF SET Status = 'DELETED' WHERE Status = 'UPLOADED' AND OL_GaldeNoTicketNo = " + ToSqlText(strTicketNumber);
                int retValue = objSqliteHelper.ExecuteNonQuery(query);
                if (retValue > 0)
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "[ModifyStatusUploadedToDeleted] Record marked as DELETED successfully : " + strTicketNumber);
                    return true;
                }
                LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "[ModifyStatusUploadedToDeleted] Unable to update this time, please try later again : " + strTicketNumber);
                return false;
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(intThreadId) + " Error in ModifyStatusUploadedToDeleted : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// This function is called to check if Ticket number exist in DB and return true or false
        /// </summary>
        /// <param name="strOfGaldeNoTicketNo"></param>
        /// <returns></returns>
        public bool CheckOflineTicketNumInDb(string strOfGaldeNoTicketNo, int intThreadID)
        {
            // Returns true when any tblTransSnF row carries this ticket number, whatever its
            // Status. Errors give false, the same as absence.
            try
            {
                string strQuery = "SELECT COUNT(*) FROM tblTransSnF Where OL_GaldeNoTicketNo = " + ToSqlText(strOfGaldeNoTicketNo);
                int retVal = objSqliteHelper.ExecuteScalar(strQuery);
                if (retVal > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(intThreadID) + " Error in CheckOflineTicketNumInDb : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// This function is called to delete aes snf uploaded and deleted transactions and return true or false
        /// </summary>
        /// <param name="strRequestType"></param>
        /// <param name="intThreadId"></param>
        /// <returns></returns>
        public bool DeleteDbRecordsAsParallelSnf(string strRequestType, int intThreadId)
        {
            // Purges finished rows (UPLOADED or DELETED) by request family: SIGNATURE removes OS
            // rows, REVERSAL removes OR rows, and ALL removes every other type. None of the three
            // queries touches pending rows. An unrecognised strRequestType leaves the query empty.
            // Returns true only if rows were deleted.
            try
            {
                string strQuery = string.Empty;


                if (strRequestType == "SIGNATURE") strQuery = "DELETE FROM tblTransSnF WHERE (Status = 'UPLOADED' or Status = 'DELETED') and (Request_Type = 'OS')";
                else if (strRequestType == "REVERSAL") strQuery = "DELETE FROM tblTransSnF WHERE (Status = 'UPLOADED' or Status = 'DELETED') and (Request_Type = 'OR')";
                else if (strRequestType == "ALL") strQuery = "DELETE FROM tblTransSnF WHERE (Status = 'UPLOADED' or Status = 'DELETED') and (Request_Type <> 'OR' and Request_Type <> 'OS')";

                int retVal = objSqliteHelper.ExecuteNonQuery(strQuery);

                if (retVal > 0)
                {
                    LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "[DeleteDbRecordsAsParallelSnf] Record Deleted Successfully For All Uploaded SnF Transaction - Count: " + retVal + " RequestType: " + strRequestType);
                    return true;
                }
                LogSnf.Info(AesdkMethod.GetThreadID(intThreadId) + "[DeleteDbRecordsAsParallelSnf] Records not found in DB for RequestType: " + strRequestType);
                return false;
            }
            catch (Exception exc)
            {
                LogSnf.Error(AesdkMethod.GetThreadID(intThreadId) + " Error in DeleteDbRecordsAsParallelSnf  : " + exc.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// This function is called to save Offline Aes Request in Database
        /// </summary>
        /// <param name="strRequest"></param>
        /// <param name="strReqDateTime"></param>
        /// <param name="strReqType"></param>
        /// <param name="intThreadId"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public bool SaveOfflineAesRequest(string strRequest, string strReqDateTime, string strReqType, int intThreadId, string strKey, string strRequestText, string strTicketNumber = null)
        {
            // Removes the STX and ETX markers, hex-decodes the text and parses it as JSON. It then
            // reads the TID (1.3), ticket (4.30), invoice (4.29), amount (4.11) and POS invoice
            // number (4.2), and missing keys give null through the ?. operator. The decoded
            // request is only parsed; strRequestText is what gets stored. Returns the insert
            // result, or false when decoding, parsing or amount conversion throws.
            SnfDbHandler objSnfDbHandler = new SnfDbHandler();
            TidSetup objTidSetup = new TidSetup();
            TransSnf objTransSnf = new TransSnf();

            bool flgSaved = false;
            string strUnenReq = strRequest;
            string strGaldeNoTicket = string.Empty;
            string strInvoiceNo = string.Empty;
            string strTID = string.Empty;
            string strSeedKey = string.Empty;
            string strAmount = string.Empty;
            string sPosInvoiceNum = string.Empty;

            try
            {
                #region Convert request from hex to string payload

                // The markers are removed wherever they occur before decoding. Hex digits are only
                // 0-9 and A-F, so no S, T or X in the text can belong to the encoded body.
                strUnenReq = AesdkMethod.ConvertHexToString(strRequest.Replace("STX", string.Empty).Replace("ETX", string.Empty));
                JObject json = JObject.Parse(strUnenReq);

                if (json != null)
                {
                    strGaldeNoTicket = json["4.30"]?.Value<string>();
                    strInvoiceNo = json["4.29"]?.Value<string>();
                    strTID = json["1.3"]?.Value<string>();
                    strSeedKey = json["4.30"]?.Value<string>();
                    strAmount = json["4.11"]?.Value<string>();
                    sPosInvoiceNum = json["4.2"]?.Value<string>();
                }

                #endregion

                // Same hand-built yyyy-MM-dd HH:mm:ss local-time stamp as InsertInTidSetup.
                DateTime date = DateTime.Now;
                string dateTime = date.Year.ToString().PadLeft(4, '0') + "-" + date.Month.ToString().PadLeft(2, '0') + "-" + date.Day.ToString().PadLeft(2, '0') + " " + date.Hour.ToString().PadLeft(2, '0') + ":" + date.Minute.ToString().PadLeft(2, '0') + ":" + date.Second.ToString().PadLeft(2, '0');

                objTransSnf.DateTime = dateTime;
                objTransSnf.Req_DateTime = strReqDateTime;
                objTransSnf.RequestType = strReqType;
                objTransSnf.Status = string.Empty;
                objTransSnf.Request_Text = strRequestText;
                objTransSnf.OL_GaldeNoTicketNo = strGaldeNoTicket;

                if (strReqType == "OT" || strReqType == "OR" ||
                    strReqType == "OV" || strReqType == "OCT")
                {
                    if (string.IsNullOrEmpty(strAmount))
                        strAmount = "0";
                    objTransSnf.TransAmount = Convert.ToDouble(strAmount);
                }

                // Reversals use the caller's ticket number when one is given. Otherwise they build
                // one as R, then the request date-time, then the POS invoice number: date-time
                // 0930 and invoice 17 give R093017. The 4.30 value set above is overwritten either
                // way.
                if (strReqType == "OR")
                {
                    #region Offline failed sale retry

                    if (!string.IsNullOrEmpty(strTicketNumber))
                    {
                        objTransSnf.OL_GaldeNoTicketNo = strTicketNumber;
                    }
                    else
                    {
                        objTransSnf.OL_GaldeNoTicketNo = "R" + strReqDateTime + sPosInvoiceNum;
                    }
                    #endregion
                }
                // OST and STR prefer the caller's ticket number and fall back to the 4.29 invoice
                // number; OT, OV and OCT keep the 4.30 value.
                if (strReqType == "OST" || strReqType == "STR")
                {
                    if (!string.IsNullOrEmpty(strTicketNumber))
                    {
                        objTransSnf.OL_GaldeNoTicketNo = strTicketNumber;
                    }
                    else
                    {
                        objTransSnf.OL_GaldeNoTicketNo = strInvoiceNo;
                    }
                }
                objTransSnf.TID = strTID;
                // With POS_MODE 26 or 27, the key handed in by the caller is stored. In any other
                // mode, the seed key is looked up from tblTidSetup for the payload's TID, and an
                // unknown TID stores whatever SeedKey a fresh TidSetup carries.
                if (AesdkConfig.POS_MODE == 27 || AesdkConfig.POS_MODE == 26)
                {
                    objTransSnf.SeedKey = strKey;
                }
                else
                {
                    objTidSetup = objSnfDbHandler.GetDetailsByTID(strTID, intThreadId);
                    objTransSnf.SeedKey = objTidSetup.SeedKey;
                }

                // The insert goes through a second handler instance, and InsertSnFData resets
                // Status to empty whatever was set above.
                flgSaved = objSnfDbHandler.InsertSnFData(objTransSnf, intThreadId);
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in SaveOfflineAesRequest : " + exc.Message.ToString());
            }
            finally
            {
                objTransSnf = null;
                objSnfDbHandler = null;
                objTidSetup = null;
            }

            return flgSaved;
        }

        /// <summary>
        /// This function is called to save Offline Sign Request in Database
        /// </summary>
        /// <param name="strRequest"></param>
        /// <param name="strReqDateTime"></param>
        /// <param name="strReqType"></param>
        /// <param name="intThreadId"></param>
        /// <param name="strSnfSignRequest"></param>
        /// <returns></returns>
        public bool SaveOfflineSignRequest(string strRequest, string strReqDateTime, string strReqType, int intThreadId, string strSnfSignRequest)
        {
            // Stores a signature request. Unlike SaveOfflineAesRequest, it does not hex-decode:
            // after STX and ETX are removed, the request is parsed directly as JSON, so the caller
            // must pass plain JSON text. For type OS the ticket is S followed by the 4.24 value,
            // so 123456 gives S123456 and a missing value gives just S. No amount or seed key is
            // set, and strSnfSignRequest is stored as Request_Text.
            bool flgSaved = false;
            string strUnenReq = string.Empty;
            string strInvoiceNumber = string.Empty;
            string strAmount = string.Empty;
            string strTID = string.Empty;
            string strRRN = string.Empty;
            string strUnEncrequest = string.Empty;
            SnfDbHandler objSnfDbHandler = new SnfDbHandler();
            TidSetup objTidSetup = new TidSetup();
            TransSnf objTransSnf = new TransSnf();

            try
            {
                strUnEncrequest = strRequest.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                JObject json = JObject.Parse(strUnEncrequest);

                if (json != null)
                {
                    strInvoiceNumber = json["4.30"]?.Value<string>();
                    strAmount = json["4.5"]?.Value<string>();
                    strTID = json["1.3"]?.Value<string>();
                    strRRN = json["4.24"]?.Value<string>();
                }

                objTransSnf.Request_Text = strSnfSignRequest;

                DateTime date = DateTime.Now;
                string dateTime = date.Year.ToString().PadLeft(4, '0') + "-" + date.Month.ToString().PadLeft(2, '0') + "-" + date.Day.ToString().PadLeft(2, '0') + " " + date.Hour.ToString().PadLeft(2, '0') + ":" + date.Minute.ToString().PadLeft(2, '0') + ":" + date.Second.ToString().PadLeft(2, '0');

                objTransSnf.DateTime = dateTime;
                objTransSnf.Req_DateTime = strReqDateTime;
                objTransSnf.RequestType = strReqType;
                objTransSnf.Status = string.Empty;

                if (strReqType == "OS")
                {
                    objTransSnf.OL_GaldeNoTicketNo = "S" + strRRN;
                }

                objTransSnf.TID = strTID;

                flgSaved = objSnfDbHandler.InsertSnFData(objTransSnf, intThreadId);
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in SaveOfflineSignRequest: " + exc.Message.ToString());
            }
            finally
            {
                objSnfDbHandler = null;
                objTidSetup = null;
                objTransSnf = null;
            }

            return flgSaved;
        }

        /// <summary>
        /// Sets Reserved3 to 1 on the terminal rows with this serial; GetReserved3Value reads the
        /// same column back. Success or failure is only logged.
        /// </summary>
        public void InsertFAPushStatus(string strPEDSerialNumber)
        {
            try
            {
                Dictionary<string, string> clmnNames = new Dictionary<string, string>()  {
                                                            {"Reserved3","1"}
                                                        };
                bool retVal = objSqliteHelper.Update("tblTIDSetup", clmnNames, "SerialID=" + ToSqlText(strPEDSerialNumber));

                if (retVal)
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Record updated successfully for : " + strPEDSerialNumber);
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Record not updated successfully for : " + strPEDSerialNumber);
                }
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID() + "[InsertFAPushStatus]  Exception - " + exc.Message.ToString());
            }
        }

        /// <summary>
        /// Reads Reserved3 for the serial through ExecuteScalar, which gives 1 after
        /// InsertFAPushStatus has run for that serial; an exception gives 0. What a missing row or
        /// a NULL value returns depends on SqliteHelper.ExecuteScalar.
        /// </summary>
        public int GetReserved3Value(string strSerialNo)
        {
            int intReturnVal = 0;

            try
            {
                string strQuery = "Select Reserved3 from tblTIDSetup where SerialID = " + ToSqlText(strSerialNo);
                intReturnVal = objSqliteHelper.ExecuteScalar(strQuery);
            }
            catch (Exception exc)
            {
                Log.Error(AesdkMethod.GetThreadID() + "[GetReserved3Value]  Exception - " + exc.Message.ToString());
            }

            return intReturnVal;
        }

        /// <summary>
        /// Turns a value into a single-quoted SQL string literal by doubling each embedded quote,
        /// so AB'C becomes 'AB''C' and null becomes ''. Every query in this class that embeds
        /// caller text goes through it.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        #endregion
    }
}
