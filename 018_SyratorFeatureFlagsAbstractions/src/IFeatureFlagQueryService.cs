/*
 * Contract for fetching all feature flags as a dictionary with string keys.
 */
using System.Collections.Generic;

namespace Syrator.FeatureFlags.Abstractions
{
    public interface IFeatureFlagQueryService
    {
        IDictionary<string, FeatureFlag> GetAll();
    }
}
