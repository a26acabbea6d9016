/*
 * Asks for a location's pending packages within a group, with an optional date cutoff, an optional
 * user session or web service account, and operation and query scope settings.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System;

namespace ChangesetService.Contracts.Requests
{
	public class GetLocationPendingPackagesRequest : IGroupRequest, ILocationRequest,
		IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public DateTime? DateCutoff { get; set; }

		public Guid GroupId { get; set; }

		public Guid LocationId { get; set; }
		
		public int? UserSessionId { get; set; }
		
		public Guid? WebServiceAccountId { get; set; }

		public RequestTypes Operation { get; set; }
		/// <summary>
		/// These carry the same kinds of values as the package search-limit fields of
		/// CommonContext.
		/// </summary>
		public DateTime? QueryLimitedToDate { get; set; }
		public Guid? QueryLimitedToPackageId { get; set; }
		public PackageQueryScope QueryScope { get; set; }
	}
}
