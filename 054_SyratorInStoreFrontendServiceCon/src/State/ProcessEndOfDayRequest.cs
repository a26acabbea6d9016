using System;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	/// <summary>
	/// Object sent from End of day proxy to the site proxy which contains information required to perform all actions
	/// necessary to play the event, no other end of day changes to objects are required
	/// </summary>
	public class ProcessEndOfDayRequest
	{
		/// <summary>
		/// The only field; the request carries nothing but the business date.
		/// </summary>
		public DateTime BusinessDate { get; set; }
	}
}
