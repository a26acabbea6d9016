/*
 * Pairs a remote location-settings lookup result, including its connection-failure flag, with an
 * optional employee-domain last-updated time. Both values are fixed when the object is
 * constructed.
 */
using System;
using Pos.Settings;

namespace Pos.Windows.Connectivity
{
    public class LocationSettingsRemoteResult
    {
        public DateTime? EmployeeDomainLastUpdated { get; }
        public RemoteResult<ILocationSettings> LocationSettingsResult { get; }

        public LocationSettingsRemoteResult(RemoteResult<ILocationSettings> locationSettingsResult, DateTime? employeeDomainLastUpdated)
        {
            this.EmployeeDomainLastUpdated = employeeDomainLastUpdated;
            this.LocationSettingsResult = locationSettingsResult;
        }
    }
}
