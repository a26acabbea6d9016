using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Pos;
using Pos.State.Data;
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion.V17
{
    /// <summary>
    /// Converts the remove payments event as of 1.6.
    /// </summary>
    internal class RemovePaymentsConverter : StateConverter
    {
        internal RemovePaymentsConverter()
            : base(16.0m)
        {
        }

        /// <summary>
        /// Applies to events stored at version 16.0 and rewrites them as the current
        /// RemovePaymentsEvent type of the same name in Pos.State.Events.
        /// </summary>
        internal override EventBase Execute(string xml, string rootName, Decimal version)
        {
            RemovePaymentsEvent oldEvent = XmlSerializer.ReadObject<RemovePaymentsEvent>(rootName, xml);
            // Old events held bare payment IDs; each becomes a removal detail with a second value
            // of 0. An empty ID list yields an empty removal list, and a missing PaymentIds
            // element leaves the list null, which makes Select throw.
            List<RemovePaymentDetail> removePaymentInfos = oldEvent.PaymentIds.Select(i => new RemovePaymentDetail(i, 0)).ToList();
            var result = new Pos.State.Events.RemovePaymentsEvent(oldEvent.OrderId, removePaymentInfos);
            ConversionHelper.SetEventProperties(result, oldEvent);
            return result;
        }
    }

    /// <summary>
    /// RemovePaymentsEvent 1.6
    /// </summary>
    public class RemovePaymentsEvent : EventBase
    {
        ///<summary>
        /// The order ID.
        ///</summary>
        private long _orderId;

        ///<summary>
        /// The IDs of the payments to be removed.
        ///</summary>
        private IdList _paymentIds;

        ///<summary>
        /// The order ID.
        ///</summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        ///<summary>
        /// The IDs of the payments to be removed.
        ///</summary>
        public IdList PaymentIds
        {
            get { return _paymentIds; }
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="RemovePaymentsEvent" /> class.
        ///</summary>
        public RemovePaymentsEvent()
            : base(Event.PaymentsRemoved, true)
        {
        }

        /// <inheritdoc />
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            // Reads a PaymentIds element holding repeated PaymentId children into an IdList.
            _paymentIds = reader.ReadInt32List<IdList>("PaymentIds", "PaymentId", _paymentIds);
        }
    }
}
