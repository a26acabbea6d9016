/*
 * Carries a royalties report with one row per location, holding the location id and name, optional
 * company and bank details, and the royalty amount. The report, its row list and each row support
 * two formats: the binary IReader/IWriter path and a named IXmlReader/IXmlWriter path. In binary
 * form the report writes its base fields, the list writes a count, and each row writes six values
 * by position. In XML form the report wraps the rows in a Details element with Detail items, and
 * each row writes values named with nameof.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class RoyaltiesByLocationData : ReportData
    {
        public RoyaltiesByLocationDetails Details { get; set; }

        public RoyaltiesByLocationData()
        {
            this.Details = new RoyaltiesByLocationDetails();
        }

        public RoyaltiesByLocationData(RoyaltiesByLocationDetails details)
        {
            this.Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.Details = reader.ReadObject<RoyaltiesByLocationDetails>(); 
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Details);
        }

        /// <summary>
        /// Passes the current Details as the third argument, so ReadObjectList receives the list
        /// built by the constructor, and its result replaces Details.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            this.Details = reader.ReadObjectList<RoyaltiesByLocationDetails, RoyaltiesByLocationDetail>("Details", "Detail", this.Details);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // The Details and Detail names are kept equal to the ones Read passes to
            // ReadObjectList.
            writer.WriteObjectList("Details", "Detail", this.Details);
        }
    }

    public class RoyaltiesByLocationDetail : ISerialize, IXmlSerialize
    {
        public Guid LocationId { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// In binary form the three SerializeNull fields use ReadStringNull and WriteStringNull. In
        /// XML form they use the plain string calls, like LocationName.
        /// </summary>
        [SerializeNull]
        public string CompanyName { get; set; }
        [SerializeNull]
        public string BankAccountNumber { get; set; }
        [SerializeNull]
        public string RoutingNumber { get; set; }
        public decimal Royalties { get; set; }

        /// <summary>
        /// Binary read follows Write's order: a Guid, the name, three nullable strings, then the
        /// decimal amount.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.LocationId = reader.ReadGuid();
            this.LocationName = reader.ReadString();
            this.CompanyName = reader.ReadStringNull();
            this.BankAccountNumber = reader.ReadStringNull();
            this.RoutingNumber = reader.ReadStringNull();
            this.Royalties = reader.ReadDecimal();
	    }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(this.LocationId);
            writer.WriteString(this.LocationName);
            writer.WriteStringNull(this.CompanyName);
            writer.WriteStringNull(this.BankAccountNumber);
            writer.WriteStringNull(this.RoutingNumber);
            writer.WriteDecimal(this.Royalties);
        }

        /// <summary>
        /// Each value is read under its property name, with the property's current value as the
        /// second argument. On a fresh row those values are Guid.Empty, null and 0.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.LocationId = reader.ReadGuid(nameof(this.LocationId), this.LocationId);
            this.LocationName = reader.ReadString(nameof(this.LocationName), this.LocationName);
            this.CompanyName = reader.ReadString(nameof(this.CompanyName), this.CompanyName);
            this.BankAccountNumber = reader.ReadString(nameof(this.BankAccountNumber), this.BankAccountNumber);
            this.RoutingNumber = reader.ReadString(nameof(this.RoutingNumber), this.RoutingNumber);
            this.Royalties = reader.ReadDecimal(nameof(this.Royalties), this.Royalties);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteGuid(nameof(this.LocationId), this.LocationId);
            writer.WriteString(nameof(this.LocationName), this.LocationName);
            writer.WriteString(nameof(this.CompanyName), this.CompanyName);
            writer.WriteString(nameof(this.BankAccountNumber), this.BankAccountNumber);
            writer.WriteString(nameof(this.RoutingNumber), this.RoutingNumber);
            writer.WriteDecimal(nameof(this.Royalties), this.Royalties);
        }
    }

    /// <summary>
    /// A row list that serializes itself in two ways: as a count-prefixed sequence in binary form,
    /// and in XML form as a run of items named after the row type.
    /// </summary>
    public sealed class RoyaltiesByLocationDetails : List<RoyaltiesByLocationDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            //Read the count;
            int count = reader.ReadInt32();

            //Set the capacity;
            this.Capacity = count;

            //For each item...
            for (int i = 0; i < count; i++)
            {
                //Read the detail.
                RoyaltiesByLocationDetail item = reader.ReadObject<RoyaltiesByLocationDetail>();

                //Add the item.
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            //Write the count.
            writer.WriteInt32(this.Count);

            //For each item...
            foreach (RoyaltiesByLocationDetail detail in this)
            {
                //Write the detail.
                writer.WriteObject(detail);
            }
        }

        /// <summary>
        /// Fills this list in place. The item name is the row type name, not the Detail name that
        /// the report-level XML methods pass.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems(nameof(RoyaltiesByLocationDetail), this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems(nameof(RoyaltiesByLocationDetail), this);
        }
    }
}
