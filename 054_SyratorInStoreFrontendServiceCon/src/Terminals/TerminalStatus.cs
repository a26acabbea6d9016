/*
 * Pairs a terminal id with its client status.
 */
namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class TerminalStatus
	{
		public int Id { get; set; }
		public ClientStatus Status { get; set; }
	}
}
