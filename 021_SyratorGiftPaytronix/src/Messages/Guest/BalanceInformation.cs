using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Messages.Guest
{
    [DataContract]
    public class BalanceInformation
    {
        [DataMember]
        public decimal balance { get; set; }
    }
}
