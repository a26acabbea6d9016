using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class ReversalRequest
    {
        [DataMember]
        public HeaderInfo headerInfo { get; set; }

        [DataMember]
        public int pxTransactionId { get; set; }

        [DataMember]
        public bool storeAndForward { get; set; }
    }
}
