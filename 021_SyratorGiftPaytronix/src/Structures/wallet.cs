using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class wallet
    {
        [DataMember]
        public int walletCode { get; set; }

        [DataMember]
        public int walletType { get; set; }

        [DataMember]
        public int rewardType { get; set; }

        [DataMember]
        public int valueType { get; set; }

        [DataMember]
        public int scale { get; set; }

        [DataMember]
        public int productType { get; set; }

        [DataMember]
        public string productId { get; set; }

        [DataMember]
        public string productDefinition { get; set; }

        [DataMember]
        public int discountObjectNumber { get; set; }
    }
}
