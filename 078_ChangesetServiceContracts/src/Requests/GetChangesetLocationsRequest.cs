/*
 * Asks for a changeset's locations within a group, with an optional location id.
 */
using System;

namespace ChangesetService.Contracts.Requests
{
	public class GetChangesetLocationsRequest : IChangesetRequest, IGroupRequest
	{
		public int ChangesetId { get; set; }
		public Guid GroupId { get; set; }
		public Guid? LocationId { get; set; }
	}
}
