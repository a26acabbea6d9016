using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class AddRedeemRequest
    {
        [DataMember]
        public HeaderInfo headerInfo { get; set; }

        [DataMember]
        public CardInfo cardInfo { get; set; }

        [DataMember]
        public bool storeAndForward { get; set; }

        [DataMember]
        public bool autoActivateCard { get; set; }

        [DataMember]
        public List<walletContent> addWalletContents { get; set; } = new List<walletContent>();

        [DataMember]
        public List<walletContent> redeemWalletContents { get; set; } = new List<walletContent>();
    }
}
