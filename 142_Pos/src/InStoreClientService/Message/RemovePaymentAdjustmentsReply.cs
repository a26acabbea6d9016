namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Remove payment adjustments request reply
    /// </summary>
    [XmlSerializeIgnore]
    public class RemovePaymentAdjustmentsReply : InStoreClientServiceReply
    {
        /// <summary>
        /// This field is set only through the constructor or Read. The default constructor leaves
        /// it as zero.
        /// </summary>
        private int _paymentDetailId;
        /// <summary>
        /// The identifier of the payment detail from which the payment adjustments were removed
        /// </summary>
        public int PaymentDetailId => _paymentDetailId;

        /// <summary>
        /// Initializes a new instance of the<see cref="RemovePaymentAdjustmentsReply" /> class.
        /// </summary>
        public RemovePaymentAdjustmentsReply()
        {
        }

        /// <summary>
        /// Constructor that takes the payment detail id.
        /// Used in integration tests and UI.
        /// </summary>
        /// <param name="paymentDetailId">Payment detail id value</param>
        [JsonConstructor]
        public RemovePaymentAdjustmentsReply(int paymentDetailId)
        {
            _paymentDetailId = paymentDetailId;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // A single 32-bit field follows the base reply fields.
            _paymentDetailId = reader.ReadInt32();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // This must stay an Int32, matching ReadInt32 in Read.
            writer.WriteInt32(_paymentDetailId);
        }
    }
}
