/*
 * Contract exposing whether the in-store API is enabled, initialised with a feature-flag service
 * and a POS client.
 */
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.InStoreApi.Services
{
    public interface IInStoreApiMonitoringService
    {
        public bool EnableInStoreApi { get; }
        void Initialize(IInStoreFeatureFlagsService featureFlagService, IPosWindowsClient posClient);
    }
}
