/*
 * Declares storage of feature flags: adding a list, deleting them, and reading them back.
 */
using System.Collections.Generic;
using Pos.InStoreClientService.Data;

namespace Pos.Windows.Interfaces
{
    public interface IFeatureFlagRepository
    {
        void AddFeatureFlags(List<FeatureFlag> featureFlags);
        void DeleteFeatureFlags();
        List<FeatureFlag> GetFeatureFlags();
    }
}
