/*
 * Holds panels in a dictionary keyed by integer id. In binary form it is an Int32 count followed
 * by id and panel pairs. In XML it is one Panel element per entry, with the key taken from each
 * panel's Id. A binary read adds to the existing entries, and Dictionary.Add throws
 * ArgumentException on a repeated id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Panels : Dictionary<int, Panel>, ISerialize, IXmlSerialize
    {
        public Panels() { }

        public Panels(SerializationInfo info, StreamingContext context) : base(info, context) { }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var panelId = reader.ReadInt32();
                var panel = reader.ReadObject<Panel>();
                Add(panelId, panel);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var current in this)
            {
                var panelId = current.Key;
                // The binary form writes the key separately from the panel, so it need not equal
                // the panel's own Id there. XML, by contrast, rebuilds keys from Id.
                writer.WriteInt32(panelId);
                var panel = current.Value;
                writer.WriteObject(panel);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Panel", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Panel", this);
        }
    }
}
