/*
 * Carries a request to add an order to a customer's loyalty account, made up of a customer Guid,
 * an order id and the order total. The values are set either by the [JsonConstructor] constructor
 * or by Read, and callers can only get them. Read and Write first hand off to the base class and
 * then handle the three fields in the same order, so the two methods must be changed together.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AddOrderToLoyaltyAccountRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// These fields are assigned only by the parameterised constructor or by Read. The
        /// parameterless constructor leaves them at their default values.
        /// </summary>
        private Guid _customerId;
        private long _orderId;
        private decimal _orderTotal;

        public Guid CustomerId
        {
            get { return _customerId; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public decimal OrderTotal
        {
            get { return _orderTotal; }
        }

        public AddOrderToLoyaltyAccountRequest()
        {
        }

        [JsonConstructor]
        public AddOrderToLoyaltyAccountRequest(Guid customerId, long orderId, decimal orderTotal)
        {
            _customerId = customerId;
            _orderId = orderId;
            _orderTotal = orderTotal;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _customerId = reader.ReadGuid();
            _orderId = reader.ReadInt64();
            _orderTotal = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid(_customerId);
            writer.WriteInt64(_orderId);
            writer.WriteDecimal(_orderTotal);
        }
    }
}
