/*
 * Maps integer keys to Job settings and stores the whole map in the same two formats Job uses. The
 * binary form writes a count, then each key followed by its Job. The XML form stores Job elements
 * and takes each entry's key from the Job's Id.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Jobs : Dictionary<int, Job>, ISerialize, IXmlSerialize
    {
        public Jobs ()
        {
        }

        public Jobs (SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Adds to whatever the dictionary already holds, so a key repeated in the stream or
        /// already present makes Add throw.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            var count = reader.ReadInt32();
            for (var index = 0; index < count; index++) {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<Job>();
                Add(key, value);
            }
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var pair in this) {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }
        
        /// <summary>
        /// Keys come from each Job's Id, so in XML a key always equals its Job's Id.
        /// </summary>
        void IXmlSerialize.Read (IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Job", (Job k) => k.Id, this);
        }

        void IXmlSerialize.Write (IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Job", this);
        }
    }
}
