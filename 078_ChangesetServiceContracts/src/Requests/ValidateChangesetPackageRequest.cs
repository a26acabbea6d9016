/*
 * Asks to validate a stored package by its id within a group, with a query scope and an optional
 * user session or web service account.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System;

namespace ChangesetService.Contracts.Requests
{
	public class ValidateChangesetPackageRequest : IChangesetPackageIdRequest, IGroupRequest,
		IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public Guid GroupId { get; set; }
		public PackageQueryScope PackageQueryScope { get; set; }
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }
		public Guid PackageId { get; set; }
	}
}
