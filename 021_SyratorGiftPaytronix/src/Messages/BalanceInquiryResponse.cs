using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class BalanceInquiryResponse : ResponseBase
    {
        [DataMember]
        public string svCurrentBalance { get; set; }

        [DataMember]
        public string printedCardNumber { get; set; }

        [DataMember]
        public string anonymousAccountToken { get; set; }

        [DataMember]
        public string customerName { get; set; }

        [DataMember]
        public string tierName { get; set; }

        [DataMember]
        public List<balancePoint> balancePoints { get; set; }

        [DataMember]
        public List<rewardPoint> rewardPoints { get; set; }
    }
}
