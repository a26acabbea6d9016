/*
 * Assembles and caches one SecurityTokenProvider for the configured terminal. Get reads the
 * location, terminal id, version and service URL from the app config. It then asks the access key
 * storage provider and the HMAC signer provider for their objects, passing initialSettings through
 * so that a forced rebuild also rebuilds them. These objects feed an authenticator, which the new
 * provider wraps. If any piece is missing, Get returns null after logging, or after the
 * sub-provider has already logged, and the cached provider stays as it was.
 */
using System;
using Syrator.AuthorizationService.Client;
using Syrator.Maintenance.WindowsService.Interfaces;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.SecurityToken
{
    internal class SecurityTokenProviderProvider : ISecurityTokenProviderProvider
    {
        private readonly IAccessKeyLocalStorageProvider _accessKeyLocalStorageProvider;
        private readonly IAppConfig _appConfig;
        private readonly IHmacRequestSignerProvider _hmacRequestSignerProvider;
        private readonly ILogger<SecurityTokenProviderProvider> _logger;
        private readonly ILoggerFactory _loggerFactory;
        private ISecurityTokenProvider _securityTokenProvider;

        public SecurityTokenProviderProvider(IAccessKeyLocalStorageProvider accessKeyLocalStorageProvider, IAppConfig appConfig, IHmacRequestSignerProvider hmacRequestSignerProvider, ILoggerFactory loggerFactory, ILogger<SecurityTokenProviderProvider> logger)
        {
            _accessKeyLocalStorageProvider = accessKeyLocalStorageProvider ?? throw new ArgumentNullException(nameof(accessKeyLocalStorageProvider));
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
            _hmacRequestSignerProvider = hmacRequestSignerProvider ?? throw new ArgumentNullException(nameof(hmacRequestSignerProvider));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public ISecurityTokenProvider Get(bool initialSettings = true)
        {
            _logger.LogInformation("Getting Security Token Provider");
            // With initialSettings true, a cached provider is returned even if the terminal
            // information or service URL has changed since; pass false to rebuild from the current
            // config.
            if (_securityTokenProvider != null && initialSettings)
            {
                _logger.LogInformation("Using pre-existing Security Token Provider");
                return _securityTokenProvider;
            }

            if (_appConfig.TerminalInformation == null)
            {
                _logger.LogError("Unable to create a security token provider. Terminal information is not set in AppConfig.");
                return null;
            }

            var locationId = _appConfig.TerminalInformation.LocationGuid;
            // This uses TerminalId, while the access key storage and the signer are keyed by
            // TerminalNumber.
            var terminalId = _appConfig.TerminalInformation.TerminalId;
            var version = _appConfig.TerminalInformation.Version;

            if (_appConfig.ServiceDetails == null)
            {
                _logger.LogError("Unable to create an access key local storage. Service details are not set in AppConfig.");
                return null;
            }

            var isfsUrl = _appConfig.ServiceDetails.IsfsUrl;

            // Both sub-providers log their own errors, which is why the null checks below return
            // without logging.
            var accessKeyLocalStorage = _accessKeyLocalStorageProvider.Get(initialSettings);

            if (accessKeyLocalStorage == null)
            {
                return null;
            }

            var hmacRequestSigner = _hmacRequestSignerProvider.Get(initialSettings);

            if (hmacRequestSigner == null)
            {
                return null;
            }

            try
            {
                // If isfsUrl is null, ToString throws here and the exception is caught below.
                // GetAccessKey is also called inside the try, so its failures end the same way, as
                // a logged error and a null result.
                var inStoreFrontendServiceAuthenticator = new InStoreFrontendServiceAuthenticator(new HttpInStoreFrontendServiceOptions
                                                                                                  {
                                                                                                      BaseUrl = isfsUrl.ToString(),
                                                                                                      LocationId = locationId,
                                                                                                      TerminalId = terminalId,
                                                                                                      Timeout = TimeSpan.FromSeconds(30),
                                                                                                      Version = version
                                                                                                  },
                                                                                                  accessKeyLocalStorage.GetAccessKey(),
                                                                                                  hmacRequestSigner);

                // The new provider starts with no token, so the first GetSecurityTokenStringAsync
                // call on it authenticates. Replacing the cached provider here discards any token
                // the old provider held.
                _securityTokenProvider = new SecurityTokenProvider(inStoreFrontendServiceAuthenticator, _loggerFactory.CreateLogger<SecurityTokenProvider>());
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Error initializing new isfs authenticator");
                return null;
            }

            return _securityTokenProvider;
        }
    }
}
