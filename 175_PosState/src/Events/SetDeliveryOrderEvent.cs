using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to set a delivery order
    /// </summary>
    public class SetDeliveryOrderEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// The address of the order
        /// </summary>
        [SerializeNull]
        public CustomerAddress Address { get; set; }

        /// <summary>
        /// The location of the address
        /// </summary>
        [SerializeNull]
        public Pos.GeoCoding.GeoCoordinate AddressCoordinate { get; set; }

        /// <summary>
        /// The id of the address
        /// </summary>
        public int AddressId { get; set; }

        /// <summary>
        /// The phone number of the order
        /// </summary>
        [SerializeNull]
        public CustomerPhoneNumber PhoneNumber { get; set; }

        /// <summary>
        /// The id of the phone number for the order
        /// </summary>
        public int PhoneNumberId { get; set; }

        /// <summary>
        /// The id of the order
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// The number of the order
        /// </summary>
        public int OrderNumber { get; set; }

        /// <summary>
        /// Set a order to be a delivery
        /// </summary>
        public SetDeliveryOrderEvent() : base(Event.DeliveryOrderSet, true)
        {
        }

        /// <summary>
        /// Set a order to be a delivery
        /// </summary>
        public SetDeliveryOrderEvent(long orderId, int orderNumber, int addressId, CustomerAddress address,
            Pos.GeoCoding.GeoCoordinate addressCoordinate, int phoneNumberId, CustomerPhoneNumber phoneNumber)
            : this()
        {
            // Address, coordinate and phone number may be null; the binary form uses the
            // null-aware object calls for them.
            Address = address;
            AddressCoordinate = addressCoordinate;
            AddressId = addressId;
            OrderId = orderId;
            OrderNumber = orderNumber;
            PhoneNumber = phoneNumber;
            PhoneNumberId = phoneNumberId;
        }

        /// <summary>
        /// A reader
        /// </summary>
        /// <param name="reader">the reader to read from</param>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            OrderId = reader.ReadInt64();
            // The binary layout is order id, order number, address, coordinate, address id, phone,
            // phone id, and Write matches it.
            OrderNumber = reader.ReadInt32();
            // Each nullable object is read with the null-aware call, so a null written by Write
            // comes back as null.
            Address = reader.ReadObjectNull<CustomerAddress>();
            AddressCoordinate = reader.ReadObjectNull<Pos.GeoCoding.GeoCoordinate>();
            // The address id and phone id are stored apart from their objects, so either can be
            // set without the other.
            AddressId = reader.ReadInt32();
            PhoneNumber = reader.ReadObjectNull<CustomerPhoneNumber>();
            PhoneNumberId = reader.ReadInt32();
        }

        /// <summary>
        /// A xml reader
        /// </summary>
        /// <param name="reader">the reader to read from</param>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderNumber = reader.ReadInt32("OrderNumber", OrderNumber);
            // A missing XML element keeps the current value, null after the parameterless
            // constructor.
            Address = reader.ReadObject("Address", Address);
            AddressCoordinate = reader.ReadObject("AddressCoordinate", AddressCoordinate);
            AddressId = reader.ReadInt32("AddressId", AddressId);
            PhoneNumber = reader.ReadObject("PhoneNumber", PhoneNumber);
            PhoneNumberId = reader.ReadInt32("PhoneNumberId", PhoneNumberId);
        }

        /// <summary>
        /// A writer
        /// </summary>
        /// <param name="writer">the writer to write to</param>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderNumber);
            // The null-aware writes are what let an absent address, coordinate or phone number
            // survive the binary round trip.
            writer.WriteObjectNull(Address);
            writer.WriteObjectNull(AddressCoordinate);
            writer.WriteInt32(AddressId);
            writer.WriteObjectNull(PhoneNumber);
            writer.WriteInt32(PhoneNumberId);
        }

        /// <summary>
        /// A xml writer
        /// </summary>
        /// <param name="writer">the writer to write to</param>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderNumber", OrderNumber);
            // Objects are written by element name in XML; renaming an element breaks reading older
            // data.
            writer.WriteObject("Address", Address);
            writer.WriteObject("AddressCoordinate", AddressCoordinate);
            writer.WriteInt32("AddressId", AddressId);
            writer.WriteObject("PhoneNumber", PhoneNumber);
            writer.WriteInt32("PhoneNumberId", PhoneNumberId);
        }
    }
}
