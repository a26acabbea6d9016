using System;
using System.Collections.Generic;
using Pos.Clients;

namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// Encapsulates managing sessions
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// Begins a Host session for for the specified locationId
        /// </summary>
        /// <param name="id">The session Id</param>
        /// <param name="name">The Host name</param>
        /// <param name="locationId">The location ID</param>
        /// <param name="terminalNumber">The terminal number</param>
        /// <param name="terminalId">The terminalId</param>
        /// <param name="machineId">The windows identfity from win32_computersystem</param>
        /// <param name="version">The version of the client</param>
        void BeginHostSession(Guid id, string name, Guid locationId, short terminalNumber, int terminalId, string machineId, Version version);

        /// <summary>
        /// Begins a Terminal session for for the specified locationId
        /// </summary>
        /// <param name="id">The session Id</param>
        /// <param name="name">The Terminal name</param>
        /// <param name="locationId">The location ID</param>
        /// <param name="terminalNumber">The terminal number</param>
        /// <param name="terminalId">The terminalId</param>
        /// <param name="machineId">The windows identfity from win32_computersystem</param>
        /// <param name="version">The version of the client</param>
        /// <param name="employeeId">The employee working for the terminal</param>
        /// <param name="systemInformation">Connecting terminal system information</param>
        /// <param name="token">Credit token</param>
        /// <param name="terminalType">Type of the terminal</param>
        void BeginTerminalSession(Guid id, string name, Guid locationId, TerminalType terminalType, short terminalNumber, int terminalId, string machineId, Version version, int employeeId, SystemInformation systemInformation, byte[] token);

        /// <summary>
        /// Ends all sessions
        /// </summary>
        void EndAllSessions();

        /// <summary>
        /// Ends a session with the specified session ID
        /// </summary>
        /// <param name="session">The session</param>
        void EndSession(Session session);

        /// <summary>
        /// Gets a list of terminals where an employee has a session
        /// </summary>
        /// <param name="locationId">Location ID of the terminal which needs to get an list of all the terminal that has the specific employee signed in.</param>
        /// <param name="employeeId">ID of the employee to search for.</param>
        /// <returns>List of terminal IDs where the employee has a session</returns>
        ICollection<int> GetEmployeeLoggedInTerminals(Guid locationId, int employeeId);

        /// <summary>
        /// Gets the session for the host of the specified location ID
        /// </summary>
        /// <param name="locationId">Location ID to get the host session for.</param>
        /// <returns>Returns a host session.</returns>
        HostSession GetHostSession(Guid locationId);

        /// <summary>
        /// Gets the session for the host of the specified location ID and terminal ID
        /// </summary>
        /// <param name="locationId">Location ID to get the session for.</param>
        /// <param name="terminalId">Terminal to get the session for.</param>
        /// <returns>Returns a session for a specific terminal.</returns>
        Session GetSession(Guid locationId, int terminalId);

        /// <summary>
        /// Gets the session for the specified session ID
        /// </summary>
        /// <param name="id">Id of the session you are getting.</param>
        /// <returns>Returns a session.</returns>
        Session GetSessionById(Guid id);

        /// <summary>
        /// Gets a list of sessions for the specified location ID
        /// </summary>
        /// <param name="locationId">Location ID to get a list of sessions for.</param>
        /// <returns>Returns a list of all sessions.</returns>
        SessionList GetSessionsForLocation(Guid locationId);

        /// <summary>
        /// Gets the terminal session for the specified location ID, termninal ID and employee ID
        /// </summary>
        /// <param name="locationId">Location ID to get the session for.</param>
        /// <param name="terminalId">Terminal ID to get the session for.</param>
        /// <param name="employeeId">Employee ID to get the session for.</param>
        /// <returns>The terminal session</returns>
        TerminalSession GetTerminalSession(Guid locationId, int terminalId, int employeeId);

        /// <summary>
        /// Determines whether the specific location ID has sessions
        /// </summary>
        /// <param name="locationId">Location ID to check.</param>
        /// <returns>Returns true/false if the location has any sessions.</returns>
        bool LocationHasSessions(Guid locationId);

        /// <summary>
        /// Updates the session with the specified employee ID
        /// </summary>
        /// <param name="locationId">Session Id to update.</param>
        /// <param name="terminalId">Terminal to update the session for.</param>
        /// <param name="employeeId">Employee Id to update the session to.</param>
        bool UpdateSessionEmployee(Guid locationId, int terminalId, int employeeId);
    }
}
