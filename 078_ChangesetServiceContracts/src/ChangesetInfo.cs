using System;
using System.Collections.Generic;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// A changeset with its history and the locations it is assigned to.
	/// </summary>
	public class ChangesetInfo
	{
		public List<ChangesetAudit> Audits { get; set; } = new List<ChangesetAudit>();
		public Guid? ChangeId { get; set; }
		public Changeset Changeset { get; set; }
		public int Id { get; set; }
		public List<ChangesetLocation> Locations { get; set; } = new List<ChangesetLocation>();
		public string Name { get; set; }
		public string Notes { get; set; }
	}
}
