/*
 * Full record of one loyalty award earned by a customer: plan and reward ids, values, validity and
 * expiry dates, allowed terminal types, and its redemptions.
 */
namespace Syrator.InStoreFrontendService.Contracts.LoyaltyAwards
{
    using System;
    using System.Collections.Generic;

    public class LoyaltyAward
    {
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Nullable, so an award need not trace back to an order.
        /// </summary>
        public long? EarnedOrderId { get; set; }

        public Guid? EligibleLocationId { get; set; }

        public int? EmployeeId { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public int Id { get; set; }

        public int PlanId { get; set; }

        /// <summary>
        /// Starts empty; Redeemed and RedeemedValue are stored separately rather than computed from
        /// this list.
        /// </summary>
        public List<LoyaltyAwardRedemption> Redemptions { get; set; } = new List<LoyaltyAwardRedemption>();

        public bool Redeemed { get; set; }

        public decimal RedeemedValue { get; set; }

        /// <summary>
        /// A raw byte, unlike ValidTerminalTypes, which uses a typed value.
        /// </summary>
        public byte RedemptionOptions { get; set; }

        public int RewardId { get; set; }

        public Guid RewardLocationId { get; set; }

        public string RewardName { get; set; }

        public string RewardText { get; set; }

        public DateTimeOffset Time { get; set; }

        public DateTime? ValidFromDate { get; set; }

        public ValidTerminalType ValidTerminalTypes { get; set; }

        public decimal Value { get; set; }
    }
}
