/*
 * Derives network details of the local machine and converts between address strings and host/port
 * pairs. GetMacAddress picks one interface, preferring the one holding the local address chosen
 * for an outbound route, then formats its hardware bytes as dashed hex.
 * GetCurrentTerminalIPAddress reads an address from the host's own DNS entry. ParseAddress and
 * MakeAddressString form a pair in which a port of 0 means the string carries no port.
 */
using Syrator.Net.Sockets;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Syrator.Net
{
    public static class NetworkHelper
    {
        private const string UriPrefix = "http://";

        public static string GetAddressHost(string address)
        {
            string host;
            int port;
            ParseAddress(address, out host, out port);
            return host;
        }

        /// <summary>
        /// Connecting a UDP socket sends no data but makes the operating system choose the local
        /// endpoint it would route from, so its address identifies the outbound interface; a name
        /// resolution failure surfaces as a SocketException, which the caller catches.
        /// </summary>
        private static IPAddress GetIPAddress()
        {
            const string serverName = "brinkpos.example";
            const int port = 1;
            using (var client = new UdpClient(serverName, port))
            {
                return (client.Client?.LocalEndPoint as IPEndPoint)?.Address;
            }
        }

        /**
        * Returns the MAC address of the active network interface physical card.
        * The address is formatted as six segments of two hex characters separated by dashes.   For example "C7-A7-65-87-7B-45".
        * @function GetMacAddress ()
        * @return {string}
        */
        public static string GetMacAddress()
        {
            return BitConverter.ToString(GetPhysicalAddress().GetAddressBytes());
        }

        private static PhysicalAddress GetPhysicalAddress()
        {
            NetworkInterface net = null;
            NetworkInterface[] interfaceList = NetworkInterface.GetAllNetworkInterfaces();
            // With a single interface there is nothing to choose, so the outbound-address lookup
            // is skipped.
            if (interfaceList.Length == 1)
            {
                net = interfaceList[0];
            }
            else
            {
                // get the interface that we are using to communicate with the internet.
                try
                {
                    var ipAddress = GetIPAddress();
                    net = interfaceList.FirstOrDefault(i => i.GetIPProperties().UnicastAddresses.Any(j => j.Address.Equals(ipAddress)));
                }
                catch (SocketException)
                {
                }

                // if we couldn't figure out which interface was the internet interface, return the first.
                if (net == null)
                {
                    // Ordering by Id makes the fallback choice repeatable between calls; an empty
                    // list yields null and so PhysicalAddress.None.
                    net = interfaceList.OrderBy(i => i.Id).FirstOrDefault();
                }
            }

            return net == null ? PhysicalAddress.None : net.GetPhysicalAddress();
        }

        public static string GetCurrentTerminalIPAddress()
        {
            IPHostEntry host;

            // Get Current Host Name
            host = Dns.GetHostEntry(Dns.GetHostName());
            // The host name stays as the result if no IPv4 address is listed; otherwise the loop
            // keeps the last IPv4 entry, not the first.
            string localIp = host.HostName;

            // Get the host IP address 
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIp = ip.ToString();
                }
            }

            Uri uri = new Uri(UriPrefix + localIp);
            return uri.Host;
        }

        public static bool IsValidMacAddress(string macAddress)
        {
            // Accepts six or eight dash-separated hex pairs, e.g. C7-A7-65-87-7B-45 as produced by
            // GetMacAddress; colon separators do not match.
            var regex = new Regex("^[0-9a-fA-F]{2}(-[0-9a-fA-F]{2}){5}((-[0-9a-fA-F]{2}){2})?$");

            return regex.IsMatch(macAddress);
        }

        public static string MakeAddressString(string host, int port)
        {
            return port == 0 ? host : $"{host}:{port.ToString()}";
        }

        public static void ParseAddress(string address, out string host, out int port)
        {
            if (string.IsNullOrEmpty(address))
            {
                host = string.Empty;
                port = 0;
                return;
            }

            // Splits at the last colon, so "host:8080" gives ("host", 8080) and "host" gives port
            // 0; a non-numeric suffix makes int.Parse throw.
            var pos = address.LastIndexOf(':');
            if (pos == -1)
            {
                host = address;
                port = 0;
            }
            else
            {
                host = address.Substring(0, pos);
                port = int.Parse(address.Substring(pos + 1));
            }
        }
    }
}
