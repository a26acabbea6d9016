/*
 * Builds HTTP options for the frontend service on demand from three sources: the token provider's
 * current token, the URL and timeout in the settings provider's InStoreFrontendServiceSettings,
 * and the location and terminal ids on the client interface.
 */
using System;
using InStoreFrontendService.Client;
using InStoreFrontendService.TerminalClient.Services;

namespace Pos.Windows.Service
{
   public class InStoreFrontendServiceOptionsProvider : IInStoreFrontendServiceOptionsProvider
   {
      private readonly IAuthorizationTokenProvider _authorizationTokenProvider;
      private readonly IClientInterface _clientInterface;
      private readonly IPosClientSettingsProvider _posClientSettingsProvider;
      private readonly string _version;

      public InStoreFrontendServiceOptionsProvider(
         IAuthorizationTokenProvider authorizationTokenProvider,
         IPosClientSettingsProvider posClientSettingsProvider,
         IClientInterface clientInterface)
      {
         _authorizationTokenProvider =
            authorizationTokenProvider ?? throw new ArgumentNullException(nameof(authorizationTokenProvider));
         _posClientSettingsProvider =
            posClientSettingsProvider ?? throw new ArgumentNullException(nameof(posClientSettingsProvider));
         _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
         _version = GetType().Assembly.GetName().Version.ToString();
      }

      public HttpInStoreFrontendServiceOptions GetOptions()
      {
         // Settings are fetched on every call, so a reload by the settings provider's file watcher
         // applies to the next options built.
         var settings = _posClientSettingsProvider.GetSettings().InStoreFrontendServiceSettings;
         return new HttpInStoreFrontendServiceOptions
         {
            AuthorizationToken = _authorizationTokenProvider.GetToken()?.Value,
            BaseUrl = settings.Url,
            LocationId = _clientInterface.LocationId,
            TerminalId = _clientInterface.CurrentTerminalId,
            Timeout = TimeSpan.FromMilliseconds(settings.TimeoutMilliseconds),
            Version = GetType().Assembly.GetName().Version.ToString()
         };
      }
   }
}
