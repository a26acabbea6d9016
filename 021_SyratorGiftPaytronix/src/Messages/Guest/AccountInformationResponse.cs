using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Messages.Guest
{
    [DataContract]
    public class AccountInformationResponse
    {
        [DataMember]
        public string result { get; set; }

        [DataMember]
        public string errorCode { get; set; }

        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public AccountFields fields { get; set; }

        [DataMember]
        public BalanceInformation storedValueBalance { get; set; }
    }
}
