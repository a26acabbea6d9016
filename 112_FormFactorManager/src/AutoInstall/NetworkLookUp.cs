/*
 * Scans the local IPv4 /24 subnets for hosts that accept a TCP connection on the terminal port.
 * Each such host is recorded as a terminal configuration row for this machine. StartInstallation
 * reads the port, walks the addresses produced by Neighbours and probes each one with Answers. The
 * probes run one after another, so the scan time grows with every local address.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using log4net;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;

namespace FormFactorManager.AutoInstall
{
    /// <summary>
    /// Auto-installation by network lookup: the terminals answering on the terminal port in
    /// this machine's subnet are put in the auto-install table, which the auto-install timer
    /// (ClTCPMXAutoInstall) works through.
    /// </summary>
    public class NetworkLookUp
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(NetworkLookUp));
        /// <summary>
        /// This is the connect wait for each address. A /24 has 253 probes, so the worst case is
        /// 253 × 200 ms ≈ 50.6 s per local address.
        /// </summary>
        private const int ProbeTimeoutMs = 200;

        public void StartInstallation()
        {
            try
            {
                // The CCTPORT setting wins over the built-in default. A non-numeric value throws,
                // and the catch below turns that into a log entry, with no scan done.
                int port = Convert.ToInt32(ConfigurationManager.AppSettings["CCTPORT"] ?? AESDK_CONFIG.BELTETRA_PORT.ToString());
                var db = new ClSQLiteHelper();
                foreach (string ip in Neighbours())
                {
                    if (!Answers(ip, port))
                        continue;
                    Log.Info(GlobalVar.gThreadNo(1) + "Terminal found at " + ip);
                    // Each responding address becomes a row with Status "1" and AutoInstallStatus
                    // "0", tied to this machine's name.
                    db.Insert("tblStaticBELTETRAConfiguration", new Dictionary<string, string>
                    {
                        { "POSID", ServiceManager.SecurityManager.HardwareInfo.GetMachineName() },
                        { "CCTIP", ip },
                        { "Status", "1" },
                        { "AutoInstallStatus", "0" }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(GlobalVar.gThreadNo(1) + "[StartInstallation] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// The other addresses of this machine's IPv4 /24 networks.
        /// </summary>
        private static IEnumerable<string> Neighbours()
        {
            var own = Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a)).ToList();
            foreach (IPAddress address in own)
            {
                byte[] bytes = address.GetAddressBytes();
                // Hosts 1 to 254 are tried, leaving out 0, 255 and this machine's own last octet.
                // For example, a local address ending in .20 yields 253 neighbours.
                for (int host = 1; host < 255; host++)
                {
                    if (host == bytes[3])
                        continue;
                    yield return bytes[0] + "." + bytes[1] + "." + bytes[2] + "." + host;
                }
            }
        }

        private static bool Answers(string ip, int port)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    // Wait returns false when 200 ms pass without a connection, and connect errors
                    // are caught, so any failure just means "no terminal". The using block closes
                    // the socket either way.
                    return client.ConnectAsync(ip, port).Wait(ProbeTimeoutMs) && client.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
