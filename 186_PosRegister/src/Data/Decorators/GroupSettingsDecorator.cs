/*
 * Serves group settings from one of two repositories and keeps both written. A read asks the
 * feature flag "InStore.UseSQLiteForLocalDataStorage" each time: off reads the legacy repository,
 * and on reads the other one. An upsert goes to both, legacy first.
 */
using System;
using Syrator.FeatureFlags.Abstractions;
using Pos.InStoreClientService.Data;
using Pos.Register.Data.Decorators;
using Pos.Register.Interfaces.DataAccess;

namespace Pos.Register.Data.Decorators
{
    public class GroupSettingsDecorator : IGroupSettingsRepository
    {
        private IFeatureFlagValueService _featureFlagService;
        private IGroupSettingsRepository _groupSettingsRepository;
        private IGroupSettingsRepository _legacyLocationSettingsRepository;

        public GroupSettingsDecorator(IFeatureFlagValueService featureFlagService,
              IGroupSettingsRepository groupSettingsRepository, 
              IGroupSettingsRepository legacyLocationSettingsRepository)
        {
            // Each dependency is required; a null argument throws ArgumentNullException at
            // construction.
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _groupSettingsRepository = groupSettingsRepository ?? throw new ArgumentNullException(nameof(groupSettingsRepository));
            _legacyLocationSettingsRepository = legacyLocationSettingsRepository ?? throw new ArgumentNullException(nameof(legacyLocationSettingsRepository));
        }

        public GroupSettings GetGroupSettings()
        {
            if (ReadFromLegacyRepository())
            {
                return _legacyLocationSettingsRepository.GetGroupSettings();
            }
            return _groupSettingsRepository.GetGroupSettings();
        }

        public void UpsertGroupSettings(GroupSettings settings)
        {
            // Writing both keeps either repository ready to serve reads when the flag changes; a
            // throw from the legacy upsert skips the second.
            _legacyLocationSettingsRepository.UpsertGroupSettings(settings);
            _groupSettingsRepository.UpsertGroupSettings(settings);
        }

        /// <summary>
        /// Flag false gives true, so reads go to the legacy repository.
        /// </summary>
        private bool ReadFromLegacyRepository() => !_featureFlagService.GetValue("InStore.UseSQLiteForLocalDataStorage");
    }
}
