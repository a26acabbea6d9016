/*
 * Plain data holder. Audits starts empty rather than null, so callers can add entries directly.
 * PublishDestination is nullable, PublishStatus always holds a value, and PublishError stays null
 * unless set.
 */
using System;
using System.Collections.Generic;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// A changeset's assignment to one location and how its publishing there went.
	/// </summary>
	public class ChangesetLocation
	{
		public List<ChangesetLocationAudit> Audits { get; set; } = new List<ChangesetLocationAudit>();
		public bool ChangeProcessed { get; set; }
		public int Id { get; set; }
		public bool IsActive { get; set; }
		public bool IsSaved { get; set; }
		public DateTimeOffset? LastPublishAttemptTime { get; set; }
		public Guid LocationId { get; set; }
		public int PublishAttemptCount { get; set; }
		public ChangesetPublishDestination? PublishDestination { get; set; }
		public ChangesetLocationPublishError PublishError { get; set; }
		public bool Published { get; set; }
		public ChangesetPublishStatus PublishStatus { get; set; }
	}
}
