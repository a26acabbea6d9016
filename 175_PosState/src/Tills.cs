/*
 * Holds tills keyed by number, with lookup, an open-till count and serialization as a count
 * followed by key and till pairs.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.State
{
    public class Tills : Dictionary<int, Till>, ISerialize
    {
        public Till GetByNumber(int tillNumber)
        {
            Till till = null;
            // A missing number returns null instead of throwing.
            this.TryGetValue(tillNumber, out till);
            return till;
        }

        public int GetOpenTillCount()
        {
            int openTillCount = 0;
            foreach (Till till in this.Values)
            {
                // A till counts as open until it is checked out.
                if (!till.CheckedOut)
                    ++openTillCount;
            }

            return openTillCount;
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            for (int index = 0; index < count; ++index)
            {
                int key = reader.ReadInt32();
                Till till = reader.ReadObject<Till>();
                // Add throws on a duplicate key, including a key already present before Read
                // started.
                this.Add(key, till);
            } 
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            foreach (var entry in this)
            {
                var key = entry.Key;
                writer.WriteInt32(key);

                var value = entry.Value;
                writer.WriteObject(value);
            }
        }
    }
}
