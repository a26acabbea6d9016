/*
 * Builds the proposed_order body from the order's balance, tax and customer identifier, with
 * amounts in whole cents.
 */
using System.Runtime.Serialization;
using Pos.ExternalPayments.LevelUp.Structures;
using Pos.Groups;
using Pos.Ordering;
using Pos.State;

namespace Pos.ExternalPayments.LevelUp.Messages
{
    /// <summary>
    /// Asks the service what the customer's rewards cover on the order's balance, before payment.
    /// </summary>
    [DataContract]
    public class ProposedOrderRequest
    {
        [DataMember]
        public OrderRequestData proposed_order;

        /// <summary>
        /// The spend is the balance plus any service charge, times 100, with the fraction dropped:
        /// a balance of 20.00 with a 3.50 service charge gives 2350. A null serviceChargeTotal
        /// counts as zero.
        /// </summary>
        public ProposedOrderRequest(Order order, IExternalPaymentLocationSettings locationSettings, string cashierName,
            LevelUpConnectionProperties connectionProperties, decimal? serviceChargeTotal, string customerIdentifier,
            bool partialAuthorizationAllowed, GroupClientSettings groupSettings, int amountExemptedInCents)
        {
            // No discount or proposal uuid is set here, so those fields stay null and are left out
            // of the message.
            proposed_order = new OrderRequestData
            {
                location_id = connectionProperties.LocationId,
                spend_amount = (int)((order.Balance + (serviceChargeTotal ?? 0m)) * 100),
                tax_amount = (int)(order.Tax * 100),
                exemption_amount = amountExemptedInCents,
                payment_token_data = customerIdentifier,
                cashier = cashierName,
                identifier_from_merchant = groupSettings == null ? order.Id.ToString() : OrderIdHelper.ToString(order.Id, groupSettings),
                partial_authorization_allowed = partialAuthorizationAllowed
            };
        }
    }
}
