/*
 * Serves global settings from one of two repositories and writes to both. Reads go to the legacy
 * repository when the "InStore.UseSQLiteForLocalDataStorage" flag is off, and to the other
 * repository when it is on. The flag is read on every call, so a change applies to the next read.
 */
using System;
using Syrator.FeatureFlags.Abstractions;
using Pos.Global.Settings;

namespace Pos.Register.Data.Decorators
{
    public class GlobalSettingsDecorator : IGlobalSettingsRepository
    {
        private IFeatureFlagValueService _featureFlagService;
        private IGlobalSettingsRepository _globalSettingsRepository;
        private IGlobalSettingsRepository _legacyLocationSettingsRepository;

        public GlobalSettingsDecorator(IFeatureFlagValueService featureFlagService,
              IGlobalSettingsRepository globalSettingsRepository, 
              IGlobalSettingsRepository legacyLocationSettingsRepository)
        {
            // All three dependencies are required; a null one throws at construction.
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _globalSettingsRepository = globalSettingsRepository ?? throw new ArgumentNullException(nameof(globalSettingsRepository));
            _legacyLocationSettingsRepository = legacyLocationSettingsRepository ?? throw new ArgumentNullException(nameof(legacyLocationSettingsRepository));
        }

        public GlobalSettings GetGlobalSettings()
        {
            if (ReadFromLegacyRepository())
            {
                return _legacyLocationSettingsRepository.GetGlobalSettings();
            }
            
            return _globalSettingsRepository.GetGlobalSettings();
        }

        public void UpsertGlobalSettings(GlobalSettings settings)
        {
            // Legacy first: if that upsert throws, the second repository is not written.
            _legacyLocationSettingsRepository.UpsertGlobalSettings(settings);
            _globalSettingsRepository.UpsertGlobalSettings(settings);
        }

        /// <summary>
        /// Example: flag true gives false here, so reads use _globalSettingsRepository.
        /// </summary>
        private bool ReadFromLegacyRepository() => !_featureFlagService.GetValue("InStore.UseSQLiteForLocalDataStorage");
    }
}
