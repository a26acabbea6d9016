/*
 * Keeps the heartbeat interval in line with feature flags. It subscribes to flag updates in the
 * constructor, so after construction every update recalculates the interval. It then applies the
 * interval both to the running heartbeat service and to the saved client settings.
 * UpdateHeartbeatInterval is public, so callers can also set an interval directly.
 */
using System;

namespace Pos.Windows.Service
{
    public class HeartbeatIntervalManager : IHeartbeatIntervalManager
    {
        private readonly IHeartbeatService _heartbeatService;
        private readonly IInStoreFeatureFlagsService _featureFlagService;
        private readonly IPosClientSettingsProvider _settingsProvider;

        public HeartbeatIntervalManager(IHeartbeatService heartbeatService, IInStoreFeatureFlagsService featureFlagService, IPosClientSettingsProvider settingsProvider)
        {
            _heartbeatService = heartbeatService ?? throw new ArgumentNullException(nameof(heartbeatService));
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));

            featureFlagService.FeatureFlagsUpdated += OnFeatureFlagsUpdated;
        }

        private void OnFeatureFlagsUpdated(object sender, EventArgs e)
        {
            // With this flag on, the interval is forced to 10 seconds. Otherwise the current
            // interval is kept but raised to at least one minute.
            if (_featureFlagService.GetValue("Register.UseOriginalISFSHeartbeatInterval"))
            {
                UpdateHeartbeatInterval(10 * 1000); //10s
            }
            else
            {

                // The cast truncates any fractional milliseconds.
                int currentHeartbeatIntervalInMillisecond = (int)_heartbeatService.HeartbeatInterval.TotalMilliseconds;

                // Zero or negative values are left unchanged here. For example, 15000 ms becomes
                // 60000 ms, while 90000 ms stays as it is.
                if (currentHeartbeatIntervalInMillisecond > 0 && currentHeartbeatIntervalInMillisecond < 60 * 1000)
                {
                    currentHeartbeatIntervalInMillisecond = 60 * 1000;
                }

                UpdateHeartbeatInterval(currentHeartbeatIntervalInMillisecond);
            }
        }

        /// <summary>
        /// Negative input is clamped to zero. The service and the settings are each written only
        /// when their stored value differs, so repeating the same interval causes no Save.
        /// </summary>
        public void UpdateHeartbeatInterval(int heartbeatIntervalInMillisecond)
        {
            if (heartbeatIntervalInMillisecond < 0)
                heartbeatIntervalInMillisecond = 0;

            //Set heartbeat
            if (_heartbeatService.HeartbeatInterval.TotalMilliseconds != heartbeatIntervalInMillisecond)
            {
                _heartbeatService.SetHeartbeatInterval(heartbeatIntervalInMillisecond);
            }

            //Save heartbeat
            var settings = _settingsProvider.GetSettings();
            if (settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds != heartbeatIntervalInMillisecond)
            {
                settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds = heartbeatIntervalInMillisecond;
                settings.Save();
            }
        }
    }
}
