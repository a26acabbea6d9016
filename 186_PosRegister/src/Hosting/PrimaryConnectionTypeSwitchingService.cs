/*
 * Keeps the register working while the primary register cannot be reached. It puts the client's
 * primary connection on its virtual connection, then a timer tries a plain TCP connect to the
 * configured end point every 30 seconds, with the first try at once. A try that connects while the
 * connection is still virtual switches it back to the real one. The timer is made once and held in
 * _pingTimer, and nothing here stops it, so the pings go on after the switch back.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.Windows;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// The backup primary's connection to the primary register (Register.cfg's Connection): it runs
    /// on a virtual connection while the primary cannot be reached, pinging the primary's end point
    /// until it answers, then goes back to the primary.
    /// </summary>
    public class PrimaryConnectionTypeSwitchingService : IPrimaryConnectionTypeSwitchingService
    {
        private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(30);
        private readonly PosWindowsClient _client;
        private readonly ILogger<PrimaryConnectionTypeSwitchingService> _logger;
        private Timer _pingTimer;

        public PrimaryConnectionTypeSwitchingService(PosWindowsClient client, ILogger<PrimaryConnectionTypeSwitchingService> logger)
        {
            _client = client;
            _logger = logger;
        }

        public void SwitchToVirtualWhileWaitingForPrimaryConnection()
        {
            _client.PrimaryConnection.SwitchToVirtualConnection(_client.Settings.Connection);
            StartPingingPrimaryRegisterConnection();
        }

        public void StartPingingPrimaryRegisterConnection()
        {
            // The ?? makes a repeat call do nothing while a timer exists, so calling
            // SwitchToVirtualWhileWaitingForPrimaryConnection twice does not start a second ping
            // loop.
            _pingTimer = _pingTimer ?? new Timer(_ => PingPrimary(), null, TimeSpan.Zero, PingInterval);
        }

        private void PingPrimary()
        {
            var endPoint = (Syrator.Foundation.IPEndPointSettings)_client.Settings.Connection.EndPoint;
            try
            {
                using (var tcp = new TcpClient())
                {
                    // A connect that completes, closed at once by the using, is the only test of
                    // reachability; a SocketException counts as not reached and leaves the
                    // connection as it is.
                    tcp.Connect(endPoint.Host, endPoint.Port);
                }
            }
            catch (SocketException e)
            {
                _logger.LogDebug($"Primary register not reached: {e.Message}");
                return;
            }

            // This check is needed because the timer keeps firing: once the real connection is
            // back, later successful pings find UseVirtual false and do nothing.
            if (_client.PrimaryConnection.UseVirtual)
            {
                _logger.LogInformation("Primary register reached: back to its connection.");
                _client.PrimaryConnection.SwitchToNonVirtualConnection(_client.Settings.Connection);
            }
        }
    }
}
