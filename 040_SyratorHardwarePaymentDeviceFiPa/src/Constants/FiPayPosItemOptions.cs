/*
 * Option strings sharing the *POSITEMS base: a plain add plus refresh, clear, reset, remove and
 * change variants.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayPosItemOptions
    {
        public const string Add = "*POSITEMS";

        public const string Refresh = "*POSITEMS-REFRESH";

        public const string Clear = "*POSITEMS-CLEAR";

        public const string Reset = "*POSITEMS-RESET";

        public const string Remove = "*POSITEMS-REMOVE";

        public const string Change = "*POSITEMS-CHANGE";
    }
}
