/*
 * Base for listener results. The result code, error message and optional print data are set once
 * by the constructor and cannot change afterwards, and printData defaults to null.
 */
namespace Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE
{
    public abstract class BaseResult
    {
        public string ErrorMessage { get; }

        public string PrintData { get; }

        public PaymentDeviceListenerResultCode ResultCode { get; }

        protected BaseResult(
            PaymentDeviceListenerResultCode resultCode,
            string errorMessage,
            string printData = null)
        {
            ErrorMessage = errorMessage;
            ResultCode = resultCode;
            PrintData = printData;
        }
    }
}
