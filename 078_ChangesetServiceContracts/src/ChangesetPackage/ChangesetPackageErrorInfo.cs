/*
 * Carries the same publish-error data in display form: it adds the location name and holds the
 * creator and status as plain strings instead of an id and an enum.
 */
using System;

namespace ChangesetService.Contracts.ChangesetPackage
{
	public class ChangesetPackageErrorInfo
	{
		public string ChangesetName { get; set; }

		public int ChangesetId { get; set; }

		public Guid LocationId { get; set; }

		public string LocationName { get; set; }

		public string CreatedBy { get; set; }

		public string Status { get; set; }

		public DateTimeOffset? LastPublishAttempt { get; set; }

		public string Errors { get; set; }
	}
}
