/*
 * Holds one deposit taken against a future-dated order: amount, tip, order total, card details,
 * and the employee, till, section, tender, payment and order references. It converts the deposit
 * to and from two formats. ISerialize uses a positional binary stream, and IXmlSerialize uses
 * named XML elements. Each Read fills the same properties, in the same order, that its matching
 * Write emits, so any change to one method of a pair must be made to the other as well.
 */
using Syrator.Credit;
using Syrator.Foundation;
using System;

namespace Pos.Ordering
{
    [Serializable]
    public class FutureDateOrderDeposit : ISerialize, IXmlSerialize
    {
        public decimal Amount { get; set; }

        /// <summary>
        /// SerializeNull appears on exactly the three strings that the binary format reads and
        /// writes with the Null variants of the string calls.
        /// </summary>
        [SerializeNull]
        public string AuthCode { get; set; }

        [SerializeNull]
        public string CardHolderName { get; set; }

        [SerializeNull]
        public string CardNumber { get; set; }

        public DateTime CreatedBusinessDate { get; set; }

        public DateTime CreatedTime { get; set; }

        public int EmployeeId { get; set; }

        public MerchantAccountType MerchantAccountType { get; set; }

        public long OrderId { get; set; }

        public decimal OrderTotal { get; set; }

        public int PaymentId { get; set; }

        public int SectionId { get; set; }

        public int TenderId { get; set; }

        public int TillNumber { get; set; }

        public decimal TipAmount { get; set; }

        /// <summary>
        /// Reads fields in exactly the order Write emits them. The binary stream carries no names,
        /// so adding, removing or reordering a field here without the same change in Write
        /// misaligns every field that follows.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();
            AuthCode = reader.ReadStringNull();
            CardHolderName = reader.ReadStringNull();
            CardNumber = reader.ReadStringNull();
            CreatedBusinessDate = reader.ReadDateTime();
            CreatedTime = reader.ReadDateTime();
            EmployeeId = reader.ReadInt32();
            // The enum travels as a single byte, so its values must fit in 0–255. The cast back
            // does not check that the byte matches a defined member.
            MerchantAccountType = (MerchantAccountType)reader.ReadByte();
            OrderId = reader.ReadInt64();
            OrderTotal = reader.ReadDecimal();
            PaymentId = reader.ReadInt32();
            SectionId = reader.ReadInt32();
            TenderId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            TipAmount = reader.ReadDecimal();
        }

        /// <summary>
        /// The order of these calls defines the binary layout and must stay identical to Read.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(AuthCode);
            writer.WriteStringNull(CardHolderName);
            writer.WriteStringNull(CardNumber);
            writer.WriteDateTime(CreatedBusinessDate);
            writer.WriteDateTime(CreatedTime);
            writer.WriteInt32(EmployeeId);
            // Casting to byte keeps only the low eight bits of the enum value.
            writer.WriteByte((byte)MerchantAccountType);
            writer.WriteInt64(OrderId);
            writer.WriteDecimal(OrderTotal);
            writer.WriteInt32(PaymentId);
            writer.WriteInt32(SectionId);
            writer.WriteInt32(TenderId);
            writer.WriteInt32(TillNumber);
            writer.WriteDecimal(TipAmount);
        }

        /// <summary>
        /// Each element is looked up by its property name, and the property's current value is
        /// passed with it. Renaming a property therefore changes which XML element is read.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Amount = reader.ReadDecimal(nameof(Amount), Amount);
            AuthCode = reader.ReadString(nameof(AuthCode), AuthCode);
            CardHolderName = reader.ReadString(nameof(CardHolderName), CardHolderName);
            CardNumber = reader.ReadString(nameof(CardNumber), CardNumber);
            CreatedBusinessDate = reader.ReadDateTime(nameof(CreatedBusinessDate), CreatedBusinessDate);
            CreatedTime = reader.ReadDateTime(nameof(CreatedTime), CreatedTime);
            EmployeeId = reader.ReadInt32(nameof(EmployeeId), EmployeeId);
            MerchantAccountType = reader.ReadEnum(nameof(MerchantAccountType), MerchantAccountType);
            OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
            OrderTotal = reader.ReadDecimal(nameof(OrderTotal), OrderTotal);
            PaymentId = reader.ReadInt32(nameof(PaymentId), PaymentId);
            SectionId = reader.ReadInt32(nameof(SectionId), SectionId);
            TenderId = reader.ReadInt32(nameof(TenderId), TenderId);
            TillNumber = reader.ReadInt32(nameof(TillNumber), TillNumber);
            TipAmount = reader.ReadDecimal(nameof(TipAmount), TipAmount);
        }

        /// <summary>
        /// Element names come from nameof, so renaming a property changes the XML written and stops
        /// XML written under the old name from being read into it.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDecimal(nameof(Amount), Amount);
            writer.WriteString(nameof(AuthCode), AuthCode);
            writer.WriteString(nameof(CardHolderName), CardHolderName);
            writer.WriteString(nameof(CardNumber), CardNumber);
            writer.WriteDateTime(nameof(CreatedBusinessDate), CreatedBusinessDate);
            writer.WriteDateTime(nameof(CreatedTime), CreatedTime);
            writer.WriteInt32(nameof(EmployeeId), EmployeeId);
            writer.WriteEnum(nameof(MerchantAccountType), MerchantAccountType);
            writer.WriteInt64(nameof(OrderId), OrderId);
            writer.WriteDecimal(nameof(OrderTotal), OrderTotal);
            writer.WriteInt32(nameof(PaymentId), PaymentId);
            writer.WriteInt32(nameof(SectionId), SectionId);
            writer.WriteInt32(nameof(TenderId), TenderId);
            writer.WriteInt32(nameof(TillNumber), TillNumber);
            writer.WriteDecimal(nameof(TipAmount), TipAmount);
        }
    }
}
