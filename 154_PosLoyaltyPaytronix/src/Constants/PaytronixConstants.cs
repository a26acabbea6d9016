/*
 * Holds the order additional-data key under which the Paytronix customer title is stored.
 */
namespace Pos.Loyalty.Paytronix.Constants
{
    public static class PaytronixConstants
    {
        public const string CustomerTitleKey = "Paytronix_CustomerTitle";
    }
}
