using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class AddRedeemResponse : ResponseBase
    {
        [DataMember]
        public int pxTransactionId { get; set; }

        [DataMember]
        public string pxAuthCode { get; set; }

        [DataMember]
        public string maskedCardNumber { get; set; }

        [DataMember]
        public string svCurrentBalance { get; set; }

        [DataMember]
        public string svTransactionAmount { get; set; }

        [DataMember]
        public List<walletContent2> redeemWalletContents { get; set; }
    }
}
