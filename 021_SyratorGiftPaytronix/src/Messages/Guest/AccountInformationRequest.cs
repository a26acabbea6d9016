using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Messages.Guest
{
    [DataContract]
    public class AccountInformationRequest
    {
        [DataMember]
        public int merchantId { get; set; }

        [DataMember]
        public string printedCardNumber { get; set; }
    }
}
