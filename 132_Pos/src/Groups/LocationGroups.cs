/*
 * A dictionary of LocationGroup objects keyed by integer id, with binary and XML persistence. The
 * binary form is a count followed by id and object pairs. Read adds to the existing entries rather
 * than clearing them, so a repeated id, or an id already present, makes Add throw.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation; 
using Pos.Security;

namespace Pos.Groups
{
    [Serializable, XmlSerializeKey("Id")] 
    
    public class LocationGroups : Dictionary<int, LocationGroup>, ISerialize, IXmlSerialize
    {
        #region Constructors

        public LocationGroups() { }
        /// <summary>
        /// Passes serialization info to the Dictionary base so runtime serialization can rebuild
        /// the entries.
        /// </summary>
        public LocationGroups(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion //Constructors

        #region Methods

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                int id = reader.ReadInt32();
                var locationGroup = reader.ReadObject<LocationGroup>();
                // The key comes from the stream, not from the group object, so it is kept exactly
                // as it was written.
                Add(id, locationGroup);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, LocationGroup> kv in this)
            {
                int id = kv.Key;
                writer.WriteInt32(id);
                var locationGroup = kv.Value;
                writer.WriteObject(locationGroup);
            }
        }
        #endregion //ISerialize Members

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each item's key is taken from its Id property, so after an XML load the key always
            // equals the group's Id.
            reader.ReadObjectDictionaryItems<int, LocationGroup>("LocationGroup", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("LocationGroup", this);
        }
        #endregion //IXmlSerialize Members
        #endregion //Methods
    }
}
