/*
 * Asks whether a location in a group has pending packages; the group and location ids are marked
 * required, and the caller identities are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ChangesetService.Contracts.Requests
{
	public class HasPendingPackagesRequest : IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
	{
		[Required]
		public Guid GroupId { get; set; }

		[Required]
		public Guid LocationId { get; set; }
		
		public int? UserSessionId { get; set; }

		public Guid? WebServiceAccountId { get; set; }
	}
}
