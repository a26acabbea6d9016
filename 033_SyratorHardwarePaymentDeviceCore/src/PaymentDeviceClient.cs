/*
 * Abstract base for clients that drive a payment device, keeping the client interface, location
 * settings and print service it is given at construction for subclasses to use. Subclasses supply
 * the device operations. The base offers default success results for card-data capture and order
 * upload, plus shared helpers for reading typed fields from name/value pairs, picking draft
 * voucher text, printing, and turning a failed device result into a message. The failure helper
 * can end the device session, going through the request-based EndSession overload to the
 * device-based one.
 */
using Pos;
using Pos.Utilities;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using Pos.Windows;
using Pos.Clients;
using Pos.Loyalty.Core.Tasks;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public abstract class PaymentDeviceClient : IPaymentDeviceClient
    {
        #region properties
        protected IClientInterface ClientInterface { get; }
        /// <summary>
        /// Uses an `as` cast, so this is null whenever the current terminal is not an
        /// OrderingTerminal, and it is read again from ClientInterface on each access.
        /// </summary>
        protected OrderingTerminal OrderingTerminal => ClientInterface.CurrentTerminal as Pos.Clients.OrderingTerminal;
        protected Pos.Settings.ILocationSettings Settings { get; }
        public Payment.Common.IOrderingPrintService OrderingPrintService { get; }
        #endregion

        #region Methods
        protected PaymentDeviceClient(IClientInterface clientInterface
                                      , Pos.Settings.ILocationSettings locationSettings
                                      , Payment.Common.IOrderingPrintService orderingPrintService)
        {
            // Each dependency is passed through Guard.ArgumentNotNull and its return value is what
            // gets stored.
            ClientInterface = Guard.ArgumentNotNull(clientInterface, nameof(clientInterface));
            Settings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
            OrderingPrintService = Guard.ArgumentNotNull(orderingPrintService, nameof(orderingPrintService));
        }

        /// <summary>
        /// Numbers 1 to 4 pick DraftTextCopy1 to DraftTextCopy4 from the credit printing options.
        /// Any other number leaves text null, and concatenating null adds nothing, so 5 returns two
        /// spaces. A copy text of "COPY" returns " COPY ".
        /// </summary>
        protected string GetDraftTextCopy(int number)
        {
            var creditVoucher = Settings.Options.Printing.Credit;
            string text = null;

            switch (number)
            {
                case 1:
                    text = creditVoucher.DraftTextCopy1;
                    break;
                case 2:
                    text = creditVoucher.DraftTextCopy2;
                    break;
                case 3:
                    text = creditVoucher.DraftTextCopy3;
                    break;
                case 4:
                    text = creditVoucher.DraftTextCopy4;
                    break;
            }

            return " " + text + " ";
        }

        /// <summary>
        /// A field absent from the pairs returns default(T), such as 0 for int. Otherwise the
        /// string goes through Convert.ChangeType, so "12" becomes 12 for int, while "abc" throws.
        /// </summary>
        protected T GetValue<T>(NameValuePairs nameValuePairs
                              , Payment.Common.PaymentDeviceField field)
        {
            T value = default(T);
            string strValue = GetValue(nameValuePairs, field);
            if (strValue != null)
                value = (T)Convert.ChangeType(strValue, typeof(T));
            return value;
        }

        protected string GetValue(NameValuePairs nameValuePairs
                                , Payment.Common.PaymentDeviceField field)
        {
            // The lookup key is the enum member's name, so PaymentDeviceField.Message is looked up
            // as "Message".
            return nameValuePairs.GetValue(field.ToString());
        }

        protected virtual void Print(IList<string> printData)
        {
            // A new PrintTask is created on every call, and the whole list is handed to its
            // Execute.
            var printTask = new PrintTask(OrderingPrintService, ClientInterface);
            printTask.Execute(printData);
        }

        /// <summary>
        /// Picks a message for a failed result, optionally ends the device session, then builds the
        /// caller's result type through the newResult factory from the original result code and
        /// that message.
        /// </summary>
        protected T ProcessUnsuccessfulResult<T>(IPaymentDevice paymentDevice
                                        , PaymentDeviceResult result
                                        , Func<Payment.Common.PaymentDeviceResultCode, string, T> newResult
                                        , bool endSession = true)
                                        where T : Payment.Common.PaymentDeviceBaseResult
        {
            string resultMessage = null;
            var packager = new PaymentDevicePackager(result.ResultData);
            if (result.ResultCode == Payment.Common.PaymentDeviceResultCode.Communication)
            {
                resultMessage = Syrator.Hardware.PaymentDevice.Core.Resources.Messages.PaymentDeviceCommunicationError;
                // A communication failure never ends the session, even when the caller passed
                // endSession as true.
                endSession = false;
            }
            else if ((result.ResultCode == Payment.Common.PaymentDeviceResultCode.Canceled
                    || result.ResultCode == Payment.Common.PaymentDeviceResultCode.Declined
                    || result.ResultCode == Payment.Common.PaymentDeviceResultCode.Expired
                    || result.ResultCode == Payment.Common.PaymentDeviceResultCode.Invalid)
                    && result.ResultData.ContainsKey(Payment.Common.PaymentDeviceField.Message.ToString()))
            {
                resultMessage = packager.Unpack<string>(Payment.Common.PaymentDeviceField.Message);
            }
            else
            {
                resultMessage = Syrator.Hardware.PaymentDevice.Core.Resources.Messages.PaymentDeviceUnexpectedError;
            }

            if (endSession)
            {
                // The request is built with null as its second argument. EndSession(request)
                // checks the request and its device before passing the device on.
                var request = new PaymentDeviceEndSessionRequest(paymentDevice, null);
                EndSession(request);
            }
            return newResult(result.ResultCode, resultMessage);
        }

        abstract public Payment.Common.PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request);

        abstract public PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request);

        /// <summary>
        /// The default reports Success with no additional data, so callers see success unless a
        /// subclass overrides this.
        /// </summary>
        virtual public Payment.Common.PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
        {
            return new Payment.Common.PaymentDeviceCaptureCardDataResult(Payment.Common.PaymentDeviceResultCode.Success, additionalData: null);
        }

        abstract public PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request);

        abstract public PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request);

        virtual public PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Delegates to the device overload, so an override of that overload also changes this
            // path.
            return EndSession(request.PaymentDevice);
        }

        virtual public PaymentDeviceEndSessionResult EndSession(IPaymentDevice paymentDevice)
        {
            // The parameter name reported is "request.PaymentDevice" even when this overload is
            // called directly.
            Guard.ArgumentNotNull(paymentDevice, "request.PaymentDevice");
            IDictionary<string, object> propertyBag = new PaymentDevicePackager().PropertyBag;
            // Only the ResultCode of the device's EndSession response is kept; anything else it
            // returns is dropped.
            return new PaymentDeviceEndSessionResult(paymentDevice.EndSession(propertyBag).ResultCode);
        }

        abstract public Payment.Common.PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request);

        abstract public Payment.Common.PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request);

        abstract public PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request);

        abstract public PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request);

        abstract public PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request);

        abstract public PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request);

        abstract public PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request);

        abstract public PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request);

        virtual public Payment.Common.PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request)
        {
            // The default reports Success with an empty string, so a device without order upload
            // does not fail the flow.
            return new Payment.Common.PaymentDeviceUploadOrderDetailsResult(Payment.Common.PaymentDeviceResultCode.Success, String.Empty);
        }

        abstract public PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request);

        abstract public PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request);

        static public Pos.State.Ordering.PaymentType? GetPaymentType(PaymentDevicePaymentType paymentDevicePaymentType)
        {
            switch (paymentDevicePaymentType)
            {
                case PaymentDevicePaymentType.Credit:
                    return PaymentType.CreditCard;

                case PaymentDevicePaymentType.Debit:
                    return PaymentType.Debit;

                case PaymentDevicePaymentType.Gift:
                    return PaymentType.GiftCard;

                case PaymentDevicePaymentType.Ebt:
                    return PaymentType.Ebt;
            }

            // Any device payment type other than Credit, Debit, Gift or Ebt maps to null, so
            // callers must handle the case where no match is found.
            return null;
        }

        #endregion
    }
}
