/*
 * Names the path segments Paytronix hands to its provider as the requestType argument, next to a
 * service name from ServiceConstants. Each constant is the literal path text for one remote
 * operation.
 */
namespace Syrator.Gift.Paytronix
{
    public class PathConstants
    {
        public const string BalanceInquiry	= "balanceInquiry";
        public const string VoidAddRedeem	= "voidAddRedeem";
        public const string LoadMap			= "loadMap";
        public const string ActivateAdd		= "activateAdd";
        public const string AddRedeem		= "addRedeem";
        public const string Reverse			= "reverse";
        public const string Activate		= "activate";
        public const string IdentifyCustomer	= "identifyCustomer";
        public const string AccountQuery		= "accountQuery";
        public const string Exchange		= "exchange";
        public const string VoidActivate	= "voidActivate";
        public const string CheckinsQuery	= "checkinsQuery";
        public const string AccountInformation = "accountInformation";
    }
}
