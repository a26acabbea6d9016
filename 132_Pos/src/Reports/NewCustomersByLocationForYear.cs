/*
 * Holds a yearly new-customer report with one row per location, each carrying a count for every
 * month, a total and the year. The report writes its base fields and then the row list. The list
 * writes a count and then each row. Each row writes its name followed by fourteen int32 values.
 * Reading follows the same path and replaces Details with the newly read list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class NewCustomersByLocationForYearData : ReportData
    {
        public NewCustomersByLocationForYearDetails Details { get; set; }

        public NewCustomersByLocationForYearData()
        {
            this.Details = new NewCustomersByLocationForYearDetails();
        }

        public NewCustomersByLocationForYearData(NewCustomersByLocationForYearDetails details)
        {
            this.Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.Details = reader.ReadObject<NewCustomersByLocationForYearDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(this.Details);
        }
    }

	[XmlSerializeIgnore]
	public class NewCustomersByLocationForYearDetail : ISerialize
    {
        public string LocationName { get; set; }
        public int January { get; set; }
        public int February { get; set; }
        public int March { get; set; }
        public int April { get; set; }
        public int May { get; set; }
        public int June { get; set; }
        public int July { get; set; }
        public int August { get; set; }
        public int September { get; set; }
        public int October { get; set; }
        public int November { get; set; }
        public int December { get; set; }
        /// <summary>
        /// Stored as given: nothing here computes it from the twelve month values, so the code that
        /// fills the row must set it.
        /// </summary>
        public int Total { get; set; }
        public int Year { get; set; }

        /// <summary>
        /// Leaves LocationName null and every count at zero, ready for Read to fill in.
        /// </summary>
        public NewCustomersByLocationForYearDetail()
		{
		}

		/// <summary>
		/// Starts a row for one location with every month count, Total and Year at zero, for the
		/// caller to fill in.
		/// </summary>
		public NewCustomersByLocationForYearDetail(string locationName)
        {
            this.LocationName = locationName;
        }

		/// <summary>
		/// Reads by position: name, January through December, Total, then Year. The order must
		/// match Write exactly, since a row is one string followed by fourteen int32 values.
		/// </summary>
		void ISerialize.Read(IReader reader)
        {
			this.LocationName = reader.ReadString();
            this.January = reader.ReadInt32();
            this.February = reader.ReadInt32();
            this.March = reader.ReadInt32();
            this.April = reader.ReadInt32();
            this.May = reader.ReadInt32();
            this.June = reader.ReadInt32();
            this.July = reader.ReadInt32();
            this.August = reader.ReadInt32();
            this.September = reader.ReadInt32();
            this.October = reader.ReadInt32();
            this.November = reader.ReadInt32();
            this.December = reader.ReadInt32();
            this.Total = reader.ReadInt32();
            this.Year = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
			writer.WriteString(this.LocationName);
            writer.WriteInt32(this.January);
            writer.WriteInt32(this.February);
            writer.WriteInt32(this.March);
            writer.WriteInt32(this.April);
            writer.WriteInt32(this.May);
            writer.WriteInt32(this.June);
            writer.WriteInt32(this.July);
            writer.WriteInt32(this.August);
            writer.WriteInt32(this.September);
            writer.WriteInt32(this.October);
            writer.WriteInt32(this.November);
            writer.WriteInt32(this.December);
            writer.WriteInt32(this.Total);
            writer.WriteInt32(this.Year);
        }
	}

	[XmlSerializeIgnore]
	public sealed class NewCustomersByLocationForYearDetails : List<NewCustomersByLocationForYearDetail>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			// This is the count written by Write. Capacity is set from it before the rows are
			// read, and a count of 0 leaves the list empty.
			int count = reader.ReadInt32();
			this.Capacity = count;
			for (int i = 0; i < count; i++)
			{
				var detail = reader.ReadObject<NewCustomersByLocationForYearDetail>();
				this.Add(detail);
			}
		}

		/// <summary>
		/// The count goes first so Read knows how many rows follow.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);
			foreach (NewCustomersByLocationForYearDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}
	}
}
