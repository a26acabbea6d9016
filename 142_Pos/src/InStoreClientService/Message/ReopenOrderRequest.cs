namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Reopens an order so it can be updated.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReopenOrderRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets whether we should create a tab when reopening.
        /// </summary>
        public bool MakeTab { get; set; }

        /// <summary>
        /// Gets or sets the order id of the order being reopened.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets the table id to assign to this order.
        /// </summary>
        public int TableId { get; set; }

        /// <summary>
        /// Gets or sets whether the loyalty transaction has been processed or not
        /// </summary>
        public bool WasLoyaltyProcessed { get; set; }

        /// <summary>
        /// Gets or sets the new till number for the opened order, a value of &lt;=0 indicates no change is requested.
        /// </summary>
        public int TillNumber { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ReopenOrderRequest"/> class.
        /// </summary>
        public ReopenOrderRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReopenOrderRequest"/> class.
        /// </summary>
        /// <param name="orderId">Order id of the order being reopened</param>
        /// <param name="tableId">Table id to assign to this order</param>
        /// <param name="makeTab">Whether we should create a tab when reopening</param>
        /// <param name="tillNumber">Whether to override the checks main till number</param>
        [JsonConstructor]
        public ReopenOrderRequest(
            long orderId,
            int tableId,
            bool makeTab,
            bool wasLoyaltyProcessed,
            int tillNumber)
        {
            // The parameters are assigned in a different order from the wire layout. Only Read and
            // Write fix the field order.
            MakeTab = makeTab;
            OrderId = orderId;
            TableId = tableId;
            WasLoyaltyProcessed = wasLoyaltyProcessed;
            TillNumber = tillNumber;
        }

        /// <summary>
        /// Read from the stream
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The wire order is tab flag, order id, table id, loyalty flag, till number. Write
            // must match it.
            MakeTab = reader.ReadBoolean();
            OrderId = reader.ReadInt64();
            TableId = reader.ReadInt32();
            WasLoyaltyProcessed = reader.ReadBoolean();
            // A till number of zero or less means the till does not change. The default
            // constructor therefore requests no change.
            TillNumber = reader.ReadInt32();
        }

        /// <summary>
        /// Write to the stream
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(MakeTab);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(TableId);
            writer.WriteBoolean(WasLoyaltyProcessed);
            writer.WriteInt32(TillNumber);
        }
    }
}
