/*
 * Reads location settings and their version from one of two repositories and writes every change
 * to both. The choice rests on the feature flag "InStore.UseSQLiteForLocalDataStorage", asked on
 * each read: off uses the legacy repository, and on uses the other one. Writes run on the legacy
 * repository first, then on the other.
 */
using Syrator.FeatureFlags.Abstractions;
using Pos.Register.Interfaces.DataAccess;
using Pos.Settings;
using System;

namespace Pos.Register.Data.Decorators
{
    internal class LocationSettingsDecorator : ILocationSettingsRepository
    {
        private readonly ILocationSettingsRepository _legacyLocationSettingsRepository;
        private readonly ILocationSettingsRepository _locationSettingsRepository;
        private readonly IFeatureFlagValueService _featureFlagService;

        /// <summary>
        /// Arguments are stored as given, without null checks.
        /// </summary>
        public LocationSettingsDecorator(ILocationSettingsRepository legacyLocationSettingsRepository, ILocationSettingsRepository locationSettingsRepository, IFeatureFlagValueService featureFlagService)
        {
            _legacyLocationSettingsRepository = legacyLocationSettingsRepository;
            _locationSettingsRepository = locationSettingsRepository;
            _featureFlagService = featureFlagService;
        }


        public ILocationSettings GetSettings(out string xml)
        {
            if (ReadFromLegacyRepository())
            {
                // The out xml comes from the same repository that returns the settings.
                return _legacyLocationSettingsRepository.GetSettings(out xml);
            }

            return _locationSettingsRepository.GetSettings(out xml);
        }

        /// <summary>
        /// The version follows the same flag as GetSettings, so both come from one repository for a
        /// given flag value.
        /// </summary>
        public LocationSettingsVersion GetSettingsVersion()
        {
            if (ReadFromLegacyRepository())
            {
                return _legacyLocationSettingsRepository.GetSettingsVersion();
            }

            return _locationSettingsRepository.GetSettingsVersion();
        }

        public void UpdateGroupLocationNumberLocationSettings(int groupLocationNumber)
        {
            // The group location number is written to both repositories.
            _legacyLocationSettingsRepository.UpdateGroupLocationNumberLocationSettings(groupLocationNumber);
            _locationSettingsRepository.UpdateGroupLocationNumberLocationSettings(groupLocationNumber);
        }

        public void UpsertSettings(ILocationSettings settings)
        {
            _legacyLocationSettingsRepository.UpsertSettings(settings);
            _locationSettingsRepository.UpsertSettings(settings);
        }

        public void UpsertSettings(ILocationSettings settings, DateTime? employeeDomainLastUpdated)
        {
            // The overload passes employeeDomainLastUpdated, null included, to both repositories.
            _legacyLocationSettingsRepository.UpsertSettings(settings,employeeDomainLastUpdated);
            _locationSettingsRepository.UpsertSettings(settings, employeeDomainLastUpdated);
        }

        /// <summary>
        /// Flag true gives false here, so reads use _locationSettingsRepository.
        /// </summary>
        private bool ReadFromLegacyRepository() => !_featureFlagService.GetValue("InStore.UseSQLiteForLocalDataStorage");
    }
}
