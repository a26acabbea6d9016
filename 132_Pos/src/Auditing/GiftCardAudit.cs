using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Credit;

namespace Pos.Auditing
{
    /// <summary>
    /// A gift card transaction's audit record; the card number is cut to its last four
    /// characters by GiftCardAuditHelper.
    /// </summary>
    [Serializable]
    public class GiftCardAudit : CardAudit
    {
        public GiftCardAuditEventType EventType { get; set; }
        public GiftCardAuditResult Result { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            EventType = (GiftCardAuditEventType)reader.ReadByte();
            Result = (GiftCardAuditResult)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)EventType);
            writer.WriteByte((byte)Result);
        }
    }
}
