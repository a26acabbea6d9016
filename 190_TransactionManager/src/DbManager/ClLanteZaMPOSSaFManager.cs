/*
 * Stores offline transaction requests in the SQLite table tblTransSnF and later uploads them to
 * the host in timed batches. A timer from StartTimerForStatusCheck fires CheckForOfflineModeOther,
 * which counts pending rows (Status null or empty) and, unless GlobalVar.gstrSnFProcessRunning
 * shows a batch in progress, runs StartSnFUploading. That method picks pending rows one at a time
 * by request-type priority and hands each to ProcessSnFRecord. ProcessSnFRecord deserializes the
 * stored HostRequest, derives its AES key, and sends it through the reversal, set-config or
 * general sender with primary and secondary URL retries, then marks the row uploaded or deletes
 * it. The global flag GlobalVar.boolNoConnectivity, raised by the senders, ends a batch early.
 * Reversals that fail three rounds are parked in tblFailedReversalSnF, and
 * ProcessFailedReversalTable queues them again.
 */
using System;
using System.Linq;
using System.Data;
using System.Timers;
using System.Threading;
using Newtonsoft.Json;
using TransactionManager.StateManager;
using ServiceManager;
using ServiceManager.ResponseHandler;
using System.Net.Mail;
using ServiceManager.UtilityManager;
using TransactionManager.TransactionHandler;
using TransactionManager.MessageBuilder;
using UtilityManager = ServiceManager.UtilityManager;

namespace TransactionManager.DbManager
{
    /// <summary>
    /// Each instance works through its own ClSQLiteHelper, while batch control lives in static
    /// GlobalVar flags, so separate instances share the running and connectivity state but not the
    /// helper.
    /// </summary>
    public class ClLanteZaMPOSSaFManager : IDisposable
    {
        /// <summary>
        /// Two loggers: Mainlog, named after this type, gets the short summary lines of the timer
        /// check, while log, the "SNFAPP" logger, gets the per-record detail of saving and
        /// uploading.
        /// </summary>
        static readonly log4net.ILog Mainlog = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        static readonly log4net.ILog log = log4net.LogManager.GetLogger("SNFAPP");
        /// <summary>
        /// Every query and delete in this class goes through this one helper; ExecuteNonQuery
        /// results are read as affected-row counts, with zero or less treated as nothing done.
        /// </summary>
        ClSQLiteHelper SQLiteHelper = new ClSQLiteHelper();
        public ClLanteZaMPOSSaFManager()
        { 
            
        }
        /// <summary>
        /// Only finalization is suppressed; the helper field is left as it is, and timers created
        /// by StartTimerForStatusCheck are not stopped here.
        /// </summary>
        public void Dispose()
        {
            // This object will be cleaned up by the Dispose method. 
            // Therefore, you should call GC.SupressFinalize to 
            // take this object off the finalization queue 
            // and prevent finalization code for this object 
            // from executing a second time.
            GC.SuppressFinalize(this);
        }       

        /// <summary>
        /// Starts a repeating System.Timers.Timer whose Elapsed handler, CheckForOfflineModeOther,
        /// runs on a thread-pool thread at each interval. Each call adds one more timer, and ticks
        /// that arrive while a batch is running are turned away by the gstrSnFProcessRunning check
        /// in the handler.
        /// </summary>
        public void StartTimerForStatusCheck()
        {
            try
            {
                // The configured timeout is in seconds and becomes milliseconds here, so a value
                // of 30 gives 30000. A non-numeric value makes Convert.ToInt32 throw, and zero or
                // a negative value is rejected by the Interval setter; both end in the catch below
                // with no timer started.
                int intTimer = Convert.ToInt32(ServiceManager.UtilityManager.AESDK_CONFIG.BATCH_UPLOADING_TIME_OUT) * 1000;
                System.Timers.Timer aTimer = new System.Timers.Timer();
                aTimer.Elapsed += new ElapsedEventHandler(CheckForOfflineModeOther);
                aTimer.Interval = intTimer;
                aTimer.Enabled = true;
                aTimer.Start();
            }
            catch (Exception ex)
            {
                // The failure is only logged; the caller gets no sign that uploads will not be
                // scheduled.
                log.Error(GlobalVar.gThreadNo(1) + "[StartTimerForStatusCheck] Exception : " + ex.Message.ToString());
            }
        }

        /// <summary>
        ///  This method is used for for saving Offline Request in Database
        /// </summary>
        public Boolean SaveOfflineRequest_AES(string strRequest, string strReqDateTime, string strReqType, int m_clientCount,string strKey,string strAESENABLED,string strRequestText,string strSequenceNumber="")
        {
            // Builds one tblTransSnF row from the request and returns InsertSnFData's result. Any
            // exception, whether from parsing, amount conversion or the TID lookup, is logged and
            // leaves the result false, so the caller learns only success or failure.
            Boolean blnResult = false;
            ClTransSnF objTransSnF = new ClTransSnF();
            JSONPARAMS strData = new JSONPARAMS();
            ClSnFDBHandler objSnFDBHandler = new ClSnFDBHandler();
            ClTIDSetup objTID_Setup = new ClTIDSetup();
            ClServiceManager objServiceManger = new ClServiceManager();
            try
            {
                string strJsonString = strRequest;
                DateTime dtNow = DateTime.Now;
                // Local time is formatted by hand as year-month-day hour:minute:second with zero
                // padding, so month 3 and hour 9 become "03" and "09"; the hour is the 24-hour
                // value from DateTime.Hour.
                string CurrentDate = dtNow.Year.ToString().PadLeft(4, '0') + "-" + dtNow.Month.ToString().PadLeft(2, '0') + "-" + dtNow.Day.ToString().PadLeft(2, '0') + " " + dtNow.Hour.ToString().PadLeft(2, '0') + ":" + dtNow.Minute.ToString().PadLeft(2, '0') + ":" + dtNow.Second.ToString().PadLeft(2, '0');
                objTransSnF.DateTime = CurrentDate;
                // Req_DateTime keeps the caller's time string unchanged; it later feeds the ticket
                // number of reversals and the key rebuild in RebuildPayloadData.
                objTransSnF.Req_DateTime = strReqDateTime;

                objTransSnF.RequestType = strReqType;
                // An empty Status marks the row as pending: CheckForOfflineModeOther and
                // StartSnFUploading select only rows whose Status is null or empty.
                objTransSnF.Status = "";
                // The request string is parsed into JSONPARAMS so that the terminal ID, ticket
                // numbers, amount and sequence number can be read from it. Request_Text stores the
                // separate strRequestText argument, not this parsed string.
                strData = objServiceManger.ParseJsonResponse(strJsonString);
                objTransSnF.Request_Text = strRequestText;
                // OF_GALDENOTICKETNO is the default ticket number; the OS, OWR/RV and OST/STR
                // branches below overwrite it.
                objTransSnF.OL_GaldeNoTicketNo = strData.OF_GALDENOTICKETNO;
                // Only these seven types set an amount; other types keep whatever TransAmount the
                // new object starts with. An empty total is stored as 0, while a non-numeric one
                // throws, so the insert is skipped and false is returned.
                if (strReqType == "OT" || strReqType == "OWR" || strReqType == "RV" || strReqType == "OV" || strReqType == "OCT" ||strReqType == "OTTS" || strReqType == "OTTR")
                {
                    if(string.IsNullOrEmpty(strData.TRANSTOTALAMOUNT)) strData.TRANSTOTALAMOUNT = "0";
                    objTransSnF.TransAmount = Convert.ToDouble(strData.TRANSTOTALAMOUNT);
                }
                if (strReqType == "OS")
                {
                    // Signature rows are keyed by the original offline ticket with an "S" prefix,
                    // so ticket "123" is stored as "S123".
                    objTransSnF.OL_GaldeNoTicketNo = "S" + strData.ORIGNALOFFLINETICKETNO;
                }
                if (strReqType == "OWR" || strReqType == "RV")
                {
                    // Reversal rows get "R", then the request time string, then the sequence
                    // number, so a time string T and sequence 42 give "R" + T + "42". Because OWR
                    // and RV also matched the amount branch above, they keep their amount.
                    objTransSnF.OL_GaldeNoTicketNo = "R" + strReqDateTime +  strData.TRANSSEQUENCENUMBER;
                }

                // Set-config rows read OL_GALDENOTICKETNO instead of the OF_ field used for the
                // default.
                if (strReqType == "OST" || strReqType == "STR")
                {
                    objTransSnF.OL_GaldeNoTicketNo = strData.OL_GALDENOTICKETNO;
                }

                objTransSnF.TID = strData.TERMINAL_ID;
                // POS modes 26 and 27 store the seed key passed in. All other modes look the key
                // up by terminal ID, so for them strKey is ignored.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26)
                    objTransSnF.SeedKey = strKey;
                else
                {
                    objTID_Setup = objSnFDBHandler.GetDetailsByTID(strData.TERMINAL_ID);
                    objTransSnF.SeedKey = objTID_Setup.SeedKey;
                }

                // m_clientCount is passed straight through to the insert.
                blnResult = objSnFDBHandler.InsertSnFData(objTransSnF, m_clientCount);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[SaveOfflineRequest_AES] Exception : " + ex.Message.ToString());
            }
            finally
            {
                objTransSnF = null;
                strData = null;
                objSnFDBHandler = null;
                objTID_Setup = null;
                objServiceManger = null;
            }
            return blnResult;
        }        

