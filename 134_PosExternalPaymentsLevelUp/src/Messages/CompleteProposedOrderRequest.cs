/*
 * Builds the completed_order body from an order and the charge details, converting every currency
 * amount to whole cents.
 */
using System.Runtime.Serialization;
using Pos.ExternalPayments.LevelUp.Structures;
using Pos.Groups;
using Pos.Ordering;
using Pos.State;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    /// <summary>
    /// Charges the customer's app for the requested amount, completing the earlier proposal when
    /// its uuid is given.
    /// </summary>
    [DataContract]
    public class CompleteProposedOrderRequest
    {
        [DataMember]
        public OrderRequestData completed_order;

        /// <summary>
        /// Amounts are multiplied by 100 and cast to int, which drops any fraction: a
        /// requestedAmount of 12.345 becomes 1234.5 and then 1234 cents. amountExemptedInCents is
        /// taken as already being in cents.
        /// </summary>
        public CompleteProposedOrderRequest(Order order, IExternalPaymentLocationSettings locationSettings,
            string cashierName, LevelUpConnectionProperties connectionProperties, decimal requestedAmount,
            decimal? discountAmount, string customerIdentifier, bool partialAuthorizationAllowed,
            GroupClientSettings groupSettings, string proposedUuid, int amountExemptedInCents, decimal orderTax)
        {
            // A null discountAmount leaves applied_discount_amount null, and a null proposedUuid
            // leaves proposed_order_uuid null, so both are left out of the message. Without group
            // settings, the merchant identifier is simply order.Id as text.
            completed_order = new OrderRequestData
            {
                location_id = connectionProperties.LocationId,
                spend_amount = (int)(requestedAmount * 100),
                tax_amount = (int)(orderTax * 100),
                exemption_amount = amountExemptedInCents,
                applied_discount_amount = discountAmount.HasValue ? (int?)(int)(discountAmount.Value * 100) : null,
                proposed_order_uuid = proposedUuid,
                payment_token_data = customerIdentifier,
                cashier = cashierName,
                identifier_from_merchant = groupSettings == null ? order.Id.ToString() : OrderIdHelper.ToString(order.Id, groupSettings),
                partial_authorization_allowed = partialAuthorizationAllowed
            };
        }
    }
}
