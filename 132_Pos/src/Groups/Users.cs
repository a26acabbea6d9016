/*
 * Keeps users in a dictionary keyed by Guid, with a binary form of a count followed by key and
 * user pairs; XmlSerializeIgnore keeps it out of XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    [XmlSerializeIgnore]
    public class Users : Dictionary<Guid, User>, ISerialize
    {
        #region Constructors
        public Users()
        {
        }

        public Users(IEnumerable<User> users)
        {
            // Each user is keyed by its own Id; a duplicate Id makes Add throw ArgumentException.
            if (users == null) throw new ArgumentNullException("users");

            foreach (User user in users)
            {
                Add(user.Id, user);
            }
        }

        public Users(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int length = reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                // The key is read separately from the user, so on this path it need not equal the
                // user's Id.
                Guid key = reader.ReadGuid();
                User value = reader.ReadObject<User>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<Guid, User> pair in this)
            {
                Guid key = pair.Key;
                writer.WriteGuid(key);
                User value = pair.Value;
                writer.WriteObject(value);
            }
        }
        #endregion
    }
}
