/*
 * Wraps a connected TcpClient, made by calling out or handed over after accept, as a link.
 * connectSocket records the peer's address strings, attaches the socket to the base class and then
 * wraps the base packet handler in a TCPCOMMNV2_DATA, so this class's PacketHandler is null until
 * a connect succeeds. The matLine overload also routes incoming data to OnData and raises
 * Connected and OnConnected, while CallRemote raises only Connected. Subclasses act on connect,
 * data and disconnect through the virtual hooks, and lock_object keeps data delivery to one thread
 * at a time.
 */
using System;
using System.Net;
using System.Net.Sockets;
using SELVARA.Collection;

namespace SELVARA.Console
{
    /// <summary>
    /// A TCP link, called out (CallRemote, connectSocket) or taken from a listener
    /// (connectSocket with the accepted client), whose packet handler reports connect, data and
    /// disconnect to the fep classes.
    /// </summary>
    public class TCPCommNv2 : TCPCommN
    {
        /// <summary>
        /// Who handles HTTPS: the framework (DEFAULT) or the SBB library, which is not in the tree.
        /// </summary>
        public enum SSLHandler
        {
            UNKNOWN,
            DEFAULT,
            SBB
        }

        public static SSLHandler HTTPS_Handler_IN = SSLHandler.UNKNOWN;
        public static SSLHandler HTTPS_Handler_OUT = SSLHandler.UNKNOWN;

        /// <summary>
        /// Both directions become DEFAULT whatever isDebug is; the flag only decides whether the
        /// choice is logged. Until this runs, both read UNKNOWN.
        /// </summary>
        public static void SSL_SetHandlerType(bool isDebug)
        {
            HTTPS_Handler_IN = SSLHandler.DEFAULT;
            HTTPS_Handler_OUT = SSLHandler.DEFAULT;
            if (isDebug)
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "TCPCOM", "HTTPS handled by the framework (in and out)");
        }

        public delegate bool DisConnectHandler(object source);
        public event DisConnectHandler OnDisConnectHandler;

        /// <summary>
        /// Hides the base field of the same name: base.PacketHandler is the underlying handler that
        /// holds the socket, and this one wraps it.
        /// </summary>
        public new TCPCOMMNV2_DATA PacketHandler;

        public readonly object lock_object = new object();
        public bool connection_Registered;
        public bool isConnectOut = true;
        public bool SSLEnabledServer;
        public bool WSEnabledServer;
        public string UserData0;
        public string UserData1;
        public string UserData2;
        public string UserData3;
        public string Incoming_Nodeid;
        public string ipAddr = "";
        public string RemoteEndPoint = "";
        public string Unique_Tcp_Port = "";
        public string PortNumber = "";
        public string MatLine = "";

        /// <summary>
        /// Calls ip:port and starts reading; null when the call fails. A timeout below one waits
        /// as long as the system does.
        /// </summary>
        public static TCPCommNv2 CallRemote(int timeoutMilliseconds, string userData, string ipAddr, int port, string nodeId, string secOptions, string packetProtocol)
        {
            var link = new TCPCommNv2 { UserData0 = userData };
            try
            {
                var client = new TcpClient();
                // A positive timeout bounds the connect; 3000, for example, gives up after three
                // seconds, closes the client and returns null. Zero or less uses the blocking
                // Connect.
                if (timeoutMilliseconds > 0)
                {
                    if (!client.ConnectAsync(ipAddr, port).Wait(timeoutMilliseconds))
                    {
                        client.Close();
                        return null;
                    }
                }
                else
                    client.Connect(ipAddr, port);

                // Name/value pairs passed as the handler options. SSL is chosen when the
                // upper-cased security options contain "*SSL", so "*ssl" counts too.
                string[] options = { "NODEID", BaseRout.DefaultValue(nodeId), "PortNumber", port.ToString(), "SecureMode", BaseRout.DefaultValue(secOptions), "Packetization", BaseRout.DefaultValue(packetProtocol) };
                if (!link.connectSocket(client, ipAddr + ":" + port, port.ToString(), options, BaseRout.DefaultValue(secOptions).ToUpper().Contains("*SSL")))
                    return null;
                link.PacketHandler.Connected();
                return link;
            }
            catch (Exception ex)
            {
                // Any failure, including a faulted connect surfacing through Wait, returns null;
                // it is logged only in verbose mode.
                if (TCPFepClass.VerboseMode)
                    BaseRout.LogException(ex, "TCPCommNv2.CallRemote " + ipAddr + ":" + port);
                return null;
            }
        }

