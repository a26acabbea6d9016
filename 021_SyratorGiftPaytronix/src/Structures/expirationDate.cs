using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class expirationDate
    {
        [DataMember]
        public string date { get; set; }

        [DataMember]
        public decimal quantity { get; set; }
    }
}
