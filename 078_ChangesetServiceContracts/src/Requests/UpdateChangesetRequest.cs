/*
 * Carries an updated changeset, which is marked required, along with its id, group, name, notes
 * and an optional caller identity.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ChangesetService.Contracts.Requests
{
	public class UpdateChangesetRequest : IChangesetRequest, IGroupRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		[Required]
		public Changeset Changeset { get; set; }

		public int ChangesetId { get; set; }

		public Guid GroupId { get; set; }

		public string Name { get; set; }

		public string Notes { get; set; }
		public int? UserSessionId { get; set; }
		public Guid? WebServiceAccountId { get; set; }

	}
}
