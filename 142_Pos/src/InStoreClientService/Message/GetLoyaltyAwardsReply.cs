/*
 * Carries a customer's loyalty awards in a reply. Unlike most replies here, it uses ReadObject and
 * WriteObject, not the Null variants. The field is set only by the JSON constructor or by Read,
 * and the property just returns it.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reply carrying a customer's loyalty awards.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetLoyaltyAwardsReply : ISerialize
    {
        private LoyaltyAwards _awards;

        public LoyaltyAwards Awards
        {
            get { return _awards; }
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public GetLoyaltyAwardsReply()
        {
        }

        [JsonConstructor]
        public GetLoyaltyAwardsReply(LoyaltyAwards awards)
        {
            _awards = awards;
        }

        void ISerialize.Read(IReader reader)
        {
            // Must stay paired with WriteObject in Write so that both sides use the same stream
            // format.
            _awards = reader.ReadObject<LoyaltyAwards>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(_awards);
        }
    }
}
