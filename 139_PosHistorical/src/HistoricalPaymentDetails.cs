/*
 * A list of payment details that looks entries up by DetailId and serializes as a count followed
 * by each detail.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalPaymentDetails : List<HistoricalPaymentDetail>, ISerialize
    {
        /// <summary>
        /// Scans the list in order and returns the first detail with the id, or null when none
        /// matches. With duplicate ids, later entries are never returned.
        /// </summary>
        public HistoricalPaymentDetail GetById(int id)
        {
            foreach (var detail in this)
            {
                if (detail.DetailId == id)
                    return detail;
            }
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var detail = reader.ReadObject<HistoricalPaymentDetail>();
                Add(detail);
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
