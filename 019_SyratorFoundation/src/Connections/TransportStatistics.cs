/*
 * Keeps the session history and the initial-retry count for one transport. AddSession appends a
 * new session, and EndSession closes the last one and then trims the history. Calls must pair up,
 * because EndSession indexes the last entry and throws when the list is empty. LastSession returns
 * null before any session exists.
 */
using System;

namespace Syrator.Foundation.Connections
{
    internal class TransportStatistics
    {
        #region Private Properties

        private const int MaxSessions = 10;
        private const int MinSessions = 5;
        private const int MaxSessionAgeMinutes = 30;
        private int _initialRetryCount = 0;

        #endregion |Private Properties

        #region Private Properties

        private readonly TransportSessions _sessions = new TransportSessions();
        private readonly ITransport _transport;

        #endregion |Private Properties
        #region Internal Properties

        internal TransportSession LastSession
        {
            get
            {
                if (_sessions.Count == 0)
                {
                    return null;
                }
                return _sessions[_sessions.Count - 1];
            }
        }
        internal TransportSessions Sessions
        {
            get
            {
                return _sessions;
            }
        }
        internal ITransport Transport { get { return _transport; } }

        #endregion |Internal Properties

        #region Constructors

        internal TransportStatistics(ITransport transport)
        {
            _transport = transport;
        }

        #endregion

        #region Methods

        internal void AddSession()
        {
            var session = new TransportSession();
            _sessions.Add(session);
        }

        private void CompressSessions()
        {
            if (_sessions.Count > MaxSessions)
            {
                // Once there are more than 10 sessions, removal starts at the count that would
                // leave 5.
                int totalToRemove = _sessions.Count - MinSessions;
                int i = totalToRemove;
                // Removal then extends to newer sessions that ended over 30 minutes ago. Example:
                // with 11 sessions, i starts at 6; if indices 6 and 7 are old and 8 is recent, 8
                // sessions go and 3 remain. The session just ended has EndTime now, so at least
                // that one always remains.
                while (i < _sessions.Count && (DateTime.UtcNow - _sessions[i].EndTime).TotalMinutes > MaxSessionAgeMinutes)
                {
                    i++;
                }
                _sessions.RemoveRange(0, i);
            }
        }

        internal void EndSession(DisconnectReason reason)
        {
            // Ends the newest session, which is the one the latest AddSession opened.
            _sessions[_sessions.Count - 1].End(reason);
            CompressSessions();
        }

        internal void IncreaseInitialRetryCount()
        {
            _initialRetryCount++;
        }

        internal int GetInitialRetryCount()
        {
            return _initialRetryCount;
        }

        #endregion
    }
}
