using System;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.SecurityToken;
using InStoreFrontendService.Client;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    /// <summary>
    /// Builds the client of the store's frontend service from the terminal information and service
    /// details in the configuration, with the terminal's token from the security token provider.
    /// The client is kept while its token is the provider's; initialSettings false builds a new one
    /// (and a new token provider) so that changed settings are picked up.
    /// </summary>
    internal class InStoreFrontEndServiceClientProvider : IInStoreFrontEndServiceClientProvider
    {
        private readonly IAppConfig _appConfig;
        private readonly ISecurityTokenProviderProvider _securityTokenProviderProvider;
        private readonly ILogger<InStoreFrontEndServiceClientProvider> _logger;
        private IInStoreFrontendServiceClient _client;
        private string _authorizationToken;

        public InStoreFrontEndServiceClientProvider(IAppConfig appConfig, ISecurityTokenProviderProvider securityTokenProviderProvider, ILogger<InStoreFrontEndServiceClientProvider> logger)
        {
            _appConfig = appConfig;
            _securityTokenProviderProvider = securityTokenProviderProvider;
            _logger = logger;
        }

        public IInStoreFrontendServiceClient Get(bool initialSettings = true)
        {
            if (_appConfig.TerminalInformation == null || _appConfig.ServiceDetails?.IsfsUrl == null)
            {
                _logger.LogError("Unable to create an in-store frontend service client. Terminal information or service details are not set in AppConfig.");
                return null;
            }

            var securityTokenProvider = _securityTokenProviderProvider.Get(initialSettings);
            if (securityTokenProvider == null)
            {
                _logger.LogError("Unable to create an in-store frontend service client. There is no security token provider (no access key for the terminal yet).");
                return null;
            }

            // The token provider renews an expired token; a kept client with another token is replaced.
            var authorizationToken = securityTokenProvider.GetSecurityTokenStringAsync().Result;
            if (_client != null && initialSettings && authorizationToken == _authorizationToken)
            {
                return _client;
            }

            _authorizationToken = authorizationToken;
            _client = new HttpInStoreFrontendServiceClient(new HttpInStoreFrontendServiceOptions
            {
                AuthorizationToken = authorizationToken,
                BaseUrl = _appConfig.ServiceDetails.IsfsUrl.ToString(),
                LocationId = _appConfig.TerminalInformation.LocationGuid,
                TerminalId = _appConfig.TerminalInformation.TerminalId,
                Timeout = TimeSpan.FromSeconds(30),
                Version = _appConfig.TerminalInformation.Version
            });
            return _client;
        }
    }
}
