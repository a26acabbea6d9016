namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a request to remove the payment adjustments from a payment in an order
    /// </summary>
    public class RemovePaymentAdjustmentsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        #region Members
        private long _orderId;
        private int _paymentDetailId;
        private int _paymentId;
        /// <summary>
        /// This field is a 16-bit value. It is written with WriteInt16, and widening it would
        /// change the wire format.
        /// </summary>
        private short _terminalTransactionNumber;
        private int _tillNumber;
        #endregion

        #region Properties

        /// <summary>
        /// The identifier for the order from which to remove the payment adjustment
        /// </summary>
        public long OrderId => _orderId; 

        /// <summary>
        /// The identifier for the payment detail in which the payment adjustment is stored
        /// </summary>
        public int PaymentDetailId => _paymentDetailId;

        /// <summary>
        /// The identifier for the payment with which the payment adjustment is associated 
        /// </summary>
        public int PaymentId => _paymentId;

        /// <summary>
        /// The terminal transaction number for which the payment adjustment is being removed
        /// </summary>
        public short TerminalTransactionNumber => _terminalTransactionNumber;
        
        /// <summary>
        /// The number of the till on which the transaction is being performed
        /// </summary>
        public int TillNumber => _tillNumber;
       
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the<see cref="RemovePaymentAdjustmentsRequest" /> class.
        /// </summary>
        public RemovePaymentAdjustmentsRequest()
        {
        }

        /// <summary>
        /// Constructs a remove payment adjustments request with the specified
        /// order id and remove payment adjustment information
        /// </summary>
        /// <param name="orderId">The order id</param>
        /// <param name="paymentId">The payment identifier</param>
        /// <param name="paymentDetailId">The payment detail identifier</param>
        [JsonConstructor]
        public RemovePaymentAdjustmentsRequest(long orderId, int paymentId, int paymentDetailId, int tillNumber, short terminalTransactionNumber)
        {
            // The parameter order differs from the wire order. The constructor takes payment id
            // before payment detail id, but Read and Write send the detail id first.
            _orderId = orderId;
            _paymentDetailId = paymentDetailId;
            _paymentId = paymentId;
            _tillNumber = tillNumber;
            _terminalTransactionNumber = terminalTransactionNumber;
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The wire order is order id (64-bit), payment detail id, payment id, transaction
            // number (16-bit), till number. Read and Write must stay in step.
            _orderId = reader.ReadInt64();
            _paymentDetailId = reader.ReadInt32();
            _paymentId = reader.ReadInt32();
            _terminalTransactionNumber = reader.ReadInt16();
            _tillNumber = reader.ReadInt32();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The field sizes are 8, 4, 4, 2 and 4 bytes. Each one must match the reader call in
            // the same position.
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentDetailId);
            writer.WriteInt32(_paymentId);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteInt32(_tillNumber);
        }
        #endregion
    }
}
