using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix.Messages
{
    [DataContract]
    public class LoadMapResponse : ResponseBase
    {
        [DataMember]
        public wallet[] wallets { get; set; }
    }
}