        public override bool connectSocket(string ipAddr, string port, string[] TCPhandlerType, bool fUseSSL)
        {
            var client = new TcpClient();
            // The port text is parsed with atoi, default 0; the blocking connect throws on failure
            // rather than returning false.
            client.Connect(ipAddr, BaseRout.atoi(port, 0));
            return connectSocket(client, ipAddr + ":" + port, port, TCPhandlerType, fUseSSL);
        }

        public bool connectSocket(string ipAddr, string port, string[] TCPhandlerType, bool fUseSSL, string matLine)
        {
            MatLine = matLine;
            // When the base connect returns false, no data hook is attached and neither connect
            // hook runs.
            if (!connectSocket(ipAddr, port, TCPhandlerType, fUseSSL))
                return false;
            PacketHandler.OnDataHandler += ReadToOnData;
            PacketHandler.Connected();
            OnConnected();
            return true;
        }

        /// <summary>
        /// Takes a connected client (accepted or called) as this link.
        /// </summary>
        public bool connectSocket(TcpClient client, string remote, string port, string[] TCPhandlerType, bool fUseSSL)
        {
            PortNumber = port;
            var remoteIp = client.Client.RemoteEndPoint as IPEndPoint;
            // Addresses come from the socket's real remote end when it is an IPEndPoint; otherwise
            // both fall back to the caller's remote text, such as ip:port.
            ipAddr = remoteIp != null ? remoteIp.Address.ToString() : remote;
            RemoteEndPoint = remote;
            Unique_Tcp_Port = remoteIp != null ? remoteIp.ToString() : remote;
            if (!AttachSocket(client.Client, TCPhandlerType, fUseSSL))
                return false;
            // Set only after AttachSocket succeeds, so a failed attach leaves PacketHandler as it
            // was.
            PacketHandler = new TCPCOMMNV2_DATA(this, base.PacketHandler);
            return true;
        }

        public int RemoteClient_EnableKeepAlive
        {
            // Reads 1 when keep-alive is on, and 0 when it is off or no socket is attached yet.
            // The setter treats any nonzero value as on and does nothing without a socket.
            get { return sHnd() != null && (int)sHnd().GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive) != 0 ? 1 : 0; }
            set
            {
                if (sHnd() != null)
                    sHnd().SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, value != 0);
            }
        }

        private Socket sHnd()
        {
            return base.PacketHandler == null ? null : base.PacketHandler.sHnd;
        }

        internal void RaiseDisConnect()
        {
            // The event is copied first, so an unsubscribe on another thread between the null
            // check and the call cannot leave it null. The handler's result is ignored, and
            // OnDisConnected always follows.
            var handler = OnDisConnectHandler;
            if (handler != null)
                handler(this);
            OnDisConnected();
        }

        protected virtual void DisConnect(bool dropListenerSocketAlso)
        {
            Close();
        }

        public override void DisConnect()
        {
            DisConnect(false);
        }

        // A device link (DeviceConnection) starts with Begin, sends with SendData and hears of
        // its link through the On... hooks.
        public virtual bool IsBasicVersion
        {
            get { return true; }
        }

        public virtual void Begin()
        {
        }

        public virtual bool isDeviceConnection()
        {
            return false;
        }

        public virtual bool SendData(string data)
        {
            // False before a successful connectSocket, when the link is down, or when SendPacket
            // fails.
            return PacketHandler != null && isConnected() && PacketHandler.SendPacket(BaseRout.GetBytes(data));
        }

        private bool ReadToOnData(object source)
        {
            // Drains every packet the handler has ready while holding lock_object, so two data
            // events cannot interleave their OnData calls.
            lock (lock_object)
            {
                byte[] data;
                while (PacketHandler != null && (data = PacketHandler.ReadBytes()) != null)
                    OnData(BaseRout.GetString(data));
            }
            return false;
        }

        protected virtual void OnConnected()
        {
        }

        protected virtual void OnDisConnected()
        {
        }

        protected virtual void OnData(string data)
        {
        }

        protected new virtual void Log(string msg)
        {
            base.Log(msg);
        }
    }
}
