/*
 * A heartbeat from one terminal at a location, with its timestamp and the interval it reports.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class TerminalHeartbeat
	{
		public Guid LocationId { get; set; }

		public int TerminalId { get; set; }

		public DateTimeOffset Timestamp { get; set; }

		public TimeSpan HeartbeatInterval { get; set; }

		/// <summary>
		/// Leaves every field at its default; the other constructor sets all four.
		/// </summary>
		public TerminalHeartbeat() { }

		public TerminalHeartbeat(Guid locationId, int terminalId, DateTimeOffset timestamp, TimeSpan heartbeatInterval)
		{
			LocationId = locationId;
			TerminalId = terminalId;
			Timestamp = timestamp;
			HeartbeatInterval = heartbeatInterval;
		}

	}
}
