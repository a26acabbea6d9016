/*
 * Keeps keyboard shortcuts in a dictionary keyed by int. The binary layout is an int count
 * followed by each key and its shortcut in enumeration order. In XML, each key comes from the
 * shortcut's Id property rather than from a stored key.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class KeyboardShortcuts : Dictionary<int, KeyboardShortcut>, ISerialize, IXmlSerialize
    {
        public KeyboardShortcuts() : base() { }

        public KeyboardShortcuts(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                KeyboardShortcut value = reader.ReadObject<KeyboardShortcut>();
                // Add throws on a key the dictionary already holds, whether that key is repeated
                // in the stream or was present before the read began.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count written here tells Read how many key and shortcut pairs follow.
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                KeyboardShortcut value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems<int, KeyboardShortcut>("KeyboardShortcut", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems<int, KeyboardShortcut>("KeyboardShortcut", this);
        }
    }
}
