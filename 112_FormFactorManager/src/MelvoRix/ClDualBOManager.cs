/*
 * Keeps a slave back office in step with its master and sends the slave's older log files to an
 * SFTP server that the master names. On the slave, SyncDataBase starts a timer that asks the
 * master over TCP for its non-empty tables, then fetches each table and inserts rows not yet
 * present. GetListToSync and GetTableDataToSync build the master's replies to those requests.
 * UploadSlaveLogs picks a start hour from the master's upload time and polls every 59 seconds.
 * When the slot arrives, ProcessUploadSlaveLogs gets credentials from the master and UploadLog
 * zips, uploads and marks files. The static schedule fields and the socket field are state shared
 * by these paths.
 */
using SelnoRo;
using log4net;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using ServiceManager.SecurityManager;
using ServiceManager.UtilityManager;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Xml;
using TransactionManager.DbManager;
using TransactionManager.MessageBuilder;
using static ServiceManager.UtilityManager.GlobalVar;
using Ionic.Zip;
namespace FormFactorManager.MelvoRix
{
    /// <summary>
    /// Instances hold only the socket and the upload window limit. The schedule fields are static,
    /// so every instance reads and moves the same upload hour and minute.
    /// </summary>
    public class ClDualBOManager
    {
        /// <summary>
        /// One logger for the whole class. Slave-side paths prefix messages with gThreadNo(1),
        /// while the master-side methods use the caller's client ID.
        /// </summary>
        private static readonly ILog LogWriter = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by GetMasterLogUploadTime from LOG_UPLOAD_TIME plus an offset taken from the store
        /// ID. 1:00 is both the starting value and the fallback when parsing fails. They are static
        /// and volatile so the timer thread sees values written by the scheduling thread.
        /// </summary>
        private static volatile int MasterLogUploadHour = 1;
        private static volatile int MasterLogUploadMin = 0;
        /// <summary>
        /// The hour at which ProcessUploadSlaveLogs acts. UploadSlaveLogs seeds it one hour after
        /// the master's hour. Each deferred or failed attempt moves it forward by one hour while it
        /// stays within MaxLogUploadTime.
        /// </summary>
        private static volatile int nextSlaveUploadHour = 2;
        /// <summary>
        /// The last hour in which a slave upload may start; every schedule test compares against it
        /// with &lt;=. With the default 5 and a master minute of 37, the latest attempt falls at
        /// 5:37.
        /// </summary>
        public int MaxLogUploadTime = 5;
        /// <summary>
        /// Socket for the current exchange with the master. ConnectMelvoRix replaces it on every
        /// call and StartClientSocket closes it in its finally block, so no connection is reused
        /// between requests. The DB sync and the SCP-details request both go through it.
        /// </summary>
        private Socket m_socClient;

        /// <summary>
        /// Method sync Master BE data base
        /// </summary>
        public void SyncDataBase()
        {
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Starting Master DB Sync timer.");
                // System.Timers.Timer raises Elapsed on a thread-pool thread and, with AutoReset
                // left at its default of true, keeps repeating until stopped.
                System.Timers.Timer timer = new System.Timers.Timer();

                timer.Elapsed += new ElapsedEventHandler(ProcessMasterDBSync);
                // DUALBOSYNCTIMEOUT is treated as minutes. For example, 10 gives 10 * 60 * 1000 =
                // 600000 ms between sync runs.
                timer.Interval = (AESDK_CONFIG.DUALBOSYNCTIMEOUT * 60) * 1000; // in milliseconds 
                timer.Enabled = true;
                timer.Start();
                // Runs one sync at once on the calling thread, because the timer's first tick
                // comes only after a full interval. Passing null event args is harmless since
                // ProcessMasterDBSync never reads them.
                ProcessMasterDBSync(this, null);
            }
            catch (Exception ex)
            {
                // Only failures while setting up the timer reach this catch; errors inside each
                // sync run are caught by ProcessMasterDBSync itself.
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Error in SyncDataBase : " + ex.Message);
            }
        }

