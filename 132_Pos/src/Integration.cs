/*
 * Stores an integration settings record (a short type code and a configuration string) and a
 * dictionary of such records keyed by int. Each class can be written to and read from a positional
 * binary stream or named XML elements. Every Read/Write override calls the base class first, so
 * base fields come before these fields in both formats. In binary, the dictionary writes a count
 * and then, for each entry, its int key followed by the object, and reads that sequence back. Its
 * XML path instead takes each entry's key from the item's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class Integration : SettingsObjectBase
    {
        public short IntegrationType { get; set; }

        public string Configuration { get; set; }

        /// <summary>
        /// Reads fields in exactly the order Write emits them, after the base fields. Reordering
        /// either side shifts every later value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            IntegrationType = reader.ReadInt16();

            Configuration = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt16(IntegrationType);

            writer.WriteStringNull(Configuration);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            IntegrationType = reader.ReadInt16("IntegrationType", IntegrationType);

            Configuration = reader.ReadString("Configuration", Configuration);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt16("IntegrationType", IntegrationType);

            writer.WriteString("Configuration", Configuration);
        }
    }

    [Serializable]
    [XmlSerializeKey("Id")]
    public class Integrations : Dictionary<int, Integration>, ISerialize, IXmlSerialize
    {
        public Integrations()
        {
        }

        /// <summary>
        /// Deserialization constructor, needed because Dictionary implements ISerializable; it
        /// forwards to the base.
        /// </summary>
        public Integrations(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();

                Integration value = reader.ReadObject<Integration>();

                // Add throws on a repeated key, so a stream with duplicate keys stops partway
                // through, with the earlier entries already added.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, Integration> pair in this)
            {
                int key = pair.Key;

                writer.WriteInt32(key);

                Integration value = pair.Value;

                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Integration", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Integration", this);
        }
    }
}
