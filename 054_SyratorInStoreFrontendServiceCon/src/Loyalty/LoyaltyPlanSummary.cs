/*
 * Per-plan totals: credits, debits, a maximum credit and the last reward date.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    using System;

    public class LoyaltyPlanSummary
    {
        public decimal Credits { get; set; }

        public decimal Debits { get; set; }

        public int Id { get; set; }

        public DateTime LastRewardDate { get; set; }

        public decimal MaxCredit { get; set; }
    }
}
