/*
 * Looks up the single-use promotion for a code at a given processor. After the base request's
 * fields it writes the code with WriteStringNull and the processor as one byte. Read takes them
 * back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Looks up the single-use promotion that a code belongs to, at the given processor.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetSingleUsePromotionByCodeRequest : RequestBase
    {
        public string Code { get; private set; }

        public SingleUsePromotionProcessor Processor { get; private set; }

        public GetSingleUsePromotionByCodeRequest()
        {
        }

        [JsonConstructor]
        public GetSingleUsePromotionByCodeRequest(string code, SingleUsePromotionProcessor processor)
        {
            Code = code;
            Processor = processor;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Code = reader.ReadStringNull();
            // Processor crosses the wire as a byte, so an enum value above 255 would lose its high
            // bits in the cast in Write.
            Processor = (SingleUsePromotionProcessor)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Code);
            writer.WriteByte((byte)Processor);
        }
    }
}
