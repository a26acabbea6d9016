/*
 * The payments list, which finds a payment by PaymentId and is stored as a count followed by each
 * payment object.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalPayments : List<HistoricalPayment>, ISerialize
    {
        /// <summary>
        /// Performs a linear search that returns the first payment whose PaymentId matches, or null
        /// if there is none. Duplicates after the first stay unreachable here.
        /// </summary>
        public HistoricalPayment GetById(int id)
        {
            foreach (var payment in this)
            {
                if (payment.PaymentId == id)
                    return payment;
            }
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var payment = reader.ReadObject<HistoricalPayment>();
                Add(payment);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            for (int i = 0; i < Count; i++)
            {
                writer.WriteObject(this[i]);
            }
        }
    }
}
