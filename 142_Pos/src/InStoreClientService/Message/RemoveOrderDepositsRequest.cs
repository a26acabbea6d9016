namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Pos.State;
    using Pos.State.Data;
    using Newtonsoft.Json;

    /// <summary>
    /// Remove einvoice deposits request
    /// </summary>
    [XmlSerializeIgnore]
    public class RemoveOrderDepositsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        #region Members
        /// <summary>
        /// Entries is written with the plain WriteObject, so it must not be null when the message
        /// is sent.
        /// </summary>
        private RemoveOrderDepositEntries _entries;

        /// <summary>
        /// The order may be null. It is written and read with the null-aware calls.
        /// </summary>
        [SerializeNull]
        private Order _order;

        private long _orderId;
        #endregion

        #region Properties

        /// <summary>
        /// Order deposit information
        /// </summary>
        public RemoveOrderDepositEntries Entries => _entries;

        /// <summary>
        /// Order with completed and incomplete deposits
        /// </summary>
        public Order Order => _order;

        /// <summary>
        /// Order ID
        /// </summary>
        public long OrderId => _orderId;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveOrderDepositsRequest" /> class.
        /// </summary>
        public RemoveOrderDepositsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveOrderDepositsRequest" /> class.
        /// </summary>
        /// <param name="entries">See property documentation</param>
        [JsonConstructor]
        public RemoveOrderDepositsRequest(long orderId, Order order, RemoveOrderDepositEntries entries)
        {
            _orderId = orderId;
            _order = order;
            _entries = entries;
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

            // The fields are read as entries, then the order (which may be null), then the order
            // id. The id comes last, unlike most messages here.
            _entries = reader.ReadObject<RemoveOrderDepositEntries>();
            _order = reader.ReadObjectNull<Order>();
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // This sequence must match Read exactly. A change to one method without the other
            // would shift every field after it.
            writer.WriteObject(_entries);
            writer.WriteObjectNull(_order);
            writer.WriteInt64(_orderId);
        }
        #endregion
    }
}
