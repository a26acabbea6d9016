using System;
using Syrator.Maintenance.WindowsService.Interfaces;
using InStoreFrontendService.Client;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    /// <summary>
    /// Builds the client of the store's frontend service from the terminal information and service
    /// details in the configuration. The client is kept; initialSettings false builds a new one so
    /// that changed settings are picked up.
    /// </summary>
    internal class InStoreFrontEndServiceClientProvider : IInStoreFrontEndServiceClientProvider
    {
        private readonly IAppConfig _appConfig;
        private readonly ILogger<InStoreFrontEndServiceClientProvider> _logger;
        private IInStoreFrontendServiceClient _client;

        public InStoreFrontEndServiceClientProvider(IAppConfig appConfig, ILogger<InStoreFrontEndServiceClientProvider> logger)
        {
            _appConfig = appConfig;
            _logger = logger;
        }

        public IInStoreFrontendServiceClient Get(bool initialSettings = true)
        {
            if (_client != null && initialSettings)
            {
                return _client;
            }

            if (_appConfig.TerminalInformation == null || _appConfig.ServiceDetails?.IsfsUrl == null)
            {
                _logger.LogError("Unable to create an in-store frontend service client. Terminal information or service details are not set in AppConfig.");
                return null;
            }

            _client = new HttpInStoreFrontendServiceClient(new HttpInStoreFrontendServiceOptions
            {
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
