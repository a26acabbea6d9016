/*
 * A list of pay periods, stored in binary as an Int32 count followed by each period.
 */
namespace Pos
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    [System.Serializable]
    [XmlSerializeIgnore]
    public class PayPeriods : List<PayPeriod>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // The local named period holds the item count. Reading appends to any items already
            // present, and a negative count, or one below the current Count, makes the Capacity
            // assignment throw.
            int period = reader.ReadInt32();
            this.Capacity = period;

            for (int i = 0; i < period; i++)
            {
                PayPeriod p = reader.ReadObject<PayPeriod>();
                this.Add(p);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            foreach (PayPeriod period in this)
            {
                writer.WriteObject(period);
            }
        }
    }
}