        /// <summary>
        /// Reversals parked after three failed uploads are queued again at start, so the upload
        /// loop retries them.
        /// </summary>
        public void ProcessFailedReversalTable()
        {
            try
            {
                // Copies every parked row back into tblTransSnF with Status set to '' so the
                // upload loop sees it as pending; the column list leaves out ID, so the copies are
                // not inserted with their parked IDs. The parked rows are deleted only when at
                // least one row was copied, and Math.Max keeps a negative count out of the log, so
                // a failed or empty copy leaves tblFailedReversalSnF as it was.
                int requeued = SQLiteHelper.ExecuteNonQuery("INSERT INTO tblTransSnF (Date, OL_GaldeNoTicketNo, Req_DateTime, Seed_Key, TID, Request_Type, Request_Text, TransAmount, Status) " +
                    "SELECT Date, OL_GaldeNoTicketNo, Req_DateTime, Seed_Key, TID, Request_Type, Request_Text, TransAmount, '' FROM tblFailedReversalSnF");
                if (requeued > 0)
                    SQLiteHelper.ExecuteNonQuery("DELETE FROM tblFailedReversalSnF");
                log.Info(GlobalVar.gThreadNo(1) + "[ProcessFailedReversalTable] Reversals queued again : " + Math.Max(requeued, 0));
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ProcessFailedReversalTable] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// The terminal holds no more offline records of a kind (ALL transactions, SIGNATURE or
        /// REVERSAL): the records of that kind already uploaded are deleted.
        /// </summary>
        public void DeleteSnFRecordsAsPerFHBfromPED(string recordKind)
        {
            // Maps the kind to request types: "SIGNATURE" gives OS, "REVERSAL" gives OWR and RV,
            // and any other value, "ALL" or null included, gives the seven transaction types OT,
            // OV, OCT, OTTS, OTTR, OST and STR. So "ALL" leaves uploaded signatures and reversals
            // in place. The list is built from fixed literals, not from the text of recordKind.
            string types = recordKind == "SIGNATURE" ? "'OS'" : recordKind == "REVERSAL" ? "'OWR','RV'" : "'OT','OV','OCT','OTTS','OTTR','OST','STR'";
            try
            {
                // Only rows already marked UPLOADED are removed; pending rows of the same types
                // stay queued.
                int deleted = SQLiteHelper.ExecuteNonQuery("DELETE FROM tblTransSnF WHERE Status = 'UPLOADED' AND Request_Type IN (" + types + ")");
                log.Info(GlobalVar.gThreadNo(1) + "[DeleteSnFRecordsAsPerFHBfromPED] " + recordKind + " records deleted : " + deleted);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[DeleteSnFRecordsAsPerFHBfromPED] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes uploaded records: all of them, or those of one terminal and ticket.
        /// </summary>
        public void DeleteUploadedSnFRecords(bool allRecords, string terminalId, string ticketNumber, string recordKind)
        {
            try
            {
                // With allRecords set, every uploaded row goes regardless of terminal or ticket.
                // Otherwise a row must match both the terminal ID and the ticket number, passed as
                // parameters. Both queries require Status 'UPLOADED', so pending rows are never
                // deleted here.
                if (allRecords)
                    SQLiteHelper.ExecuteNonQuery("DELETE FROM tblTransSnF WHERE Status = 'UPLOADED'");
                else
                    SQLiteHelper.ExecuteNonQuery("DELETE FROM tblTransSnF WHERE Status = 'UPLOADED' AND TID = @tid AND OL_GaldeNoTicketNo = @ticket",
                        new System.Collections.Generic.Dictionary<string, object> { { "@tid", terminalId }, { "@ticket", ticketNumber } });
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[DeleteUploadedSnFRecords] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// The amount of the stored offline transaction with this ticket number; empty if none.
        /// </summary>
        public string ValidateForOflineTicketNo(string ticketNumber)
        {
            try
            {
                // When several rows share a ticket number, the amount of the first row the query
                // yields is returned, since there is no ORDER BY. An empty string comes back when
                // no row matches, when the table is null, when the stored amount is null
                // (Convert.ToString of DBNull gives ""), or on any error, so callers cannot tell
                // these cases apart.
                DataTable rows = SQLiteHelper.GetDataTable("SELECT TransAmount FROM tblTransSnF WHERE OL_GaldeNoTicketNo = @ticket",
                    new System.Collections.Generic.Dictionary<string, object> { { "@ticket", ticketNumber } });
                return rows != null && rows.Rows.Count > 0 ? Convert.ToString(rows.Rows[0]["TransAmount"]) : string.Empty;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ValidateForOflineTicketNo] Exception : " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs on every timer tick. When signature alerts are allowed, it first reports the
        /// pending OS rows. It then counts all pending rows and either starts a batch, notes that
        /// one is already running, or, with nothing pending, resolves the signature alert. The
        /// upload runs synchronously on this timer thread.
        /// </summary>
        public void CheckForOfflineModeOther(object source, ElapsedEventArgs e)
        {
            ClSMAlertRequest objSMAlertRequest = new ClSMAlertRequest();
            try
            {
               if (ServiceManager.UtilityManager.AESDK_CONFIG.SMALLOW)
                 {                
                     // Pending signature rows only; rows with Status 'UPLOADED' are left out.
                     string strResult = "SELECT * FROM tblTransSnF Where Request_Type = 'OS' and (Status is null or Status = '')";
                     DataTable aDatTable = new DataTable();
                     aDatTable = SQLiteHelper.GetDataTable(strResult);

                     if (aDatTable.Rows.Count > 0)
                     {
                         // The alert gets the row count twice, as the total and as the highest
                         // count, plus the summed length of the stored Request_Text. For example,
                         // three rows of lengths 100, 200 and 50 send 3, 3 and 350.
                         int totalCount = 0;
                         totalCount = Convert.ToInt32(aDatTable.Rows.Count);
                         int highestCount = totalCount;
                         int totalLength = 0;
                         for (Int32 i = 0; i < aDatTable.Rows.Count; i++)
                         {
                             totalLength += aDatTable.Rows[i]["Request_Text"].ToString().Length;
                         }
                         objSMAlertRequest.CreatePendingSignatureUploadAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, totalCount, highestCount,totalLength);
                     }
                 }

                // This count covers pending rows of every type, not just signatures.
                string strQueryToCountPendingSnF = "SELECT COUNT(*) FROM tblTransSnF Where Status is null or Status = ''";
                DataTable adatTable = new DataTable();
                adatTable = SQLiteHelper.GetDataTable(strQueryToCountPendingSnF);
                // A COUNT(*) query without GROUP BY returns exactly one row, even on an empty
                // table, so Rows[0][0] holds the count.
                int intPendingSnFcount = Convert.ToInt32(adatTable.Rows[0][0]);
                if (intPendingSnFcount > 0)
                {
                    Mainlog.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "TOTAL OFFLINE RECORD FOUND : " + intPendingSnFcount + ", Refer SNF Logs");
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "TOTAL OFFLINE RECORD FOUND : " + intPendingSnFcount);
                    // StartSnFUploading sets gstrSnFProcessRunning for the length of a batch, so a
                    // tick that arrives meanwhile only increments gintSnFProcessRunningCount. The
                    // count is reset to 0 each time a batch starts, so it holds the number of
                    // ticks turned away during the current or last batch.
                    if (!ServiceManager.UtilityManager.GlobalVar.gstrSnFProcessRunning)
                    {
                        ServiceManager.UtilityManager.GlobalVar.gintSnFProcessRunningCount = 0;
                        Mainlog.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Offline Request Process Started");
                        StartSnFUploading();
                    }
                    else
                    {
                        ServiceManager.UtilityManager.GlobalVar.gintSnFProcessRunningCount = ServiceManager.UtilityManager.GlobalVar.gintSnFProcessRunningCount + 1;
                        Mainlog.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Offline Uploading already in Progress");
                    }
                }
                else
                {
                    // The alert is resolved only when no row of any type is pending, not merely
                    // when signatures are cleared.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SMALLOW)
                    {
                        objSMAlertRequest.ResolvePendingSignatureUploadAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                    }
                }
            }
            catch (Exception ex)
            {
                Mainlog.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "[CheckForOfflineModeOther] Exception : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rewrites a stored reversal before it is parked. The inner JSON is decrypted, field
        /// "4.23" is set to "F" and field "4.39" to "501", and the result is encrypted again with
        /// the same key and flag and put back between the original text around STX and ETX. An
        /// exception anywhere returns an empty string, and the caller then parks the row with its
        /// original Request_Text.
        /// </summary>
        private String BuildFailedReversalRequest(string strRequest, string strAESKey, string EncFlag)
        {
            string strRequestForHost = string.Empty;
            ClServiceManager objServiceManger = new ClServiceManager();
            try
            {
               
                string strJsonString = string.Empty;
                // Flag "00" means the text between STX and ETX is hex. Flags "05" and "06" decrypt
                // with the "Base64Enode" option, and any other flag decrypts without it. The same
                // split is applied again when re-encrypting below.
                if (EncFlag != "00")
                {                    
                    string strMiddle = ServiceManager.UtilityManager.GlobalVar.Between(strRequest, "STX", "ETX");
                    if (EncFlag == "05" || EncFlag == "06")
                        strJsonString = UtilsMethods.AESDecryptedText(strMiddle, strAESKey, "Base64Enode");
                    else
                        strJsonString = UtilsMethods.AESDecryptedText(strMiddle, strAESKey, null);
                }
                else
                {
                    string strMiddle = ServiceManager.UtilityManager.GlobalVar.Between(strRequest, "STX", "ETX");
                    strJsonString = UtilsMethods.HexToString(strMiddle);
                }
                
                JSONPARAMS strData = new JSONPARAMS();
                // Txn[0] is the first non-empty piece when split on "STX", and tray[1] the second
                // non-empty piece when split on "ETX". For {"payload":"STXabcETX","x":1} they are
                // {"payload":" and ","x":1}. A request with nothing after "ETX" has no tray[1];
                // the index then throws and the method returns empty.
                string[] Txn = strRequest.Split(new[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                string[] tray = strRequest.Split(new[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);
                // The decrypted JSON is wrapped again as STX + hex + ETX before parsing; the parse
                // supplies the REVERSALIDENTIFIER and REVERSALREASON values that the replacements
                // below look for.
                strData = objServiceManger.ParseJsonResponse("STX" + UtilsMethods.StringToHex(strJsonString) + "ETX");
                
                string strOldJsonString = string.Empty;
                // Both the compact "key":"value" spacing and the "key" : "value" spacing are
                // matched. If the stored text uses any other spacing, or the parsed value differs
                // from the text, the field is left unchanged. With a parsed identifier of X,
                // "4.23":"X" becomes "4.23":"F".
                strOldJsonString = strJsonString.Replace("\"4.23\":\"" + strData.REVERSALIDENTIFIER + "\"","\"4.23\":\"F\"").Replace("\"4.23\" : \"" + strData.REVERSALIDENTIFIER + "\"", "\"4.23\" : \"F\"");
                strOldJsonString = strOldJsonString.Replace("\"4.39\":\"" + strData.REVERSALREASON + "\"", "\"4.39\":\"501\"").Replace("\"4.39\" : \"" + strData.REVERSALREASON + "\"", "\"4.39\" : \"501\"");
                
                string strEncPayloadHostRequest = string.Empty;
                if (EncFlag != "00")
                {
                    if (EncFlag == "05" || EncFlag == "06")
                        strEncPayloadHostRequest = UtilsMethods.AESEncryptedText(strOldJsonString, strAESKey, "Base64Enode");
                    else
                        strEncPayloadHostRequest = UtilsMethods.AESEncryptedText(strOldJsonString, strAESKey, null);
                    // Only the payload is swapped; everything before and after it is kept, so a
                    // HostRequest JSON keeps its other fields.
                    strRequestForHost = Txn[0] + "STX" + strEncPayloadHostRequest + "ETX" + tray[1];
                }
                else
                {
                    strRequestForHost = Txn[0] + "STX" + UtilsMethods.StringToHex(strOldJsonString) + "ETX" + tray[1];
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[BuildFailedReversalRequest] Exception : " + ex.Message);
            }
            return strRequestForHost;
        }
        #region "Private Methods"  

        /// <summary>
        /// Uploads one pending row and decides its fate. An empty or unparsable payload deletes the
        /// row. Otherwise the request is sent, retried in hex when the host returns 394 or 516,
        /// and, for OTTS/OTTR, followed by a sale that carries the received token. The row is
        /// marked uploaded only when the first response succeeded and no follow-up failed.
        /// Otherwise this method leaves it pending, though a reversal parked by
        /// ProcessReversalRequest has already been moved.
        /// </summary>
        private void ProcessSnFRecord(DataRow drSnFRecord)
        {
            string strRequestForHost = string.Empty;
            ClTIDSetup objTID_Setup = new ClTIDSetup();
            ClSnFDBHandler objSnFDBHandler = new ClSnFDBHandler();
            HostRequest objHostRequest = null;
            
            try
            {
                // A host timeout of 60000 ms, that is 60 seconds, is used for every send this
                // record makes.
                int iHostTimeOut = 60000;

                HostResponse objHostResponse = null;

                ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();

                // Set only on the OTTS/OTTR path, when the follow-up sale gets no response or an
                // unsuccessful one.
                bool blnFollowUpFailed = false;
                //Get Host Primary URL -Start
                string strHostPrimaryUrl = objGaldeNoHostService.GetHostURL(UrlType.FMA, UrlMode.PRIMARY);
                string strHostSecondaryUrl = objGaldeNoHostService.GetHostURL(UrlType.FMA, UrlMode.SECONDARY);
                // STR rows are sent to this fixed set-config endpoint instead of the FMA primary
                // URL.
                string strFormFactorUrlForSetRequest = "http://203.0.113.10/payservice/restwebservice/formfactorInstallation_v2/overrideDeviceParameters";
                //Get Host Primary URL -End
                string strStoreTID = drSnFRecord["TID"].ToString().Trim();

                // Req_DateTime is the time string the row was saved with and is used by
                // RebuildPayloadData; the key for sending uses the txnDateTime inside the stored
                // request instead.
                string strReqDateTime = drSnFRecord["Req_DateTime"].ToString().Trim(); 
                string strStoreSeedKey = drSnFRecord["Seed_Key"].ToString().Trim();
                string strPayload = drSnFRecord["Request_Text"].ToString().Trim();
                string strRequestId = drSnFRecord["ID"].ToString();
                string strRequestType = drSnFRecord["Request_Type"].ToString();
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Processing Offline Trans. with Request type : " + strRequestType);
                string strOlTicketNumber = drSnFRecord["OL_GaldeNoTicketNo"].ToString();
                // Some rows carry the original transaction code after a "_ReqType:" marker; it is
                // cut off before the JSON is parsed, so {...}_ReqType:2 becomes {...}. The
                // OTTS/OTTR branch reads the same code again from the raw Request_Text.
                if (strPayload.Contains("_ReqType:"))
                {
                    string strTransCode = drSnFRecord["Request_Text"].ToString().Trim().Split(new string[] { "_ReqType:" }, StringSplitOptions.None)[1];
                    strPayload = strPayload.Replace("_ReqType:" + strTransCode, "");

                }

                //Added on Aug-26,2021 To Protect Exception If Request Not Valid - Start
                try
                {
                    // A row that cannot become a HostRequest can never be sent, so it is deleted
                    // rather than retried in every batch.
                    if (!string.IsNullOrEmpty(strPayload))
                    {
                        objHostRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<HostRequest>(strPayload);
                    }
                    else
                    {
                        DeleteInvaildRequest(strRequestId, strPayload, strRequestType);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessSnFRecord] Exception :" + ex.Message.ToString());
                    DeleteInvaildRequest(strRequestId, strPayload, strRequestType);
                    return;
                }
                //Added on Aug-26,2021 To Protect Exception If Request Not Valid - End


                objTID_Setup = objSnFDBHandler.GetDetailsByTID(strStoreTID);

                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27 && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26)
                {
                    strPayload = RebuildPayloadData(strPayload, strStoreSeedKey, strStoreSeedKey, objTID_Setup.SerialID, strReqDateTime, objHostRequest, ref strRequestForHost, objHostRequest.encryptionFlag);
                    strStoreSeedKey = objTID_Setup.SeedKey;

                }
                else
                {
                    // objTID_Setup holds the terminal's current seed key and serial ID from
                    // GetDetailsByTID. When the row was saved under a different seed key and uses
                    // flag "01", the payload is decrypted with the old key and re-encrypted with
                    // the current one, and strStoreSeedKey then holds the current key for the
                    // steps below. Rows with other flags keep their stored key.
                    if (strStoreSeedKey != objTID_Setup.SeedKey)
                        if (objHostRequest.encryptionFlag == "01")
                        {
                            // RebuildPayloadData replaces objHostRequest.payload in place and
                            // returns the new serialized request, which becomes strPayload; it
                            // also fills strRequestForHost with the decrypted text.
                            strPayload = RebuildPayloadData(strPayload, strStoreSeedKey, objTID_Setup.SeedKey, objTID_Setup.SerialID, strReqDateTime, objHostRequest, ref strRequestForHost, objHostRequest.encryptionFlag);
                            strStoreSeedKey = objTID_Setup.SeedKey;
                        }
                }

                // The key depends on the seed key, the serial ID, the request's txnDateTime and
                // its flag; GenerateAESKey shows how each flag combines them. The decrypted inner
                // JSON goes into strRequestForHost, which the hex retry and the OTTS/OTTR
                // follow-up reuse; an unknown flag or a failed decryption leaves it empty.
                String strAesKey = GenerateAESKey(strStoreSeedKey, objTID_Setup.SerialID, objHostRequest.txnDateTime, objHostRequest.encryptionFlag);
                strRequestForHost = GetDecryptedRequest(objHostRequest.encryptionFlag, objHostRequest.payload, strAesKey);


                // RV and OWR go through the reversal sender, which parks the row after three
                // failed rounds. STR goes to the set-config endpoint. Every other type, including
                // OT, OV, OS, OCT, OTTS, OTTR and OST, goes through the general offline sender.
                // Each sender gets the whole serialized HostRequest as strPayload.
                switch (strRequestType)
                {
                    case "RV":
                        objHostResponse = ProcessReversalRequest(strPayload, strRequestId, strHostPrimaryUrl, strHostSecondaryUrl, iHostTimeOut, objHostRequest.encryptionFlag, strAesKey, strOlTicketNumber);
                        break;
                    case "OWR":
                        objHostResponse = ProcessReversalRequest(strPayload, strRequestId, strHostPrimaryUrl, strHostSecondaryUrl, iHostTimeOut, objHostRequest.encryptionFlag, strAesKey, strOlTicketNumber);
                        break;
                    case "STR":
                        objHostResponse = ProcessOfflineSetConfigParamHostRequest(strPayload, strRequestId, strFormFactorUrlForSetRequest, strHostSecondaryUrl, iHostTimeOut, strOlTicketNumber);
                        break;
                    default:
                        objHostResponse = ProcessOfflineRequest(strPayload, strRequestId, strHostPrimaryUrl, strHostSecondaryUrl, iHostTimeOut, strOlTicketNumber);
                        break;
                }


                if (objHostResponse != null && (strRequestType != "OST" || strRequestType != "STR"))
                {
                    // Response codes 394 and 516 trigger one more send of the same request as
                    // plain hex under flag "00". Without decrypted text there is nothing to
                    // hex-encode. In that case the flag and payload are logged, encrypted under a
                    // key built from a fixed prefix and the current time, with that time written
                    // beside them, and the row is deleted.
                    if (objHostResponse.responseCode == "394" || objHostResponse.responseCode == "516")
                    {
                        if (string.IsNullOrEmpty(strRequestForHost))
                        {
                            string strDateTimeNowKey = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Unable to decrypt the request to send in hex format");
                            string Whole = "EF - " + objHostRequest.encryptionFlag + ", Payload - " + objHostRequest.payload;
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Details: " + UtilsMethods.AESEncryptedText(Whole, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", " + strDateTimeNowKey);

                            //Delete Unable to parse request from DB
                            DeleteInvaildRequest(strRequestId, strPayload, strRequestType);
                            return;
                        }
                        // objHostRequest is changed in place, and the hex send's response replaces
                        // the first one, so its responseStatus and response decide what follows.
                        objHostRequest.encryptionFlag = "00";

                        objHostRequest.payload = "STX" + UtilsMethods.StringToHex(strRequestForHost) + "ETX";
                        objHostResponse = ProcessSnFRequestInHex(objHostRequest, strRequestId, strHostPrimaryUrl, strHostSecondaryUrl, iHostTimeOut, strOlTicketNumber, strRequestType);
                    }
                }

                // For OTTS and OTTR rows, a successful token response is followed by the original
                // sale. The response is decrypted with a key built from the response's own
                // txnDateTime and flag, and its TransactionToken is placed into the stored
                // request.
                if (strRequestType.Contains("OTTS") || strRequestType.Contains("OTTR"))
                {
                    if (objHostResponse != null )
                    {
                        if (!string.IsNullOrEmpty(objHostResponse.response) )
                        {
                            ClGaldeNoResponse objToken=new ClGaldeNoResponse(); 
                            String strTelbedorAesKeyForOfflineCreditToken = GenerateAESKey(strStoreSeedKey, objTID_Setup.SerialID, objHostResponse.txnDateTime, objHostResponse.encryptionFlag);
                            String strOriginalCreditTokenRequest = GetDecryptedRequest(objHostResponse.encryptionFlag, objHostResponse.response, strTelbedorAesKeyForOfflineCreditToken);
                           
                            // A decrypted response that is not valid JSON for ClGaldeNoResponse
                            // makes DeserializeObject throw into the outer catch, which leaves the
                            // row pending.
                            objToken=Newtonsoft.Json.JsonConvert.DeserializeObject<ClGaldeNoResponse>(strOriginalCreditTokenRequest);  

                            // Only response code "000" leads to a follow-up. Any other code skips
                            // it and leaves blnFollowUpFailed false, so the row's status rests on
                            // the token response alone.
                            if (objToken.ResponseCode == "000" )
                            {
                        
								// strRequestForHost holds the decrypted sale request that was
								// stored, so the follow-up reuses its fields rather than building
								// new ones.
								TransactionRequestToHost objOfflineBaseSalesRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionRequestToHost>(strRequestForHost);

								//Get Curr transType - CI or CT 
								string strOfflineBaseSalesTransType = drSnFRecord["Request_Text"].ToString().Trim().Split(new string[] { "_ReqType:" }, StringSplitOptions.None)[1];
								log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Received Orig Trans. type from Payload for Offline CI base transaction : " + strOfflineBaseSalesTransType);
								// The code read from after "_ReqType:" becomes Transaction_Type. A
								// row without the marker has no second element, so the split above
								// throws and the row stays pending.
								objOfflineBaseSalesRequest.Transaction_Type = strOfflineBaseSalesTransType;
                                // Type "2" with an original ticket number sends an order token:
                                // the token goes to ONE_ORDER_TOKEN with TOKEN_TYPE "2", and the
                                // identifier and subsequent-type fields are emptied. Any other
                                // type, or type "2" without an original ticket, sends a one-time
                                // token with TOKEN_TYPE "1". int.Parse compares numerically, so
                                // "02" also counts as 2, and a non-numeric code throws.
                                if (int.Parse(strOfflineBaseSalesTransType) == int.Parse("2") && !string.IsNullOrEmpty(objOfflineBaseSalesRequest.Original_GaldeNo_Ticket_Number))
                                {
                                    objOfflineBaseSalesRequest.ONE_ORDER_TOKEN = objToken.TransactionToken;
                                    objOfflineBaseSalesRequest.TOKEN_TYPE = "2";
                                    objOfflineBaseSalesRequest.Input_Identifier = string.Empty;
                                    objOfflineBaseSalesRequest.Output_Identifier = string.Empty;
                                    objOfflineBaseSalesRequest.Get_Token_Flag = string.Empty;
                                    objOfflineBaseSalesRequest.SUB_SEQUENT_TRANSACTION_TYPE = string.Empty;
                                }
                                else
                                    {
                                        objOfflineBaseSalesRequest.ONE_TIME_TOKEN = objToken.TransactionToken;
                                        objOfflineBaseSalesRequest.TOKEN_TYPE = "1";
                                    }
                                // Whichever token is used, the entry source is set to "15" and the
                                // card identifier is cleared.
                                objOfflineBaseSalesRequest.Entry_Data_Source = "15";
                                objOfflineBaseSalesRequest.Card_Identifier = string.Empty;
                                ClADSDKHandler objHandler = new ClADSDKHandler();
                                string strOfflineBaseSalesRequestString = objHandler.GetJsonRequestFromObject(objOfflineBaseSalesRequest, 0);

								// These inputs are the same as those for strAesKey above, and
								// GenerateAESKey depends only on its arguments, so this key equals
								// strAesKey.
								String strOfflineBaseSalesTelbedorAesKey = GenerateAESKey(strStoreSeedKey, objTID_Setup.SerialID, objHostRequest.txnDateTime, objHostRequest.encryptionFlag);

								// GetHostRequestWithPayload wraps the sale JSON into a HostRequest
								// with the original txnDateTime and the request's form factor ID,
								// and that envelope is serialized for sending.
								HostRequest objOfflineBaseSalesHostRequest = objHandler.GetHostRequestWithPayload(strOfflineBaseSalesRequestString, strOfflineBaseSalesTelbedorAesKey, objHostRequest.txnDateTime, objOfflineBaseSalesRequest.Form_Factor_ID, 0);
                                String strOfflineBaseSalesHostRequest = objHandler.GetJsonRequestFromObject(objOfflineBaseSalesHostRequest, 0);

								// The follow-up uses the general sender with this row's ID and
								// ticket, so its three-round primary and secondary retry applies.
								HostResponse objBaseSalesHostResponse = ProcessOfflineRequest(strOfflineBaseSalesHostRequest, strRequestId, strHostPrimaryUrl, strHostSecondaryUrl, iHostTimeOut, strOlTicketNumber);
                                String strResponseProcesSnFRequestString = objHandler.GetJsonRequestFromObject(objBaseSalesHostResponse, 0);
                                if (objBaseSalesHostResponse != null && (strRequestType != "OST" || strRequestType != "STR"))
                                {
                                    // This is the same 394/516 hex retry as for the first request,
                                    // here fed from the plain sale JSON built above.
                                    if (objBaseSalesHostResponse.responseCode == "394" || objBaseSalesHostResponse.responseCode == "516")
                                    {
                                        if (string.IsNullOrEmpty(strOfflineBaseSalesRequestString))
                                        {
                                            string strDateTimeNowKey = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Unable to decrypt the request to send in hex format for Offline CI based Transaction.");
                                            string Whole = "EF - " + objOfflineBaseSalesHostRequest.encryptionFlag + ", Payload - " + objOfflineBaseSalesHostRequest.payload;
                                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Details: " + UtilsMethods.AESEncryptedText(Whole, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", " + strDateTimeNowKey);

                                            //Delete Unable to parse request from DB
                                            DeleteInvaildRequest(strRequestId, strPayload, strRequestType);
                                            return;
                                        }
                                        objOfflineBaseSalesHostRequest.encryptionFlag = "00";

                                        objOfflineBaseSalesHostRequest.payload = "STX" + UtilsMethods.StringToHex(strOfflineBaseSalesRequestString) + "ETX";
                                        objBaseSalesHostResponse = ProcessSnFRequestInHex(objOfflineBaseSalesHostRequest, strRequestId, strHostPrimaryUrl, strHostSecondaryUrl, iHostTimeOut, strOlTicketNumber, strRequestType);
                                    }
                                }
                                // A null or unsuccessful follow-up keeps the row pending even
                                // though the token request succeeded, so the whole pair is sent
                                // again in a later batch.
                                blnFollowUpFailed = objBaseSalesHostResponse == null || !objBaseSalesHostResponse.responseStatus;
                            }
                        }
                    }
                }

                // The row is marked uploaded or deleted from the first response's
                // responseStatus, and is left pending when a follow-up sale was sent and did not succeed.
                if (objHostResponse != null && objHostResponse.responseStatus && !blnFollowUpFailed)
                {
                    // Depending on POS mode and request type, the row is deleted or marked
                    // 'UPLOADED'.
                    UpdateRecordAsUploaded(strRequestId, strRequestType);
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessSnFRecord] Exception:" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Removes one row by ID and logs the removed request text in full. The ID comes from the
        /// row's own ID column, and a count of zero is logged as a failed deletion.
        /// </summary>
        private void DeleteInvaildRequest(string strRequestID, string strRequest, string strTransType)
        {
            try
            {
                string strResult = "DELETE FROM tblTransSnF WHERE ID=" + strRequestID;
                int iResult = SQLiteHelper.ExecuteNonQuery(strResult);
                if (iResult > 0)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "#WARNING : For Request Type : " + strTransType + ", Record Deleted Invalid Request in Database Request : " + strRequest);
                }
                else
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "#WARNING : For Request Type : " + strTransType + "Error in deletion For : " + strRequest);
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[DeleteInvaildRequest] Exception : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Moves a stored payload from the old seed key to a new one. The text between STX and ETX
        /// is decrypted with the key from the old seed, encrypted again with the key from the new
        /// seed, and written back into objHost_Request.payload, which is then serialized and
        /// returned. Both keys use strReqDateTime and encryptionFlag. Decryption uses the
        /// "Base64Enode" option for flags "05" and "06", while the re-encryption passes no option.
        /// On an exception the result is empty, and strDecryptedRequest and the payload may already
        /// have been changed.
        /// </summary>
        private string RebuildPayloadData(string strOldRequest, string strOldSeed_Key, string strNewSeed_Key, string strSerialNo, string strReqDateTime, HostRequest objHost_Request, ref string strDecryptedRequest, string encryptionFlag)
        {
            string strNewRequest = string.Empty;
            try
            {
                string strMiddle = ServiceManager.UtilityManager.GlobalVar.Between(strOldRequest, "STX", "ETX");
                string strStoreOldAesKey = string.Empty;

                strStoreOldAesKey = GenerateAESKey(strOldSeed_Key, strSerialNo, strReqDateTime, encryptionFlag);
                
                                
                if(encryptionFlag == "05" || encryptionFlag == "06")
                    strDecryptedRequest = UtilsMethods.AESDecryptedText(strMiddle, strStoreOldAesKey, "Base64Enode");
                else
                    strDecryptedRequest = UtilsMethods.AESDecryptedText(strMiddle, strStoreOldAesKey, null);

                string strNewAesKey = GenerateAESKey(strNewSeed_Key, strSerialNo, strReqDateTime, encryptionFlag);
                string strEncryption = UtilsMethods.AESEncryptedText(strDecryptedRequest, strNewAesKey, null);

                objHost_Request.payload = "STX" + strEncryption + "ETX";
                strEncryption = Newtonsoft.Json.JsonConvert.SerializeObject(objHost_Request, Newtonsoft.Json.Formatting.None);
                strNewRequest = strEncryption;
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[RebuildPayloadData] Exception : " + ex.Message.ToString());
            }
            return strNewRequest;
        }

        /// <summary>
        /// Builds the key text by flag. Flags "01" and "06" take the first nine characters of the
        /// seed key, then the serial number and the time string, and give empty if any of the three
        /// is null or empty. Flags "02" and "05" put a fixed prefix before the time, and "99" joins
        /// the whole seed key and the time. Any other flag, "00" included, returns empty. For seed
        /// "ABCDEFGHIJK", serial "SN1" and time "T", flag "01" yields "ABCDEFGHISN1T". A seed
        /// shorter than nine characters makes Substring throw, and the catch returns empty.
        /// </summary>
        public string GenerateAESKey(string strSeedKey, string strSerialNo, string strDateTime, string strKeyType)
        {
            string strAESKey = string.Empty;
            try
            {
                if (strKeyType == "01" || strKeyType == "06")
                {
                    if (string.IsNullOrEmpty(strSeedKey) || string.IsNullOrEmpty(strSerialNo) || string.IsNullOrEmpty(strDateTime))
                        strAESKey = string.Empty;
                    else
                        strAESKey = strSeedKey.Substring(0, 9) + strSerialNo + strDateTime;
                }
                else if (strKeyType == "02" || strKeyType == "05")
                {
                    strAESKey = "<AES_KEY_PREFIX>" + strDateTime;
                }
                else if (strKeyType == "99")
                {
                    strAESKey = strSeedKey + strDateTime;
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[GenerateAESKey] Exception :" + ex.Message);
            }
            return strAESKey;
        }

        /// <summary>
        /// Returns the inner JSON of a framed payload. Flags "01", "02", "05", "06" and "99"
        /// decrypt the text between STX and ETX with strKey, using the "Base64Enode" option for
        /// "05" and "06", while "00" hex-decodes it. Any other flag, or any failure, returns an
        /// empty string.
        /// </summary>
        private string GetDecryptedRequest(string strEnqFlag, string strEnqRequest, string strKey)
        {
            string strJsonString = string.Empty;

            try
            {
                if (strEnqFlag == "02" || strEnqFlag == "01" || strEnqFlag == "99" || strEnqFlag == "05" || strEnqFlag == "06")
                {
                    string strMiddle = ServiceManager.UtilityManager.GlobalVar.Between(strEnqRequest, "STX", "ETX");
                    if (strEnqFlag == "05" || strEnqFlag == "06")
                        strJsonString = UtilsMethods.AESDecryptedText(strMiddle, strKey, "Base64Enode");
                    else
                        strJsonString = UtilsMethods.AESDecryptedText(strMiddle, strKey, null);
                }
                else if (strEnqFlag == "00")
                {
                    string strMiddle = ServiceManager.UtilityManager.GlobalVar.Between(strEnqRequest, "STX", "ETX");
                    strJsonString = UtilsMethods.HexToString(strMiddle);
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[GetDecryptedRequest] Exception : " + ex.Message.ToString());
            }
            return strJsonString;
        }

        /// <summary>
        /// Sends a reversal for up to three rounds. Each round posts to the primary URL and moves
        /// on to the secondary when the first reply field is not "00" or the parsed code is in the
        /// retry list; a usable answer from either host ends the loop. When the third round still
        /// fails, the connectivity flag is raised and the row is parked in tblFailedReversalSnF.
        /// The last parsed response, possibly from an earlier attempt, is returned, or null if none
        /// was parsed.
        /// </summary>
        private HostResponse ProcessReversalRequest(string strRequest, string strRequestId, string strHostPrimaryUrl, string strHostSecondaryUrl, int intTimeoutInMS, string strEncryptFlag, String strAESKey, string strOlTicketNumber)
        {
            string strResponse = string.Empty;
            HostResponse objHostResponse = null;


            ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();
            try
            {
                // One timestamp serves every log line of this call, so all attempts are logged
                // under the same key suffix, which is written beside each line.
                string strDateTimeNowKey = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                int i = 0;
                while (i < 3)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Request Send To Primary Host :" + UtilsMethods.AESEncryptedText(strRequest, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Request send to URL : " + strHostPrimaryUrl);
                    strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, strHostPrimaryUrl, intTimeoutInMS, 1, 11);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Response Received From Primary Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    // The service reply is split at character 28. A first field of "00" means the
                    // call went through, and the second field then holds the host's JSON response;
                    // any other first field is handled like a failed attempt.
                    var result = strResponse.Split((char)28);
                    if (result[0] == "00")
                    {
                        // Any answered call clears the global connectivity flag, even when its
                        // response code will be retried.
                        ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                        objHostResponse = ParseHostResponse(result[1]);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Primary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);
                    }

                    //Retry in Secondary URL
                    if (result[0] != "00" || objHostResponse.responseCode == "512" || objHostResponse.responseCode=="561" || objHostResponse.responseCode == "351" || objHostResponse.responseCode == "478" || objHostResponse.responseCode == "597" || objHostResponse.responseCode == "228" || objHostResponse.responseCode == "346" || objHostResponse.responseCode == "345")
                    {
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Request Send To Secondary Host :" + UtilsMethods.AESEncryptedText(strRequest, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);

                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Retrying On Secondary ,Request send to URL : " + strHostSecondaryUrl);
                        strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, strHostSecondaryUrl, intTimeoutInMS, 1, 11);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Response Received From Secondary Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);

                        result = strResponse.Split((char)28);
                        if (result[0] == "00")
                        {
                            ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                            objHostResponse = ParseHostResponse(result[1]);
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Secondary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);
                        }

                        if (result[0] != "00" || objHostResponse.responseCode == "512" || objHostResponse.responseCode == "561" || objHostResponse.responseCode == "351" || objHostResponse.responseCode == "478" || objHostResponse.responseCode == "597" || objHostResponse.responseCode == "228" || objHostResponse.responseCode == "346" || objHostResponse.responseCode == "345")
                        {
                            // Parking happens only in the third round (i is 0, 1, 2), after both
                            // hosts failed in every round; earlier rounds just loop again.
                            if (i == 2)
                            {
                                //Server Not Reachable.
                                ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = true;
                                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Primary and Secondary server not reachable tried for 3 times");

                                string strFailedReversalToHost = string.Empty;

                                // The reversal is rewritten before parking, using the same key and
                                // flag that were used for sending.
                                strFailedReversalToHost = BuildFailedReversalRequest(strRequest, strAESKey, strEncryptFlag);

                                // The row is copied as it is first and then its Request_Text is
                                // overwritten when the rebuild succeeded, so the parked copy keeps every column. Single
                                // quotes are doubled so the update stays valid SQL.
                                string strQueryToInsertFromSnF = "Insert Into tblFailedReversalSnF Select * from tblTransSnF Where ID = " + strRequestId;
                                // INSERT ... SELECT * copies columns by position, so
                                // tblFailedReversalSnF must keep the same columns in the same
                                // order as tblTransSnF.
                                int intInsertFromSnfToFailedReversal = SQLiteHelper.ExecuteNonQuery(strQueryToInsertFromSnF);

                                if (!string.IsNullOrEmpty(strFailedReversalToHost))
                                {
                                    strQueryToInsertFromSnF = "Update tblFailedReversalSnF SET Request_Text='" + (strFailedReversalToHost ?? string.Empty).Replace("'", "''") + "' Where ID = " + strRequestId;
                                    SQLiteHelper.ExecuteNonQuery(strQueryToInsertFromSnF);
                                }

                                // The original row is removed only after the copy reported rows.
                                // Modes 26, 27, 21 and 4 delete it; other modes mark it
                                // 'UPLOADED', which also keeps it out of the pending queries.
                                if (intInsertFromSnfToFailedReversal > 0)
                                {
                                    String deleteDataTransSnFOrUpdate = String.Empty;
                                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 4)//26 SSR, 27 EPORT and EMV, 21-Android 3600
                                    {                                       
                                        deleteDataTransSnFOrUpdate = "DELETE from tblTransSnF WHERE ID=" + strRequestId;
                                    }
                                    else
                                    {
                                        deleteDataTransSnFOrUpdate = "UPDATE tblTransSnF SET Status = 'UPLOADED' WHERE ID=" + strRequestId;
                                    }
                                    
                                    int intDeleteReversalFromTransSnF = SQLiteHelper.ExecuteNonQuery(deleteDataTransSnFOrUpdate);

                                    if (intDeleteReversalFromTransSnF > 0)
                                    {
                                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Moving from TransSnF Table To Failed Reversal Table (Done).Retried for 3 times");
                                    }
                                }
                                else
                                {
                                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Moving from TransSnF Table To Failed Reversal Table (Failed)");
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    } 
                    i++;
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessReversalRequest] Exception : " + ex.Message.ToString());
            }
            return objHostResponse;
        }
        /// <summary>
        /// Sends a general offline request with the same three-round primary-then-secondary pattern
        /// as the reversal sender, without parking. A primary answer sends the request on to the
        /// secondary for codes 512, 561, 351, 478, 597, 228, 346 and 345. The secondary's answer is
        /// retried only for 561, 351, 478, 228, 346 and 345, so 512 or 597 from the secondary ends
        /// the loop. After three failed rounds the connectivity flag is raised and the last
        /// response, if any, is forced to failure.
        /// </summary>
        private HostResponse ProcessOfflineRequest(string strRequest, string strRequestId, string strHostPrimaryUrl, string strHostSecondaryUrl, int intTimeoutInMS, string strOlTicketNumber)
        {
            string strResponse = string.Empty;
            HostResponse objHostResponse = null;

            ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();
            try
            {
                string strDateTimeNowKey = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                int i = 0;
                while (i < 3)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Request Send To Primary Host :" + UtilsMethods.AESEncryptedText(strRequest, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Request send to URL : " + strHostPrimaryUrl);
                    strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, strHostPrimaryUrl, intTimeoutInMS, 1, 11);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Response Received From Primary Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    var result = strResponse.Split((char)28);
                    if (result[0] == "00")
                    {
                        ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                        objHostResponse = ParseHostResponse(result[1]);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintCurrentThread) + "Primary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);

                    }

                    //Retry in Secondary URL
                    if (result[0] != "00" || objHostResponse.responseCode == "512" || objHostResponse.responseCode == "561" || objHostResponse.responseCode == "351" || objHostResponse.responseCode == "478" || objHostResponse.responseCode == "597" || objHostResponse.responseCode == "228" || objHostResponse.responseCode == "346" || objHostResponse.responseCode == "345")
                    {
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Request Send To Secondary Host :" + UtilsMethods.AESEncryptedText(strRequest, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);

                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Retrying On Secondary ,Request send to URL : " + strHostSecondaryUrl);

                        strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, strHostSecondaryUrl, intTimeoutInMS, 1, 11);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Response Received From Secondary Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);

                        result = strResponse.Split((char)28);
                        if (result[0] == "00")
                        {
                            ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                            objHostResponse = ParseHostResponse(result[1]);
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Secondary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);
                        }

                        if (result[0] != "00" || objHostResponse.responseCode == "561" || objHostResponse.responseCode == "351" || objHostResponse.responseCode == "478" || objHostResponse.responseCode == "228" || objHostResponse.responseCode == "346" || objHostResponse.responseCode == "345")
                        {
                            if (i == 2)
                            {
                                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Primary and Secondary server not reachable tried for 3 times .Trying upload in next batch");

                                //Server Not Reachable.
                                ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = true;

                                // Forcing responseStatus to false keeps ProcessSnFRecord from
                                // marking the row uploaded on the strength of a retry-coded
                                // answer, so the row waits for the next batch.
                                if (objHostResponse != null)
                                    objHostResponse.responseStatus = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessOfflineRequest] Exception : " + ex.Message.ToString());
            }
            return objHostResponse;
        }
        /// <summary>
        /// Sends a set-config request to the one endpoint it is given, up to three times. The first
        /// reply whose first field is "00" is parsed and ends the loop, whatever its response code.
        /// Three failed attempts raise the connectivity flag and return null, since no response was
        /// parsed.
        /// </summary>
        private HostResponse ProcessOfflineSetConfigParamHostRequest(string strRequest, string strRequestID, string strFormFactorUrlForSetRequest, string strHostSecondaryUrl, int intTimeoutInMS, string strOlTicketNumber)
        {
            string strResponse = string.Empty;
            HostResponse objHostResponse = null;
            ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();
            try
            {
                string strDateTimeNowKey = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                int i = 0;
                while (i < 3)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "SetConfig Request Send to Host :" + UtilsMethods.AESEncryptedText(strRequest, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Request send to URL : " + strFormFactorUrlForSetRequest);
                    strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, strFormFactorUrlForSetRequest, intTimeoutInMS, 1, 11);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "SetConfigResponse Received From Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);

                    var result = strResponse.Split((char)28);
                    if (result[0] == "00")
                    {
                        ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                        objHostResponse = ParseHostResponse(result[1]);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintCurrentThread) + "Primary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);

                        break; //stop sending Config param Request after success
                    }
                    if((result[0] !="00")) 
                    {
                        if (i == 2)
                        {
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Trying upload in next batch... (SetConfigParamRequest)");
                            //Server Not Reachable.
                            ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = true;

                            if (objHostResponse != null)
                                objHostResponse.responseStatus = false;
                        }
                        else
                        {
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "*********** Going for another attempt ************ ");
                        }
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessOfflineSetConfigParamHostRequest] Exception : " + ex.Message.ToString());
            }
            return objHostResponse;
        }
        /// <summary>
        /// Makes a single pass over the hosts for the hex retry: the HostRequest is serialized and
        /// posted to the primary, and to the secondary only when the primary call does not return
        /// "00". There are no retry codes and the connectivity flag is only ever cleared here, so a
        /// failed pass returns null and the row stays pending without this method stopping the
        /// batch.
        /// </summary>
        private HostResponse ProcessSnFRequestInHex(HostRequest objHostRequest, string strRequestId, string strHostPrimaryUrl, string strHostSecondaryUrl, int intTimeoutInMS, string strOlTicketNumber, string strRequestType)
        {
            HostResponse objHostResponse = null;

            string strResponse = string.Empty;
            ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();
            try
            {
                string strDateTimeNowKey = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");

                // The whole envelope is sent as compact JSON, carrying the flag "00" and the hex
                // payload set by the caller.
                string strReqSent = Newtonsoft.Json.JsonConvert.SerializeObject(objHostRequest, Newtonsoft.Json.Formatting.None);

                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Request Send To Primary Host :" + UtilsMethods.AESEncryptedText(strReqSent, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Request send to Primary URL : " + strHostPrimaryUrl);

                strResponse = objGaldeNoHostService.ProcessHostRequest(strReqSent, strHostPrimaryUrl, intTimeoutInMS, 1, 11);
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Response Received From Primary Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
              
                var result = strResponse.Split((char)28);
                if (result[0] == "00")
                {
                    ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                    objHostResponse = ParseHostResponse(result[1]);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Primary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);

                }

