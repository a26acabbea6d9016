/*
 * Static entry point that sends payment device requests to the single client created by
 * CreatePaymentDevice. CreatePaymentDevice must run first. It stores the client, also stores it as
 * the gift-card client when it supports that interface, and sets Status. Until then every request
 * wrapper throws NotSupportedException. Settings are resolved lazily through the integration
 * settings factory and cached once non-null. General requests go through a generic Execute that
 * casts the client's base result to the expected type. Gift-card requests go through a second
 * Execute bound to the gift-card client. Two small mapping helpers convert POS payment types and
 * card input flags into the device's own enums.
 */
using System;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Integration.Settings;
using Syrator.Services;
using Pos.Windows;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.Loyalty.Core;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.Utilities;
using CardType = Syrator.Credit.CardType;
using IPaymentDevice = Syrator.Hardware.PaymentDevice.Core.IPaymentDevice;
using PaymentType = Pos.State.Ordering.PaymentType;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public static class PaymentDeviceHelper
    {
        /// <summary>
        /// Read from PosWindowsClient on every access, so it can be null; the settings lookup below
        /// uses ?. to allow for that.
        /// </summary>
        private static ClientInterface ClientInterface => PosWindowsClient.ClientInterface;
        /// <summary>
        /// Assigned only in CreatePaymentDevice. A null value here makes every general request
        /// throw through CurrentPaymentDeviceClient.
        /// </summary>
        private static IPaymentDeviceClient _currentPaymentDeviceClient;
        /// <summary>
        /// Assigned only when the newly created client implements the gift-card interface.
        /// Otherwise it keeps whatever value it already had.
        /// </summary>
        internal static IGiftCardPaymentDeviceClient CurrentGiftCardPaymentDeviceClient { get; private set; }

        internal static IPaymentDeviceClient CurrentPaymentDeviceClient
        {
            get
            {
                // Reading PaymentDeviceSettings here may trigger the lazy settings lookup. The
                // guard reports the failure under the name "PaymentDevice".
                Guard.ArgumentNotNull(PaymentDeviceSettings, "PaymentDevice");
                // Null when CreatePaymentDevice has not run yet or the client factory returned no
                // client.
                if (_currentPaymentDeviceClient == null)
                {
                    throw new NotSupportedException();
                }

                return _currentPaymentDeviceClient;
            }
        }

        private static IPaymentDeviceSettings _paymentDeviceSettings;
        /// <summary>
        /// A null result is not cached, because the assignment stores null. The lookup is then
        /// repeated on the next access. When there is no client interface, terminal id -1 is
        /// passed.
        /// </summary>
        public static IPaymentDeviceSettings PaymentDeviceSettings => _paymentDeviceSettings ?? 
            (_paymentDeviceSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false).GetPaymentDeviceSettings<CommonPaymentDeviceSettings>(ClientInterface,
            ClientInterface?.CurrentTerminalId ?? -1));
        /// <summary>
        /// Set by CreatePaymentDevice: Connected when a client was created, Disabled when the
        /// factory returned null.
        /// </summary>
        internal static PaymentDeviceStatus Status { get; set; }

        internal static PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request)
        {
            // Each general wrapper passes a lambda that casts the base request back to its
            // concrete type before calling the client. The request must really be of that type, or
            // the cast throws InvalidCastException.
            return Execute<PaymentDeviceUploadOrderDetailsResult>(request, (i, j) => i.UploadOrderDetails((PaymentDeviceUploadOrderDetailsRequest)j));
        }

        internal static PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            return Execute<PaymentDeviceAdjustResult>(request, (i, j) => i.Adjust((PaymentDeviceAdjustRequest)j));
        }

        internal static PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            return Execute<PaymentDeviceBeginSessionResult>(request, (i, j) => i.BeginSession((PaymentDeviceBeginSessionRequest)j));
        }

        internal static PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            return Execute<PaymentDeviceCancelResult>(request, (i, j) => i.Cancel((PaymentDeviceCancelRequest)j));
        }

        public static PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            return Execute<PaymentDeviceCloseBatchResult>(request, (i, j) => i.CloseBatch((PaymentDeviceCloseBatchRequest)j));
        }

        /// <summary>
        /// Returns null and leaves the client untouched when no settings exist. Otherwise it
        /// replaces the current client, updates Status, and then builds the device object for the
        /// configured model.
        /// </summary>
        public static IPaymentDevice CreatePaymentDevice(IOrderingPrintService orderingPrintService)
        {
            if (PaymentDeviceSettings == null)
            {
                return null;
            }

            // Replaces any client created by an earlier call, so all later wrapper calls go to
            // this one.
            _currentPaymentDeviceClient = PaymentDeviceClientFactory.InitializePaymentDeviceClient(PaymentDeviceSettings,
                orderingPrintService);
            if (_currentPaymentDeviceClient is IGiftCardPaymentDeviceClient)
            {
                CurrentGiftCardPaymentDeviceClient = (IGiftCardPaymentDeviceClient)_currentPaymentDeviceClient;
            }

            Status = _currentPaymentDeviceClient != null ? PaymentDeviceStatus.Connected
                : PaymentDeviceStatus.Disabled;

            // Lower-casing both sides makes the match case-insensitive. For example, a Model of
            // "TOURMATE" becomes "tourmate" and equals the lower-cased TourMate enum name, so the
            // terminal id is passed.
            var model = PaymentDeviceSettings.Model.ToLowerInvariant();
            if (model == PaymentDeviceModel.TourMate.ToString().ToLowerInvariant())
            {
                return PaymentDeviceFactory.CreatePaymentDevice(model, PosWindowsClient.Instance.LoggerFactory, ClientInterface.CurrentTerminalId);
            }

            // Every other non-empty model is built with no terminal id.
            if (!string.IsNullOrEmpty(model))
            {
                return PaymentDeviceFactory.CreatePaymentDevice(model, PosWindowsClient.Instance.LoggerFactory, null);
            }

            // Reached only for an empty model. By this point the client and Status have already
            // been set.
            throw new NotSupportedException();
        }

        internal static PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request)
        {
            return Execute<PaymentDeviceEndSessionResult>(request, (i, j) => i.EndSession((PaymentDeviceEndSessionRequest)j));
        }

        /// <summary>
        /// Guards the request first, then fetches the client, which throws when none exists. The
        /// returned base result is cast to T. A null result casts to null, and a result of another
        /// type throws InvalidCastException.
        /// </summary>
        private static T Execute<T>(PaymentDeviceBaseRequest request, Func<IPaymentDeviceClient, PaymentDeviceBaseRequest, PaymentDeviceBaseResult> action) where T : PaymentDeviceBaseResult
        {
            Guard.ArgumentNotNull(request, nameof(request));
            var i = CurrentPaymentDeviceClient;
            return (T)action.Invoke(i, request);
        }

        /// <summary>
        /// Returns None when settings are missing, because ?. yields null and no case matches. It
        /// also returns None for any other setting value. Exceptions are logged and None is
        /// returned instead of being rethrown.
        /// </summary>
        public static PaymentDeviceActionType GetCustomerInformationPaymentDeviceActionType()
        {
            PaymentDeviceActionType actionType = PaymentDeviceActionType.None;
            try
            {
                switch (PaymentDeviceSettings?.GetCustomerInformationType)
                {
                    case GetCustomerInformationType.EmailAddress:
                        actionType = PaymentDeviceActionType.GetCustomerEmailAddress;
                        break;
                    case GetCustomerInformationType.PhoneNumber:
                        actionType = PaymentDeviceActionType.GetCustomerPhoneNumber;
                        break;
                }
            }
            catch (Exception e)
            {
                // The logger is resolved only when an error occurs, through the service provider
                // with a required resolution.
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger(typeof(PaymentDeviceHelper)).LogError(e, "Error in PaymentDeviceHelper");
            }

            return actionType;
        }

        /// <summary>
        /// Mirrors CurrentPaymentDeviceClient for the gift-card client: it checks settings, then
        /// throws NotSupportedException when no gift-card client was stored.
        /// </summary>
        private static IGiftCardPaymentDeviceClient GetGiftCardPaymentDevice()
        {
            Guard.ArgumentNotNull(PaymentDeviceSettings, "PaymentDevice");
            if (CurrentGiftCardPaymentDeviceClient == null)
            {
                throw new NotSupportedException();
            }

            return CurrentGiftCardPaymentDeviceClient;
        }

        /// <summary>
        /// For example, PaymentType.Debit returns Debit. Null and any type not listed, such as
        /// cash, return None.
        /// </summary>
        public static PaymentDevicePaymentType GetPaymentDevicePaymentType(PaymentType? paymentType)
        {
            if (paymentType is null)
            {
                return PaymentDevicePaymentType.None;
            }

            switch (paymentType)
            {
                case PaymentType.CreditCard:
                    return PaymentDevicePaymentType.Credit;
                case PaymentType.Debit:
                    return PaymentDevicePaymentType.Debit;
                case PaymentType.GiftCard:
                    return PaymentDevicePaymentType.Gift;
                case PaymentType.Ebt:
                    return PaymentDevicePaymentType.Ebt;
                default:
                    return PaymentDevicePaymentType.None;
            }
        }

        /// <summary>
        /// Despite the shared name, this overload converts card input flags, not payment types.
        /// Insert, Swipe and Tap are each copied when present, so Insert|Tap yields Insert|Tap. Any
        /// other POS flags are dropped.
        /// </summary>
        public static CardInputMethod GetPaymentDevicePaymentType(Pos.CardInputMethod value)
        {
            // Starts from None so that input with none of the three flags returns None.
            var cardInputMethod = CardInputMethod.None;
            if (value.HasFlag(Pos.CardInputMethod.Insert))
            {
                cardInputMethod |= CardInputMethod.Insert;
            }
            if (value.HasFlag(Pos.CardInputMethod.Swipe))
            {
                cardInputMethod |= CardInputMethod.Swipe;
            }
            if (value.HasFlag(Pos.CardInputMethod.Tap))
            {
                cardInputMethod |= CardInputMethod.Tap;
            }
            return cardInputMethod;
        }

        internal static PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            return Execute<PaymentDeviceGetCustomerEmailAddressResult>(request, (i, j) => i.GetCustomerEmailAddress((PaymentDeviceGetCustomerEmailAddressRequest)j));
        }

        internal static PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            return Execute<PaymentDeviceGetCustomerPhoneNumberResult>(request, (i, j) => i.GetCustomerPhoneNumber((PaymentDeviceGetCustomerPhoneNumberRequest)j));
        }

        public static PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            return Execute<PaymentDeviceInitializeResult>(request, (i, j) => i.Initialize((PaymentDeviceInitializeRequest)j));
        }

        internal static PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            return Execute<PaymentDeviceManageResult>(request, (i, j) => i.Manage((PaymentDeviceManageRequest)j));
        }

        internal static PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            return Execute<PaymentDeviceRefundResult>(request, (i, j) => i.Refund((PaymentDeviceRefundRequest)j));
        }

        internal static PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            return Execute<PaymentDeviceRegisterResult>(request, (i, j) => i.Register((PaymentDeviceRegisterRequest)j));
        }

        internal static PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            return Execute<PaymentDeviceSaleResult>(request, (i, j) => i.Sale((PaymentDeviceSaleRequest)j));
        }

        internal static PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
        {
            return Execute<PaymentDeviceCaptureCardDataResult>(request, (i, j) => i.CaptureCardData((PaymentDeviceCaptureCardDataRequest)j));
        }

        public static PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            return Execute<PaymentDeviceSummarizeBatchResult>(request, (i, j) => i.SummarizeBatch((PaymentDeviceSummarizeBatchRequest)j));
        }

        public static PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            return Execute<PaymentDeviceVerifyRegistrationResult>(request, (i, j) => i.VerifyRegistration((PaymentDeviceVerifyRegistrationRequest)j));
        }

        internal static PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            return Execute<PaymentDeviceVoidResult>(request, (i, j) => i.Void((PaymentDeviceVoidRequest)j));
        }

        /// <summary>
        /// Gift-card results already share a single type, so no cast is needed, unlike the generic
        /// Execute.
        /// </summary>
        private static PaymentDeviceGiftCardResult Execute(PaymentDeviceGiftCardRequest request, Func<IGiftCardPaymentDeviceClient, PaymentDeviceGiftCardRequest, PaymentDeviceGiftCardResult> action)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            // Throws NotSupportedException when the current client has no gift-card support.
            var i = GetGiftCardPaymentDevice();
            return action.Invoke(i, request);
        }

        /// <summary>
        /// Each gift-card wrapper forwards the request unchanged to the member of the same name on
        /// the gift-card client.
        /// </summary>
        internal static PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.Activate(j));
        }

        /// <summary>
        /// Adjust, Refund, Sale and Void each have two overloads. The compile-time type of the
        /// argument chooses between them, so a PaymentDeviceGiftCardRequest routes to the gift-card
        /// client.
        /// </summary>
        internal static PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.Adjust(j));
        }

        internal static PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.CashOut(j));
        }

        internal static PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.CheckBalance(j));
        }

        internal static PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.Refund(j));
        }

        internal static PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.Reload(j));
        }

        internal static PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.Sale(j));
        }

        /// <summary>
        /// Routes a gift-card void to the gift-card client, separately from the general Void above.
        /// </summary>
        internal static PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
        {
            return Execute(request, (i, j) => i.Void(j));
        }
    }
}
