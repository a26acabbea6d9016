/*
 * Builds and caches one AccessKeyLocalStorage from the terminal information in the app config. It
 * builds a new one when the cached instance belongs to another location, or when the caller passes
 * initialSettings false. Without terminal information it logs an error and returns null, and
 * SecurityTokenProviderProvider stops when it sees that null.
 */
using System;
using Syrator.Maintenance.WindowsService.Interfaces;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.SecurityToken
{
    public class AccessKeyLocalStorageProvider : IAccessKeyLocalStorageProvider
    {
        private readonly IAppConfig _appConfig;
        private readonly ILogger<AccessKeyLocalStorageProvider> _logger;
        private readonly ILoggerFactory _loggerFactory;

        public Guid LocationId;
        private IAccessKeyLocalStorage _accessKeyLocalStorage;

        public AccessKeyLocalStorageProvider(IAppConfig appConfig, ILoggerFactory loggerFactory, ILogger<AccessKeyLocalStorageProvider> logger)
        {
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public IAccessKeyLocalStorage Get(bool initialSettings = true)
        {
            // The cache is reused only when initialSettings is true and the location still
            // matches. If terminal information has become null since caching, this check passes
            // and the old instance is returned, so the null branch below is reached only when
            // nothing was cached or a rebuild is forced.
            if (_accessKeyLocalStorage != null && (_appConfig.TerminalInformation == null || _accessKeyLocalStorage.LocationId == _appConfig.TerminalInformation.LocationGuid) && initialSettings)
            {
                return _accessKeyLocalStorage;
            }

            if (_appConfig.TerminalInformation == null)
            {
                _logger.LogError("Unable to create an access key local storage. Terminal information is not set in AppConfig.");
                return null;
            }

            var locationId = _appConfig.TerminalInformation.LocationGuid;
            var terminalNumber = _appConfig.TerminalInformation.TerminalNumber;
            var installRoot = _appConfig.DefaultInstallDirectory;

            _accessKeyLocalStorage = new AccessKeyLocalStorage(locationId, terminalNumber, installRoot, _loggerFactory.CreateLogger<AccessKeyLocalStorage>());
            return _accessKeyLocalStorage;
        }
    }
}
