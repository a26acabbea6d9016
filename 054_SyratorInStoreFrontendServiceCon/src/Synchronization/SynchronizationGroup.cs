/*
 * Groups synchronization items under one group type; the constructor starts Items empty.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class SynchronizationGroup
	{
		public List<SynchronizationItem> Items { get; set; }
		public SynchronizationType GroupType { get; set; }

		public SynchronizationGroup()
		{
			Items = new List<SynchronizationItem>();
		}
	}
}
