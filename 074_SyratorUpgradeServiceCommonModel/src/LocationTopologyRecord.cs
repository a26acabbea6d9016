/*
 * Maps a location to its group and system. Every topology record returns the same fixed id from
 * CreateId, so all of them share one id and are told apart only by the sort key
 * "location_<locationId>".
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class LocationTopologyRecord : UpgradeServiceModel
    {
        public Guid LocationId { get; set; }
        public Guid GroupId { get; set; }
        public string SystemId { get; set; }

        public LocationTopologyRecord() :base(DataType.LocationTopology)
        {
        }

        public LocationTopologyRecord(Guid locationId, Guid groupId, string systemId)
            : base(DataType.LocationTopology)
        {
            LocationId = locationId;
            GroupId = groupId;
            SystemId = systemId;
        }

        public override string CreateId()
        {
            return CreateLocationTopologyRecordId();
        }

        /// <summary>
        /// Takes no system id, unlike the other record types' CreateId methods.
        /// </summary>
        public static string CreateLocationTopologyRecordId()
        {
            return "locationTopology";
        }

        public override string CreateSortKey()
        {
            return CreateSortKey(LocationId);
        }

        /// <summary>
        /// Example: a location Guid gives "location_" followed by that Guid in hyphenated form.
        /// </summary>
        public static string CreateSortKey(Guid locationId)
        {
            return $"location_{locationId.ToString()}";
        }
    }
}
