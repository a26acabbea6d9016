/*
 * Records a change to a kitchen queue's load-balance override: the queue id, the override id, and
 * whether an end time applies. The base is built with Event.LoadBalanceOverrideChanged and a true
 * flag. The properties have private setters, so only the constructor and the Read overrides can
 * set them. Binary and XML use the same field order.
 */
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class ChangeLoadBalanceOverrideEvent : EventBase
    {
        /// <summary>
        /// Private setters keep the values fixed once the event is built or read.
        /// </summary>
        public int KitchenQueueId { get; private set; }
        public int LoadBalanceOverrideId { get; private set; }
        public bool HasEndTime { get; private set; }

        public ChangeLoadBalanceOverrideEvent() 
            : base(Event.LoadBalanceOverrideChanged, true)
        {
        }

        public ChangeLoadBalanceOverrideEvent(int kitchenQueueId, int loadBalanceOverrideId, bool hasEndTime)
            : this()
        {
            KitchenQueueId = kitchenQueueId;
            LoadBalanceOverrideId = loadBalanceOverrideId;
            HasEndTime = hasEndTime;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary order must match Write exactly: int32 queue id, int32 override id, then a
            // boolean.
            KitchenQueueId = reader.ReadInt32();
            LoadBalanceOverrideId = reader.ReadInt32();
            HasEndTime = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(KitchenQueueId);
            writer.WriteInt32(LoadBalanceOverrideId);
            writer.WriteBoolean(HasEndTime);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each XML element is named with nameof, so renaming a property changes the element
            // that is read.
            KitchenQueueId = reader.ReadInt32(nameof(KitchenQueueId), KitchenQueueId);
            LoadBalanceOverrideId = reader.ReadInt32(nameof(LoadBalanceOverrideId), LoadBalanceOverrideId);
            HasEndTime = reader.ReadBoolean(nameof(HasEndTime), HasEndTime);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(KitchenQueueId), KitchenQueueId);
            writer.WriteInt32(nameof(LoadBalanceOverrideId), LoadBalanceOverrideId);
            writer.WriteBoolean(nameof(HasEndTime), HasEndTime);
        }
    }
}
