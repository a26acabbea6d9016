/*
 * Upload outcome; FiPayUploadOrderDetailsResponse sets Success when ActionCode is 0 and Failed
 * otherwise.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public enum FiPayUploadOrderDetailsResult
    {
        Success = 0,

        Failed = 1
    }
}
