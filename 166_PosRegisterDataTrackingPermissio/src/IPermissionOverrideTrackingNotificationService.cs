/*
 * Declares a contract that exposes a list of permission overrides and a method to record one
 * locally.
 */
using Pos.State;
using System.Collections.Generic;

namespace Pos.Register.DataTracking.PermissionOverrides
{
    public interface IPermissionOverrideTrackingNotificationService
    {
        List<PermissionOverride> PermissionOverrides { get; }

        void SaveOverridePermissionEventLocally(PermissionOverride permissionOverride);
    }
}
