/*
 * Contract a payment terminal driver implements. It has read-only capability flags, plus
 * operations for sessions, sales, refunds, voids, adjustments, cancels, batches, card capture,
 * customer prompts and order uploads. Each operation takes its own request type and returns its
 * own response type. EndSession also has a form with no request. IsSessionStarted exposes the
 * session state.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk.Requests;
using Syrator.Hardware.PaymentDevice.CoreSdk.Responses;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces
{
    public interface IPaymentDeviceSdk
    {
        #region Properties
        /// <summary>
        /// Capability flags that callers can read before choosing a call, such as Adjust, Cancel or
        /// the email and phone prompts; nothing in the interface itself stops an unsupported call.
        /// </summary>
        bool IsAdjustBaseAmountSupported { get; }
        bool IsAdjustTipAmountSupported { get; }
        bool IsCancelSupported { get; }
        bool IsDraftRequired { get; }
        bool IsGetCustomerEmailAddressSupported { get; }
        bool IsGetCustomerPhoneNumberSupported { get; }
        bool IsPaymentAmountRequired { get; }
        bool IsRefundPaymentTypeRequired { get; }
        bool IsSalePaymentTypeRequired { get; }
        bool IsSessionStarted { get; }
        IEnumerable<PaymentDevicePaymentTypeSdk> SupportedPaymentTypes { get; }
        #endregion
        #region Methods
        PaymentDeviceStatusSdk GetStatus();
        PaymentDeviceAdjustResponseSdk Adjust(PaymentDeviceAdjustRequestSdk request);
        PaymentDeviceBeginSessionResponseSdk BeginSession(PaymentDeviceBeginSessionRequestSdk request);
        PaymentDeviceCloseBatchResponseSdk CloseBatch(PaymentDeviceCloseBatchRequestSdk request);
        PaymentDeviceEndSessionResponseSdk EndSession(PaymentDeviceEndSessionRequestSdk request);
        /// <summary>
        /// Overload with no request argument; it returns the same response type as the request form
        /// above.
        /// </summary>
        PaymentDeviceEndSessionResponseSdk EndSession();
        PaymentDeviceCancelResponseSdk Cancel(PaymentDeviceCancelRequestSdk request);
        PaymentDeviceCaptureCardDataResponseSdk CaptureCardData(PaymentDeviceCaptureCardDataRequestSdk request);
        /// <summary>
        /// Unlike the other operations, this takes a plain string-to-string map instead of a
        /// request type and returns a single string.
        /// </summary>
        string ExtractEMVData(Dictionary<string, string> emvData);
        PaymentDeviceGetCustomerEmailAddressResponseSdk GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequestSdk request);
        PaymentDeviceGetCustomerPhoneNumberResponseSdk GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequestSdk request);
        PaymentDeviceUploadOrderDetailsResponseSdk UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequestSdk request);
        PaymentDeviceInitializeResponseSdk Initialize(PaymentDeviceInitializeRequestSdk request);
        PaymentDeviceRefundResponseSdk Refund(PaymentDeviceRefundRequestSdk request);
        PaymentDeviceSaleResponseSdk Sale(PaymentDeviceSaleRequestSdk request);
        PaymentDeviceSummarizeBatchResponseSdk SummarizeBatch(PaymentDeviceSummarizeBatchRequestSdk request);
        PaymentDeviceVoidResponseSdk Void(PaymentDeviceVoidRequestSdk request);
        #endregion
    }
}