        /// <summary>
        /// Method to upload Log to SCP.
        /// </summary>
        public void UploadSlaveLogs()
        {
            try
            {
                // When uploads are disabled, no polling timer is created, so
                // ProcessUploadSlaveLogs never runs for this instance.
                if (!AESDK_CONFIG.UPLOAD_LOG)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Log Upload Functionality is Disabled");
                    return;
                }
                // This call has to come first: it fills MasterLogUploadHour and
                // MasterLogUploadMin, which the branches below and the polling handler read.
                GetMasterLogUploadTime();
                // The slave aims one hour after the master. A master slot of 1:37 gives a first
                // slave slot of 2:37.
                nextSlaveUploadHour = MasterLogUploadHour + 1;
                int intCurrentHour = DateTime.Now.Hour;
                int intCurrentMin = DateTime.Now.Minute;
                // Covers a start in the slot hour after the slot minute has passed. With slot 2:37
                // and a start at 2:40, today's slot is already gone.
                if (nextSlaveUploadHour == intCurrentHour && MasterLogUploadMin <= intCurrentMin && intCurrentHour <= MaxLogUploadTime)
                {
                    // When the current hour is already the window's last, there is no later hour
                    // to move to. The value stays, so no attempt matches until that hour and
                    // minute come round the next day.
                    if (intCurrentHour == MaxLogUploadTime)
                    {
                    }
                    else
                    {
                        // Continuing the example, a 2:40 start moves the slot to 3:37.
                        nextSlaveUploadHour = intCurrentHour + 1;
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Slave Log Upload Time set to (Current Hour + 1). as same hours but previous mins. found");
                    }
                }
                else if (nextSlaveUploadHour < intCurrentHour && intCurrentHour <= MaxLogUploadTime)
                {
                    // With minute 37 and window end 5, a start at 3:40 gives 4:37, because 3:37
                    // has already passed.
                    if ((MasterLogUploadMin <= intCurrentMin) && intCurrentHour < MaxLogUploadTime)
                    {
                        nextSlaveUploadHour = intCurrentHour + 1;
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Slave Log Upload Time set to (Current Hour + 1). as Previous hours and mins. found");
                    }
                    else
                    {
                        // A start at 5:40 with minute 37 is past the last slot in the window, so
                        // the hour is left as is and nothing matches today.
                        if ((intCurrentHour == MaxLogUploadTime) && (MasterLogUploadMin <= intCurrentMin))
                        {
                        }
                        else
                        {
                            // The slot minute is still ahead in this hour. A start at 3:20 with
                            // minute 37 gives 3:37 within the same hour.
                            nextSlaveUploadHour = intCurrentHour;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Slave Log Upload Time set to Current Hour.");
                        }
                    }
                }

                // Any other start time, before the seeded hour or after the window end, keeps
                // master hour + 1. That hour is next reached later the same day or the next day.
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Starting Slave Log Upload timer.");
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Slave Log Upload Time : " + nextSlaveUploadHour + ":" + MasterLogUploadMin);
                // The timer ticks all day. The handler itself decides whether the current minute
                // is the slot.
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += new ElapsedEventHandler(ProcessUploadSlaveLogs);
                // 59 seconds is shorter than a minute, so at least one tick falls inside every
                // clock minute. The exact-minute test in ProcessUploadSlaveLogs therefore cannot
                // be stepped over.
                timer.Interval = 59 * 1000; // in milliseconds
                timer.Enabled = true;
                timer.Start();
            }
            catch (Exception ex)
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Error in UploadSlaveLogs : " + ex.Message);
            }
        }

        /// <summary>
        /// Get Master Log Upload Time
        /// </summary>
        public void GetMasterLogUploadTime()
        {
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Finding At what time Master's logs are going to upload");
                // LOG_UPLOAD_TIME is read as "HH:mm". A value without a colon makes index 1 out of
                // range, and the catch falls back to 1:00.
                string[] strMasterUploadTime = AESDK_CONFIG.LOG_UPLOAD_TIME.Split(new char[] { ':' });
                MasterLogUploadHour = Convert.ToInt32(strMasterUploadTime[0]);
                MasterLogUploadMin = Convert.ToInt32(strMasterUploadTime[1]);

                // The last two characters of STORE_ID become a minute offset. For example, "01:00"
                // with a store ID ending in "37" gives 1:37. A non-numeric ending, or an ID
                // shorter than two characters, throws and lands in the catch.
                string strTerminalID = AESDK_CONFIG.STORE_ID.Substring(AESDK_CONFIG.STORE_ID.Length - 2); //Get last two digits from store id
                MasterLogUploadMin = int.Parse(strTerminalID) + MasterLogUploadMin;
                // The minute wraps without carrying into the hour. "01:30" with ending "45" gives
                // 75 % 60 = 15, so the slot is 1:15, not 2:15.
                MasterLogUploadMin %= 60;
                if (MasterLogUploadHour > 24 || MasterLogUploadMin > 60)
                {
                    LogWriter.Error(GlobalVar.gThreadNo(1) + "Invalid log upload time set in AESDK config, setting default time for log upload");
                    AESDK_CONFIG.AddUpdateAppSettings("LOGUPLOADTIME", "01:00");
                    MasterLogUploadHour = Convert.ToInt32(strMasterUploadTime[0]);
                    MasterLogUploadMin = Convert.ToInt32(strMasterUploadTime[1]);
                }
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Master's logs are going to upload at Time : " + MasterLogUploadHour + ":" + MasterLogUploadMin);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in GetMasterLogUploadTime : " + ex.Message);
                // Any parse failure writes "01:00" back to the LOGUPLOADTIME setting and uses 1:00
                // for this run, with no store offset.
                AESDK_CONFIG.AddUpdateAppSettings("LOGUPLOADTIME", "01:00");
                MasterLogUploadHour = 1;
                MasterLogUploadMin = 0;
            }
        }

        /// <summary>
        /// Method to upload Slave logs when the upload time is reached
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void ProcessUploadSlaveLogs(object source, ElapsedEventArgs e)
        {
            try
            {
                // Called on every 59-second tick. It does nothing unless the hour and minute equal
                // the slot exactly and the hour is within the window.
                int intCurrentHour = DateTime.Now.Hour;
                int intCurrentMin = DateTime.Now.Minute;
                // Copies the shared statics once, so the comparison and the retry log line in this
                // tick use the same values.
                int intMasterLogUploadHour = nextSlaveUploadHour;
                int intMasterLogUploadMinutes = MasterLogUploadMin;
                if (intCurrentHour == intMasterLogUploadHour && intCurrentMin == intMasterLogUploadMinutes && intCurrentHour <= MaxLogUploadTime)
                {
                    //Get SCP Detail from Master
                    SCPDetailsForSlave objSCPDetails = GetSCPDetailsFromMaster();
                    // "N" means the master has not uploaded its own logs yet, so the slave defers
                    // by one hour. With slot 2 and window 5, tries follow at 3, 4 and 5; after
                    // that 6 > 5, the hour stays at 5 and today's attempts end.
                    if (objSCPDetails != null && objSCPDetails.MasterLogUploadStatus == "N")
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Master's Logs Are NOT Uploaded yet.");
                        if (nextSlaveUploadHour + 1 <= MaxLogUploadTime)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Again will Try Logs Upload after one hour");
                            nextSlaveUploadHour = nextSlaveUploadHour + 1;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Next Slave Log Upload Try Time : " + (nextSlaveUploadHour) + ":" + intMasterLogUploadMinutes);
                        }
                        return;
                    }
                    /*Checking response code from Master*/
                    if (objSCPDetails != null && objSCPDetails.ResponseCode == "000")
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "SCP Details received successfully from Master");

                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Received SCP details Successfully");

                        // UploadLog also returns true when uploads are disabled, the install is
                        // unregistered or nothing is eligible. Those cases therefore end the day's
                        // retries just like a real upload.
                        bool uploadstatus = UploadLog(objSCPDetails.ServerIP, objSCPDetails.UserName, objSCPDetails.Password, objSCPDetails.UploadPath);
                        // After success the slot is not reset, so the next attempt comes at the
                        // same hour and minute the following day.
                        if (uploadstatus)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Slave Log Uploaded Successfully");
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Logs NOT Uploaded Successfully.");
                            // Same retry rule as above: move one hour later while the new hour
                            // stays within MaxLogUploadTime.
                            if (nextSlaveUploadHour + 1 <= MaxLogUploadTime)
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Again will Try Logs Upload after one hour");
                                nextSlaveUploadHour = nextSlaveUploadHour + 1;
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Next Slave Log Upload Try Time : " + (nextSlaveUploadHour) + ":" + intMasterLogUploadMinutes);
                            }
                        }
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Unable to Get SCP Details.");
                        // A missing or rejected reply also defers by one hour within the window.
                        if (nextSlaveUploadHour + 1 <= MaxLogUploadTime)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Again will Try Logs Upload after one hour");
                            nextSlaveUploadHour = nextSlaveUploadHour + 1;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Next Slave Log Upload Try Time : " + (nextSlaveUploadHour) + ":" + intMasterLogUploadMinutes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Error in ProcessUploadSlaveLogs : " + ex.Message);
            }
        }

        /// <summary>
        /// This Method Communicates to Master to Get SCP Details.
        /// </summary>
        public SCPDetailsForSlave GetSCPDetailsFromMaster()
        {
            // This default instance is returned if anything below throws. The caller therefore
            // gets an object rather than null from that path and decides by its ResponseCode.
            SCPDetailsForSlave objSCPDetailsResponse = new SCPDetailsForSlave();
            try
            {
                // The request frame is just the command between the <<STX>> and <<ETX>> markers,
                // with no payload.
                string strSlaveRequest = "<<STX>><<SYNCGETSCPDETAILS>><<ETX>>";
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Request send to Master : " + strSlaveRequest);

                // StartClientSocket returns an empty string rather than null on failure, so the
                // length logged below is 0 instead of a null reference.
                string strResponse = StartClientSocket(strSlaveRequest, AESDK_CONFIG.MASTERIP, AESDK_CONFIG.BELTETRA_PORT);

                LogWriter.Info(GlobalVar.gThreadNo(1) + "SCP Details Response received from Master to Slave, length : " + strResponse.Length);
                // The payload sits between &Data= and &AdditionalInfo=. It passes through
                // UtilsMethods.HexToString, the counterpart of the StringToHex encoding the
                // master-side methods here apply to their Data field, before JSON parsing.
                strResponse = GlobalVar.Between(strResponse, "&Data=", "&AdditionalInfo=");
                strResponse = UtilsMethods.HexToString(strResponse);
                objSCPDetailsResponse = (SCPDetailsForSlave)DeSerializeJson(strResponse, typeof(SCPDetailsForSlave), true);
            }
            catch (Exception ex)
            {
                LogWriter.Info(GlobalVar.gThreadNo(gintCurrentThread) + "Error in GetSCPDetailsFromMaster : " + ex.Message);
            }

            return objSCPDetailsResponse;
        }

        /// <summary>
        /// Method To Start Synchronization of Slave server for Dual back office
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void ProcessMasterDBSync(object source, ElapsedEventArgs e)
        {
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "In ProcessMasterDBSync.");
                /* Get List to synchronize with Master */
                string strSlaveRequest = "<<STX>><<SYNCSLAVE>><<ETX>>";
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Request send to Master : " + strSlaveRequest);

                // The first round trip returns the table list that GetListToSync produces on the
                // master: a JSON object mapping each non-empty table's name to its row count.
                string strResponse = StartClientSocket(strSlaveRequest, AESDK_CONFIG.MASTERIP, AESDK_CONFIG.BELTETRA_PORT);
                if (!string.IsNullOrEmpty(strResponse))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Response from Master : " + strResponse);
                    // After decoding, a reply looks like {"tblTIDSetup": "3"}.
                    strResponse = GlobalVar.Between(strResponse, "&Data=", "&AdditionalInfo=");
                    strResponse = UtilsMethods.HexToString(strResponse);

                    // Only the keys drive the loop; the counts are logged but never compared with
                    // the rows that arrive. A JSON "null" gives a null dictionary, and the foreach
                    // then throws into the catch below.
                    Dictionary<string, string> dictList = JsonConvert.DeserializeObject<Dictionary<string, string>>(strResponse);
                    foreach (KeyValuePair<string, string> item in dictList)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Key: " + item.Key + ", Value: " + item.Value);

                        /* Get Table details and insert into slave database. */
                        strSlaveRequest = "<<STX>><<SYNCSLAVE>>&TableName=" + item.Key + "&AdditionalInfo=<<ETX>>";
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Request send to Master : " + strSlaveRequest);
                        // A second round trip per table, each on a new connection. The master
                        // answers through GetTableDataToSync with the whole table as a JSON array
                        // of rows.
                        string strTableResponse = StartClientSocket(strSlaveRequest, AESDK_CONFIG.MASTERIP, AESDK_CONFIG.BELTETRA_PORT);
                        if (!string.IsNullOrEmpty(strTableResponse))
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Response from Master, length : " + strTableResponse.Length);
                            strTableResponse = GlobalVar.Between(strTableResponse, "&Data=", "&AdditionalInfo=");
                            strTableResponse = UtilsMethods.HexToString(strTableResponse);
                            // Client ID 1 only sets the log prefix. Tables other than the two
                            // handled in InsertMasterRecords are fetched and then dropped.
                            InsertMasterRecords(item.Key, strTableResponse, 1);
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "No response from Master.");
                        }
                    }
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "No response from Master.");
                }
            }
            catch (Exception ex)
            {
                // One failure abandons the rest of this run. The next tick starts over from the
                // table list, and rows already inserted are skipped then.
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Error in ProcessMasterDBSync : " + ex.Message);
            }
        }

        /// <summary>
        /// This method finds tables which have data present in database. 
        /// </summary>
        /// <param name="clientID"> Client ID </param>
        /// <returns></returns>
        public string GetListToSync(int clientID)
        {
            // Master side: reads the local SQLite database and returns the framed reply that the
            // slave's first SYNCSLAVE request reads.
            string strSyncResponse = string.Empty;
            Dictionary<string, string> dicListToSync = new Dictionary<string, string>();
            ClSQLiteHelper objHelper = new ClSQLiteHelper();
            try
            {
                // sqlite_master lists the schema's objects. sqlite_sequence is SQLite's internal
                // AUTOINCREMENT bookkeeping table, so it is left out.
                string strQuery = "SELECT name FROM sqlite_master WHERE type = 'table' AND name <> 'sqlite_sequence'";
                DataTable dtTables = objHelper.GetDataTable(strQuery);
                foreach (DataRow dr in dtTables.Rows)
                {
                    // Table names here come from sqlite_master, not from the request.
                    string strItemQuery = "SELECT COUNT(*) FROM " + dr[0].ToString();
                    int intTableCount = objHelper.ExecuteScalar(strItemQuery);
                    // Empty tables are left out, so the slave never asks for them. Tables with 3
                    // and 0 rows yield only the first entry, with "3" as a string value.
                    if (intTableCount > 0)
                    {
                        dicListToSync.Add(dr[0].ToString(), intTableCount.ToString());
                    }
                    LogWriter.Info(GlobalVar.gThreadNo(clientID) + "TableName : " + dr[0].ToString() + ", TotalRows : " + intTableCount.ToString());
                }
                // Indented formatting only adds whitespace, which the slave's JsonConvert call
                // ignores.
                strSyncResponse = JsonConvert.SerializeObject(dicListToSync, Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "Error in GetListToSync : " + ex.Message);
            }
            // The frame is built even after an error. Data then carries strSyncResponse as it
            // stood, which is empty if the failure came before serialization.
            strSyncResponse = "<<STX>><<SYNCSLAVE>>&Data=" + UtilsMethods.StringToHex(strSyncResponse) + "&AdditionalInfo={}<<ETX>>";
            LogWriter.Info(GlobalVar.gThreadNo(clientID) + "SyncSlave response send to Slave : " + strSyncResponse);
            return strSyncResponse;
        }

        /// <summary>
        /// This method returns table details 
        /// </summary>
        /// <param name="tableName"> TableName </param>
        /// <param name="clientID"> Client ID </param>
        /// <returns></returns>
        public string GetTableDataToSync(string tableName, int clientID)
        {
            // Master side of the per-table request: returns every row of one table, framed for the
            // slave.
            string strSyncResponse = string.Empty;
            ClSQLiteHelper objHelper = new ClSQLiteHelper();
            try
            {
                // Wraps the name in double quotes and doubles any quote inside it, following
                // SQLite identifier quoting. For example, my"t becomes "my""t", and a null name
                // becomes "".
                string strQuery = "SELECT * FROM \"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
                DataTable dDtTables = objHelper.GetDataTable(strQuery);
                // Newtonsoft writes a DataTable as an array of row objects whose properties follow
                // column order. The index-based insert methods on the slave depend on that order.
                strSyncResponse = JsonConvert.SerializeObject(dDtTables, Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "Error in GetListToSync : " + ex.Message);
            }
            // The table name is echoed as received, without quoting. After an error, Data holds
            // whatever strSyncResponse held, possibly nothing.
            strSyncResponse = "<<STX>><<SYNCSLAVE>>&TableName=" + tableName + "&Data=" + UtilsMethods.StringToHex(strSyncResponse) + "&AdditionalInfo={}<<ETX>>";
            LogWriter.Info(GlobalVar.gThreadNo(clientID) + "Table synchronization response send to Slave for table " + tableName + ", length : " + strSyncResponse.Length);
            return strSyncResponse;
        }

        /// <summary>
        /// This method inserts records to synchronize
        /// </summary>
        /// <param name="tableName"> TableName </param>
        /// <param name="data"> Table data </param>
        /// <param name="clientID"> Client ID </param>
        private void InsertMasterRecords(string tableName, string data, int clientID)
        {
            try
            {
                var dataTable = new DataTable();
                // Newtonsoft rebuilds the columns from the JSON rows' property order, which
                // matches the master's SELECT * order. The insert methods read those columns by
                // position.
                dataTable = JsonConvert.DeserializeObject<DataTable>(data);
                // Only these two tables are copied into the slave; others are logged and dropped.
                // Copying another table means adding a case and a method that maps its column
                // positions.
                switch (tableName)
                {
                    case "tblTIDSetup":
                        InsertIntoTIDSetup(dataTable, clientID);
                        break;
                    case "tblStaticBELTETRAConfiguration":
                        InsertIntoStaticBELTETRAConfiguration(dataTable, clientID);
                        break;
                    default:
                        LogWriter.Info(GlobalVar.gThreadNo(clientID) + tableName + " not implemented.");
                        break;
                }

            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "Error in InsertMasterRecords : " + ex.Message);
            }
        }

        /// <summary>
        /// To Insert Records in local TID Setup
        /// </summary>
        /// <param name="data"> data to insert </param>
        /// <param name="clientID"> Client ID </param>
        private void InsertIntoTIDSetup(DataTable data, int clientID)
        {
            // 1-based row position used only in log messages. It counts skipped rows as well as
            // inserted ones.
            int intRecordCount = 1;
            ClSQLiteHelper objHelper = new ClSQLiteHelper();
            // Rows whose TID already exists locally are skipped. Re-running a sync therefore adds
            // no duplicates and never updates rows that are already present.
            SnFDbHandler objSNFDBHandler = new SnFDbHandler();
            try
            {

                LogWriter.Info(GlobalVar.gThreadNo(clientID) + "Total records to be inserted : " + data.Rows.Count);
                foreach (DataRow dr in data.Rows)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "TerminalID : " + Convert.ToString(dr[2]));
                    // Column position 2 holds the TID, which is the key for the existence check.
                    if (objSNFDBHandler.IsTIDExists(Convert.ToString(dr[2]), clientID))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(clientID) + "[tblTIDSetupInsert] Record already present  : " + intRecordCount);
                    }
                    else
                    {
                        Dictionary<string, string> dictInsert = new Dictionary<string, string>();
                        // Column 1 is parsed and rewritten as yyyy-MM-dd HH:mm:ss with zero
                        // padding, so month 3 and hour 7 become "03" and "07". A null or
                        // unparsable value throws and ends the loop.
                        DateTime blockdate = Convert.ToDateTime(dr[1]);
                        string StrblockDate = blockdate.Year.ToString().PadLeft(4, '0') + "-" + blockdate.Month.ToString().PadLeft(2, '0') + "-" + blockdate.Day.ToString().PadLeft(2, '0') + " " + blockdate.Hour.ToString().PadLeft(2, '0') + ":" + blockdate.Minute.ToString().PadLeft(2, '0') + ":" + blockdate.Second.ToString().PadLeft(2, '0');
                        dictInsert.Add("Date", StrblockDate);
                        // Positions 2 through 29 map in order onto the named columns. Positions 0
                        // and 13 are never copied.
                        dictInsert.Add("TID", Convert.ToString(dr[2]));
                        dictInsert.Add("TIDType", Convert.ToString(dr[3]));
                        dictInsert.Add("IsPaymentTID", Convert.ToString(dr[4]));
                        dictInsert.Add("OfflineAllowed", Convert.ToString(dr[5]));
                        dictInsert.Add("SerialID", Convert.ToString(dr[6]));
                        dictInsert.Add("MID", Convert.ToString(dr[7]));
                        dictInsert.Add("SID", Convert.ToString(dr[8]));
                        dictInsert.Add("SeedKey", Convert.ToString(dr[9]));
                        dictInsert.Add("RSA_Key", Convert.ToString(dr[10]));
                        dictInsert.Add("TransCountLimit", Convert.ToString(dr[11]));
                        dictInsert.Add("TransAmountLimit", Convert.ToString(dr[12]));
                        // Position 13 is skipped between TransAmountLimit (12) and RSA_Status
                        // (14).
                        dictInsert.Add("RSA_Status", Convert.ToString(dr[14]));
                        dictInsert.Add("SMAllowed", Convert.ToString(dr[15]));
                        dictInsert.Add("SMDeviceCode", Convert.ToString(dr[16]));
                        dictInsert.Add("CurrentApplicationVersion", Convert.ToString(dr[17]));
                        dictInsert.Add("MacAddress", Convert.ToString(dr[18]));
                        dictInsert.Add("ApplicationName", Convert.ToString(dr[19]));
                        dictInsert.Add("OSVersion", Convert.ToString(dr[20]));
                        dictInsert.Add("ConnectionType", Convert.ToString(dr[21]));
                        dictInsert.Add("DownloadPath", Convert.ToString(dr[22]));
                        dictInsert.Add("FileName", Convert.ToString(dr[23]));
                        dictInsert.Add("Reserved1", Convert.ToString(dr[24]));
                        dictInsert.Add("Reserved2", Convert.ToString(dr[25]));
                        dictInsert.Add("Reserved3", Convert.ToString(dr[26]));
                        dictInsert.Add("MachineID", Convert.ToString(dr[27]));
                        dictInsert.Add("MachineName", Convert.ToString(dr[28]));
                        dictInsert.Add("DeRegistrationStatus", Convert.ToString(dr[29]));

                        // Insert takes column names as keys and reports success as a bool; a false
                        // result is only logged.
                        bool blnSuccess = objHelper.Insert("tblTIDSetup", dictInsert);
                        if (blnSuccess)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(clientID) + "[tblTIDSetupInsert] Record inserted  : " + intRecordCount);
                            // A TIDType of "0" also writes registration values into the AESDK
                            // configuration: ISREGISTERED Y, plus the merchant (7), store (8) and
                            // terminal (2) IDs. Each such newly inserted row overwrites these, so
                            // the last one wins.
                            if (Convert.ToString(dr[3]) == "0")
                            {
                                Hashtable ht = new Hashtable();
                                ht.Add("ISREGISTERED", "Y");
                                ht.Add("MERCHANTID", Convert.ToString(dr[7]));
                                ht.Add("STOREID", Convert.ToString(dr[8]));
                                ht.Add("TERMINALID", Convert.ToString(dr[2]));
                                AESDK_CONFIG.UpdateConfigValues(ht);
                            }
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(clientID) + "[tblTIDSetupInsert] Record not inserted : " + intRecordCount);
                        }
                    }
                    // Increments for every row, including skipped and failed ones, so log
                    // positions match the row order in the master's data.
                    intRecordCount++;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining rows. Rows already inserted stay, and the next
                // sync run picks up the rest because existing TIDs are skipped.
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "Error in InsertIntoTIDSetup : " + ex.Message);
            }
        }

        /// <summary>
        /// To Insert Records in local Static BELTETRA Configuration
        /// </summary>
        /// <param name="data"></param>
        /// <param name="clientID"></param>
        private void InsertIntoStaticBELTETRAConfiguration(DataTable data, int clientID)
        {
            // Works like InsertIntoTIDSetup but keyed on CCTID. The count is a 1-based row
            // position used only in logs.
            int intRecordCount = 1;
            ClSQLiteHelper objHelper = new ClSQLiteHelper();
            DbHandler objHandler = new DbHandler();
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(clientID) + "Total records to be inserted : " + data.Rows.Count);
                foreach (DataRow dr in data.Rows)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(clientID) + "CCTID : " + Convert.ToString(dr[0]));
                    // Column 0 is the CCTID. Any existing row with that CCTID causes a skip, so
                    // existing configuration is never updated from the master.
                    if (objHandler.GetTotalCountInStaticBELTETRAConfiguration(Convert.ToString(dr[0])) > 0)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(clientID) + "[tblStaticBELTETRAConfiguration] Record already present  : " + intRecordCount);
                    }
                    else
                    {
                        Dictionary<string, string> dictInsert = new Dictionary<string, string>();
                        // Positions 0 through 10 map in order. A table with fewer than 11 columns
                        // throws on the first new row and ends the loop.
                        dictInsert.Add("CCTID", Convert.ToString(dr[0]));
                        dictInsert.Add("CCTIP", Convert.ToString(dr[1]));
                        dictInsert.Add("DNS1Address", Convert.ToString(dr[2]));
                        dictInsert.Add("DNS2Address", Convert.ToString(dr[3]));
                        dictInsert.Add("GatewayAddress", Convert.ToString(dr[4]));
                        dictInsert.Add("SubnetMaskAddress", Convert.ToString(dr[5]));
                        dictInsert.Add("Status", Convert.ToString(dr[6]));
                        dictInsert.Add("POSID", Convert.ToString(dr[7]));
                        dictInsert.Add("ADSDKSpecVer", Convert.ToString(dr[8]));
                        dictInsert.Add("ClerkID", Convert.ToString(dr[9]));
                        dictInsert.Add("AutoInstallStatus", Convert.ToString(dr[10]));

                        bool blnSuccess = objHelper.Insert("tblStaticBELTETRAConfiguration", dictInsert);
                        if (blnSuccess)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(clientID) + "[tblStaticBELTETRAConfiguration] Record inserted  : " + intRecordCount);
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(clientID) + "[tblStaticBELTETRAConfiguration] Record not inserted : " + intRecordCount);
                        }
                    }
                    intRecordCount++;
                }
            }
            catch (Exception ex)
            {
                // Rows inserted before the failure remain; later rows wait for the next sync run.
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "Error in InsertIntoStaticBELTETRAConfiguration : " + ex.Message);
            }
        }

        /// <summary>
        ///  Opens connection, Sends to targeted address and port and receives message
        /// </summary>
        /// <param name="socketRequest">request to send </param>
        /// <param name="iPAddress">destination IP</param>
        /// <param name="port">destination port</param>
        /// <returns></returns>
        private string StartClientSocket(string socketRequest, string iPAddress, int port)
        {
            // Never returns null. Every exit returns this string: empty when connecting or sending
            // failed, or the text gathered so far when reading stops with an error.
            string strResponse = string.Empty;
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "In StartClientSocket.");
                // ConnectMelvoRix stores the new socket in m_socClient. This method then sends,
                // receives and finally closes it.
                bool blnSocketConnected = ConnectMelvoRix(iPAddress, port, 1);
                if (!blnSocketConnected)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Unable to Connect Master MelvoRix.");
                    return strResponse;
                }
                try
                {
                    // The frame goes out as UTF-8 bytes with no length prefix.
                    Byte[] bytesSent = Encoding.UTF8.GetBytes(socketRequest);
                    m_socClient.Send(bytesSent);
                    // Set before the receive loop, so each Receive waits at most TIME_OUT seconds;
                    // 30 gives 30000 ms. A timeout surfaces as the SocketException caught below.
                    m_socClient.ReceiveTimeout = AESDK_CONFIG.TIME_OUT * 1000;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Request sent to Master MelvoRix socket.");
                }
                catch (SocketException sktex)
                {
                    LogWriter.Error(GlobalVar.gThreadNo(1) + "Unable to send request to MelvoRix:" + sktex.Message.ToString());
                    return strResponse;
                }
                catch (Exception ex)
                {
                    LogWriter.Error(GlobalVar.gThreadNo(1) + "Unable to send request to MelvoRix:" + ex.Message.ToString());
                    return strResponse;
                }
                /*Receive response from Socket till timeout*/
                try
                {
                    // 50000 bytes is the size of one read, not a message limit; the reply is built
                    // up across reads.
                    Byte[] bytesReceived = new Byte[50000];
                    // The Decoder keeps a partial multibyte sequence between calls, so a UTF-8
                    // character split across two reads decodes correctly. The char buffer is sized
                    // with GetMaxCharCount so any chunk fits.
                    Decoder utf8Decoder = Encoding.UTF8.GetDecoder();
                    char[] chars = new char[Encoding.UTF8.GetMaxCharCount(bytesReceived.Length)];
                    StringBuilder sbReceived = new StringBuilder();
                    int iRxedBytesCount = 0;
                    int iRead;
                    // The loop stops when the peer closes (Receive returns 0) or the accumulated
                    // text contains <<ETX>>. Rebuilding strResponse on every pass means a timeout
                    // mid-message still leaves the partial text to return.
                    do
                    {
                        iRead = m_socClient.Receive(bytesReceived);
                        iRxedBytesCount += iRead;
                        sbReceived.Append(chars, 0, utf8Decoder.GetChars(bytesReceived, 0, iRead, chars, 0));
                        strResponse = sbReceived.ToString();
                    } while (iRead > 0 && !strResponse.Contains("<<ETX>>"));

                    string strReceivedmessage = strResponse;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive Response from MelvoRix, bytes : " + iRxedBytesCount);

                    strResponse = strReceivedmessage;
                    return strResponse;
                }

                //Log comes here when timeout is crossed
                catch (SocketException sktex)
                {
                    // Both branches log and return the partial reply gathered before the error.
                    if (sktex.Message.Contains("A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond"))
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(gintCurrentThread) + "Socket error received : " + sktex.Message.ToString());
                        return strResponse;
                    }
                    else
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(gintCurrentThread) + "Socket error received : " + sktex.Message.ToString());
                        return strResponse;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.Error("Error received : " + ex.Message.ToString());
                    return strResponse;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in StartClientSocket : " + ex.Message);
                return strResponse;
            }
            finally
            {
                // Runs for every return above, including a failed connect, because ConnectMelvoRix
                // assigns the socket before trying to connect.
                if (m_socClient != null)
                {
                    m_socClient.Close();
                }
            }
        }

        /// <summary>
        /// To connect MelvoRix.
        /// </summary>
        /// <param name="iPAddress"></param>
        /// <param name="port"></param>
        /// <param name="intclientNumber"></param>
        /// <returns></returns>
        private bool ConnectMelvoRix(string iPAddress, int port, int intclientNumber)
        {
            try
            {
                // Creates a new IPv4 TCP socket on every call and overwrites the previous one in
                // m_socClient.
                m_socClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                string strIPaddress = iPAddress;
                // IPAddress.Parse accepts only a literal address. A host name throws
                // FormatException, which is reported as false.
                IPAddress hostadd = IPAddress.Parse(strIPaddress);
                IPEndPoint EPhost = new IPEndPoint(hostadd, port);
                //connecting host through port
                m_socClient.Connect(EPhost);
                return true;
            }
            //Will Log when not able to connect socket
            catch (SocketException sktex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(intclientNumber) + "SocketException:" + sktex.Message.ToString());
                return false;
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(intclientNumber) + "Exception : " + ex.Message.ToString());
                return false;
            }
        }

        private bool UploadLog(string Server_IP, string User_Name, string Pass_Word, string Upload_Path)
        {
            // Stays false unless the upload is confirmed by a remote directory listing, or one of
            // the early skips below returns true.
            bool bool_return = false;
            try
            {
                // Disabled uploads and unregistered installs return true, so
                // ProcessUploadSlaveLogs treats them as done and does not retry.
                if (!AESDK_CONFIG.UPLOAD_LOG)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "# UPLOAD AESDK LOGS - PROCESS SKIPPED");
                    return true;
                }

                if (!AESDK_CONFIG.IS_REGISTERED)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "AESDK not registered - LOG UPLOAD PROCESS SKIPPED");
                    return true;
                }

                LogWriter.Info(GlobalVar.gThreadNo(1) + "# UPLOAD AESDDK LOGS - PROCESS STARTED");

                LogWriter.Info(GlobalVar.gThreadNo(1) + "# Machine Name - " + ServiceManager.SecurityManager.HardwareInfo.GetMachineName());

                // Housekeeping runs before credentials are checked, so it happens even when
                // nothing is uploaded. Purging comes first, then the old-file marking, so files
                // marked now are not purged in the same call.
                DeleteOldLogFiles();

                RenameOldLogFiles();

                // SFTP over the standard SSH port 22.
                int intPort = 22;
                
                string f_path = AppDomain.CurrentDomain.BaseDirectory;
                string strDeletefile = string.Empty;
                string machine = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
                // If any credential is missing, the method returns false, which makes the caller
                // retry an hour later.
                if (!string.IsNullOrEmpty(Server_IP) && !string.IsNullOrEmpty(User_Name) && !string.IsNullOrEmpty(Pass_Word))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Opening session 1");
                    string filename = DateTime.Now.AddDays(-1).ToString("yyyyMMdd") + ".log";
                    f_path = f_path + "log\\TELBEDOR_ESDK_" + filename;
                    string[] uploadfiles = new string[6];
                    List<string> lstUniqepath = new List<string>();
                    // Log directories are read from the four application config files; the file
                    // list then leaves out today's files and already-marked files.
                    lstUniqepath = Getuniquepath();
                    List<string> lstUplaodedLogFiles = GetFileNamesToUpoad(lstUniqepath);
                    uploadfiles = new string[lstUplaodedLogFiles.Count];
                    if (lstUplaodedLogFiles.Count > 0)
                    {
                        int i = 0;
                        foreach (string itemFile in lstUplaodedLogFiles)
                        {
                            uploadfiles[i] = itemFile;
                            i++;
                        }
                    }
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Files to upload today : " + uploadfiles.Length);
                    // Nothing eligible counts as success and returns before any SFTP connection is
                    // made.
                    if (lstUplaodedLogFiles.Count == 0)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "No files to upload.");
                        return true;
                    }

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Filenames added in list");
                    SftpClient client;
                    // Password authentication with the credentials the master sent.
                    client = new SftpClient(Server_IP, intPort, User_Name, Pass_Word);
                    client.Connect();
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "WINSCP session opened successfully");
         
                    //Creating folder

                    string uploadingpath = Upload_Path + AESDK_CONFIG.CORPORATE_ID + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + AESDK_CONFIG.STORE_ID + "/" + AESDK_CONFIG.TERMINAL_ID + "_" + machine + "/";
                    // The remote path is Upload_Path +
                    // CORPORATE_ID/year/month/day/STORE_ID/TERMINAL_ID_machine/, with month and
                    // day not padded (month 3 gives "3"). Upload_Path is joined with no separator,
                    // so a value without a trailing slash merges into CORPORATE_ID.
                    CreateDirectoryRecursively(client, uploadingpath);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Directory Created successfully : " + uploadingpath);
                    // The archive is built locally in the application base directory as
                    // <TERMINAL_ID>.zip.
                    string zipPath = AppDomain.CurrentDomain.BaseDirectory + AESDK_CONFIG.TERMINAL_ID + ".zip";
                    using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                    {
                        foreach (string item in uploadfiles)
                        {
                            FileInfo fi = new FileInfo(item);
                            // Files that disappeared after listing are skipped, so the archive
                            // holds only files that still exist.
                            if (fi.Exists)
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Log file added into zip : " + item);
                                // Each entry is placed under a directory named TERMINAL_ID inside
                                // the archive, whatever its source directory.
                                zip.AddFile(item, AESDK_CONFIG.TERMINAL_ID);
                            }
                            else
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(1) + item + " log file not exists");
                            }
                        }

                        zip.Save(zipPath);
                    }

                    // Points at the archive just saved. It is used for the upload, the success
                    // check and the cleanup below.
                    string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\" + AESDK_CONFIG.TERMINAL_ID + ".zip";

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Log Added in Zip file : " + fileName);
                    if (System.IO.File.Exists(fileName))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Log file to upload : " + AESDK_CONFIG.TERMINAL_ID + ".zip");
                        using (var fileStream = new FileStream(fileName, FileMode.Open))
                        {
                            // The buffer size is set to the whole archive length. Convert.ToUInt32
                            // throws OverflowException for archives beyond the uint range, and
                            // that lands in the outer catch.
                            client.BufferSize = Convert.ToUInt32(fileStream.Length);
                            client.UploadFile(fileStream, uploadingpath + Path.GetFileName(fileName));
                        }
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Log file to upload : " + fileName);

                        // Success is confirmed by listing the remote directory and finding the
                        // archive's name, not by UploadFile returning.
                        var directories = client.ListDirectory(uploadingpath);
                        foreach (SftpFile directory in directories)
                        {
                            if (directory.Name == Path.GetFileName(fileName))
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Upload of " + directory.Name + " succeeded");

                               // Source files are renamed with UPLOADED_ only after that
                               // confirmation. This leaves them out of the next upload and makes
                               // them candidates for DeleteOldLogFiles.
                               RenameLogFilesAfterUploadComplete(lstUplaodedLogFiles);
                                bool_return = true;
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Log Upload Success Status : " + bool_return.ToString());
                                break;
                            }
                        }
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + " log file not exists.");
                    }
                    // The local archive is deleted whether or not the upload was confirmed. A
                    // failed delete is logged without changing the result.
                    try
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "temp zip file to delete : " + fileName);
                        System.IO.File.Delete(fileName);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "Error deleting temp zip file=> " + ex.Message);
                    }



                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Not received upload credentials");
                }

            }
            catch (Exception ex)
            {
                // Any failure, including an SFTP connect or authentication error, returns false,
                // so the caller defers by an hour.
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in UploadLog :" + ex.Message.ToString());
                LogWriter.Error(GlobalVar.gThreadNo(1) + "stack:" + ex.StackTrace);
            }
            return bool_return;
        }

        /// <summary>
        /// Collects the log directories named in four application config files in the base
        /// directory. Only rooted paths are kept, once each; two configs pointing at C:\App\Log
        /// give one entry. Null slots and relative paths from GetLocalLogPath fail IsPathRooted and
        /// are dropped.
        /// </summary>
        public static List<string> Getuniquepath()
        {
            string[] arrLogPathConfig = new string[4];
            arrLogPathConfig[0] = "TelbedorEnterpriseSDK.exe.config";
            arrLogPathConfig[1] = "BuildManager.exe.config";
            arrLogPathConfig[2] = "TelbedorEnterpriseSDKBackOffice.exe.config";
            arrLogPathConfig[3] = "RegistrationManager.exe.config";
            
            List<string> listUniqLogPath = new List<string>();
            try
            {
                string[] uniquePath = new string[6];
                foreach (string itemFileName in arrLogPathConfig)
                {
                    uniquePath = GetLocalLogPath(itemFileName);
                    if (uniquePath.Length > 0)
                    {
                        foreach (string file in uniquePath)
                        {
                            if (Path.IsPathRooted(file))
                            {
                                // Duplicates are matched by exact string, so one directory written
                                // with a different case or a trailing separator is kept twice.
                                if (!listUniqLogPath.Contains(file))
                                {
                                    listUniqLogPath.Add(file);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in Getuniquepath : " + ex.Message.ToString());
            }
            return listUniqLogPath;
        }

        /// <summary>
        /// Lists every file in the given directories and keeps the ones eligible for upload. A
        /// missing or unreadable directory throws before filtering starts, so the catch leaves the
        /// result list empty.
        /// </summary>
        public static List<string> GetFileNamesToUpoad(List<string> lstUniqepath)
        {
            List<string> lstFileNames = new List<string>();
            List<string> lstFileNames2 = new List<string>();
            try
            {
                // Add all files available in unique logs folder path in list
                foreach (string item in lstUniqepath)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Unique Directory path : " + item);
                    lstFileNames2.AddRange(Directory.GetFiles(item));
                }

                DateTime dtNow = DateTime.Now;
                // Names dated today are held back. With yyyyMMdd dates, a file ending in today's
                // date plus .log is skipped, while yesterday's .log is taken.
                string strCurrentDate_log = dtNow.ToString("yyyyMMdd") + ".log";
                string strCurrentDate_tgz = dtNow.ToString("yyyyMMdd") + ".tgz";

                foreach (var FileName in lstFileNames2)
                {
                    // These are substring tests on the full path, so a match anywhere in the path
                    // counts, directory names included.
                    if (!FileName.Contains(strCurrentDate_log)
                        && !FileName.Contains(strCurrentDate_tgz)
                        && !FileName.Contains("UPLOADED_"))
                    {
                        // The extension tests are also substring tests, so ".log" anywhere in the
                        // path qualifies.
                        if (FileName.Contains(".log") || FileName.Contains(".tgz") || FileName.Contains(".txt"))
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Added in LIST : " + FileName);
                            lstFileNames.Add(FileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in GetFileNamesToUpoad : " + ex.Message);
            }
            LogWriter.Info(GlobalVar.gThreadNo(1) + "Total files added in LIST : " + lstFileNames.Count);
            return lstFileNames;
        }

        /// <summary>
        /// Works only on the Log folder under the application base directory, unlike the
        /// config-driven directories used elsewhere.
        /// </summary>
        private void RenameOldLogFiles()
        {
            
            LogWriter.Info(GlobalVar.gThreadNo(1) + "In RenameOldLogFiles");
            try
            {
                string f_path = AppDomain.CurrentDomain.BaseDirectory + "\\Log";
                string[] f_array = Directory.GetFiles(f_path);
                bool blnRenameProcess = true;
                // If any file there already carries UPLOADED_, the whole pass is skipped. The
                // marking below therefore runs only while that folder holds no marked file.
                foreach (string item in f_array)
                {
                    if(item.Contains("UPLOADED_"))
                    {
                        blnRenameProcess = false;
                        break;
                    }
                }
                if (blnRenameProcess)
                {
                    int intTotalRenamedCount = 0;
                    foreach (string file in f_array)                    
                    {
                        FileInfo fi = new FileInfo(file);

                        DateTime lastModified = fi.LastWriteTime;
                        TimeSpan span = DateTime.Now.Subtract(lastModified);
                        double days = span.TotalDays;
                        // Files last written more than 3 days ago are marked, so a file 3.5 days
                        // old is renamed and one exactly 3.0 days old is not. Marked files are
                        // left out of the upload and can later be purged.
                        if (days > 3)
                        {
                            string newFileName = file;
                            // Inserts the prefix after the last backslash, so C:\App\Log\a.log
                            // becomes C:\App\Log\UPLOADED_a.log. File.Move throws if that name
                            // already exists, and the catch below ends the pass.
                            newFileName = newFileName.Insert(newFileName.LastIndexOf(@"\") + 1, @"UPLOADED_");
                            File.Move(file, newFileName);
                            intTotalRenamedCount++;
                        }
                    }
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Total files renamed : " + intTotalRenamedCount.ToString());
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "NEW CODE EXECUTION DONE EARLIER");
                }
                
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in RenameOldLogFiles : " + ex.Message);
            }
        }

        private void DeleteOldLogFiles()
        {
            // The retention period defaults to 30 days when no PURGELOGFILES setting is found.
            int logPurgeDays = 30;
            
            LogWriter.Info(GlobalVar.gThreadNo(1) + "In DeleteOldLogFiles");
            try
            {
                List<string> lstUPath = new List<string>();
                lstUPath = Getuniquepath();
                List<string> lstDeleteLogfiles = GetFileNamesToDelete(lstUPath);
                string fileNamePath = AppDomain.CurrentDomain.BaseDirectory;
               
                // Reads PURGELOGFILES from the configuration of TelbedorEnterpriseSDK.exe in the
                // base directory, not from this process's own settings. A non-numeric value throws
                // before any file is deleted.
                Configuration myconfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(fileNamePath + "\\" + "TelbedorEnterpriseSDK.exe");
				if (myconfig.AppSettings.Settings["PURGELOGFILES"]!= null)logPurgeDays = Convert.ToInt32(myconfig.AppSettings.Settings["PURGELOGFILES"].Value);

                int intTotalDeletedCount = 0;

                foreach (string file in lstDeleteLogfiles)
                {
                    // Only marked files are deleted; an unmarked file is never removed, however
                    // old.
                    if (file.Contains("UPLOADED_"))
                    {
                        FileInfo fi = new FileInfo(file);
                        DateTime lastModified = fi.LastWriteTime;
                        // TimeSpan.Days is whole days, truncated. A file 29 days and 23 hours old
                        // counts as 29 and is kept under the 30-day default.
                        if ((DateTime.Now.Subtract(lastModified).Days) >= logPurgeDays)
                        {
                            File.Delete(file);
                            intTotalDeletedCount++;
                        }
                    }
                }
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Total files deleted : " + intTotalDeletedCount.ToString());
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in DeleteOldLogFiles : " + ex.Message);
            }
        }

        /// <summary>
        /// Makes sure every segment of an SFTP path exists, creating missing ones from the top
        /// down. "up/C1/S9/" checks /up, then /up/C1, then /up/C1/S9; the trailing slash adds no
        /// extra step. Paths are always built from the root, since current starts with '/'.
        /// </summary>
        private static void CreateDirectoryRecursively(SftpClient client, string path)
        {
            try
            {
                string current = "";
                // An empty path makes path[0] throw; the outer catch logs it and nothing is
                // created.
                if (path[0] == '/')
                {
                    path = path.Substring(1);
                }
                while (!string.IsNullOrEmpty(path))
                {
                    int p = path.IndexOf('/');
                    current += '/';
                    if (p >= 0)
                    {
                        current += path.Substring(0, p);
                        path = path.Substring(p + 1);
                    }
                    else
                    {
                        current += path;
                        path = "";
                    }

                    try
                    {
                        // GetAttributes throws SftpPathNotFoundException for a missing path, which
                        // triggers creation. An existing file with the segment's name throws "not
                        // directory" and stops the walk through the outer catch.
                        SftpFileAttributes attrs = client.GetAttributes(current);
                        if (!attrs.IsDirectory)
                        {
                            throw new Exception("not directory");
                        }
                    }
                    catch (SftpPathNotFoundException)
                    {
                        client.CreateDirectory(current);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller goes on to upload into
                // whatever part of the path exists.
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in CreateDirectoryRecursively : " + ex.Message);
            }
        }

        /// <summary>
        /// Marks each uploaded file by inserting UPLOADED_ after its last backslash. Each file has
        /// its own try, so a locked file does not stop the rest. A file left unrenamed is still
        /// accepted by GetFileNamesToUpoad and goes out again next time.
        /// </summary>
        private void RenameLogFilesAfterUploadComplete(List<string> lstUplaodedLogFiles)
        {
            LogWriter.Info(GlobalVar.gThreadNo(1) + "In RenameLogFilesAfterUploadComplete");
            try
            {
                int intTotalCountRenamed = 0;
                foreach (string item in lstUplaodedLogFiles)
                {
                    try
                    {
                        string NewFileName = item;
                        NewFileName = NewFileName.Insert(NewFileName.LastIndexOf(@"\") + 1, @"UPLOADED_");
                        File.Move(item, NewFileName);
                        intTotalCountRenamed++;
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in RenameLogFilesAfterUploadComplete on rename file " + item +": "+ ex.Message);
                    }
                }
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Total files in list : " + lstUplaodedLogFiles.Count);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Total files renamed : " + intTotalCountRenamed);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in RenameLogFilesAfterUploadComplete : " + ex.Message);
            }
        }

        private static string[] GetLocalLogPath(string strConfigFileName)
        {
            string[] strResult = new string[2];
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "In GetLogPath");
                string pathName = string.Empty;
                XmlDocument doc = new XmlDocument();
                doc.Load(AppDomain.CurrentDomain.BaseDirectory + "\\" + strConfigFileName);
                XmlNodeList xnList = doc.GetElementsByTagName("file");
                strResult = new string[xnList.Count];
                for (int i = 0; i < xnList.Count; i++)
                {
                    // A file element without a value attribute throws here, ending the loop and
                    // leaving the remaining slots null.
                    pathName = xnList[i].Attributes["value"].Value;
                    // Keeps the text before the last backslash, so C:\App\Log\svc.log gives
                    // C:\App\Log. A value with no backslash gives -1, Substring throws, and the
                    // later slots stay null.
                    int ifileNameLength = pathName.LastIndexOf('\\');
                    strResult[i] = pathName.Substring(0, ifileNameLength); //removed logFileName Part
                    // A bare "Log" directory, in any case, is anchored at the application base
                    // directory, so Log\svc.log resolves to the base directory's Log folder. Other
                    // relative directories stay relative and are dropped later by IsPathRooted.
                    if (strResult[i].ToString().ToUpper() == "LOG")
                    {
                        strResult[i] = AppDomain.CurrentDomain.BaseDirectory + "\\" + strResult[i];
                    }
                    LogWriter.Info(GlobalVar.gThreadNo(1) + strConfigFileName + " - " + strResult[i]);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) +"Exception in GetLogPath :" + ex.Message.ToString());
            }
            return strResult;
        }

        /// <summary>
        /// Returns every file in the given directories without filtering; DeleteOldLogFiles applies
        /// the prefix and age tests. A missing directory stops the collection, but files gathered
        /// from earlier directories are still returned.
        /// </summary>
        private List<string> GetFileNamesToDelete(List<string> lstUniqepath)
        {
            List<string> lstFileNames = new List<string>();
            try
            {
                // Add all files available in unique logs folder path in list
                foreach (string item in lstUniqepath)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "GetFileNamesToDelete Unique Directory path : " + item);
                    lstFileNames.AddRange(Directory.GetFiles(item));
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in GetFileNamesToDelete : " + ex.Message);
            }
            LogWriter.Info(GlobalVar.gThreadNo(1) + "Total files added in LIST : " + lstFileNames.Count);
            return lstFileNames;
        }
    }
}
