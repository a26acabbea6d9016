using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts.ChangesetPackage
{
	/// <summary>
	/// Location info extended with per-changeset error lists; ErrorsCount is excluded from the data
	/// contract.
	/// </summary>
	[DataContract]
	public class ChangesetPackageLocationInfoDetails : ChangesetPackageLocationInfo
	{
		[DataMember]
		public List<(int ChangesetId, List<string> Errors)> ChangesetErrors { get; set; }

		[IgnoreDataMember]
		public override int ErrorsCount
		{
			get
			{
				// Sums the errors of every changeset entry; it returns 0 when the list is null or
				// empty, and an entry whose Errors is null counts as 0.
				if (ChangesetErrors != null && ChangesetErrors.Any())
				{
					return ChangesetErrors.Sum(e => e.Errors?.Count ?? 0);
				}

				return 0;
			}
		}

		public ChangesetPackageLocationInfoDetails()
		{
			ChangesetErrors = new List<(int ChangesetId, List<string> Errors)>();
		}

		/// <summary>
		/// Passes 0 as the base error count, because ErrorsCount is computed from ChangesetErrors.
		/// </summary>
		public ChangesetPackageLocationInfoDetails(Guid packageId, Guid locationId, string locationName, PackageLocationStatus status, DateTime statusTimestamp, bool hasAttemptedPublish)
			: base(packageId, locationId, locationName, status, statusTimestamp, 0, hasAttemptedPublish)
		{
			ChangesetErrors = new List<(int ChangesetId, List<string> Errors)>();
		}
	}
}
