using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class ReversalResponse : ResponseBase
    {
        [DataMember]
        public int pxTransactionId { get; set; }

        [DataMember]
        public string pxAuthCode { get; set; }
    }
}
