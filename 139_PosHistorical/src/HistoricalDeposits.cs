/*
 * Binary list of HistoricalDeposit records. Write puts the Int32 count first and then each
 * deposit, and Read reserves that capacity and reads the same number back.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalDeposits : List<HistoricalDeposit>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = (count);
            for (int i = 0; i < count; i++)
            {
                var x = reader.ReadObject<HistoricalDeposit>();
                this.Add(x);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var x in this)
            {
                writer.WriteObject(x);
            }
        }
    }
}
