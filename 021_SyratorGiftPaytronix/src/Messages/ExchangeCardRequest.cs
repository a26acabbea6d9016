using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class ExchangeCardRequest
    {
        [DataMember]
        public HeaderInfo headerInfo { get; set; }

        [DataMember]
        public CardInfo cardInfo { get; set; }

        [DataMember]
        public CardInfo newCardInfo { get; set; }
    }
}
