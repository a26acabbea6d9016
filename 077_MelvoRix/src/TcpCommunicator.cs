/*
 * Runs a TCP listener for BELTETRA clients and exchanges JSON messages framed by <<STX>> and
 * <<ETX>>. Each complete incoming message gets one reply, built by BuildResponseForBeltetra.
 * Requests from DoSendRequest callers are never pushed to a client. They are queued per client IP
 * in dictBeltetraState and handed out as the reply to that client's next JSON heartbeat. The
 * client's later response is stored back under the caller's thread id, and manualEventHandle is
 * set so the polling caller can collect it. Before a request is admitted, the heartbeat times in
 * HtConnectivityStatus and the per-POS locks in dictBeltetraLock are checked; a timer removes old
 * locks. StartTcpIpCommunicator must run first, and StopTcpIpCommunicator closes the listener and
 * drops all queued state.
 */
using MelvoRix.MessageBuilder;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UtilityManager;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using log4net;
using System.Timers;

namespace MelvoRix
{
    /// <summary>
    /// One instance owns the listener socket and all per-client state. Its fields can be read and
    /// written at the same time from socket callback threads, timer callbacks and the threads that
    /// call DoSendRequest.
    /// </summary>
    public class TcpCommunicator
    {
        /// <summary>
        /// Logger for this class
        /// </summary>
        /// <value>The logger.</value>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public static bool FlagOldHearBeat = true;
        /// <summary>
        /// Prefix of a JSON heartbeat. BuildResponseForBeltetra tests it with Contains anywhere in
        /// the message, so every heartbeat object counts as a poll for queued requests, with or
        /// without extra fields such as EventType.
        /// </summary>
        private const string HeartBeat = "{\"HeartBeat\":{";
        /// <summary>
        /// Reply to a heartbeat when nothing is queued for that client. ReadCallback also leaves
        /// replies equal to this out of the send log.
        /// </summary>
        private const string Alive = "{\"Alive\":{}}";
        /// <summary>
        /// Returned after an awaited response has been stored. It is also returned when
        /// ChunkJsonResponse reports a chunk that doesn't finish the response.
        /// </summary>
        private const string Ack = "{\"ACK\":{}}";
        /// <summary>
        /// Returned when a response can't be decrypted, carries no usable ThreadID, or matches
        /// nothing being waited for.
        /// </summary>
        private const string Nak = "{\"NAK\":{}}";
        /// <summary>
        /// Returned instead of a NAK when a TransResponse arrives that no caller is waiting for.
        /// </summary>
        private const string Cancel = "{\"Cancel\":{}}";

        /// <summary>
        /// Bookkeeping for one client IP, with every map keyed by the caller's thread id. Requests
        /// holds payloads not yet handed out on a heartbeat. ResponseNames holds the response names
        /// still awaited. Responses holds matched responses that DoSendRequest has not yet
        /// collected.
        /// </summary>
        public class BeltetraState
        {
            /// <summary>
            /// All three maps start empty, so callers can add to them at once without null checks.
            /// </summary>
            public BeltetraState()
            {
                InNakCounter = 0;
                Requests = new ConcurrentDictionary<int, string>();
                Responses = new ConcurrentDictionary<int, string>();
                ResponseNames = new ConcurrentDictionary<int, string>();
            }

            public ConcurrentDictionary<int, string> Requests { get; set; }
            public ConcurrentDictionary<int, string> Responses { get; set; }
            public ConcurrentDictionary<int, string> ResponseNames { get; set; }
            public bool IsRequestSent { get; set; }
            public string WaitingFor { get; set; }
            public string ThreadId { get; set; }
            /// <summary>
            /// Counts NAKs sent to this IP for unmatched responses. When it passes 2, on the third
            /// NAK, the whole state for the IP is removed from dictBeltetraState.
            /// </summary>
            public int InNakCounter { get; set; }
        }

        /// <summary>
        /// Assigned by StartListeningBeltetraPort on its own thread. Each call on it in
        /// StopTcpIpCommunicator sits inside an empty catch, so a listener that is null or already
        /// closed is ignored there.
        /// </summary>
        private Socket listener;
        /// <summary>
        /// Request names that are wrapped as payload requests only when the client reports
        /// encryption mode "0". See GetPayloadRequestForSuppportedApi.
        /// </summary>
        private readonly string[] supportedEncryptionRequests;
        /// <summary>
        /// Keyed by the client IP without its port. ReadCallback gets that IP by splitting
        /// RemoteEndPoint; DoSendRequest gets it from the lookup in IsBeltetraConnected. Both must
        /// produce the same text, or a queued request is never handed to the heartbeating client.
        /// </summary>
        private readonly ConcurrentDictionary<string, BeltetraState> dictBeltetraState = new ConcurrentDictionary<string, BeltetraState>();
        /// <summary>
        /// Maps client IP to the local DateTime.Now of its last heartbeat.
        /// GetLastConnectivityTimeDifference reads it to decide whether a client is alive.
        /// </summary>
        public readonly Hashtable HtConnectivityStatus = new Hashtable();
        /// <summary>
        /// Maps client IP to the last raw message received, framing markers included.
        /// IsBeltetraConnected looks in it for a heartbeat with EventType 02.
        /// </summary>
        private readonly Hashtable htBeltetraLastRequest = new Hashtable();
        private readonly Hashtable htGetChunkData = new Hashtable();

        // State object for reading client data asynchronously  
        public class StateObject
        {
            // Client  socket.  
            public Socket WorkSocket = null;
            // Size of receive buffer.  
            public const int BufferSize = 1402400;
            // Receive buffer.  
            public byte[] Buffer = new byte[BufferSize];
            // Received data string.  
            public StringBuilder Sb = new StringBuilder();
        }

        /// <summary>
        /// Holds the last complete message seen by ReadCallback, shared across all connections. A
        /// message equal to it is still answered, but the log context setup and the receive log
        /// line are skipped.
        /// </summary>
        private string previousRequest = string.Empty;
        /// <summary>
        /// Static, so every instance shares it. Maps a POS id to a pair of client IP and creation
        /// time, formatted yyyy-MM-dd HH:mm:ss. Any IP that appears in a value is treated as busy
        /// for every other POS id.
        /// </summary>
        static ConcurrentDictionary<string, Tuple<string, string>> dictBeltetraLock = new ConcurrentDictionary<string, Tuple<string, string>>();
        // Thread signal.  
        private readonly ManualResetEvent allDone = new ManualResetEvent(false);
        /// <summary>
        /// Manual-reset event shared by every waiting DoSendRequest caller. It is set whenever a
        /// response is stored. It is reset only when no client has an uncollected response, so all
        /// waiters wake up and each one checks for its own thread id.
        /// </summary>
        private readonly EventWaitHandle manualEventHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Set by StopTcpIpCommunicator. After each complete message, ReadCallback checks it and
        /// closes that connection instead of reading again.
        /// </summary>
        private bool isBELTETRAListenerStopped = false;

        public TcpCommunicator()
        {
            // Only this fixed list is prepared here; nothing listens until StartTcpIpCommunicator
            // runs.
            supportedEncryptionRequests = new[] { "TransRequest", "GetCardBINRequest", "GetSCPDetailsRequest" };
        }

