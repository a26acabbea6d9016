/*
 * Reply returning a till number after a cash drawer assignment. Its explicit ISerialize members
 * read and write that single Int32 and nothing else.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AssignCashDrawerReply : ISerialize
    {
        public int TillNumber { get; set; }

        public AssignCashDrawerReply()
        {
        }

        [JsonConstructor]
        public AssignCashDrawerReply(int tillNumber)
        {
            TillNumber = tillNumber;
        }

        void ISerialize.Read(IReader reader)
        {
            TillNumber = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TillNumber);
        }
    }
}
