using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class CardInfo
    {
        [DataMember]
        public bool swipeFlag { get; set; }

        [DataMember]
        public string printedCardNumber { get; set; }

        [DataMember]
        public string trackInfo { get; set; }

        [DataMember]
        public string accountToken { get; set; }
    }
}
