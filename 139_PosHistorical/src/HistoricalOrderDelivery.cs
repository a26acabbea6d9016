/*
 * Holds the delivery address of a historical order, with an optional coordinate and an address id,
 * and serializes it in a fixed field order that Read mirrors. FullAddress builds a one-line
 * display string from the parts but leaves out Country.
 */
using Syrator;
using Syrator.Foundation;
using Pos.GeoCoding;

namespace Pos.Historical
{
    public class HistoricalOrderDelivery : ISerialize
    {
        [SerializeNull]
        public string Address1 { get; set; }
        [SerializeNull]
        public string Address2 { get; set; }
        [SerializeNull]
        public GeoCoordinate AddressCoordinate { get; set; }
        public int AddressId { get; set; }
        [SerializeNull]
        public string City { get; set; }
        [SerializeNull]
        public string Country { get; set; }
        [SerializeNull]
        public string State { get; set; }
        [SerializeNull]
        public string PostalCode { get; set; }
        /// <summary>
        /// Joins the parts with single spaces and trims only the ends. A null part becomes an empty
        /// string in the concatenation, so a missing middle part leaves a double space, for example
        /// between Address1 and City when Address2 is null.
        /// </summary>
        public string FullAddress => (Address1 + " " + Address2 + " " + City + " " + State + " " + PostalCode).Trim();

        #region ISerialize
        /// <summary>
        /// AddressId is the only non-nullable field in the layout; the strings and the coordinate
        /// use the null-aware calls, so any of them may be null after reading.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Address1 = reader.ReadStringNull();
            Address2 = reader.ReadStringNull();
            AddressCoordinate = reader.ReadObjectNull<GeoCoordinate>();
            AddressId = reader.ReadInt32();
            City = reader.ReadStringNull();
            Country = reader.ReadStringNull();
            State = reader.ReadStringNull();
            PostalCode = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(Address1);
            writer.WriteStringNull(Address2);
            writer.WriteObjectNull(AddressCoordinate);
            writer.WriteInt32(AddressId);
            writer.WriteStringNull(City);
            writer.WriteStringNull(Country);
            writer.WriteStringNull(State);
            writer.WriteStringNull(PostalCode);
        }
        #endregion
    }
}
