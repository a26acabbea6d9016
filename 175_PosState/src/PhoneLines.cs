/*
 * A dictionary of phone lines keyed by line number that can be written to a stream and read back.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.State
{
    public class PhoneLines : Dictionary<int, PhoneLine>, ISerialize
    {
        public PhoneLine GetByNumber(int lineNumber)
        {
            // Returns null instead of throwing when the line number is absent.
            if (ContainsKey(lineNumber))
                return this[lineNumber];
            else
                return null;
        }

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // The stream holds a count followed by that many key and line pairs, in the order
            // Write emits them.
            int modCount = reader.ReadInt32();

            for (int i = 0; i < modCount; i++)
            {
                int key = reader.ReadInt32();
                PhoneLine line = reader.ReadObject<PhoneLine>();

                // Add throws on a duplicate key, so reading into a dictionary that already holds
                // that line number fails.
                Add(key, line);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, PhoneLine> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                PhoneLine line = kvp.Value;
                writer.WriteObject(line);
            }
        }

        #endregion
    }
}
