/*
 * Picks the fingerprint service implementation from a feature flag each time CreateService runs.
 * It keeps the repository, location settings and logger factory to pass to whichever service it
 * builds, and only FingerprintService receives the repository.
 */
using System;
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Exceptions;
using Pos.Register.Data;
using Pos.Settings;

namespace Pos.Register.Service
{
    internal class FingerprintServiceFactory : IFingerprintServiceFactory
    {
        private readonly IFeatureFlagValueService _featureFlagValueService;
        private readonly IFingerprintRepository _fingerprintRepository;
        private readonly ILocationSettings _locationSettings;
        private readonly ILoggerFactory _loggerFactory;

        public FingerprintServiceFactory(IFeatureFlagValueService featureFlagValueService, IFingerprintRepository fingerprintRepository, ILocationSettings locationSettings, ILoggerFactory loggerFactory)
        {
            // The null checks here mean CreateService never passes a null dependency on to either
            // service.
            _featureFlagValueService = featureFlagValueService ?? throw new ArgumentNullException(nameof(featureFlagValueService));
            _fingerprintRepository = fingerprintRepository ?? throw new ArgumentNullException(nameof(fingerprintRepository));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        public IFingerprintService CreateService()
        {
            // The flag is read on every call, so a service created later follows the flag's
            // current value.
            if (_featureFlagValueService.GetValue("EmployeeService.LegacyIntegration"))
            {
                return new ReadOnlyFingerprintService(_locationSettings, _loggerFactory);
            }

            return new FingerprintService(_fingerprintRepository, _locationSettings, _loggerFactory);
        }
    }
}
