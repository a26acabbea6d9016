/*
 * Asks for journal entries for a business date, listing sequence counts per source.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class GetJournalEntriesRequest
	{
		public DateTime BusinessDate { get; set; }
		public List<StateSourceSequenceCount> Sequences { get; set; } = new List<StateSourceSequenceCount>();

		public GetJournalEntriesRequest()
		{
		}

		public GetJournalEntriesRequest(DateTime businessDate, List<StateSourceSequenceCount> sequences)
		{
			BusinessDate = businessDate;
			// A null list keeps the default empty list; a non-null list is kept as the same
			// instance, not copied.
			if (sequences != null)
			{
				Sequences = sequences;
			}
		}
	}
}
