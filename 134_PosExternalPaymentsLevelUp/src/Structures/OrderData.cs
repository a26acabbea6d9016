using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// A completed (or refunded) order as the service answers it; amounts are strings in cents.
    /// </summary>
    [DataContract]
    public class OrderData
    {
        [DataMember(EmitDefaultValue = false)]
        public string uuid;

        [DataMember(EmitDefaultValue = false)]
        public string total_amount;

        [DataMember(EmitDefaultValue = false)]
        public string tip_amount;
    }
}
