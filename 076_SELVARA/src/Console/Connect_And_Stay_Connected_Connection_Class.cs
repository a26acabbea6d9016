/*
 * Keeps one TCP session alive as either a caller or a listener and turns its traffic into session
 * events for the owner. In the calling role, CallRemote stores the target list and starts a thread
 * that runs Connect_And_Stay_Connected_Connection. That loop polls every two seconds while linked
 * and otherwise dials through do_connect, which rotates through the comma-separated addresses.
 * Data on a dialled link is flagged in activeReads by PacketHandler_OnDataHandler, which signals
 * data_event so the drain thread started by the constructor can read each flagged link's packets.
 * In the listening role, ListenIncoming hands a port to a TCPFepClass whose connect, disconnect
 * and data callbacks update epsConnecter or curTCPConnections. Every event reaches the owner
 * through lSessionEventControl, and SendData writes to the current link or links.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SELVARA.Collection;

namespace SELVARA.Console
{
    /// <summary>
    /// One object holds both the calling state (mIpAddresses, mPortRand) and the listening state
    /// (fepEpsConsoleClass, curTCPConnections); Stop, isConnected and SendData pick between
    /// epsConnecter and curTCPConnections only by AllowMultipleIncoming.
    /// </summary>
    public class Connect_And_Stay_Connected_Connection_Class
    {
        /// <summary>
        /// Only one of these three events is raised per notification: lSessionEventControl checks
        /// the context variant first, then Ex, then the plain one, so a subscriber on an earlier
        /// one hides the later ones.
        /// </summary>
        public event SessionEventControlWithContext OnSessionEventControlWithContext;
        public event SessionEventControlEx OnSessionEventControlEx;
        public event SessionEventControl OnSessionEventControl;

        /// <summary>
        /// Filled from the comma-separated list given to CallRemote or CallRemote_ResetIP;
        /// do_connect indexes it with current_call_index modulo its length.
        /// </summary>
        private string[] mIpAddresses;
        private int mPort;
        /// <summary>
        /// Width of the random port window added to mPort in do_connect; zero and one both leave
        /// the port at mPort, because rand.Next returns 0 for either.
        /// </summary>
        private int mPortRand;
        /// <summary>
        /// Advances by one on every dial attempt, successful or not, so with two addresses the
        /// attempts alternate between them.
        /// </summary>
        private int current_call_index = 0;
        private string mSessionLabel;
        private string mSecOptions;
        private string mPacketProtocol;
        private string mCallUserData;

		/// <summary>
		/// The drain thread starts at construction, before any role is chosen, and runs until
		/// Dispose sets mDisposing.
		/// </summary>
		public Connect_And_Stay_Connected_Connection_Class()
		{
            TCPFepClass.VerboseMode = Tools.DebugOn("TCPCOM");
            BaseRout.LaunchNewThread("EvtFepCon", new System.Threading.ThreadStart(Connect_And_Stay_Connected_Connection_proc_data));
        }

        /// <summary>
        /// Same as the default constructor except that the drain thread is named after SessLabel;
        /// the label is not stored in mSessionLabel.
        /// </summary>
        public Connect_And_Stay_Connected_Connection_Class(string SessLabel)
        {
            TCPFepClass.VerboseMode = Tools.DebugOn("TCPCOM");
            BaseRout.LaunchNewThread(SessLabel, new System.Threading.ThreadStart(Connect_And_Stay_Connected_Connection_proc_data));
        }

        /// <summary>
        /// mDisposing is set before data_event is woken so the drain thread sees the flag when
        /// WaitOne returns; the calling loop checks it at the top of its next pass.
        /// </summary>
        public void Dispose()
        {
            mDisposing = true;
            Stop();
            data_event.Set();
        }

        /// <summary>
        /// Set by Stop and cleared only when the calling loop starts, so after a Stop a new
        /// CallRemote is needed to dial again.
        /// </summary>
        private bool mStop = false;
        private bool mDisposing = false;
        public int SleepBetweenCalls_Seconds = 5;
		/// <summary>
		/// Used only for the random port offset in do_connect.
		/// </summary>
		private Random rand = new Random((int)BaseRout.TimeSince1970());
        private string Current_Session_Label = "";
		/// <summary>
		/// Milliseconds the calling loop waits after an exception; CallImmed cuts the wait short.
		/// </summary>
		public int Retry_TimeOut = 10000;  //10 seconds default
		/// <summary>
		/// The current single link: set by do_connect when calling and by each incoming connect
		/// when listening, cleared by the disconnect handlers; single-mode SendData writes to it.
		/// </summary>
		public TCPCommNv2 epsConnecter = null;
        /// <summary>
        /// When true, a listener keeps every client in curTCPConnections instead of closing the
        /// previous one, and Stop, isConnected and SendData work on the list.
        /// </summary>
        public bool AllowMultipleIncoming = false;
        /// <summary>
        /// Lets single-mode SendData redial with do_connect on the caller's own thread when the
        /// link is down.
        /// </summary>
        public bool isConnectDisconnectMode = false;
        public List<TCPCommNv2> curTCPConnections = new List<TCPCommNv2>();
        /// <summary>
        /// With multiple incoming clients, makes SendData and SendDataToOrgSocket write to every
        /// matching connected client rather than stopping at the first.
        /// </summary>
        public bool AllowMultipleIncoming_Broadcast = false;
        /// <summary>
        /// Auto-reset and created signalled, so the drain thread's first WaitOne returns at once;
        /// each Set releases one wait.
        /// </summary>
        private System.Threading.EventWaitHandle data_event = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.AutoReset);
        /// <summary>
        /// Links with unread packets, keyed by Unique_Tcp_Port so repeated notifications for one
        /// link keep one entry; writers and the drain thread lock its SyncRoot.
        /// </summary>
        public HashtableIgnoreCase activeReads = new HashtableIgnoreCase();

        /// <summary>
        /// Requires fepEpsConsoleClass from ListenIncoming; the listener is stopped before Stop
        /// closes the existing links.
        /// </summary>
        public void StopListening()
		{
            fepEpsConsoleClass.StopListening();
			Stop();
		}

        /// <summary>
        /// Resumes listening on the TCPFepClass created by ListenIncoming, so that call must come
        /// first.
        /// </summary>
        public void StartListening()
        {
            fepEpsConsoleClass.StartListening();
        }

		/// <summary>
		/// In single mode this closes and clears epsConnecter. With multiple incoming clients it
		/// closes each connected one but leaves the entries in curTCPConnections, which only
		/// fepEpsConsoleClass_OnDisConnectHandler removes.
		/// </summary>
		public void Stop()
		{
			mStop = true;
            if (!AllowMultipleIncoming)
            {
                // The assignment to null is a separate statement after the if, so it runs whether
                // or not a link was closed.
                if (epsConnecter != null) epsConnecter.Close(); epsConnecter = null;
            }
            else
            {
                for (int i = 0; i < curTCPConnections.Count; i++)
                {
                    if (curTCPConnections[i] != null) if (curTCPConnections[i].isConnected()) curTCPConnections[i].Close();
                }
            }
		}

        /// <summary>
        /// Null until ListenIncoming or ListenIncoming1 creates it.
        /// </summary>
        public TCPFepClass fepEpsConsoleClass;

        /// <summary>
        /// Serves as an interruptible sleep: loops wait on its event and then clear it, and
        /// CallImmed enqueues a marker and sets the event to wake them early.
        /// </summary>
        QueueWithEvent_base<string> sleep_for_queue = new QueueWithEvent_base<string>();

        public void ListenIncoming(string SessionLabel, int Port, string SecOptions, string PacketProtocol)
        {
            // With function overload users can optionally specify whether or not to run this application in local mode only.
            ListenIncoming(SessionLabel, Port, SecOptions, PacketProtocol, false);
        }

        // Overload with parameter 'localOnly' to restrict listening to the local machine.
        public void ListenIncoming(string SessionLabel, int Port, string SecOptions, string PacketProtocol, bool localOnly)
        {
            // These fields are shared with CallRemote; the mSessionLabel set here is what
            // OnSessionEventControlWithContext subscribers receive.
            mSessionLabel = SessionLabel;
            mPort = Port;
            mSecOptions = SecOptions;
            mPacketProtocol = PacketProtocol;

            // The listener is named after SessionLabel, and localOnly is assigned before
            // MonitorPort is called.
            fepEpsConsoleClass = new TCPFepClass(SessionLabel);
            fepEpsConsoleClass.localOnly = localOnly;
            // Without the high-performance flag one thread is used; with it, 40% of the configured
            // per-queue count is used, with a floor of 20.
            int nFepThreads = 1;
            if (SELVARA.Collection.RTSIniManagement.SelvaraFlagStartsWith("FipayPin_High_Performance_Mode", "Y"))
            {
                // I know this is unreadable, but: Number_Of_Fepectors_Per_Queue (say 50) * 4 / 10 => 200 / 10 => 20
                // This sets the number of threads to 40% of the number of FepThreads for performance reasons.
                nFepThreads = SELVARA.Collection.RTSIniManagement.atoi(SELVARA.Collection.ConfigFile.AJBINI, "FIPAYPIN_Number_Of_Threads_Per_Queue", 0) * 4 / 10;
                // The integer maths truncates first, so a setting of 49 gives 196/10 = 19, which
                // is raised to 20; a missing setting reads as 0 and also ends at 20, while 100
                // gives 40.
                if( nFepThreads < 20) nFepThreads = 20;
            }
            fepEpsConsoleClass.StartFepThreads(nFepThreads);

            //  User defined event handlers
            //  No matter what order we choose to start listening the following events will always need to
            //  be set.
            fepEpsConsoleClass.OnConnectHandler += new TCPFepClass.ConnectHandler(fepEpsConsoleClass_OnConnectHandler);
            fepEpsConsoleClass.OnDisConnectHandler += new TCPFepClass.DisConnectHandler(fepEpsConsoleClass_OnDisConnectHandler);
            fepEpsConsoleClass.OnCopyDataHandler += new TCPFepClass.CopyDataHandler(fepEpsConsoleClass_OnCopyDataHandler);

            // Values to instantiate a TCPCommNv2 Instance
            Port_Decoder_Class fepEpsPortInfo = new Port_Decoder_Class();
            fepEpsPortInfo.sec_mode = mSecOptions;
            fepEpsPortInfo.port_num = mPort;
            fepEpsPortInfo.loadpool = mPacketProtocol;
            fepEpsPortInfo.decoder = "";

            //  Finally, start the fep thread handlers
            fepEpsConsoleClass.MonitorPort(fepEpsPortInfo);
        }

        /// <summary>
        /// Like ListenIncoming but always with one FEP thread and no localOnly setting; it opens
        /// the port through SetupListener with the raw parameters.
        /// </summary>
        public void ListenIncoming1(string SessionLabel, int Port, string SecOptions, string PacketProtocol)
        {
            mSessionLabel = SessionLabel;
            mPort = Port;
            mSecOptions = SecOptions;
            mPacketProtocol = PacketProtocol;

            fepEpsConsoleClass = new TCPFepClass(SessionLabel);
            fepEpsConsoleClass.StartFepThreads(1);

            //  User defined event handlers
            //  No matter what order we choose to start listening the following events will always need to
            //  be set.
            fepEpsConsoleClass.OnConnectHandler += new TCPFepClass.ConnectHandler(fepEpsConsoleClass_OnConnectHandler);
            fepEpsConsoleClass.OnDisConnectHandler += new TCPFepClass.DisConnectHandler(fepEpsConsoleClass_OnDisConnectHandler);
            fepEpsConsoleClass.OnCopyDataHandler += new TCPFepClass.CopyDataHandler(fepEpsConsoleClass_OnCopyDataHandler);

            // Values to instantiate a TCPCommNv2 Instance
            Port_Decoder_Class fepEpsPortInfo = new Port_Decoder_Class();
            fepEpsPortInfo.sec_mode = mSecOptions;
            fepEpsPortInfo.port_num = mPort;
            fepEpsPortInfo.loadpool = mPacketProtocol;
            fepEpsPortInfo.decoder = "";

            //  Original Method Of starting fep threads
            fepEpsConsoleClass.SetupListener(mPort, SecOptions, PacketProtocol, "");
        }

        /// <summary>
        /// In listening mode each received block goes straight to the owner from here, without
        /// passing through activeReads and the drain thread.
        /// </summary>
        private void fepEpsConsoleClass_OnCopyDataHandler(TCPCommNv2 iSock, byte[] iData)
        {
            lSessionEventControl(iSock, Session_Events.Incoming_Data, Session_Errors.Success, iData, iSock.RemoteEndPoint);
        }
        /// <summary>
        /// Removes the client from the multi-client list and reports Disconnected with its
        /// endpoint. epsConnecter is then cleared only when its ipAddr matches if
        /// DeviceConnection.ClearDormantSession is set, and unconditionally otherwise.
        /// </summary>
        private void fepEpsConsoleClass_OnDisConnectHandler(TCPCommNv2 iSock)
        {
            if (curTCPConnections.Contains(iSock))
            {
                lock (curTCPConnections)
                {
                    curTCPConnections.Remove(iSock);
                }
            }
            var ipAddress = iSock.RemoteEndPoint;

            lSessionEventControl(iSock, Session_Events.Disconnected, Session_Errors.Success, null, ipAddress);
            if (DeviceConnection.ClearDormantSession)
            {
                if (epsConnecter != null && iSock.ipAddr == epsConnecter.ipAddr) epsConnecter = null;
            }
            else
            {
                //  Allow others to use this.
                epsConnecter = null;
            }
        }
        /// <summary>
        /// In single mode a new client closes the previous link, so only the latest caller stays.
        /// In multi mode the client is added to curTCPConnections once. In both modes epsConnecter
        /// ends up pointing at the newest client.
        /// </summary>
        private void fepEpsConsoleClass_OnConnectHandler(TCPCommNv2 iSock)
        {
            if (!AllowMultipleIncoming)
            {
                if (epsConnecter != null) epsConnecter.Close();
            }
            else
            {
                if (!curTCPConnections.Contains(iSock))
                {
                    lock (curTCPConnections)
                    {
                        curTCPConnections.Add(iSock);
                    }
                }
            }
            // Here the label is just the client address, while do_connect sets it to "label
            // ip@port".
            Current_Session_Label = iSock.ipAddr;
            epsConnecter = iSock;
            lSessionEventControl(iSock, Session_Events.Connected, Session_Errors.Success, null, iSock.RemoteEndPoint);
        }

        public void CallRemote(string SessionLabel, string IpAddresses, int Port, string SecOptions, string PacketProtocol, int portRand)
        {
            CallRemote(SessionLabel, IpAddresses, Port, SecOptions, PacketProtocol, portRand, "");
        }
        /// <summary>
        /// Stores the targets, strips keep-alive options out of PacketProtocol and starts the
        /// calling loop on a new thread with those options; each call starts another loop thread.
        /// </summary>
        public void CallRemote(string SessionLabel, string IpAddresses, int Port, string SecOptions, string PacketProtocol, int portRand, string CallUserData)
		{
			mPortRand=portRand;
			mSessionLabel=SessionLabel;
            mIpAddresses = IpAddresses.Split(',');
			mPort=Port;
			mSecOptions=SecOptions;
            // The default only names the thread; mSessionLabel has already been set from the value
            // passed in, even if that value is empty.
            if (SessionLabel == "") SessionLabel = "Connect_And_Stay_Connected_Connection";
            // GetInitParms rewrites PacketProtocol through ref, so mPacketProtocol is assigned
            // afterwards and holds the protocol without *YKA.
            Dictionary<string, string> initParms = GetInitParms(ref PacketProtocol);
            mPacketProtocol=PacketProtocol;
            mCallUserData = CallUserData;
            BaseRout.LaunchNewThread(SessionLabel, new System.Threading.ParameterizedThreadStart(Connect_And_Stay_Connected_Connection), initParms);
		}

        // Needed to support the tcp_send() command in the SABS language, which takes an IPAddress
        // as a parameter.
        public void CallRemote_ResetIP(String IpAddresses)
        {
            // On close the epConnecter IP address will not be overwritten with what was set.  The close event doesn't seem to be getting processed!
            // I need to do a force close!
            // This update should allow a host query response to go to an alternate route.
            mIpAddresses = IpAddresses.Split(',');
            // Closing and nulling the link makes the calling loop find no link on its next poll
            // and redial from the new list. current_call_index is not reset, so the redial may
            // start at any entry of the new list.
            if (epsConnecter != null)
            {
                if (epsConnecter.isConnected()) epsConnecter.Close();
                epsConnecter = null;
            }
        }

        /// <summary>
        /// mPort is set before the link is closed, so the redial uses the new port.
        /// </summary>
        public void CallRemote_ResetIP(String IpAddresses, int newPort)
        {
            mPort=newPort;
            CallRemote_ResetIP(IpAddresses);
        }

        // Get the Init parameter table. This will eventually have other possible init parms.
        // Returns null if there isn't any init parm.
        private Dictionary<string, string> GetInitParms(ref string protocol)
        {
            // Splits on underscores, spaces and tabs, moves every "*YKA" token (matched
            // case-insensitively) into rt, and rejoins the rest with single spaces. For example
            // "Multi_1 *yka" becomes "Multi 1" with {YKA=Y}. A second *YKA token makes rt.Add
            // throw ArgumentException, and null is returned when no option is found.
            Dictionary<string, string> rt = new Dictionary<string, string>();

            List<string> protocolList = new List<string>(protocol.Split("_ \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));   // There are some files from previous versions that do not start with "*"

            // Walking backwards means RemoveAt does not shift the entries still to be visited.
            for (int i = protocolList.Count - 1; i >= 0; i--)
            {
                switch (protocolList[i].ToUpper())
                {
                    case "*YKA":    // Allow Keep-Alive which ping every 30 seconds. Does not work in Windows XP.
                        rt.Add("YKA", "Y");
                        protocolList.RemoveAt(i);
                        break;
                    default:        // We just ignore it
                        break;
                }
            }

            // The separators are normalized even when nothing is removed, so "Multi_1" comes back
            // as "Multi 1".
            protocol = string.Join(" ", protocolList.ToArray());
            return rt.Count > 0 ? rt : null;
        }

        /// <summary>
        /// Wakes whichever loop is waiting on sleep_for_queue: the connected poll, the exception
        /// back-off or do_connect's pause after a failed dial. The Clear after each wait discards
        /// the marker; the drain thread does not use this queue.
        /// </summary>
        public void CallImmed()
        {
            sleep_for_queue.Enqueue("");
            sleep_for_queue.SetEvent();
        }

		/// <summary>
		/// Runs on the thread started by CallRemote. On each pass it leaves on dispose, closes the
		/// link and leaves on Stop, polls while linked, or dials through do_connect. Exceptions are
		/// logged only in verbose mode and are followed by a Retry_TimeOut wait.
		/// </summary>
		public void Connect_And_Stay_Connected_Connection(object parm)
        {
            Dictionary<string, string> initParms = parm as Dictionary<string, string>;
            bool initParmSet = false;

            // Clearing here means a Stop issued before this thread reaches this line has no
            // effect.
            mStop = false;

			// The try is the loop body, so an exception ends only the current pass, not the loop.
			while(true)
			try
			{
                if (mDisposing) return;
				if(mStop)
				{
					if(epsConnecter!=null && epsConnecter.isConnected())
					{
                        if(epsConnecter != null) epsConnecter.Close();
						epsConnecter=null;
					}
					return;
				}
				if(epsConnecter!=null && epsConnecter.isConnected())
				{
                    // initParmSet is reset after every do_connect, so keep-alive is applied once
                    // to each new link rather than once per thread.
                    if(!initParmSet)
                    {
                        initParmSet =  true;
                        if(initParms!=null && initParms.ContainsKey("YKA"))
                            epsConnecter.RemoteClient_EnableKeepAlive = 1;
                    }
                    // Stop does not signal this wait, so a stop is noticed within about two
                    // seconds; CallImmed ends the wait at once.
                    sleep_for_queue.WaitEvent(2000);
                    sleep_for_queue.Clear();
                    continue;
				}
				// After a failed dial, do_connect itself pauses SleepBetweenCalls_Seconds, which
				// spaces out the retries.
				do_connect();
                initParmSet = false;
			}
			catch(Exception ex)
			{
				if(TCPFepClass.VerboseMode) BaseRout.LogException(ex,"Connect "+mSessionLabel);
				sleep_for_queue.WaitEvent(Retry_TimeOut);
				sleep_for_queue.Clear();
			}
		}

        public enum Session_Events
        {
            Incoming_Data,
            Disconnected,
            Connected,
            Calling
        }
        public enum Session_Errors
        {
            Success,
            Failed,
        }

        // This works like the TCPComm Session Event.
        // The user must code their Session event after class instantiation.
        public delegate void SessionEventControl(Session_Events sessEvent, Session_Errors sessError, byte[] incoming_data, string errDesc);
        public delegate void SessionEventControlEx(TCPCommNv2 whSocket, Session_Events sessEvent, Session_Errors sessError, byte[] incoming_data, string errDesc);
        public delegate void SessionEventControlWithContext(string SessLabel, Session_Events sessEvent, Session_Errors sessError, byte[] incoming_data, string errDesc);

        /// <summary>
        /// Raises at most one event. The context variant receives mSessionLabel in place of the
        /// socket, the Ex variant receives the socket, and the plain variant receives neither.
        /// Exceptions raised inside the try, including those from subscribers, are logged here
        /// instead of reaching the socket callbacks or the loops.
        /// </summary>
        private void lSessionEventControl(TCPCommNv2 iSock, Session_Events sessEvent, Session_Errors sessError, byte[] incoming_data, string errDesc)
        {
            MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Entering lSessionEventControl...", new object[0]));
            try
            {
                // Only gates the syslog lines; the in-memory traces are written regardless of this
                // setting.
                bool debug = Tools.DebugOn("TCPCOM");
                
                if (OnSessionEventControlWithContext != null)
                {
                    if (incoming_data != null)
                    {
                        MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Calling OnSessionEventControlWithContext", new object[0]),
                            BaseRout.BytesToASCII(incoming_data));
                        if (debug) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "TCPFEP", "Connect_And_Stay_Connected_Connection_Class.lSessionEventControl(): Calling OnSessionEventControlWithContext() for " + incoming_data.Length + " bytes of message data.");
                    }
                    OnSessionEventControlWithContext(mSessionLabel, sessEvent, sessError, incoming_data, errDesc);
                }
                else
                if (OnSessionEventControlEx != null)
                {
                    if (incoming_data != null)
                    {
                        MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Calling OnSessionEventControlEx", new object[0]),
                            BaseRout.BytesToASCII(incoming_data));
                        if (debug) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "TCPFEP", "Connect_And_Stay_Connected_Connection_Class.lSessionEventControl(): Calling OnSessionEventControlEx() for " + incoming_data.Length + " bytes of message data.");
                    }
                    OnSessionEventControlEx(iSock, sessEvent, sessError, incoming_data, errDesc);
                }
                else if (OnSessionEventControl != null)
                {
                    if (incoming_data != null)
                    {
                        MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Calling OnSessionEventControl", new object[0]),
                            BaseRout.BytesToASCII(incoming_data));
                        if (debug) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "TCPFEP", "Connect_And_Stay_Connected_Connection_Class.lSessionEventControl(): Calling OnSessionEventControl() for " + incoming_data.Length + " bytes of message data.");
                    }
                    OnSessionEventControl(sessEvent, sessError, incoming_data, errDesc);
                }
            }
            catch (Exception ex)
            {
                if (incoming_data != null)
                    MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Exception in OnSessionEventControl", new object[0]),
                        BaseRout.BytesToASCII(incoming_data));
                BaseRout.LogException(ex, "lSessionEventControl");
            }
        }

		/// <summary>
		/// Picks the next address and a port, reports Calling, closes any old link and dials
		/// synchronously. On success it reports Connected and hooks the data and disconnect
		/// handlers onto the new link; on failure it reports Connected with Failed and pauses
		/// unless CallImmed wakes it.
		/// </summary>
		private void do_connect()
		{
            // For example, with three addresses and the index at 4, entry 1 is used and the index
            // moves to 5.
            string curIp = mIpAddresses[current_call_index++ % mIpAddresses.Length];
            // With mPort 9000 and mPortRand 3 the port is 9000, 9001 or 9002.
            int curPort = mPort + rand.Next(mPortRand);

            Current_Session_Label = mSessionLabel + " " + curIp + "@" + curPort;

			// Calling is reported with a null socket, so OnSessionEventControlEx subscribers get a
			// null whSocket for this event.
			lSessionEventControl(null, Session_Events.Calling, Session_Errors.Success, null, Current_Session_Label);

            if (epsConnecter != null)
            {
                epsConnecter.Close();
                epsConnecter = null;
            }

            epsConnecter = TCPCommNv2.CallRemote(-1, mCallUserData, curIp, curPort, "", mSecOptions, mPacketProtocol);
			if(epsConnecter!=null)
			{
				// This implementation uses callbacks to signal calling results, since TCPFep uses these callbacks as well.
				lSessionEventControl(epsConnecter, Session_Events.Connected, Session_Errors.Success, null, Current_Session_Label);

				// Data on a dialled link goes through PacketHandler.OnDataHandler to activeReads
				// and the drain thread, not straight to the owner as in listening mode.
				epsConnecter.PacketHandler.OnDataHandler+=new SELVARA.Collection.TCPCOMMNV2_DATA.DataHandler(PacketHandler_OnDataHandler);
				epsConnecter.OnDisConnectHandler+=new TCPCommNv2.DisConnectHandler(epsConnecter_OnDisConnectHandler);
			}
			else
			{
                // Reported as a failed connect - this serves as a disconnect notification
                lSessionEventControl(epsConnecter, Session_Events.Connected, Session_Errors.Failed, null, Current_Session_Label);
				// The pause is converted from seconds to milliseconds, so the default of 5 waits
				// 5000 ms.
				sleep_for_queue.WaitEvent(SleepBetweenCalls_Seconds * 1000);
				sleep_for_queue.Clear();
			}
		}

        /// <summary>
        /// Fires for links dialled by do_connect. Nulling epsConnecter makes the calling loop
        /// redial on its next pass, and the label reported is the one from the latest dial.
        /// </summary>
        private bool epsConnecter_OnDisConnectHandler(object source)
        {
            lSessionEventControl(source as TCPCommNv2, Session_Events.Disconnected, Session_Errors.Success, null, Current_Session_Label);
            epsConnecter = null;
            return true;
        }

        /// <summary>
        /// Only records the client and wakes the drain thread, so packets are read on that thread
        /// instead of inside this callback. Returns false for a null or disconnected source.
        /// </summary>
        private bool PacketHandler_OnDataHandler(object source)
        {
            TCPCommNv2 client = source as TCPCommNv2;
            if (client == null) return false;
            if (!client.isConnected()) return false;

            lock (activeReads.SyncRoot)
            {
                // Assigning by key replaces any earlier entry, so a burst of notifications for one
                // link leaves a single entry.
                activeReads[client.Unique_Tcp_Port] = client;
            }
            data_event.Set();   // Signal the data_event even if the current event isn't sent, so that the optional threads won't keep waiting

            return true;
        }
        /// <summary>
        /// Wakes on data_event or every second, then repeatedly snapshots and clears activeReads
        /// and reads every ready packet from each listed link. Each packet is raised as
        /// Incoming_Data after conversion by BaseRout.GetBytes. When the map stays empty it waits
        /// again, and exceptions are traced before the wait resumes.
        /// </summary>
        private void Connect_And_Stay_Connected_Connection_proc_data()
        {
            while(!mDisposing)
            {
                try
                {
                    // The one-second timeout bounds how long the thread takes to notice mDisposing
                    // when no data arrives.
                    data_event.WaitOne(1000, true); // Wait for one second
                    while(true)
                    {
                        if(activeReads.Count <= 0)
                        {
                            break;
                        }
                        MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Connect_And_Stay_Connected_proc_data", new object[0]),
                             String.Format("activeReads.Count > 0", new object[0]));
                        
                        // read from each active tcp client's packet handler and pass the resulting packets on
                        Object[] taskArr = null;
                        if(activeReads.Count > 0)
                        {
                            // Copy and clear within the lock so that the list doesn't change
                            // between reading and clearing.
                            lock(activeReads.SyncRoot)
                            {
                                // Copying and clearing under one lock means a link flagged after
                                // this point lands in the next round instead of being lost.
                                taskArr = new Object[activeReads.Count];
                                activeReads.Values.CopyTo(taskArr, 0);
                                activeReads.Clear();
                            }

                        }
                        if(taskArr == null)
                        {
                        }
                        else
                        {
                            foreach(TCPCommNv2 tcpObj in taskArr)
                            {
                                if(tcpObj == null || tcpObj.PacketHandler == null || tcpObj.PacketHandler.sHnd == null)
                                {
                                    continue;
                                }
                                while(true)
                                {
                                    // The owner's event handler runs while sHnd is held, and the
                                    // lock is released between packets.
                                    lock(tcpObj.PacketHandler.sHnd)
                                    {
                                        if(tcpObj.PacketHandler.Count() > 0)
                                        {
                                            string data = tcpObj.PacketHandler.ReadPacket();
                                            // A null packet ends reading from this link even
                                            // though Count was positive.
                                            if(data == null)
                                            {
                                                break;
                                            }

                                            lSessionEventControl(tcpObj, Session_Events.Incoming_Data, Session_Errors.Success, BaseRout.GetBytes(data), tcpObj.RemoteEndPoint);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Rechecks for links flagged during this round before going back to
                            // waiting on data_event.
                            if(activeReads.Count <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    MemoryDebugTraceLog.AddTrace("WebSrv", string.Format("Connect_And_Stay_Connected_proc_data", new object[0]),
                         String.Format("Got exception: {0}", ex.Message));
                }
            }
        }

        // Return connection status
        public bool isConnected()
        {
            // Single mode reports whether epsConnecter is live; multi mode reports whether any
            // listed client is connected, and an empty list gives false.
            if (!AllowMultipleIncoming)
            {
                if (epsConnecter != null && epsConnecter.isConnected()) return true;
            }
            else
            {
                for(int i = 0;i < curTCPConnections.Count;i++)
                {
                    if(curTCPConnections[i].isConnected()) return true;
                }
            }
            return false;
        }

        // Return status of transmission
        public Session_Errors SendData(byte[] out_data)
        {
            // In single mode with isConnectDisconnectMode set, this redials first on the caller's
            // thread: when the link exists but is down, or when it is null and the
            // connect-disconnect ini flag starts with Y. do_connect needs the address list from
            // CallRemote.
            if (!AllowMultipleIncoming)
            {
                if (isConnectDisconnectMode)
                {
                    if ( epsConnecter != null && !epsConnecter.isConnected())
                    {
                        epsConnecter.Close();
                        epsConnecter = null;
                        this.do_connect();
                    }
                    else if (SELVARA.Collection.RTSIniManagement.SelvaraFlagStartsWith("FIPayPin_TCPFep_ConnectDisconnect_ToPOS", "Y") && epsConnecter == null)
                    {
                        this.do_connect();
                    }
                }

                if (epsConnecter != null && epsConnecter.isConnected())
                {
                    // Success requires SendPacket to accept the data; a false return falls through
                    // to Failed.
                    if (epsConnecter.PacketHandler.SendPacket(out_data)) return Session_Errors.Success;
                    if (LogSendDataFailure) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "LogSendDataFailure - this.epsConnecter.PacketHandler.SendPacket() returned false.");
                }
                else
                {
                    if (LogSendDataFailure)
                    {
                        if (epsConnecter == null) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "LogSendDataFailure - this.epsConnecter is null.");
                        else if (!epsConnecter.isConnected()) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "LogSendDataFailure - this.epsConnecter is not connected.");
                        else BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "LogSendDataFailure - .");
                    }
                }

                return Session_Errors.Failed;
            }
            else
            {
                bool sent = false;
                // Walks from the end, so without broadcast the most recently added connected
                // client gets the data: with clients A then B both up, only B is sent to.
                for (int i = curTCPConnections.Count - 1; i >= 0; i--)
                {
                    if (curTCPConnections[i].isConnected())
                    {
                        if (!curTCPConnections[i].PacketHandler.SendPacket(out_data))
                            if (this.LogSendDataFailure)
                                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, string.Format("LogSendDataFailure - SendPacket(length:{0}) failed.", out_data.Length));
                        // sent is set even when SendPacket returned false, so Success here means a
                        // connected client was tried.
                        sent = true;
                        if (!this.AllowMultipleIncoming_Broadcast)
                        {
                            break;
                        }
                    }
                }
                return sent ? Session_Errors.Success : Session_Errors.Failed;
            }
        }

        // Return status of transmission
        public Session_Errors SendData(string out_data)
        {
            return SendData(BaseRout.GetBytes(out_data));
        }

        /// <summary>
        /// Enables the warning syslog lines written when SendData cannot send; SendDataToOrgSocket
        /// writes none.
        /// </summary>
        public bool LogSendDataFailure = false;

        /// <summary>
        /// Get the connection by an ip address.
        /// </summary>
        /// <param name="ipAddr"></param>
        /// <returns>null if it is not found</returns>
        public TCPCommNv2 GetConnection(string ipAddr)
        {
            // Returns the first connected client whose ipAddr matches exactly, in list order; the
            // list is filled only while AllowMultipleIncoming is true.
            for (int ipos = 0; ipos < curTCPConnections.Count; ipos++)
            {
                if (curTCPConnections[ipos].ipAddr == ipAddr && curTCPConnections[ipos].isConnected())
                {
                    return curTCPConnections[ipos];
                }
            }
            return null;
        }

        /// <summary>
        /// Send data to the original ip address.
        /// </summary>
        /// <param name="ipAddr">Original IPAddress from Listen</param>
        /// <returns></returns>
        public Session_Errors SendDataToOrgSocket(byte[] out_data, string ipAddr)
        {
            // Single mode ignores ipAddr and sends on epsConnecter.
            if (!AllowMultipleIncoming)
            {
                if (epsConnecter != null && epsConnecter.isConnected())
                {
                    if (epsConnecter.PacketHandler.SendPacket(out_data)) return Session_Errors.Success;
                }
                return Session_Errors.Failed;
            }
            else
            {
                bool sent = false;
                for (int i = 0; i < curTCPConnections.Count; i++)
                {
                    if (curTCPConnections[i].ipAddr == ipAddr && curTCPConnections[i].isConnected())
                    {
                        // SendPacket's result is not checked, so sent means a matching connected
                        // client was found; the search runs from the start of the list, unlike in
                        // SendData.
                        curTCPConnections[i].PacketHandler.SendPacket(out_data);

                        sent = true;
                        if (!this.AllowMultipleIncoming_Broadcast)
                        {
                            break;
                        }
                    }
                }
                return sent ? Session_Errors.Success : Session_Errors.Failed;
            }
        }
        /// <summary>
        /// Send data to the original ip address.
        /// </summary>
        /// <param name="ipAddr">Original IPAddress from Listen</param>
        /// <returns></returns>
        public Session_Errors SendDataToOrgSocket(string out_data, string ipAddr)
        {
            return SendDataToOrgSocket(BaseRout.GetBytes(out_data), ipAddr);
        }
    }
}
