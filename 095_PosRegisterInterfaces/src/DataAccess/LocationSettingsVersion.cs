/*
 * Holds a location-settings version number and an optional employee-domain update time, both set
 * once in the constructor and read-only after.
 */
using System;

namespace Pos.Register.Interfaces.DataAccess
{
    public class LocationSettingsVersion
    {
        public int Version { get; }
        public DateTime? EmployeeDomainLastUpdated { get; }

        public LocationSettingsVersion(int version, DateTime? employeeDomainLastUpdated)
        {
            Version = version;
            EmployeeDomainLastUpdated = employeeDomainLastUpdated;
        }
    }
}
