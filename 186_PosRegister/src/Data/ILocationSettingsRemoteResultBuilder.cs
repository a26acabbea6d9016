/*
 * Contract that turns a remote lookup for a location id, plus an optional employee-domain update
 * time, into a LocationSettingsRemoteResult.
 */
using System;
using Pos.Windows.Connectivity;
using Pos.Settings;

namespace Pos.Register.Data
{
    public interface ILocationSettingsRemoteResultBuilder
    {
        LocationSettingsRemoteResult Build(Guid locationId, RemoteResult<ILocationSettings> remoteResult, DateTime? employeeDomainLastUpdated);
    }
}
