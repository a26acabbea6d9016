using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{	/// <summary>
    /// Creates the request to add a deposit to an order.
    /// </summary>
    [XmlSerializeIgnore]
    public class AddOrderDepositRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The transaction number is kept as a short and travels as Int16.
        /// </summary>
        private short _terminalTransactionNumber;

        public long OrderId { get; set; }

        /// <summary>
        /// The deposit.
        /// </summary>
        public OrderDeposit Deposit { get; set; }

        /// <summary>
        /// The transaction number of the terminal.
        /// </summary>
        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        /// <summary>
        /// The till number of the order.
        /// </summary>        
        public int TillNumber { get; set; }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public AddOrderDepositRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public AddOrderDepositRequest(long orderId, OrderDeposit deposit, short terminalTransactionNumber, int tillNumber)
        {
            OrderId = orderId;
            Deposit = deposit;
            _terminalTransactionNumber = terminalTransactionNumber;
            TillNumber = tillNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The transaction number is read first, before the order id, and Write must keep the
            // same sequence. Changing its width to Int32 would shift every later field.
            _terminalTransactionNumber = reader.ReadInt16();
            OrderId = reader.ReadInt64();
            // The deposit uses the plain ReadObject and WriteObject, so it should be set before
            // sending.
            Deposit = reader.ReadObject<OrderDeposit>();
            TillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteInt64(OrderId);
            writer.WriteObject(Deposit);
            writer.WriteInt32(TillNumber);
        }
    }
}
