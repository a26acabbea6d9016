/*
 * Keeps every configured printer in a dictionary keyed by an integer and serializes the whole set
 * either as binary key/value pairs or as XML items keyed by each printer's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Printers : Dictionary<int, Printer>, ISerialize, IXmlSerialize
    {
        public Printers()
        {
        }

        /// <summary>
        /// This constructor lets standard .NET runtime serialization rebuild the dictionary.
        /// </summary>
        public Printers(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Reads a count and then that many key/Printer pairs, as Write produces them; nothing is
        /// cleared first, and Add throws if a key repeats.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                Printer value = reader.ReadObject<Printer>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, Printer> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                Printer value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // XML items carry no separate key; each entry is keyed by its Printer's Id.
            reader.ReadObjectDictionaryItems("Printer", (Printer k) => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Printer", this);
        }
    }
}
