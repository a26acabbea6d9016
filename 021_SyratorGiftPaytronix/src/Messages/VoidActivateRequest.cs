using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class VoidActivateRequest
    {
        [DataMember]
        public HeaderInfo headerInfo { get; set; }

        [DataMember]
        public CardInfo cardInfo { get; set; }

        [DataMember]
        public bool storeAndForward { get; set; }

        [DataMember]
        public string pxTransactionId { get; set; }
    }
}
