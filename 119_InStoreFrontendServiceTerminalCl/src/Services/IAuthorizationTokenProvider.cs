using Pos.Core;
using Pos.Core.Logging;
using Pos.Core.Shared;
using Pos.Core.Utils;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Infrastructure;
using InStoreFrontendService.Client.Infrastructure.Interfaces;

namespace InStoreFrontendService.TerminalClient.Services
{
	/// <summary>
	/// Holds the authorization token for service calls; ConfigureToken sets it and ClearToken
	/// removes it.
	/// </summary>
	public interface IAuthorizationTokenProvider
	{
		void ClearToken();
		void ConfigureToken( string token );
		/// <summary>
		/// Returns the token set by ConfigureToken.
		/// </summary>
		IAuthorizationToken GetToken();
	}
}
