/*
 * Carries a loyalty card id and the time it was added.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    using System;

    public class AddLoyaltyActivityForNewCard
    {
        public DateTimeOffset AddTime { get; set; }

        public int LoyaltyCardId { get; set; }
    }
}
