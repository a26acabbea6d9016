/*
 * Holds the address and phone number chosen for a delivery, each as an id plus its loaded object.
 * It moves them through two formats: a positional binary stream and named XML elements. Both
 * binary methods visit the five fields in one fixed order, so adding or reordering a field means
 * changing Read and Write together.
 */
using System.Xml.Serialization;
using Syrator;
using Syrator.Foundation;
using Pos.GeoCoding;

namespace Pos.State.Ordering
{
    public class DeliveryData : ISerialize, IXmlSerialize
    {
        public int AddressId { get; set; }

        public CustomerAddress Address { get; set; }

        [SerializeNull]
        public GeoCoordinate AddressCoordinate { get; set; }        

        public int PhoneNumberId { get; set; }

        [SerializeNull]
        public CustomerPhoneNumber PhoneNumber { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Fields are read back by position only, so this sequence must match Write exactly.
            // The coordinate and phone number use the null-aware calls because either may be
            // absent.
            AddressId = reader.ReadInt32();
            Address = reader.ReadObject<CustomerAddress>();
            AddressCoordinate = reader.ReadObjectNull<GeoCoordinate>();
            PhoneNumberId = reader.ReadInt32();
            PhoneNumber = reader.ReadObjectNull<CustomerPhoneNumber>();            
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(AddressId);
            writer.WriteObject(Address);
            writer.WriteObjectNull(AddressCoordinate);
            writer.WriteInt32(PhoneNumberId);
            writer.WriteObjectNull(PhoneNumber);
        }

        void IXmlSerialize.Read(
            IXmlReader reader)
        {
            // Each XML read passes the current value as the fallback, so a missing element leaves
            // that property unchanged.
            AddressId = reader.ReadInt32("AddressId", AddressId);
            Address = reader.ReadObject("Address", Address);
            AddressCoordinate =
                reader.ReadObject("AddressCoordinate", AddressCoordinate);
            PhoneNumberId = reader.ReadInt32("PhoneNumberId", PhoneNumberId);
            PhoneNumber = reader.ReadObject("PhoneNumber", PhoneNumber);
        }

        void IXmlSerialize.Write(
            IXmlWriter writer)
        {
            writer.WriteInt32("AddressId", AddressId);
            writer.WriteObject("Address", Address);
            writer.WriteObject("AddressCoordinate", AddressCoordinate);
            writer.WriteInt32("PhoneNumberId", PhoneNumberId);
            writer.WriteObject("PhoneNumber", PhoneNumber);
        }
    }
}
