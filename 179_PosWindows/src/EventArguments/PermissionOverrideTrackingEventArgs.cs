/*
 * Event data wrapping one PermissionOverride for override tracking; the constructor passes it
 * through Guard.ArgumentNotNull, and the property cannot change afterwards.
 */
using System;
using Pos.State;
using Pos.Utilities;

namespace Pos.Windows.EventArguments
{
    /// <summary>
    /// Used to track overrides
    /// </summary>
    public sealed class PermissionOverrideTrackingEventArgs : EventArgs
    {
        public PermissionOverride PermissionOverride { get; }

        public PermissionOverrideTrackingEventArgs(PermissionOverride permissionOverride)
        {
            PermissionOverride = Guard.ArgumentNotNull(permissionOverride, nameof(permissionOverride));
        }
    }
}
