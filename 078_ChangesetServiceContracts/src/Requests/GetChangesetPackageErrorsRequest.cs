/*
 * Asks for the errors of the changeset package that PackageId names within a group, with optional
 * session and account IDs.
 */
namespace ChangesetService.Contracts.Requests {
  using System;

  public class GetChangesetPackageErrorsRequest : IGroupRequest, IChangesetPackageIdRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest {
    public Guid PackageId { get; set; }

    public Guid GroupId { get; set; }

    public int? UserSessionId { get; set; }

    public Guid? WebServiceAccountId { get; set; }
  }
}
