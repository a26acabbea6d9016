/*
 * Disposable factory for flag services: a query service for a group and location, value services
 * for no id, a group id, or group and location ids, and one built from custom target key-value
 * pairs.
 */
using System;
using System.Collections.Generic;

namespace Syrator.FeatureFlags.Abstractions
{
    public interface IFeatureFlagServiceFactory : IDisposable
    {
        IFeatureFlagQueryService CreateFeatureFlagQueryService(Guid groupId, Guid locationId);

        IFeatureFlagValueService CreateFeatureFlagValueService();

        IFeatureFlagValueService CreateFeatureFlagValueService(Guid groupId);

        IFeatureFlagValueService CreateFeatureFlagValueService(Guid groupId, Guid locationId);

        IFeatureFlagValueService CreateCustomTargetFeatureFlagValueService(Dictionary<string, string> targetKeyValues);
    }
}
