using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class balancePoint
    {
        [DataMember]
        public int walletCode { get; set; }

        [DataMember]
        public string pointName { get; set; }

        [DataMember]
        public decimal points { get; set; }

        [DataMember]
        public List<expirationDate> expirationDates { get; set; }
    }
}
