/*
 * Serializes credit card payment rows and a list of them through the IReader/IWriter pair. Each
 * row writes its nine values positionally, and the list writes a count and then each row via
 * WriteObject. Read restores them in the same sequence.
 */
namespace Pos.Reports
{
    using Syrator.Foundation;
    using System;
    using System.Collections.Generic;

    public class CreditCardDetailDetail : ISerialize
    {
        /// <summary>
        /// The four string fields marked SerializeNull use the null-capable
        /// ReadStringNull/WriteStringNull calls, unlike the plain string calls used elsewhere in
        /// these reports.
        /// </summary>
        [SerializeNull]
        public string AuthNumber { get; set; }

        [SerializeNull]
        public string CardType { get; set; }

        [SerializeNull]
        public string Last4Digits { get; set; }

        [SerializeNull]
        public string LocationName { get; set; }

        public long OrderId { get; set; }

        public decimal PaymentAmount { get; set; }

        public decimal PaymentGratuity { get; set; }

        public DateTime PaymentTime { get; set; }

        public decimal PaymentTotal { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Order must match Write exactly: four nullable strings, the 64-bit order id, amount,
            // gratuity, time, then total.
            AuthNumber = reader.ReadStringNull();
            CardType = reader.ReadStringNull();
            Last4Digits = reader.ReadStringNull();
            LocationName = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            PaymentAmount = reader.ReadDecimal();
            PaymentGratuity = reader.ReadDecimal();
            PaymentTime = reader.ReadDateTime();
            PaymentTotal = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(AuthNumber);
            writer.WriteStringNull(CardType);
            writer.WriteStringNull(Last4Digits);
            writer.WriteStringNull(LocationName);
            writer.WriteInt64(OrderId);
            writer.WriteDecimal(PaymentAmount);
            writer.WriteDecimal(PaymentGratuity);
            writer.WriteDateTime(PaymentTime);
            writer.WriteDecimal(PaymentTotal);
        }
    }

    [XmlSerializeIgnore]
    public sealed class CreditCardDetailDetails : List<CreditCardDetailDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set to the stored count before adding; a negative count makes the setter
            // throw.
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var creditCardDetail = reader.ReadObject<CreditCardDetailDetail>();
                base.Add(creditCardDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count precedes the rows so Read knows how many to consume.
            writer.WriteInt32(Count);
            foreach (var creditCardDetail in this)
            {
                writer.WriteObject(creditCardDetail);
            }
        }
    }
}
