/*
 * Asks for the group settings against a version number, carried as one Int32 after the base
 * request's fields. The version is set once, through the JSON constructor or Read.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the group settings newer than a version.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetGroupSettingsRequest : RequestBase
    {
        public int Version { get; private set; }

        public GetGroupSettingsRequest()
        {
        }

        [JsonConstructor]
        public GetGroupSettingsRequest(int version)
        {
            Version = version;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Must mirror Write: base fields first, then the version.
            Version = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Version);
        }
    }
}
