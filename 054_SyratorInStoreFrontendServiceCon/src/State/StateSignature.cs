using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	/// <summary>
	/// Client state for one business date as three lists of source and sequence pairs: current,
	/// ignored and unprocessed. All three start empty.
	/// </summary>
	public class StateSignature
	{
		/// <summary>
		/// Gets or sets the business date.
		/// </summary>
		public DateTime BusinessDate { get; set; }

		/// <summary>
		/// Gets or sets event-sequence pairs that may have been determined not to need further processing.
		/// </summary>
		public List<StateSourceSequence> IgnoredSequences { get; set; } = new List<StateSourceSequence>();

		/// <summary>
		/// Gets or sets event-sequence pairs that are current on the client.
		/// </summary>
		public List<StateSourceSequence> Sequences { get; set; } = new List<StateSourceSequence>();

		/// <summary>
		/// Gets or sets event-sequence pairs that have been skipped on the client.
		/// </summary>
		public List<StateSourceSequence> UnprocessedSequences { get; set; } = new List<StateSourceSequence>();
	}
}
