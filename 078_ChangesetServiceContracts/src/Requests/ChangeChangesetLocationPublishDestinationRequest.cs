/*
 * Carries the inputs for changing a changeset's publish destination at a location, with group,
 * changeset and destination, plus optional user session and web service account IDs.
 */
namespace ChangesetService.Contracts.Requests {
  using System;

  public class ChangeChangesetLocationPublishDestinationRequest : IChangesetRequest, IGroupRequest, ILocationRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest {
    public int ChangesetId { get; set; }

    public ChangesetPublishDestination Destination { get; set; }

    public Guid GroupId { get; set; }

    public Guid LocationId { get; set; }

    public int? UserSessionId { get; set; }

    public Guid? WebServiceAccountId { get; set; }
  }
}
