/*
 * Records setting or clearing a key/value entry in an order's additional data. The base is built
 * with Event.OrderAdditionalDataModified and a true flag. Binary stores the modification type as
 * an int32, then the order id, then Key with the plain string write, then Value with the
 * null-aware string write. XML uses an enum element and named string elements.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class ModifyOrderAdditionalDataEvent : EventBase, IOrderEvent
    {
        public ModificationType ModType { get; set; }
        public long OrderId { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// Value is optional: a clear operation can leave it null, which is the default in the
        /// constructor.
        /// </summary>
        [SerializeNull]
        public string Value { get; set; }

        /// <summary>
        /// The binary form stores these by their int value, ClearAdditionalData as 0 and
        /// SetAdditionalData as 1 by declaration order, so reordering or inserting members changes
        /// the meaning of stored events.
        /// </summary>
        public enum ModificationType
        {
            ClearAdditionalData,
            SetAdditionalData
        }

        public ModifyOrderAdditionalDataEvent()
            : base(Event.OrderAdditionalDataModified, true)
        {
        }

        public ModifyOrderAdditionalDataEvent(ModificationType type, long orderId, string key, string value = null)
            : this()
        {
            ModType = type;
            OrderId = orderId;
            Key = key;
            Value = value;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The int32 is cast straight to the enum, so a stored 1 becomes SetAdditionalData.
            ModType = (ModificationType)reader.ReadInt32();
            OrderId = reader.ReadInt64();
            Key = reader.ReadString();
            // Value uses the null-aware read that matches WriteStringNull, while Key uses the
            // plain string read.
            Value = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32((int)ModType);
            writer.WriteInt64(OrderId);
            writer.WriteString(Key);
            writer.WriteStringNull(Value);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            ModType = reader.ReadEnum<ModificationType>(nameof(ModType), ModType);
            OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
            Key = reader.ReadString(nameof(Key), Key);
            Value = reader.ReadString(nameof(Value), Value);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum<ModificationType>(nameof(ModType), ModType);
            writer.WriteInt64(nameof(OrderId), OrderId);
            writer.WriteString(nameof(Key), Key);
            writer.WriteString(nameof(Value), Value);
        }
    }
}
