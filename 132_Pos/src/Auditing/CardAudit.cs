using System;
using Syrator.Foundation;
using Syrator.Credit;

namespace Pos.Auditing
{
    /// <summary>
    /// What credit card and gift card audit records share: the merchant account, the amount, the
    /// card and the order.
    /// </summary>
    [Serializable]
    public abstract class CardAudit : Audit
    {
        public MerchantAccountType AccountType { get; set; }
        public decimal Amount { get; set; }
        // what the processor approved (the payment services set it when the transaction completes)
        public decimal ApprovedAmount { get; set; }
        public string CardNumber { get; set; }
        public bool CardPresent { get; set; }
        public decimal NonCashAdjustmentAmount { get; set; }
        public long OrderId { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AccountType = (MerchantAccountType)reader.ReadByte();
            Amount = reader.ReadDecimal();
            CardNumber = reader.ReadStringNull();
            CardPresent = reader.ReadBoolean();
            NonCashAdjustmentAmount = reader.ReadDecimal();
            OrderId = reader.ReadInt64();
            ApprovedAmount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)AccountType);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(CardNumber);
            writer.WriteBoolean(CardPresent);
            writer.WriteDecimal(NonCashAdjustmentAmount);
            writer.WriteInt64(OrderId);
            writer.WriteDecimal(ApprovedAmount);
        }
    }
}
