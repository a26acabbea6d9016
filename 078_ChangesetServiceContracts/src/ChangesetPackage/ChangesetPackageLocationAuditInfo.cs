/*
 * Records one audit entry for a package location: the status action, when it happened, the acting
 * user or web service account, and any notes, errors or warnings.
 */
using System;

namespace ChangesetService.Contracts.ChangesetPackage
{
	public class ChangesetPackageLocationAuditInfo
	{
		public PackageLocationStatus Action { get; set; }

		public DateTime Timestamp { get; set; }
		
		public Guid? UserId { get; set; }

		public Guid? WebServiceAccountId { get; set; }

		public string Notes { get; set; }

		public string Errors { get; set; }

		public string Warnings { get; set; }
	}
}
