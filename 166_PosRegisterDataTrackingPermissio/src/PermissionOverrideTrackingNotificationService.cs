using Microsoft.Extensions.Logging;
using Pos.State;
using System.Collections.Generic;

namespace Pos.Register.DataTracking.PermissionOverrides
{
    /// <summary>
    /// Basically what amounts to a log as this is not a functionality that we need or want at this time
    /// </summary>
    public class PermissionOverrideTrackingNotificationService : IPermissionOverrideTrackingNotificationService
    {
        private readonly ILogger<PermissionOverrideTrackingNotificationService> _logger;
        /// <summary>
        /// Entries are only ever appended, never removed, so the list grows for the lifetime of
        /// this instance.
        /// </summary>
        private readonly List<PermissionOverride> _permissionOverrides;


        /// <summary>
        /// This list of permission overrides keeps track of who overrode a permission and for which user
        /// </summary>
        public List<PermissionOverride> PermissionOverrides
        {
            // Returns the live list itself, so callers see later additions and can change its
            // contents directly.
            get { return _permissionOverrides; }
        }

        public PermissionOverrideTrackingNotificationService()
        {
            _permissionOverrides = new List<PermissionOverride>();
        }

        public PermissionOverrideTrackingNotificationService(ILogger<PermissionOverrideTrackingNotificationService> logger)
        {
            _permissionOverrides = new List<PermissionOverride>();
            _logger = logger;
        }

        public void SaveOverridePermissionEventLocally(PermissionOverride permissionOverride)
        {
            // The override is stored before the logger check, so it is kept in the list even when
            // no logger was supplied.
            _permissionOverrides.Add(permissionOverride);
            // The parameterless constructor leaves _logger null; in that case only the in-memory
            // list records the event.
            if (_logger == null)
            {
                return;
            }
            _logger.LogInformation(
                $"Permission override event saved locally at {permissionOverride.ApprovalTime}; BusinessDate: {permissionOverride.BusinessDate};" +
                $" LocationID: {permissionOverride.LocationId} Button Label/Type: {permissionOverride.ButtonName} / {permissionOverride.ButtonAction}," +
                $" LoggedIn User Name/ID: {permissionOverride.LoginUserName} / {permissionOverride.LegacyLoginUserId};" +
                $" Approval User Name/ID: {permissionOverride.ApprovalUserName} / {permissionOverride.LegacyApprovalUserId}.");
        }
    }
}
