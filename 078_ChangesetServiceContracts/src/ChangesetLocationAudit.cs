/*
 * One changeset-location audit entry: action, notes, time, and optional acting user or web-service
 * account ids.
 */
using System;

namespace ChangesetService.Contracts
{
	public class ChangesetLocationAudit
	{
		public ChangesetLocationAuditAction Action { get; set; }
		public string Notes { get; set; }
		public DateTime Time { get; set; }
		public Guid? UserId { get; set; }
		public Guid? WebServiceAccountId { get; set; }
	}
}
