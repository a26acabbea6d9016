/*
 * Writes a till's skims as a count followed by each skim, so that Read knows how many objects to
 * take back.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    /// The cash skims of a till.
    /// </summary>
    public class CashSkims : List<CashSkim>, ISerialize
    {
        /// <summary>
        /// Appends to whatever the list already holds, because it does not clear the list first. A
        /// count of zero adds nothing.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                Add(reader.ReadObject<CashSkim>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var cashSkim in this)
            {
                writer.WriteObject(cashSkim);
            }
        }
    }
}
