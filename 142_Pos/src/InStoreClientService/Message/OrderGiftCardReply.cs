/*
 * Holds one int entry id as a reply. It is written and read as a single Int32 through explicit
 * ISerialize members, and the JsonConstructor fills it when the reply arrives as JSON.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The entry id the register gave an ordered gift card.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderGiftCardReply : ISerialize
    {
        public int EntryId { get; private set; }

        public OrderGiftCardReply()
        {
        }

        [JsonConstructor]
        public OrderGiftCardReply(int entryId)
        {
            EntryId = entryId;
        }

        void ISerialize.Read(IReader reader)
        {
            EntryId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(EntryId);
        }
    }
}
