using System;
using System.Linq;
using Pos.Windows;
using Pos.Windows.Connectivity;

namespace Pos.Register.Service
{
    /// <summary>
    /// What the register's scheduled end of day waits for: the service host connected (and, through
    /// it, the data center), no unprocessed events in its journal for the business date, every
    /// connection the terminal's events arrive on online, this terminal the master, and the register
    /// done loading (its start says so once the main view is up). The store is quiet when no
    /// employee activity was recorded since the end of day fell due.
    /// </summary>
    public class EndOfDayPrerequisitesMonitor : IEndOfDayPrerequisitesMonitor
    {
        private readonly IPosWindowsClient _client;
        private readonly IConnectionManager _connectionManager;
        private readonly object _lock = new object();
        private DateTime _lastEmployeeActivity = DateTime.MinValue;
        private bool _registerDoneLoading;

        public EndOfDayPrerequisitesMonitor(IPosWindowsClient client, IConnectionManager connectionManager)
        {
            _client = client;
            _connectionManager = connectionManager;
        }

        public bool AreAllEventSourcesOnline()
        {
            return _connectionManager.GetAllConnections().All(i => i.ConnectionMonitor.IsConnected);
        }

        public EndOfDayPrerequisiteStatus GetEndOfDayPrerequisitesStatus()
        {
            var status = EndOfDayPrerequisiteStatus.ReadyToRunEndOfDay;
            var server = _connectionManager.GetConnection(ConnectionPreference.ServerConnection).ConnectionMonitor;
            var hasUnprocessedEvents = false;
            // The journal is asked of the service host; a failed request counts as no connection.
            if (!server.IsConnected || !_connectionManager.SafeExecute(ConnectionPreference.ServerConnection,
                    () => hasUnprocessedEvents = _client.ClientInterface.CheckJournalEntryForUnprocessedEvents()))
            {
                status |= EndOfDayPrerequisiteStatus.NotConnectedToServiceHost;
            }

            if (!server.IsConnectedToDataCenter)
            {
                status |= EndOfDayPrerequisiteStatus.NotConnectedToInternet;
            }

            if (hasUnprocessedEvents)
            {
                status |= EndOfDayPrerequisiteStatus.ThereAreUnprocessedEvents;
            }

            if (!AreAllEventSourcesOnline())
            {
                status |= EndOfDayPrerequisiteStatus.NotAllEventSourcesConnected;
            }

            if (!_client.IsMaster)
            {
                status |= EndOfDayPrerequisiteStatus.NotPrimaryTerminal;
            }

            lock (_lock)
            {
                if (!_registerDoneLoading)
                {
                    status |= EndOfDayPrerequisiteStatus.RegisterNotDoneLoading;
                }
            }

            return status;
        }

        public bool IsStoreQuietTime()
        {
            var clientInterface = _client.ClientInterface;
            var endOfDayTime = clientInterface.GetEndOfDayTimeForBusinessDate(clientInterface.BusinessDate);
            lock (_lock)
            {
                return _lastEmployeeActivity < endOfDayTime;
            }
        }

        public void RegisterEmployeeActivity(params object[] requestData)
        {
            lock (_lock)
            {
                _lastEmployeeActivity = DateTime.Now;
            }
        }

        public void SetRegisterDoneLoading(bool status)
        {
            lock (_lock)
            {
                _registerDoneLoading = status;
            }
        }
    }
}
