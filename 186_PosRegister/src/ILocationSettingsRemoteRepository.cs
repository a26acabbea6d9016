/*
 * Remote location settings access: fetch by id, ask for a version newer than currentVersion, or
 * promote a stored settings id.
 */
using System;
using Pos.Windows.Connectivity;
using Pos.Settings;

namespace Pos.Register
{
    public interface ILocationSettingsRemoteRepository
    {
        ILocationSettings Get(Guid settingsId);

        LocationSettingsRemoteResult GetNewerVersionIfExists(int currentVersion, DateTime? employeeDomainLastUpdated);

        void Promote(Guid settingsId);
    }
}
