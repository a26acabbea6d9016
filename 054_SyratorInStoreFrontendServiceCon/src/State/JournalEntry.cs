/*
 * One journal entry stored as XML, with its own id and sequence, the source, sequence and location
 * of its event, and a byte status.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class JournalEntry
	{
		public DateTime Added { get; set; }
		public Guid EventLocationId { get; set; }
		public int EventSequence { get; set; }
		public int EventSource { get; set; }
		public int Id { get; set; }
		public string JournalEntryXml { get; set; }
		public int Sequence { get; set; }
		public byte Status { get; set; }
	}
}
