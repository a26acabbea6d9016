using System;
using System.Collections.Generic;
using InStoreFrontendService.TerminalClient;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Utilities;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// The feature flags the hosting register's POS service gives its terminals
    /// (RequestProcessor.GetFeatureFlags) and its changeset package validation is handed: a
    /// location's flags as the register's in-store frontend service gives them (119's
    /// GetFeatureFlags), asked each time they are read. Only the query service is made.
    /// </summary>
    public class FrontendServiceFeatureFlagServiceFactory : IFeatureFlagServiceFactory
    {
        private readonly Func<ITerminalInStoreFrontendService> _frontendService;

        public FrontendServiceFeatureFlagServiceFactory(Func<ITerminalInStoreFrontendService> frontendService)
        {
            _frontendService = frontendService;
        }

        public IFeatureFlagQueryService CreateFeatureFlagQueryService(Guid groupId, Guid locationId)
        {
            return new LocationFeatureFlags(_frontendService, locationId);
        }

        public IFeatureFlagValueService CreateFeatureFlagValueService() => throw new NotSupportedException();

        public IFeatureFlagValueService CreateFeatureFlagValueService(Guid groupId) => throw new NotSupportedException();

        public IFeatureFlagValueService CreateFeatureFlagValueService(Guid groupId, Guid locationId) => throw new NotSupportedException();

        public IFeatureFlagValueService CreateCustomTargetFeatureFlagValueService(Dictionary<string, string> targetKeyValues) => throw new NotSupportedException();

        public void Dispose()
        {
        }

        private sealed class LocationFeatureFlags : IFeatureFlagQueryService
        {
            private readonly Func<ITerminalInStoreFrontendService> _frontendService;
            private readonly Guid _locationId;

            public LocationFeatureFlags(Func<ITerminalInStoreFrontendService> frontendService, Guid locationId)
            {
                _frontendService = frontendService;
                _locationId = locationId;
            }

            /// <summary>
            /// Throws what the service's call throws while it cannot be reached.
            /// </summary>
            public IDictionary<string, FeatureFlag> GetAll()
            {
                var service = _frontendService() ?? throw new InvalidOperationException("The register has no in-store frontend service.");
                return service.GetFeatureFlags(new GetFeatureFlagsRequest(_locationId)).FeatureFlags.ToFeatureFlags();
            }
        }
    }
}
