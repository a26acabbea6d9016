using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Messages.Guest
{
    [DataContract]
    public class AccountFields
    {
        [DataMember]
        public List<perk> perks { get; set; }
    }
}
