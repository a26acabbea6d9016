/*
 * Chooses which transport to reconnect on, and after what delay, each time a session ends. The
 * first transport registered is the primary and the next is the backup; any later registration
 * replaces the backup. StartSession and EndSession record sessions against each transport's
 * statistics. EndSession then rewrites the transport and reconnectInterval by reference from the
 * DisconnectReason and the session history. Initialize must be called before EndSession, which
 * uses the default interval, the retry limit and the logger it sets.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
namespace Syrator.Foundation.Connections
{
    internal class TransportVoter
    {
        #region Private Fields

        private TransportStatistics _backupTransport;
        private int _defaultReconnectInterval;
        private TransportStatistics _primaryTransport;
        private int _defaultInitialPrimaryConnectionRetry;
        private ILoggerFactory _loggerFactory;
        private ILogger<TransportVoter> _logger;

        #endregion |Private Fields

        #region Methods

        /// <summary>
        /// Shutdown, DecodeFailure and any reason not listed in a switch leave both ref values
        /// unchanged.
        /// </summary>
        internal void EndSession(ref ITransport transport, ref int reconnectInterval, DisconnectReason reason)
        {
            TransportStatistics statistics = GetStatistics(transport);
            statistics.EndSession(reason);
            if (reason == DisconnectReason.Shutdown)
            {
                //Do nothing.
            }
            else if (_backupTransport == null)
            {
                // With only one transport registered, the transport stays the same and only the
                // delay changes.
                switch (reason)
                {
                    case DisconnectReason.ConnectionFailure:
                        reconnectInterval = _defaultReconnectInterval;
                        break;
                    case DisconnectReason.ConnectionLost:
                    case DisconnectReason.HeartbeatTimeout:
                    case DisconnectReason.RequestTimeout:
                        reconnectInterval = _defaultReconnectInterval;
                        break;
                    case DisconnectReason.SwitchServer:
                        // Random.Next(10000, 20000) adds 10000 to 19999 ms, so with a default of
                        // 5000 the delay is 15000 to 24999.
                        reconnectInterval = _defaultReconnectInterval + new Random().Next(10000, 20000);
                        break;
                    case DisconnectReason.ProtocolFailure:
                        // Triples the delay: 5000 becomes 15000.
                        reconnectInterval = _defaultReconnectInterval * 3;
                        break;
                    case DisconnectReason.TooManyRequests:
                        reconnectInterval = _defaultReconnectInterval + new Random().Next(10000, 20000);
                        break;
                    case DisconnectReason.Shutdown:
                        //DO NOTHING
                        break;
                    case DisconnectReason.DecodeFailure:
                        //DO NOTHING FOR NOW
                        break;
                }
            }
            else
            {
                bool isPrimary = statistics == _primaryTransport;
                TransportSession lastPrimarySession = _primaryTransport.LastSession;
                TransportSession lastBackupSession = _backupTransport.LastSession;
                // Any end of a backup session sends the next attempt back to the primary.
                if (!isPrimary)
                {
                    transport = _primaryTransport.Transport;
                    // A primary that never had a session, or that ended more than a minute ago,
                    // gets the default delay. If it ended within the last minute, a SwitchServer
                    // end adds the random 10 to 20 seconds on top.
                    if (lastPrimarySession == null || (DateTime.UtcNow - lastPrimarySession.EndTime).TotalMinutes > 1)
                    {
                        reconnectInterval = _defaultReconnectInterval;
                    }
                    else
                    {
                        reconnectInterval = reason == DisconnectReason.SwitchServer ? _defaultReconnectInterval + new Random().Next(10000, 20000) : _defaultReconnectInterval;
                    }
                }
                else
                {
                    switch (reason)
                    {
                        case DisconnectReason.ConnectionFailure:
                            // Before the primary has ever recorded a ConnectionLost, it is retried
                            // on failure until the retry count reaches the limit. With a limit of
                            // 3, the first three failures retry the primary and the fourth
                            // switches to the backup.
                            if (!WasConnectedToPrimary() && statistics.GetInitialRetryCount() < _defaultInitialPrimaryConnectionRetry)
                            {
                                statistics.IncreaseInitialRetryCount();
                                _logger.LogWarning($"Failed initial connection to Primary Transport. Retry Count: {statistics.GetInitialRetryCount()}");
                                reconnectInterval = _defaultReconnectInterval;
                            }
                            else
                            {
                                transport = _backupTransport.Transport;
                                reconnectInterval = _defaultReconnectInterval;
                            }
                            break;
                        case DisconnectReason.ConnectionLost:
                        case DisconnectReason.HeartbeatTimeout:
                        case DisconnectReason.RequestTimeout:
                            // Duration is in milliseconds, so the threshold is one minute: a
                            // session of 90000 ms retries the primary, while one of 30000 ms
                            // switches to the backup.
                            if (lastPrimarySession.Duration > 60 * 1000)//Only failover if outage was problematic
                            {
                                reconnectInterval = _defaultReconnectInterval;
                            }
                            else
                            {
                                transport = _backupTransport.Transport;
                                reconnectInterval = _defaultReconnectInterval;
                            }
                            break;
                        // These reasons move to the backup at once, with the default delay.
                        case DisconnectReason.ProtocolFailure:
                        case DisconnectReason.SwitchServer:
                            transport = _backupTransport.Transport;
                            reconnectInterval = _defaultReconnectInterval;
                            break;
                        case DisconnectReason.TooManyRequests:
                            reconnectInterval = _defaultReconnectInterval + new Random().Next(10000, 20000);
                            break;
                        case DisconnectReason.Shutdown:
                            //DO NOTHING
                            break;
                        case DisconnectReason.DecodeFailure:
                            //DO NOTHING FOR NOW
                            break;
                    }
                }
            }
        }

        private TransportStatistics GetStatistics(ITransport transport)
        {
            // Any transport that is not the primary's by reference is treated as the backup.
            return ReferenceEquals(_primaryTransport.Transport, transport) ? _primaryTransport : _backupTransport;
        }

        internal void Initialize(int defaultReconnectInterval, int defaultInitialPrimaryConnectionRetry, ILoggerFactory loggerFactory)
        {
            _defaultReconnectInterval = defaultReconnectInterval;
            _loggerFactory = loggerFactory;
            _logger = _loggerFactory.CreateLogger<TransportVoter>();
            _defaultInitialPrimaryConnectionRetry = defaultInitialPrimaryConnectionRetry;
        }
        /// <summary>
        /// Registration order decides the roles, so the primary must be registered first.
        /// </summary>
        internal void Register(ITransport transport)
        {
            var statistics = new TransportStatistics(transport);
            if (_primaryTransport == null)
            {
                _primaryTransport = statistics;
            }
            else
            {
                _backupTransport = statistics;
            }
        }

        internal void StartSession(ITransport transport)
        {
            var statistics = GetStatistics(transport);
            statistics.AddSession();
        }

        private bool WasConnectedToPrimary()
        {
            // Counts the primary as once connected if any retained session ended with
            // ConnectionLost. Trimmed sessions no longer count.
            return _primaryTransport.Sessions.Any(x => x.Reason == DisconnectReason.ConnectionLost);
        }

        #endregion
    }
}
