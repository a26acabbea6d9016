using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when donations are removed.
    /// </summary>
    public class RemoveDonationsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        /// <summary>
        /// No default is assigned, so this stays null when the parameterless constructor is used
        /// and nothing is read.
        /// </summary>
        private IdList _donationIds;
        private long _orderId;
        private int _approverEmployeeId;

        /// <summary>
        /// Gets the list of donation ids that were removed.
        /// </summary>
        public IdList DonationIds
        {
            get { return _donationIds; }
        }

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the employee id that approved this removal.
        /// </summary>
        public int ApproverEmployeeId
        {
            get { return _approverEmployeeId; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDonationsEvent"/> class.
        /// </summary>
        public RemoveDonationsEvent()
            : base(Event.DonationsRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDonationsEvent"/> class.
        /// </summary>
        public RemoveDonationsEvent(long orderId, int approverEmployeeId, IdList donationIds)
            : this()
        {
            _orderId = orderId;
            _approverEmployeeId = approverEmployeeId;
            // The caller's list is stored by reference, not copied.
            _donationIds = donationIds;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is donation IDs, order ID, then approver; Write uses the same order and
            // the two must change together.
            _donationIds = reader.ReadObject<IdList>();
            _orderId = reader.ReadInt64();
            _approverEmployeeId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_donationIds);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_approverEmployeeId);
        }
        #endregion

        #region XmlSerialization Code
        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Unlike most sibling events, the ID list is stored as a single object element, not as
            // one child element per ID.
            _donationIds = reader.ReadObject<IdList>("DonationIds", _donationIds);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _approverEmployeeId = reader.ReadInt32("ApproverEmployeeId", _approverEmployeeId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject<IdList>("DonationIds", _donationIds);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("ApproverEmployeeId", _approverEmployeeId);
        }
        #endregion
    }
}
