/*
 * Puts an instance-based IPaymentDeviceHelperWrapper in front of the static PaymentDeviceHelper.
 * Every property and method passes its arguments to the helper unchanged and returns the helper's
 * result, with no checks, logging or error handling of its own. Because the helper is static, all
 * wrapper instances share one state: setting Status through any of them changes what every other
 * instance, and any direct caller of PaymentDeviceHelper, reads. Card and gift-card operations
 * share names such as Adjust, Refund, Sale and Void. They differ only by request type, so C# picks
 * the overload from the compile-time type of the argument.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Payment.Common;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Core
{
	/// <inheritdoc cref="IPaymentDeviceHelperWrapper"/>
	public class PaymentDeviceHelperWrapper : IPaymentDeviceHelperWrapper
	{
		/// <inheritdoc />
		public PaymentDeviceStatus Status { get => PaymentDeviceHelper.Status ; set => PaymentDeviceHelper.Status = value; }

		///<inheritdoc />
		public IGiftCardPaymentDeviceClient CurrentGiftCardPaymentDeviceClient => PaymentDeviceHelper.CurrentGiftCardPaymentDeviceClient;

		///<inheritdoc />
		public IPaymentDeviceClient CurrentPaymentDeviceClient => PaymentDeviceHelper.CurrentPaymentDeviceClient;

		///<inheritdoc />
		public IPaymentDeviceSettings PaymentDeviceSettings => PaymentDeviceHelper.PaymentDeviceSettings;

		///<inheritdoc />
		public PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request)
		{
			// Any exception thrown by the helper reaches the caller unchanged, because nothing in
			// the wrapper catches it.
			return PaymentDeviceHelper.UploadOrderDetails(request);
		}

		///<inheritdoc />
		public PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
		{
			// This is the card adjust overload. The gift-card Adjust further down takes a
			// PaymentDeviceGiftCardRequest and returns a PaymentDeviceGiftCardResult instead.
			return PaymentDeviceHelper.Adjust(request);
		}

		///<inheritdoc />
		public PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
		{
			return PaymentDeviceHelper.BeginSession(request);
		}

		///<inheritdoc />
		public PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
		{
			return PaymentDeviceHelper.Cancel(request);
		}

		///<inheritdoc />
		public PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
		{
			return PaymentDeviceHelper.CloseBatch(request);
		}

		///<inheritdoc />
		public IPaymentDevice CreatePaymentDevice(IOrderingPrintService orderingPrintService)
		{
			// Unlike the request/result methods, this passes the print service to the helper,
			// which builds the IPaymentDevice; the wrapper keeps no reference to the created
			// device.
			return PaymentDeviceHelper.CreatePaymentDevice(orderingPrintService);
		}

		///<inheritdoc />
		public PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request)
		{
			return PaymentDeviceHelper.EndSession(request);
		}

		///<inheritdoc />
		public PaymentDeviceActionType GetCustomerInformationPaymentDeviceActionType()
		{
			return PaymentDeviceHelper.GetCustomerInformationPaymentDeviceActionType();
		}

		///<inheritdoc />
		public PaymentDevicePaymentType GetPaymentDevicePaymentType(PaymentType? paymentType)
		{
			// A null PaymentType is passed through as is, so the helper alone decides what null
			// maps to.
			return PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);
		}

		///<inheritdoc />
		public CardInputMethod GetPaymentDevicePaymentType(Pos.CardInputMethod value)
		{
			// This overload shares its name with the one above but converts a Pos.CardInputMethod
			// into the CardInputMethod type of the imported namespaces; the argument type decides
			// which overload is called.
			return PaymentDeviceHelper.GetPaymentDevicePaymentType(value);
		}

		///<inheritdoc />
		public PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
		{
			return PaymentDeviceHelper.GetCustomerEmailAddress(request);
		}

		///<inheritdoc />
		public PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
		{
			return PaymentDeviceHelper.GetCustomerPhoneNumber(request);
		}

		///<inheritdoc />
		public PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
		{
			// This only forwards the call. The message boxes and registration prompts that
			// PaymentDeviceUIHelper.Initialize wraps around the same helper call do not happen on
			// this path.
			return PaymentDeviceHelper.Initialize(request);
		}

		///<inheritdoc />
		public PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
		{
			return PaymentDeviceHelper.Manage(request);
		}

		///<inheritdoc />
		public PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
		{
			return PaymentDeviceHelper.Refund(request);
		}

		///<inheritdoc />
		public PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
		{
			return PaymentDeviceHelper.Register(request);
		}

		///<inheritdoc />
		public PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
		{
			return PaymentDeviceHelper.Sale(request);
		}

		///<inheritdoc />
		public PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
		{
			return PaymentDeviceHelper.CaptureCardData(request);
		}

		///<inheritdoc />
		public PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
		{
			return PaymentDeviceHelper.SummarizeBatch(request);
		}

		///<inheritdoc />
		public PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
		{
			return PaymentDeviceHelper.VerifyRegistration(request);
		}

		///<inheritdoc />
		public PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
		{
			return PaymentDeviceHelper.Void(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
		{
			// Gift-card operations start here. All of them take a PaymentDeviceGiftCardRequest and
			// return a PaymentDeviceGiftCardResult, so the operation is chosen by which method is
			// called, not by the request.
			return PaymentDeviceHelper.Activate(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
		{
			return PaymentDeviceHelper.Adjust(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
		{
			return PaymentDeviceHelper.CashOut(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
		{
			return PaymentDeviceHelper.CheckBalance(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
		{
			return PaymentDeviceHelper.Refund(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
		{
			return PaymentDeviceHelper.Reload(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
		{
			return PaymentDeviceHelper.Sale(request);
		}

		///<inheritdoc />
		public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
		{
			// This is the gift-card void; a call with a PaymentDeviceVoidRequest goes to the card
			// Void above instead.
			return PaymentDeviceHelper.Void(request);
		}
	}
}