                //Retry in Secondary URL
                if (result[0] != "00")
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Retrying On Secondary");

                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Request Send To Secondary Host :" + UtilsMethods.AESEncryptedText(strReqSent, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Request send to Secondary URL : " + strHostSecondaryUrl);

                    strResponse = objGaldeNoHostService.ProcessHostRequest(strReqSent, strHostSecondaryUrl, intTimeoutInMS, 1, 11);
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Off-line Response Received From Secondary Host  : " + UtilsMethods.AESEncryptedText(strResponse, "<AES_KEY_PREFIX>" + strDateTimeNowKey, null) + ", DateTime : " + strDateTimeNowKey);
                    result = strResponse.Split((char)28);
                    if (result[0] == "00")
                    {
                        ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity = false;
                        objHostResponse = ParseHostResponse(result[1]);
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Secondary Response : Ticket Number : " + strOlTicketNumber + " ,Response Code : " + objHostResponse.responseCode);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessSnFRequestInHex] Exception : " + ex.Message.ToString());
            }
            return objHostResponse;
        }

        /// <summary>
        /// Finishes a sent row. Modes 26, 27, 21 and 4, and any OST or STR row, delete it outright.
        /// Other modes set Status to 'UPLOADED', which keeps the row out of the pending queries
        /// until DeleteSnFRecordsAsPerFHBfromPED or DeleteUploadedSnFRecords removes it. A zero
        /// count, such as for an ID already gone, is only logged.
        /// </summary>
        private void UpdateRecordAsUploaded(string strRequestId, string strRequestType)
        {
            string strUpdatQuery = string.Empty;            
            try
            {

                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 4 || strRequestType == "OST" || strRequestType == "STR")//26 SSR, 27 EPORT and EMV
                {
                    strUpdatQuery = "DELETE from tblTransSnF WHERE ID=" + strRequestId;
                }
                else
                {
                    strUpdatQuery = "UPDATE tblTransSnF SET Status = 'UPLOADED' WHERE ID=" + strRequestId;
                }

                int iResult = SQLiteHelper.ExecuteNonQuery(strUpdatQuery);
                if (iResult > 0)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Record Updated Successfully For : " + strRequestId);
                }
                else
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Error in Updation For : " + strRequestId);
                }
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[UpdateRecordAsUploaded] Exception : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Text that is not valid JSON for HostResponse is logged and yields null.
        /// </summary>
        private HostResponse ParseHostResponse(string strResponse)
        {
            HostResponse objHostResponse = null;
            try
            {
                objHostResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<HostResponse>(strResponse);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ParseHostResponse] Exception : " + ex.Message);
            }
            return objHostResponse;
        }

        /// <summary>
        /// Uploads pending offline transactions from the database, one record at a time, up to 15 per batch
        /// </summary>
        private void StartSnFUploading()
        {
            // Each pass runs a fresh query for the highest-priority pending row not yet tried in
            // this batch. The batch ends early when no row is left or when a send has raised the
            // connectivity flag. gstrSnFProcessRunning is held true for the whole batch and
            // cleared on both the normal and the exception path.
            string strResult = string.Empty;
            int i = 1;
            string strSkipIds = string.Empty;
            System.Collections.Generic.Dictionary<string, object> dictSkipIds = new System.Collections.Generic.Dictionary<string, object>();
            try
            {
                // This is the flag that CheckForOfflineModeOther tests; it is set before the loop
                // so that ticks arriving during the batch do not start a second one.
                GlobalVar.gstrSnFProcessRunning = true;

                while (i <= 15)
                {
				
                    // Mode 4 ranks RV, OWR, OTTS, OT, OTTR, OS, OV, OCT, OST and STR in that
                    // order; other modes rank RV, OWR, OT, OV, OS, OCT, OST and STR. limit 1
                    // returns just the first row, and rows of the same type come back in no stated
                    // order.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 4) {
					strResult = "SELECT * FROM tblTransSnF t Where (Status is null or Status = '') ORDER BY CASE WHEN t.Request_Type = 'RV' THEN 0 WHEN t.Request_Type = 'OWR' THEN 1 WHEN t.Request_Type = 'OTTS' THEN 2 WHEN t.Request_Type = 'OT' THEN 3 WHEN t.Request_Type = 'OTTR' THEN 4 WHEN t.Request_Type = 'OS' THEN 5 WHEN t.Request_Type = 'OV' THEN 6 WHEN t.Request_Type = 'OCT' THEN 7 WHEN t.Request_Type = 'OST' THEN 8 WHEN t.Request_Type = 'STR' THEN 9 END, t.Request_Type limit 1";
					}
					else
					{
						strResult = "SELECT * FROM tblTransSnF t Where (Status is null or Status = '') ORDER BY CASE WHEN t.Request_Type = 'RV' THEN 0 WHEN t.Request_Type = 'OWR' THEN 1 WHEN t.Request_Type = 'OT' THEN 2 WHEN t.Request_Type = 'OV' THEN 4 WHEN t.Request_Type = 'OS' THEN 5 WHEN t.Request_Type = 'OCT' THEN 6 WHEN t.Request_Type = 'OST' THEN 7 WHEN t.Request_Type = 'STR' THEN 8 END, t.Request_Type limit 1";
					}
				
                    DataTable aDatTable = new DataTable();
                    // The skip clause is spliced in just before " ORDER BY". After rows 7 and 9
                    // were handled, the filter reads "... and t.ID <> @skip1 and t.ID <> @skip2"
                    // with @skip1 = 7 and @skip2 = 9. A row that stayed pending after its attempt
                    // is therefore not fetched again in this batch.
                    aDatTable = SQLiteHelper.GetDataTable(strResult.Replace(" ORDER BY", strSkipIds + " ORDER BY"), dictSkipIds);

                    if (aDatTable.Rows.Count > 0)
                    {                        
                        log.Info("----------------------" + i + "----------------------");
                        ProcessSnFRecord(aDatTable.Rows[0]);
                        // Each processed ID is recorded whatever the outcome, and the key index
                        // follows i, so parameter names never repeat within a batch.
                        dictSkipIds.Add("@skip" + i, aDatTable.Rows[0]["ID"]);
                        strSkipIds += " and t.ID <> @skip" + i;
                        log.Info("----------------------------------------------");
                    }
                    else
                    {
                        break;
                    }
                    // The flag is read only after a record has been processed, so the first record
                    // is attempted even when an earlier batch left the flag raised.
                    if (ServiceManager.UtilityManager.GlobalVar.boolNoConnectivity)
                    {
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "No connectivity will try in next batch..");
                        break;
                    }
                    i++;
                }

                // Cleared here on normal exit and in the catch below on failure, so an exception
                // does not leave later ticks locked out of uploading.
                GlobalVar.gstrSnFProcessRunning = false;
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[StartSnFUploading] Exception : " + ex.Message.ToString());
                GlobalVar.gstrSnFProcessRunning = false;
            }
        }
        #endregion
    }
}
