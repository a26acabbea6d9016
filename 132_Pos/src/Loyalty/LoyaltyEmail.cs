/*
 * Holds one loyalty email record, tying together customer, plan, location and order, with binary
 * and XML forms. SentDate is a non-nullable DateTime that the binary form passes through nullable
 * calls. The binary Read turns a stored null into DateTime.MinValue. The XML form handles SentDate
 * as a plain date with no null handling.
 */
using Syrator.Foundation;
using System;

namespace Pos.Loyalty
{
    [Serializable]
    public class LoyaltyEmail : ISerialize, IXmlSerialize
    {
        public Int32 Id { get; set; }
        public Guid CustomerId { get; set; }
        [SerializeNull]
        public DateTime SentDate { get; set; }
        public Int32 EmailId { get; set; }
        public Int32 PlanId { get; set; }
        public Guid LocationId { get; set; }
        public Int64 OrderId { get; set; }
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            CustomerId = reader.ReadGuid();
            // The property cannot hold null, so a null date in the binary data becomes
            // DateTime.MinValue.
            SentDate = reader.ReadDateTimeNull() ?? DateTime.MinValue;
            EmailId = reader.ReadInt32();
            PlanId = reader.ReadInt32();
            LocationId  = reader.ReadGuid();
            OrderId = reader.ReadInt64();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteGuid(CustomerId);
            // SentDate converts implicitly to a DateTime? that has a value, so this call writes a
            // date every time, DateTime.MinValue included.
            writer.WriteDateTimeNull(SentDate);
            writer.WriteInt32(EmailId);
            writer.WriteInt32(PlanId);
            writer.WriteGuid(LocationId);
            writer.WriteInt64(OrderId);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
            // Unlike the binary path, XML reads and writes SentDate as a plain DateTime.
            SentDate = reader.ReadDateTime("SentDate", SentDate);
            EmailId = reader.ReadInt32("EmailId", EmailId);
            PlanId = reader.ReadInt32("PlanId", PlanId);
            LocationId = reader.ReadGuid("LocationId", LocationId);
            OrderId = reader.ReadInt64("OrderId", OrderId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteGuid("CustomerId", CustomerId);
            writer.WriteDateTime("SentDate", SentDate);
            writer.WriteInt32("EmailId", EmailId);
            writer.WriteInt32("PlanId", PlanId);
            writer.WriteGuid("LocationId", LocationId);
            writer.WriteInt64("OrderId", OrderId);
        }

        #endregion
    }
}
