/*
 * Adds a group, an optional user session or web service account, and paging to the package query
 * criteria it inherits.
 */
using System;

namespace ChangesetService.Contracts.Requests
{
	public class GetPackagesRequest : ChangesetPackageQueryCriteria, IGroupRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public Guid GroupId { get; set; }
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }
		public PagingOptions PageSetup { get; set; }
	}
}
