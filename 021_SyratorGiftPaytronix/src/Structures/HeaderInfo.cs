using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class HeaderInfo
    {
        [DataMember]
        public string storeCode { get; set; }

        [DataMember]
        public string senderId { get; set; }

        [DataMember]
        public string operatorId { get; set; }

        [DataMember]
        public string posTransactionId { get; set; }

        [DataMember]
        public string programId { get; set; }

        [DataMember]
        public string terminalId { get; set; }

        [DataMember]
        public string posTransactionDatetime { get; set; }

        [DataMember]
        public string sequenceNumber { get; set; }

        [DataMember]
        public int merchantId { get; set; }
    }
}
