using System;
using System.Net;

namespace ChangesetService.Contracts.ChangesetPackage
{
	/// <summary>
	/// Starts as OK with no errors, so Status reports Success until an error is added.
	/// </summary>
	public class PrevalidationResult : Result
	{
		public PrevalidationResult() : base(HttpStatusCode.OK) { }

		/// <summary>
		/// The successfully validated (not HQ) location id
		/// </summary>
		public Guid ValidatedLocationId { get; set; }
	}
}
