/*
 * Request to attach a customer to an order, given by a customer Guid and an account number along
 * with an identification method. Two shorter constructors chain into the [JsonConstructor] one,
 * filling in defaults for the values they leave out. After the base fields the wire order is order
 * id, customer Guid, the method as an Int32, then the account number and masked account number as
 * nullable strings.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State.Ordering;

    [XmlSerializeIgnore]
    public class AssignCustomerRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public long OrderId { get; set; }

        public Guid CustomerId { get; set; }

        public CustomerIdentificationMethod IdentificationMethod { get; set; }

        [SerializeNull]
        public string AccountNumber { get; set; }

        [SerializeNull]
        public string MaskedAccountNumber { get; set; }

        public AssignCustomerRequest()
        {
        }

        /// <summary>
        /// Chains with Guid.Empty as the customer id. So new AssignCustomerRequest(42, acct,
        /// method) yields OrderId 42 and CustomerId Guid.Empty, and the next constructor adds an
        /// empty masked account number.
        /// </summary>
        public AssignCustomerRequest(
            long orderId,
            string accountNumber,
            CustomerIdentificationMethod identificationMethod)
            : this(orderId, Guid.Empty, accountNumber, identificationMethod)
        {
        }

        /// <summary>
        /// Passes string.Empty as the masked account number rather than null.
        /// </summary>
        public AssignCustomerRequest(
            long orderId,
            Guid customerId,
            string accountNumber,
            CustomerIdentificationMethod identificationMethod)
            : this(orderId, customerId, accountNumber, string.Empty, identificationMethod)
        {
        }

        [JsonConstructor]
        public AssignCustomerRequest(
            long orderId,
            Guid customerId,
            string accountNumber,
            string maskedAccountNumber,
            CustomerIdentificationMethod identificationMethod)
        {
            AccountNumber = accountNumber;
            CustomerId = customerId;
            IdentificationMethod = identificationMethod;
            MaskedAccountNumber = maskedAccountNumber;
            OrderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            OrderId = reader.ReadInt64();
            CustomerId = reader.ReadGuid();
            // The identification method is carried as a full Int32, unlike the byte-sized enums in
            // the discount, payment and promotion requests.
            IdentificationMethod = (CustomerIdentificationMethod)reader.ReadInt32();
            AccountNumber = reader.ReadStringNull();
            MaskedAccountNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32((int)IdentificationMethod);
            writer.WriteStringNull(AccountNumber);
            writer.WriteStringNull(MaskedAccountNumber);
        }
    }
}
