using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Credit;

namespace Pos.Auditing
{
    /// <summary>
    /// A credit card transaction's audit record; the card number (or token) is cut to its last
    /// four characters by CreditCardAuditHelper.
    /// </summary>
    [Serializable]
    public class CreditCardAudit : CardAudit
    {
        public string CardHolderName { get; set; }
        public CardType CardType { get; set; }
        public CreditCardAuditEventType EventType { get; set; }
        public CreditCardAuditResult Result { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CardHolderName = reader.ReadStringNull();
            CardType = (CardType)reader.ReadByte();
            EventType = (CreditCardAuditEventType)reader.ReadByte();
            Result = (CreditCardAuditResult)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(CardHolderName);
            writer.WriteByte((byte)CardType);
            writer.WriteByte((byte)EventType);
            writer.WriteByte((byte)Result);
        }
    }
}
