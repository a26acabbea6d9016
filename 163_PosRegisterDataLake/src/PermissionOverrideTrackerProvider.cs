using System;
using Pos.Register.DataTracking.PermissionOverrides;

namespace Pos.Register.DataLake
{
    /// <summary>
    /// Hands the data lake and the data feeds the terminal's permission override tracking service
    /// (166), whose recorded overrides they read.
    /// </summary>
    public class PermissionOverrideTrackerProvider : IPermissionOverrideTrackerProvider
    {
        private readonly IPermissionOverrideTrackingNotificationService _trackingService;

        public PermissionOverrideTrackerProvider(IPermissionOverrideTrackingNotificationService trackingService)
        {
            _trackingService = trackingService ?? throw new ArgumentNullException(nameof(trackingService));
        }

        public IPermissionOverrideTrackingNotificationService GetPermissionOverrideTrackingNotificationService() => _trackingService;
    }
}
