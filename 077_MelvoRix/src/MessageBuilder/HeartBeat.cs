/*
 * Handles heartbeat packets that the PED sends for store-and-forward traffic and answers each with
 * an Alive JSON holding packet type, ticket number, status code and status text. ProcessRequest
 * deserializes the packet and passes it to ProcessParallelSnfData together with the static
 * StrHBRequestTicketNumber. That field remembers the last request and the statuses already logged,
 * so repeated heartbeats are not logged again. Packet types are grouped into status queries,
 * delete confirmations, requests to store and requests only to log. Each group calls SnfDbHandler
 * and then BuildAliveResponse. While AesdkVariable.IsSnFProcessRunning is set, every packet is
 * answered with status 002 instead.
 */
using System;
using log4net;
using Newtonsoft.Json;
using ServiceProvider;
using ServiceProvider.HostApiManager;
using ServiceProvider.SnfManager;
using System.Reflection;
using UtilityManager;
using UtilityManager.SecurityManager;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Heartbeat body; StoreAndForwardRequest carries the queued host request and is read only by
    /// the store and log branches.
    /// </summary>
    public class HeartBeat
    {
        /// <summary>
        /// Screen ID
        /// </summary>
        public String ScreenID { get; set; }
        /// <summary>
        /// Ticket number
        /// </summary>
        public String TicketNumber { get; set; }
        /// <summary>
        /// Packet type
        /// </summary>
        public String PacketType { get; set; }
        /// <summary>
        /// Event Type
        /// </summary>
        public String EventType { get; set; }
        /// <summary>
        /// Store and forward request
        /// </summary>
        public StoreAndForwardRequest StoreAndForwardRequest { get; set; }
    }

    /// <summary>
    /// Serves as both handler and request envelope, so the HeartBeat property name is the root JSON
    /// key of an incoming packet.
    /// </summary>
    public class HeartBeatJson : MessageBase
    {
        /// <summary>
        /// Heartbeat request
        /// </summary>
        public HeartBeat HeartBeat { get; set; }
        /// <summary>
        /// Is print log
        /// </summary>
        public bool IsPrintLog { get; set; }
        /// <summary>
        /// Log handler
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Request Validation
        /// </summary>
        public static string StrHBRequestTicketNumber = string.Empty;
        /// <summary>
        /// Process HeartBeat Request
        /// </summary>
        /// <param name="strRequest"></param>
        /// <returns></returns>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            // Stays empty if deserialization throws; ProcessParallelSnfData itself answers with
            // the bare {"Alive"} text on its own errors.
            string strResponse = string.Empty;
            try
            {
                HeartBeatJson objHearbeatRequest = JsonConvert.DeserializeObject<HeartBeatJson>(strRequest);

                // The static field is passed by ref, so every instance and thread reads and
                // overwrites the same dedupe text.
                strResponse = ProcessParallelSnfData(objHearbeatRequest, intThreadId, strRequest, ref StrHBRequestTicketNumber);
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessRequest [ProcessParallelSnf] Request: " + ex.Message);
            }
            return strResponse;
        }

        /// <summary>
        /// Method will process ParallelSnf data
        /// </summary>
        /// <param name="objHeartBeatJson"></param>
        /// <param name="intThreadId"></param>
        /// <param name="strRequest"></param>
        /// <param name="strHBRequestTicketNumber"></param>
        /// <returns></returns>
        public string ProcessParallelSnfData(HeartBeatJson objHeartBeatJson, int intThreadId, string strRequest, ref string strHBRequestTicketNumber)
        {
            // Every branch returns its own response; the error path and packets that match no
            // group return the bare {"Alive"} text.
            string strJsonResponse = string.Empty;
            try
            {
                SnfDbHandler objSnfDbHandler = new SnfDbHandler();

                TidSetup objResponse = new TidSetup();
                // The same AliveJson is filled in by BuildAliveResponse for whichever branch runs.
                AliveJson objAliveJsonResponse = new AliveJson();
                objAliveJsonResponse.Alive = new Alive();

                string strPayload = string.Empty;
                string strPacketType = string.Empty;
                string strEventType = string.Empty;
                string strTicketnumber = string.Empty;
                string strscreenID = string.Empty;
                string EncryptionFlag = string.Empty;
                string strtxnDateTime = string.Empty;
                string strMessageType = string.Empty;
                string strformFactorId = string.Empty;
                string strHostRequest = string.Empty;
                string sPendingRequest = string.Empty;
                string sPacketName = string.Empty;

                // A body without HeartBeat makes these reads throw, and the catch answers
                // {"Alive"}.
                strPacketType = objHeartBeatJson.HeartBeat.PacketType;
                strEventType = objHeartBeatJson.HeartBeat.EventType;
                strTicketnumber = objHeartBeatJson.HeartBeat.TicketNumber;
                strscreenID = objHeartBeatJson.HeartBeat.ScreenID;
                // The raw request text is searched case-sensitively for this exact spelling, even
                // though the object is already deserialized. When that spelling is absent,
                // sPendingRequest stays empty and the store and log branches act as if no request
                // came.
                if (strRequest.Contains("StoreAndforwardRequest"))
                {
                    sPendingRequest = JsonHelper.SerializeJson(objHeartBeatJson.HeartBeat.StoreAndForwardRequest, true, false);
                }
                else
                {
                    sPendingRequest = string.Empty;
                }

                sPacketName = objSnfDbHandler.GetPacketTypeName(strPacketType ,intThreadId);
                // print request
                if (!strHBRequestTicketNumber.Contains(strRequest))
                {
                    strHBRequestTicketNumber = strRequest;
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + string.Empty);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***PED TO ADK Request*** : #Offline Ticket Number : " + strTicketnumber + " ,Packet Type : " + strPacketType + "-" + sPacketName);                    
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***Store and Forward Data Received*** : #Offline Ticket Number : " + strTicketnumber + " ,Packet Type : " + strPacketType + "-" + sPacketName);
                }
                // While a store-and-forward run is in progress the whole dispatch below is
                // skipped, and the packet is answered with 002 at the end.
                if (!AesdkVariable.IsSnFProcessRunning)
                {
                    // Status-query packets: the status stored for the ticket is looked up and
                    // returned.
                    if (strPacketType == "01" || strPacketType == "04" || strPacketType == "07" || strPacketType == "10" || strPacketType == "13" 
                        || strPacketType == "21" || strPacketType == "25" || strPacketType == "29" || strPacketType == "34")
                    {
                        // Normal/Timeout/Batch Upload
                        if (strPacketType == "04") // Batch Upload
                            strTicketnumber = "S" + strTicketnumber;

                        var sStatusMessage = objSnfDbHandler.CheckOfflineTicketNoAndGetStatusFromDb(strTicketnumber, intThreadId);

                        // The status string must be code, separator, text; without a separator,
                        // responseArr[1] throws and the catch answers {"Alive"}.
                        string[] responseArr = sStatusMessage.Split(Constants.Char28);

                        // print response
                        if (!strHBRequestTicketNumber.Contains(responseArr[1]))
                        {
                            strHBRequestTicketNumber = strHBRequestTicketNumber + Constants.Char28 + responseArr[1];

                            Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***ADK TO PED Response*** : #Offline Ticket Number : " + strTicketnumber + " ,Request Status : " + responseArr[0] + ", Request Status Text : " + responseArr[1]);                            
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + string.Empty);
                        }
                        strJsonResponse = BuildAliveResponse(strPacketType, strTicketnumber, responseArr[0], responseArr[1], objAliveJsonResponse, intThreadId);

                        return strJsonResponse;
                    }
                    else if (strPacketType == "03" || strPacketType == "06" || strPacketType == "09" || strPacketType == "12" || strPacketType == "15" 
                        || strPacketType == "23" || strPacketType == "27" || strPacketType == "31" || strPacketType == "36")
                    {
                        // Delete confirmation
                        if (strPacketType == "06")
                            strTicketnumber = "S" + strTicketnumber;

                        // Delete confirmations move the ticket's record from uploaded to deleted.
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***Heartbeat Packet with Delete Confirmation Request Received from PED***");

                        // A true result is answered with 004 DELETE CONFIRM; false gets the bare
                        // {"Alive"} text with no status.
                        bool bResult = objSnfDbHandler.ModifyStatusUploadedToDeleted(strTicketnumber, intThreadId);

                        if (bResult)
                        {
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***ADK TO PED Response*** : Offline Ticket Number : " + strTicketnumber +
                                " ,Request Status : 004, Request Status Text : DELETE CONFIRM");
                            strJsonResponse = BuildAliveResponse(strPacketType, strTicketnumber, "004", "DELETE CONFIRM", objAliveJsonResponse, intThreadId);
                        }
                        else
                        {
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "No record to delete ,Status : " + bResult.ToString());
                            strJsonResponse = "{\"Alive\"}";
                        }
                        return strJsonResponse;
                    }
                    else if (strPacketType == "02" || strPacketType == "05" || strPacketType == "08" || strPacketType == "11" || strPacketType == "14"
                        || strPacketType == "22" || strPacketType == "26" || strPacketType == "30" || strPacketType == "33" || strPacketType == "38" || strPacketType == "35")
                    {
                        // Heartbeat with request
                        if (strPacketType == "05") // Batch Upload
                            strTicketnumber = "S" + strTicketnumber;

                        // Packets in this group carry a transaction that must be stored for later
                        // upload unless it is already stored.
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***Heartbeat Packet with Request Received from PED***");

                        // True here means the ticket is already in the database and is answered
                        // 005 SAVED. False means it is new: it is inserted if the packet carries a
                        // request, otherwise the answer is 008 BAD REQUEST.
                        bool isValidTicNo = objSnfDbHandler.CheckOflineTicketNumInDb(strTicketnumber, intThreadId);

                        // #Offline Ticket Duplicate and Failed in the Process
                        if (!isValidTicNo)
                        {
                            if (!string.IsNullOrEmpty(sPendingRequest))
                            {
                                strformFactorId = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.formFactorId;
                                EncryptionFlag = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.encryptionFlag;
                                strtxnDateTime = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.txnDateTime;
                                // The payload's literal STX and ETX markers are removed before it
                                // goes to the database layer, while strHostRequest keeps the whole
                                // serialized HostRequest including them.
                                strPayload = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                                strMessageType = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.MessageType;
                                strHostRequest = JsonHelper.SerializeJson(objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest, true, false);
                                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***Received In Request*** - Message type from PED => " + strMessageType);

                                // The returned string must be code, separator, text, because it is
                                // split on the separator below.
                                strJsonResponse = objSnfDbHandler.ProcessParallelSnfDataAndInsertIntoDb(strPayload, strtxnDateTime, EncryptionFlag, strformFactorId, strHostRequest, strMessageType, intThreadId, strTicketnumber);
                            }
                            else
                            {
                                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Invalid or Empty Request receive from PED");
                                strJsonResponse = "008\u001CBAD REQUEST";
                            }
                        }
                        else
                        {
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Already Saved");
                            strJsonResponse = "005\u001CSAVED";
                        }
                        string[] responseArr = strJsonResponse.Split(Constants.Char28);
                        // print response
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***ADK TO PED Response*** : Offline Ticket Number : " + strTicketnumber + " ,Request Status : " + responseArr[0] + ", Request Status Text : " + responseArr[1]);
                        strJsonResponse = BuildAliveResponse(strPacketType, strTicketnumber, responseArr[0], responseArr[1], objAliveJsonResponse, intThreadId);

                        return strJsonResponse;
                    }
                    else if (strPacketType == "16" || strPacketType == "17" || strPacketType == "18" || strPacketType == "19" || strPacketType == "20" || strPacketType == "24" || strPacketType == "28" || strPacketType == "32" || strPacketType == "37")
                    {
                        // Logging packets: the payload, when present, is decrypted and written to
                        // the log only. The PED is always answered 010 LOGGED, with or without a
                        // payload.
                        if (!string.IsNullOrEmpty(sPendingRequest))
                        {
                            string sDecryptionInput = string.Empty;

                            EncryptionFlag = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.encryptionFlag;
                            strformFactorId = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.formFactorId;
                            strtxnDateTime = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.txnDateTime;
                            strPayload = objHeartBeatJson.HeartBeat.StoreAndForwardRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty); ;

                            // The TID setup row is looked up by formFactorId. Its SeedKey and
                            // SerialID are used only when the encryption flag is "01"; every other
                            // flag decrypts with an empty key and serial.
                            objResponse = objSnfDbHandler.GetDetailsByTID(strformFactorId, intThreadId);

                            if (EncryptionFlag == "01")
                            {
                                sDecryptionInput = UtilityManager.SecurityManager.EncryptionManager.GetDecryptedData(intThreadId, EncryptionFlag, strtxnDateTime, strPayload, objResponse.SeedKey, objResponse.SerialID);
                            }
                            else
                            {
                                sDecryptionInput = UtilityManager.SecurityManager.EncryptionManager.GetDecryptedData(intThreadId, EncryptionFlag, strtxnDateTime, strPayload, string.Empty, string.Empty);
                            }
                            // Decrypted text without the STX marker is hex-encoded and wrapped as
                            // STX...ETX, so the log always shows the payload in the same framed
                            // hex form.
                            if (!sDecryptionInput.Contains("STX"))
                                sDecryptionInput = "STX" + UtilityManager.AesdkMethod.ConvertStringToHex(sDecryptionInput) + "ETX";
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***Request receive from PED for Logging*** : " + sDecryptionInput + ", DateTime : " + strtxnDateTime);
                        }
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "***ADK TO PED Response*** : Offline Ticket Number : " + strTicketnumber + " ,Request Status : 010, Request Status Text : LOGGED");
                        strJsonResponse = BuildAliveResponse(strPacketType, strTicketnumber, "010", "LOGGED", objAliveJsonResponse, intThreadId);

                        return strJsonResponse;

                    }
                    else if (!string.IsNullOrEmpty(strEventType) && strEventType == "02")
                    {
                        // card insert enabled
                        AesdkVariable.LastRequest = "CARD_INSERTED";
                        // Reached only when the packet type matched none of the groups above; the
                        // shared LastRequest is set before the bare acknowledgement.
                        strJsonResponse = "{\"Alive\"}";
                        return strJsonResponse;
                    }

                    // Any other packet type or event is acknowledged with the bare text and no
                    // status.
                    strJsonResponse = "{\"Alive\"}";
                    return strJsonResponse;
                }
                // Reached only while IsSnFProcessRunning is set: every packet, delete
                // confirmations included, gets 002, and no database record is read or changed.
                strJsonResponse = BuildAliveResponse(strPacketType, strTicketnumber, "002", "Batch Upload In Process", objAliveJsonResponse, intThreadId);
                return strJsonResponse;
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessParallelSnfData: " + ex.Message);
                strJsonResponse = "{\"Alive\"}";
                return strJsonResponse;
            }
        }

        /// <summary>
        /// Method will build Alive information
        /// </summary>
        /// <param name="strPacketType"></param>
        /// <param name="strTicketnumber"></param>
        /// <param name="strTxnStatus"></param>
        /// <param name="strTxnStatusText"></param>
        /// <param name="objAliveJsonResponse"></param>
        /// <returns></returns>
        public string BuildAliveResponse(string strPacketType, string strTicketnumber, string strTxnStatus, string strTxnStatusText, AliveJson objAliveJsonResponse, int intThreadID)
        {
            string strResponse = string.Empty;
            try
            {
                // Writes into the caller's AliveJson, so the object passed in keeps these values
                // after the call.
                objAliveJsonResponse.Alive.PacketType = strPacketType;
                objAliveJsonResponse.Alive.TicketNumber = strTicketnumber;
                objAliveJsonResponse.Alive.StatusCode = strTxnStatus;
                objAliveJsonResponse.Alive.StatusText = strTxnStatusText;
                strResponse = JsonHelper.SerializeJson(objAliveJsonResponse, false, false);
                strResponse = strResponse.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadID) + "Error in BuildAliveResponse: " + ex.Message);
                // If serialization fails, the reply falls back to the bare {"Alive"} text.
                strResponse = "{\"Alive\"}";
            }
            return strResponse;
        }
    }
}
