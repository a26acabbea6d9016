/*
 * Carries a location's identity and status and serializes it only in binary form: the class
 * implements ISerialize alone and is marked XmlSerializeIgnore. It has no base class, so the
 * stream holds just these ten values.
 */
using Syrator.Foundation;
using Pos.Global;
using System;

namespace Pos
{
    [Serializable]
    [XmlSerializeIgnore]
    public class Location : ISerialize
    {
        public string Database { get; set; }
        public string ExternalToken { get; set; }
        public Guid GroupId { get; set; }
        public Guid Id { get; set; }
        public bool IsFranchisee { get; set; }
        public LocationEnvironmentType LocationEnvironmentType { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public LocationStatus Status { get; set; }
        [SerializeNull]
        public string SiteId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Database = reader.ReadString();
            ExternalToken = reader.ReadString();
            GroupId = reader.ReadGuid();
            Id = reader.ReadGuid();
            IsFranchisee = reader.ReadBoolean();
            Name = reader.ReadString();
            Number = reader.ReadInt32();
            // The stream order differs from the declaration order, with Status before
            // LocationEnvironmentType. Write uses the same order, and any change must keep the two
            // methods in step.
            Status = (LocationStatus)reader.ReadByte();
            LocationEnvironmentType = (LocationEnvironmentType)reader.ReadByte();
            // Only SiteId uses the null-aware string pair, matching its SerializeNull attribute.
            SiteId = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Database);
            writer.WriteString(ExternalToken);
            writer.WriteGuid(GroupId);
            writer.WriteGuid(Id);
            writer.WriteBoolean(IsFranchisee);
            writer.WriteString(Name);
            writer.WriteInt32(Number);
            writer.WriteByte((byte)Status);
            writer.WriteByte((byte)LocationEnvironmentType);
            writer.WriteStringNull(SiteId);
        }
    }
}
