/*
 * A preference value under a Guid key, with an optional user id, group id and short area number,
 * persisted in binary form only and excluded from XML. Read and Write handle the fields in
 * alphabetical order: Area, GroupId, Key, UserId, Value. The three optional fields use null-aware
 * calls, while Key and Value use the plain ones.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    [XmlSerializeIgnore]
    public class UserPreference : ISerialize
    {
        public short? Area { get; set; }
        public Guid? GroupId { get; set; }
        public Guid Key { get; set; }
        public Guid? UserId { get; set; }
        public string Value { get; set; }

        public UserPreference() {}

        /// <summary>
        /// The parameter order differs from the serialized order; only the Read and Write pair must
        /// agree with each other.
        /// </summary>
        public UserPreference(Guid? userId, Guid? groupId, short? area, Guid key, string value)
        {
            UserId = userId;
            GroupId = groupId;
            Area = area;
            Key = key;
            Value = value;
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            Area = reader.ReadInt16Null();
            GroupId = reader.ReadGuidNull();
            Key = reader.ReadGuid();
            UserId = reader.ReadGuidNull();
            // Plain ReadString, matching the plain WriteString in Write.
            Value = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt16Null(Area);
            writer.WriteGuidNull(GroupId);
            writer.WriteGuid(Key);
            writer.WriteGuidNull(UserId);
            writer.WriteString(Value);
        }

        #endregion
    }
}
