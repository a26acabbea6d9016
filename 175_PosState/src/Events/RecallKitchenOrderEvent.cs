/*
 * Event recording that an order was recalled in a kitchen queue. It carries the kitchen queue id,
 * the kitchen order id, the order id and a recall time. The constructor fixes the values and
 * getters expose them. After the base fields, binary writes the queue id, kitchen order id, the
 * time, then the order id. XML writes the same values as named elements.
 */
#region

using System;
using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class RecallKitchenOrderEvent : EventBase, IOrderEvent
    {
        private int _kitchenQueueId;
        private int _kitchenOrderId;
        /// <summary>
        /// For an instance built with the parameterless constructor and never read, this stays at
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _lastRecallTimeWithRecallLastBumpedBehavior;
        private long _orderId;

        public RecallKitchenOrderEvent() : base(Event.KitchenOrderRecalled, true)
        {
        }

        /// <summary>
        /// orderId comes third in the argument list but is stored and serialized last.
        /// kitchenQueueId and kitchenOrderId are both ints, so mixing them up still compiles.
        /// </summary>
        public RecallKitchenOrderEvent(int kitchenQueueId, int kitchenOrderId, long orderId, DateTime lastRecallTimeWithRecallLastBumpedBehavior) : this()
        {
            _kitchenQueueId = kitchenQueueId;
            _kitchenOrderId = kitchenOrderId;
            _lastRecallTimeWithRecallLastBumpedBehavior = lastRecallTimeWithRecallLastBumpedBehavior;
            _orderId = orderId;
        }

        public int KitchenQueueId
        {
            get { return _kitchenQueueId; }
        }

        public int KitchenOrderId
        {
            get { return _kitchenOrderId; }
        }

        public DateTime LastRecallTimeWithRecallLastBumpedBehavior
        {
            get { return _lastRecallTimeWithRecallLastBumpedBehavior; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32();
            _kitchenOrderId = reader.ReadInt32();
            // The sequence is queue id, kitchen order id, time, order id, exactly as Write uses
            // it. A mismatch shifts every later value.
            _lastRecallTimeWithRecallLastBumpedBehavior = reader.ReadDateTime();
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_kitchenQueueId);
            writer.WriteInt32(_kitchenOrderId);
            writer.WriteDateTime(_lastRecallTimeWithRecallLastBumpedBehavior);
            writer.WriteInt64(_orderId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _kitchenQueueId = reader.ReadInt32("KitchenQueueId", _kitchenQueueId);
            _kitchenOrderId = reader.ReadInt32("KitchenOrderId", _kitchenOrderId);
            _lastRecallTimeWithRecallLastBumpedBehavior = reader.ReadDateTime("LastRecallTimeWithRecallLastBumpedBehavior", _lastRecallTimeWithRecallLastBumpedBehavior);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("KitchenQueueId", _kitchenQueueId);
            writer.WriteInt32("KitchenOrderId", _kitchenOrderId);
            writer.WriteDateTime("LastRecallTimeWithRecallLastBumpedBehavior", _lastRecallTimeWithRecallLastBumpedBehavior);
            writer.WriteInt64("OrderId", _orderId);
        }
    }
}
