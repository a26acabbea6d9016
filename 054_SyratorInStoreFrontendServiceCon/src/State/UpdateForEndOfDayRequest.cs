using System;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	/// <summary>
	/// Object sent from End of day proxy to the site proxy which contains information required to perform all actions
	/// necessary to play the event, no other end of day changes to objects are required
	/// </summary>
	public class UpdateForEndOfDayRequest
	{
		/// <summary>
		/// The business date event is carried as XML, along with the terminal and employee.
		/// </summary>
		public string BusinessDateEventXml { get; set; }
		public int EmployeeId { get; set; }
		public int TerminalId { get; set; }
	}
}
