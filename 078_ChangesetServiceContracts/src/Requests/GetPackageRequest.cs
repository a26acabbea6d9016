/*
 * Identifies one package within a group, with an optional user session id or web service account
 * id.
 */
using System;

namespace ChangesetService.Contracts.Requests
{
	public class GetPackageRequest : IGroupRequest, IChangesetPackageIdRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public Guid PackageId { get; set; }

		public Guid GroupId { get; set; }
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }
	}
}
