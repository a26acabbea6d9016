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

        public UnredeemSingleUsePromotionCodeRequest()
        {
        }

        [JsonConstructor]
        public UnredeemSingleUsePromotionCodeRequest(string code)
        {
            Code = code;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Code = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Code);
        }
    }
}
