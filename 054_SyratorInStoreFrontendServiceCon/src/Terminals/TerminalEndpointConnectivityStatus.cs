using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	/// <summary>
	/// Reachability results; each flag defaults to false, so an unchecked endpoint reads as
	/// unreachable.
	/// </summary>
	public class TerminalEndpointConnectivityStatus
	{
		public bool CanConnectToInstaller { get; set; }
		public bool CanConnectToProxy { get; set; }
		public bool CanConnectToSqs { get; set; }

		/// <summary>
		/// Attempt to lookup the operational region of the in-store services.
		/// The Key in the Dictionary is the assembly name of the service and the bool is set to false if could not contact.
		/// </summary>
		public Dictionary<string, bool> InStoreGatewayConnectivityInfo { get; set; } = 
			new Dictionary<string, bool>();
	}
}
