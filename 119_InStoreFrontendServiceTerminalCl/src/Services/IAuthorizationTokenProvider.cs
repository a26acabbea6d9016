/*
 * Contract for an authorization token source: set it from a string, read it back as an
 * IAuthorizationToken, or clear it.
 */
using InStoreFrontendService.Client;

namespace InStoreFrontendService.TerminalClient.Services
{
	public interface IAuthorizationTokenProvider
	{
		void ClearToken();
		void ConfigureToken( string token );
		IAuthorizationToken GetToken();
	}
}
