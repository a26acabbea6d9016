namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a request to remove a house account sale
    /// </summary>
    public class RemoveHouseAccountSaleRequest : RequestBase, IOriginatingTerminalConnectionRequiredSinglePassthrough
    {
        #region Members
        /// <summary>
        /// These fields are read-only from outside. Only the constructor or Read can set them.
        /// </summary>
        private long _orderId;
        private int _paymentId;
        #endregion

        #region Properties
        /// <summary>
        /// The idenifier for the order to which the payment should apply
        /// </summary>
        public long OrderId => _orderId; 

        /// <summary>
        /// The identifier for the payment with reference to a house account
        /// </summary>
        public int PaymentId => _paymentId;

        /// <summary>
        /// Indicates whether the request was approved by the master in remote backoffice mode
        /// </summary>
        public bool WasApprovedByMaster
        {
            get; set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public RemoveHouseAccountSaleRequest()
        {
        }

        /// <summary>
        /// Constructor with order id and payment id as params.
        /// Used for integration tests.
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="paymentId"></param>
        [JsonConstructor]
        public RemoveHouseAccountSaleRequest(long orderId, int paymentId)
        {
            // WasApprovedByMaster is not a constructor parameter, so a JSON-built instance gets
            // false unless the property is set afterwards.
            _orderId = orderId;
            _paymentId = paymentId;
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

            // The fields are read in the order order id (64-bit), payment id (32-bit), approval
            // flag. Write must keep the same sequence.
            _orderId = reader.ReadInt64();
            _paymentId = reader.ReadInt32();
            WasApprovedByMaster = reader.ReadBoolean();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentId);
            writer.WriteBoolean(WasApprovedByMaster);
        }

        #endregion
    }
}
