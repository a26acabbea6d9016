/*
 * Holds the data for creating a changeset at a location; validation attributes mark Changeset,
 * LocationId and Name as required.
 */
namespace ChangesetService.Contracts.Requests {
  using System;
  using System.ComponentModel.DataAnnotations;

  public class CreateChangesetRequest : IGroupRequest, ILocationRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest {
    [Required]
    public Changeset Changeset { get; set; }

    public Guid GroupId { get; set; }

    public Boolean IgnoreActiveChangesets { get; set; }

    /// <summary>
    /// Defaults to true, so it stays true unless the caller sets it to false.
    /// </summary>
    public Boolean IsActive { get; set; } = true;

    [Required]
    public Guid LocationId { get; set; }

    [Required]
    public String Name { get; set; }

    public String Notes { get; set; }

    public int? UserSessionId { get; set; }

    public Guid? WebServiceAccountId { get; set; }
  }
}
