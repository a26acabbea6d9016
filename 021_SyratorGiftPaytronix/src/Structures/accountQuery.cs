using System.Runtime.Serialization;

namespace Syrator.Gift.Paytronix.Structures
{
    [DataContract]
    public class accountQuery
    {
        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string value { get; set; }
    }
}
