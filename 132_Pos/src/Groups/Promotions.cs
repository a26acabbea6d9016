/*
 * Two records for single-use promotion codes: a container holding aggregate promotions, a stored
 * code count and a list of codes, and a per-code record with its redemption state. Both have
 * binary persistence only. The container writes its aggregate object, then the count property,
 * then the list length and each code, and reads them back in the same order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    public class SingleUsePromotionCodesWithRedemptionInfo : ISerialize
    {
        public Promotions AggregatePromotions { get; set; } = new Promotions();
        /// <summary>
        /// Serialized on its own; nothing here keeps it equal to Codes.Count, so the two values can
        /// differ.
        /// </summary>
        public int CodeCount { get; set; }
        public List<SingleUsePromotionCodeWithRedemptionInfo> Codes { get; set; } = new List<SingleUsePromotionCodeWithRedemptionInfo>();

        void ISerialize.Read(IReader reader)
        {
            AggregatePromotions = reader.ReadObject<Promotions>();
            CodeCount = reader.ReadInt32();

            // Length prefix that Write takes from Codes.Count. It presizes a new list, so Read
            // replaces any existing codes rather than appending to them.
            var count = reader.ReadInt32();
            Codes = new List<SingleUsePromotionCodeWithRedemptionInfo>(count);

            for (var i = 0; i < count; i++)
            {
                var code = reader.ReadObject<SingleUsePromotionCodeWithRedemptionInfo>();
                Codes.Add(code);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(AggregatePromotions);
            writer.WriteInt32(CodeCount);
            writer.WriteInt32(Codes.Count);

            foreach (var code in Codes)
            {
                writer.WriteObject(code);
            }
        }
    }

    /// <summary>
    /// A per-code record that is excluded from XML. Fields that may be absent use the null-aware
    /// reader and writer calls, so a null such as an unredeemed code's RedeemedTime round-trips as
    /// null.
    /// </summary>
    [XmlSerializeIgnore]
    public class SingleUsePromotionCodeWithRedemptionInfo : ISerialize
    {
        public string Code { get; set; }
        public bool Deleted { get; set; }
        public int Id { get; set; }
        public Guid? LocationId { get; set; }
        [SerializeNull]
        public string LocationName { get; set; }
        public long? OrderId { get; set; }
        public int PromotionId { get; set; }
        [SerializeNull]
        public string PromotionName { get; set; }
        public bool Redeemed { get; set; }
        public DateTime? RedeemedTime { get; set; }

        #region ISerialize Members

        /// <summary>
        /// Mirrors Write field by field. Code uses plain ReadString while the two names use the
        /// null-aware variant, matching the calls in Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Code = reader.ReadString();
            Deleted = reader.ReadBoolean();
            Id = reader.ReadInt32();
            LocationId = reader.ReadGuidNull();
            LocationName = reader.ReadStringNull();
            OrderId = reader.ReadInt64Null();
            PromotionId = reader.ReadInt32();
            PromotionName = reader.ReadStringNull();
            Redeemed = reader.ReadBoolean();
            RedeemedTime = reader.ReadDateTimeNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Code);
            writer.WriteBoolean(Deleted);
            writer.WriteInt32(Id);
            writer.WriteGuidNull(LocationId);
            writer.WriteStringNull(LocationName);
            writer.WriteInt64Null(OrderId);
            writer.WriteInt32(PromotionId);
            writer.WriteStringNull(PromotionName);
            writer.WriteBoolean(Redeemed);
            writer.WriteDateTimeNull(RedeemedTime);
        }

        #endregion
    }
}
