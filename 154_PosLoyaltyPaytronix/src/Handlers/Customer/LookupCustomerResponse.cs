/*
 * Outcome of a loyalty-token lookup, with the printed card number found.
 */
namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public class LookupCustomerResponse
    {
        public LookupCustomerEnum Result { get; set; }
        public string LoyaltyAccountId { get; set; }
    }
}
