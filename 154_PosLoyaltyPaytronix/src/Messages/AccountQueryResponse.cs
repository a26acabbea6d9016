using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Gift.Paytronix.Messages;

namespace Pos.Loyalty.Paytronix.Messages
{
    /// <summary>
    /// One row of field values for each account that matched.
    /// </summary>
    [DataContract]
    public class AccountQueryResponse : ResponseBase
    {
        [DataMember]
        public List<List<string>> rows { get; set; }
    }
}
