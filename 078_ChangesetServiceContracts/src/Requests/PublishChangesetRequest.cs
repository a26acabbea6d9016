/*
 * Asks to publish a changeset to a list of locations in a group, with notes, flags for resolving
 * validation errors and for waiting on the result, and an optional caller identity.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ChangesetService.Contracts.Requests
{
	public class PublishChangesetRequest : IChangesetRequest, IGroupRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		public int ChangesetId { get; set; }

		public Guid GroupId { get; set; }

		public string Notes { get; set; }

		public bool ResolveValidationErrors { get; set; }

		public bool WaitForPublishResult { get; set; }

		/// <summary>
		/// The list starts empty rather than null, so the Required check passes even when no
		/// locations are given.
		/// </summary>
		[Required]
		public List<Guid> LocationIds { get; set; } = new List<Guid>();
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }

	}
}
