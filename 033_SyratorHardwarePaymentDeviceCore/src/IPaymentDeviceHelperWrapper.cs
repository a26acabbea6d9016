using Syrator.Integration.Settings;
using Payment.Common;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Routes each call to the currently selected device client. Adjust, Refund, Sale and Void each
    /// have two overloads, picked by request type: card requests go through
    /// CurrentPaymentDeviceClient, gift card requests through CurrentGiftCardPaymentDeviceClient. A
    /// gift card operation is chosen only by passing a PaymentDeviceGiftCardRequest. Both
    /// GetPaymentDevicePaymentType overloads share one name but return different types. One maps a
    /// nullable POS PaymentType to a PaymentDevicePaymentType. The other maps a Pos.CardInputMethod
    /// to a device CardInputMethod. The argument type decides which one runs. Status has a public
    /// setter, so it shows whatever the last writer set and may not match the device's actual
    /// state. CreatePaymentDevice builds the configured device, and the ordering print service is
    /// passed to it at creation.
    /// </summary>
    public interface IPaymentDeviceHelperWrapper
    {
        /// <summary>
        /// The current payment device client, e.g. either the payment service or a plugin
        /// </summary>
        IPaymentDeviceClient CurrentPaymentDeviceClient { get; }

        /// <summary>
        /// Payment device settings.
        /// </summary>
        IPaymentDeviceSettings PaymentDeviceSettings { get; }

        /// <summary>
        /// Current gift card payment device client.
        /// </summary>
        IGiftCardPaymentDeviceClient CurrentGiftCardPaymentDeviceClient { get; }

        /// <summary>
        /// The current status of the payment device.
        /// </summary>
        PaymentDeviceStatus Status { get; set; }

        /// <summary>
        /// Cleans up the line items and uploads the order details.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// The result.
        /// </returns>
        PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request);

        /// <summary>
        /// Performs an adjust request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request);

        /// <summary>
        /// Performs an begin session request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request);

        /// <summary>
        /// Performs a cancel request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request);

        /// <summary>
        /// Performs a close batch request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request);

        /// <summary>
        /// Creates the payment device that was configured.
        /// </summary>
        /// <returns>The payment device.</returns>
        IPaymentDevice CreatePaymentDevice(IOrderingPrintService orderingPrintService);

        /// <summary>
        /// Performs an end session request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request);

        /// <summary>
        /// Performs a mappings from core POS payment type to device.
        /// </summary>
        /// <param name="paymentType">The core POS payment type.</param>
        /// <returns>The device payment type.</returns>
        PaymentDevicePaymentType GetPaymentDevicePaymentType(PaymentType? paymentType);

        /// <summary>
        /// Get the payment device action type for collecting customer information.
        /// </summary>
        /// <returns>Return the PaymentDeviceActionType for CustomerInformation.</returns>
        PaymentDeviceActionType GetCustomerInformationPaymentDeviceActionType();

        /// <summary>
        /// Converts the POS CardInputMethod to the payment device CardInputMethod.
        /// </summary>
        /// <param name="value">The POS card input method.</param>
        /// <returns>The payment device card input method.</returns>
        CardInputMethod GetPaymentDevicePaymentType(Pos.CardInputMethod value);

        /// <summary>
        /// Gets the customer email address including consent message, if any, from the payment device
        /// </summary>
        /// <param name="request">The get customer information request containing consent message.</param>
        /// <returns>The get customer information result containing email address and consent status.</returns>
        PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request);

        /// <summary>
        /// Gets the customer phone number including consent message, if any, from the payment device
        /// </summary>
        /// <param name="request">The get customer information request containing consent message.</param>
        /// <returns>The get customer information result containing phone number and consent status.</returns>
        PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request);

        /// <summary>
        /// Performs an initialize request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request);

        /// <summary>
        /// Performs an manage request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request);

        /// <summary>
        /// Performs a refund request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request);

        /// <summary>
        /// Performs a register request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request);

        /// <summary>
        /// Performs a sale request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request);

        /// <summary>
        /// Performs a capture card request on the selected payment device client.
        /// </summary>
        /// <param name="request">The capture card request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request);

        /// <summary>
        /// Performs a summarize batch request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request);

        /// <summary>
        /// Performs a verify registration request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request);

        /// <summary>
        /// Performs a void request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request);

        #region Gift Card Plugin functionality
        /// <summary>
        /// Activates gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Performs adjust on gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Performs cash out on gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Perofmrs a balance check on gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Performs refund on gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Performs reload on gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Performs sale on gift card.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request);

        /// <summary>
        /// Performs gift void.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request);

        #endregion
    }
}
