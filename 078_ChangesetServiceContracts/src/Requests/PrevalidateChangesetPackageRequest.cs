/*
 * Sends a whole changeset package for prevalidation within a group, with an authorization code and
 * an optional user session or web service account.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System;

namespace ChangesetService.Contracts.Requests
{
	public class PrevalidateChangesetPackageRequest : IGroupRequest, IChangesetPackageRequest,
	  IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public Guid GroupId { get; set; }

		public ChangesetPackage.ChangesetPackage Package { get; set; }
		public string AuthorizationCode { get; set; }
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }
	}
}
