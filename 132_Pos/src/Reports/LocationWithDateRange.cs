/*
 * Pairs one location id with a date range and can be stored in a binary form and in an XML form.
 * ReportHelper builds these, one per location in each batch, with the range running from that
 * location's earliest to latest date in the batch.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    /// <summary>
    ///     Contains information about a specific location and the date range that location was operating.
    /// </summary>
    [Serializable]
    public class LocationWithDateRange : ISerialize, IXmlSerialize
    {
        #region Constructors

        /// <summary>
        /// Leaves DateRange null and LocationId empty so that a reader's Read call can fill both.
        /// </summary>
        public LocationWithDateRange()
        {
            // used for serialization
        }

        public LocationWithDateRange(DateRange dateRange, Guid locationId)
        {
            // The public constructor rejects a null range; the Guid is stored as given.
            if (dateRange == null)
            {
                throw new ArgumentNullException(nameof(dateRange));
            }

            DateRange = dateRange;
            LocationId = locationId;
        }

        #endregion

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Reads in the order Write emits the values, range first and then id; swapping either
            // side breaks the round trip.
            DateRange = reader.ReadObject<DateRange>();
            LocationId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(DateRange);
            writer.WriteGuid(LocationId);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            DateRange = reader.ReadObject("DateRange", DateRange);
            LocationId = reader.ReadGuid("LocationId", LocationId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("DateRange", DateRange);
            writer.WriteGuid("LocationId", LocationId);
        }

        #endregion

        #region Properties

        public DateRange DateRange { get; set; }
        public Guid LocationId { get; set; }

        #endregion
    }
}
