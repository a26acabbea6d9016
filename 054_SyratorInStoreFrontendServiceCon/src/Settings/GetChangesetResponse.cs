/*
 * Returns a changeset as XML together with its validation errors, which start as an empty list.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetChangesetResponse
	{
		public string ChangesetXml { get; set; }
		public List<string> ValidationErrors { get; set; } = new List<string>();

		public GetChangesetResponse()
		{

		}

		/// <summary>
		/// Copies the given errors into the list rather than keeping the caller's list; a null
		/// argument leaves it empty.
		/// </summary>
		public GetChangesetResponse(string changesetXml, List<string> validationErrors)
		{
			ChangesetXml = changesetXml;
			
			if (validationErrors != null)
			{
				ValidationErrors.AddRange(validationErrors);
			}
		}
	}
}
