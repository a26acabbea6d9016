/*
 * Base for payment device listener results. It carries a required result code and optional error
 * message, additional data and print data, all set once by the constructor and read-only
 * afterwards.
 */
using Syrator;
using Payment.Common.Structures.PaymentDevice;

namespace Payment.Common.Structures.PaymentDeviceListener
{
    public abstract class BaseResult
    {
        public NameValuePairs AdditionalData { get; }
        public string ErrorMessage { get; }
        public string PrintData { get; }
        public PaymentDeviceListenerResultCode ResultCode { get; }

        /// <summary>
        /// Values that are left out stay null.
        /// </summary>
        protected BaseResult(PaymentDeviceListenerResultCode resultCode,
                          string errorMessage = null,
                          NameValuePairs additionalData = null,
                          string printData = null)
        {
            AdditionalData = additionalData;
            ErrorMessage = errorMessage;
            ResultCode = resultCode;
            PrintData = printData;
        }
    }
}
