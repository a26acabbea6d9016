/*
 * Wraps TcpListener so that the bound address and the allowed ports come from settings read
 * through RTSIniManagement. Each constructor passes its address and port through
 * GetServerSideEndPoint, which may swap in the address named by TCP_RestrictIncomingServerIP
 * before the base listener is built. Start loads the allowed port ranges once into a static list
 * shared by all instances. It then refuses, or only logs, a start on a port outside those ranges,
 * depending on the configured action. Stop reads that list, so Start must have run on some
 * instance first.
 */
using SELVARA.Collection;
using System;
using System.Net;
using System.Net.Sockets;

namespace SELVARA.Console
{
    public class SELVARAListener : TcpListener
    {
        /// <summary>
        /// Static and overwritten on each read, so they hold the last values loaded by any
        /// instance.
        /// </summary>
        public static string TCP_RestrictIncomingPortRange = "";
        public static string TCP_RestrictIncomingPortAction = "";
        public static string TCP_RestrictListeningIP = "*";

        private static TCP_RestrictIncomingPortRangeList restrictPortRangeList;

        private static IPEndPoint GetServerSideEndPoint(System.Net.IPAddress address, int port)
        {
            IPAddress bind_ip_address = address, defaultBind_ip_address = address;

            // Read again on every construction.
            SELVARAListener.TCP_RestrictListeningIP = RTSIniManagement.FindSelvaraParms("TCP_RestrictIncomingServerIP", "*");
            if (SELVARAListener.TCP_RestrictListeningIP.Length > 6)
            {
                // A value that is not an IP literal is treated as a host name and resolved; the
                // first IPv4 address wins, and a failed lookup throws out of the constructor.
                if (!IPAddress.TryParse(SELVARAListener.TCP_RestrictListeningIP, out bind_ip_address))
                {
                    IPHostEntry hostEntry = Dns.GetHostEntry(SELVARAListener.TCP_RestrictListeningIP);

                    int cnt = 0;
                    for (; cnt < hostEntry.AddressList.Length; cnt++)
                    {
                        IPAddress hostIP = hostEntry.AddressList[cnt];
                        if (hostIP.AddressFamily == AddressFamily.InterNetwork)
                        {
                            bind_ip_address = hostIP;
                            break;
                        }
                    }

                    // TryParse sets bind_ip_address to null when it fails, so without this reset
                    // the endpoint would have no address when no IPv4 entry was found.
                    if (cnt >= hostEntry.AddressList.Length)
                    {
                        bind_ip_address = defaultBind_ip_address;

                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "PCITCP",
                            "Invalid configuration for flag TCP_RestrictIncomingServerIP (" +
                            SELVARAListener.TCP_RestrictListeningIP + ")!");
                    }
                }
            }

            // IPAddress has no == operator overload, so this compares references; a parsed address
            // equal in value to the passed one is still logged.
            if (bind_ip_address != defaultBind_ip_address)
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "PCITCP",
                    "Restricting the binding for listener on port (" + port.ToString() + ") to address (" + 
                    bind_ip_address.ToString() + ")!");

            return new IPEndPoint(bind_ip_address, port);
        }
        
        /// <summary>
        /// IPAddress.Any binds every interface unless the setting names an address.
        /// </summary>
        public SELVARAListener(int port) : base(GetServerSideEndPoint(IPAddress.Any, port)) {}
        public SELVARAListener(IPEndPoint localEP) : base(GetServerSideEndPoint(localEP.Address, localEP.Port)) {}
        public SELVARAListener(IPAddress localaddr, int port) : base(GetServerSideEndPoint(localaddr, port)) {}

        /// <summary>
        /// Starts the listener with a backlog of 100
        /// </summary>
        new public void Start()
        {
            // Declared with new, so a call made through a TcpListener reference runs the base
            // Start and skips these checks.
            Start(100);
        }

        /// <summary>
        /// Starts the listener with the selected backlog
        /// </summary>
        /// <param name="backlog"></param>
        new public void Start(int backlog)
        {
            // Loaded once per process; later changes to the settings are not seen until restart.
            if (restrictPortRangeList == null)
                Load_SELVARA_TCP_PortSettings();

            // Deny throws before binding; any other action logs and starts anyway.
            if (!restrictPortRangeList.PortIsAllowed(((IPEndPoint)this.LocalEndpoint).Port))
            {
                if (restrictPortRangeList.RestrictedPortAction == TCP_RestrictIncomingPortAction_Enum.Deny)
                {
                    string msg = "Attempted to start listener on a restricted port ({0}).";
                    msg = string.Format(msg, ((IPEndPoint)this.LocalEndpoint).Port.ToString());
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "PCITCP", msg);
                    throw new Exception(msg);
                }
                else
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Status_Count, "PCITCP",
                        string.Format("Starting listener on a restricted port ({0}).",
                        ((IPEndPoint)this.LocalEndpoint).Port.ToString()));
            }
            else
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Status_Count, "PCITCP",
                    string.Format("Starting listener on port ({0}).",
                    ((IPEndPoint)this.LocalEndpoint).Port.ToString()));

            base.Start(backlog);
        }


        /// <summary>
        /// Stops the listener
        /// </summary>
        new public void Stop()
        {
            // Only logs; the listener stops whatever its port.
            if (!restrictPortRangeList.PortIsAllowed(((IPEndPoint)this.LocalEndpoint).Port))
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "PCITCP",
                    string.Format("Stopping listener on a restricted port ({0}).",
                    ((IPEndPoint)this.LocalEndpoint).Port.ToString()));

            base.Stop();
        }

        private void Load_SELVARA_TCP_PortSettings()
        {
            // Build the left and right boundaries of the ranges stored in the restricted ports
            TCP_RestrictIncomingPortRange = RTSIniManagement.FindSelvaraParms(
                "TCP_RestrictIncomingPortRange");
            // Defaults to Alert when the action is not configured.
            TCP_RestrictIncomingPortAction = RTSIniManagement.FindSelvaraParms(
                "TCP_RestrictIncomingPortAction", TCP_RestrictIncomingPortAction_Enum.Alert.ToString());

            restrictPortRangeList = new TCP_RestrictIncomingPortRangeList(
                TCP_RestrictIncomingPortRange, TCP_RestrictIncomingPortAction);
        }
    }
}
