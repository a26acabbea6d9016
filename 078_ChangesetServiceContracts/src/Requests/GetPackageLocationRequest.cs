/*
 * Identifies one package at one location within a group, with an optional user session id or web
 * service account id.
 */
using System;

namespace ChangesetService.Contracts.Requests
{
	public class GetPackageLocationRequest : IGroupRequest, ILocationRequest, IChangesetPackageIdRequest,
		IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public Guid PackageId { get; set; }

		public Guid GroupId { get; set; }
		public Guid LocationId { get; set; }
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }
	}
}
