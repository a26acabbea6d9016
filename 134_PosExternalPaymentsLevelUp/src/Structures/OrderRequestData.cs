/*
 * Fields without EmitDefaultValue set to false are always serialized, so location_id, the three
 * amounts and partial_authorization_allowed appear even when they are zero or false.
 */
using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// The order sent to proposed_orders and completed_orders. Amounts are in cents.
    /// </summary>
    [DataContract]
    public class OrderRequestData
    {
        [DataMember]
        public int location_id;

        [DataMember]
        public int spend_amount;

        [DataMember]
        public int tax_amount;

        [DataMember]
        public int exemption_amount;

        /// <summary>
        /// Nullable so that no discount differs from a zero discount: null is omitted, while 0 is
        /// sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? applied_discount_amount;

        [DataMember(EmitDefaultValue = false)]
        public string proposed_order_uuid;

        /// <summary>
        /// A null string in this field or the two below is dropped from the output rather than sent
        /// as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string payment_token_data;

        [DataMember(EmitDefaultValue = false)]
        public string cashier;

        [DataMember(EmitDefaultValue = false)]
        public string identifier_from_merchant;

        [DataMember]
        public bool partial_authorization_allowed;
    }
}
