using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// The proposed order the service answers: its uuid and the discount, in cents, that the
    /// customer's rewards cover.
    /// </summary>
    [DataContract]
    public class ProposedOrderData
    {
        [DataMember(EmitDefaultValue = false)]
        public string uuid;

        [DataMember]
        public int discount_amount;
    }
}
