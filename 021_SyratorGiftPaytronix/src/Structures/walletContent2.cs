using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    /// <summary>
    /// A wallet content as a reply gives it back: the wallet and the value it moved.
    /// </summary>
    [DataContract]
    public class walletContent2
    {
        [DataMember]
        public int walletCode { get; set; }

        [DataMember]
        public decimal value { get; set; }
    }
}
