using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class BalanceInquiryResponse : ResponseBase
    {
        [DataMember]
        public string svCurrentBalance { get; set; }
    }
}
