/*
 * Status of one terminal with an employee id, a master flag and token bytes.
 */
namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class TerminalStatusInfo
	{
		public int EmployeeId { get; set; }
		public int Id { get; set; }
		public bool IsMaster { get; set; }
		public TerminalStatus Status { get; set; }
		public byte[] Token { get; set; }
	}
}
