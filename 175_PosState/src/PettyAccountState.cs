/*
 * Holds a running transaction amount and count for a petty account.
 */
using Syrator.Foundation;

namespace Pos.State
{
    public class PettyAccountState : ISerialize
    {
        public decimal TransactionAmount { get; set; }
        public int TransactionCount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read takes the decimal before the count, matching Write, or the stream falls out of
            // step.
            TransactionAmount = reader.ReadDecimal();
            TransactionCount = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(TransactionAmount);
            writer.WriteInt32(TransactionCount);
        }
    }
}
