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
    }
}
