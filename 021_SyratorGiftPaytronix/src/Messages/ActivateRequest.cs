using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class ActivateRequest
    {
        [DataMember]
        public HeaderInfo headerInfo { get; set; }

        [DataMember]
        public CardInfo cardInfo { get; set; }

        [DataMember]
        public bool storeAndForward { get; set; }
    }
}
