/*
 * Keeps cash drawers in a dictionary keyed by an int and serializes the whole set. The binary form
 * is a count followed by key and value pairs in the dictionary's enumeration order. The XML form
 * hands the work to the library's dictionary helpers, which take each key from the drawer's Id
 * rather than from a stored key.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class CashDrawers : Dictionary<int, CashDrawer>, ISerialize, IXmlSerialize
    {
        public CashDrawers() : base() { }

        public CashDrawers(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                CashDrawer value = reader.ReadObject<CashDrawer>();
                // Add throws on a key that is already present, so the read fails partway if the
                // stream repeats a key or if the dictionary already holds that key.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                CashDrawer value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems<int, CashDrawer>("CashDrawer", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems<int, CashDrawer>("CashDrawer", this);
        }
    }
}
