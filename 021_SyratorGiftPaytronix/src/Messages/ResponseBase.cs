using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class ResponseBase
    {
        [DataMember]
        public int responseCode { get; set; }

        [DataMember]
        public string responseMessage { get; set; }
    }
}
