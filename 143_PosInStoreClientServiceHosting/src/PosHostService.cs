namespace Pos.InStoreClientService.Hosting
{
    using System;
    using System.Linq;
    using Pos.Clients;
    using Pos.Exceptions;
    using Pos.InStoreClientService.Data;
    using Pos.InStoreClientService.Hosting.Sessioning;
    using Pos.InStoreClientService.Message;
    using Pos.State;
    using Pos.State.Events;
    using Pos.State.Terminal;
    using Syrator.Foundation;

    /// <summary>
    /// The POS host's own part of the in-store POS service: the terminals' sessions (kept by the
    /// session manager, one to each connecting client, under its client instance id) and their
    /// statuses (kept in the store's state, as each terminal's TerminalState.Status), over the
    /// state and the location's settings its IPosHostCallback holds.
    /// </summary>
    public class PosHostService : IPosHostService
    {
        private readonly IPosHostCallback _host;
        private readonly ISessionManager _sessionManager;

        public PosHostService(IPosHostCallback host, ISessionManager sessionManager)
        {
            _host = host ?? throw new ArgumentNullException(nameof(host));
            _sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        }

        /// <summary>
        /// The active terminal of the request's type and number in the location's settings gets its
        /// id, this host's time and the environment, as from the service host (InStoreApi), and a
        /// terminal session under the client's instance id (one a connection, whose reconnection
        /// replaces it), named by the address it connected from (019's MessageSource). The group is
        /// not read: the host serves its one location.
        /// </summary>
        public BeginSessionResult BeginSession(BeginSessionRequest request, EnvironmentInfo environmentInfo, Guid groupId)
        {
            var terminal = _host.GetSettings(request.LocationId).Terminals.Values.FirstOrDefault(t =>
                !t.IsDeleted && t.TerminalType == request.TerminalType && t.Number == request.TerminalNumber) ?? throw new InvalidTerminalException();
            if (!terminal.Active)
            {
                throw new InactiveTerminalException();
            }

            _sessionManager.BeginTerminalSession(request.ClientInstanceId, MessageSource.Current?.Name, request.LocationId, request.TerminalType,
                request.TerminalNumber, terminal.Id, request.SystemInformation?.MachineName, request.Version, request.EmployeeId, request.SystemInformation, request.Token);
            return new BeginSessionResult(ServerType.InStoreApi, environmentInfo, DateTime.UtcNow, null, terminal.Id);
        }

        public void ClearContext()
        {
            ClientContext.Clear();
        }

        /// <summary>
        /// Ends the session of the client (its instance id); a client with none ends nothing.
        /// </summary>
        public void EndSession(EndSessionRequest request, Guid clientId)
        {
            var session = _sessionManager.GetSessionById(clientId);
            if (session != null)
            {
                _sessionManager.EndSession(session);
            }
        }

        /// <summary>
        /// Each active terminal of the location, as the master register reports them: one with a
        /// session has the status it last reported and its session's employee and token; one
        /// without is disconnected.
        /// </summary>
        public TerminalStatusInfos GetTerminalStatuses(GetTerminalStatusesRequest request)
        {
            var state = _host.GetCurrentState(request.LocationId);
            var sessions = _sessionManager.GetSessionsForLocation(request.LocationId).OfType<TerminalSession>().ToList();
            var statuses = new TerminalStatusInfos();
            foreach (var terminal in _host.GetSettings(request.LocationId).Terminals.Values.Where(t => t.Active && !t.IsDeleted))
            {
                var session = sessions.FirstOrDefault(s => s.TerminalId == terminal.Id);
                var status = new TerminalStatus(session == null ? ClientStatus.Disconnected : state.GetTerminalState(terminal.Id).Status.ClientStatus) { Id = terminal.Id };
                statuses.Add(new TerminalStatusInfo(terminal.Id, status, session?.EmployeeId ?? 0, session?.Token));
            }

            return statuses;
        }

        public void SetContext(Guid locationId, int terminalId, int employeeId)
        {
            ClientContext.Set(new ClientContext(locationId, terminalId, employeeId));
        }

        /// <summary>
        /// Takes the terminal's statuses, then reports to the state, in their order, the events of
        /// its journal that the state has not had yet (those from the next sequence of their source
        /// on), as synchronized. The group is not read: the host serves its one location.
        /// </summary>
        public void SynchronizeState(SynchronizeStateRequest request, RequestProcessor requestProcessor, Guid groupId, Action<EventBase> onEventSynchronized = null)
        {
            var state = requestProcessor.State;
            lock (state.LockObject)
            {
                foreach (var status in request.TerminalStatuses ?? new TerminalStatusInfos())
                {
                    UpdateTerminalStatus(state, status.Status);
                }

                foreach (var entry in (request.JournalEntries ?? new Pos.State.Persistence.JournalEntryList()).Where(e => e.Event.Sequence >= state.GetSourceNextSequence(e.Event.Source)))
                {
                    onEventSynchronized?.Invoke(entry.Event);
                    state.Host.ReportEvent(state, requestProcessor.Settings, entry.Event, true, entry.Status);
                }
            }
        }

        /// <summary>
        /// The status a terminal reports for itself, or the master for a terminal it holds a session
        /// of, becomes that terminal's (Status.Id) in the store's state; a terminal the state does
        /// not know is ignored, as on the client (ClientTerminalStatusService). The state's host is told.
        /// </summary>
        public void UpdateTerminalStatus(UpdateTerminalStatusRequest request)
        {
            UpdateTerminalStatus(_host.GetCurrentState(request.LocationId), request.Status);
        }

        private static void UpdateTerminalStatus(IState state, TerminalStatus status)
        {
            lock (state.LockObject)
            {
                var terminalState = state.GetTerminalState(status.Id);
                if (terminalState != null)
                {
                    terminalState.Status = status;
                    (state.Host as PosHostDataSet)?.ReportTerminalStatus(status);
                }
            }
        }
    }
}
