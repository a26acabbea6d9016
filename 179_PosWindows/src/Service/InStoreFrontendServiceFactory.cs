/*
 * Builds a frontend service client from the current options. It returns null when the base URL is
 * missing, or when authorization is enabled and no token is available; otherwise it wraps the HTTP
 * implementation in a client that is also given the token provider.
 */
using System;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Service
{
   public class InStoreFrontendServiceFactory : IInStoreFrontendServiceFactory
   {
      private readonly IAuthorizationTokenProvider _authorizationTokenProvider;
      private readonly ILoggerFactory _loggerFactory;
      private readonly ILogger _logger;
      private readonly IInStoreFrontendServiceOptionsProvider _optionsProvider;

      /// <summary>
      /// Settable after construction, so whether a missing token blocks creation can change between
      /// CreateService calls.
      /// </summary>
      public bool IsAuthorizationEnabled { get; set; }

      public InStoreFrontendServiceFactory(
         IInStoreFrontendServiceOptionsProvider optionsProvider,
         IAuthorizationTokenProvider authorizationTokenProvider,
         ILoggerFactory loggerFactory,
         bool isAuthorizationEnabled)
      {
         _optionsProvider = optionsProvider ?? throw new ArgumentNullException(nameof(optionsProvider));
         _authorizationTokenProvider =
            authorizationTokenProvider ?? throw new ArgumentNullException(nameof(authorizationTokenProvider));
         _loggerFactory = loggerFactory ?? throw new ArgumentException(nameof(loggerFactory));
         _logger = loggerFactory.CreateLogger(GetType());

         IsAuthorizationEnabled = isAuthorizationEnabled;
      }

      public ITerminalInStoreFrontendService CreateService()
      {
         // Options are read fresh on each call, so changes to the token or URL apply to the next
         // client created.
         var options = _optionsProvider.GetOptions();
         // The token check runs first: with authorization on and both token and URL missing, only
         // the token warning is logged before returning null.
         if (string.IsNullOrEmpty(options.AuthorizationToken) && IsAuthorizationEnabled)
         {
            _logger.LogWarning("Missing authorization token.");
            return null;
         }

         if (string.IsNullOrEmpty(options.BaseUrl))
         {
            _logger.LogWarning("Missing ISFS base URL.");
            return null;
         }

         return new AuthorizationTokenClearingInStoreFrontendService(
            _authorizationTokenProvider, new TerminalHttpInStoreFrontendService(options, _loggerFactory),
            _loggerFactory.CreateLogger<AuthorizationTokenClearingInStoreFrontendService>());
      }
   }
}
