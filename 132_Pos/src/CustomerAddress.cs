/*
 * Holds one customer delivery address and moves it through two storage forms: a positional binary
 * stream through ISerialize and named XML elements through IXmlSerialize. The binary pair reads
 * and writes the Id, eight strings and the coordinate object in one fixed sequence, so Read only
 * works on data produced by the matching Write. The XML pair locates each value by its element
 * name instead of by position. The constructor gives every instance a coordinate object before
 * either Read may replace it.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// A customer's delivery address.
    /// </summary>
    [Serializable]
    public class CustomerAddress : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }

        public string Company { get; set; }

        public string Notes { get; set; }

        public AddressType Type { get; set; }

        public Pos.GeoCoding.GeoCoordinate AddressCoordinate { get; set; }

        /// <summary>
        /// Joins five fields with single spaces and trims only the ends, leaving Country, Company
        /// and Notes out. A null field still adds its separator: Address1 "A", Address2 null, City
        /// "B" and the rest null give "A  B" with two inner spaces. All five null give an empty
        /// string.
        /// </summary>
        public string FullAddress => (Address1 + " " + Address2 + " " + City + " " + State + " " + PostalCode).Trim();

        /// <summary>A copy of this entry (its values; the coordinate object is shared).</summary>
        public CustomerAddress Clone()
        {
            return (CustomerAddress)MemberwiseClone();
        }

        public CustomerAddress()
        {
            // A freshly built address never has a null coordinate, but the binary Read can still
            // set it to null because it uses ReadObjectNull.
            AddressCoordinate = new Pos.GeoCoding.GeoCoordinate();
        }

        /// <summary>
        /// Reads in exactly the order Write emits. Inserting, removing or reordering a step in one
        /// method without the other shifts every later field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            Address1 = reader.ReadStringNull();
            Address2 = reader.ReadStringNull();
            City = reader.ReadStringNull();
            State = reader.ReadStringNull();
            PostalCode = reader.ReadStringNull();
            Country = reader.ReadStringNull();
            Company = reader.ReadStringNull();
            Notes = reader.ReadStringNull();
            AddressCoordinate = reader.ReadObjectNull<Pos.GeoCoding.GeoCoordinate>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteStringNull(Address1);
            writer.WriteStringNull(Address2);
            writer.WriteStringNull(City);
            writer.WriteStringNull(State);
            writer.WriteStringNull(PostalCode);
            writer.WriteStringNull(Country);
            writer.WriteStringNull(Company);
            writer.WriteStringNull(Notes);
            writer.WriteObjectNull(AddressCoordinate);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            Address1 = reader.ReadString("Address1", Address1);
            Address2 = reader.ReadString("Address2", Address2);
            City = reader.ReadString("City", City);
            State = reader.ReadString("State", State);
            PostalCode = reader.ReadString("PostalCode", PostalCode);
            Country = reader.ReadString("Country", Country);
            Company = reader.ReadString("Company", Company);
            Notes = reader.ReadString("Notes", Notes);
            Type = reader.ReadEnum("Type", Type);
            AddressCoordinate = reader.ReadObject("AddressCoordinate", AddressCoordinate);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("Address1", Address1);
            writer.WriteString("Address2", Address2);
            writer.WriteString("City", City);
            writer.WriteString("State", State);
            writer.WriteString("PostalCode", PostalCode);
            writer.WriteString("Country", Country);
            writer.WriteString("Company", Company);
            writer.WriteString("Notes", Notes);
            writer.WriteEnum("Type", Type);
            writer.WriteObject("AddressCoordinate", AddressCoordinate);
        }
    }
}
