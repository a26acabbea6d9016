/*
 * Client identity for a session: client id, terminal id and number, terminal type, employee,
 * version, system details and a raw token byte array.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    using System;
    using TerminalType = Pos.Clients.TerminalType;

    public class ClientSessionInformation
    {
        public Guid ClientId { get; set; }

        public int EmployeeId { get; set; }

        public SystemInformation SystemInformation { get; set; }

        public int TerminalId { get; set; }

        public short TerminalNumber { get; set; }

        public TerminalType TerminalType { get; set; }

        public byte[] Token { get; set; }

        public Version Version { get; set; }
    }
}
