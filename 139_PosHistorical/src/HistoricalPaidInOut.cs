/*
 * Records one paid-in or paid-out cash movement against a petty account at a till, serialized
 * field by field.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalPaidInOut : ISerialize
    {
        public int Number { get; set; }
        public int EmployeeId { get; set; }
        public PettyAccountType AccountType { get; set; }
        public int TillNumber { get; set; }
        public int PettyAccountId { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// SerializeNull pairs with the ReadStringNull and WriteStringNull calls below, so
        /// Description may be null.
        /// </summary>
        [SerializeNull]
        public string Description { get; set; }
        public DateTime TransactionTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read and Write follow the same order, which is alphabetical by name rather than the
            // declaration order above. AccountType travels as a single byte, so its values must
            // fit in 0 to 255 to round-trip.
            AccountType = (PettyAccountType)reader.ReadByte();
            Amount = reader.ReadDecimal();
            Description = reader.ReadStringNull();
            EmployeeId = reader.ReadInt32();
            Number = reader.ReadInt32();
            PettyAccountId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            TransactionTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)AccountType);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(Description);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(Number);
            writer.WriteInt32(PettyAccountId);
            writer.WriteInt32(TillNumber);
            writer.WriteDateTime(TransactionTime);
        }
    }
}
