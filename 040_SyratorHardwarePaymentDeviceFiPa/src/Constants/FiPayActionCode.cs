/*
 * Integer codes for the action-code field (index 3), which FiPayBaseResponse.Deserialize parses
 * into ActionCode.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayActionCode
    {
        public const int Approved = 0;

        public const int Declined = 1;

        public const int Referral = 2;

        public const int LinkDown = 3;

        public const int Error = 8;

        public const int Timeout = 10;
    }
}
