using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Structures;

namespace Pos.Loyalty.Paytronix.Messages
{
    /// <summary>
    /// Looks accounts up by field values (for example "cardnum").
    /// </summary>
    [DataContract]
    public class AccountQueryRequest
    {
        [DataMember]
        public HeaderInfo headerInfo { get; set; }

        [DataMember]
        public List<accountQuery> accountQueries { get; set; } = new List<accountQuery>();
    }
}
