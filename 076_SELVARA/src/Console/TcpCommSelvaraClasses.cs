/*
 * Accepts inbound TCP connections on configured ports and funnels each connection's connect, data
 * and disconnect notifications through one shared queue, which worker threads drain to raise the
 * class's connect, copy-data and disconnect events. There are two accept paths. MonitorPort starts
 * a listener and chains BeginAcceptTcpClient callbacks. SetupListener runs a blocking accept loop
 * on its own thread and hands each client to the thread pool. Either path wraps the client in a
 * TCPCommNv2 configured from the port's security and packetization strings, then hooks packet
 * handler callbacks that enqueue the socket and signal the queue's wait handle. Queued sockets are
 * only processed after StartFepThreads has started workers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SELVARA.Collection;

// FIPayPin / EPS DIRECT Console Application Source Code

namespace SELVARA.Console
{
    /// <summary>
    /// Tracks when the last packet arrived and reports when more than the configured number of
    /// seconds has passed since then; a timeout of zero or less disables the trigger.
    /// </summary>
    public class TCPCOM_TRACK_NODATA
    {
        // Always passed in seconds to seed timout value
        int timeOut = -1; 

        // Note, set this when constructed
        DateTime lastData = DateTime.MinValue; 

        // Normally passed in seconds
        public TCPCOM_TRACK_NODATA(int timeoutInSeconds)
        {
            timeOut = timeoutInSeconds; 
            // Starting the clock at construction means a tracker that never sees a packet still
            // triggers once the timeout has passed since it was created.
            lastData = DateTime.Now; 
        }

        // Allow user to mark when new data has arrived
        public void MarkNewPacket()
        {
            lastData = DateTime.Now; 
        }

        // Test and pass back if event triggered
        public bool EventTriggered() 
        {
            // We can have no data yet.. we have to accomodate that
            if (timeOut > 0 && lastData > DateTime.MinValue && (DateTime.Now - lastData).TotalSeconds > timeOut) 
                return true; 
            else 
                return false; 
        }

        /// <summary>
        /// Formats the elapsed whole seconds, quotes included, for logging. With a 30 second
        /// timeout and data 42.7 seconds ago it yields 'Last Data: 42s ago (&gt; 30s)'. Because the
        /// int cast truncates, at 30.5 seconds it shows 30s while EventTriggered already returns
        /// true.
        /// </summary>
        public string EventStatus()
        {
            // Same guard as EventTriggered; without a positive timeout the text
            // 'event-not-configured' is returned instead.
            if (timeOut > 0 && lastData > DateTime.MinValue)
                return "'Last Data: " + (int)(DateTime.Now - lastData).TotalSeconds + "s ago (> " + timeOut + "s)'";
            else
                return "'event-not-configured'";
        }

        public static string ClassName()
        {
            // Fixed tag, also returned by ToString.
            return "x@ND";
        }

        public override string ToString()
        {
            return ClassName();
        }
    };

    /// <summary>
    /// Owns the listeners keyed by port number and the queue shared by every accepted socket.
    /// Subscribers to the three events are called on the worker threads started by StartFepThreads,
    /// while holding that socket's lock_object.
    /// </summary>
    public class TCPFepClass
    {
        /// <summary>
        /// Static, so one setting is shared by every instance; it gates the informational logging
        /// in the connect, data and worker paths.
        /// </summary>
        public static bool VerboseMode = false;
        /// <summary>
        /// Called once per message buffer returned by the packet handler's ReadBytes, possibly
        /// several times per dequeue.
        /// </summary>
        public delegate void CopyDataHandler(TCPCommNv2 iSock, byte[] iData);
        public event CopyDataHandler OnCopyDataHandler;

        public delegate void ConnectHandler(TCPCommNv2 iSock);
        public event ConnectHandler OnConnectHandler;
        
        public delegate void DisConnectHandler(TCPCommNv2 iSock);
        public event DisConnectHandler OnDisConnectHandler;

        /// <summary>
        /// Sockets that need attention. A socket can be queued many times, once per connect or data
        /// notification, and each dequeue drains all readable data, so a later entry for the same
        /// socket may find nothing to read.
        /// </summary>
        readonly QueueWithEvent_base<TCPCommNv2> newTcpData = new QueueWithEvent_base<TCPCommNv2>();

        /// <summary>
        /// Filled by MonitorPort and SetupListener; a second listener on the same port number
        /// replaces the earlier entry.
        /// </summary>
        public Dictionary<int, Port_Decoder_Class> allPorts = new Dictionary<int, Port_Decoder_Class>();

        // Ports opened through MonitorPort, which accept through the BeginAcceptTcpClient chain
        private readonly HashSet<int> monitoredPorts = new HashSet<int>();

        public string APPNODE = "";
        protected static string APPNAME = "TCPCOM";

        // This will allow us to stop the fep from accepting new connections when the gateway shuts down
        public bool hasStopped = false; 

        // This allows restricted connections (local only)
        public bool localOnly = false; 

        public TCPFepClass(string nNode)
        {
            APPNODE = nNode;
        }

        /// <summary>
        /// Each thread runs p_newTcpData forever. With several threads, different sockets are
        /// handled in parallel, while the per-socket lock_object keeps one socket's work in order.
        /// </summary>
        public void StartFepThreads(int numThreads)
        {
            // Load threads for queueTcpData() to pop out incoming queues 
            for (int l = 0; l < numThreads; l++)
                BaseRout.LaunchNewThread("p_TcpData", p_newTcpData);
        }

        /// <summary>
        /// hasStopped is set before the listeners stop, so accept callbacks completing because of
        /// the stop return early instead of re-arming.
        /// </summary>
        public void StopListening()
        {
            hasStopped = true; 
            foreach (int num in allPorts.Keys)
                allPorts[num].tList.Stop();
        }

        /// <summary>
        /// Does nothing unless StopListening ran first. Every listener restarts with a backlog of
        /// 20, but the accept callback is re-armed only for ports opened by MonitorPort. Ports from
        /// SetupListener resume in their own loop once hasStopped is cleared.
        /// </summary>
        public void StartListening()
        {
            if (!hasStopped)
                return;

            hasStopped = false;
            foreach (int num in allPorts.Keys)
            {
                allPorts[num].tList.Start(20);
                if (monitoredPorts.Contains(num))
                    allPorts[num].tList.BeginAcceptTcpClient(AcceptCallback, allPorts[num]);
            }
        }

        /// <summary>
        /// The port is registered in allPorts and monitoredPorts only after Start and the first
        /// BeginAcceptTcpClient succeed, so a failed start leaves no entry. On failure it logs. If
        /// the error is a socket error with code 10048 on port 8800 or the configured console
        /// listener port, it writes a system log message and abends with code 1025.
        /// </summary>
        public void MonitorPort(Port_Decoder_Class port_decoder)
        {
            try
            {
                var tlp = new SELVARAListener(port_decoder.port_num);
                tlp.Start(100);
                port_decoder.tList = tlp;
                tlp.BeginAcceptTcpClient(AcceptCallback, port_decoder);
                allPorts[port_decoder.port_num] = port_decoder;
                monitoredPorts.Add(port_decoder.port_num);
            }
            catch (Exception e)
            {
                // Null for non-socket exceptions, which skips the exit check below.
                var sEx = e as System.Net.Sockets.SocketException;
                BaseRout.LogException(e, "Error \"" + e.Message + "\" starting Listener for port " + port_decoder.port_num);

                // If we cannot open the default fep port (8800) or the console listener port, we shut down the console since it cannot serve its purpose
                Int32 ConsoleListeningPort = RTSIniManagement.atoi(ConfigFile.AJBINI, "FipayPin_EPS_Console_Listener_Port", 0);

                // ConsoleListeningPort is 0 when the INI key is missing, so then only port 8800
                // can lead to the exit.
                if (sEx != null && sEx.ErrorCode == 10048 && (port_decoder.port_num == 8800 || port_decoder.port_num == ConsoleListeningPort))
                {   // We will notify the user about this issue and exit the console
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.TCPPortListenerError, "**** Exiting FipayPinCsx - A FipayPin is Already in Use : Error Code:" + sEx.ErrorCode + " ****\r\n**** TWO FIPAYPIN APPS CANNOT RUN AT THE SAME TIME ****");
                    BaseRout.Abend(1025, APPNAME, "Getting out (MonitorPort)...", e);
                }
            }
        }

        /// <summary>
        /// Runs once per completed accept. Every path that gets past the stop check must re-arm
        /// BeginAcceptTcpClient, or the port stops accepting. The success path re-arms before
        /// setting wasSuccessful. A rejected non-local client or any exception leaves it false, so
        /// the cleanup block closes the client and re-arms.
        /// </summary>
        public void AcceptCallback(IAsyncResult ar)
        {
            var IamVerbose = Tools.DebugOptionOn("TCPFepClass", "AcceptCallback");

            var port_decoder = (Port_Decoder_Class)ar.AsyncState;
            // When stopped, it returns before EndAcceptTcpClient and without re-arming, so the
            // chain ends until StartListening re-arms it.
            if (hasStopped) 	// System is no longer accepting connections
                return;
            
            TcpClient nCli = null;
            bool wasSuccessful = false;

            try
            {
                nCli = port_decoder.tList.EndAcceptTcpClient(ar);
                var remoteIp = (IPEndPoint)nCli.Client.RemoteEndPoint;

                if (localOnly && remoteIp.Address.ToString() != "127.0.0.1")
                {
                    // will not accept this client
                    if (IamVerbose)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages,
                                      string.Format("Connection from '{0}' is not accepted.", remoteIp.Address));
                }
                else
                {
                    var nTcpClient = new TCPCommNv2();
                    var lPort = ((IPEndPoint)nCli.Client.LocalEndPoint).Port;
                    // Name/value pairs handed to connectSocket. Here WNODEID is empty, while
                    // newSocketIncomingNonSelvara passes the user-data string there.
                    var tmpPtxt = new[]
                                      {
                                          "WNODEID", "",
                                          "PortNumber", lPort.ToString(CultureInfo.InvariantCulture),
                                          "SecureMode", port_decoder.sec_mode,
                                          "Packetization", port_decoder.loadpool
                                      };
                    nTcpClient.UserData0 = port_decoder.decoder;
                    nTcpClient.Incoming_Nodeid = port_decoder.decoder;

                    // A substring test: "*SSLS" anywhere in sec_mode turns on server SSL for this
                    // socket.
                    if (port_decoder.sec_mode.IndexOf("*SSLS") >= 0) 
                        nTcpClient.SSLEnabledServer = true;

                    // Only this accept path checks loadpool for this token; the SetupListener path
                    // never sets WSEnabledServer.
                    if (port_decoder.loadpool.IndexOf("*PRIVOZOWS") >= 0)
                    {
                        nTcpClient.WSEnabledServer = true;
                    }

                    nTcpClient.connectSocket(nCli, nCli.Client.RemoteEndPoint.ToString(), lPort.ToString(), tmpPtxt, false);

                    if (nTcpClient.isConnected())
                    {
                        nTcpClient.isConnectOut = false;
                        // The connect handler is hooked before Connected is called, so the connect
                        // notification can queue the socket. The second isConnected check keeps
                        // the data handler off a socket that dropped during Connected.
                        nTcpClient.PacketHandler.OnConnectHandler += PacketHandler_OnConnectHandler;
                        nTcpClient.PacketHandler.Connected();
                        if (nTcpClient.isConnected()) // Added recheck of connectivity
                            nTcpClient.PacketHandler.OnDataHandler += PacketHandler_OnDataHandler;
                    }

                    port_decoder.tList.BeginAcceptTcpClient(AcceptCallback, port_decoder);
                    // Set only after re-arming succeeded; an exception before this point sends
                    // control to the cleanup block, which re-arms again.
                    wasSuccessful = true;
                }
            }
            catch (Exception e)
            {
                var se = e.ToString();
                // A remote reset is matched by message text and not logged; the cleanup below
                // still closes the client and re-arms.
                if (!se.Contains("An existing connection was forcibly closed by the remote host"))
                    BaseRout.LogException(e, "AcceptCallBack:");
            }
            if (!wasSuccessful)
            {
                try
                {
                    if (nCli != null)
                    {
                        try
                        {
                            nCli.Close();
                        }
                        catch (Exception iCleanException)
                        {
                            BaseRout.LogException(iCleanException, string.Format("Error : nCli close failed: {0}", iCleanException.Message));
                        }
                    }
                    port_decoder.tList.BeginAcceptTcpClient(AcceptCallback, port_decoder);
                }
                catch (Exception e)
                {
                    BaseRout.LogException(e, "AcceptCallBack2:");
                }
            }
        }

        /// <summary>
        /// Raises OnDisConnectHandler before unhooking and closing, so subscribers get the socket
        /// before Close. Unhooking stops later notifications from queuing this socket again.
        /// </summary>
        public void process_disconnected_socket(TCPCommNv2 iSock)
        {
            if (OnDisConnectHandler != null)
                OnDisConnectHandler(iSock);

            if (iSock.PacketHandler != null)
            {
                iSock.PacketHandler.OnConnectHandler -= PacketHandler_OnConnectHandler;
                iSock.PacketHandler.OnDataHandler -= PacketHandler_OnDataHandler;
            }

            iSock.Close(); // Close socket on our end
        }

        /// <summary>
        /// connection_Registered makes this run once per socket even though the socket can be
        /// dequeued many times. The worker calls it while holding iSock.lock_object.
        /// </summary>
        public void process_new_socket(TCPCommNv2 iSock)
        {
            if (!iSock.connection_Registered)
            {
                iSock.connection_Registered = true;
                if (VerboseMode)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Connected_To_Remote, "Fep Connecting to remote " + iSock.ipAddr + " ...");
                iSock.isConnected();

                // This step is needed - otherwise buffer is dropped
                if (iSock.PacketHandler != null)
                    iSock.PacketHandler.Count();

                if (OnConnectHandler != null)
                    OnConnectHandler(iSock);
                if (VerboseMode)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Connected_To_Remote, "Fep Connected to remote " + iSock.ipAddr);
            }
        }

        /// <summary>
        /// Calls delegate for data arrived.
        /// </summary>
        /// <param name="iSock"></param>
        public void process_new_data_from_socket(TCPCommNv2 iSock)
        {
            // Loops while connected and packets remain, so one dequeue can deliver several
            // messages. Without a subscriber to OnCopyDataHandler, messages are still read and
            // discarded.
            while (iSock.isConnected() && iSock.PacketHandler.Count() > 0)
            {
                var tmpT = iSock.PacketHandler.ReadBytes();
                if (tmpT == null) // This should never happen but if it does we will get out -- no exception is thrown, null check
                    return;

                // Call RECEIVE CALLBACK
                if (OnCopyDataHandler != null)
                {
                    if (VerboseMode)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "TCPFEP", "TCPFepClass.process_new_data_from_socket(): Call OnCopyDataHandler() for " + tmpT.Length + " bytes of message data from socket.");
                    OnCopyDataHandler(iSock, tmpT);
                }
                tmpT = null;
            }
        }

        /* This was just a hook so that the consumer of this class can have some managemenet functions, like checking brect or lock object */
        public virtual void LockCheckAndActivate()
        {
        }

        /// <summary>
        /// Worker loop. When the queue is empty it waits up to one second, so LockCheckAndActivate
        /// still runs about once a second while idle. Dequeue happens under a lock on the queue
        /// instance, the same lock the packet handler callbacks hold while enqueuing. Processing
        /// holds iSock.lock_object, so two workers holding duplicate entries for one socket run one
        /// after the other. Every exception is swallowed so the thread never ends.
        /// </summary>
        private void p_newTcpData()
        {
            while (true)
            {
                try
                {
                    LockCheckAndActivate();
                    if (newTcpData.Count == 0)
                        newTcpData.WaitEvent(1000);

                    // The wait can time out, and the auto-reset event may have been consumed by
                    // another worker, so Count is checked again.
                    if (newTcpData.Count <= 0) 
                        continue;

                    TCPCommNv2 iSock = null;
                    // make sure we don't have a context switch while counting and reading (Possible Race Condition starting a tcp session)
                    lock (newTcpData)
                    {
                        if (newTcpData.Count > 0)
                            iSock = newTcpData.Dequeue();
                    }

                    if (iSock == null)
                        continue;

                    // Process disconnect first
                    lock (iSock.lock_object)
                    {
                        // A dropped socket takes only the disconnect path; continue inside the
                        // lock block still releases the lock.
                        if (!iSock.isConnected())
                        {
                            process_disconnected_socket(iSock);
                            continue;
                        }

                        // Inform only for first time
                        process_new_socket(iSock);

                        // Read data and inform 
                        process_new_data_from_socket(iSock);
                    }
                }
                catch (Exception err)
                {
                    if (VerboseMode)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Failed_During_Processing_Communication_Data, APPNODE + " TCPData Processing request " + err.Message + "\r\n" + err.StackTrace);
                    continue;
                }
            }
        }

        /// <summary>
        /// The lock is taken on the socket object itself, which is a different object from the
        /// lock_object the workers hold.
        /// </summary>
        public void DisConnect(TCPCommNv2 iSock)
        {
            lock (iSock)
            {
                iSock.Close();
            }
        }

        /// <summary>
        /// Packs the arguments into a fixed order: [0] port number, [1] secure mode, [2]
        /// packetization, [3] user data, which becomes UserData0 and WNODEID. It returns at once,
        /// and a new thread does the listening.
        /// </summary>
        public void SetupListener(int portNumber, string mat_line, string packetization, string UserData)
        {
            var parms = new string[4] { portNumber.ToString(), mat_line, packetization, UserData };
            BaseRout.LaunchNewThread("SetupListener", SetupListener, parms);
        }

        /// <summary>
        /// The outer loop creates and starts a listener, and the inner loop accepts in blocking
        /// mode. A start failure whose message does not begin with "Only one " is logged, and the
        /// accept loop is still entered. One that does begin with it ends the thread.
        /// </summary>
        private void SetupListener(object passObject)
        {
            var iWantTrace = ((Tools.DebugOn(APPNAME) || VerboseMode) || Tools.DebugOptionOn("TCPFepClass", "SetupListener"));

            var parms = (string[])passObject;
            var tmpPortName = BaseRout.atoi(parms[0], 0);
            var pooledMethodAddress = new WaitCallback(PooledFuncNewSocket);
            while (true)
            {
                var mainSock = new SELVARAListener(tmpPortName);

                try
                {
                    mainSock.Start(100);
                    
                    if (iWantTrace)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Comm_Handler_Waiting_For_Remotes, "DBG: Listening on port: " + tmpPortName);

                    var decoder = new Port_Decoder_Class
                    {
                        sec_mode = parms[1],
                        loadpool = parms[2],
                        tList = mainSock,
                        port_num = tmpPortName
                    };
                    allPorts[tmpPortName] = decoder;
                }
                catch (Exception iex)
                {
                    // IndexOf(...) != 0 means "does not start with", so text containing "Only one
                    // " later in the message is treated as any other error.
                    if (iex.Message.IndexOf("Only one ") != 0)
                    {
                        if (iWantTrace)
                            BaseRout.LogException(iex, "DBG: TCPFepClass.SetupListener.TcpListener.Start_1");
                    }
                    else
                    {
                        if (iWantTrace)
                            BaseRout.LogException(iex, "DBG: TCPFepClass.SetupListener.TcpListener.Start_2");
                        return;
                    }
                }
                while (true)
                {
                    try
                    {
                        // While stopped, it polls every 100 ms instead of accepting.
                        if (hasStopped)
                        {
                            BaseRout.ProcessMessageAndSleep(100);
                            continue;
                        }

                        // Blocks until a client arrives. The client is then queued to the thread
                        // pool, so the loop goes straight back to accepting.
                        var tmpTC = mainSock.AcceptTcpClient();

                        var newSocketStuff = new NewSocketSetup { tClient = tmpTC, parms = parms };
                        if (iWantTrace)
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "DBG: TCPFepClass.SetupListener - Got connection request from (" + tmpTC.Client.RemoteEndPoint + ")");
                        // Queue the work 
                        ThreadPool.QueueUserWorkItem(pooledMethodAddress, newSocketStuff);
                    }
                    catch (Exception iex) // Most likely this exception will occur when the gateway got shutdown
                    {

                        // This sleeps 100 ms and retries on the same listener instead of leaving
                        // the loop.
                        if (iex.Message.StartsWith("Not listening"))
                        {
                            if (iWantTrace)
                                BaseRout.LogException(iex, "DBG: TCPFepClass.SetupListener.AcceptTcpClient_1");
                            BaseRout.ProcessMessageAndSleep(100);
                        }
                        else
                        {
                            if (iex.Message.IndexOf("Only one ") != 0)
                            {
                                if (iWantTrace)
                                    BaseRout.LogException(iex, "DBG: TCPFepClass.SetupListener.AcceptTcpClient_2");
                            }
                            else
                            {
                                if (iWantTrace)
                                    BaseRout.LogException(iex, "DBG: TCPFepClass.SetupListener.AcceptTcpClient_3");
                                // Leaves only the inner loop; the outer loop then builds a new
                                // listener on the same port and tries again.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// State passed from the accept loop to a pool thread. parms is the array from
        /// SetupListener, shared by every client on that port.
        /// </summary>
        public class NewSocketSetup
        {
            public TcpClient tClient;
            public string[] parms;
        }

        /// <summary>
        /// Catches everything, so an exception in setup is logged instead of escaping the
        /// thread-pool thread, where an unhandled exception would end the process.
        /// </summary>
        public void PooledFuncNewSocket(object state)
        {
            try
            {
                newSocketIncomingNonSelvara((NewSocketSetup)state);
            }
            catch (Exception ee)
            {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "Ex from newSocketIncomingNonSelvara, " + ee.ToString());
            }
        }

        /// <summary>
        /// Same wrapping as AcceptCallback, with these differences: WNODEID gets the user-data
        /// string, there is no loopback restriction, no WebSocket token check, and Incoming_Nodeid
        /// is not set. On an exception the raw client is shut down and closed. The method ends with
        /// a 100 ms sleep on the pool thread.
        /// </summary>
        public void newSocketIncomingNonSelvara(NewSocketSetup sockReq)
        {
            string[] parms = sockReq.parms;
            var mSecureMode = parms[1];
            var mDataFormat = parms[2];
            var mDecoder = parms[3];

            var iDebugThisCall = Tools.DebugOn(APPNAME) || Tools.DebugOptionOn("TCPFepClass", "newSocketIncomingNonSelvara");
            if (iDebugThisCall)
            {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - Start.", Thread.CurrentThread.ManagedThreadId));
            }
            try
            {
                TcpClient tmpTC = sockReq.tClient;

                TCPCommNv2 tlp = new TCPCommNv2();
                tlp.isConnectOut = false;

                // Get Local Port to set configurations
                int lPort = ((IPEndPoint)tmpTC.Client.LocalEndPoint).Port;

                if (iDebugThisCall) { BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - This calling starts, LocalEndPoint({1}), RemoteEndPoint({2}).", Thread.CurrentThread.ManagedThreadId, lPort, tmpTC.Client.RemoteEndPoint)); }

                string[] tmpPtxt = { "WNODEID", mDecoder, "PortNumber", lPort.ToString(CultureInfo.InvariantCulture), "SecureMode", mSecureMode, "Packetization", mDataFormat };
                tlp.UserData0 = mDecoder;

                // Secure Mode - SSL
                if (mSecureMode.IndexOf("*SSLS") >= 0)
                    tlp.SSLEnabledServer = true;

                // Log Information
                if (iDebugThisCall)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - Calling tlp.connectSocket().", Thread.CurrentThread.ManagedThreadId));

                // An early return here skips the closing log, the clearing of sockReq and the
                // final sleep.
                if (!tlp.connectSocket(tmpTC, tmpTC.Client.RemoteEndPoint.ToString(), lPort.ToString(), tmpPtxt, false))
                {
                    if (iDebugThisCall)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - tlp.connectSocket() returned false.", Thread.CurrentThread.ManagedThreadId));
                    return;
                }
                // Log Information
                if (iDebugThisCall)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - Calling tlp.isConnected().", Thread.CurrentThread.ManagedThreadId));

                if (tlp.isConnected())
                {
                    if (VerboseMode || iDebugThisCall)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - tlp.isConnected() returned true.", Thread.CurrentThread.ManagedThreadId));

                    tlp.PacketHandler.OnConnectHandler += PacketHandler_OnConnectHandler;
                    tlp.PacketHandler.Connected();

                    if (tlp.isConnected())
                        tlp.PacketHandler.OnDataHandler += PacketHandler_OnDataHandler;
                    else if (iDebugThisCall)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - tlp.isConnected() returned false #1.", Thread.CurrentThread.ManagedThreadId));
                }
                else
                {
                    if (VerboseMode || iDebugThisCall)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - tlp.isConnected() returned false #2.", Thread.CurrentThread.ManagedThreadId));
                }    
                
            }
            catch (Exception e)
            {
                if (iDebugThisCall)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Error_During_Processing, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - Ex in newSocketIncomingNonSelvara is {1}", Thread.CurrentThread.ManagedThreadId, e.ToString()));
                // Shutdown and Disconnect are only called on a connected socket, since they expect
                // one.
                if (sockReq != null &&
                    sockReq.tClient != null &&
                    sockReq.tClient.Client != null &&
                    sockReq.tClient.Client.Connected)
                {
                    sockReq.tClient.Client.Shutdown(SocketShutdown.Both);
                    sockReq.tClient.Client.Disconnect(false);
                }

                // Close the TCP client even when Client isn't connected
                if (sockReq != null &&
                    sockReq.tClient != null &&
                    sockReq.tClient.Client != null)
                {
                    // Close(3) lets the socket spend up to 3 seconds sending queued data before
                    // closing; the TcpClient is then closed too.
                    sockReq.tClient.Client.Close(3);
                    sockReq.tClient.Close();
                }
            }
            // Log Information
            if (iDebugThisCall)
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("DBG: TCPFepClass.newSocketIncomingNonSelvara({0}) - End.", Thread.CurrentThread.ManagedThreadId));
            // Drops the request's references to the client and parameters; the TCPCommNv2 keeps
            // its own reference to the connected client.
            sockReq.tClient = null;
            sockReq.parms = null;
            sockReq = null;
            BaseRout.ProcessMessageAndSleep(100);
        }

        //*******************************************************
        //** Basic interface FepClass messages

        /// <summary>
        /// Load the triggering socket(iSock) into queue of new incoming messages here
        /// </summary>
        /// <returns>We tell TCPCOM to process the data with our own threads, so return false</returns>
        public bool PacketHandler_OnDataHandler(object source)
        {
            // newTcpData is readonly and initialized where declared, so this test is always true.
            if (newTcpData != null)
            {
                lock (newTcpData)
                {
                    var iSock = source as TCPCommNv2;
                    // Only a TCPCommNv2 with a lock_object is queued, because the worker locks on
                    // lock_object when processing it.
                    if (iSock != null && iSock.lock_object != null)
                    {
                        newTcpData.Enqueue((TCPCommNv2)source);
                        newTcpData.SetEvent();
                    }
                }
            }
            // Returning false leaves reading to the worker threads rather than the caller.
            return false;
        }

        /// <summary>
        /// Queues the socket so a worker runs process_new_socket for it. SetEvent wakes a waiting
        /// worker at once rather than after its one second timeout.
        /// </summary>
        public bool PacketHandler_OnConnectHandler(object source)
        {
            lock (newTcpData)
            {
                var iSock = source as TCPCommNv2;
                lock (iSock.lock_object)
                {
                    newTcpData.Enqueue((TCPCommNv2)source);
                }
                newTcpData.SetEvent();
            }
            return false;
        }
    }


    /// <summary>
    /// Per-port settings. sec_mode and loadpool are searched for flag tokens, decoder is copied to
    /// UserData0 and Incoming_Nodeid, and tList is the running listener. SetupListener fills all
    /// but decoder.
    /// </summary>
    public class Port_Decoder_Class
    {
        public int port_num;
        public string sec_mode = "";
        public string loadpool = "";
        public string decoder;
        public SELVARAListener tList;
    }

    /// <summary>
    /// Queue instance with a lock object associated with it and helper functions to manager user data and read thread lock
    /// </summary>
    public class QueueWithEvent_base<T> : System.Collections.Generic.Queue<T>
    {
        public string UserData = "";
        // Sync objects between Enqueue and Dequeue, so do not change this object outside here. - Queue<T>.Enqueue() is NOT threadsafe
        public object LockObject = new object();
        /// <summary>
        /// Created signaled, so the first WaitEvent returns at once. Auto-reset means each Set
        /// releases a single waiter.
        /// </summary>
        readonly EventWaitHandle eventHandle_queues = new EventWaitHandle(true, EventResetMode.AutoReset);

        public void EnqueueWithLockAndSet(T objToAdd)
        {
            lock (LockObject) { Enqueue(objToAdd); }
            // Set is called after the lock is released, so a woken waiter can take the lock at
            // once.
            eventHandle_queues.Set();
        }

        /// <summary>
        /// Dequeue with lock on count of the messages, so that if there is 0 message while this operation, we do not get race condition.
        /// </summary>
        /// <returns>T type object or null</returns>
        public T DequeueWithLock()
        {
            // Unlocked fast path; the repeat test inside the lock covers another thread emptying
            // the queue in between. For value types, default(T) looks the same as a queued default
            // value.
            if (Count == 0)
                return default(T);

            lock (LockObject)
            {
                // Check again
                if (Count == 0)
                    return default(T);

                return Dequeue();
            }
        }

        public void SetEvent()
        {
            eventHandle_queues.Set();
        }

        public void WaitEvent(int milliSeconds)
        {
            // The wait result is discarded, so callers must recheck Count after it returns.
            eventHandle_queues.WaitOne(milliSeconds, true);
        }
    }
}
