/*
 * Integer codes for the two wallet reward types, Fixed and Open.
 */
namespace Pos.Loyalty.Paytronix
{
    public static class WalletRewardType
    {
        public const int Fixed = 1;
        public const int Open = 2;
    }
}
