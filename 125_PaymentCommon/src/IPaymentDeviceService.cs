/*
 * Declares the contract for an integrated payment device: capability flags, setup and teardown,
 * tendering, refunds, voids, adjustments, pre-authorization, batch close, card data capture,
 * customer email and phone prompts, and loyalty token lookup. Initialize receives the parent
 * window, the ordering print service and a screen timeout in seconds. Most operations return a
 * PaymentDevice result type. Refund, Void and the capability checks return a bool.
 */
using Syrator.Credit;
using Syrator.Integration.Settings;
using Payment.Common.Structures.PaymentDevice;
using Pos;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Interfaces;

namespace Payment.Common
{
    public interface IPaymentDeviceService
    {
        bool IsAdjustBaseAmountSupported { get; }
        bool IsAdjustTipAmountSupported { get; }
        bool IsGetCustomerEmailAddressSupported { get; }
        bool IsGetCustomerPhoneNumberSupported { get; }
        bool IsGetGiftCardTenderSupported { get; }
        bool IsPaymentDeviceInitialized { get; }

        bool IsImplementAppleVas { get; }
        /// <summary>
        /// The base amount and the tip are passed separately. IsAdjustBaseAmountSupported and
        /// IsAdjustTipAmountSupported report whether the device supports each kind of adjustment.
        /// </summary>
        PaymentDeviceAdjustResult Adjust(long orderId, IPayment payment, decimal amount, decimal tipAmount, Syrator.NameValuePairs additionalData);

        void CancelGetCustomerInformation(bool isCancelingGetCustomerInformation = false);

        bool CanCancelOrder(Order order);

        bool CanPrintDraft(PaymentType? paymentType);

        PaymentDeviceCaptureCardDataResult CaptureCardData(long orderId);

        bool CheckForDonationRoundUp(Order order);

        void CloseBatch();

        PaymentDeviceBaseResult EndSession();

        string ExtractEMVData(IPayment payment);

        IPaymentDeviceSettings GetCurrentPaymentDeviceSettings();

        IPaymentDeviceSettings GetCurrentPaymentDeviceSettings(string parametersText);

        PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress();

        PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber();

        /// <summary>
        /// Success comes back as a bool and the chosen payment type through a nullable out
        /// parameter, so the type can be null.
        /// </summary>
        bool GetPaymentTypeForRefund(out PaymentType? paymentType);

        PaymentDeviceGetLoyaltyPaymentTokenResult GetLoyaltyAndPaymentTokens(Order order, string loyaltyId);

        void Initialize(PosBaseWindow parentWindow, IOrderingPrintService orderingPrintService, int screenTimeoutSeconds);

        void InvokePaymentDeviceEvent(EventBase eventBase, IOrderingMainView window);

        bool IsSelectedPaymentMethodSupported(PaymentMethod? selectedPaymentMethod);

        void Manage();

        /// <summary>
        /// The two Refund overloads differ only in whether the method is given as a PaymentMethod
        /// or a PaymentType, and both accept null.
        /// </summary>
        bool Refund(Order order, int tillNumber, decimal amount, PaymentMethod? paymentMethod, IPaymentPrintHelper paymentPrintHelper);

        bool Refund(Order order, int tillNumber, decimal amount, PaymentType? paymentType, IPaymentPrintHelper paymentPrintHelper);

        PaymentDeviceBaseResult SwipeAhead(long orderId);

        /// <summary>
        /// paymentMethod defaults to null, so a caller that omits it leaves the method unspecified.
        /// </summary>
        PaymentDeviceTenderingResult Tender(Order order, int tillNumber, decimal amount, bool useManualEntry, IPaymentPrintHelper paymentPrintHelper, IOrderingValidationHelper orderingValidationHelper, PaymentMethod? paymentMethod = null);
        void Terminate();

        PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(Order order);

        bool Void(long orderId, bool isRefund, decimal amount, decimal tipAmount, PaymentType? paymentType, Syrator.NameValuePairs additionalData);

        PaymentDeviceBaseResult PreAuth(Order order, Till till);
    }
}
