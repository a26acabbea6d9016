/*
 * Integer codes for the two wallet value types, Percent and Dollar.
 */
namespace Pos.Loyalty.Paytronix
{
    public static class WalletValueType
    {
        public const int Percent = 1;
        public const int Dollar = 2;
    }
}
