/*
 * Holds one card kept on file and offers display helpers over its stored strings. ExpirationDate
 * is kept as text, and the formatted and expiry properties read it as two digits of month followed
 * by two of year. The expiry check parses with InvariantCulture and AddMonths(1), so a card counts
 * as expired from the first day of the month after its stated month. A null or unparseable date
 * never counts as expired. Both serialization pairs handle the same six fields in one fixed order,
 * and in binary form the two enums travel as Int32 values.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// A card a customer keeps on file.
    /// </summary>
    [Serializable]
    public class CustomerPayment : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public string AccountNumber { get; set; }

        public Syrator.Credit.CardType CardType { get; set; }

        public string ExpirationDate { get; set; }

        public string MaskedAccountNumber { get; set; }

        public TenderType TenderType { get; set; }

        /// <summary>
        /// Enum ToString yields the member name, or the plain number when the stored value has no
        /// named member.
        /// </summary>
        public string DisplayCardType => CardType.ToString();

        /// <summary>ExpirationDate ("MMyy") as "MM/yy"; any other form as it is.</summary>
        public string ExpirationDateFormatted => ExpirationDate?.Length == 4 ? ExpirationDate.Insert(2, "/") : ExpirationDate;

        /// <summary>Whether the month of ExpirationDate ("MMyy") has passed.</summary>
        public bool IsExpired => DateTime.TryParseExact(ExpirationDate, "MMyy", System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.None, out var month) && month.AddMonths(1) <= DateTime.Today;

        public CustomerPayment()
        {
        }

        /// <summary>
        /// The order here must match Write exactly. Any mismatch would load, for example, a card
        /// type into the wrong field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            AccountNumber = reader.ReadStringNull();
            // These casts accept any Int32, including numbers with no named member.
            CardType = (Syrator.Credit.CardType)reader.ReadInt32();
            ExpirationDate = reader.ReadStringNull();
            MaskedAccountNumber = reader.ReadStringNull();
            TenderType = (TenderType)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteStringNull(AccountNumber);
            writer.WriteInt32((int)CardType);
            writer.WriteStringNull(ExpirationDate);
            writer.WriteStringNull(MaskedAccountNumber);
            writer.WriteInt32((int)TenderType);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            AccountNumber = reader.ReadString("AccountNumber", AccountNumber);
            CardType = reader.ReadEnum("CardType", CardType);
            ExpirationDate = reader.ReadString("ExpirationDate", ExpirationDate);
            MaskedAccountNumber = reader.ReadString("MaskedAccountNumber", MaskedAccountNumber);
            TenderType = reader.ReadEnum("TenderType", TenderType);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("AccountNumber", AccountNumber);
            writer.WriteEnum("CardType", CardType);
            writer.WriteString("ExpirationDate", ExpirationDate);
            writer.WriteString("MaskedAccountNumber", MaskedAccountNumber);
            writer.WriteEnum("TenderType", TenderType);
        }
    }
}
