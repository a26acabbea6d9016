/*
 * Holds one changeset's failed publish at a location: its creator id and type, the package
 * location status, the last publish attempt and the error text.
 */
using System;

namespace ChangesetService.Contracts.ChangesetPackage
{
	public class ChangesetPackageError
	{
		public string ChangesetName { get; set; }

		public int ChangesetId { get; set; }

		public Guid LocationId { get; set; }

		public Guid? CreatedBy { get; set; }

		public string CreatedByType { get; set; }

		public PackageLocationStatus Status { get; set; }

		public DateTimeOffset? LastPublishAttempt { get; set; }

		public string Errors { get; set; }
	}
}
