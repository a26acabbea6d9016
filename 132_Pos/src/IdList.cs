/*
 * Keeps a list of integer ids that serializes as a count followed by each value in binary, or as
 * IdListItem elements in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class IdList : List<int>, ISerialize, IXmlSerialize
    {
        public IdList()
        {
        }

        /// <summary>
        /// Copies the ids in enumeration order; the sequence itself must not be null.
        /// </summary>
        public IdList(IEnumerable<int> ids) 
        {
            foreach (var id in ids)
            {
                Add(id);
            }
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set from the count read, so the buffer is sized once. The list must be
            // empty at this point, because a Capacity below Count makes List throw
            // ArgumentOutOfRangeException, and so does a negative count.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var id = reader.ReadInt32();
                Add(id);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var t in this)
            {
                writer.WriteInt32(t);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadInt32ListItems("IdListItem", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
          writer.WriteInt32ListItems("IdListItem", this);
        }
    }
}
