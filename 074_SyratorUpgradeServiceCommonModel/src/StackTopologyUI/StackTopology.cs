/*
 * UI shape of a system's groups and locations. Ids are held as strings, not Guids. Each Location
 * repeats its group's id and name, so it can be shown without a lookup in Groups. Both lists start
 * empty.
 */
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models.StackTopologyUI
{
    public class Group
    {
        public string Name { get; set; }
        public string GroupId { get; set; }
    }

    public class Location
    {
        public string Name { get; set; }
        public string LocationId { get; set; }
        public string GroupId { get; set; }
        public string GroupName { get; set; }
    }

    public class StackTopology
    {
        public string SystemId { get; set; }
        public List<Location> Locations { get; set; } = new List<Location>();
        public List<Group> Groups { get; set; } = new List<Group>();
    }
}
