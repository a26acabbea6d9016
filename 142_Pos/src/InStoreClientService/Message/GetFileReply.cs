using Newtonsoft.Json;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The bytes of a file the service holds (the older GetFile reply).
    /// </summary>
    [XmlSerializeIgnore]
    public class GetFileReply : ISerialize
    {
        public byte[] Data { get; private set; }

        public GetFileReply()
        {
        }

        [JsonConstructor]
        public GetFileReply(byte[] data)
        {
            Data = data;
        }

        void ISerialize.Read(IReader reader)
        {
            Data = reader.ReadByteArrayNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByteArrayNull(Data);
        }
    }
}
