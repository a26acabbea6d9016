using Pos.Clients;

namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// The session of a terminal, with the employee working on it.
    /// </summary>
    public class TerminalSession : Session
    {
        public TerminalType TerminalType { get; set; }

        public int EmployeeId { get; set; }

        public SystemInformation SystemInformation { get; set; }

        /// <summary>
        /// The terminal's credit token.
        /// </summary>
        public byte[] Token { get; set; }
    }
}
