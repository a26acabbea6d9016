using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Messages.Guest
{
    [DataContract]
    public class perk
    {
        [DataMember]
        public int code { get; set; }
    }
}
