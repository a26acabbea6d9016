/*
 * Carries a code string, an order id, a processor enum, a promotion id and an optional external
 * offer id. They are written after the base request fields and read back in that order, and the
 * JsonConstructor sets all five for the JSON form.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Redeems a single-use promotion code on an order.
    /// </summary>
    [XmlSerializeIgnore]
    public class RedeemSingleUsePromotionCodeRequest : RequestBase
    {
        public string Code { get; private set; }

        public long OrderId { get; private set; }

        public SingleUsePromotionProcessor Processor { get; private set; }

        public int PromotionId { get; private set; }

        public int? ExternalOfferId { get; private set; }

        public RedeemSingleUsePromotionCodeRequest()
        {
        }

        [JsonConstructor]
        public RedeemSingleUsePromotionCodeRequest(string code, long orderId, SingleUsePromotionProcessor processor, int promotionId, int? externalOfferId)
        {
            Code = code;
            OrderId = orderId;
            Processor = processor;
            PromotionId = promotionId;
            ExternalOfferId = externalOfferId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Code = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            // Processor is cast to a byte on write and back here, so only enum values 0 to 255
            // round-trip.
            Processor = (SingleUsePromotionProcessor)reader.ReadByte();
            PromotionId = reader.ReadInt32();
            // ExternalOfferId is an int? and goes through the Int32Null pair on both sides, unlike
            // PromotionId, which is a plain int.
            ExternalOfferId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Code);
            writer.WriteInt64(OrderId);
            writer.WriteByte((byte)Processor);
            writer.WriteInt32(PromotionId);
            writer.WriteInt32Null(ExternalOfferId);
        }
    }
}
