/*
 * Caches each terminal's error statuses in a static Hashtable built from tblTIDErrorStatus, with
 * one character per error code, and keeps a static per-terminal count of calls made without an
 * alert. InitializeErrorStatus must run before GetStatus or UpdateStatus can find anything. It
 * reads the table, inserts rows for missing codes, joins each terminal's statuses in code order
 * and zeroes the counters. UpdateStatus changes one character in the cache and then the matching
 * table row. Both hashtables are shared by every instance, and each public method logs and
 * swallows its exceptions.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using ServiceManager.UtilityManager;

namespace TransactionManager.StateManager
{
    public class ClSMHelper
    {
        TransactionManager.DbManager.ClSQLiteHelper objSQLiteHelper = new TransactionManager.DbManager.ClSQLiteHelper();
        // Logger
        private static readonly log4net.ILog LogWriter =
        log4net.LogManager.GetLogger("SMFILEAPPENDER");

        /// <summary>
        /// Maps a trimmed TID to its joined status string, where code eNN sits at index NN-1. It is
        /// static, so one load serves every instance.
        /// </summary>
        static Hashtable errorStatusHash = new Hashtable();
        /// <summary>
        /// Static count per TID of consecutive RunAfterEveryInterval calls without an alert; each
        /// terminal found on load is set to 0.
        /// </summary>
        static Hashtable tidAlertStatusFor30Mins = new Hashtable();

        /// <summary>
        /// Replaces the whole cache with what GetErrorStatusFromDB returns. That method catches its
        /// own errors, so a failed load leaves an empty or partial cache rather than the previous
        /// one.
        /// </summary>
        public void InitializeErrorStatus()
        {
            try
            {
                errorStatusHash = GetErrorStatusFromDB();
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[InitializeErrorStatus] Exception : " + ex.Message);
            }
        }

        private Hashtable GetErrorStatusFromDB()
        {
            Hashtable errorStatusHash_temp = new Hashtable();

            try
            {
                DataTable dtErrorStatus = new DataTable();
                // Rows are sorted by TID, then ErrorCode, so the join below places codes in order.
                // Zero-padded codes such as e02 and e10 sort the same way as text as they do as
                // numbers.
                dtErrorStatus = objSQLiteHelper.GetDataTable("select * from tblTIDErrorStatus order by TID, ErrorCode");

                DataView view = new DataView(dtErrorStatus);
                DataTable distinctValues = view.ToTable(true, "TID");
                int rows = distinctValues.Rows.Count;

                // A table with fewer than 27 rows per terminal is taken as incomplete and filled in,
                // then read again so the joined strings include the new rows.
                if (dtErrorStatus.Rows.Count < rows * 27)
                {
                    // Example: 2 terminals need 54 rows, so with 50 rows the missing codes are
                    // inserted. An empty table gives 0 terminals, skips this step and the loop,
                    // and yields an empty cache.
                    AddMissingErrorDetails(dtErrorStatus);

                    // Get the table again
                    dtErrorStatus = objSQLiteHelper.GetDataTable("select * from tblTIDErrorStatus order by TID, ErrorCode");
                }

                for (int i = 0; i < rows; i++)
                {
                    DataRow[] result = dtErrorStatus.Select("TID='" + distinctValues.Rows[i]["TID"] + "'");
                    string strnew = string.Empty;
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (DataRow row in result)
                    {
                        // Example: rows e01 'N', e02 'C' and e03 'N' join to "NCN", so GetStatus
                        // for e02 reads index 1.
                        sb.Append(row["ErrorStatus"].ToString());
                    }
                    strnew = sb.ToString();
                    // Hashtable.Add throws on a duplicate trimmed TID. The catch below then ends
                    // the loop, and later terminals are left out of the cache.
                    errorStatusHash_temp.Add(Convert.ToString(distinctValues.Rows[i]["TID"]).Trim(), strnew.Trim());

                    //add termid to alertStatustidFor30 minutes hash
                    tidAlertStatusFor30Mins[Convert.ToString(distinctValues.Rows[i]["TID"]).Trim()] = 0;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[GetErrorStatusFromDB] Exception : " + ex.Message);
            }
            return errorStatusHash_temp;
        }

        /// <summary>
        /// Drops the first character of the code, such as the 'e' in "e05", parses the rest as n
        /// and returns the one-character string at index n-1. An empty cache, an unknown TID, a
        /// non-numeric code, e00 or a code past the string's end all return string.Empty; the last
        /// three go through the catch. The TID must match a trimmed key exactly.
        /// </summary>
        public System.String GetStatus(String strTermID, String strErrorCode)
        {
            String retValue = string.Empty;
            try
            {
                if (errorStatusHash.Count > 0)
                {
                    if (errorStatusHash.ContainsKey(strTermID))
                    {
                        String strErrorStatus = errorStatusHash[strTermID].ToString();
                        //Remove character 'e' from the error code, ex:e01
                        strErrorCode = strErrorCode.Substring(1);
                        retValue = strErrorStatus.Substring(int.Parse(strErrorCode) - 1, 1);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "[GetStatus] Details not found in DB for TID : " + strTermID);
                    }
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "[GetStatus] Details not found in DB,Please make sure that AESDK and PED is registered.");
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[GetStatus] Exception : " + ex.Message);
            }
            return retValue;
        }

        //Update in HashTable
        public void UpdateStatus(String strTermID, String strErrorCode, String strErrorStatus)
        {
            // Uses the same index rule as GetStatus. An unknown TID makes the lookup null, and
            // ToString throws, so neither the cache nor the table changes.
            try
            {
                String strErrorStatusHash = errorStatusHash[strTermID].ToString();
                String strErr = strErrorCode.Substring(1);
                // A one-character status keeps every position fixed. For e03 with "C" on "NNN",
                // index 2 is removed and "C" inserted there, giving "NNC". A longer value would
                // shift every later code.
                strErrorStatusHash = strErrorStatusHash.Remove(int.Parse(strErr) - 1, 1);
                strErrorStatusHash = strErrorStatusHash.Insert(int.Parse(strErr) - 1, strErrorStatus);
                // The cache is written first. A failed database write is only logged, and the
                // cache keeps the new value.
                errorStatusHash[strTermID] = strErrorStatusHash;

                //Update in DB
                UpdateStatusinDB(strTermID, strErrorCode, strErrorStatus);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[UpdateStatus] Exception : " + ex.Message);
            }
        }

        //Update Query in Database 
        private void UpdateStatusinDB(string strTermID, string strErrorCode, string strErrorStatus)
        {
            try
            {
                // The row is matched on the TID and code text exactly as passed, so the code must
                // be in the stored form, such as "e05".
                string strQuery = "update tblTIDErrorStatus set ErrorStatus='" + EscapeSqlValue(strErrorStatus) + "' where TID='" + EscapeSqlValue(strTermID) + "' and ErrorCode='" + EscapeSqlValue(strErrorCode) + "'";
                int result = objSQLiteHelper.ExecuteNonQuery(strQuery);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[UpdateStatusinDB] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled, so a'b becomes a''b
        /// inside a SQL string literal.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Writes one row through the helper's Insert, with column names as the keys. The cache is
        /// not touched, so the row appears there only after the next InitializeErrorStatus.
        /// </summary>
        public void InsertInTIDSetup(string strTID, string strErrorCode, string strErrStatus)
        {
            try
            {
                Dictionary<string, string> arParams = new Dictionary<string, string>
                    {
                        { "TID", strTID },
                        { "ErrorCode", strErrorCode },
                        { "ErrorStatus", strErrStatus }
                    };

                bool result = objSQLiteHelper.Insert("tblTIDErrorStatus", arParams);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[InsertInTIDSetup] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// An alert call resets the terminal's count to 0 and returns false. Otherwise each call
        /// adds one to the count, and the call that finds it at 5 resets it and returns true.
        /// Starting from 0, the sixth consecutive call without an alert therefore returns true.
        /// Exceptions return false.
        /// </summary>
        public bool RunAfterEveryInterval(string strTID, bool flgAlert)
        {
            try
            {
                // Used only in the log line; "hh" is a 12-hour clock with no AM/PM marker.
                string lastUpdatedTimeStamp = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");

                LogWriter.Info(GlobalVar.gThreadNo(1) + "[RunAfterEveryInterval] TerminalID :" + strTID + " Flag :" + flgAlert + " , DateTime : " + lastUpdatedTimeStamp);

                if (flgAlert)
                {
                    //reset alert count to zero
                    tidAlertStatusFor30Mins[strTID] = 0;
                    return false;
                }
                else
                {
                    // A TID not yet in the table reads as null, which Convert.ToInt16 turns into
                    // 0, so a new terminal starts counting from zero.
                    int alertCount = Convert.ToInt16(tidAlertStatusFor30Mins[strTID]);

                    if (alertCount >= 5)
                    {
                        //reset count
                        tidAlertStatusFor30Mins[strTID] = 0;

                        return true;
                    }
                    else
                    {
                        //increment alert count by 1
                        alertCount++;
                        tidAlertStatusFor30Mins[strTID] = alertCount;

                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[RunAfterEveryInterval] Exception : " + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Checks codes e01 to e27 for each distinct TID in dt and inserts each missing one. dt
        /// itself is not updated, which is why the caller reads the table again. Each insert
        /// catches its own errors, so one failure does not stop the rest.
        /// </summary>
        private void AddMissingErrorDetails(DataTable dt)
        {
            try
            {
                DataView view = new DataView(dt);
                DataTable distinctValues = view.ToTable(true, "TID");
                int rows = distinctValues.Rows.Count;

                // A missing code in this list gets status "N" and any other gets "C". For example,
                // a missing e03 is inserted as "N" and a missing e02 as "C".
                List<int> lstErr = new List<int>() { 1, 3, 4, 5, 6, 7, 8, 9, 17, 18, 19, 20, 24, 27, 28 };

                for (int i = 0; i < rows; i++)
                {
                    // result always holds at least one row, since each TID was taken from dt.
                    DataRow[] result = dt.Select("TID='" + distinctValues.Rows[i]["TID"] + "'");

                    for (int z = 1; z <= 27; z++)
                    {
                        // PadLeft turns 5 into "e05" and 27 into "e27", matching the stored code
                        // form.
                        string filter = "TID = '" + result[0]["TID"] + "' AND ErrorCode = 'e" + z.ToString().PadLeft(2, '0') + "'";
                        DataRow[] rowCur = dt.Select(filter);

                        if (rowCur.Length == 0)
                        {
                            if (lstErr.IndexOf(z) != -1)
                            {
                                // Creating non-Critical Errors entry
                                InsertInTIDSetup(Convert.ToString(result[0]["TID"]), "e" + z.ToString().PadLeft(2, '0'), "N");
                            }
                            else
                            {
                                // Creating Critical Errors entry
                                InsertInTIDSetup(Convert.ToString(result[0]["TID"]), "e" + z.ToString().PadLeft(2, '0'), "C");
                            }
                        }
                    }
                }

                LogWriter.Info(GlobalVar.gThreadNo(1) + "[AddMissingErrorDetails] Process Completed.");
            }
            catch (System.Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[AddMissingErrorDetails] Exception : " + ex.Message);
            }
        }
    }
}
