/*
 * Asks for location settings by an id and a version, sent as a Guid and an Int32 after the base
 * request's fields. Both are set only at construction or by Read.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the location settings, by id or newer than a version.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetLocationSettingsRequest : RequestBase
    {
        public Guid Id { get; private set; }

        public int Version { get; private set; }

        public GetLocationSettingsRequest()
        {
        }

        [JsonConstructor]
        public GetLocationSettingsRequest(Guid id, int version)
        {
            Id = id;
            Version = version;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Same order as Write: the Guid first, then the version.
            Id = reader.ReadGuid();
            Version = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(Id);
            writer.WriteInt32(Version);
        }
    }
}
