/*
 * Records that a customer was attached to an order, with how the customer was identified and the
 * account numbers involved. An instance is built through one of the value constructors, then
 * written and read back by two pairs of overrides: a positional binary form and a named XML form.
 * Each override calls the base first, so the base event fields come before this event's fields in
 * both forms.
 */
using System;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.State.Events {
    public class AssignCustomerEvent : EventBase, IOrderEvent {
        [SerializeNull]
        public string AccountNumber { get; private set; }

        public Guid CustomerId { get; private set; }

        public CustomerIdentificationMethod IdentificationMethod { get; private set; }

        [SerializeNull]
        public string MaskedAccountNumber { get; private set; }

        public long OrderId { get; private set; }

        public int OrderNumber { get; private set; }

        /// <summary>
        /// Both value constructors chain here, so every instance is tagged with the
        /// CustomerAssigned event kind before any field is set.
        /// </summary>
        public AssignCustomerEvent()
            : base(Event.CustomerAssigned, true) { }

        public AssignCustomerEvent(long orderId, int orderNumber, CustomerIdentificationMethod identificationMethod, Guid customerId, string accountNumber, string maskedAccountNumber)
            : this() {
            AccountNumber = accountNumber;
            CustomerId = customerId;
            IdentificationMethod = identificationMethod;
            MaskedAccountNumber = maskedAccountNumber;
            OrderId = orderId;
            OrderNumber = orderNumber;
        }

        /// <summary>
        /// Leaves CustomerId and OrderNumber at their defaults, and both Write overrides still
        /// write those defaults.
        /// </summary>
        public AssignCustomerEvent(long orderId, CustomerIdentificationMethod identificationMethod, string accountNumber, string maskedAccountNumber)
            : this() {
            AccountNumber = accountNumber;
            IdentificationMethod = identificationMethod;
            MaskedAccountNumber = maskedAccountNumber;
            OrderId = orderId;
        }

        /// <summary>
        /// Binary reads are positional, with no field names, so this order must match
        /// Write(IWriter) exactly. The two account strings use the null-aware calls because either
        /// may be null.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            AccountNumber = reader.ReadStringNull();
            CustomerId = reader.ReadGuid();
            // The enum is stored as its Int32 value, so renumbering its members changes what
            // stored events decode to.
            IdentificationMethod = (CustomerIdentificationMethod)reader.ReadInt32();
            MaskedAccountNumber = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            OrderNumber = reader.ReadInt32();
        }

        #region XML serialization
        /// <summary>
        /// Each read gives the element name used by Write(IXmlWriter) and passes the property's
        /// current value as the second argument.
        /// </summary>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            AccountNumber = reader.ReadString("AccountNumber", AccountNumber);
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
            IdentificationMethod = reader.ReadEnum<CustomerIdentificationMethod>("IdentificationMethod", IdentificationMethod);
            MaskedAccountNumber = reader.ReadString("MaskedAccountNumber", MaskedAccountNumber);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderNumber = reader.ReadInt32("OrderNumber", OrderNumber);
        }
        #endregion

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteStringNull(AccountNumber);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32((int)IdentificationMethod);
            writer.WriteStringNull(MaskedAccountNumber);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderNumber);
        }

        #region XML serialization
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteString("AccountNumber", AccountNumber);
            writer.WriteGuid("CustomerId", CustomerId);
            writer.WriteEnum("IdentificationMethod", IdentificationMethod);
            writer.WriteString("MaskedAccountNumber", MaskedAccountNumber);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderNumber", OrderNumber);
        }
        #endregion
    }
}
