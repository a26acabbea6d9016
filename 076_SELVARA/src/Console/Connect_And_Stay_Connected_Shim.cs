/*
 * Relays traffic between two Connect_And_Stay_Connected_Connection_Class links, each set up from a
 * parameter string to either dial out or listen. Main starts one background thread per instance,
 * which builds both links and then polls every 50 ms. Packets queued by ShimIn's events go through
 * ShimInProcessMessage and out on ShimOut, and the reverse for ShimOut. If the loop fails, both
 * links are disposed and rebuilt after a one-second pause. Subclasses shape the relay through
 * virtual hooks for processing, login bytes sent on connect and idle work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELVARA.Collection;

namespace SELVARA.Console
{
    public class Connect_And_Stay_Connected_Shim
    {
        /// <summary>
        /// ShimIn's incoming packets are queued in ShimInQueue, which both its event handler and
        /// MainLoop lock.
        /// </summary>
        protected Connect_And_Stay_Connected_Connection_Class ShimIn = null;
        Queue<byte[]> ShimInQueue = new Queue<byte[]>();

        protected Connect_And_Stay_Connected_Connection_Class ShimOut = null;
        Queue<byte[]> ShimOutQueue = new Queue<byte[]>();

        /// <summary>
        /// Log source used by sys_log; subclasses can replace it.
        /// </summary>
        protected string SHIMNAME = "CASCShim";
        /// <summary>
        /// Set by the first Main call and never cleared, so later Main calls are ignored.
        /// </summary>
        bool IsRunning = false;
        string ShimInParms = "";
        string ShimOutParms = "";
        string DefaultInParms = "";
        string DefaultOutParms = "";

        public Connect_And_Stay_Connected_Shim()
        {
        }

        /// <summary>
        /// Thread body: on each pass it builds fresh links and runs MainLoop until that returns
        /// after an exception, then disposes both links and waits a second. The Hashtable cast is
        /// inside the try, so a wrong argument type is logged and retried every second.
        /// </summary>
        public void CaSCInterface(object param)
        {
            while (true)
            {
                try
                {
                    Hashtable args = (Hashtable)param;

                    SetupShim(ref ShimIn, ShimIn_OnSessionEventControl, ShimInParms, DefaultInParms);
                    SetupShim(ref ShimOut, ShimOut_OnSessionEventControl, ShimOutParms, DefaultOutParms);

                    MainLoop(args);
                }
                catch (Exception ex)
                {
                    BaseRout.Direct_NodeSysLog = true;
                    BaseRout.LogException(ex, "CaSCInterface er:");
                }
                // The assignments to null are separate statements, so they run whether or not
                // there was a link to dispose.
                if (ShimIn != null) ShimIn.Dispose(); ShimIn = null;
                if (ShimOut != null) ShimOut.Dispose(); ShimOut = null;

                BaseRout.ProcessMessageAndSleep(1000);
            }
        }

        /// <summary>
        /// The callback is wired before any connection starts, so setup events reach it. The
        /// primary parameters are tried first, and the defaults only when the primary string is
        /// empty or rejected. If both fail, the link stays unconfigured: isConnected reports false
        /// and MainLoop processes that side's packets without sending them.
        /// </summary>
        public static void SetupShim(ref Connect_And_Stay_Connected_Connection_Class shim, Connect_And_Stay_Connected_Connection_Class.SessionEventControl shimCallback, string ShimParms, string DefaultParms)
        {
            shim = new Connect_And_Stay_Connected_Connection_Class("Shim");
            shim.OnSessionEventControl += new Connect_And_Stay_Connected_Connection_Class.SessionEventControl(shimCallback);

            try
            {
                if (ShimParms.Length > 0 && SetupConnection(ref shim, ShimParms))
                {
                }
                else if (DefaultParms.Length > 0 && SetupConnection(ref shim, DefaultParms))
                {
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                BaseRout.LogException(ex, "SetupShim er:");
            }
        }

        /// <summary>
        /// A first field containing ':' means dial out to host:port; otherwise it is a port to
        /// listen on, with multiple clients allowed. Fields 1 and 2 are the security mode and
        /// packet protocol, and optional fields 3 and 4 are the port range and call user data.
        /// Returns false without configuring for fewer than three fields or a port outside
        /// 1..65535.
        /// </summary>
        public static bool SetupConnection(ref Connect_And_Stay_Connected_Connection_Class conn, string parmsString)
        {
            string[] parmList = parmsString.Split(',');
            if (conn == null) return false;
            if (parmList.Length < 3) return false;

            if (parmList[0].Contains(":"))
            {
                string[] addrWPort = parmList[0].Split(':');
                // An address with more than one colon is rejected here.
                if (addrWPort.Length != 2) return false;

                int port = BaseRout.atoi(addrWPort[1], 0);
                if (port <= 0 || port > 65535) return false;

                int portRange = 0;
                string callUserData = "";
                if (parmList.Length > 3)
                {
                    portRange = BaseRout.atoi(parmList[3], -1);
                    // A range that is non-numeric, zero or above 100 becomes 1, which keeps
                    // do_connect on the given port; with exactly three fields it stays 0, with the
                    // same effect.
                    if (portRange <= 0 || portRange > 100) portRange = 1;

                    if (parmList.Length > 4) callUserData = parmList[4];
                }
                conn.CallRemote("Shim SetupCallOut", addrWPort[0], port, parmList[1], parmList[2], portRange, callUserData);
            }
            else
            {
                // Set before ListenIncoming so the first client to connect is tracked in
                // curTCPConnections.
                conn.AllowMultipleIncoming = true;
                int port = BaseRout.atoi(parmList[0], 0);
                if (port <= 0 || port > 65535) return false;

                conn.ListenIncoming("Shim SetupListen", port, parmList[1], parmList[2]);
            }
            return true;
        }

        /// <summary>
        /// Drains each queue under its lock and decides once per drain whether the opposite link is
        /// up. Each packet is processed, but it is sent only when that link is up; packets drained
        /// while it is down are not kept.
        /// </summary>
        void MainLoop(Hashtable args)
        {
            byte[] bufa;

            while (true)
            {
                try
                {
                    lock (ShimInQueue)
                    {
                        bool theOtherEndIsUp = ShimOut != null && ShimOut.isConnected();
                        while (ShimInQueue.Count > 0)
                        {
                            // SendData runs while ShimInQueue is locked, so ShimIn's event handler
                            // waits to enqueue until the drain finishes.
                            bufa = ShimInProcessMessage(ShimInQueue.Dequeue(), theOtherEndIsUp);
                            if (theOtherEndIsUp && bufa != null && bufa.Length > 0)
                                ShimOut.SendData(bufa);
                        }
                    }
                    lock (ShimOutQueue)
                    {
                        bool theOtherEndIsUp = ShimIn != null && ShimIn.isConnected();
                        while (ShimOutQueue.Count > 0)
                        {
                            bufa = ShimOutProcessMessage(ShimOutQueue.Dequeue(), theOtherEndIsUp);
                            if (theOtherEndIsUp && bufa != null && bufa.Length > 0)
                                ShimIn.SendData(bufa);
                        }
                    }

                    IdleProcessing();
                }
                catch (Exception ex)
                {
                    BaseRout.Direct_NodeSysLog = true;
                    BaseRout.LogException(ex, "CaSCInterface MainLoop er:");
                    // Returning hands control back to CaSCInterface, which disposes and rebuilds
                    // both links.
                    return;
                }
                // Sets the polling rate of about 20 passes per second.
                BaseRout.ProcessMessageAndSleep(50);
            }
        }

        protected void sys_log(Error_Number_SELVARA_Enum etype, string resl)
        {
            BaseRout.node_sys_log(SHIMNAME, etype, resl, true);
        }

        // "shimInParms" and "shimOutParms" variables can accept one of the following patterns:
        // "listeningPort,securityMode,packetColumns" or
        // "targetIpAddress:targetPort,securityMode,packetColumns" or
        // "targetIpAddress:targetPort,securityMode,packetColumns,portRange" or
        // "targetIpAddress:targetPort,securityMode,packetColumns,portRange,callUserData"
        // arguments are separated by ','.
        // examples:
        //      shimInParms="targetIpAddress:targetPort,securityMode,packetColumns"
        //      shimOutParms="listeningPort,Unsecure,Multi 1"
        public virtual void Main(Hashtable args, string shimInParms, string shimOutParms)
        {
            Main(args, shimInParms, shimOutParms, "", "");
        }
        public virtual void Main(Hashtable args, string shimInParms, string shimOutParms, string defaultInParms, string defaultOutParms)
        {
            if (!IsRunning)
            {
                IsRunning = true;
                ShimInParms = shimInParms;
                ShimOutParms = shimOutParms;
                DefaultInParms = defaultInParms;
                DefaultOutParms = defaultOutParms;

                BaseRout.LaunchNewThread("CaSCShim", new System.Threading.ParameterizedThreadStart(CaSCInterface), args);
            }
        }

        /// <summary>
        /// The default passes packets through unchanged; returning null or an empty array sends
        /// nothing for that packet.
        /// </summary>
        protected virtual byte[] ShimInProcessMessage(byte[] incomingPacket, bool theOtherEndIsUp)
        {
            return incomingPacket;
        }

        protected virtual byte[] ShimOutProcessMessage(byte[] incomingPacket, bool theOtherEndIsUp)
        {
            return incomingPacket;
        }

        /// <summary>
        /// Bytes to send on the in link as soon as it reports Connected; the null default sends
        /// nothing.
        /// </summary>
        protected virtual byte[] ShimInLogIn()
        {
            return null;
        }

        protected virtual byte[] ShimOutLogIn()
        {
            return null;
        }

        /// <summary>
        /// Called once per MainLoop pass, about every 50 ms, on the relay thread.
        /// </summary>
        protected virtual void IdleProcessing()
        {
        }

        /// <summary>
        /// Runs on whichever thread raised the event. Only Incoming_Data is queued for MainLoop;
        /// Connected sends the ShimInLogIn bytes straight away, even when sessError is Failed.
        /// Calling and Disconnected are ignored.
        /// </summary>
        protected virtual void ShimIn_OnSessionEventControl(
            Connect_And_Stay_Connected_Connection_Class.Session_Events sessEvent,
            Connect_And_Stay_Connected_Connection_Class.Session_Errors sessError,
            byte[] incoming_data,
            string errDesc)
        {
            try
            {
                switch (sessEvent)
                {
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Calling: break;
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Disconnected: break;
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Incoming_Data:
                        lock (ShimInQueue)
                        {
                            ShimInQueue.Enqueue(incoming_data);
                        }
                        break;
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Connected:
                        // ShimIn is already set here because SetupShim assigns the field through
                        // ref before starting any connection.
                        byte[] bufa = ShimInLogIn();
                        if (bufa != null && bufa.Length > 0)
                            ShimIn.SendData(bufa);
                        break;
                }
            }
            catch (Exception ex)
            {
                BaseRout.Direct_NodeSysLog = true;
                BaseRout.LogException(ex, "CaSCInterface ShimIn_OnSessionEventControl er:");
            }
        }

        /// <summary>
        /// Mirror of ShimIn_OnSessionEventControl for the out link: it feeds ShimOutQueue and sends
        /// the ShimOutLogIn bytes on Connected.
        /// </summary>
        protected virtual void ShimOut_OnSessionEventControl(
            Connect_And_Stay_Connected_Connection_Class.Session_Events sessEvent,
            Connect_And_Stay_Connected_Connection_Class.Session_Errors sessError,
            byte[] incoming_data,
            string errDesc)
        {
            try
            {
                switch (sessEvent)
                {
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Calling: break;
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Disconnected: break;
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Incoming_Data:
                        lock (ShimOutQueue)
                        {
                            ShimOutQueue.Enqueue(incoming_data);
                        }
                        break;
                    case Connect_And_Stay_Connected_Connection_Class.Session_Events.Connected:
                        byte[] bufa = ShimOutLogIn();
                        if (bufa != null && bufa.Length > 0)
                            ShimOut.SendData(bufa);
                        break;
                }
            }
            catch (Exception ex)
            {
                BaseRout.Direct_NodeSysLog = true;
                BaseRout.LogException(ex, "CaSCInterface ShimOut_OnSessionEventControl er:");
            }
        }
    }
}
