/*
 * Keeps per-terminal batch and sequence counters as the names of empty marker files in the Data
 * folder under the application base directory, builds reversal requests, and sends host requests
 * with failover from a primary to a secondary URL. DoHostCommunication is the central path: it
 * probes the hosts through CheckHostConnection, sends through objHostComunicator, judges the reply
 * by its 0x1C-separated status and GetConnectionStatusFromHTTPCode, and queues a reversal through
 * SaveReversalinDB when the reply marks a failure. The instance fields strPrimaryURLisConnected,
 * strSecondaryURLisConnected, gstrNewPrimaryURL, gstrNewSecondaryURL and
 * intHostConnectFailuerCounter carry state between these methods and across calls. After three
 * counted failures the configured URLs are swapped, and an hourly timer is started whose
 * CheckHostConnectivity handler swaps them back once SERVICE_URL answers again. Most methods catch
 * and log their own exceptions and return a default value instead of throwing.
 */
using ServiceManager.LoggerManager;
using ServiceManager.ResponseHandler;
using ServiceManager.UtilityManager;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using log4net;
using TransactionManager.DbManager;
using System.Xml.Linq;
using System.Security;
using TransactionManager.MessageBuilder;


namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// Queues the request as a reversal ("RV") that is stored AES-encrypted for later sending.
        /// strOriginalRequest must be a HostRequest JSON, because its txnDateTime is saved as the
        /// request time. Failures are only logged.
        /// </summary>
        public void SaveReversalinDB(string strRequest, int intclientNumber, string strOriginalRequest, string strReversalReq, int inThreadID)
        {
            try
            {
                // A new store object is made on every call; it receives the shared key
                // GlobalVar.strAESKEY together with the request, so the encryption happens inside
                // SaveOfflineRequest_AES.
                ClLanteZaMPOSSaFManager objSAFMGR = new ClLanteZaMPOSSaFManager();
                // This hex form is built for the length log only and is not saved.
                string strHexOrginalRequest = "STX" +  ServiceManager.UtilityManager.UtilsMethods.StringToHex(strOriginalRequest) + "ETX";
                string strReqDateTime = string.Empty;
                // Invalid JSON makes DeserializeObject throw, and the JSON literal null yields a
                // null object, so the next line throws NullReferenceException; either way the
                // catch runs and nothing is queued.
                ServiceManager.ResponseHandler.HostRequest objHostRequest = JsonConvert.DeserializeObject<ServiceManager.ResponseHandler.HostRequest>(strOriginalRequest);

                strReqDateTime = objHostRequest.txnDateTime;
                
                //String to Save Reversal Request
                string strREVERSALORREPEATORVOID = "RV";
                // This copy is used only for its length in the log below; the value saved is
                // strRequest itself.
                string strEncRequestText = strRequest;

                // Only lengths and the request time are logged, so the request contents stay out
                // of the log.
                log.Info(THREAD_ID + "-----------------------***-----------------------");
                log.Info(THREAD_ID + "1.strHexOrginalRequest :" + strHexOrginalRequest.Length);
                log.Info(THREAD_ID + "2.strReqDateTime :" + strReqDateTime);
                log.Info(THREAD_ID + "3.strEncRequestText :" + strEncRequestText.Length);
                log.Info(THREAD_ID + "---------------------&**&-------------------------");

                //Save Original Request.
                objSAFMGR.SaveOfflineRequest_AES(strRequest, strReqDateTime, strREVERSALORREPEATORVOID, intclientNumber, GlobalVar.strAESKEY, string.Empty, strReversalReq, string.Empty);
            }
            catch (Exception ex)
            {
                // Exceptions end here, so a caller gets no signal that the reversal was not
                // queued.
                Logger.Write_Fatal_Log(" Exception in SaveReversalinDB : " + ex.Message, inThreadID, log);
            }
        }

        /// <summary>
        /// To reverse the transaction.
        /// </summary>
        /// <param name="objTransactionRequestToHost"></param>
        /// <param name="strOriginalTransRequest"></param>
        /// <param name="inThreadID"></param>
        public string BuildReversal(TransactionRequestToHost objTransactionRequestToHost, string strOriginalTransRequest, int inThreadID)
        {
            // Starting from the original request means a failure before serialization returns the
            // request unchanged.
            string strReversalRequest = strOriginalTransRequest;
            try
            {
                // Each type range maps to one reversal type, for example 23 becomes "26", 243
                // becomes "246", 203 becomes "206" and 227 becomes "226"; anything outside the
                // four ranges, such as 100, becomes "6". A non-numeric type throws FormatException
                // before any field is changed, so the catch returns the original string.
                if (Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) >= 21 && Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) <= 25)
                {
                    // The caller's object is changed in place, so after this call it describes the
                    // reversal, not the original transaction.
                    objTransactionRequestToHost.Transaction_Type = "26";
                }
                else if (Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) >= 241 && Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) <= 245)
                {
                    objTransactionRequestToHost.Transaction_Type = "246";                    
                }
                else if (Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) >= 201 && Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) <= 205)
                {                    
                    objTransactionRequestToHost.Transaction_Type = "206";
                }
                else if (Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) >= 221 && Convert.ToInt32(objTransactionRequestToHost.Transaction_Type) <= 229)
                {
                    objTransactionRequestToHost.Transaction_Type = "226";
                }
                else
                {
                    objTransactionRequestToHost.Transaction_Type = "6";
                }

                // "T" marks the first time the reversal request is sent.
                objTransactionRequestToHost.REVERSAL_IDENTIFIER = "T";
                // This reason code is set together with the identifier, so every reversal built
                // here carries the same pair.
                objTransactionRequestToHost.REVERSAL_REASON = "201";  

                // Thread ID 1 is passed only for logging. If serialization fails,
                // GetJsonRequestFromObject returns an empty string without throwing, so this
                // method then returns empty rather than the original request.
                strReversalRequest = GetJsonRequestFromObject(objTransactionRequestToHost, 1);
            }
            catch (Exception ex)
            {
               // When the exception comes after the assignments above, the object is already
               // changed although the original string is returned.
               Logger.Write_Fatal_Log("Exception in BuildReversal : " + ex.Message, inThreadID, log);
            }

            // The result is either the serialized reversal, the original request, or an empty
            // string as traced above.
            return strReversalRequest;
        }

        /// <summary>
        /// A batch number in the response that differs from the current one starts a new batch. The
        /// sequence file is then set to 000002, so the next GetSequence returns 000003.
        /// </summary>
        public void UpdateBatchAndSequence(string strSequenceNum, string strCurrentBatchNum, string strBatchNumInResponse, string strTelbedorTID)
        {
            try
            {
                // The comparison is exact string equality, so "000005" and "5" count as different
                // batches.
                if (strCurrentBatchNum != strBatchNumInResponse)
                {
                    // UpdateBatch catches its own exceptions, so a failed rename still lets the
                    // sequence reset on the next line run.
                    UpdateBatch(strBatchNumInResponse, strTelbedorTID);
                    UpdateSequence("000002", strTelbedorTID);
                }
            }
            catch (Exception ex)
            {
                // This catch is reached only if something outside the two helpers throws, since
                // both log their own errors.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Exception in UpdateBatchAndSequence : " + ex.Message);
            }
        }

        /// <summary>
        /// The batch number exists only as the name of an empty marker file,
        /// "&lt;batch&gt;.batch&lt;TID&gt;", in the Data folder. Renaming the file keeps exactly
        /// one marker per TID.
        /// </summary>
        private void UpdateBatch(string strBatchNum, string strTelbedorTID)
        {
            try
            {
                // The path already ends with a backslash and the paths below add another; Windows
                // path handling accepts the doubled separator.
                string strDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                // Only the first match is used, so a leftover extra marker for the same TID would
                // go unnoticed here.
                var oldfile = Directory.GetFiles(strDBPath, "*.batch" + strTelbedorTID);

                // With no Data folder, GetFiles throws DirectoryNotFoundException and the catch
                // logs it, because this method does not create the folder.
                if (oldfile.Length != 0)
                {
                    // The old marker is renamed instead of deleted and recreated, so there is no
                    // moment with no batch marker for the TID.
                    FileInfo objFileInfo = new FileInfo(oldfile[0]);
                    var strOldFilePath = objFileInfo.FullName;
                    string strNewFilePath = strDBPath + "\\" + strBatchNum + ".batch" + strTelbedorTID;
                    // File.Move throws IOException if the target name already exists; the catch
                    // logs it and the old marker stays.
                    File.Move(strOldFilePath, strNewFilePath);

                }
                else
                {
                    // The file is only created and closed; its contents are never read, because
                    // the batch number is its name.
                    StreamWriter file = new StreamWriter(strDBPath + "\\" + strBatchNum + ".batch" + strTelbedorTID);
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in UpdateBatch : " + ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the stored sequence of a TID to strSequenceNum whatever its current value, using
        /// the same rename-or-create scheme as UpdateBatch on "*.sequence&lt;TID&gt;" markers.
        /// </summary>
        private void UpdateSequence(string strSequenceNum, string strTelbedorTID)
        {
            try
            {
                string strDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                // The pattern ends with the whole TID, so a marker for a TID+POS key such as
                // "0000101" does not match a search for TID "00001".
                var oldfile = Directory.GetFiles(strDBPath, "*.sequence" + strTelbedorTID);

                if (oldfile.Length != 0)
                {
                    FileInfo objFileInfo = new FileInfo(oldfile[0]);
                    var strOldFilePath = objFileInfo.FullName;
                    string strNewFilePath = strDBPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTID;
                    // After a batch change this sets the marker to 000002, and GetSequence then
                    // reads 000002 and moves it on to 000003.
                    File.Move(strOldFilePath, strNewFilePath);
                }
                else
                {
                    StreamWriter file = new StreamWriter(strDBPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTID);
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in UpdateSequence : " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the stored sequence forward by one and renames the marker file to the new value.
        /// After 999999 it wraps to 000001. When no file exists, a 000001 file is created and
        /// 000001 is returned without moving forward, so the next call returns 000002.
        /// </summary>
        private string GetSequence(string strTelbedorTID)
        {
            string strSequenceNum = "000001";
            try
            {
                string strDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                // Creating the folder here keeps GetFiles from throwing on the first run, which
                // would otherwise send every call to the catch.
                if (!Directory.Exists(strDBPath))
                {
                    Directory.CreateDirectory(strDBPath);
                }

                // Only markers for this exact TID match, so each terminal has its own counter.
                var allfile = Directory.GetFiles(strDBPath, "*.sequence" + strTelbedorTID);

                if (allfile.Length != 0)
                {
                    FileInfo objFileInfo = new FileInfo(allfile[0]);
                    var fileName = objFileInfo.Name;
                    // The file name before the first dot is the six-digit number. A TID that
                    // contains a dot does not change this, because the number always comes first.
                    strSequenceNum = fileName.Remove(fileName.IndexOf('.'));

                    // long.Parse throws on a non-numeric prefix, and the catch then returns that
                    // prefix unchanged with the file not renamed.
                    long seqNum = long.Parse(strSequenceNum);
                    seqNum++;

                    // Sequence numbers are six digits, so 999999 + 1 wraps to 1, which is
                    // formatted as "000001".
                    if (seqNum >= 1000000)
                    {
                        seqNum = 1;
                    }

                    // For example, a stored 000041 becomes 42 and is padded to "000042".
                    strSequenceNum = seqNum.ToString().PadLeft(6, '0');

                    var strNewFilePath = strDBPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTID;
                    // The rename to the new number is how the counter is saved, so if it fails the
                    // number is returned but the stored value stays the same and the next call
                    // returns it again.
                    File.Move(strDBPath + "\\" + fileName, strNewFilePath);

                    log.Info(THREAD_ID + "SequenceNum  : " + strSequenceNum + " TID " + strTelbedorTID);

                }
                else
                {
                    // On the first run the new marker holds 000001 and the default 000001 is
                    // returned.
                    StreamWriter file = new StreamWriter(strDBPath + "\\" + "000001" + ".sequence" + strTelbedorTID);
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in GetSequence : " + ex.Message);
            }

            // When an error occurs, the value returned is whatever was parsed before it, or the
            // default 000001.
            return strSequenceNum;
        }

        /// <summary>
        /// Reads the batch number without changing it. A 000001 marker is created the first time.
        /// </summary>
        public string GetBatch(string strTelbedorTID)
        {
            // The default is returned both when the marker is newly created and when an exception
            // occurs.
            string strBatchNum = "000001";
            try
            {
                string strDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                if (!Directory.Exists(strDBPath))
                {
                    Directory.CreateDirectory(strDBPath);
                }

                // The search is for this TID's batch marker only, matching the name UpdateBatch
                // writes.
                var allfile = Directory.GetFiles(strDBPath, "*.batch" + strTelbedorTID);

                if (allfile.Length != 0)
                {
                    FileInfo objFileInfo = new FileInfo(allfile[0]);
                    var fileName = objFileInfo.Name;
                    // Everything before the first dot is the batch, so "000007.batch<TID>" gives
                    // "000007".
                    strBatchNum = fileName.Remove(fileName.IndexOf('.'));
                }
                else
                {
                    // Creating the marker here means a later UpdateBatch renames this file instead
                    // of creating a second one.
                    StreamWriter file = new StreamWriter(strDBPath + "\\" + "000001" + ".batch" + strTelbedorTID);
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in GetBatch : " + ex.Message);
            }

            return strBatchNum;
        }

        /// <summary>
        /// Fills both ref outputs for a first-time reversal and returns the current sequence of the
        /// terminal key built from AESDK_CONFIG.TERMINAL_ID followed by objRequest.POSID. There is
        /// no try block, so a null objRequest throws to the caller.
        /// </summary>
        private string RevrsalSequenceNumber(APITransDetails.TransRequest objRequest, ref string strReversal_Identifier, ref string strReversal_Reason)
        {
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In Reversal Transaction  ");
            /* Reversal_Identifier
	        “R” Repeat or Retry of Unsuccessful Reversal 
            “T” First Time Transmittal of the Reversal Request 
             */
            strReversal_Identifier = "T";
            // This reason code differs from the "201" set in BuildReversal.
            strReversal_Reason = "21";

            // A reversal reuses the current sequence without moving it forward, so it carries the
            // same number as the original.
            string SEQNO = GetSequenceReversal(AESDK_CONFIG.TERMINAL_ID + objRequest.POSID);
            // Both lines log the same value, because a reversal uses the original's sequence
            // number.
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Original Sequence No  " + SEQNO);
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Reversal Sequence No  " + SEQNO);
            return SEQNO;
        }

        /// <summary>
        /// Copies the TID's current sequence onto the TID+POS marker, creating that marker if it is
        /// missing. When there is a POS file but no TID file, indexing the TID array throws, and
        /// the catch returns 000001.
        /// </summary>
        public string GetSequenceForPos(string strTelbedorTID, string strTelbedorTIDPOS)
        {
            string strSequenceNum = "000001";
            try
            {
                // This method does not create the Data folder; if it is missing, GetFiles throws
                // and the catch returns 000001 without creating any marker.
                string strDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";

                var allfileTID = Directory.GetFiles(strDBPath, "*.sequence" + strTelbedorTID);
                var allfileTIDPOS = Directory.GetFiles(strDBPath, "*.sequence" + strTelbedorTIDPOS);

                // When the POS marker exists, it is renamed to the TID's current number so the POS
                // key follows the TID. For example, TID at 000045 and POS at 000040 gives a POS
                // marker 000045 and returns "000045".
                if (allfileTIDPOS.Length != 0)
                {
                    FileInfo objFileInfo = new FileInfo(allfileTID[0]);
                    var fileName = objFileInfo.Name;
                    strSequenceNum = fileName.Remove(fileName.IndexOf('.'));

                    FileInfo objFileInfoPOS = new FileInfo(allfileTIDPOS[0]);
                    var fileNamePOS = objFileInfoPOS.Name;

                    var strNewFilePath = strDBPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTIDPOS;
                    File.Move(strDBPath + "\\" + fileNamePOS, strNewFilePath);

                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "SequenceNum  : " + strSequenceNum + " TID " + strTelbedorTIDPOS);

                }
                else if (allfileTID.Length != 0 && allfileTIDPOS.Length == 0)
                {
                    FileInfo objFileInfo = new FileInfo(allfileTID[0]);
                    var fileName = objFileInfo.Name;
                    strSequenceNum = fileName.Remove(fileName.IndexOf('.'));

                    // The new POS marker copies the TID number; the TID marker itself is not
                    // changed.
                    StreamWriter file = new StreamWriter(strDBPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTIDPOS);
                    file.Close();

                }
                else
                {
                    // With neither marker present, only the POS marker is created, at 000001, and
                    // 000001 is returned.
                    StreamWriter file = new StreamWriter(strDBPath + "\\" + "000001" + ".sequence" + strTelbedorTIDPOS);
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                // The log text names GetSequence, though it comes from this method.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Exception in GetSequence : " + ex.Message);
            }

            return strSequenceNum;
        }

        /// <summary>
        /// Reads the sequence without moving it forward and never creates a file. It returns 000001
        /// when no marker exists.
        /// </summary>
        private string GetSequenceReversal(string strTelbedorTID)
        {
            string strSequenceNum = "000001";
            try
            {
                string strDBPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                // There is no directory check, so a missing Data folder ends in the catch and the
                // default 000001.
                var allfile = Directory.GetFiles(strDBPath, "*.sequence" + strTelbedorTID);

                if (allfile.Length != 0)
                {
                    FileInfo objFileInfo = new FileInfo(allfile[0]);
                    var fileName = objFileInfo.Name;
                    // The number is read from the file name only; no rename happens, so the stored
                    // value stays as it was.
                    strSequenceNum = fileName.Remove(fileName.IndexOf('.'));
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Exception in GetSequence : " + ex.Message);
            }

            return strSequenceNum;
        }

        /// <summary>
        /// Serialization to Json
        /// </summary>
        /// <param name="objCreate_Request"></param>
        /// <returns></returns>
        public string GetJsonRequestFromObject(object objCreate_Request, int inThreadID)
        {
            try
            {
                // Null properties are left out of the JSON, so fields a request does not set, such
                // as the reversal fields on a normal transaction, are not sent as null.
                JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
                serializerSettings.NullValueHandling = NullValueHandling.Ignore;
                string strHostRequestInJSON = JsonConvert.SerializeObject(objCreate_Request, serializerSettings);
                
                return strHostRequestInJSON;
            }
            catch (Exception ex)
            {
                // On failure the exception is logged and the empty string below is returned, which
                // callers get instead of an exception.
                Logger.Write_Fatal_Log("Exception in GetJsonRequestFromObject : " + ex.Message, inThreadID, log);
            }

            return string.Empty;
        }

        /// <summary>
        /// There is no try block here, so invalid JSON throws to the caller, and the text "null"
        /// returns a null object.
        /// </summary>
        private HostResponse Deserialize_JSON_Host_Response(string strHostResponse)
        {
            HostResponse objHostResponse = null;
            objHostResponse = JsonConvert.DeserializeObject<HostResponse>(strHostResponse);
            return objHostResponse;
        }

        /// <summary>
        /// Works like Deserialize_JSON_Host_Response for the ClGaldeNoResponse type, with the same
        /// behavior on invalid input and on null.
        /// </summary>
        public ClGaldeNoResponse Deserialize_JSON_GaldeNo_Response(string strHostResponse)
        {
            ClGaldeNoResponse objGaldeNoRes = null;
            objGaldeNoRes = JsonConvert.DeserializeObject<ClGaldeNoResponse>(strHostResponse);
            return objGaldeNoRes;
        }

        /// <summary>
        /// Returns the raw host reply, whose first 0x1C-separated field is a status: replies
        /// containing "02" or "03" followed by 0x1C are treated as failures that need a reversal, a
        /// quick "01" reply as grounds to try the secondary, and "00" as a JSON reply read by
        /// GetConnectionStatusFromHTTPCode.
        /// </summary>
        private string DoHostCommunication(string str_Primary_JSON_Request, string str_Secondary_JSON_Request, string str_Reversal_JSON_Request, string str_Hex_Request, int intClientID)
        {
            log.Info(THREAD_ID + "In DoHostCommunication...");

            string strHostResponse = string.Empty;
            // AUTH_TIME_OUT is in seconds, so 30 gives a total budget of 30000 ms for the primary
            // and the secondary together.
            int intActualTimout = AESDK_CONFIG.AUTH_TIME_OUT * 1000;
            // The start time is taken before the probe, so the elapsed time measured below
            // includes time spent in CheckHostConnection.
            DateTime dtHostConnStart = DateTime.Now;
            DateTime dtHostConnEnd;
            TimeSpan tsDifference;
            // strResponse is only a copy of a failing reply kept for the log lines.
            string strResponse = string.Empty;

            try
            {
                // The probe runs only when one of the two status flags is empty. Both flags are
                // cleared at the end of each call, so in practice every call probes again.
                if (string.IsNullOrEmpty(strPrimaryURLisConnected) || string.IsNullOrEmpty(strSecondaryURLisConnected))
                {
                    CheckHostConnection(intClientID);
                }

                // The resolved URLs fall back to the configured ones when the probe left them
                // empty. Without this, the request would be sent to an empty address.
                gstrNewPrimaryURL = string.IsNullOrEmpty(gstrNewPrimaryURL) ? gstrPrimaryURL : gstrNewPrimaryURL;
                gstrNewSecondaryURL = string.IsNullOrEmpty(gstrNewSecondaryURL) ? gstrSecondaryURL : gstrNewSecondaryURL;

                // Only the exact string "YES" counts as connected; an empty or other value falls
                // through to the secondary or to the failure reply.
                if (strPrimaryURLisConnected == "YES")
                {
                    log.Info(THREAD_ID + "Connecting to primary server...");
                    strHostResponse = objHostComunicator.ProcessHostRequest(str_Primary_JSON_Request, gstrNewPrimaryURL, intActualTimout, intClientID, 0);
                    dtHostConnEnd = DateTime.Now;
                    // The elapsed time is measured once here and then used both to judge a quick
                    // failure and to size the secondary's timeout.
                    tsDifference = dtHostConnEnd.Subtract(dtHostConnStart);

                    // A failed primary response still goes to the secondary, but only after the
                    // reversal is recorded. The original request is then settled by reversal even
                    // if the secondary later succeeds.
                    if (strHostResponse.Contains("02\u001C") || strHostResponse.Contains("03\u001C"))
                    {
                        // A second failure on the secondary in the same call adds one more, so one
                        // call can move the counter by two.
                        intHostConnectFailuerCounter++;

                        // Equal primary and secondary requests mean this is not a new transaction,
                        // so nothing is queued for reversal.
                        if (str_Primary_JSON_Request != str_Secondary_JSON_Request)
                        {
                            strResponse = strHostResponse;
                            log.Info(GlobalVar.gThreadNo(1) + "In Reversal handling , strHostResponse  response: - " + strResponse);
                            log.Info(GlobalVar.gThreadNo(1) + "GOING FOR REVERSAL-");
                            //*** Save request as reversal ***
                            try
                            {
                                SaveReversalinDB(str_Hex_Request, 1, str_Primary_JSON_Request, str_Reversal_JSON_Request, intClientID);
                            }
                            catch (Exception ex)
                            {
                                log.Error(THREAD_ID + "Primary-Exception in Saving Reversal in DB : " + ex.Message);
                            }
                        }

                        // The secondary is probed again here, because CheckHostConnection leaves
                        // its flag and resolved URL unset whenever the primary was reachable.
                        CheckSecondaryHostConnection(intClientID);

                        // A quick failure means the "01" reply came back before PRIMARY_TIME_OUT
                        // plus 1000, compared directly with milliseconds: with PRIMARY_TIME_OUT
                        // 5000, a reply after 3200 ms passes (3200 < 6000). A listed status code
                        // alone also passes, without checking the secondary flag.
                        if (GetConnectionStatusFromHTTPCode(strHostResponse, intClientID) == 1 || (strHostResponse.Contains("01\u001C") && tsDifference.TotalMilliseconds < ((AESDK_CONFIG.PRIMARY_TIME_OUT) + 1000) && strSecondaryURLisConnected == "YES"))
                        {
                            // The secondary gets only the time the primary did not use. For
                            // example, with AUTH_TIME_OUT 30 and 12000 ms spent on the primary,
                            // the secondary gets 18000 ms.
                            strHostResponse = objHostComunicator.ProcessHostRequest(str_Secondary_JSON_Request, gstrNewSecondaryURL, Convert.ToInt32(intActualTimout - tsDifference.TotalMilliseconds), intClientID, 0);

                            if (strHostResponse.Contains("02\u001C") || strHostResponse.Contains("03\u001C"))
                            {
                                // For example, primary and secondary both failing moves the
                                // counter from 0 to 2, so one more counted failure reaches 3 and
                                // triggers the swap below.
                                intHostConnectFailuerCounter++;

                                if (str_Primary_JSON_Request != str_Secondary_JSON_Request)
                                {
                                    strResponse = strHostResponse;
                                    log.Info(GlobalVar.gThreadNo(1) + "In Reversal handling , strHostResponse  response: - " + strResponse);
                                    log.Info(GlobalVar.gThreadNo(1) + "GOING FOR REVERSAL-");
                                    //*** Save request as reversal ***
                                    try
                                    {
                                        // The secondary request is queued as well, so one call can
                                        // leave two reversal entries.
                                        SaveReversalinDB(str_Hex_Request, 1, str_Secondary_JSON_Request, str_Reversal_JSON_Request , intClientID);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(THREAD_ID + "Exception in Saving Reversal in DB : " + ex.Message);
                                    }
                                }
                            }
                        }
                    }
                    else if (GetConnectionStatusFromHTTPCode(strHostResponse, intClientID) == 1 || (strHostResponse.Contains("01\u001C") && tsDifference.TotalMilliseconds < ((AESDK_CONFIG.PRIMARY_TIME_OUT) + 1000)))
                    {
                        // The secondary is probed again for the same reason as in the failure
                        // branch above.
                        CheckSecondaryHostConnection(intClientID);

                        if (strSecondaryURLisConnected == "YES")
                        {
                            // Falling back itself counts as a failure, even when the secondary
                            // then succeeds.
                            intHostConnectFailuerCounter++;
                            log.Info(THREAD_ID + "Primary server not reachable(" + tsDifference.TotalMilliseconds + "), Retrying on Secondary server...");

                            // The secondary gets the unused part of the budget, sized in the same
                            // way as the retry above.
                            strHostResponse = objHostComunicator.ProcessHostRequest(str_Secondary_JSON_Request, gstrNewSecondaryURL, Convert.ToInt32(intActualTimout - tsDifference.TotalMilliseconds), intClientID, 0);

                            if (strHostResponse.Contains("02\u001C") || strHostResponse.Contains("03\u001C"))
                            {
                                intHostConnectFailuerCounter++;

                                if (str_Primary_JSON_Request != str_Secondary_JSON_Request)
                                {
                                    strResponse = strHostResponse;
                                    log.Info(THREAD_ID + "In Reversal handling , strHostResponse  response: - " + strResponse);
                                    log.Info(THREAD_ID + "GOING FOR REVERSAL-");
                                    //*** Save request as reversal ***
                                    try
                                    {
                                        SaveReversalinDB(str_Hex_Request, 1, str_Secondary_JSON_Request, str_Reversal_JSON_Request , intClientID);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(THREAD_ID + "Exception in Saving Reversal in DB : " + ex.Message);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a reachable secondary the counter is reset, so the URLs are
                            // not swapped.
                            intHostConnectFailuerCounter = 0;
                        }
                    }
                    else
                    {
                        // A success or a slow failure resets the counter. For example, an "01"
                        // reply after 7000 ms with PRIMARY_TIME_OUT 5000 is not retried (7000 ≥
                        // 6000) and is returned as is.
                        intHostConnectFailuerCounter = 0;
                    }

                    // Three counted failures in a row trigger the swap. A success resets the
                    // counter through the else branches.
                    if (intHostConnectFailuerCounter > 2)
                    {
                        // Only the configured URLs swap places; the resolved gstrNew URLs are
                        // refreshed when the next call probes through CheckHostConnection.
                        intHostConnectFailuerCounter = 0;
                        string strTempURL = gstrPrimaryURL;
                        gstrPrimaryURL = gstrSecondaryURL;
                        gstrSecondaryURL = strTempURL;
                        log.Info(THREAD_ID + "======Make Secondary URL as Primary URL======" );

                        // The flag keeps more than one timer thread from being started.
                        // CheckHostConnectivity clears it on each tick.
                        if (GlobalVar.G_FLG_HOST_CONNECTIVITY_CHECK_TIMER_STARTED == false)
                        {
                            // The timer is stopped before the new thread starts it again, so the
                            // hourly interval restarts from now.
                            tmrHostConnectivityChecker.Stop();
                            // StartHostConnectivityChecker adds another Elapsed handler every time
                            // it runs, so each new start also adds another handler to the same
                            // timer.
                            var startTimerThread = new System.Threading.ThreadStart(() => StartHostConnectivityChecker());
                            // A background thread does not keep the process alive when the main
                            // threads exit.
                            var timerThread = new System.Threading.Thread(startTimerThread);
                            timerThread.IsBackground = true;
                            timerThread.Start();

                            // The flag is set after the thread starts, so it stays set until the
                            // next timer tick clears it.
                            GlobalVar.G_FLG_HOST_CONNECTIVITY_CHECK_TIMER_STARTED = true;
                        }
                        else
                        {
                            log.Info(THREAD_ID + "=====Host connectivity check timer is already running=====");
                        }
                    }
                }
                else if (strSecondaryURLisConnected == "YES")
                {
                    log.Info(THREAD_ID + "Primary host not reachable, retrying on secondary server... ");
                    // This branch sends the primary request body to the secondary URL, because the
                    // primary was never tried.
                    strHostResponse = objHostComunicator.ProcessHostRequest(str_Primary_JSON_Request, gstrNewSecondaryURL, intActualTimout, intClientID, 0);

                    // Failures counted in this branch lead to a swap only in a later call through
                    // the primary branch, where the counter is tested.
                    if (strHostResponse.Contains("02\u001C") || strHostResponse.Contains("03\u001C"))
                    {
                        intHostConnectFailuerCounter++;

                        if (str_Primary_JSON_Request != str_Secondary_JSON_Request)
                        {
                            strResponse = strHostResponse;
                            log.Info(THREAD_ID + "In Reversal handling , strHostResponse  response: - " + strResponse);
                            log.Info(THREAD_ID + "GOING FOR REVERSAL-");
                            //*** Save request as reversal ***
                            try
                            {
                                SaveReversalinDB(str_Hex_Request, 1, str_Primary_JSON_Request, str_Reversal_JSON_Request , intClientID);
                            }
                            catch (Exception ex)
                            {
                                log.Error(THREAD_ID + "Exception in Saving Reversal in DB : " + ex.Message);
                            }
                        }
                    }
                }
                else
                {
                    log.Info(THREAD_ID + "Both primary and secondary server not reachable.");
                    // The synthetic reply uses the same "01" marker as a connection failure, so
                    // callers handle both cases alike; the failure counter is not changed.
                    strHostResponse = "01\u001C";
                }

                // The flags are cleared so the next call probes the hosts again.
                strPrimaryURLisConnected = string.Empty;
                strSecondaryURLisConnected = string.Empty;

                return strHostResponse;
            }
            catch (Exception ex)
            {
                // This path returns without clearing the status flags, so if both were set the
                // next call skips the probe and reuses them.
                log.Error(THREAD_ID + "Exception in DoHostCommunication :=>" + ex);
                return strHostResponse;
            }
        }

        /// <summary>
        /// Returns 1 when the response's status code means the secondary should be tried, and 0
        /// otherwise. This includes unknown codes, parse failures and any exception. A response
        /// beginning "00" followed by the 0x1C separator holds the JSON body from index 3 onward,
        /// and its responseCode is used. Otherwise the second separated field is the code.
        /// </summary>
        private int GetConnectionStatusFromHTTPCode(string strHostResponse, int intClientNo)
        {
            string strResponseCode = string.Empty;
            try
            {
                // A null reply makes Split throw NullReferenceException before the empty check
                // below, and the catch returns 0.
                string[] strArrayOfRes = strHostResponse.Split('\x1c');

                // An empty reply splits into one empty field, so it goes to the else branch, which
                // throws on index 1 and returns 0.
                if ((!string.IsNullOrEmpty(strHostResponse)) && (strArrayOfRes[0].Equals("00")))
                {
                    HostResponse objHostResponse = null;
                    // Substring(3) skips the "00" status and the separator. For example, "00" +
                    // 0x1C + {"responseCode":"503"} yields "503", which maps to 1.
                    objHostResponse = JsonConvert.DeserializeObject<HostResponse>(strHostResponse.Substring(3));                    
                    // A null result leaves the code empty, which falls to the default case and
                    // returns 0.
                    if (objHostResponse != null) strResponseCode = objHostResponse.responseCode;                    
                }
                else
                {
                    // A response without a separator throws IndexOutOfRange here, and the catch
                    // returns 0.
                    strResponseCode = strArrayOfRes[1];
                }

                // "000" and every code not listed return 0, so only the codes below lead
                // DoHostCommunication to try the secondary.
                switch (strResponseCode)
                {
                    case "000": //0
                        return 0;

                    case "400": //1
                        log.Info(THREAD_ID + "HTTP Status Received => Bad Request.");
                        return 1;

                    case "401": //2
                        log.Info(THREAD_ID + "HTTP Status Received => Unauthorized.");
                        return 1;

                    case "402": //3
                        log.Info(THREAD_ID + "HTTP Status Received => Payment Required.");
                        return 1;

                    case "403": //4
                        log.Info(THREAD_ID + "HTTP Status Received => Forbidden.");
                        return 1;

                    case "404": //5
                        log.Info(THREAD_ID + "HTTP Status Received => Not Found.");
                        return 1;

                    case "405": //6
                        log.Info(THREAD_ID + "HTTP Status Received => Method Not Allowed.");
                        return 1;

                    case "406": //7
                        log.Info(THREAD_ID + "HTTP Status Received => Not Acceptable.");
                        return 1;

                    case "407": //8
                        log.Info(THREAD_ID + "HTTP Status Received => Proxy Authentication Required.");
                        return 1;

                    case "408": //9
                        log.Info(THREAD_ID + "HTTP Status Received => Request Timeout.");
                        return 1;

                    case "409": //10
                        log.Info(THREAD_ID + "HTTP Status Received => Conflict.");
                        return 1;

                    case "410": //11
                        log.Info(THREAD_ID + "HTTP Status Received => Gone.");
                        return 1;

                    case "411": //12
                        log.Info(THREAD_ID + "HTTP Status Received => Length Required.");
                        return 1;

                    case "412": //13
                        log.Info(THREAD_ID + "HTTP Status Received => Precondition Failed.");
                        return 1;

                    case "413": //14
                        log.Info(THREAD_ID + "HTTP Status Received => Request Entity Too Large.");
                        return 1;

                    case "414": //15
                        log.Info(THREAD_ID + "HTTP Status Received => Request-URI Too Long.");
                        return 1;

                    case "415": //16
                        log.Info(THREAD_ID + "HTTP Status Received => Unsupported Media Type.");
                        return 1;

                    case "416": //17
                        log.Info(THREAD_ID + "HTTP Status Received => Requested Range Not Satisfiable.");
                        return 1;

                    case "417": //18
                        log.Info(THREAD_ID + "HTTP Status Received => Expectation Failed.");
                        return 1;

                    case "418": //19
                        log.Info(THREAD_ID + "HTTP Status Received => I'm a teapot.");
                        return 1;

                    case "421": //20
                        log.Info(THREAD_ID + "HTTP Status Received => Misdirected Request.");
                        return 1;

                    case "422": //21
                        log.Info(THREAD_ID + "HTTP Status Received => Unprocessable Entity."); //WebDAV; RFC 4918
                        return 1;

                    case "423": //22
                        log.Info(THREAD_ID + "HTTP Status Received => Locked."); //WebDAV; RFC 4918
                        return 1;

                    case "424": //23
                        log.Info(THREAD_ID + "HTTP Status Received => Failed Dependency."); //WebDAV; RFC 4918
                        return 1;

                    case "426": //24
                        log.Info(THREAD_ID + "HTTP Status Received => Upgrade Required.");
                        return 1;

                    case "428": //25
                        log.Info(THREAD_ID + "HTTP Status Received => Precondition Required."); // RFC 6585                        
                        return 1;

                    case "429": //26
                        log.Info(THREAD_ID + "HTTP Status Received => Too Many Requests."); // RFC 6585                        
                        return 1;

                    case "431": //27
                        log.Info(THREAD_ID + "HTTP Status Received => Request Header Fields Too Large."); // RFC 6585                        
                        return 1;

                    case "451": //28
                        log.Info(THREAD_ID + "HTTP Status Received => Unavailable For Legal Reasons.");
                        return 1;

                    case "500": //29
                        log.Info(THREAD_ID + "HTTP Status Received => Internal Switch Error.");
                        return 1;

                    case "501": //30
                        log.Info(THREAD_ID + "HTTP Status Received => Not Implemented.");
                        return 1;

                    case "502": //31
                        log.Info(THREAD_ID + "HTTP Status Received => Bad Gateway.");
                        return 1;

                    case "503": //32
                        log.Info(THREAD_ID + "HTTP Status Received => Service Unavailable.");
                        return 1;

                    case "504": //33
                        log.Info(THREAD_ID + "HTTP Status Received => Gateway Timeout.");
                        return 1;

                    case "505": //34
                        log.Info(THREAD_ID + "HTTP Status Received => HTTP Version Not Supported.");
                        return 1;

                    case "506": //35
                        log.Info(THREAD_ID + "HTTP Status Received => Variant Also Negotiates.");
                        return 1;

                    case "507": //36
                        log.Info(THREAD_ID + "HTTP Status Received => Insufficient Storage.");
                        return 1;

                    case "508": //37
                        log.Info(THREAD_ID + "HTTP Status Received => Loop Detected.");
                        return 1;

                    case "510": //38
                        log.Info(THREAD_ID + "HTTP Status Received => Not Extended.");
                        return 1;

                    case "511": //39
                        log.Info(THREAD_ID + "HTTP Status Received => Network Authentication Required.");
                        return 1;

                    case "512": //40
                        log.Info(THREAD_ID + "Host Status Received => PLEASE TRY AGAIN 512.");
                        return 1;

                    case "561": //41
                        log.Info(THREAD_ID + "Host Status Received => PLEASE TRY AGAIN 561.");
                        return 1;

                    case "351": //42
                        log.Info(THREAD_ID + "Host Status Received => PLEASE TRY AGAIN 351.");
                        return 1;

                    // Host status codes that are not HTTP codes are handled like the HTTP errors
                    // and also return 1.
                    case "478":
                        log.Info(THREAD_ID + "Host Status Received => PLEASE TRY AGAIN 478.");
                        return 1;

                    case "597":
                        log.Info(THREAD_ID + "Host Status Received => No Response from Processor.");
                        return 1;

                    case "228":
                        log.Info(THREAD_ID + "Host Status Received => Processor not reachable.");
                        return 1;

                    case "345":
                        log.Info(THREAD_ID + "Host Status Received => HSM NOT REACHABLE.");
                        return 1;

                    case "346":
                        log.Info(THREAD_ID + "Host Status Received => HSM FAILED TO RESPONSE.");
                        return 1;

                    // An empty code from a failed parse also lands here and is logged as not in
                    // the list.
                    default:
                        log.Info(THREAD_ID + "HTTP Status " + strResponseCode + " not in list, sending default value => 0.");
                        return 0;
                }

            }
            catch (Exception ex)
            {
                log.Info(THREAD_ID + "Exception occurred in GetConnectionStatusFromHTTPCode - " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Probes the primary first and checks the secondary only when the primary is down. This
        /// leaves the secondary flag empty whenever the primary is up.
        /// </summary>
        public void CheckHostConnection(int intClientNo)
        {
            try
            {
                string strServerURLtoConnect = string.Empty;

                // CheckDNSServer reports "YES" when the host answers and returns through the out
                // parameter the URL to use for sending.
                strPrimaryURLisConnected = objHostComunicator.CheckDNSServer(gstrPrimaryURL, out strServerURLtoConnect, intClientNo);

                if (strPrimaryURLisConnected == "YES")
                {
                    // Only the primary's resolved URL is updated on this path; the secondary flag
                    // keeps whatever value it had, which is empty after DoHostCommunication clears
                    // it.
                    gstrNewPrimaryURL = strServerURLtoConnect;
                    log.Info(THREAD_ID + "PrimaryURlConnected = " + strPrimaryURLisConnected + " not checking for secondary");
                }
                else
                {
                    strSecondaryURLisConnected = objHostComunicator.CheckDNSServer(gstrSecondaryURL, out strServerURLtoConnect, intClientNo);
                    // The secondary's resolved URL is taken from the out parameter whatever the
                    // probe result is.
                    gstrNewSecondaryURL = strServerURLtoConnect;
                    log.Info(THREAD_ID + "PrimaryURlConnected = " + strPrimaryURLisConnected + ", SecondaryURlConnected = " + strSecondaryURLisConnected);
                }
            }
            catch (Exception ex)
            {
                log.Fatal(THREAD_ID + "CheckHostConnection - Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Probes only the secondary, overwriting its flag and resolved URL; DoHostCommunication
        /// calls it just before deciding on a retry, so the decision uses a fresh result.
        /// </summary>
        private void CheckSecondaryHostConnection(int intClientNo)
        {
            try
            {
                string strServerURLtoConnect = string.Empty;

                strSecondaryURLisConnected = objHostComunicator.CheckDNSServer(gstrSecondaryURL, out strServerURLtoConnect, intClientNo);
                gstrNewSecondaryURL = strServerURLtoConnect;
                log.Info(THREAD_ID + "PrimaryURlConnected = " + strPrimaryURLisConnected + ", SecondaryURlConnected = " + strSecondaryURLisConnected);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "CheckHostConnection - Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the failover timer: each tick runs CheckHostConnectivity, which may swap the URLs
        /// back. DoHostCommunication calls it on a background thread after a failover swap.
        /// </summary>
        public void StartHostConnectivityChecker()
        {
            try
            {
                tmrHostConnectivityChecker.Elapsed += new System.Timers.ElapsedEventHandler(CheckHostConnectivity);
                // 3600000 ms = 60 min × 60 s × 1000.
                tmrHostConnectivityChecker.Interval = 3600000;   //In milliseconds i.e. 60 minutes
                // Start() sets Enabled to true as well, so the two lines leave the timer in the
                // same running state.
                tmrHostConnectivityChecker.Enabled = true;
                tmrHostConnectivityChecker.Start();

                Logger.Write_Info_Log("HostConnectivityChecker Timer started", 1, log);
            }
            catch (Exception objException)
            {
                Logger.Write_Error_Log("StartHostConnectivityChecker - Exception : " + objException.Message, 1, log);
            }
        }

        /// <summary>
        /// Runs on each timer tick. If the configured SERVICE_URL answers and differs from the
        /// current primary, the two URLs are swapped back, which undoes the failover swap.
        /// </summary>
        private void CheckHostConnectivity(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Clearing the flag here lets a later failover start the checker again.
                GlobalVar.G_FLG_HOST_CONNECTIVITY_CHECK_TIMER_STARTED = false;

                // SERVICE_URL is the configured primary address, used to test whether the original
                // primary has come back.
                string tmpgstrPrimaryURL = Convert.ToString(AESDK_CONFIG.SERVICE_URL);
                string strServerURLtoConnect = string.Empty;

                // Thread number 1 is passed only for logging, since a timer tick is not tied to a
                // client.
                string strPrimaryURLConnectionResult = objHostComunicator.CheckDNSServer(tmpgstrPrimaryURL, out strServerURLtoConnect, 1);

                // Only a "YES" result can lead to a swap; any other result leaves both URLs as
                // they are until the next tick.
                if (strPrimaryURLConnectionResult == "YES") //Primary and secondary server are always different
                {
                    //To make sure only if primary ip is changed in config file then swap primary and secondary.
                    if (tmpgstrPrimaryURL != gstrPrimaryURL)
                    {
                        // For example, after a failover gstrPrimaryURL holds the former secondary,
                        // which differs from SERVICE_URL, so the swap restores SERVICE_URL as
                        // primary; if no failover happened the two match and nothing changes. The
                        // timer is not stopped here, so later ticks repeat the check.
                        Logger.Write_Info_Log("Primary server is up now, reset primary service url from secondary URL to Primary URL.", 1, log);
                        string tmpgstrPrimaryURLToUpdate = gstrPrimaryURL;
                        gstrPrimaryURL = gstrSecondaryURL;
                        gstrSecondaryURL = tmpgstrPrimaryURLToUpdate;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed tick is only logged; the timer keeps running and the next tick tries
                // again.
                Logger.Write_Error_Log("CheckHostConnectivity - Exception : " + ex.Message, 1, log);
            }
        }
    }
}
