/*
 * Response code value that denotes approval.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayResponseCode
    {
        public static int Approved = 0;
    }
}
