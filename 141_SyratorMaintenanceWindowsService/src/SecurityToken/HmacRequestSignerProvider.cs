/*
 * Builds and caches the HMAC request signer, whose client id comes from
 * AccessKeyLocalStorage.ClientId for the configured location and terminal number. Unlike the
 * access key provider, this cache is not checked against the current location. A location change
 * in the app config therefore takes effect only when Get is called with initialSettings false.
 */
using System;
using Syrator.Maintenance.WindowsService.Interfaces;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.SecurityToken
{
    public class HmacRequestSignerProvider : IHmacRequestSignerProvider
    {
        private readonly IAppConfig _appConfig;
        private IHmacRequestSigner _hmacRequestSigner;
        private readonly ILogger<HmacRequestSignerProvider> _logger;
        private readonly ILoggerFactory _loggerFactory;

        public HmacRequestSignerProvider(IAppConfig appConfig, ILoggerFactory loggerFactory, ILogger<HmacRequestSignerProvider> logger)
        {
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public IHmacRequestSigner Get(bool initialSettings = true)
        {
            // Passing false builds a new signer from the current terminal information and
            // overwrites the cached one. If terminal information is null, the method returns null
            // but keeps the old cached signer.
            if (_hmacRequestSigner != null && initialSettings)
            {
                return _hmacRequestSigner;
            }

            if (_appConfig.TerminalInformation == null)
            {
                _logger.LogError("Unable to create a hmac request signer. Terminal information is not set in AppConfig.");
                return null;
            }

            var locationId = _appConfig.TerminalInformation.LocationGuid;
            var terminalNumber = _appConfig.TerminalInformation.TerminalNumber;

            _hmacRequestSigner = new HmacRequestSigner(AccessKeyLocalStorage.ClientId(locationId, terminalNumber), _loggerFactory.CreateLogger<HmacRequestSigner>());
            return _hmacRequestSigner;
        }
    }
}
