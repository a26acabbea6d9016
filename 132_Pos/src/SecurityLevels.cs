/*
 * Holds security levels in a dictionary keyed by int and serializes it. The binary form writes a
 * count, then each key followed by its level, and reads them back in the same pairs. XML uses the
 * library's dictionary helpers, taking each level's Id as its key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    [Serializable, XmlSerializeKey("Id")]
    public class SecurityLevels : Dictionary<int, SecurityLevel>, ISerialize, IXmlSerialize
    {
        #region Serialization

        public SecurityLevels()
        {
        }

        public SecurityLevels(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for(var i = 0; i < count; ++i)
            {
                var securityLevelId = reader.ReadInt32();
                var securityLevel = reader.ReadObject<SecurityLevel>();
                // Dictionary.Add throws if the stream repeats a key, so a duplicate stops the read
                // with the earlier levels already added.
                Add(securityLevelId, securityLevel);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach(var pair in this)
            {
                var key = pair.Key;
                // The key is written separately from the level, so it is kept even when it differs
                // from the level's Id.
                writer.WriteInt32(key);
                var securityLevel = pair.Value;
                writer.WriteObject(securityLevel);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("SecurityLevel", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("SecurityLevel", this);
        }

        #endregion Serialization
    }
}
