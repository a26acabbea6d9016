/*
 * Error report about a terminal: title, description and body, with location, terminal number,
 * source type byte and time.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class MaintenanceServiceErrorMessage
	{
		public string Body { get; set; }
		public string Description { get; set; }
		public Guid LocationId { get; set; }
		public byte SourceType { get; set; }
		public short TerminalNumber { get; set; }
		public DateTime Timestamp { get; set; }
		public string Title { get; set; }
	}
}
