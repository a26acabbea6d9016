/*
 * Carries a location's journal data for one business date and sequence number.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class ChangesetEventPublishedRequest
	{
		public Guid LocationId { get; set; }
		public DateTime BusinessDate { get; set; }
		public int Sequence { get; set; }
		public string JournalData { get; set; }
	}
}
