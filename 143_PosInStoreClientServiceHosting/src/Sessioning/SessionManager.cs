/*
 * Host and terminal sessions are built by the two public Begin methods and both go through the
 * private Begin, which swaps out any entry with the same id. Every read and write takes the lock
 * on the one list, so a lookup never sees a half-done replacement. Lookups filter by location
 * first and then by terminal id or employee, and return the first match in list order, which is
 * the order the sessions began. UpdateSessionEmployee changes a held TerminalSession in place, so
 * any caller already holding that object sees the new employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;

namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// Keeps the sessions of the terminals and hosts connected to this service, in memory; one
    /// session to an id (a session begun again under its id replaces the old one).
    /// </summary>
    public class SessionManager : ISessionManager
    {
        /// <summary>
        /// This list is also the lock object for every member, and it is the only lock the class
        /// uses.
        /// </summary>
        private readonly List<Session> _sessions = new List<Session>();

        /// <summary>
        /// The class has no declared constructor, so a SessionManager made with new keeps its own,
        /// separate list.
        /// </summary>
        public static SessionManager Instance { get; } = new SessionManager();

        public void BeginHostSession(Guid id, string name, Guid locationId, short terminalNumber, int terminalId, string machineId, Version version)
        {
            Begin(new HostSession { Id = id, Name = name, LocationId = locationId, TerminalNumber = terminalNumber, TerminalId = terminalId, MachineId = machineId, Version = version });
        }

        public void BeginTerminalSession(Guid id, string name, Guid locationId, TerminalType terminalType, short terminalNumber, int terminalId, string machineId, Version version, int employeeId, SystemInformation systemInformation, byte[] token)
        {
            Begin(new TerminalSession
            {
                Id = id, Name = name, LocationId = locationId, TerminalType = terminalType, TerminalNumber = terminalNumber, TerminalId = terminalId,
                MachineId = machineId, Version = version, EmployeeId = employeeId, SystemInformation = systemInformation, Token = token
            });
        }

        private void Begin(Session session)
        {
            lock (_sessions)
            {
                // Removing before adding keeps at most one session to an id; a session begun again
                // under its id goes to the end of the list, behind older sessions.
                _sessions.RemoveAll(s => s.Id == session.Id);
                _sessions.Add(session);
            }
        }

        public void EndAllSessions()
        {
            lock (_sessions)
                _sessions.Clear();
        }

        public void EndSession(Session session)
        {
            lock (_sessions)
                _sessions.RemoveAll(s => s.Id == session.Id);
        }

        /// <summary>
        /// The list is built under the lock, so the caller can walk it afterwards; a terminal id
        /// appears once for each matching session.
        /// </summary>
        public ICollection<int> GetEmployeeLoggedInTerminals(Guid locationId, int employeeId)
        {
            lock (_sessions)
                return TerminalSessions(locationId).Where(s => s.EmployeeId == employeeId).Select(s => s.TerminalId).ToList();
        }

        public HostSession GetHostSession(Guid locationId)
        {
            lock (_sessions)
                return _sessions.OfType<HostSession>().FirstOrDefault(s => s.LocationId == locationId);
        }

        /// <summary>
        /// This matches host and terminal sessions alike, since both carry a TerminalId, and the
        /// one that began earliest wins.
        /// </summary>
        public Session GetSession(Guid locationId, int terminalId)
        {
            lock (_sessions)
                return _sessions.FirstOrDefault(s => s.LocationId == locationId && s.TerminalId == terminalId);
        }

        public Session GetSessionById(Guid id)
        {
            lock (_sessions)
                return _sessions.FirstOrDefault(s => s.Id == id);
        }

        public SessionList GetSessionsForLocation(Guid locationId)
        {
            lock (_sessions)
                return new SessionList(_sessions.Where(s => s.LocationId == locationId));
        }

        public TerminalSession GetTerminalSession(Guid locationId, int terminalId, int employeeId)
        {
            lock (_sessions)
                return TerminalSessions(locationId).FirstOrDefault(s => s.TerminalId == terminalId && s.EmployeeId == employeeId);
        }

        /// <summary>
        /// The session open at the terminal, whoever is signed in there.
        /// </summary>
        public TerminalSession GetTerminalSession(Guid locationId, int terminalId)
        {
            lock (_sessions)
                return TerminalSessions(locationId).FirstOrDefault(s => s.TerminalId == terminalId);
        }

        public bool LocationHasSessions(Guid locationId)
        {
            lock (_sessions)
                return _sessions.Any(s => s.LocationId == locationId);
        }

        /// <summary>
        /// Returns false and changes nothing when no terminal session is open at that terminal.
        /// </summary>
        public bool UpdateSessionEmployee(Guid locationId, int terminalId, int employeeId)
        {
            lock (_sessions)
            {
                // The current employee is not checked, so the first terminal session at the
                // terminal is changed whoever is signed in.
                var session = TerminalSessions(locationId).FirstOrDefault(s => s.TerminalId == terminalId);
                if (session == null)
                    return false;
                session.EmployeeId = employeeId;
                return true;
            }
        }

        /// <summary>
        /// This is lazy and takes no lock itself, so callers must finish enumerating it inside
        /// their own lock, as every caller here does with FirstOrDefault or ToList.
        /// </summary>
        private IEnumerable<TerminalSession> TerminalSessions(Guid locationId)
        {
            return _sessions.OfType<TerminalSession>().Where(s => s.LocationId == locationId);
        }
    }
}
