/*
 * A list of item donations serialized as a 32-bit count followed by each donation's own fields in
 * list order.
 */
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemDonations : List<HistoricalOrderItemDonation>, ISerialize
    {
        #region ISerialize

        /// <summary>
        /// Presizes to the stored count, which the Capacity setter rejects if negative, then
        /// appends each donation, so the list is expected to start empty.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                var donation = reader.ReadObject<HistoricalOrderItemDonation>();
                Add(donation);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var donation in this)
            {
                writer.WriteObject(donation);
            }
        }
        #endregion ISerialize
    }
}
