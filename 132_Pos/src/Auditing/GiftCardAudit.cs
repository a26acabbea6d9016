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
    public class GiftCardAudit : Audit
    {
        public MerchantAccountType AccountType { get; set; }
        public decimal Amount { get; set; }
        public string CardNumber { get; set; }
        public bool CardPresent { get; set; }
        public GiftCardAuditEventType EventType { get; set; }
        public decimal NonCashAdjustmentAmount { get; set; }
        public long OrderId { get; set; }
        public GiftCardAuditResult Result { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AccountType = (MerchantAccountType)reader.ReadByte();
            Amount = reader.ReadDecimal();
            CardNumber = reader.ReadStringNull();
            CardPresent = reader.ReadBoolean();
            EventType = (GiftCardAuditEventType)reader.ReadByte();
            NonCashAdjustmentAmount = reader.ReadDecimal();
            OrderId = reader.ReadInt64();
            Result = (GiftCardAuditResult)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)AccountType);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(CardNumber);
            writer.WriteBoolean(CardPresent);
            writer.WriteByte((byte)EventType);
            writer.WriteDecimal(NonCashAdjustmentAmount);
            writer.WriteInt64(OrderId);
            writer.WriteByte((byte)Result);
        }
    }
}
