/*
 * Top-level synchronization payload for one terminal, employee and location, holding groups of
 * items; the constructor starts Groups as an empty list.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class DataToSynchronize
	{
		public int EmployeeId { get; set; }
		public List<SynchronizationGroup> Groups { get; set; }
		public Guid LocationId { get; set; }
		public int TerminalId { get; set; }

		public DataToSynchronize()
		{
			Groups = new List<SynchronizationGroup>();
		}
	}
}
