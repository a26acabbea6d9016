/*
 * Typed client contract for card payment operations. Each method takes its own request class and
 * returns a matching result class. It shares most operation names with IPaymentDevice, lacks a few
 * of them and adds Manage.
 */
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IPaymentDeviceClient
    {
        PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request);
        PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request);
        PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request);
        PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request);
        PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request);
        PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request);
        /// <summary>
        /// EndSession is overloaded: besides the typed request it accepts an IPaymentDevice
        /// directly, and it is the only member here that refers to the device interface.
        /// </summary>
        PaymentDeviceEndSessionResult EndSession(IPaymentDevice paymentDevice);
        PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request);
        PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request);
        PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request);
        /// <summary>
        /// Manage has no counterpart among the IPaymentDevice operations.
        /// </summary>
        PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request);
        PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request);
        PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request);
        PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request);
        PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request);
        PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request);
        PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request);
        PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request);
    }
}
