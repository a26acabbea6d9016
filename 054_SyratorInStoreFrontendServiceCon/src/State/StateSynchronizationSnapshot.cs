/*
 * Captures a terminal's state for synchronization: employee, location, state signature, journal
 * entries and terminal statuses. The two lists start empty, while StateSignature has no default
 * and stays null until set.
 */
using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Terminals;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class StateSynchronizationSnapshot
	{
		public int EmployeeId { get; set; }
		public bool HandleUnprocessedEvents { get; set; }
		public Guid LocationId { get; set; }
		public StateSignature StateSignature { get; set; }
		public int TerminalId { get; set; }
		public List<JournalEntry> JournalEntries { get; set; } = new List<JournalEntry>();
		public List<TerminalStatusInfo> TerminalStatuses { get; set; } = new List<TerminalStatusInfo>();
	}
}
