/*
 * Relative request paths for Beanstalk calls; the proxy sends AddContact to the proc server and
 * all the others to the engage server.
 */
namespace Pos.Loyalty.Beanstalk
{
    public class BeanstalkLoyaltyEndpoint
    {
        public const string AddContact = "/addContact/";
        public const string CheckFinalization = "/checkfinalization";
        public const string LookUpCustomer = "/memberoffers/identifymember";
        public const string RedeemOffer = "/memberoffers/redeemed";
        public const string UnredeemOffer = "/memberoffers/unredeem";
    }
}
