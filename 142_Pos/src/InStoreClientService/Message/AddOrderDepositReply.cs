using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{	/// <summary>
    /// Reply carrying the deposit added to an order.
    /// </summary>
    [XmlSerializeIgnore]
    public class AddOrderDepositReply : ISerialize
    {
        private OrderDeposit _deposit;

        /// <summary>
        /// The deposit.
        /// </summary>
        public OrderDeposit Deposit
        {
            get { return _deposit; }
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public AddOrderDepositReply()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public AddOrderDepositReply(OrderDeposit deposit)
        {
            _deposit = deposit;
        }

        void ISerialize.Read(IReader reader)
        {
            // The deposit is read with the plain ReadObject, so it is expected to be present.
            _deposit = reader.ReadObject<OrderDeposit>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(_deposit);
        }
    }
}
