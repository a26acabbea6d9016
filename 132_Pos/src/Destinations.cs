/*
 * Keeps destinations in a dictionary keyed by integer id and serializes the whole collection. The
 * binary form is an Int32 count followed by an id and a destination object for each entry. The XML
 * form writes one Destination element per entry and rebuilds the keys from each item's Id. The
 * serialization constructor passes runtime deserialization data on to Dictionary.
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
    public class Destinations : Dictionary<int, Destination>, ISerialize, IXmlSerialize
    {
        public Destinations() { }

        public Destinations(SerializationInfo info, StreamingContext context) : base(info, context) { }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var destinationId = reader.ReadInt32();
                var destination = reader.ReadObject<Destination>();
                // Existing entries are not cleared first, and Dictionary.Add throws
                // ArgumentException on a repeated id.
                base.Add(destinationId, destination);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var current in this)
            {
                var destinationId = current.Key;
                writer.WriteInt32(destinationId);
                var destination = current.Value;
                writer.WriteObject(destination);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Destination", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Destination", this);
        }
    }
}
