/*
 * Serializes a promotion code, the processor that handles it and an optional external offer id.
 * Read and Write walk the three in the same order after the base fields.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request to reverse the redemption of a single-use promotion code.
    /// </summary>
    [XmlSerializeIgnore]
    public class UnredeemSingleUsePromotionCodeRequest : RequestBase
    {
        public string Code { get; private set; }

        public SingleUsePromotionProcessor Processor { get; private set; }

        public int? ExternalOfferId { get; private set; }

        public UnredeemSingleUsePromotionCodeRequest()
        {
        }

        [JsonConstructor]
        public UnredeemSingleUsePromotionCodeRequest(string code, SingleUsePromotionProcessor processor, int? externalOfferId)
        {
            Code = code;
            Processor = processor;
            ExternalOfferId = externalOfferId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Code = reader.ReadStringNull();
            // The processor travels as one byte. Write's cast keeps only the low eight bits, so a
            // value of 300 would arrive as 44, and the cast here accepts any byte, whether the
            // enum defines it or not.
            Processor = (SingleUsePromotionProcessor)reader.ReadByte();
            ExternalOfferId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Code);
            writer.WriteByte((byte)Processor);
            writer.WriteInt32Null(ExternalOfferId);
        }
    }
}
