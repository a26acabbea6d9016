using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class walletContent
    {
        [DataMember]
        public int walletCode { get; set; }

        [DataMember]
        public decimal quantity { get; set; }
    }
}
