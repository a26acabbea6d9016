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
    public class CreditCardAudit : Audit
    {
        public MerchantAccountType AccountType { get; set; }
        public decimal Amount { get; set; }
        public string CardHolderName { get; set; }
        public string CardNumber { get; set; }
        public bool CardPresent { get; set; }
        public CardType CardType { get; set; }
        public CreditCardAuditEventType EventType { get; set; }
        public decimal NonCashAdjustmentAmount { get; set; }
        public long OrderId { get; set; }
        public CreditCardAuditResult Result { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AccountType = (MerchantAccountType)reader.ReadByte();
            Amount = reader.ReadDecimal();
            CardHolderName = reader.ReadStringNull();
            CardNumber = reader.ReadStringNull();
            CardPresent = reader.ReadBoolean();
            CardType = (CardType)reader.ReadByte();
            EventType = (CreditCardAuditEventType)reader.ReadByte();
            NonCashAdjustmentAmount = reader.ReadDecimal();
            OrderId = reader.ReadInt64();
            Result = (CreditCardAuditResult)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)AccountType);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(CardHolderName);
            writer.WriteStringNull(CardNumber);
            writer.WriteBoolean(CardPresent);
            writer.WriteByte((byte)CardType);
            writer.WriteByte((byte)EventType);
            writer.WriteDecimal(NonCashAdjustmentAmount);
            writer.WriteInt64(OrderId);
            writer.WriteByte((byte)Result);
        }
    }
}
