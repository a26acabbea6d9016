/*
 * Serializable list of key and timestamp pairs, written as a count followed by each pair.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Synchronization
{
    /// <summary>
    /// Serializable list of key and timestamp pairs.
    /// </summary>
    public class KeyTimestampPairs : List<KeyTimestampPair>, ISerialize
    {
        #region ctor

        public KeyTimestampPairs()
        {
        }

        public KeyTimestampPairs(IEnumerable<KeyTimestampPair> collection)
            : base(collection)
        {
        }

        #endregion

        #region ISerialize

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizing to the count avoids repeated growth while adding; a negative count read
            // from the stream makes the Capacity setter throw.
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var data = reader.ReadObject<KeyTimestampPair>();
                this.Add(data);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so that Read knows how many pairs follow.
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        #endregion
    }
}
