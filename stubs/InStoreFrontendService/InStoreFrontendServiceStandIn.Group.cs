// Stand-in for the In-Store Frontend Service (ISFS, 117/119), what it keeps of the location's group
// and of the data center: the group's settings (groupSettings?version=: the XML it holds, root
// "GroupSettings", with its version), the global settings (globalSettings?version=: the XML it holds,
// root "GlobalSettings", when newer than the version asked, else none, with its version), the
// labor schedules by business date (laborSchedules?BusinessDate=: BusinessDate, ModifiedTime and
// Schedule as it holds them) and the group's locations (grouplocations: Id and Name of each);
// 404 for any of them while it holds none.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        /// <summary>The group's settings as the service keeps them (XML, root "GroupSettings"); null for none.</summary>
        public string GroupSettingsXml { get; set; }

        public int GroupSettingsVersion { get; set; }

        /// <summary>The global settings as the service keeps them (XML, root "GlobalSettings"); null for none.</summary>
        public string GlobalSettingsXml { get; set; }

        public int GlobalSettingsVersion { get; set; }

        /// <summary>The labor schedules (BusinessDate, ModifiedTime, Schedule) by business date.</summary>
        public ConcurrentDictionary<DateTime, JObject> LaborSchedules { get; } = new ConcurrentDictionary<DateTime, JObject>();

        /// <summary>The names of the group's locations by id.</summary>
        public ConcurrentDictionary<Guid, string> GroupLocations { get; } = new ConcurrentDictionary<Guid, string>();

        private int? HandleGroup(HttpListenerRequest request, string resource, ref object data)
        {
            if (request.HttpMethod != "GET")
            {
                return null;
            }

            if (resource == "groupSettings" && GroupSettingsXml != null)
            {
                data = new { SettingsXml = GroupSettingsXml, Version = GroupSettingsVersion };
                return 200;
            }

            if (resource == "globalSettings" && GlobalSettingsXml != null)
            {
                var upToDate = int.Parse(request.QueryString["version"] ?? "0", CultureInfo.InvariantCulture) >= GlobalSettingsVersion;
                data = new { SettingsXml = upToDate ? null : GlobalSettingsXml, Version = GlobalSettingsVersion };
                return 200;
            }

            // The terminal writes the date in its culture's short form.
            if (resource == "laborSchedules" && DateTime.TryParse(request.QueryString["BusinessDate"], CultureInfo.CurrentCulture, DateTimeStyles.None, out var businessDate)
                && LaborSchedules.TryGetValue(businessDate.Date, out var schedule))
            {
                data = schedule;
                return 200;
            }

            if (resource == "grouplocations" && !GroupLocations.IsEmpty)
            {
                data = GroupLocations.Select(l => new { Id = l.Key, Name = l.Value }).ToList();
                return 200;
            }

            return null;
        }
    }
}
