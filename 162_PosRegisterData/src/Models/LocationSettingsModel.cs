/*
 * Holds one location's settings as an XML string together with its ids, location numbers, system
 * name, version and an optional employee-domain timestamp. All properties are publicly settable,
 * and the constructor assigns each argument directly. The system name is the only argument passed
 * through ArgumentNotNull, and the property setters check nothing afterwards. A null
 * EmployeeDomainLastUpdated is accepted as given.
 */
using System;
using Pos.Common.Data.DataAccess;
using Pos.Utilities;

namespace Pos.Register.Data.Models
{
    public class LocationSettingsModel
    {
        public int Version { get; set; }
        public string LocationSettingsXml { get; set; }
        public Guid LocationId { get; set; }
        public Guid SettingsId { get; set; }
        public int GroupLocationNumber { get; set; }
        public int LocationSystemNumber { get; set; }
        public string LocationSystemName { get; set; }
        public DateTime? EmployeeDomainLastUpdated { get; set; }

        public LocationSettingsModel(int version, string settingsXml, Guid locationId, Guid settingsId, int groupLocationNumber, int locationSystemNumber, string locationSystemName, DateTime? employeeDomainLastUpdated)
        {
            Version = version;
            LocationSettingsXml = settingsXml;
            LocationId = locationId;
            SettingsId = settingsId;
            GroupLocationNumber = groupLocationNumber;
            LocationSystemNumber = locationSystemNumber;
            LocationSystemName = locationSystemName.ArgumentNotNull(nameof(locationSystemName));
            EmployeeDomainLastUpdated = employeeDomainLastUpdated;
        }
    }
}
