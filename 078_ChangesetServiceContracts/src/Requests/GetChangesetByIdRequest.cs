/*
 * Asks for one changeset by its id within a group.
 */
using System;

namespace ChangesetService.Contracts.Requests
{
	public class GetChangesetByIdRequest : IChangesetRequest, IGroupRequest
	{
		public int ChangesetId { get; set; }
		public Guid GroupId { get; set; }
	}
}