        #region Listener
        /// <summary>
        /// This methos is used to registers port, start timer and start listening beltetra port.
        /// </summary>
        public void StartTcpIpCommunicator()
        {
            // The lock cleanup timer always starts. The listener thread starts unless the
            // registration mode is POSDriven and the SDK is not registered; in that case the port
            // stays closed and every DoSendRequest fails its connectivity check.
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StartTcpIpCommunicator");
                // This thread only creates and starts the timer and then returns. DeleteOldLock
                // runs in the timer's own callbacks, not on this thread.
                var th = new Thread(StartOldLockCheckTimer);

                th.Start();
                if (AesdkConfig.SDKREGMODE == AesdkConstant.SDK_REGISTRATION_MODE.POSDriven)
                {
                    if (AesdkConfig.IS_REGISTERED)
                    {
                        // StartListeningBeltetraPort stays in its accept loop until the listener
                        // is closed, so it needs a thread of its own.
                        var thListenerBeltetraPort = new Thread(StartListeningBeltetraPort);
                        thListenerBeltetraPort.Start();
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "ADSDK not registered, Skipped opening BELTETRA PORT " + AesdkConfig.BELTETRA_PORT);
                    }
                }
                else
                {
                    var thListenerBeltetraPort = new Thread(StartListeningBeltetraPort);
                    thListenerBeltetraPort.Start();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in StartTcpIpCommunicator: " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to  start listening on beltetra port
        /// </summary>
        public void StartListeningBeltetraPort()
        {
            Log.Info(AesdkMethod.GetThreadID() + "In StartListeningBeltetraPort " + AesdkConfig.BELTETRA_PORT);
            var ipHostInfo = Dns.GetHostEntry(Dns.GetHostName());
            var ipAddress = ipHostInfo.AddressList[0];
            // IPAddress.Any with an InterNetwork socket listens on every local IPv4 interface at
            // the configured port.
            var localEndPoint = new IPEndPoint(IPAddress.Any, AesdkConfig.BELTETRA_PORT);
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Both configuration loads finish before Bind, so they are complete before the first
            // client can connect and be looked up by IP.
            AesdkBeltetraConfig.LoadMultiBeltetraConfigurations();
            AesdkBeltetraConfig.LoadBeltetraIpTidConfigurations();
            try
            {
                // Bind and listen the created IP and Port                 
                listener.Bind(localEndPoint);
                // Up to 100 connections can wait in the queue before they are accepted.
                listener.Listen(100);
                Log.Info(AesdkMethod.GetThreadID() + "Listening started on beltetra port: " + AesdkConfig.BELTETRA_PORT);
                isBELTETRAListenerStopped = false;
                Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Listener started. isBELTETRAListenerStopped : " + isBELTETRAListenerStopped);
                // Accept loop: allDone is reset, one asynchronous accept is posted, and the thread
                // blocks until AcceptCallback sets allDone. Only one accept is pending at a time.
                // The loop has no exit condition and ends only through an exception, for example
                // when StopTcpIpCommunicator closes the listener.
                while (true)
                {
                    // Set the event to nonsignaled state.  
                    allDone.Reset();
                    listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
                    // Wait until a connection is made before continuing.  
                    allDone.WaitOne();
                }
            }
            catch (Exception ex)
            {
                // After the listener is closed, BeginAccept throws ObjectDisposedException. That
                // message is the normal stop path, so it is matched by text and not logged as an
                // error.
                if (!ex.Message.Contains("Cannot access a disposed object."))
                    Log.Error(AesdkMethod.GetThreadID() + "Error in StartListeningBeltetraPort: " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to handle acceptance of the beltetra client.
        /// </summary>
        /// <param name="ar"></param>
        public void AcceptCallback(IAsyncResult ar)
        {
            try
            {
                // allDone is set before EndAccept. The accept loop can then post the next
                // BeginAccept even when this accept throws.
                allDone.Set();
                // Get the socket that handles the beltetra client request.  
                var listener = (Socket)ar.AsyncState;
                // Once StopTcpIpCommunicator has closed the listener, EndAccept throws
                // ObjectDisposedException, which the handler below ignores.
                var handler = listener.EndAccept(ar);
                var beltetraIpAddress = handler.RemoteEndPoint.ToString();
                Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Connected:" + beltetraIpAddress);
                // Create the state object.  
                var state = new StateObject
                {
                    WorkSocket = handler
                };

                // Starts the read chain. Each ReadCallback posts the next BeginReceive with the
                // same StateObject, so one buffer and one StringBuilder serve the connection for
                // its whole life.
                handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, ReadCallback, state);
            }
            catch (ObjectDisposedException)
            {
                // Might occur while trying to access the listener after the dispose() has been called
                // Ignore it, SDK service has been Disabled.
            }
            catch (Exception ex)
            {
                // Exceptions are told apart only by their message text; a reset by the peer is
                // logged at Info, anything else as an error.
                if (ex.Message.Contains("An existing connection was forcibly closed by the remote host"))
                    Log.Info(AesdkMethod.GetThreadID() + "In AcceptCallback: Socket client disconnected");
                else
                    Log.Error(AesdkMethod.GetThreadID() + "Error in AcceptCallback: " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to read data from the beltetra client.
        /// </summary>
        /// <param name="ar"></param>
        public void ReadCallback(IAsyncResult ar)
        {
            // Decoded text is collected until it contains <<ETX>>. The collected text is then
            // handled as one message, and the next receive is posted. When zero bytes are read,
            // the peer has closed; no receive is posted, and the chain for that connection ends.
            try
            {
                // Retrieve the state object and the handler socket  
                // from the asynchronous state object.
                string content = string.Empty;
                // Read data from the client socket.   
                var state = (StateObject)ar.AsyncState;
                var handler = state.WorkSocket;
                int bytesRead = handler.EndReceive(ar);
                bool part1 = handler.Poll(1, SelectMode.SelectRead);
                int available = handler.Available;
                if (bytesRead > 0)
                {
                    // Each read is decoded and appended to Sb, and content is the whole text
                    // collected so far, not just this read.
                    state.Sb.Append(Encoding.UTF8.GetString(state.Buffer, 0, bytesRead));
                    content = state.Sb.ToString();
                    // When a marker is found, everything collected is treated as one message,
                    // including any text after the first <<ETX>>, and Sb is cleared for the next
                    // message.
                    if (content.IndexOf("<<ETX>>") > -1)
                    {
                        state.Sb.Clear();
                        // RemoteEndPoint prints as address:port. The part before the colon is the
                        // key for every per-client table, so different connections from one IP
                        // share the same queues and timestamps.
                        string beltetraIpPortCombination = handler.RemoteEndPoint.ToString();
                        string[] cctip = beltetraIpPortCombination.Split(':');
                        string beltetraIpAddress = cctip[0];
                        // A repeat of the previous message, such as an identical heartbeat, is
                        // answered as usual; only the log context and the receive log line are
                        // skipped.
                        if (content != previousRequest)
                        {
                            GrayLogData objGrayLogData = AesdkBeltetraConfig.GetGrayLogDataByBeltetraIp(beltetraIpAddress);
                            // The log context is set from the terminal and store ids that
                            // GetGrayLogDataByBeltetraIp returns for this client IP.
                            AesdkMethod.SetGrayLogForLocalContext(objGrayLogData.TerminalId, objGrayLogData.StoreId);
                            Log.Info(AesdkMethod.GetThreadID() + "Received from BELTETRA: " + LoggerHelper.MaskJsonRequest(content));
                        }

                        // Response send from Response Queue
                        string strResponse = BuildResponseForBeltetra(beltetraIpAddress, content);
                        // A reply that contains REQUEST or RESPONSE in any case, such as a
                        // dequeued request, gets this client's log context set again before the
                        // send log line.
                        if (strResponse.ToUpper().Contains("REQUEST") || strResponse.ToUpper().Contains("RESPONSE"))
                        {
                            GrayLogData objGrayLogData = AesdkBeltetraConfig.GetGrayLogDataByBeltetraIp(beltetraIpAddress);
                            AesdkMethod.SetGrayLogForLocalContext(objGrayLogData.TerminalId, objGrayLogData.StoreId);
                        }
                        // An empty reply sends nothing back, for example after an Ack or a client
                        // request of an unknown type, and the connection keeps reading.
                        if (!string.IsNullOrEmpty(strResponse))
                            Send(handler, "<<STX>>" + strResponse + "<<ETX>>");

                        // Alive replies and anything answering a CheckConnection message are left
                        // out of this log line.
                        if (!string.IsNullOrEmpty(strResponse) && (strResponse != Alive) && !content.Contains("CheckConnection"))
                            Log.Info(AesdkMethod.GetThreadID() + "Request Sent to BELTETRA: " + LoggerHelper.MaskJsonRequest(strResponse));

                        previousRequest = content;
                        try
                        {
                            // The stop flag is checked only here, after a complete message, so an
                            // idle connection stays open until it next delivers <<ETX>> or the
                            // peer closes it.
                            if (isBELTETRAListenerStopped)
                            {
                                Log.Info(AesdkMethod.GetThreadID() + "Closing BELTETRA Socket Handler on ReadCallback. isBELTETRAListenerStopped : " + isBELTETRAListenerStopped);
                                handler.Close();
                                Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Socket Handler on ReadCallback is Closed");
                                return;
                            }
                        }
                        catch (Exception ex1)
                        {
                            Log.Error(AesdkMethod.GetThreadID() + "Error while BELTETRA Socket Handler Close on ReadCallback : " + ex1.Message);
                        }
                        // Continue Reading Data from BELTETRA Port
                        handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, ReadCallback, state);
                    }
                    else
                    {
                        // Sb can grow over many reads. Once it holds more than BufferSize
                        // characters with no <<ETX>>, the connection is closed and its text is
                        // thrown away, which caps what one client can accumulate.
                        if (state.Sb.Length > StateObject.BufferSize)
                        {
                            Log.Info(AesdkMethod.GetThreadID() + "Received data from BELTETRA exceeds buffer size without end marker. Closing connection");
                            state.Sb.Clear();
                            handler.Close();
                            return;
                        }
                        // Not all data received. Get more.  
                        handler.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, ReadCallback, state);
                        Log.Info(AesdkMethod.GetThreadID() + "Received incomplete data from BELTETRA: " + LoggerHelper.MaskJsonRequest(content));
                    }
                }
                else
                {
                    // lost connection
                }
            }
            catch (SocketException se)
            {
                // A socket error ends the read chain for this connection, because no receive is
                // posted again. The native code only chooses which log message is written.
                if (se.NativeErrorCode.Equals(10035))
                    Log.Error(AesdkMethod.GetThreadID() + "Still Connected, but the Send would block");
                else if (se.NativeErrorCode.Equals(10054))
                    Log.Info(AesdkMethod.GetThreadID() + "Disconnected before receiving response: " + se.NativeErrorCode.ToString());
                else if (se.NativeErrorCode.Equals(10060))
                    Log.Info(AesdkMethod.GetThreadID() + "Disconnected: " + se.NativeErrorCode.ToString());
                else
                    Log.Info(AesdkMethod.GetThreadID() + "Disconnected: " + se.NativeErrorCode.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in ReadCallback: " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method is used to send request to beltetra client.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="data"></param>
        private void Send(Socket handler, String data)
        {
            // Convert the string data to byte data using UTF8 encoding.  
            var byteData = Encoding.UTF8.GetBytes(data);
            // Begin sending the data to the remote device.  
            handler.BeginSend(byteData, 0, byteData.Length, 0, SendCallback, handler);
        }

        /// <summary>
        /// This method is used to send response to beltetra client.
        /// </summary>
        /// <param name="ar"></param>
        private void SendCallback(IAsyncResult ar)
        {
            // Only failures are acted on. An ObjectDisposedException from a socket closed during
            // stop is ignored, and any other error is logged.
            try
            {
                // Retrieve the socket from the state object.  
                var handler = (Socket)ar.AsyncState;
                // Complete sending the data to the remote device.  
                var bytesSent = handler.EndSend(ar);
            }
            catch (ObjectDisposedException)
            {
                // Might occur while trying to access the listener after the dispose() has been called
                // Ignore it, SDK service has been Disabled.
            }
            catch (Exception ex)
            {
                Log.Error("Error in SendCallback: " + ex.Message);
            }
        }

        #endregion

        #region Stop Listener
        public void StopTcpIpCommunicator()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StopListeningBeltetraPort function");
                try
                {
                    // Shutdown on a socket that is only listening can throw because it has no
                    // connection. The empty catch lets Close still run.
                    listener.Shutdown(SocketShutdown.Both);
                    Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Socket shutdown successfully");
                }
                catch
                {
                }
                try
                {
                    // Closing the listener completes the pending BeginAccept. AcceptCallback then
                    // sets allDone and hits ObjectDisposedException, and the accept loop's next
                    // BeginAccept throws, which ends StartListeningBeltetraPort.
                    listener.Close();
                    Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Socket closed successfully");
                }
                catch { }

                try
                {
                    // All queued requests, awaited names and uncollected responses for every
                    // client are dropped. Callers still waiting in DoSendRequest find nothing and
                    // return only at their timeout.
                    dictBeltetraState.Clear();
                    previousRequest = string.Empty;
                    Log.Info(AesdkMethod.GetThreadID() + "Clear Socket Information.");
                }
                catch { }

                // Client connections that are already open are not closed here. Each one closes
                // itself after its next complete message, when ReadCallback sees this flag.
                isBELTETRAListenerStopped = true;
                Log.Info(AesdkMethod.GetThreadID() + "BELTETRA Listener stopped. isBELTETRAListenerStopped : " + isBELTETRAListenerStopped);

                Log.Info(AesdkMethod.GetThreadID() + "End of StopTcpIpCommunicator function");
            }
            catch (Exception ex)
            {
                Log.Error("Error In StopTcpIpCommunicator function: " + ex.Message);
            }
        }
        #endregion

        #region Receive responses from Beltetra
        /// <summary>
        /// This Method is used to send any request to beltetra client and to receive response from it.
        /// </summary>
        /// <param name="strRequestName">Name of the Request to send.</param>
        /// <param name="strRequest">Name of the Response to receive.</param>
        /// <param name="objIdentityData">POS Identity Data required to process request.(TID,PosId,StoreId,TimeOut.ThreadId)</param>
        /// <param name="strResponseCode">Request status will be return here.</param>
        /// <param name="strResponse">Response received from beltetra will be return here.</param>
        public void DoSendRequest(string strRequestName, string strRequest, IdentityData objIdentityData, ref string strResponseCode, ref string strResponse)
        {
            // Admits, queues and waits. IsBeltetraConnected must return "1" before anything is
            // queued. The request is then delivered on the client's next heartbeat, and this
            // thread polls the shared event until its own response shows up or the timeout runs
            // out. Results go back through the ref parameters.
            try
            {
                int intThreadId = 0;
                string strCCTID = string.Empty;
                string strBeltetraIpAddress = string.Empty;
                string strPOSId = string.Empty;
                if (objIdentityData != null)
                {
                    strCCTID = objIdentityData.CCTID;
                    intThreadId = objIdentityData.ThreadID;
                    strPOSId = objIdentityData.POSID;
                }
                strResponseCode = IsBeltetraConnected(intThreadId, strCCTID, strPOSId, ref strBeltetraIpAddress, ref strResponse);
                if (strResponseCode == "1")
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In Do" + strRequestName + " function ");
                    // The expected reply name comes from text replacement, e.g. GetCardBINRequest
                    // becomes GetCardBINResponse. The client's reply must contain this name for
                    // CheckWaitingForResponseInBeltetraState to match it.
                    string strResponseName = strRequestName.Replace("Request", "Response");
                    // Depending on what the client supports, the request may be wrapped as a
                    // payload request; the wrapped text is what gets queued and sent.
                    strRequest = GetPayloadRequestForSuppportedApi(intThreadId, strRequestName, strRequest, strBeltetraIpAddress);
                    // Queued under the caller's thread id. The client must echo that id as a
                    // quoted ThreadID or ThreadId value, or its reply won't be matched.
                    AddRequestIntoBeltetraState(intThreadId, strBeltetraIpAddress, strRequestName, strResponseName, strRequest);
                    var watch = System.Diagnostics.Stopwatch.StartNew();

                    // AesdkConfig.TIME_OUT applies unless the identity data carries a positive
                    // timeout, which then takes its place.
                    double dblTimeOut = AesdkConfig.TIME_OUT; // Added to remove hardcoded 90 sec for the Expected call.
                    if (objIdentityData != null && objIdentityData.Timeout > 0)
                        dblTimeOut = objIdentityData.Timeout;
                    // Each pass waits on the event for at most the time still left. WaitOne
                    // returns false when that time runs out, which ends the loop. The event is
                    // shared and manual-reset, so it can stay set while other callers' responses
                    // are uncollected; this loop then rechecks about every 50 ms. For example,
                    // with a 90 s timeout and a wakeup after 30 s, the next wait is capped at 60
                    // s.
                    while (watch.Elapsed.TotalSeconds < dblTimeOut && manualEventHandle.WaitOne(TimeSpan.FromSeconds(Math.Max(0, dblTimeOut - watch.Elapsed.TotalSeconds))))
                    {
                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "DoSendRequest waiting for: " + strResponseName);
                        strResponse = GetResponseFromBeltetraState(intThreadId, strResponseName, strBeltetraIpAddress);
                        if (!string.IsNullOrEmpty(strResponse))
                        {
                            // REQUEST BYPASSED marks a synthetic response added after a bypass or
                            // approved close. It is reported as code 99999 with an empty response,
                            // and it is never logged as a real reply.
                            if (strResponse.Contains("REQUEST BYPASSED"))
                            {
                                strResponseCode = "99999";
                                strResponse = string.Empty;
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In Do" + strRequestName + ": Don't send bypassed response to AesdkFactory");
                            }
                            else
                            {
                                // Every response except GetSCPDetailsResponse is written to the
                                // encrypted info log.
                                if (strResponseName != "GetSCPDetailsResponse")
                                {
                                    LoggerHelper.Write_Encrypted_Info_Log("In Do" + strRequestName + " Response: ", strResponse, intThreadId);
                                }
                                strResponseCode = "1";
                            }

                            return;
                        }
                        else
                        {
                            Thread.Sleep(50);
                            continue;
                        }
                    }
                    // Timeout path. The awaited name and any request still queued are removed, so
                    // a late reply gets NAK or Cancel and a later heartbeat won't deliver the
                    // stale request.
                    dblTimeOut = dblTimeOut - watch.Elapsed.TotalSeconds;
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "ElapsedSeconds: " + watch.Elapsed.TotalSeconds + " | Remaining Time: " + dblTimeOut);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Do" + strRequestName + " RESPONSE TIMEOUT ");
                    RemoveResponseNameFromBeltetraState(intThreadId, strResponseName, strBeltetraIpAddress);
                    RemoveRequestFromBeltetraState(intThreadId, strBeltetraIpAddress);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Do" + strRequestName + " Removed ResponseName from BeltetraState");
                    strResponse = "RESPONSE TIMEOUT";
                    strResponseCode = "40003";
                }
                else if (strResponseCode == "40099" || strResponseCode == "40098")
                {
                    // For the not-ready code 40099 and the failure code 40098,
                    // CheckSocketConnection is called with the loopback address and the listening
                    // port.
                    AesdkMethod.CheckSocketConnection("127.0.0.1", AesdkConfig.BELTETRA_PORT);
                }
            }
            catch (Exception ex)
            {
                // On an exception, the ref outputs keep whatever was assigned last; a failure
                // after admission can therefore still return "1".
                Log.Error("Error in Do" + strRequestName + ": " + ex.Message);
            }
        }

        /// <summary>
        /// This function Build response for request of beltetra
        /// </summary>
        /// <param name="strBeltetraIpAddress">Ip address of BELTETRA</param>
        /// <param name="strRequest">Request form adsdk</param>
        /// <returns>Return response on the basis off request</returns>
        public string BuildResponseForBeltetra(string strBeltetraIpAddress, string strRequest)
        {
            // Messages are dispatched by content checks in this order: legacy heartbeat, reboot
            // heartbeat, CheckConnection, JSON heartbeat, exact Ack, then any text containing
            // Response": or Request":. All but the Ack test use Contains, so the first branch
            // whose text appears anywhere in the message wins.
            string strResponse = string.Empty;
            try
            {
                // The raw message, markers still included, is stored per IP before anything else,
                // even when it later fails to parse. IsBeltetraConnected reads it.
                if (htBeltetraLastRequest.ContainsKey(strBeltetraIpAddress))
                    htBeltetraLastRequest[strBeltetraIpAddress] = strRequest;
                else
                    htBeltetraLastRequest.Add(strBeltetraIpAddress, strRequest);

                strRequest = strRequest.Replace("<<STX>>", string.Empty);
                strRequest = strRequest.Replace("<<ETX>>", string.Empty);

                // Recieving HeartBeat from BELTETRA application and Responding With Alive message
                if (strRequest.Contains("<<HeartBeat>>") || strRequest.Contains("<GetInstallStatusRequest>"))  // As for old BELTETRA Version 
                {
                    // This legacy branch answers Alive but doesn't refresh HtConnectivityStatus.
                    // Only the reboot and JSON heartbeat branches below keep a client counted as
                    // connected.
                    AesdkMethod.CheckOldAesdkRebootStatus();
                    strResponse = Alive;
                }
                else if (strRequest.Contains("HeartBeat_PinPad_Rebooted") || strRequest.Contains("HeartBeat_PED_Rebooted"))
                {
                    UpdateBeltetraConnectivityStatus(strBeltetraIpAddress);
                    strResponse = Alive;
                }
                else if (strRequest.Contains("CheckConnection"))
                {
                    Log.Info(AesdkMethod.GetThreadID() + "BELTETRA socket port status: LIVE");
                    // CheckConnection gets a marker string instead of Alive; ReadCallback still
                    // wraps it in <<STX>> and <<ETX>> like any reply.
                    strResponse = "<<CheckConnectionAlive>>";
                }
                else if (strRequest.Contains(HeartBeat)) //HeartBeat message without EventType
                {
                    // HeartBeatReceived is only ever set to true here and never cleared.
                    if (!AesdkVariable.HeartBeatReceived)
                    {
                        AesdkVariable.HeartBeatReceived = true;
                        Log.Info(AesdkMethod.GetThreadID() + "HeartBeatReceived set to true");
                    }
                    // A JSON heartbeat refreshes the connectivity time and also acts as the poll.
                    // When this IP has queued requests, one is removed and returned as the reply
                    // instead of Alive.
                    UpdateBeltetraConnectivityStatus(strBeltetraIpAddress);
                    if (dictBeltetraState.Count == 0)
                    {
                        strResponse = Alive;
                    }
                    else
                    {
                        if (dictBeltetraState.ContainsKey(strBeltetraIpAddress))
                        {
                            BeltetraState beltetraState = dictBeltetraState[strBeltetraIpAddress];
                            if (beltetraState.Requests.Count == 0)
                            {
                                strResponse = Alive;
                            }
                            else
                            {
                                // First() follows ConcurrentDictionary enumeration order, which is
                                // not insertion order. With several queued requests, any one may
                                // go out first, and each heartbeat hands out at most one.
                                KeyValuePair<int, string> keyPair = beltetraState.Requests.First();
                                string strRes = string.Empty;
                                // Only the queued request is removed. Its entry in ResponseNames
                                // stays, so the client's reply can still be matched.
                                beltetraState.Requests.TryRemove(keyPair.Key, out strRes);
                                dictBeltetraState[strBeltetraIpAddress] = beltetraState;
                                strResponse = keyPair.Value;
                            }
                        }
                        else
                        {
                            strResponse = Alive;
                        }
                    }
                }
                else if (strRequest == "{\"Ack\":{}}")
                {
                    Log.Info(AesdkMethod.GetThreadID() + "==> GOT ACK: " + strRequest);
                }
                else
                {
                    // Text containing Response": is treated as a client reply to one of the queued
                    // requests.
                    if (strRequest.Contains("Response\":"))
                    {
                        if (strRequest.Contains("PayloadResponse"))
                        {
                            PayloadJsonResponse objPayloadJsonResponse = new PayloadJsonResponse();
                            // An encrypted payload response is decrypted first. An empty result
                            // means decryption failed and gets NAK.
                            strRequest = objPayloadJsonResponse.ProcessRequest(AesdkVariable.ThreadId, strRequest);
                            if (string.IsNullOrEmpty(strRequest))
                            {
                                Log.Info(AesdkMethod.GetThreadID() + "Received invalid payload response from BELTETRA. Decryption failed: Sending NAK to BELTETRA");
                                strResponse = Nak;
                                return strResponse;
                            }
                        }
                        // A thread id of 0 means parsing failed or the field is missing; such a
                        // reply can't be matched, so it gets NAK.
                        int threadId = GetThreadIdFromBeltetraResponse(strRequest);
                        if (threadId == 0)
                        {
                            Log.Info(AesdkMethod.GetThreadID(threadId) + "Received invalid response from BELTETRA or ThreadId not present in response");
                            strResponse = Nak;
                            return strResponse;
                        }
                        // Chunked responses are assembled by ChunkJsonResponse. While it returns
                        // Ack, that Ack goes back to the client and nothing is stored. Otherwise
                        // its return value is turned into the full response, which then goes down
                        // the normal matching path.
                        if (strRequest.Contains("ChunkResponse"))
                        {
                            ChunkJsonResponse chunkJsonResponse = new ChunkJsonResponse();
                            string strNextPacketFlag = string.Empty;
                            string strGetChunkData = string.Empty;
                            chunkJsonResponse.ParseChunkResponse(strRequest, ref strNextPacketFlag, ref strGetChunkData);
                            Log.Info(AesdkMethod.GetThreadID(threadId) + "strNextPacketFlag---------------" + strNextPacketFlag);
                            Log.Info(AesdkMethod.GetThreadID(threadId) + "strGetChunkData---------------" + strGetChunkData);
                            string chunkResponse = chunkJsonResponse.ProcessChunkResponse(threadId, strRequest, strNextPacketFlag, strGetChunkData);
                            if (chunkResponse == Ack)
                            {
                                strResponse = Ack;
                                return strResponse;
                            }
                            else
                            {
                                strRequest = chunkJsonResponse.ProcessRequest(UtilityManager.AesdkVariable.ThreadId, chunkResponse);
                            }
                        }
                        // A new state is used when this IP has none. It is written back only if
                        // the IP already exists, so a reply from an unknown IP is never stored. It
                        // also matches nothing and gets Cancel or NAK.
                        BeltetraState beltetraState = new BeltetraState();
                        string strResponseName = string.Empty;
                        if (dictBeltetraState.ContainsKey(strBeltetraIpAddress))
                            beltetraState = dictBeltetraState[strBeltetraIpAddress];

                        // Matching needs both the awaited name and the caller's thread id in the
                        // text; strResponseName receives the matched name.
                        if (CheckWaitingForResponseInBeltetraState(strRequest, beltetraState.ResponseNames, ref strResponseName))
                        {
                            strResponse = Ack;
                            string strTemp;
                            // The awaited name is removed using the thread id parsed from the
                            // message, so a second copy of the same response gets NAK.
                            beltetraState.ResponseNames.TryRemove(threadId, out strTemp);
                            // After a bypass, or a close whose text contains APPROVED, the caller
                            // that enumerates last in ResponseNames gets a synthetic REQUEST
                            // BYPASSED response. All other awaited names are then cleared, and
                            // those callers wait until their timeout.
                            if (strResponseName == "ByPassScreenResponse" || ((strResponseName == "CloseTransactionResponse") && (strRequest.ToUpper().Contains("APPROVED"))))
                            {
                                if (beltetraState.ResponseNames.Count > 0)
                                {
                                    KeyValuePair<int, string> lastPair = beltetraState.ResponseNames.Last();
                                    string strBypassResposne = ApiHelper.BuildGenericBeltetraResponse(lastPair.Value, "99999", "REQUEST BYPASSED");
                                    beltetraState.Responses.TryAdd(lastPair.Key, strBypassResposne);
                                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Added Bypassed response into list for: " + lastPair.Key + " | " + strBypassResposne);
                                    beltetraState.ResponseNames.Clear();
                                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Clear waiting for ResponseNames list");
                                }
                            }
                            // A bypass, any close, or a message containing Transaction Cancelled
                            // ends the POS session. If some lock names this IP, the lock is
                            // removed under the POSID read from the message.
                            if (((strResponseName == "ByPassScreenResponse") || (strResponseName == "CloseTransactionResponse")) || (strRequest.Contains("Transaction Cancelled")))
                            {
                                string beltetraIp = strBeltetraIpAddress;
                                string posId = GetPosIdFromResponse(strRequest);
                                if (dictBeltetraLock.Values.Any(t => t.Item1 == beltetraIp))
                                {
                                    Tuple<string, string> tuple;
                                    dictBeltetraLock.TryRemove(posId, out tuple);
                                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Delete Lock- " + tuple);
                                }
                                else
                                {
                                    Log.Debug(AesdkMethod.GetThreadID(threadId) + "Lock not found");
                                }
                            }
                            // The response is stored under the thread id from the message, and the
                            // shared event is set. The waiting DoSendRequest caller collects it by
                            // thread id and response name.
                            beltetraState.Responses.TryAdd(threadId, strRequest);
                            manualEventHandle.Set();
                            Log.Info(AesdkMethod.GetThreadID(threadId) + "ManualEventHandle:Set()");
                        }
                        else if (strRequest.Contains("\"TransResponse\""))
                        {
                            // Cancel is sent instead of NAK, and the NAK counter is not touched.
                            strResponse = Cancel;
                            Log.Info(AesdkMethod.GetThreadID() + "AESDK is not waiting for Trans Response, Send CANCEL to BELTETRA");
                        }
                        else
                        {
                            strResponse = Nak;
                            Log.Info(AesdkMethod.GetThreadID() + "Received Invalid Response from pinpad");
                            // Each unmatched response adds one to this IP's counter. On the third,
                            // the IP's whole state is removed, including requests still queued and
                            // names still awaited.
                            beltetraState.InNakCounter++;
                            if (beltetraState.InNakCounter > 2)
                            {
                                dictBeltetraState.TryRemove(strBeltetraIpAddress, out beltetraState);
                                Log.Info(AesdkMethod.GetThreadID() + "3 NAKs has been sent");
                                Log.Info(AesdkMethod.GetThreadID() + "NAK Counter reset to 0");
                                beltetraState.InNakCounter = 0;
                            }
                        }

                        // The write-back happens only for known IPs. An existing state object has
                        // already been changed in place, so this assignment stores the same object
                        // again.
                        if (dictBeltetraState.ContainsKey(strBeltetraIpAddress))
                            dictBeltetraState[strBeltetraIpAddress] = beltetraState;
                    }
                    else if (strRequest.Contains("Request\":"))
                    {
                        // Requests started by the client are decrypted first if they arrive
                        // wrapped, then routed by name. An unknown request name leaves the reply
                        // empty.
                        if (strRequest.Contains("PayloadRequest"))
                        {
                            PayloadJsonRequest objPayloadJsonRequest = new PayloadJsonRequest();
                            strRequest = objPayloadJsonRequest.ProcessRequest(UtilityManager.AesdkVariable.ThreadId, strRequest, ref objPayloadJsonRequest);
                            if (string.IsNullOrEmpty(strRequest))
                            {
                                Log.Info(AesdkMethod.GetThreadID() + "Received invalid payload request from BELTETRA. Decryption failed: Sending NAK to BELTETRA");
                                strResponse = Nak;
                                return strResponse;
                            }
                        }
                        if (strRequest.Contains("GetInstallStatusRequest"))
                        {
                            GetInstallStatus objGetInstallStatus = new GetInstallStatus();
                            // IpAddress is assigned through the type name, so it is static and
                            // shared by every GetInstallStatus instance.
                            GetInstallStatus.IpAddress = strBeltetraIpAddress;
                            strResponse = objGetInstallStatus.ProcessRequest(UtilityManager.AesdkVariable.ThreadId, strRequest);
                        }
                        else if (strRequest.Contains("UpdateInstallStatusRequest"))
                        {
                            UpdateInstallStatus objUpdateInstallStatus = new UpdateInstallStatus();
                            strResponse = objUpdateInstallStatus.ProcessRequest(UtilityManager.AesdkVariable.ThreadId, strRequest);
                        }
                        else if (strRequest.Contains("BeltetraLogUploadRequest"))
                        {
                            BeltetraLogUpload objBeltetraLogUpload = new BeltetraLogUpload();
                            strResponse = objBeltetraLogUpload.ProcessRequest(UtilityManager.AesdkVariable.ThreadId, strRequest);
                        }
                        else if (strRequest.Contains("StoreAndForwardRequest"))
                        {
                            strResponse = new StoreAndForwardJsonRequest().ProcessRequest(UtilityManager.AesdkVariable.ThreadId, strRequest);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Info level, and whatever reply was set before the
                // failure is returned, often empty.
                Log.Info(AesdkMethod.GetThreadID() + "Error in BuildResponseForBeltetra: " + ex.Message);
            }
            return strResponse;
        }

        /// <summary>
        /// This method returns thread ID of message by parsing beltetra response.
        /// </summary>
        /// <param name="strRequest"></param>
        /// <returns></returns>
        public int GetThreadIdFromBeltetraResponse(string strRequest)
        {
            // ThreadID is read from the first top-level property when that property's path
            // contains AdditionalInfo, and from the last one otherwise. For example,
            // {"TransResponse":{"ThreadID":"42"}} has one property, so first and last are the
            // same, and the result is 42. A parse failure, a missing field or a non-numeric value
            // gives 0.
            int threadId = 0;
            try
            {
                JObject jObject = JObject.Parse(strRequest);
                if (jObject.First.Path.Contains("AdditionalInfo"))
                    threadId = Convert.ToInt32(jObject[jObject.First.Path]["ThreadID"].ToString());
                else
                    threadId = Convert.ToInt32(jObject[jObject.Last.Path]["ThreadID"].ToString());
                return threadId;
            }
            catch (Exception ex)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetThreadIdFromBeltetraResponse: " + ex.Message);
            }
            return threadId;
        }

        /// <summary>
        /// This method is used to add request and Response Name into BeltetraState.
        /// Future sent request has to be added into beltetra state before sending request to beltetra.
        /// </summary>
        /// <param name="threadId">Payment call unique identification</param>
        /// <param name="strRequestName">Name of request to be sent</param>
        /// <param name="strResponseName">Name of Response to be received</param>
        /// <param name="strRequest">Request to be sent in beltetra response.</param>
        public void AddRequestIntoBeltetraState(int threadId, string strBeltetraIpAddress, string strRequestName, string strResponseName, string strRequest)
        {
            try
            {
                // TryAdd ignores a second entry under the same thread id. A thread must not queue
                // a new request while its previous one is still queued or awaited for this IP, or
                // the new one is silently dropped.
                BeltetraState beltetraState = new BeltetraState();
                if (dictBeltetraState.ContainsKey(strBeltetraIpAddress))
                {
                    beltetraState = dictBeltetraState[strBeltetraIpAddress];
                    beltetraState.Requests.TryAdd(threadId, strRequest);
                    beltetraState.ResponseNames.TryAdd(threadId, strResponseName);
                    dictBeltetraState[strBeltetraIpAddress] = beltetraState;
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Updated request into BeltetraState");
                }
                else
                {
                    beltetraState.Requests.TryAdd(threadId, strRequest);
                    beltetraState.ResponseNames.TryAdd(threadId, strResponseName);
                    dictBeltetraState.TryAdd(strBeltetraIpAddress, beltetraState);
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Added request into BeltetraState");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in AddRequestIntoBeltetraState: " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to check whether AESDK is waiting for Response
        /// Sent by BELTETRA.
        /// If Not then it will reject response.
        /// </summary>
        /// <param name="strBeltetraResponse">Name of the Response received from BELTETRA</param>
        /// <param name="dictResponseName">Dictionary with responses to be checked.</param>
        /// <param name="strResponseName">Name of the response finding from dictResponseName</param>
        /// <returns>Returns whether AESDK is waiting for beltetra response.</returns>
        public bool CheckWaitingForResponseInBeltetraState(string strBeltetraResponse, ConcurrentDictionary<int, string> dictResponseName, ref string strResponseName)
        {
            try
            {
                if (dictResponseName.Values == null)
                {
                    return false;
                }

                // The awaited names are joined with commas only for the log line.
                string strResponseWaitingFor = string.Empty;
                foreach (string value in dictResponseName.Values)
                {
                    strResponseWaitingFor = strResponseWaitingFor + value + ", ";
                }
                Log.Info(AesdkMethod.GetThreadID() + "Waiting for: " + strResponseWaitingFor);

                foreach (var valuePair in dictResponseName)
                {
                    // Both the response name and the exact quoted thread id must appear, with
                    // either ThreadID or ThreadId spelling. For example, awaiting TransResponse
                    // under 42 matches text containing TransResponse and "ThreadID":"42", but not
                    // "ThreadID":42 without quotes.
                    if (strBeltetraResponse.Contains(valuePair.Value) && ((strBeltetraResponse.Contains("\"ThreadID\":\"" + valuePair.Key + "\"") || (strBeltetraResponse.Contains("\"ThreadId\":\"" + valuePair.Key + "\"")))))
                    {
                        strResponseName = valuePair.Value;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in CheckWaitingForResponseInBeltetraState: " + ex);
            }

            return false;
        }

        /// <summary>
        /// Once DoSendRequest function got signal, This method is called
        /// This method will fetch beltetra response from BeltetraState
        /// </summary>
        public string GetResponseFromBeltetraState(int threadId, string strResponseName, string strBeltetraIpAddress)
        {
            // Returns the response stored under this thread id only if it contains the expected
            // name. Otherwise it returns empty, and DoSendRequest keeps waiting. An unknown IP
            // also returns empty.
            try
            {
                if (dictBeltetraState.ContainsKey(strBeltetraIpAddress))
                {
                    BeltetraState beltetraState = dictBeltetraState[strBeltetraIpAddress];
                    if (beltetraState.Responses != null)
                    {
                        string strResponse = string.Empty;
                        foreach (KeyValuePair<int, string> valuePair in beltetraState.Responses)
                        {
                            if (valuePair.Key == threadId && valuePair.Value.Contains(strResponseName))
                            {
                                strResponse = valuePair.Value;
                                RemoveResponseFromBeltetraState(threadId, strBeltetraIpAddress);
                                break;
                            }
                        }
                        // The event is reset only when no IP has an uncollected response. The
                        // second check sets it again if a response was stored between the first
                        // check and the reset, so no waiter misses a wakeup.
                        if (dictBeltetraState.Values.All(s => s.Responses.Count == 0))
                        {
                            manualEventHandle.Reset();
                            Log.Info(AesdkMethod.GetThreadID(threadId) + "ManualEventHandle.Reset()");
                            if (dictBeltetraState.Values.Any(s => s.Responses.Count > 0))
                                manualEventHandle.Set();
                        }
                        return strResponse;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in GetResponseFromBeltetraState: " + ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// This method is used to remove response name from beltetra state when response name and response value found in beltetra state.
        /// </summary>
        /// <param name="strResponseName">Response name which and which should be remove.</param>
        public void RemoveResponseNameFromBeltetraState(int threadId, string strResponseName, string strBeltetraIpAddress)
        {
            // The indexer throws KeyNotFoundException when the IP has no state, for example after
            // a stop or a NAK removal. The catch only logs it.
            try
            {
                BeltetraState beltetraState = dictBeltetraState[strBeltetraIpAddress];
                if (beltetraState.ResponseNames != null)
                {
                    string temp = string.Empty;
                    beltetraState.ResponseNames.TryRemove(threadId, out temp);
                    dictBeltetraState[strBeltetraIpAddress] = beltetraState;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in RemoveResponseNameFromBeltetraState: " + ex.Message);
            }
        }

        public void RemoveRequestFromBeltetraState(int threadId, string strBeltetraIpAddress)
        {
            try
            {
                // Called on timeout so that a request not yet handed out won't be delivered on a
                // later heartbeat. A missing IP throws into the catch.
                BeltetraState beltetraState = dictBeltetraState[strBeltetraIpAddress];
                if (beltetraState.Requests != null)
                {
                    string temp = string.Empty;
                    beltetraState.Requests.TryRemove(threadId, out temp);
                    dictBeltetraState[strBeltetraIpAddress] = beltetraState;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in RemoveRequestFromBeltetraState: " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to remove response from beltetra state once it has been fetched.
        /// </summary>
        public void RemoveResponseFromBeltetraState(int threadId, string strBeltetraIpAddress)
        {
            try
            {
                // Called right after a response is collected, so a later poll by the same thread
                // id won't find it again.
                BeltetraState beltetraState = dictBeltetraState[strBeltetraIpAddress];
                if (beltetraState.Responses != null)
                {
                    string temp = string.Empty;
                    beltetraState.Responses.TryRemove(threadId, out temp);
                    dictBeltetraState[strBeltetraIpAddress] = beltetraState;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in RemoveResponseFromBeltetraState: " + ex.Message);
            }
        }

        public string GetPayloadRequestForSuppportedApi(int threadId, string strRequestName, string strRequest, string strBELTETRAIpAddress)
        {
            try
            {
                // The result of CanEncryptRequest selects the mode. With "1", names in either
                // BeltetraFactory list are wrapped. With "0", only names in
                // supportedEncryptionRequests are wrapped. The mode string is passed on to
                // BuildPayloadRequest. Any other result, an unlisted name or an exception returns
                // the request unchanged.
                string result = BeltetraFactory.CanEncryptRequest(strBELTETRAIpAddress);
                if (result == "1")
                {
                    if (BeltetraFactory.SupportedBase64DefaultkeyEncryptionRequests.Contains(strRequestName) || BeltetraFactory.SupportedBase64EncryptionRequests.Contains(strRequestName))
                    {
                        PayloadJsonRequest objPayloadJsonRequest = new PayloadJsonRequest();               
                        return objPayloadJsonRequest.BuildPayloadRequest(threadId, strRequestName, strRequest, result);
                    }
                }
                else if (result == "0" && supportedEncryptionRequests.Contains(strRequestName))
                {                   
                    PayloadJsonRequest objPayloadJsonRequest = new PayloadJsonRequest();
                    return objPayloadJsonRequest.BuildPayloadRequest(threadId, strRequestName, strRequest, result);                   
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in GetPayloadRequestForSuppportedApi: " + ex.Message);
            }
            return strRequest;
        }

        #endregion

        #region BELTETRA Connectivity Status
        /// <summary>
        /// It is Used to check whether software is connected with BELTETRA
        /// </summary>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public string IsBeltetraConnected(int intThreadId, string strBeltetraId, string strPosId, ref string strBeltetraIpAddress, ref string strResponseText)
        {
            // Returns "1" when the request may go ahead, otherwise an error code with
            // strResponseText set. The steps run in order: resolve the client IP from the id,
            // check or take the POS lock, then poll the age of the last heartbeat up to POLL_COUNT
            // times.
            string strResponseCode = "1";
            int POLL_COUNT = 5;

            try
            {
                strBeltetraIpAddress = AesdkBeltetraConfig.GetBeltetraIpAddressByBeltetraId(strBeltetraId);
                // When no id mapping exists at all, the first key enumerated from the connectivity
                // table is used, meaning some client that has sent a heartbeat. Hashtable order
                // isn't defined, so with several clients any of them may be picked.
                if (string.IsNullOrEmpty(strBeltetraIpAddress) && AesdkBeltetraConfig.HtBeltetraIpMapping.Count <= 0 && HtConnectivityStatus.Count > 0)
                {
                    // added to handle issues while fetching only 1st value in connectivity table
                    try
                    {
                        ArrayList keys = new ArrayList(HtConnectivityStatus.Keys);
                        foreach (string key in keys)
                        {
                            strBeltetraIpAddress = key.ToString();
                            break;
                        }
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "BELTETRA IP retrieved from connectivity table: " + strBeltetraIpAddress);
                    }
                    catch { }
                }
                else
                {
                    // With mappings present but none for this id, the result is 40096 and INVALID
                    // BELTETRA ID. With no IP found in any other way, the result is 40099 and
                    // BELTETRA NOT READY.
                    if (string.IsNullOrEmpty(strBeltetraIpAddress) && AesdkBeltetraConfig.HtBeltetraIpMapping.Count > 0)
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In IsBeltetraConnected - Beltetra IP not found but mapping for other CCTID/s present");
                        strResponseText = "INVALID BELTETRA ID";
                        return "40096";
                    }
                    else if (string.IsNullOrEmpty(strBeltetraIpAddress))
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In IsBeltetraConnected - Connected Beltetra IP not found");
                        strResponseText = "BELTETRA NOT READY";
                        return "40099";
                    }
                }
            }
            catch (Exception ex)
            {
                strResponseCode = "40098";
                Log.Error("Error in getting Beltetra IP address: " + ex.Message.ToString());
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "BELTETRA NOT CONNECTED");
                strResponseText = "BELTETRA NOT READY";
                return "40099";
            }
            // DeleteOldLock parses this text with Convert.ToDateTime, so the format must stay
            // parseable in the current culture.
            string timeCreated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // CheckBeltetraIpInLock returns true when no lock names this IP, and a lock for this
            // POS id is then taken. An empty POS id takes no lock, so that request goes ahead
            // without reserving the client.
            if (CheckBeltetraIpInLock(strBeltetraIpAddress))
            {
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Lock does not exist.");
                 if (!string.IsNullOrEmpty(strPosId))
                    dictBeltetraLock.TryAdd(strPosId, new Tuple<string, string>(strBeltetraIpAddress, timeCreated));
            }
            else
            {
                // A lock already names this IP. Only the POS id holding it may continue; any other
                // POS id, including an empty one, gets 40099.
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Lock Already exists.");
                if (dictBeltetraLock.ContainsKey(strPosId))
                {
                    Tuple<string, string> tupleBeltetraLock = dictBeltetraLock[strPosId];
                    if (tupleBeltetraLock.Item1 == strBeltetraIpAddress)
                    {
                        strResponseCode = "1";
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Request came from different POS ID:" + strPosId);
                        strResponseText = "BELTETRA NOT READY";
                        return "40099";
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Request came from different POS ID:" + strPosId);
                    strResponseText = "BELTETRA NOT READY";
                    return "40099";
                }
            }

                try
                {
                    // Thresholds on the heartbeat age: 200 s or more fails with 40098 and stops
                    // polling. Above 2 s counts as not ready and waits 1 s before the next pass. 2
                    // s or less counts as connected. For example, an age of 5 s with no new
                    // heartbeat grows to 9 s over five passes and ends with 40099; an age of 1 s
                    // returns 1 on the first pass.
                    for (int iter = 0; iter < POLL_COUNT; iter++)
                    {
                        double dblLastConnectiveTimeDifference = GetLastConnectivityTimeDifference(strBeltetraIpAddress);
                        // Allowed Max Time 
                        if (dblLastConnectiveTimeDifference >= 200)
                        {
                            strResponseCode = "40098";
                            strResponseText = "BELTETRA CONNECTION FAIL";
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "BELTETRA IS NOT CONNECTED FROM LAST 4 MINUTES");
                            break;
                        }
                        else if (dblLastConnectiveTimeDifference > 2)
                        {
                            string lastRequest = string.Empty;
                            if (null != htBeltetraLastRequest[strBeltetraIpAddress])
                            {
                                lastRequest = htBeltetraLastRequest[strBeltetraIpAddress].ToString();
                            }
                            // When the last message from this IP is a heartbeat with EventType 02,
                            // the method returns 30203 and Chip Card Not Removed at once, in both
                            // the stale branch and the fresh branch.
                            if (lastRequest.Contains("{\"HeartBeat\":") && lastRequest.Contains("\"EventType\":\"02\""))
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "LastRequest: " + lastRequest);
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "NO CONNECTIVITY... CHIP CARD NOT REMOVED");
                                strResponseText = "Chip Card Not Removed";
                                return "30203";
                            }
                            else
                            {
                                strResponseCode = "40099";
                            }
                            strResponseText = "BELTETRA NOT READY";
                            Thread.Sleep(1000);
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "NO CONNECTIVITY... TRYING TO RECONNECT...");
                        }
                        else
                        {
                            string lastRequest = string.Empty;
                            if (null != htBeltetraLastRequest[strBeltetraIpAddress])
                            {
                                lastRequest = htBeltetraLastRequest[strBeltetraIpAddress].ToString();
                            }
                            if (lastRequest.Contains("{\"HeartBeat\":") && lastRequest.Contains("\"EventType\":\"02\""))
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "LastRequest: " + lastRequest);
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "NO CONNECTIVITY... CHIP CARD NOT REMOVED");
                                strResponseText = "Chip Card Not Removed";
                                return "30203";
                            }
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "CONNECTED.....");
                            strResponseCode = "1";
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    strResponseText = "BELTETRA CONNECTION FAIL";
                    strResponseCode = "40098";
                    Log.Error(AesdkMethod.GetThreadID(intThreadId) + "BELTETRA NOT CONNECTED FROM START OF THE SERVICE");
                    Log.Error("Error in IsBeltetraConnected: " + ex.Message.ToString());
                }
            return strResponseCode;
        }

        /// <summary>
        /// It checks for Last Connectivity Time
        /// </summary>
        /// <param name="strTerminalIP"></param>
        /// <returns></returns>
        public double GetLastConnectivityTimeDifference(string strTerminalIP)
        {
            // 241 is returned when no timestamp exists for the IP. It is above the 200 s limit in
            // IsBeltetraConnected, so a client that never sent a heartbeat counts as not
            // connected.
            double dblLastConnectionTime = 241; // 4 minutes +
            try
            {
                int waitingCounter = 0;
                // Tries up to 50 times, 100 ms apart, which is about 5 s, for the IP to appear. A
                // missing key makes the unboxing cast of null throw, and the catch turns that into
                // a wait. The wait message is logged first after 12 failed tries and then after
                // every 11 more.
                for (int threadLoopCount = 0; threadLoopCount < 50; threadLoopCount++)
                {
                    try
                    {
                        DateTime lastConnectionTime = (DateTime)HtConnectivityStatus[strTerminalIP];
                        dblLastConnectionTime = (DateTime.Now.Subtract(lastConnectionTime)).TotalSeconds;
                        return dblLastConnectionTime;
                    }
                    catch
                    {
                        if (waitingCounter > 10)
                        {
                            Log.Info(AesdkMethod.GetThreadID() + "WAITING FOR BELTETRA TO CONNECT");
                            waitingCounter = 0;
                        }
                        Thread.Sleep(100);
                        waitingCounter += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetLastConnectivityTimeDifference: " + ex.Message);
            }
            return dblLastConnectionTime;
        }

        /// <summary>
        /// This method is used to update beltetra connectivity status in connectivity table based on heartbeat sent by beltetra.
        /// </summary>
        /// <param name="strBeltetraIpAddress">Beltetra IP address to be updated in connectivity table.</param>
        public void UpdateBeltetraConnectivityStatus(string strBeltetraIpAddress)
        {
            try
            {
                // Stores local DateTime.Now, which matches the DateTime.Now that
                // GetLastConnectivityTimeDifference subtracts from.
                if (HtConnectivityStatus.ContainsKey(strBeltetraIpAddress))
                    HtConnectivityStatus[strBeltetraIpAddress] = DateTime.Now;
                else
                    HtConnectivityStatus.Add(strBeltetraIpAddress, DateTime.Now);
            }
            catch (Exception ex)
            {
                Log.Error("Error in UpdateBeltetraConnectivityStatus: " + ex.Message);
            }
        }
        #endregion

        #region BELTETRA Locking
        /// <summary>
        ///AESDK will check whether payment service is going on other BELTETRA. 
        ///If POS is sending request to the same BELTETRA then it return true.
        ///if POS is sending request to other BelteTra then it return false.
        /// </summary>
        /// <param name="strBeltetraIpAddress">IP address of BELTETRA which has to be checked.</param>
        /// <returns>Return True if Clock is not found with the given BELTETRA</returns>
        ///  <returns>Return False if Clock is found with the given BELTETRA</returns>
        public bool CheckBeltetraIpInLock(string strBeltetraIpAddress)
        {
            bool IsBeltetraConnected = true;
            // A linear scan over all lock values. False means some POS id holds this IP; true
            // means it is free.
            foreach (Tuple<string, string> tupleBeltetraLock in dictBeltetraLock.Values)
            {
                if (strBeltetraIpAddress == tupleBeltetraLock.Item1)
                {
                    return false;
                }
            }
            return IsBeltetraConnected;
        }

        /// <summary>
        /// This method is used to get pos id from beltetra response.
        /// </summary>
        /// <param name="strRequest">Request from which Pos ideed to be fetched.</param>
        /// <returns>POS ID if PosId found</returns>
        /// <returns>Empty String if PosId not found</returns>
        public string GetPosIdFromResponse(string strRequest)
        {
            // Reads POSID from the first top-level property when the last property's path contains
            // AdditionalInfo, and from the last property otherwise. Failures return empty text,
            // and removing the lock under that key then finds nothing.
            string posId = string.Empty;
            try
            {
                JObject jObject = JObject.Parse(strRequest);
                if (jObject.Last.Path.Contains("AdditionalInfo"))
                {
                    posId = jObject[jObject.First.Path]["POSID"].ToString();
                }
                else
                {
                    posId = jObject[jObject.Last.Path]["POSID"].ToString();
                }

            }
            catch (Exception ex)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in GetPosIdFromResponse: " + ex.Message);
            }
            return posId.ToString();
        }

        /// <summary>
        /// This method is used to delete old locks. Timer will start in StartTcpCommunication function.
        /// </summary>
        public void StartOldLockCheckTimer()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StartOldLockCheckTimer function");
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += new ElapsedEventHandler(DeleteOldLock);
                // DeleteOldLock runs every 59 s. Elapsed fires on pool threads, so a run that
                // takes long can overlap the next one.
                timer.Interval = 59000;
                timer.Enabled = true;
                timer.Start();
                Log.Info(AesdkMethod.GetThreadID() + "Timer started successfully for StartOldLockCheck");
            }
            catch (Exception ex)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in StartOldLockCheckTimer : " + ex.Message);
            }
        }

        /// <summary>
        /// This method is used to check old locks and delete them if locks are found older than the configured timeout.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void DeleteOldLock(Object source, ElapsedEventArgs e)
        {
            // Integer division: a TIME_OUT of 90 gives 1 minute, and any value below 60 gives 0. A
            // lock older than that many minutes is removed on the next tick, so with the 59 s
            // interval a lock lasts up to about one minute longer than the limit.
            int allowedTimeInMinutes = AesdkConfig.TIME_OUT / 60;
            try
            {
                DateTime currentDateTime = DateTime.Now;
                // ConcurrentDictionary allows removal during enumeration without throwing, so
                // expired locks are removed inside the loop.
                foreach (var item in dictBeltetraLock)
                {
                    string posId = item.Key;
                    string beltetraIp = item.Value.Item1;
                    // Locks without a creation time are never expired by this sweep.
                    if (string.IsNullOrEmpty(item.Value.Item2))
                        continue;
                    DateTime timeCreated = Convert.ToDateTime(item.Value.Item2);
                    double difference = currentDateTime.Subtract(timeCreated).TotalMinutes;
                    if (difference > allowedTimeInMinutes)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Lock found created before " + difference.ToString() + " mins.");
                        Log.Info(AesdkMethod.GetThreadID() + "Lock:" + beltetraIp);
                        Log.Info(AesdkMethod.GetThreadID() + "Time created : " + timeCreated);
                        Tuple<string, string> temp;
                        dictBeltetraLock.TryRemove(posId, out temp);
                        Log.Info(AesdkMethod.GetThreadID() + "Delete Lock : " + temp.Item1);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Info(AesdkMethod.GetThreadID() + "Error in  DeleteOldLockFiles :" + ex.Message);
            }
        }
        #endregion
    }
}
