/*
 * A list of deposit removals that serializes itself. In binary it is an Int32 count followed by
 * each entry; in XML it is repeated RemoveOrderDepositEntry items.
 */
namespace Pos.State.Data
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    public class RemoveOrderDepositEntries : List<RemoveOrderDepositEntry>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Entries are appended, so the list should be empty on entry. Capacity is sized to the
        /// stored count, and a negative count, or one below the current Count, makes that setter
        /// throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            this.Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var orderRefundEntry = reader.ReadObject<RemoveOrderDepositEntry>();
                this.Add(orderRefundEntry);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var removeOrderDepositEntry in this)
            {
                writer.WriteObject(removeOrderDepositEntry);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("RemoveOrderDepositEntry", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("RemoveOrderDepositEntry", this);
        }
    }
}
