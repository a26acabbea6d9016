/*
 * Search criteria for changesets in a group: a required date range, flags for deleted, published
 * and saved changesets, free text, a filter clause, id lists, paging and a user session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ChangesetService.Contracts.Requests
{
	public class GetChangesetsRequest : IGroupRequest, IUserSessionRequest
	{
		[Required]
		public DateTime EndDate { get; set; }

		public Guid GroupId { get; set; }

		public bool IncludeDeleted { get; set; }

		public bool IncludePublished { get; set; }

		public bool IncludeSaved { get; set; }

		[Required]
		public DateTime StartDate { get; set; }

		public string Text { get; set; }

		public string FilterClause { get; set; }

		/// <summary>
		/// Both id lists start out empty rather than null.
		/// </summary>
		public List<int> ChangesetIds { get; set; } = new List<int>();

		public List<Guid> LocationIds { get; set; } = new List<Guid>();

		public PagingOptions PageSetup { get; set; }

		public int UserSessionId { get; set; }
	}
}
