using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Historical;

namespace Pos.State.TillManagement
{
    /// <summary>
    /// Cash put into (<see cref="PaidIn"/>) or taken out of (<see cref="PaidOut"/>) a till against a
    /// petty account, saved in binary and XML form.
    /// </summary>
    public abstract class PaidInOut : ISerialize, IXmlSerialize
    {
        /// <summary>XML element name of each concrete class.</summary>
        public static Dictionary<Type, string> XmlTypeNameMap { get; } = new Dictionary<Type, string>
        {
            { typeof(PaidIn), nameof(PaidIn) },
            { typeof(PaidOut), nameof(PaidOut) }
        };

        /// <summary>The reverse of <see cref="XmlTypeNameMap"/>.</summary>
        public static Dictionary<string, Type> XmlNameTypeMap { get; } = new Dictionary<string, Type>
        {
            { nameof(PaidIn), typeof(PaidIn) },
            { nameof(PaidOut), typeof(PaidOut) }
        };

        public int Number { get; set; }

        public int EmployeeId { get; set; }

        public int TillNumber { get; set; }

        public int PettyAccountId { get; set; }

        public decimal Amount { get; set; }

        [SerializeNull]
        public string Description { get; set; }

        public DateTime TransactionTime { get; set; }

        public abstract PaidInOutType TransactionType { get; }

        public abstract PettyAccountType AccountType { get; }

        public HistoricalPaidInOut ToHistoricalPaidInOut()
        {
            return new HistoricalPaidInOut
            {
                AccountType = AccountType,
                Amount = Amount,
                Description = Description,
                EmployeeId = EmployeeId,
                Number = Number,
                PettyAccountId = PettyAccountId,
                TillNumber = TillNumber,
                TransactionTime = TransactionTime
            };
        }

        void ISerialize.Read(IReader reader)
        {
            Number = reader.ReadInt32();
            EmployeeId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            PettyAccountId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            Description = reader.ReadStringNull();
            TransactionTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Number);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(TillNumber);
            writer.WriteInt32(PettyAccountId);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(Description);
            writer.WriteDateTime(TransactionTime);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Number = reader.ReadInt32("Number", Number);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            TillNumber = reader.ReadInt32("TillNumber", TillNumber);
            PettyAccountId = reader.ReadInt32("PettyAccountId", PettyAccountId);
            Amount = reader.ReadDecimal("Amount", Amount);
            Description = reader.ReadString("Description", Description);
            TransactionTime = reader.ReadDateTime("TransactionTime", TransactionTime);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Number", Number);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteInt32("TillNumber", TillNumber);
            writer.WriteInt32("PettyAccountId", PettyAccountId);
            writer.WriteDecimal("Amount", Amount);
            writer.WriteString("Description", Description);
            writer.WriteDateTime("TransactionTime", TransactionTime);
        }
    }
}
