/*
 * Identifies an order by id together with its total.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class RemoveLoyaltyActivity
    {
        public long OrderId { get; set; }

        public decimal OrderTotal { get; set; }
    }
}
