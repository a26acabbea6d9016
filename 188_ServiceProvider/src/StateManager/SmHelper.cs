/*
 * Keeps, per terminal ID, a string of single-character statuses for error codes e01 to e28, loaded
 * from the SQLite table tblTIDErrorStatus into a static Hashtable and kept in step with that table
 * on every update. InitializeErrorStatus must run first: it loads the table, back-filling missing
 * code rows when there are 48 or fewer, and later GetStatus and UpdateStatus read or change one
 * character by the code's number. AddErrorStatus registers a terminal by deleting all other
 * terminals' rows and inserting 28 fresh rows. A second static table holds per-terminal call
 * counters, which RunAfterEveryInterval uses to decide when to report.
 */
using log4net;
using UtilityManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace ServiceProvider.StateManager
{
    /// <summary>
    /// Both Hashtables are static, so every instance of this class reads and writes the same status
    /// strings and counters.
    /// </summary>
    public class SmHelper
    {
        readonly SqliteHelper objSqliteHelper = new SqliteHelper();
        private static readonly ILog Log = LogManager.GetLogger("SMFILEAPPENDER");

        // to store error status of all TIDs.
        static Hashtable htGErrorStatus = new Hashtable();
        /// <summary>
        /// Counter per TID, set to 0 when statuses are loaded and then advanced or reset by
        /// RunAfterEveryInterval.
        /// </summary>
        static Hashtable htGTIDAlertStatusFor30Mins = new Hashtable();

        /// <summary>
        /// This function stores TID and respective error status in a global hash table.
        /// </summary>
        public void InitializeErrorStatus()
        {
            // Replaces the whole shared table; if loading throws inside GetErrorStatusFromDB, that
            // method still returns the entries built so far.
            try
            {
                htGErrorStatus = GetErrorStatusFromDB();
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in InitializeErrorStatus=>>" + ex.Message);
            }
        }

        public Hashtable GetErrorStatusFromDB()
        {
            Hashtable htErrorStatus = new Hashtable();
            try
            {
                string strError = string.Empty;
                DataTable dtErrorStatus = new DataTable();
                // Sorting by ErrorCode matters: codes are zero-padded ("e02" before "e10"), so
                // text order equals numeric order and the concatenated string puts code eN at
                // index N-1.
                dtErrorStatus = objSqliteHelper.GetDataTable("select * from tblTIDErrorStatus order by TID, ErrorCode");

                DataView dv = new DataView(dtErrorStatus);
                DataTable dtDistinctTID = dv.ToTable(true, "TID");
                // Counted before any back-fill; the back-fill only adds rows for TIDs already
                // present, so the distinct TID list stays valid.
                int rowCount = dtDistinctTID.Rows.Count;

                //For Schema 28: If Error Check Rows count is not more than 48 add missing error details to all TIDs.
                if (!(dtErrorStatus.Rows.Count > 48))
                {
                    Log.Info("Before Row count =>>" + dtErrorStatus.Rows.Count);
                    AddMissingErrorDetails(dtErrorStatus);
                    // Re-read so the concatenation below sees the rows just inserted.
                    dtErrorStatus = objSqliteHelper.GetDataTable("select * from tblTIDErrorStatus order by TID, ErrorCode");
                    Log.Info("After Row count =>>" + dtErrorStatus.Rows.Count);
                }
                //End: Schema 28

                for (int i = 0; i < rowCount; i++)
                {
                    // Rows keep the TID and ErrorCode order of the sorted table, so appending them
                    // in turn builds the positional status string.
                    DataRow[] dr = dtErrorStatus.Select("TID='" + dtDistinctTID.Rows[i]["TID"] + "'");

                    strError = string.Empty;
                    foreach (DataRow dRow in dr)
                    {
                        strError = strError + dRow["ErrorStatus"];
                    }
                    // Keys and values are trimmed, so lookups in GetStatus and UpdateStatus must
                    // pass the TID without padding.
                    htErrorStatus.Add(Convert.ToString(dtDistinctTID.Rows[i]["TID"]).Trim(), strError.Trim());
                    htGTIDAlertStatusFor30Mins.Add(Convert.ToString(dtDistinctTID.Rows[i]["TID"]).Trim(), 0);
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in GetErrorStatusFromDB=>>" + ex.Message);
            }
            return htErrorStatus;
        }

        /// <summary>
        /// Add missing error details.
        /// </summary>
        /// <param name="dt"></param>
        public void AddMissingErrorDetails(DataTable dt)
        {
            try
            {
                DataView dvDistinctTIDs = new DataView(dt);
                DataTable dtDistinctTID = dvDistinctTIDs.ToTable(true, "TID");
                int rowCount = dtDistinctTID.Rows.Count;

                // Codes in this list are created with status "N"; every other code from 1 to 28
                // gets "C". AddErrorStatus uses the same list.
                List<int> lstNAErrorCodes = new List<int> { 1, 3, 4, 5, 6, 7, 8, 9, 17, 18, 19, 20, 24, 27, 28 };

                for (int i = 0; i < rowCount; i++)
                {
                    // Never empty, because the TID came from this same table, so dr[0] below is
                    // safe to read.
                    DataRow[] dr = dt.Select("TID='" + dtDistinctTID.Rows[i]["TID"] + "'");

                    // e01 to e28 are back-filled here, matching the codes AddErrorStatus creates.
                    for (int j = 1; j <= 28; j++)
                    {
                        // For j = 6 this builds the filter TID = '<tid>' AND ErrorCode = 'e06';
                        // only codes with no row yet are inserted.
                        string query = "TID = '" + dr[0]["TID"] + "' AND ErrorCode = 'e" + j.ToString().PadLeft(2, '0') + "'";
                        DataRow[] dataRows = dt.Select(query);
                        if (dataRows.Length == 0)
                        {
                            if (lstNAErrorCodes.IndexOf(j) != -1)
                            {
                                // Inserts go straight to the database; the DataTable passed in is
                                // not changed, which is why the caller queries again.
                                InsertIntoTidErrorStatus(Convert.ToString(dr[0]["TID"]), "e" + j.ToString().PadLeft(2, '0'), "N");
                            }
                            else
                            {
                                InsertIntoTidErrorStatus(Convert.ToString(dr[0]["TID"]), "e" + j.ToString().PadLeft(2, '0'), "C");
                            }
                        }
                    }
                }
                Log.Info(AesdkMethod.GetThreadID(1) + "AddMissingErrorDetails Process Completed");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in AddMissingErrorDetails=>>" + ex.Message);
            }
        }

        /// <summary>
        /// gets status for particular TID and Error Code from global hash table.
        /// </summary>
        /// <param name="strTermID"></param>
        /// <param name="strErrorCode"></param>
        /// <returns></returns>
        public string GetStatus(string strTermID, string strErrorCode)
        {
            string strStatus = string.Empty;
            try
            {
                // An empty table means nothing was loaded, so the method logs and returns an empty
                // string.
                if (htGErrorStatus.Count > 0)
                {
                    if (htGErrorStatus.ContainsKey(strTermID))
                    {
                        string strAllErrorStatus = htGErrorStatus[strTermID].ToString();

                        /* Removing the first character of the error code as e.g. error codes are in the form, e06 and strAllErrorStatus 
                         * contains one status character per error code, in error code order. */
                        strErrorCode = strErrorCode.Substring(1);
                        // Worked example: "e06" becomes "06", which parses to 6, so the character
                        // at index 5 is returned. A code past the string's length makes Substring
                        // throw; the catch then leaves the result empty.
                        strStatus = strAllErrorStatus.Substring(int.Parse(strErrorCode) - 1, 1);
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(1) + "Details not found in DB for TID=>>" + strTermID);
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(1) + "Details not found in DB,Please make sure that AESDK and PED is registered.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in GetStatus=>>" + ex.Message);
            }
            return strStatus;
        }

        /// <summary>
        /// This function updates status of particular error code for particular TID
        /// in a global hash table and database.
        /// </summary>
        /// <param name="strTermID"></param>
        /// <param name="strErrorCode"></param>
        /// <param name="strErrorStatus"></param>
        public void UpdateStatus(string strTermID, string strErrorCode, string strErrorStatus)
        {
            try
            {
                /* Update status in global hash table */
                string strAllErrorStatus = htGErrorStatus[strTermID].ToString();
                string strErrorCodeInt = strErrorCode.Substring(1);
                // Remove then Insert swaps the character at index N-1; a status longer than one
                // character would shift the statuses of all later codes.
                strAllErrorStatus = strAllErrorStatus.Remove(int.Parse(strErrorCodeInt) - 1, 1);
                strAllErrorStatus = strAllErrorStatus.Insert(int.Parse(strErrorCodeInt) - 1, strErrorStatus);
                htGErrorStatus[strTermID] = strAllErrorStatus;

                /* Update status in database */
                UpdateStatusinDB(strTermID, strErrorCode, strErrorStatus);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in UpdateStatus=>>" + ex.Message);
            }
        }

        /// <summary>
        /// This function updates status of particular error code for particular TID in database.
        /// </summary>
        /// <param name="strTermID"></param>
        /// <param name="strErrorCode"></param>
        /// <param name="strErrorStatus"></param>
        public void UpdateStatusinDB(string strTermID, string strErrorCode, string strErrorStatus)
        {
            try
            {
                /* Update status in database */
                string query = "update tblTIDErrorStatus set ErrorStatus='" + EscapeSql(strErrorStatus) + "' where TID='" + EscapeSql(strTermID) +
                    "' and ErrorCode='" + EscapeSql(strErrorCode) + "'";

                int rows = objSqliteHelper.ExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in UpdateStatusinDB=>>" + ex.Message);
            }
        }

        public void InsertIntoTidErrorStatus(string strTID, string strErrorCode, string strErrStatus)
        {
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>
                {
                    {"TID",strTID},
                    {"ErrorCode",strErrorCode},
                    {"ErrorStatus",strErrStatus}
                };

                // Columns are named by the dictionary keys; failures are only logged, so callers
                // cannot tell whether a row was written.
                bool bIsInserted = objSqliteHelper.Insert("tblTIDErrorStatus", dict);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in InsertInTIDSetup=>>" + ex.Message);
            }
        }

        /// <summary>
        /// Returns true once per run of non-alert calls. Trace from 0: five calls with flgAlert
        /// false raise the counter to 5 and return false; the sixth sees 5, resets to 0 and returns
        /// true. A call with flgAlert true resets the counter and returns false.
        /// </summary>
        public bool RunAfterEveryInterval(string strTID, bool flgAlert)
        {
            try
            {
                string strDateTime = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                Log.Info(AesdkMethod.GetThreadID(1) + "In RunAfterEveryInterval for TID :" + strTID + " Flag :" + flgAlert + " , DateTime : " + strDateTime);

                if (flgAlert == true)
                {
                    htGTIDAlertStatusFor30Mins[strTID] = 0;
                    return false;
                }

                // For a TID not yet in the table the indexer gives null and Convert.ToInt16 turns
                // it into 0, so counting starts from zero.
                int result = Convert.ToInt16(htGTIDAlertStatusFor30Mins[strTID]);
                if (result >= 5)
                {
                    htGTIDAlertStatusFor30Mins[strTID] = 0;
                    return true;
                }
                else
                {
                    result++;
                    htGTIDAlertStatusFor30Mins[strTID] = result;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in RunAfterEveryInterval=>>" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Add and update error status for new TID in database.
        /// </summary>
        /// <param name="strTid"></param>
        public void AddErrorStatus(string strTid)
        {
            try
            {
                // Only one TID is kept: rows of every other TID are deleted first. Rows already
                // stored for this TID are not removed, so calling this twice adds a second set.
                ClearTidErrorStatus(strTid);

                List<int> lstNAErrorCodes = new List<int> { 1, 3, 4, 5, 6, 7, 8, 9, 17, 18, 19, 20, 24, 27, 28 };

                // Writes only to the database; the shared status table changes only after
                // InitializeErrorStatus runs again.
                for (int j = 1; j <= 28; j++)
                {
                    if (lstNAErrorCodes.IndexOf(j) != -1)
                        InsertIntoTidErrorStatus(strTid, "e" + j.ToString().PadLeft(2, '0'), "N");
                    else
                        InsertIntoTidErrorStatus(strTid, "e" + j.ToString().PadLeft(2, '0'), "C");
                }
                Log.Info(AesdkMethod.GetThreadID() + "Add error details process completed.");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in AddErrorStatus: " + ex.Message);
            }
        }

        /// <summary>
        /// Clear Tid's error status from database, except current one.
        /// </summary>
        /// <param name="strTid"></param>
        /// <returns></returns>
        bool ClearTidErrorStatus(string strTid)
        {
            bool bResult = false;
            try
            {
                // Deletes with "<>", so the given TID's own rows stay and all others go.
                string query = "Delete from tblTIDErrorStatus where TID <> '" + EscapeSql(strTid) + "'";
                objSqliteHelper.ExecuteNonQuery(query);

                bResult = true;
                Log.Info(AesdkMethod.GetThreadID() + "Error status for previous TID cleared from DB.");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in ClearTidErrorStatus: " + ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Escapes single quotes for use inside an SQL string literal.
        /// </summary>
        static string EscapeSql(string value)
        {
            // Doubles each single quote, so a'b becomes a''b, which SQL reads as the literal text
            // a'b; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
