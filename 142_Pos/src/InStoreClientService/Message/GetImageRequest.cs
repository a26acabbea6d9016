/*
 * Asks for an image by id and version, both sent as Int32 after the base request's fields. The
 * empty constructor serves deserialization, and the JSON constructor sets both values once.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for an image by its id and version.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetImageRequest : RequestBase
    {
        public int ImageId { get; private set; }

        public int Version { get; private set; }

        public GetImageRequest()
        {
        }

        [JsonConstructor]
        public GetImageRequest(int imageId, int version)
        {
            ImageId = imageId;
            Version = version;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // ImageId is read before Version because Write puts it first. Swapping either side
            // alone would switch the two numbers.
            ImageId = reader.ReadInt32();
            Version = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ImageId);
            writer.WriteInt32(Version);
        }
    }
}
