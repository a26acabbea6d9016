/*
 * Holds one int promotion id as a reply, moved by explicit ISerialize members as a single Int32,
 * with the JsonConstructor covering JSON. Read and Write must keep the same width, or the value is
 * misparsed.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The id of the promotion the register gave an ordered combo.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderComboReply : ISerialize
    {
        public int PromotionId { get; private set; }

        public OrderComboReply()
        {
        }

        [JsonConstructor]
        public OrderComboReply(int promotionId)
        {
            PromotionId = promotionId;
        }

        void ISerialize.Read(IReader reader)
        {
            PromotionId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(PromotionId);
        }
    }
}
