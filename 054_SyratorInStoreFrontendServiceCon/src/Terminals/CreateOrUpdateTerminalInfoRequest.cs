/*
 * Registers or updates a terminal by number and type, with its system information and a raw byte
 * token; TerminalType is aliased from Pos.Clients.
 */
using Syrator.InStoreFrontendService.Contracts.Session;
using TerminalType = Pos.Clients.TerminalType;

namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class CreateOrUpdateTerminalInfoRequest 
	{
		public SystemInformation SystemInformation { get; set; }
		public short TerminalNumber { get; set; }
		public TerminalType TerminalType { get; set; }
		public byte[] Token { get; set; }
	}
}
