/*
 * Carries the single-use promotion that a looked-up code belongs to. The field is set once, by the
 * JSON constructor or by Read, and the public property only reads it. Read and Write move it as
 * one object with the Null variants.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reply carrying the single-use promotion a code belongs to.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetSingleUsePromotionByCodeReply : ISerialize
    {
        private SingleUsePromotionId _singleUsePromotion;

        public SingleUsePromotionId SingleUsePromotion
        {
            get { return _singleUsePromotion; }
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public GetSingleUsePromotionByCodeReply()
        {
        }

        [JsonConstructor]
        public GetSingleUsePromotionByCodeReply(SingleUsePromotionId singleUsePromotion)
        {
            _singleUsePromotion = singleUsePromotion;
        }

        void ISerialize.Read(IReader reader)
        {
            // Must pair with WriteObjectNull below so that both sides use the same stream format.
            _singleUsePromotion = reader.ReadObjectNull<SingleUsePromotionId>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(_singleUsePromotion);
        }
    }
}
