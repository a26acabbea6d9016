/*
 * Ties an order to a delivery address and phone number, each sent both as an id and as a full
 * object, with the address's coordinate alongside. After the base fields, Write emits the order
 * id, address id, address, coordinate, phone id and phone, and Read consumes them in the same
 * sequence. Int32 ids and nested objects alternate, so both methods must change together.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.GeoCoding;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Makes an order a delivery to a customer's address and phone number.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetDeliveryOrderRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int AddressId { get; private set; }

        public CustomerAddress Address { get; private set; }

        public GeoCoordinate AddressCoordinate { get; private set; }

        public int PhoneNumberId { get; private set; }

        public CustomerPhoneNumber PhoneNumber { get; private set; }

        /// <summary>
        /// Everything stays at its default until Read runs.
        /// </summary>
        public SetDeliveryOrderRequest()
        {
        }

        [JsonConstructor]
        public SetDeliveryOrderRequest(long orderId, int addressId, CustomerAddress address, GeoCoordinate addressCoordinate, int phoneNumberId, CustomerPhoneNumber phoneNumber)
        {
            OrderId = orderId;
            AddressId = addressId;
            Address = address;
            AddressCoordinate = addressCoordinate;
            PhoneNumberId = phoneNumberId;
            PhoneNumber = phoneNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            AddressId = reader.ReadInt32();
            // The address, the coordinate and the phone go through the Null variants of the object
            // read, each paired with its WriteObjectNull match in Write.
            Address = reader.ReadObjectNull<CustomerAddress>();
            AddressCoordinate = reader.ReadObjectNull<GeoCoordinate>();
            PhoneNumberId = reader.ReadInt32();
            PhoneNumber = reader.ReadObjectNull<CustomerPhoneNumber>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(AddressId);
            writer.WriteObjectNull(Address);
            writer.WriteObjectNull(AddressCoordinate);
            writer.WriteInt32(PhoneNumberId);
            writer.WriteObjectNull(PhoneNumber);
        }
    }
}
