/*
 * Holds one prep-time rule: an id, a threshold type and the order amount, item count, minutes,
 * item and item group it uses, with binary and XML serialization. Binary reads and writes the
 * seven fields by position in one fixed order, with Type as Int32; XML handles each field by its
 * property name and passes the DEFAULT_ constants for five of them.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;

namespace Pos
{
    [Serializable]
    public class PrepTimeThreshold : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        private const decimal DEFAULT_ORDERAMOUNT = 0m;
        private const int DEFAULT_ITEMCOUNT = 0;
        private const int DEFAULT_PREPMINUTES = 0;
        private const int DEFAULT_ITEMID = 0;
        private const int DEFAULT_ITEMGROUPID = 0;

        #region Serialization
        public int Id { get; set; }
        public PrepTimeThresholdType Type { get; set; }
        [XmlSerializeDefault("0")]
        public decimal OrderAmount { get; set; }
        [XmlSerializeDefault("0")]
        public int ItemCount { get; set; }
        [XmlSerializeDefault("0")]
        public int PrepMinutes { get; set; }
        [XmlSerializeDefault("0")]
        public int ItemId { get; set; }
        [XmlSerializeDefault("0")]
        public int ItemGroupId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            // The cast back from Int32 accepts any number, including ones that are not a named
            // PrepTimeThresholdType value.
            Type = (PrepTimeThresholdType)reader.ReadInt32();
            OrderAmount = reader.ReadDecimal();
            ItemCount = reader.ReadInt32();
            // PrepMinutes sits between ItemCount and ItemId; reordering either side breaks
            // compatibility with streams produced by Write.
            PrepMinutes = reader.ReadInt32();
            ItemId = reader.ReadInt32();
            ItemGroupId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32((int)Type);
            writer.WriteDecimal(OrderAmount);
            writer.WriteInt32(ItemCount);
            writer.WriteInt32(PrepMinutes);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(ItemGroupId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Id and Type use the instance's current values as the fallback, while OrderAmount
            // through ItemGroupId use the constants, so on a reused instance those fields go back
            // to zero rather than keeping old values when the fallback applies.
            Id = reader.ReadInt32(nameof(Id), Id);
            Type = reader.ReadEnum<PrepTimeThresholdType>(nameof(Type), Type);
            OrderAmount = reader.ReadDecimal(nameof(OrderAmount), DEFAULT_ORDERAMOUNT);
            ItemCount = reader.ReadInt32(nameof(ItemCount), DEFAULT_ITEMCOUNT);
            PrepMinutes = reader.ReadInt32(nameof(PrepMinutes), DEFAULT_PREPMINUTES);
            ItemId = reader.ReadInt32(nameof(ItemId), DEFAULT_ITEMID);
            ItemGroupId = reader.ReadInt32(nameof(ItemGroupId), DEFAULT_ITEMGROUPID);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32(nameof(Id), Id);
            writer.WriteEnum<PrepTimeThresholdType>(nameof(Type), Type);
            writer.WriteDecimal(nameof(OrderAmount), OrderAmount, DEFAULT_ORDERAMOUNT);
            writer.WriteInt32(nameof(ItemCount), ItemCount, DEFAULT_ITEMCOUNT);
            writer.WriteInt32(nameof(PrepMinutes), PrepMinutes, DEFAULT_PREPMINUTES);
            writer.WriteInt32(nameof(ItemId), ItemId, DEFAULT_ITEMID);
            writer.WriteInt32(nameof(ItemGroupId), ItemGroupId, DEFAULT_ITEMGROUPID);
        }

        #endregion
    }
}
