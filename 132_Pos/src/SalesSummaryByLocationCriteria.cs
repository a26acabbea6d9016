/*
 * Report criteria that add a list of locations, each with a date range, to the base criteria. Each
 * serialization override lets the base class handle its own fields first and then adds the list,
 * so base and derived data keep the same order in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.Reports;

namespace Pos
{
    [Serializable]
    public class SalesSummaryByLocationCriteria : ReportCriteriaBase
    {
        public List<LocationWithDateRange> LocationsWithDateRanges { get; set; }

        public SalesSummaryByLocationCriteria()
        {
            this.LocationsWithDateRanges = new List<LocationWithDateRange>();
        }

        public SalesSummaryByLocationCriteria Clone()
        {
            return BinarySerializer.Clone(this);
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The list follows the base fields as a count and that many objects; a count of 0
            // gives an empty list.
            var count = reader.ReadInt32();
            this.LocationsWithDateRanges = new List<LocationWithDateRange>(count);
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<LocationWithDateRange>();
                this.LocationsWithDateRanges.Add(item);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(this.LocationsWithDateRanges.Count);
            foreach (var item in this.LocationsWithDateRanges)
                writer.WriteObject(item);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The existing list, which the constructor creates, is passed in to receive the items,
            // whereas the binary read replaces the list.
            reader.ReadObjectListItems(
                /* collectionName: */ "LocationsWithDateRanges",
                this.LocationsWithDateRanges);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectListItems(
                /* collectionName: */ "LocationsWithDateRanges",
                this.LocationsWithDateRanges);
        }
    }
}
