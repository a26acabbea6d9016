/*
 * Journal entries returned, starting as an empty list.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class GetJournalEntriesResponse
	{
		public List<JournalEntry> JournalEntries { get; set; } = new List<JournalEntry>();
	}
}
