namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Pos.State.Data;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Remove payments request
    /// </summary>
    [XmlSerializeIgnore]
    public class RemovePaymentsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        #region Members
        /// <summary>
        /// When the default constructor is used, this list is null until Read runs. Write requires
        /// it to be non-null.
        /// </summary>
        private List<RemovePaymentDetail> _payments;
        private long _orderId;
        #endregion

        #region Properties
        /// <summary>
        /// The order from which to remove the payments
        /// </summary>
        public long OrderId => _orderId;

        /// <summary>
        /// The payment to remove
        /// </summary>
        public List<RemovePaymentDetail> Payments => _payments;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the<see cref="RemovePaymentsRequest" /> class.
        /// </summary>
        public RemovePaymentsRequest()
        {
        }

        /// <summary>
        /// Constructor that takes the order id and payments to be removed
        /// </summary>
        /// <param name="orderId">Order ID</param>
        /// <param name="payments">List of payments to be removed</param>
        [JsonConstructor]
        public RemovePaymentsRequest(long orderId, List<RemovePaymentDetail> payments)
        {
            _orderId = orderId;
            // The list is stored by reference, not copied.
            _payments = payments;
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

            // The entries are count-prefixed with no null flag, so an empty list is written as a
            // count of zero and a null list cannot be sent.
            int count = reader.ReadInt32();
            _payments = new List<RemovePaymentDetail>(count);
            for (int i = 0; i < count; i++)
            {
                RemovePaymentDetail removePayment = reader.ReadObject<RemovePaymentDetail>();
                _payments.Add(removePayment);
            }

            // The order id follows the payments list, matching Write.
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Write throws if _payments is null, for example on an instance from the default
            // constructor that was never given a list.
            writer.WriteInt32(_payments.Count);
            foreach (RemovePaymentDetail payment in _payments)
            {
                writer.WriteObject(payment);
            }

            writer.WriteInt64(_orderId);
        }
        #endregion
    }
}
