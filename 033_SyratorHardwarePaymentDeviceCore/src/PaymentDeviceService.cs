using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

using Microsoft.Extensions.Logging;

using Syrator;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Helper;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.Hardware.PaymentDevice.Core.Sdk;
using Syrator.Hardware.PaymentDevice.Core.Structures.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk;
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk.Helpers;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using Syrator.Hardware.PaymentDevice.CoreSdk.Requests;
using Syrator.Hardware.PaymentDevice.CoreSdk.Responses;
using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Payment.Common.Models;
using Payment.Common.Services.NonCashAdjustment;
using Pos;
using Pos.Auditing;
using Pos.Clients;
using Pos.Groups;
using Pos.Ordering;
using Pos.Settings;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Ordering.Rendering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;

using CommonResources = Payment.Common.Properties.Resources;
using PaymentDeviceModel = Pos.PaymentDeviceModel;

namespace Syrator.Hardware.PaymentDevice.Core
{
	/// <summary>
	///     <para>
	///     A class for Payment Device interactions
	///     </para>
	///     <para>May share one <see cref="IPaymentDevice"/> instance per terminal.</para>
	/// </summary>
	public class PaymentDeviceService : IGiftPaymentDeviceService, IPaymentDeviceService, INonCashAdjustmentServiceWrapper, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice
	{
		/// <summary>
		/// Key in an order's additional data that holds the pre-auth state as the name of a
		/// `PreAuthStatus` value. `PreAuth` refuses to run when it reads `PreAuthCaptured` or
		/// `PostAuthExecuted`. `Tender` treats `PreAuthCaptured` as a post-auth charge and writes
		/// `PostAuthExecuted` after a successful sale. A New flow `Void` resets the value depending
		/// on which transaction it undid.
		/// </summary>
		private const string PreAuthStatusKey = "PreAuthStatus";

		/// <summary>
		/// Kept separate from `_lockObject` so that `Cancel` can run while a transaction still
		/// holds `_lockObject`; it only keeps two cancel attempts from overlapping.
		/// </summary>
		private readonly object _cancelLockObject = new object();
		/// <summary>
		/// Guards device transactions. Public operations and `PerformWaitAction` both take it.
		/// Monitor locks are reentrant on one thread, so `Tender` holding it and then calling
		/// `Sale`, which calls `PerformWaitAction`, does not deadlock; work on the background task
		/// does not take it again.
		/// </summary>
		private readonly object _lockObject = new object();

		/// <summary>
		/// Converts SDK responses (begin session, end session, sale, refund) into the wrapper's
		/// result types, so callers see one set of result classes whichever device kind is active.
		/// </summary>
		private readonly PaymentDeviceSdkAdapter _paymentDeviceSdkAdapter;
		private readonly ILogger<PaymentDeviceService> _logger;
		private readonly ILoggerFactory _loggerFactory;
		/// <summary>
		/// Wrapper-driven device. `Initialize` sets it for every model except the one handled by
		/// the SDK path; many operations dereference it without checking, so they expect
		/// `Initialize` to have set it.
		/// </summary>
		private IPaymentDevice _paymentDevice;
		/// <summary>
		/// SDK device. It is set only by the SDK branch of `Initialize`, and when it is non-null it
		/// takes precedence over `_paymentDevice` in the members that check both.
		/// </summary>
		private IPaymentDeviceSdk _paymentDeviceSdk;

		private IGiftCardHelper _giftCardHelper;
		/// <summary>
		/// Created on first use by the `RetryHelper` property; it wraps `ApplyPayment` calls in
		/// `Tender`, `Refund` and `PreAuth`.
		/// </summary>
		private RetryHelper _retryHelper;
		private readonly ICreditCardServiceHelper _creditCardServiceHelper;
		private readonly IPaymentDeviceHelperWrapper _paymentDeviceHelperWrapper;
		private readonly IPaymentDeviceUIHelperWrapper _paymentDeviceUIHelperWrapper;
		private IOrderingPrintService _orderingPrintService;
		private readonly INonCashAdjustmentService _nonCashAdjustmentService;
		/// <summary>
		/// Resolved from the global service provider in the constructor rather than passed in, so
		/// even the test constructor needs it registered there.
		/// </summary>
		private readonly IIntegrationSettingsFactory _integrationSettingsFactory;

		/// <summary>
		///     Constructor for the service.
		/// </summary>
		/// <param name="loggerFactory"></param>
		public PaymentDeviceService(ILoggerFactory loggerFactory)
			: this(
				loggerFactory, new GiftCardHelper(), new CreditCardServiceHelper(), new PaymentDeviceHelperWrapper(),
				new PaymentDeviceUIHelperWrapper(), new NonCashAdjustmentService(loggerFactory))
		{
		}

		/// <summary>
		///     Constructor for the service. For unit tests use only.
		/// </summary>
		/// <param name="loggerFactory"></param>
		/// <param name="giftCardHelper"></param>
		/// <param name="creditCardServiceHelper"></param>
		/// <param name="paymentDeviceHelperWrapper"></param>
		/// <param name="paymentDeviceUIHelperWrapperWrapper"></param>
		/// <param name="nonCashAdjustmentService"></param>
		public PaymentDeviceService(ILoggerFactory loggerFactory, IGiftCardHelper giftCardHelper, ICreditCardServiceHelper creditCardServiceHelper,
			IPaymentDeviceHelperWrapper paymentDeviceHelperWrapper, IPaymentDeviceUIHelperWrapper paymentDeviceUIHelperWrapperWrapper,
			INonCashAdjustmentService nonCashAdjustmentService)
		{
			// Checked first because the logger on the next line is created from it; `RetryHelper`
			// and SDK device creation also use it later.
			_loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
			_logger        = _loggerFactory.CreateLogger<PaymentDeviceService>();
			_giftCardHelper               = giftCardHelper;
			_creditCardServiceHelper      = creditCardServiceHelper;
			_paymentDeviceHelperWrapper   = paymentDeviceHelperWrapper;
			_paymentDeviceUIHelperWrapper = paymentDeviceUIHelperWrapperWrapper;
			_nonCashAdjustmentService     = nonCashAdjustmentService;
			// Resolved here for both constructors, so unit tests that use the injecting
			// constructor still depend on the global provider having an
			// `IIntegrationSettingsFactory` registered.
			_integrationSettingsFactory   = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(true);
			// The adapter has no dependencies and is created for every instance, whichever device
			// kind `Initialize` later selects.
			_paymentDeviceSdkAdapter = new PaymentDeviceSdkAdapter();
		}

		/// <summary>
		///     Gets the current client interface
		/// </summary>
		private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

		/// <summary>
		///     Gets the location settings
		/// </summary>
		private LocationSettings Settings => ClientInterface;

		/// <inheritdoc />
		public bool IsAdjustBaseAmountSupported => _paymentDeviceSdk?.IsAdjustBaseAmountSupported ?? _paymentDevice?.IsAdjustBaseAmountSupported ?? false;

		/// <inheritdoc />
		public bool IsAdjustTipAmountSupported => _paymentDeviceSdk?.IsAdjustTipAmountSupported ?? _paymentDevice?.IsAdjustTipAmountSupported ?? false;

		/// <inheritdoc />
		public bool IsGetCustomerEmailAddressSupported => _paymentDeviceSdk?.IsGetCustomerEmailAddressSupported ?? _paymentDevice?.IsGetCustomerEmailAddressSupported ?? false;

		/// <inheritdoc />
		public bool IsGetCustomerPhoneNumberSupported => _paymentDeviceSdk?.IsGetCustomerPhoneNumberSupported ?? _paymentDevice?.IsGetCustomerPhoneNumberSupported ?? false;

		/// <inheritdoc />
		public bool IsPaymentDeviceInitialized => _paymentDeviceSdk != null || _paymentDevice != null;

		/// <inheritdoc />
		public bool IsGetGiftCardTenderSupported
			=> GetCurrentPaymentDeviceSettings()?.Model == Pos.PaymentDeviceModel.DatacapDesktop.ToString() &&
				GetCurrentPaymentDeviceSettings()?.GiftCardProcessingMode == GiftCardProcessingMode.LegacyTenderApplyPayment;

		/// <summary>
		///     Gets a retry helper
		/// </summary>
		private RetryHelper RetryHelper => _retryHelper ?? (_retryHelper = new RetryHelper(_loggerFactory.CreateLogger<RetryHelper>()));

		/// <summary>
		///     Initializes the payment device for the current terminal
		/// </summary>
		/// <param name="parentWindow">The parent screen</param>
		/// <param name="orderingPrintService">An instance of OrderingPrintService</param>
		/// <param name="screenTimeoutSeconds">The timeout seconds for the powered off screen</param>
		public void Initialize(PosBaseWindow parentWindow, IOrderingPrintService orderingPrintService, int screenTimeoutSeconds)
		{
			// A failure anywhere in initialization is shown to the user with the exception text
			// and logged as critical instead of being rethrown. Any device field already assigned
			// before the throw stays set.
			try
			{
				// Terminal settings are looked up for the current terminal, with -1 as the
				// terminal id when no client or terminal is available.
				var currentPaymentDeviceSettings = _integrationSettingsFactory.GetPaymentDeviceSettings<CommonPaymentDeviceSettings>(ClientInterface, ClientInterface?.CurrentTerminalId ?? -1);

				// Exactly one model string selects the SDK path; every other model, including a
				// null setting, goes to the wrapper-created device in the else branch.
				if (currentPaymentDeviceSettings?.Model == "FakePay")
				{
					// Stored because the SDK printer helper below is built from it.
					_orderingPrintService = orderingPrintService;
					// This number is compared with each integration's `IntegrationType` to pick
					// the terminal's payment device integration record.
					var paymentDeviceIntegrationType = 5;

					// If the current terminal is not a `RegisterTerminal`, initialization returns
					// with no device set, and `IsPaymentDeviceInitialized` stays false.
					var terminal    = Settings.Terminals.GetById(ClientInterface?.CurrentTerminalId ?? -1) as RegisterTerminal;
					if (terminal == null)
					{
						return;
					}

					// Only the terminal's first integration is considered; with no integrations
					// the id is null and no SDK device is created.
					var integrationId = terminal.Integrations?.FirstOrDefault()?.IntegrationId;
					if (integrationId != null)
					{
						// The integration must match both the type and the terminal's integration
						// id and must not be deleted.
						var paymentDeviceIntegration = Settings?.Integrations?.Values?.FirstOrDefault(x => x.IntegrationType == paymentDeviceIntegrationType
							&& x.Id == integrationId.Value && !x.IsDeleted);
						// The SDK settings are built from the matched integration's stored
						// `Configuration`.
						var settingsHelper           = new SettingsHelperSdk(ClientInterface, paymentDeviceIntegration.Configuration);
						var printerHelper            = new PrinterHelperSdk(_orderingPrintService, ClientInterface);
						// Creates the SDK device for the configured model. A null result leaves
						// `_paymentDeviceSdk` null, and the service then behaves as if
						// uninitialized on the SDK side.
						_paymentDeviceSdk = new PaymentDeviceHelperSdk().CreatePaymentDevice(currentPaymentDeviceSettings.Model, printerHelper, _loggerFactory);

						if (_paymentDeviceSdk != null)
						{
							// A blank order is enough for initialization; the request carries the
							// integration settings.
							var order                = new OrderSdk();

							var paymentDeviceInitializeRequest = new PaymentDeviceInitializeRequestSdk(order, settingsHelper.Settings);
							// Unlike the wrapper path, no progress message is shown around SDK
							// initialization.
							_paymentDeviceSdk.Initialize(paymentDeviceInitializeRequest);
						}
					}
				}
				else
				{
					// A null device means the wrapper has no device for this terminal;
					// initialization then ends silently with no message.
					_paymentDevice = _paymentDeviceHelperWrapper.CreatePaymentDevice(orderingPrintService);

					if (_paymentDevice == null)
					{
						return;
					}

					// Clears any earlier top-level message before the contacting message is shown,
					// so two messages are not stacked.
					WindowController.HideTopLevelMessage();

					if (_paymentDevice != null)
					{
						// The contacting message stays up while the UI helper initializes the
						// device with the powered-off screen timeout and the parent window.
						WindowController.ShowTopLevelMessage(Messages.ContactingPaymentDevice, ProgressBarWindow.ProgressBarWindowType.PaymentDevice);

						_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice, screenTimeoutSeconds, parentWindow);
					}
				}
			}
			catch (Exception exception)
			{
				// The exception text is appended to the localized message so the operator sees the
				// cause.
				PosClientMessageBox.Show(Messages.PaymentDeviceInitializationFailed + exception.Message, MessageBoxButtonType.Ok);
				_logger.LogCritical(exception, Messages.PaymentDeviceInitializationFailed);
			}
		}

		/// <summary>
		/// Writes a key/value pair to the order returned by `OrderController.GetCurrent()`, so it
		/// needs a current order.
		/// </summary>
		private void PaymentDeviceSDK_AddToAdditionalData(string key, string value)
		{
			ClientInterface.SetOrderAdditionalData(OrderController.GetCurrent().Id, key, value);
		}

		/// <summary>
		/// Removes a key from the current order's additional data; like the add helper, it needs a
		/// current order.
		/// </summary>
		private void PaymentDeviceSDK_ClearAdditionalData(string key)
		{
			ClientInterface.ClearOrderAdditionalData(OrderController.GetCurrent().Id, key);
		}

		/// <summary>
		///     Handles POS events for the payment device
		/// </summary>
		/// <param name="eventBase"></param>
		/// <param name="window"></param>
		public void InvokePaymentDeviceEvent(EventBase eventBase, IOrderingMainView window)
		{
			// Failures while starting the actions are logged and swallowed. The actions run as
			// tasks, so exceptions raised inside them are not caught here.
			try
			{
				// Only the wrapper device reacts to POS events; in SDK mode every event is
				// ignored.
				if (_paymentDevice != null)
				{
					// Starts a new session for the order. `ContinueWith` then requests swipe ahead
					// after that task completes, whether or not it succeeded.
					if (eventBase is IPaymentDeviceOrderEvent paymentDeviceOrderEvent)
					{
						ExecutePaymentDeviceAction(PaymentDeviceActionType.BeginNewSession, window, paymentDeviceOrderEvent.OrderId).ContinueWith(
							x => ExecutePaymentDeviceAction(PaymentDeviceActionType.SwipeAhead, window, paymentDeviceOrderEvent.OrderId));
					}

					// On logout the sale session is ended first, and then the batch is closed in
					// the continuation.
					if (eventBase is LogoutEvent)
					{
						ExecutePaymentDeviceAction(PaymentDeviceActionType.EndSaleSession, window).ContinueWith(x =>
						{
							ExecutePaymentDeviceAction(PaymentDeviceActionType.CloseBatch, window);
						});
					}

					// The checks are independent `if` statements rather than else-if, so an event
					// matching several of these types triggers each matching action.
					if (eventBase is SetOrderDestinationEvent)
					{
						var setOrderDestinationEvent = eventBase as SetOrderDestinationEvent;
						// The `as` cast repeats the `is` check above, so the null test only guards
						// the call.
						if (setOrderDestinationEvent != null) ExecutePaymentDeviceAction(PaymentDeviceActionType.SwipeAhead, window, setOrderDestinationEvent.OrderId);
					}

					// Closing an order also closes the batch; `CloseBatch` returns early when the
					// batch summary reports no transactions.
					if (eventBase is CloseOrderEvent)
					{
						ExecutePaymentDeviceAction(PaymentDeviceActionType.CloseBatch, window);
					}
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}

		/// <summary>
		///     Determines whether or not an order can be canceled
		/// </summary>
		/// <param name="order"></param>
		/// <returns></returns>
		public bool CanCancelOrder(Pos.State.Order order)
		{
			try
			{
				// Only devices implementing `IInquireOnCancelPaymentDevice` are asked; any other
				// device, or no device, allows the cancel.
				var donationRoundUpPaymentDevice = _paymentDevice as IInquireOnCancelPaymentDevice;
				return donationRoundUpPaymentDevice?.CanCancelOrder(order) ?? true;
			}
			catch (Exception exception)
			{
				LogError(exception);
				// An exception blocks the cancel rather than allowing it.
				return false;
			}
		}

		/// <summary>
		///     Determines if the selected payment method is supported
		/// </summary>
		public bool IsSelectedPaymentMethodSupported(PaymentMethod? selectedPaymentMethod)
		{
			try
			{
				// A missing method or `None` is never supported, whichever device kind is active.
				if (selectedPaymentMethod == null || selectedPaymentMethod == PaymentMethod.None)
				{
					return false;
				}

				// In SDK mode the method is mapped to the SDK's payment type enum and checked
				// against the SDK device's list.
				if (_paymentDeviceSdk != null)
				{
					// Methods with no case below, such as `PreAuth`, stay `None`, and the return
					// below is then false.
					var requiredPaymentTypeSdk = PaymentDevicePaymentTypeSdk.None;
					switch (selectedPaymentMethod)
					{
						case PaymentMethod.CreditCard:
							requiredPaymentTypeSdk = PaymentDevicePaymentTypeSdk.Credit;
							break;
						case PaymentMethod.DebitCard:
							requiredPaymentTypeSdk = PaymentDevicePaymentTypeSdk.Debit;
							break;
						case PaymentMethod.GiftCard:
							requiredPaymentTypeSdk = PaymentDevicePaymentTypeSdk.Gift;
							break;
						case PaymentMethod.ManualCreditCard:
							requiredPaymentTypeSdk = PaymentDevicePaymentTypeSdk.ManualCreditCard;
							break;
						// Both EBT variants map to the single EBT device type.
						case PaymentMethod.EBTCash:
						case PaymentMethod.EBTFood:
							requiredPaymentTypeSdk = PaymentDevicePaymentTypeSdk.Ebt;
							break;
					}

					// Example: `DebitCard` maps to `Debit`, and the result is true only if the SDK
					// device lists `Debit`.
					return requiredPaymentTypeSdk != PaymentDevicePaymentTypeSdk.None && _paymentDeviceSdk.SupportedPaymentTypes.Contains(requiredPaymentTypeSdk);
				}
				else
				{
					// The same mapping as the SDK branch, onto the wrapper's payment type enum.
					var requiredPaymentType = PaymentDevicePaymentType.None;
					switch (selectedPaymentMethod)
					{
						case PaymentMethod.CreditCard:
							requiredPaymentType = PaymentDevicePaymentType.Credit;
							break;
						case PaymentMethod.DebitCard:
							requiredPaymentType = PaymentDevicePaymentType.Debit;
							break;
						case PaymentMethod.GiftCard:
							requiredPaymentType = PaymentDevicePaymentType.Gift;
							break;
						case PaymentMethod.ManualCreditCard:
							requiredPaymentType = PaymentDevicePaymentType.ManualCreditCard;
							break;
						case PaymentMethod.EBTCash:
						case PaymentMethod.EBTFood:
							requiredPaymentType = PaymentDevicePaymentType.Ebt;
							break;
					}

					// Also false when no wrapper device exists, which covers an uninitialized
					// service.
					return requiredPaymentType != PaymentDevicePaymentType.None && _paymentDevice != null && _paymentDevice.SupportedPaymentTypes.Contains(requiredPaymentType);
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			// Reached only after an exception in the try block.
			return false;
		}

		public IPaymentDeviceSettings GetCurrentPaymentDeviceSettings()
		{
			// Passes no parameters text, so payment methods change only if non-cash adjustment is
			// enabled, and then to the defaults.
			return GetCurrentPaymentDeviceSettings(null);
		}

		public IPaymentDeviceSettings GetCurrentPaymentDeviceSettings(string parametersText)
		{
			IPaymentDeviceSettings settings = null;

			try
			{
				// `PaymentMethods` is assigned below on the settings object the wrapper returned;
				// a null object is returned unchanged.
				settings = _paymentDeviceHelperWrapper.PaymentDeviceSettings;

				if (settings != null)
				{
					// With non-cash adjustment enabled, the methods are always assigned, falling
					// back to the defaults when nothing is configured.
					if (IsNonCashAdjustmentEnabled)
					{
						_logger.LogDebug("GetCurrentPaymentDeviceSettings: Non-Cash Adjustment is enabled");
						settings.PaymentMethods = GetPaymentMethods(parametersText);
					}
					else if (!string.IsNullOrWhiteSpace(parametersText))
					{
						_logger.LogDebug("GetCurrentPaymentDeviceSettings: Non-Cash Adjustment is not enabled");
						settings.PaymentMethods = GetConfiguredPaymentMethods(parametersText);
					}
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return settings;
		}

		/// <summary>
		///     Gets the payment methods, falling back to the default card payment methods when none are configured
		/// </summary>
		/// <param name="parametersText"></param>
		/// <returns></returns>
		private PaymentMethod GetPaymentMethods(string parametersText)
		{
			// The defaults leave out both EBT methods, unlike the starting set in
			// `GetConfiguredPaymentMethods`.
			var defaultPaymentMethods = PaymentMethod.CreditCard | PaymentMethod.GiftCard | PaymentMethod.DebitCard | PaymentMethod.ManualCreditCard | PaymentMethod.PreAuth;

			// No parameters text means nothing is configured, so the card defaults apply.
			if (string.IsNullOrWhiteSpace(parametersText))
			{
				return defaultPaymentMethods;
			}

			// Example: parameters text whose filter has `PromptForPayment` false yields `None`,
			// and the defaults are returned instead.
			var configuredPaymentMethods = GetConfiguredPaymentMethods(parametersText);
			if (configuredPaymentMethods == PaymentMethod.None)
			{
				return defaultPaymentMethods;
			}

			return configuredPaymentMethods;
		}

		#region Implementation of IPaymentDeviceService
		
		/// <summary>
		/// Explicit interface member that forwards to the public `IsImplementAppleVas` method.
		/// </summary>
		bool IPaymentDeviceService.IsImplementAppleVas => IsImplementAppleVas();

		/// <summary>
		///     Gets a value indicating whether Non-Cash Adjustment is enabled on the current payment device
		/// </summary>
		public bool IsNonCashAdjustmentEnabled
		{
			get
			{
				// False in SDK mode and before initialization, because only the wrapper device's
				// client is consulted.
				if (_paymentDevice == null) { return false; }
				// The current client decides by implementing `INonCashAdjustmentSettings`; a
				// client without that interface reads as disabled.
				return (_paymentDeviceHelperWrapper?.CurrentPaymentDeviceClient as INonCashAdjustmentSettings)?.IsNonCashAdjustmentEnabled ?? false;
			}
		}

		/// <summary>
		///     Gets a value indicating whether the current payment device supports refunds without a card
		/// </summary>
		public bool IsRefundWithoutCardSupported
		{
			get
			{
				// False in SDK mode and before initialization.
				if (_paymentDevice == null) { return false; }
				// A client that does not implement `IRefundWithoutCardPaymentDevice` reads as
				// unsupported.
				return (_paymentDeviceHelperWrapper?.CurrentPaymentDeviceClient as IRefundWithoutCardPaymentDevice)?.IsRefundWithoutCardSupported ?? false;
			}
		}

		/// <summary>
		///     Implements the Non-Cash Adjustment logic
		/// </summary>
		/// <param name="orderId"></param>
		/// <param name="amount"></param>
		/// <returns></returns>
		public decimal CalculateNonCashAdjustmentAmount(long orderId, decimal amount)
		{
			// The surcharge id and tax outputs of the service call are discarded; only the
			// adjustment amount is returned.
			var orderSurchargeId = 0;
			_logger.LogDebug($"{nameof(CalculateNonCashAdjustmentAmount)}: Calling {nameof(CalculateNonCashAdjustmentAmount)} from Wrapper method for orderID: {orderId}");
			// Delegates to the non-cash adjustment service for the given order and base amount.
			return _nonCashAdjustmentService.CalculateNonCashAdjustmentAmount(orderId, amount, out orderSurchargeId, out decimal _);
		}

		/// <summary>
		///     Returns true if the surchargeId is Non-Cash Adjustment.
		/// </summary>
		/// <param name="surchargeId"></param>
		/// <returns></returns>
		public bool ValidNonCashAdjustmentSurcharge(int surchargeId)
		{
			_logger.LogDebug($"{nameof(ValidNonCashAdjustmentSurcharge)}: Calling {nameof(ValidNonCashAdjustmentSurcharge)} from Wrapper method for surchargeId: {surchargeId}");
			// Pure delegation; the service decides which surcharge ids count as non-cash
			// adjustment.
			return _nonCashAdjustmentService.ValidNonCashAdjustmentSurcharge(surchargeId);
		}

		/// <summary>
		///     Determines whether a Non-Cash Adjustment should be applied on the order.
		/// </summary>
		/// <param name="orderId"></param>
		/// <param name="surchargeId"></param>
		/// <param name="amount"></param>
		/// <returns></returns>
		public bool IsApplyNonCashAdjustmentOnOrder(long orderId, int surchargeId, out decimal amount)
		{
			_logger.LogDebug($"{nameof(IsApplyNonCashAdjustmentOnOrder)}: Calling {nameof(IsApplyNonCashAdjustmentOnOrder)} from Wrapper method for orderID: {orderId}");
			// Pure delegation; `amount` receives whatever the service computes.
			return _nonCashAdjustmentService.IsApplyNonCashAdjustmentOnOrder(orderId, surchargeId, out amount);
		}

		/// <summary>
		///     Resets the non-cash surcharge amount on the order.
		/// </summary>
		/// <param name="orderId"></param>
		public bool ResetNonCashAdjustmentSurcharge(long orderId)
		{
			_logger.LogDebug($"{nameof(ResetNonCashAdjustmentSurcharge)}: Calling {nameof(ResetNonCashAdjustmentSurcharge)} from Wrapper method for orderID: {orderId}");
			// Pure delegation that returns the service's result.
			return _nonCashAdjustmentService.ResetNonCashAdjustmentSurcharge(orderId);
		}

		#endregion

		/// <summary>
		///     Adjusts the amount of an existing payment in a payment device
		/// </summary>
		/// <param name="orderId">The order id</param>
		/// <param name="payment">The payment information</param>
		/// <param name="amount">The base (food and bevarage) amount</param>
		/// <param name="tipAmount">The tip amount</param>
		/// <param name="additionalData">Additional data key-value pairs</param>
		/// <returns>The payment device adjustment result or null</returns>
		public PaymentDeviceAdjustResult Adjust(long orderId, IPayment payment, decimal amount, decimal tipAmount, NameValuePairs additionalData)
		{
			PaymentDeviceAdjustResult adjustResult = null;

			try
			{
				// A gift card payment on a New flow device returns null before the lock is taken;
				// this check dereferences `_paymentDevice`, so it must be set.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.New && payment != null &&
					payment.Type == PaymentType.GiftCard)
				{
					// Gift card payments can not be adjusted
					return null;
				}

				
				// Held for the whole adjust, including the wait dialog, so no other transaction
				// can start on this service meanwhile.
				lock (_lockObject)
				{

					CreditCardAudit audit = null;
					var isUnregistered = false;
					string message = null;
					// Only credit and debit payments are audited; other types skip both audit
					// creation and finalization.
					var processAudit = payment.Type == PaymentType.CreditCard || payment.Type == PaymentType.Debit;
					var transactionInfo = new CreditCardTransactionInfo();

					if (processAudit)
					{
						// The audit is opened before the device call and records base plus tip.
						// Example: amount 40 and tip 6 are audited as 46.
						audit = _creditCardServiceHelper?.GetAudit(CreditCardAuditEventType.VoiceAuthorization, orderId, payment, amount + tipAmount, out transactionInfo);
					}

					// Runs the device work on a background task behind the progress window.
					// Results leave the lambda only through `adjustResult`, `message` and
					// `isUnregistered`.
					PerformWaitAction(() =>
					{
						switch (_paymentDevice.FlowType)
						{
							// Legacy flow registers, begins a session, adjusts and ends the
							// session; each failure stops the lambda early with a message.
							case PaymentDeviceFlowType.Legacy:
								var result = VerifyRegistration();
								if (result.ResultCode != PaymentDeviceResultCode.Success)
								{
									if (result.ResultCode == PaymentDeviceResultCode.Unregistered)
									{
										// An unregistered device is not shown as an error; after
										// the wait, the UI helper is re-initialized instead.
										isUnregistered = true;

										return;
									}

									message = result.Message;

									return;
								}

								// The session is always begun here, without checking
								// `IsSessionStarted` as the sale and refund paths do.
								result = BeginSession(orderId);
								if (result.ResultCode != PaymentDeviceResultCode.Success)
								{
									message = result.Message;

									return;
								}

								var adjustRequest = new PaymentDeviceAdjustRequest(_paymentDevice, amount, tipAmount, additionalData);

								// The legacy adjust goes through the wrapper, whereas the New flow
								// calls the current client directly.
								adjustResult = _paymentDeviceHelperWrapper.Adjust(adjustRequest);
								if (adjustResult.ResultCode != PaymentDeviceResultCode.Success)
								{
									message = adjustResult.Message;

									return;
								}

								// The device's reference number goes into the transaction info
								// used when the audit is finalized.
								transactionInfo.ReferenceNumber = adjustResult.ReferenceNumber;

								if (audit != null)
								{
									(audit as CardAudit).ApprovedAmount = adjustRequest.Amount + adjustRequest.TipAmount;
								}

								// The session is ended only on the success path; the failure
								// returns above skip this call.
								EndSessionInternal();

								break;
							case PaymentDeviceFlowType.New:
								// The order id is packed into the caller's `additionalData`, so
								// the caller's pairs are changed.
								PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());

								// No registration check or session is needed in New flow; failure
								// only sets the message.
								adjustResult = _paymentDeviceHelperWrapper.CurrentPaymentDeviceClient.Adjust(
									new PaymentDeviceAdjustRequest(_paymentDevice, amount, tipAmount, additionalData));
								if (adjustResult.ResultCode != PaymentDeviceResultCode.Success)
								{
									message = adjustResult.Message;
								}

								break;
						}
					});

					// Errors are shown after the wait dialog has closed, and any open audit is
					// finalized as failed with the message.
					if (!string.IsNullOrEmpty(message))
					{
						PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

						if (processAudit)
						{
							_creditCardServiceHelper?.FinalizeAudit(audit, null, new Exception(message));
						}

						return null;
					}

					// Unregistered is handled only for Legacy flow; the device UI is
					// re-initialized and null is returned.
					if ((_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy) && isUnregistered)
					{
						_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

						return null;
					}

					if (processAudit)
					{
						// Success path: the audit is finalized with the transaction info and the
						// reference number copied above.
						_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
					}
				}
			}
			catch (Exception exception)
			{
				// Exceptions are logged, and whatever `adjustResult` held at that point is
				// returned.
				LogError(exception);
			}

			return adjustResult;
		}

		/// <summary>
		///     Begins session and opens a payment device
		/// </summary>
		/// <param name="orderId">The order id</param>
		/// <returns>The device result</returns>
		private PaymentDeviceBaseResult BeginSession(long orderId)
		{
			// In SDK mode the session uses a synthetic order with tax 0. The order id is encoded
			// for logs, and the short order id serves as the order name.
			if(_paymentDeviceSdk != null)
			{
				var orderName = OrderIdHelper.GetShort(orderId).ToString();
				var order = new OrderSdk {Id=orderId, Tax = 0, OrderIdForLogs = OrderIdHelper.ToString(orderId, new GroupSettings{EncodeOrderIds = true}) };
				var paymentDeviceBeginSessionRequest = new PaymentDeviceBeginSessionRequestSdk(order, null, orderName, false);
				var paymentDeviceBeginSessionResult = _paymentDeviceSdk.BeginSession(paymentDeviceBeginSessionRequest);
				// The SDK result is converted so the callers' result-code checks work unchanged.
				return _paymentDeviceSdkAdapter.TransformBeginSessionResult(paymentDeviceBeginSessionResult);
			}
			else
			{
				// The short order id is the order name shown by the device.
				var orderName = OrderIdHelper.GetShort(orderId).ToString();
				var paymentDevice = _paymentDevice;
				{
					// The final `false` is the flag that `SwipeAhead` fills from
					// `IsSwipeAheadEnabled`, so a session begun here never requests swipe ahead.
					var paymentDeviceBeginSessionRequest = new PaymentDeviceBeginSessionRequest(paymentDevice, orderName, false);
					return _paymentDeviceHelperWrapper.BeginSession(paymentDeviceBeginSessionRequest);
				}
			}
		}

		/// <summary>
		///     Cancels any operation currently in process (reading swipe, entering a key-in, etc.).
		/// </summary>
		/// <returns></returns>
		private PaymentDeviceBaseResult Cancel(bool isCancelingGetCustomerInformation)
		{
			// Returns success without contacting the device when the wrapper is not Busy, or when
			// the device lacks cancel support unless customer information is being cancelled.
			// Example: no cancel support, a customer-information cancel and a Busy status reach
			// the device.
			if ((!isCancelingGetCustomerInformation && !_paymentDevice.IsCancelSupported) ||
				_paymentDeviceHelperWrapper.Status != PaymentDeviceStatus.Busy)
			{
				return new PaymentDeviceCancelResult(PaymentDeviceResultCode.Success);
			}

			// The separate cancel lock lets this run while a transaction holds `_lockObject`.
			lock (_cancelLockObject)
			{
				return CancelInternal(isCancelingGetCustomerInformation);
			}
		}

		/// <summary>
		///     Cancels getting customer information.
		/// </summary>
		public void CancelGetCustomerInformation(bool isCancelingGetCustomerInformation = false)
		{
			try
			{
				// Does nothing when no wrapper device or device settings exist, which includes SDK
				// mode.
				if (_paymentDevice == null ||
					_paymentDeviceHelperWrapper.PaymentDeviceSettings == null)
				{
					return;
				}

				// The result of the cancel is discarded; only exceptions are logged.
				Cancel(isCancelingGetCustomerInformation);
			}
			catch (Exception exception)
			{
				LogError(exception);
			}
		}

		/// <summary>
		///     Cancels any operation currently in process (reading swipe, entering a key-in, etc.).
		/// </summary>
		/// <param name="isCancelingGetCustomerInformation">
		///     Whether or not we are canceling get customer information. This may differ from
		///     other
		///     commands as it must be handled on the main thread/ without locks.
		/// </param>
		/// <returns></returns>
		private PaymentDeviceBaseResult CancelInternal(bool isCancelingGetCustomerInformation = false)
		{
			// Bypasses the Busy and support checks in `Cancel`; `PerformWaitAction`'s cancel
			// callback calls this directly.
			var paymentDeviceCancelRequest = new PaymentDeviceCancelRequest(_paymentDevice, null, isCancelingGetCustomerInformation);

			return _paymentDeviceHelperWrapper.Cancel(paymentDeviceCancelRequest);
		}

		/// <summary>
		///     Determines whether or not we can print the draft
		/// </summary>
		/// <param name="paymentType">The payment type</param>
		/// <returns>Value indicating whether or not we can print the draft</returns>
		public bool CanPrintDraft(PaymentType? paymentType)
		{
			try
			{
				// The SDK device's flag wins when present; with no device at all, no draft is
				// required.
				var isDraftRequired = _paymentDeviceSdk?.IsDraftRequired ?? _paymentDevice?.IsDraftRequired ?? false;
				// Only credit and gift card payments print drafts, and only when the device
				// requires one and a local printer check passes.
				return
					paymentType.HasValue &&
					(paymentType.Value == PaymentType.CreditCard || paymentType.Value == PaymentType.GiftCard) &&
					isDraftRequired && PrinterHelper.Instance.CheckLocalPrinter();
			}
			catch (Exception exception)
			{
				LogError(exception);
				return false;
			}
		}

		/// <summary>
		///     Captures card data.
		/// </summary>
		/// <param name="orderId">The order id</param>
		/// <returns>The response payment device capture card data result</returns>
		public PaymentDeviceCaptureCardDataResult CaptureCardData(long orderId)
		{
			// Captured by the lambda below; the method reads them after the wait ends.
			var isUnregistered       = false;
			string message           = null;
			PaymentDeviceCaptureCardDataResult captureResult = null;

			try
			{
				PerformWaitAction(() =>
				{
					// `VerifyRegistration` skips the device call and reports success when a
					// session is already started.
					var result = VerifyRegistration();
					if (result.ResultCode != PaymentDeviceResultCode.Success)
					{
						if (result.ResultCode == PaymentDeviceResultCode.Unregistered)
						{
							isUnregistered = true;
							return;
						}

						message = result.Message;
						return;
					}

					// A session is begun only when none is open, checking the SDK device first.
					if (!(_paymentDeviceSdk?.IsSessionStarted ?? _paymentDevice?.IsSessionStarted ?? false))
					{
						result = BeginSession(orderId);
						if (result.ResultCode != PaymentDeviceResultCode.Success)
						{
							message = result.Message;
							return;
						}
					}

					// The capture request is built for the wrapper device, and the order id is
					// packed into its additional data.
					var captureCardDataRequest = new PaymentDeviceCaptureCardDataRequest(_paymentDevice, null);
					PaymentDevicePacker.SetOrderId(captureCardDataRequest.AdditionalData, orderId.ToString());

					// An unregistered result from the capture itself is treated like an
					// unregistered device.
					captureResult = _paymentDeviceHelperWrapper.CaptureCardData(captureCardDataRequest);
					if (captureResult.ResultCode != PaymentDeviceResultCode.Success)
					{
						if (captureResult.ResultCode == PaymentDeviceResultCode.Unregistered)
						{
							isUnregistered = true;
							return;
						}

						message = captureResult.Message;
						return;
					}

					// The session is ended only after a successful capture.
					EndSessionInternal();
				});

				// The message is shown after the wait dialog closes, but `captureResult` is still
				// returned below.
				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
				}

				// Re-initializes the device UI for an unregistered device; the capture result is
				// still returned, possibly with its Unregistered code.
				if (isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return captureResult;
		}

		internal PaymentDeviceCaptureCardDataResult CaptureCardDataNoWait(long orderId)
		{
			// Skips the lock, wait dialog, registration, session and order id packing, and sends
			// the capture straight to the wrapper.
			var captureCardDataRequest = new PaymentDeviceCaptureCardDataRequest(_paymentDevice, null);

			return _paymentDeviceHelperWrapper.CaptureCardData(captureCardDataRequest);
		}

		/// <summary>
		///     Prompt for round up
		/// </summary>
		public bool CheckForDonationRoundUp(Pos.State.Order order)
		{
			bool result = false;

			try
			{
				// The prompt is shown only when the device implements
				// `IDonationRoundUpPaymentDevice` and reports round up enabled.
				if (_paymentDevice is IDonationRoundUpPaymentDevice donationRoundUpPaymentDevice && donationRoundUpPaymentDevice.IsDonationRoundUpEnabled())
				{
					_logger.LogDebug("PaymentDeviceService - prompting for round up");
					PerformWaitAction(() =>
					{
						// The order balance is packed as the order total for the device prompt.
						IDictionary<string, object> data = new PaymentDevicePackager().Pack(PaymentDeviceField.OrderTotal, order.Balance).PropertyBag;

						result = donationRoundUpPaymentDevice.CheckForDonationRoundUp(data);
					});
					// `result` was set on the background task; `PerformWaitAction` has returned by
					// now, so the value is read after the wait.
					return result;
				}

				_logger.LogDebug("PaymentDeviceService - not prompting for round up");
				// Devices without round-up support, or with it disabled, never prompt.
				return false;
			}
			catch (Exception exception)
			{
				LogError(exception);
				return false;
			}
		}

		/// <summary>
		///     Closes any batches and performs required reconciliation with the Payment Device
		/// </summary>
		public void CloseBatch()
		{
			try
			{
				// Returns when neither device kind exists; the remaining steps go through the
				// wrapper with `_paymentDevice`.
				if (_paymentDevice == null && _paymentDeviceSdk == null) { return; }

				var initializeRequest = new PaymentDeviceInitializeRequest(_paymentDevice);
				// Each step must succeed before the next one runs: initialize, verify
				// registration, summarize, then close.
				if (_paymentDeviceHelperWrapper.Initialize(initializeRequest).ResultCode != PaymentDeviceResultCode.Success) { return; }

				var registrationRequest = new PaymentDeviceVerifyRegistrationRequest(_paymentDevice);
				if (_paymentDeviceHelperWrapper.VerifyRegistration(registrationRequest).ResultCode != PaymentDeviceResultCode.Success) { return; }

				var summarizeBatchRequest = new PaymentDeviceSummarizeBatchRequest(_paymentDevice);
				// The summary decides whether a close is needed; its additional data is passed to
				// the close request.
				var summarizeBatchResult = _paymentDeviceHelperWrapper.SummarizeBatch(summarizeBatchRequest);

				if (summarizeBatchResult.ResultCode != PaymentDeviceResultCode.Success)
				{
					var message = string.Format(Messages.PaymentDeviceCloseBatchError, summarizeBatchResult.Message);
					// Batch errors are logged but not shown to the user.
					_logger.LogError(message);
					return;
				}

				// No transactions to reconcile
				if (summarizeBatchResult.TransactionCount == 0) { return; }

				// Close the batch
				var closeBatchRequest = new PaymentDeviceCloseBatchRequest(_paymentDevice, summarizeBatchResult.AdditionalData);
				// Only reached when the summary reports at least one transaction.
				var closeBatchResult = _paymentDeviceHelperWrapper.CloseBatch(closeBatchRequest);

				if (closeBatchResult.ResultCode != PaymentDeviceResultCode.Success)
				{
					var message = string.Format(Messages.PaymentDeviceCloseBatchError, closeBatchResult.Message);
					_logger.LogError(message);
				}
			}
			catch (Exception exception)
			{
				// The custom message is logged ahead of the method name through `LogError`.
				LogError(exception, "Error closing the payment device batch.");
			}
		}

		/// <summary>
		///     Retrieves associated information to be used to apply the payment
		/// </summary>
		/// <param name="payment">The payment details</param>
		/// <returns></returns>
		private ApplyPaymentInfo CreateAdditionalInfo(IPayment payment)
		{
			ApplyPaymentInfo additionalInfo;

			// Only the four card payment types are supported; any other type throws
			// `NotSupportedException`, which the callers' outer catch logs.
			switch (payment.Type)
			{
				case PaymentType.CreditCard:
					// The casts rely on the payment type matching its concrete class; a mismatch
					// throws `InvalidCastException`.
					additionalInfo = CreateApplyCreditCardPaymentInfo((CreditCardPayment)payment);

					break;
				case PaymentType.Debit:
					additionalInfo = CreateApplyDebitPaymentInfo((DebitPayment)payment);

					break;
				case PaymentType.GiftCard:
					additionalInfo = CreateApplyGiftCardPaymentInfo((GiftCardPayment)payment);

					break;
				case PaymentType.Ebt:
					additionalInfo = CreateApplyEbtPaymentInfo((EbtCardPayment)payment);

					break;
				default:
					throw new NotSupportedException();
			}

			return additionalInfo;
		}

		/// <summary>
		///     Determines the information for applying a credit payment
		/// </summary>
		/// <param name="payment">The credit payment</param>
		/// <returns>The related information for applying the payment</returns>
		private ApplyPaymentInfo CreateApplyCreditCardPaymentInfo(CreditCardPayment payment)
		{
			// Copies the stored card fields, including the pre-auth flag, into the info passed to
			// `ApplyPayment`.
			return new ApplyCreditCardPaymentInfo(payment.AccountType, payment.CardType, payment.MaskedCardNumber, payment.ExpirationDate, payment.CardHolderName,
				payment.CardPresent, payment.AuthorizationCode, payment.ReferenceNumber, payment.AcquirerReferenceData, payment.RecordNumber, payment.ProcessData,
				payment.AdditionalData, payment.IsSettled, payment.Balance, 0, payment.ProcessTime, payment.CardToken, payment.IsPreAuthTransaction);
		}

		/// <summary>
		///     Determines the information for applying a EBT payment
		/// </summary>
		/// <param name="payment">The EBT payment</param>
		/// <returns>The related information for applying the payment</returns>
		private ApplyPaymentInfo CreateApplyEbtPaymentInfo(EbtCardPayment payment)
		{
			// Like the credit version, but without acquirer reference data or a pre-auth flag.
			return new ApplyEbtPaymentInfo(payment.AccountType, payment.CardType, payment.MaskedCardNumber, payment.ExpirationDate, payment.CardHolderName,
				payment.CardPresent, payment.AuthorizationCode, payment.ReferenceNumber, payment.RecordNumber, payment.ProcessData, payment.AdditionalData,
				payment.IsSettled, payment.Balance, 0, payment.ProcessTime, payment.CardToken);
		}

		/// <summary>
		///     Determines the information for applying a debit payment
		/// </summary>
		/// <param name="payment">The debit payment</param>
		/// <returns>The related information for applying the payment</returns>
		private ApplyPaymentInfo CreateApplyDebitPaymentInfo(DebitPayment payment)
		{
			// Debit carries only card identity, authorization code, additional data and token.
			return new ApplyDebitPaymentInfo(payment.MaskedCardNumber, payment.ExpirationDate, payment.CardHolderName, payment.CardPresent, payment.AuthorizationCode,
				payment.AdditionalData, payment.CardToken);
		}

		/// <summary>
		///     Determines the information for applying a gift card payment
		/// </summary>
		/// <param name="payment">The gift card payment</param>
		/// <returns>The related information for applying the payment</returns>
		private ApplyPaymentInfo CreateApplyGiftCardPaymentInfo(GiftCardPayment payment)
		{
			// Gift card info carries the remaining balance, CVV, expiry and security code from the
			// payment.
			return new ApplyGiftCardPaymentInfo(payment.AccountType, payment.CardNumber, payment.CardPresent, payment.AuthorizationCode,
				payment.ReferenceNumber, payment.AdditionalData, payment.BalanceRemaining, 0, payment.ProcessTime,
				payment.Cvv, payment.ExpirationDate, payment.SecurityCode);
		}

		/// <summary>
		///     Creates the credit card payment information
		/// </summary>
		/// <param name="tender">The tender information</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="tipAmount">The tip amount</param>
		/// <param name="additionalData">Additional data for the payment</param>
		/// <returns>The credit card payment</returns>
		private IPayment CreateCreditCardPayment(Tender tender, int tillNumber, decimal amount, decimal tipAmount, NameValuePairs additionalData)
		{
			// Every field comes from the device result's additional data through
			// `PaymentDevicePacker` getters.
			var accountNumber       = PaymentDevicePacker.GetAccountNumber(additionalData);
			var authorizationCode   = PaymentDevicePacker.GetAuthorizationCode(additionalData);
			var cardholder          = PaymentDevicePacker.GetCardholder(additionalData);
			var cardToken           = PaymentDevicePacker.GetCardToken(additionalData);
			var expirationDate      = PaymentDevicePacker.GetExpirationDate(additionalData);
			// Only the masked account number is stored on the payment.
			var maskedAccountNumber = CardHelper.MaskNumber(accountNumber);
			var referenceNumber     = PaymentDevicePacker.GetReferenceNumber(additionalData);
			var signature           = PaymentDevicePacker.GetSignature(additionalData);
			var signatureMimeType   = PaymentDevicePacker.GetSignatureMimeType(additionalData);
			// Recorded on the payment so that a later `Void` can recognize the transaction as a
			// pre-auth.
			var isPreAuthTransaction = PaymentDevicePacker.GetIsPreAuthTransaction(additionalData);

			// A blank signature gives null bytes. A non-blank value must be valid base64, or
			// `Convert.FromBase64String` throws `FormatException`.
			var signatureBytes = string.IsNullOrWhiteSpace(signature) ? null : Convert.FromBase64String(signature);

			// The payment gets id 0, the business date, the current UTC time, the current
			// employee, the tender's card type and `PaymentSource.PaymentDevice`.
			var payment = new CreditCardPayment(0, tender.Id, tillNumber, amount, tipAmount, authorizationCode, referenceNumber, null, null, ClientInterface.BusinessDate, DateTime.UtcNow, ClientInterface.CurrentEmployeeId,
				MerchantAccountType.Primary, true, tender.CardType, cardholder,
				0, null, false, null, cardToken, expirationDate, additionalData, maskedAccountNumber, signatureBytes, signatureMimeType, PaymentSource.PaymentDevice, isPreAuthTransaction);

			return payment;
		}

		/// <summary>
		///     Creates the EBT card payment information
		/// </summary>
		/// <param name="tender">The tender information</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="tipAmount">The tip amount</param>
		/// <param name="additionalData">Additional data for the payment</param>
		/// <returns>The EBT card payment</returns>
		private IPayment CreateEbtCardPayment(Tender tender, int tillNumber, decimal amount, decimal tipAmount, NameValuePairs additionalData)
		{
			// Reads the same fields as the credit version, except the pre-auth flag.
			var accountNumber = PaymentDevicePacker.GetAccountNumber(additionalData);
			var authorizationCode = PaymentDevicePacker.GetAuthorizationCode(additionalData);
			var cardholder = PaymentDevicePacker.GetCardholder(additionalData);
			var cardToken = PaymentDevicePacker.GetCardToken(additionalData);
			var expirationDate = PaymentDevicePacker.GetExpirationDate(additionalData);
			var maskedAccountNumber = CardHelper.MaskNumber(accountNumber);
			var referenceNumber = PaymentDevicePacker.GetReferenceNumber(additionalData);
			var signature = PaymentDevicePacker.GetSignature(additionalData);
			var signatureMimeType = PaymentDevicePacker.GetSignatureMimeType(additionalData);

			// A blank signature gives null bytes; any other value is decoded as base64.
			var signatureBytes = string.IsNullOrWhiteSpace(signature) ? null : Convert.FromBase64String(signature);

			// Built like the credit payment, but as an `EbtCardPayment` with one fewer leading
			// null argument and no pre-auth flag.
			var payment = new EbtCardPayment(0, tender.Id, tillNumber, amount, tipAmount, authorizationCode, referenceNumber, null, ClientInterface.BusinessDate, DateTime.UtcNow, ClientInterface.CurrentEmployeeId,
				MerchantAccountType.Primary, true, tender.CardType, cardholder,
				0, null, false, null, cardToken, expirationDate, additionalData, maskedAccountNumber, signatureBytes, signatureMimeType, PaymentSource.PaymentDevice);

			return payment;
		}

		/// <summary>
		///     Creates the debit payment information
		/// </summary>
		/// <param name="tender">The tender information</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="tipAmount">The tip amount</param>
		/// <param name="additionalData">Additional data for the payment</param>
		/// <returns>The debit payment</returns>
		private IPayment CreateDebitPayment(Tender tender, int tillNumber, decimal amount, decimal tipAmount, NameValuePairs additionalData)
		{
			// Debit reads no reference number and no signature.
			var accountNumber       = PaymentDevicePacker.GetAccountNumber(additionalData);
			var authorizationCode   = PaymentDevicePacker.GetAuthorizationCode(additionalData);
			var cardholder          = PaymentDevicePacker.GetCardholder(additionalData);
			var cardToken           = PaymentDevicePacker.GetCardToken(additionalData);
			var expirationDate      = PaymentDevicePacker.GetExpirationDate(additionalData);
			var maskedAccountNumber = CardHelper.MaskNumber(accountNumber);

			// The debit payment stores the masked number and token, with
			// `PaymentSource.PaymentDevice`.
			var payment = new DebitPayment(0, tender.Id, tillNumber, amount, tipAmount, authorizationCode, ClientInterface.BusinessDate, DateTime.UtcNow,
				ClientInterface.CurrentEmployeeId, true, cardholder, expirationDate, additionalData, maskedAccountNumber, cardToken, PaymentSource.PaymentDevice);

			return payment;
		}

		/// <summary>
		///     Creates the gift card payment information
		/// </summary>
		/// <param name="tender">The tender information</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="tipAmount">The tip amount</param>
		/// <param name="additionalData">Additional data for the payment</param>
		/// <returns>The gift card payment</returns>
		private IPayment CreateGiftCardPayment(Tender tender, int tillNumber, decimal amount, decimal tipAmount, NameValuePairs additionalData)
		{
			// The raw card number is read only to be masked.
			var cardData = additionalData.GetValue(PaymentDeviceField.CardNumber.ToString());
			// The value passed as the sixth constructor argument is read from the
			// `GiftCardSecurityCode` field.
			var giftCardNumber = additionalData.GetValue(PaymentDeviceField.GiftCardSecurityCode.ToString());
			// A missing or unparsable balance leaves `balance` at 0, because the `TryParse` result
			// is ignored.
			decimal.TryParse(additionalData.GetValue(PaymentDeviceField.Balance.ToString()), out var balance);
			var maskedAccountNumber = CardHelper.MaskNumber(cardData);

			var payment = new GiftCardPayment(
				0,
				tender.Id,
				tillNumber,
				amount,
				tipAmount,
				giftCardNumber,
				null,
				ClientInterface.BusinessDate,
				DateTime.UtcNow,
				maskedAccountNumber,
				balance,
				ClientInterface.CurrentEmployeeId,
				MerchantAccountType.Primary,
				true,
				0,
                additionalData,
				null,
				null,
				null,
				PaymentSource.PaymentDevice);

			return payment;
		}

		/// <summary>
		///     Creates the payment
		/// </summary>
		/// <param name="tender">The tender information</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="tipAmount">The tip amount</param>
		/// <param name="additionalData">Additional data</param>
		/// <returns>The payment</returns>
		private IPayment CreatePayment(Tender tender, int tillNumber, decimal amount, decimal tipAmount, NameValuePairs additionalData)
		{
			// Chooses the payment class by the tender's type, not by the device's reported payment
			// type; other tender types throw `NotSupportedException`.
			switch (tender.Type)
			{
				case TenderType.Credit:
					return CreateCreditCardPayment(tender, tillNumber, amount, tipAmount, additionalData);

				case TenderType.Debit:
					return CreateDebitPayment(tender, tillNumber, amount, tipAmount, additionalData);

				case TenderType.GiftCard:
					return CreateGiftCardPayment(tender, tillNumber, amount, tipAmount, additionalData);

				case TenderType.Ebt:
					return CreateEbtCardPayment(tender, tillNumber, amount, tipAmount, additionalData);

				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		///     Ends the current session in the payment device and closes the device
		/// </summary>
		/// <returns>The device result</returns>
		public PaymentDeviceBaseResult EndSession()
		{
			try
			{
				// Takes the transaction lock so a session is not ended in the middle of another
				// operation.
				lock (_lockObject)
				{
					return EndSessionInternal();
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
				// An exception is turned into an `Exception` result code instead of being
				// rethrown.
				return new PaymentDeviceEndSessionResult(PaymentDeviceResultCode.Exception);
			}
		}

		/// <summary>
		///     Ends the current session in the payment device and closes the device
		/// </summary>
		/// <returns>The device result</returns>
		private PaymentDeviceBaseResult EndSessionInternal()
		{
			// The SDK path sends a request with no order and converts the result; the wrapper path
			// ends the wrapper device's session.
			if(_paymentDeviceSdk != null)
			{
				var paymentDeviceEndSessionRequest = new PaymentDeviceEndSessionRequestSdk(null);
				var paymentDeviceEndSessionResult = _paymentDeviceSdk.EndSession(paymentDeviceEndSessionRequest);
				return _paymentDeviceSdkAdapter.TransformEndSessionResult(paymentDeviceEndSessionResult);
			}
			else
			{
				var paymentDeviceEndSessionRequest = new PaymentDeviceEndSessionRequest(_paymentDevice);

				return _paymentDeviceHelperWrapper.EndSession(paymentDeviceEndSessionRequest);
			}
		}

		/// <summary>
		///     Gets information about an email collected from a customer via a Payment Device.
		/// </summary>
		/// <returns>The response payment device get email address result</returns>
		public PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress()
		{
			try
			{
				// Only an Unregistered result stops early; other registration failures still
				// continue to the email request.
				var registerResult = VerifyRegistration();
				if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
				{
					if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
					{
						return new PaymentDeviceGetCustomerEmailAddressResult(PaymentDeviceResultCode.Unregistered, Messages.PaymentDeviceNotRegistered);
					}
				}

				lock (_lockObject)
				{
					var paymentDeviceGetCustomerEmailAddressRequest = new PaymentDeviceGetCustomerEmailAddressRequest(_paymentDevice);
					PaymentDeviceGetCustomerEmailAddressResult result;
					try
					{
						// Busy lets `Cancel` reach the device while the customer enters input;
						// `finally` restores Ready even if the call throws.
						_paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Busy;
						// Unlike the phone number request, this runs on the calling thread with no
						// wait dialog.
						result = _paymentDeviceHelperWrapper.GetCustomerEmailAddress(paymentDeviceGetCustomerEmailAddressRequest);
					}
					finally
					{
						_paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Ready;
					}

					return result;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
				return new PaymentDeviceGetCustomerEmailAddressResult(PaymentDeviceResultCode.Exception, string.Empty);
			}
		}

		/// <summary>
		///     Gets a response for getting a customer phone number through a payment device.
		/// </summary>
		/// <returns>The payment device result</returns>
		public PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber()
		{
			try
			{
				// As with email, only an Unregistered result returns early.
				var registerResult = VerifyRegistration();
				if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
				{
					if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
					{
						return new PaymentDeviceGetCustomerPhoneNumberResult(PaymentDeviceResultCode.Unregistered, Messages.PaymentDeviceNotRegistered);
					}
				}

				lock (_lockObject)
				{
					var paymentDeviceGetCustomerPhoneNumberRequest = new PaymentDeviceGetCustomerPhoneNumberRequest(_paymentDevice);

					PaymentDeviceGetCustomerPhoneNumberResult response = null;

					try
					{
						_paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Busy;
						// The request runs inside a wait dialog with the waiting-for-input
						// message, and `response` is read after it completes.
						WindowController.PerformWaitAction(Messages.WaitingForUserInput, () =>
						{
							response = _paymentDeviceHelperWrapper.GetCustomerPhoneNumber(paymentDeviceGetCustomerPhoneNumberRequest);
						}, false);
					}
					finally
					{
						// Ready is restored in `finally`, so a throwing request does not leave the
						// device Busy.
						_paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Ready;
					}

					return response;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
				return new PaymentDeviceGetCustomerPhoneNumberResult(PaymentDeviceResultCode.Exception, string.Empty);
			}
		}

		/// <summary>
		///     Gets the Loyalty and Payment Tokens from the IAppleVASPaymentDevice using the order total balance
		///     and loyaltyID
		/// </summary>
		/// <returns>The GetLoyaltyPaymentTokenResult</returns>
		public PaymentDeviceGetLoyaltyPaymentTokenResult GetLoyaltyAndPaymentTokens(Pos.State.Order order, string loyaltyId)
		{
			PaymentDeviceGetLoyaltyPaymentTokenResult result = null;
			try
			{
				PerformWaitAction(() =>
				{
					// Only a client implementing `IAppleVASPaymentDevice` is asked; otherwise
					// `result` stays null and null is returned.
					var iAppleVasPaymentDevice = _paymentDeviceHelperWrapper.CurrentPaymentDeviceClient as IAppleVASPaymentDevice;

					if (iAppleVasPaymentDevice != null)
					{
						// The request carries the order balance and loyalty id, and the order id
						// is packed into its additional data.
						var packagedDatainfo = new PaymentDeviceGetLoyaltyPaymentTokenRequest(_paymentDevice, order.Balance, loyaltyId);
						PaymentDevicePacker.SetOrderId(packagedDatainfo.AdditionalData, order.Id.ToString());

						result = iAppleVasPaymentDevice.GetLoyaltyPaymentTokenData(packagedDatainfo);
					}
				});
			}
			catch (Exception exception)
			{
				LogError(exception);
				// Any exception becomes an Error result with a fixed message instead of null.
				result = new PaymentDeviceGetLoyaltyPaymentTokenResult(PaymentDeviceResultCode.Error, "Payment Device does not implement AppleVAS");
			}
			return result;
		}

		public bool IsImplementAppleVas()
		{
			// Always false in SDK mode; otherwise it is true only when the current client
			// implements `IAppleVASPaymentDevice` and reports it enabled.
			return _paymentDeviceSdk == null && (_paymentDeviceHelperWrapper.CurrentPaymentDeviceClient as IAppleVASPaymentDevice)?.IsAppleVASEnabled == true;
		}

		/// <summary>
		///     Asks the user what payment type the payment is against if the property that indicates this is true
		/// </summary>
		/// <param name="paymentType">The selected payment type</param>
		/// <param name="devicePaymentTypeRequirementFlag">The property that determines if the question needs to be asked</param>
		private bool GetPaymentType(out PaymentType? paymentType, bool devicePaymentTypeRequirementFlag)
		{
			paymentType = null;

			// When the device does not require a type, this succeeds with a null type and the
			// device decides.
			if (!devicePaymentTypeRequirementFlag) { return true; }

			// Only payment types the active device supports are offered.
			var paymentTypes = GetSupportedPaymentTypes();
			var selectPaymentTypeTask = new SelectPaymentTypeTask(PosWindowsClient.ClientInterface, paymentTypes);

			// Cancelling the selection task returns false, and callers then fail the sale or
			// refund.
			var success = selectPaymentTypeTask.Execute();
			if (success) { paymentType = selectPaymentTypeTask.PaymentType; }

			return success;
		}

		/// <summary>
		///     Determines the payment type for a refund
		/// </summary>
		/// <param name="paymentType"></param>
		public bool GetPaymentTypeForRefund(out PaymentType? paymentType)
		{
			paymentType = null;

			try
			{
				// The SDK device's requirement flag takes precedence over the wrapper device's,
				// and false applies when neither exists.
				return GetPaymentType(out paymentType, _paymentDeviceSdk?.IsRefundPaymentTypeRequired ?? _paymentDevice?.IsRefundPaymentTypeRequired ?? false);
			}
			catch (Exception exception)
			{
				LogError(exception);
				return false;
			}
		}

		/// <summary>
		///     Determines the payment type for a sale
		/// </summary>
		/// <param name="paymentType"></param>
		private bool GetPaymentTypeForSale(out PaymentType? paymentType)
		{
			// Same precedence as the refund check, using the sale requirement flag.
			return GetPaymentType(out paymentType, _paymentDeviceSdk?.IsSalePaymentTypeRequired ?? _paymentDevice?.IsSalePaymentTypeRequired ?? false);
		}

		/// <summary>
		///     Executes payment device actions
		/// </summary>
		/// <param name="paymentDeviceActionType"></param>
		/// <param name="window"></param>
		/// <param name="data"></param>
		private Task ExecutePaymentDeviceAction(PaymentDeviceActionType paymentDeviceActionType, IOrderingMainView window, object data = null)
		{
			// Each action runs as its own task with this service passed in; the returned task lets
			// `InvokePaymentDeviceEvent` chain actions.
			return new ExecutePaymentDeviceActionTask(window, paymentDeviceActionType, this, _loggerFactory, data).Execute();
		}

		/// <summary>
		///     Extracts EMV data from a payment's additional data
		/// </summary>
		/// <param name="payment">The payment</param>
		/// <returns>EMV data extracted from a payment's additional data</returns>
		public string ExtractEMVData(IPayment payment)
		{
			try
			{
				// A null payment passes null additional data through; the wrapper device must
				// exist, since it is not checked.
				return _paymentDevice.ExtractEMVData(payment?.AdditionalData);
			}
			catch (Exception exception)
			{
				LogError(exception);
				return string.Empty;
			}
		}

		/// <summary>
		///     Gets the configured payment methods from the XML
		/// </summary>
		/// <param name="parametersText"></param>
		/// <returns></returns>
		internal PaymentMethod GetConfiguredPaymentMethods(string parametersText)
		{
			var paymentMethods = PaymentMethod.None;

			if (!string.IsNullOrWhiteSpace(parametersText))
			{
				// The XML filter decides which payment methods stay enabled.
				var paymentFilterModel = PaymentMethodParameters.FromXml(parametersText);

				// A filter with the payment prompt turned off yields `None`. `GetPaymentMethods`
				// then substitutes its defaults, while `GetCurrentPaymentDeviceSettings` without
				// non-cash adjustment keeps `None`.
				if (paymentFilterModel.PromptForPayment == false)
				{
					// No payment type selection.  Do not return any values.
					return PaymentMethod.None;
				}

				// Default to all payment types set.  Then take away values that the filter has disabled.
				paymentMethods = PaymentMethod.CreditCard | PaymentMethod.GiftCard | PaymentMethod.DebitCard | PaymentMethod.ManualCreditCard |
					PaymentMethod.EBTCash | PaymentMethod.EBTFood | PaymentMethod.PreAuth;

				// Each disabled flag is cleared from the full set. Example: a filter enabling only
				// `CreditCard` and `PreAuth` leaves `CreditCard | PreAuth`.
				paymentMethods = paymentFilterModel.CreditCard       ? paymentMethods : paymentMethods & ~PaymentMethod.CreditCard;
				paymentMethods = paymentFilterModel.DebitCard        ? paymentMethods : paymentMethods & ~PaymentMethod.DebitCard;
				paymentMethods = paymentFilterModel.GiftCard         ? paymentMethods : paymentMethods & ~PaymentMethod.GiftCard;
				paymentMethods = paymentFilterModel.ManualCreditCard ? paymentMethods : paymentMethods & ~PaymentMethod.ManualCreditCard;
				paymentMethods = paymentFilterModel.EBTCash          ? paymentMethods : paymentMethods & ~PaymentMethod.EBTCash;
				paymentMethods = paymentFilterModel.EBTFood          ? paymentMethods : paymentMethods & ~PaymentMethod.EBTFood;
				paymentMethods = paymentFilterModel.PreAuth          ? paymentMethods : paymentMethods & ~PaymentMethod.PreAuth;
			}

			return paymentMethods;
		}

		/// <summary>
		///     Gets the payment type from a PaymentMethod
		/// </summary>
		/// <param name="paymentMethod"></param>
		/// <returns></returns>
		private PaymentType? GetPaymentTypeFromPaymentMethod(PaymentMethod? paymentMethod)
		{
			PaymentType? paymentType = null;

			if (paymentMethod != null)
			{
				// The switch matches single values only; a combined value such as `CreditCard |
				// DebitCard` matches no case and yields null.
				switch (paymentMethod)
				{
					case PaymentMethod.CreditCard:
					// Manual entry is still a credit card payment type; the manual-entry choice
					// travels separately as a sale flag.
					case PaymentMethod.ManualCreditCard:
						paymentType = PaymentType.CreditCard;
						break;
					case PaymentMethod.DebitCard:
						paymentType = PaymentType.Debit;
						break;
					case PaymentMethod.GiftCard:
						paymentType = PaymentType.GiftCard;
						break;
					case PaymentMethod.EBTCash:
					case PaymentMethod.EBTFood:
						paymentType = PaymentType.Ebt;
						break;
					// A pre-auth is charged as a credit card payment.
					case PaymentMethod.PreAuth:
						paymentType = PaymentType.CreditCard;
						break;
				}
			}

			return paymentType;
		}

		/// <summary>
		///     Gets the supported payment types for the current payment device
		/// </summary>
		/// <returns></returns>
		private IEnumerable<PaymentType> GetSupportedPaymentTypes()
		{
			var paymentTypes = new List<PaymentType>();

			if(_paymentDeviceSdk != null)
			{
				// SDK types without a case below, such as manual credit, are left out of the
				// offered list.
				foreach (var sdkPaymentType in _paymentDeviceSdk.SupportedPaymentTypes)
				{
					switch (sdkPaymentType)
					{
						case PaymentDevicePaymentTypeSdk.Credit:
							paymentTypes.Add(PaymentType.CreditCard);
							break;
						case PaymentDevicePaymentTypeSdk.Debit:
							paymentTypes.Add(PaymentType.Debit);
							break;
						case PaymentDevicePaymentTypeSdk.Gift:
							paymentTypes.Add(PaymentType.GiftCard);
							break;
						case PaymentDevicePaymentTypeSdk.Ebt:
							paymentTypes.Add(PaymentType.Ebt);
							break;
					}
				}
			}
			else
			{
				foreach (var paymentType in this._paymentDevice.SupportedPaymentTypes)
				{
					// Wrapper types that `PaymentDeviceClient.GetPaymentType` cannot map return
					// null and are skipped.
					var selectedPaymentType = PaymentDeviceClient.GetPaymentType(paymentType);
					if (selectedPaymentType != null)
					{
						paymentTypes.Add(selectedPaymentType.Value);
					}
				}
			}

			return paymentTypes;
		}

		/// <summary>
		///     Gets a tender
		/// </summary>
		/// <param name="additionalData">The additional data</param>
		/// <returns>The tender</returns>
		private Tender GetTender(NameValuePairs additionalData)
		{
			// Without a payment type in the device data, no tender is looked up and null is
			// returned.
			var type = PaymentDevicePacker.GetPaymentType(additionalData);
			if (type == null)
			{
				return null;
			}

			Tender tender                                   = null;
			// Only active, undeleted tenders are considered; when several match, `FirstOrDefault`
			// takes the first in the settings' enumeration order.
			IEnumerable<Tender> availableTenders = Settings.Tenders.Values.Where(t => t.Active && !t.IsDeleted);

			switch (type.Value)
			{
				case PaymentType.CreditCard:
					{
						// Credit tenders must match the card type the device reported, so an
						// unconfigured card brand finds no tender.
						var cardType = PaymentDevicePacker.GetCardType(additionalData);
						tender = availableTenders.FirstOrDefault(i => i.CardType == cardType && (i.Type == TenderType.Credit));
						break;
					}
				case PaymentType.Debit:
					// Debit and gift card tenders are matched by type alone.
					tender = availableTenders.FirstOrDefault(i => i.Type == TenderType.Debit);
					break;
				case PaymentType.GiftCard:
					tender = availableTenders.FirstOrDefault(i => i.Type == TenderType.GiftCard);
					break;
				case PaymentType.Ebt:
					{
						// EBT tenders also match on card type, which separates the EBT cash and
						// food tenders.
						var cardType = PaymentDevicePacker.GetCardType(additionalData);
						tender = availableTenders.FirstOrDefault(i => i.Type == TenderType.Ebt && i.CardType == cardType);
						break;
					}
			}

			return tender;
		}

		/// <summary>
		///     Determines if the current user/till configuration bypasses the printed receipt for messages
		/// </summary>
		private bool IfCurrentDrawerHandlesMessages()
		{
			var posWindowsClient = PosWindowsClient.ClientInterface;
			// Reads the current employee's till from the client interface.
			var till             = posWindowsClient.GetCurrentEmployeeTill();

			// True only for a till assigned to a cash drawer whose drawer is compulsory; an
			// unassigned till or a missing drawer gives false.
			if (till?.IsAssignedToCashDrawer == true)
			{
				var drawer = posWindowsClient.CashDrawers.GetById(till.CashDrawerId);
				return drawer?.IsCompulsory == true;
			}
			return false;
		}

		/// <summary>
		/// Logs the last error. Standardized for implementation use.
		/// If there is an injected message, show that. Otherwise show the message of the supplied exception
		/// </summary>
		/// <param name="exception">The exception to process</param>
		/// <param name="message">An optional message for logging. If this message is injected, this message is logged instead of the exception message</param>
		/// <param name="callingMethod">The method calling this. Usually strongly-typed by CallerMemberNameAttribute</param>
		private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "")
		{
			// Example: `CloseBatch` passes its message, and the log reads that message, a newline,
			// then "PaymentDeviceService error in CloseBatch".
			var exceptionMessage = string.IsNullOrEmpty(message) ? $"{nameof(PaymentDeviceService)} error in {callingMethod}" : $"{message}{Environment.NewLine}{nameof(PaymentDeviceService)} error in {callingMethod}";
			_logger?.LogError(exception, exceptionMessage);
		}

		/// <summary>
		///     Allows management of the payment device and settings
		/// </summary>
		public void Manage()
		{
			try
			{
				// A device without a manager shows a not-supported message; the wrapper device
				// must exist here.
				if (_paymentDevice.Manager == null)
				{
					PosClientMessageBox.Show(Messages.PaymentDeviceManagerNotSupported, MessageBoxButtonType.Ok);
					return;
				}

				lock (_lockObject)
				{
					var manageRequest = new PaymentDeviceManageRequest(_paymentDevice);
					// Any message from the manage call is shown; an empty one shows nothing.
					var message = _paymentDeviceHelperWrapper.Manage(manageRequest).Message;

					if (!string.IsNullOrEmpty(message))
					{
						PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
					}
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}
		}

		/// <summary>
		///     Performs a wait action on a task rather than UI elements to allow the payment device to process and tie up
		///     devices without locking communication pipes
		///     Potential example of valid use:
		///     WindowController.PerformWaitAction(Messages.ContactingPaymentDevice, () => { result = request(); });
		///     Example of invalid use:
		///     WindowController.PerformWaitAction(Messages.ContactingPaymentDevice, () => { result =
		///     _paymentDeviceHelperWrapper.Initialize(initializeRequest); });
		///     While the 'PerformWaitAction' can still happen to prevent user input during the request, the second instance
		///     simply wraps a straight call to
		///     the device and doesn't make sense. It will result in a lock that will not be resolved without the fix.
		/// </summary>
		/// <param name="action">The action to wait on</param>
		private void PerformWaitAction(Action action)
		{
			// Held through the whole dialog, so a second transaction on this service waits until
			// the dialog ends. Call this from a thread with a synchronization context, because
			// `TaskScheduler.FromCurrentSynchronizationContext` throws without one.
			lock (_lockObject)
			{
				// Busy makes `Cancel` willing to contact the device while the action runs.
				_paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Busy;

				// The action runs on the thread pool. An exception it throws stays in the task and
				// does not reach the caller's catch, so callers rely only on the variables the
				// action sets.
				var task = Task.Factory.StartNew(action);

				// Runs on the caller's context whether the action succeeded or faulted: it
				// restores Ready and hides the payment device progress window.
				task.ContinueWith(i =>
				{
					_paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Ready;
					ProgressBarWindow.Hide(ProgressBarWindow.ProgressBarWindowType.PaymentDevice);
				}, TaskScheduler.FromCurrentSynchronizationContext());

				// The progress window is owned by the current owner window.
				var parentWindow          = WindowController.GetOwnerWindow();
				Func<bool> cancelCallback = null;
				var message               = Messages.ContactingPaymentDevice;

				// In SDK mode the cancel callback polls every 1000 ms. While the SDK session is
				// started it tries `CancelInternal`, and it stops once a cancel succeeds or the
				// task finishes.
				if(_paymentDeviceSdk != null)
				{
					cancelCallback = () =>
					{
						while (!task.Wait(1000))
						{
							if (_paymentDeviceSdk.IsSessionStarted && CancelInternal().ResultCode == PaymentDeviceResultCode.Success) { break; }
						}
						return false;
					};
				}
				else if (_paymentDevice.IsCancelSupported)
				{
					// The same polling cancel is offered for a wrapper device that supports
					// cancelling.
					cancelCallback = () =>
					{
						while (!task.Wait(1000))
						{
							if (_paymentDevice.IsSessionStarted && CancelInternal().ResultCode == PaymentDeviceResultCode.Success) { break; }
						}
						return false;
					};
				}
				else
				{
					// No cancel support so inform user that operation cannot be canceled the normal way...
					message = message + Environment.NewLine + Messages.ContactingPaymentDeviceNoCancel;
				}

				// This call blocks the caller in the dialog; it still holds the lock while the
				// task runs.
				ProgressBarWindow.ShowDialog(parentWindow, message, cancelCallback, true, ProgressBarWindow.ProgressBarWindowType.PaymentDevice);
			}
		}

		/// <summary>
		///     Prints the draft if it can be printed
		/// </summary>
		/// <param name="paymentType">The payment type</param>
		/// <param name="paymentPrintHelper">Instance of IPaymentPrintHelper</param>
		private void PrintDraft(Pos.State.Order order, int paymentId, IPaymentPrintHelper paymentPrintHelper, PaymentType? paymentType)
		{
			// Delegates the printing decision to `CanPrintDraft`; the draft is printed for the
			// applied payment id.
			if (CanPrintDraft(paymentType))
			{
				paymentPrintHelper.PrintDraft(order, paymentId, true);
			}
		}

		/// <summary>
		///     Refunds a specific amount on a payment device
		/// </summary>
		/// <param name="order">The order</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="paymentMethod">The payment method</param>
		/// <param name="paymentPrintHelper">The print helper</param>
		/// <returns></returns>
		public bool Refund(Pos.State.Order order, int tillNumber, decimal amount, PaymentMethod? paymentMethod, IPaymentPrintHelper paymentPrintHelper)
		{
			try
			{
				PaymentType? paymentType = null;
				// Without a method the type stays null, which lets the device or the refund type
				// prompt decide.
				if (paymentMethod != null)
				{
					// An unmapped or combined method also gives a null type.
					paymentType = GetPaymentTypeFromPaymentMethod(paymentMethod);
				}

				return Refund(order, tillNumber, amount, paymentType, paymentPrintHelper);
			}
			catch (Exception exception)
			{
				LogError(exception);
				return false;
			}
		}

		/// <summary>
		///     Refunds a specific amount on a payment device
		/// </summary>
		/// <param name="order">The order</param>
		/// <param name="tillNumber">The till number</param>
		/// <param name="amount">The amount</param>
		/// <param name="paymentType">The payment type</param>
		/// <param name="paymentPrintHelper">The print helper</param>
		/// <returns></returns>
		public bool Refund(Pos.State.Order order, int tillNumber, decimal amount, PaymentType? paymentType, IPaymentPrintHelper paymentPrintHelper)
		{
			try
			{
				// Held across the device refund, the tender checks and applying the payment, so
				// these steps cannot interleave with another transaction.
				lock (_lockObject)
				{
					CreditCardAudit audit = null;
					var transactionInfo = new CreditCardTransactionInfo();

					// A null result means the device step failed and its message was already
					// shown, or the device was unregistered.
					var refundResult = RefundInternal(order.Id, amount, paymentType);

					if (refundResult == null)
					{
						// Nothing was charged back, so there is nothing to undo.
						return false;
					}

					// The type the device actually used replaces the requested one for auditing
					// and tender lookup.
					paymentType = PaymentDevicePacker.GetPaymentType(refundResult.AdditionalData);
					var processAudit = paymentType == PaymentType.CreditCard || paymentType == PaymentType.Debit;

					// With no matching tender the refund cannot be recorded on the order, so it is
					// audited, voided on the device and reported as failed.
					var tender = GetTender(refundResult.AdditionalData);
					if (tender == null)
					{
						PosClientMessageBox.Show(Messages.PaymentDeviceCardTypeNotConfigured, MessageBoxButtonType.Ok);

						if (processAudit)
						{
							// The card details for the audit come from the device's refund data.
							var cardType       = PaymentDevicePacker.GetCardType(refundResult.AdditionalData);
							var accountNumber  = PaymentDevicePacker.GetAccountNumber(refundResult.AdditionalData);
							var cardholder     = PaymentDevicePacker.GetCardholder(refundResult.AdditionalData);

							_creditCardServiceHelper?.SetTransactionInfo(transactionInfo, MerchantAccountType.Primary, cardType, false);

							transactionInfo.AuthorizationCode = PaymentDevicePacker.GetAuthorizationCode(refundResult.AdditionalData);
							transactionInfo.ReferenceNumber   = PaymentDevicePacker.GetReferenceNumber(refundResult.AdditionalData);

							audit = _creditCardServiceHelper?.CreateAudit(order, cardType, accountNumber, cardholder, MerchantAccountType.Primary,
								CreditCardAuditEventType.Refund, amount, transactionInfo);
							_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
						}

						// Voided as a refund (`isRefund` true) with the device amount and no tip,
						// using the device-reported type.
						Void(order.Id, true, refundResult.Amount, 0, paymentType, refundResult.AdditionalData);

						return false;
					}

					// Refund amount must always be negative
					amount = -Math.Abs(refundResult.Amount);

					// Example: the device reports 12.50 or -12.50, and the payment is created for
					// -12.50 with no tip.
					var payment = CreatePayment(tender, tillNumber, amount, 0, refundResult.AdditionalData);

					// Built from the payment, so it reflects the negative amount.
					var additionalInfo = CreateAdditionalInfo(payment);

					if (processAudit)
					{
						// The non-cash adjustment detail is added to the payment's additional data
						// only for audited credit or debit refunds.
						if (IsNonCashAdjustmentEnabled)
						{
							payment = AddNonCashAdjustmentForRefund(order, CreditCardAuditEventType.Refund, payment);
						}

						// The audit is taken after the non-cash detail is added, so the audit sees
						// it.
						audit = _creditCardServiceHelper?.GetAudit(CreditCardAuditEventType.Refund, order.Id, payment, payment.Amount, out transactionInfo);
					}

					int paymentId;
					try
					{
						// `ApplyPayment` is retried through `RetryHelper`; a final
						// `AggregateException` fails the refund without voiding it on the device.
						paymentId = RetryHelper.Execute(() => ClientInterface.ApplyPayment(order.Id, tender.Id, payment.Amount, payment.TipAmount,
							tillNumber, additionalInfo, payment.Source), Messages.UpdatingRefundOnTheOrder);
					}
					catch (AggregateException exception)
					{
						PosClientMessageBox.Show(Messages.ErrorUpdatingRefundOnTheOrder, MessageBoxButtonType.Ok);
						_logger.LogCritical(exception, Messages.ErrorUpdatingRefundOnTheOrder);

						if (processAudit)
						{
							_creditCardServiceHelper?.FinalizeAudit(audit, null, exception);
						}

						return false;
					}

					// Printed only after the payment has been applied, because it needs the new
					// payment id.
					PrintDraft(order, paymentId, paymentPrintHelper, paymentType);

					if (processAudit)
					{
						(audit as CardAudit).ApprovedAmount = payment.Amount;
						// The approved amount is the negative refund amount applied to the order.
						_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
					}
				}

				return true;
			}
			catch (Exception exception)
			{
				// Any other exception is logged and the method returns false.
				LogError(exception);
			}

			return false;
		}

		/// <summary>
		///     Refunds the specified amount.
		/// </summary>
		/// <param name="orderId">The order id</param>
		/// <param name="amount">The amount</param>
		/// <param name="paymentType">The payment type</param>
		/// <returns>The response from the payment device</returns>
		private PaymentDeviceRefundResult RefundInternal(long orderId, decimal amount, PaymentType? paymentType)
		{
			var isUnregistered = false;
			string message = null;
			PaymentDeviceRefundResult refundResult = null;

			// The SDK response is held outside the lambda so that it is converted after the wait
			// ends.
			Syrator.Hardware.PaymentDevice.CoreSdk.Responses.PaymentDeviceRefundResponseSdk refundResultSdk = null;

			PerformWaitAction(() =>
			{

				// The SDK path builds its own request and skips registration and session handling.
				if (_paymentDeviceSdk != null)
				{
					// A null payment type is handed to the adapter, which decides the SDK type.
					var refundPaymentType = _paymentDeviceSdkAdapter.GetPaymentDevicePaymentTypeSdk(paymentType);
					var order = new OrderSdk { Id = orderId, OrderIdForLogs = OrderIdHelper.ToString(orderId, new GroupSettings { EncodeOrderIds = true }) };
					var paymentDeviceRefundRequestSdk = new PaymentDeviceRefundRequestSdk(order, amount, refundPaymentType);
					refundResultSdk = _paymentDeviceSdk.Refund(paymentDeviceRefundRequestSdk);
					if (refundResultSdk.ResultCode != PaymentDeviceResultCodeSdk.Success)
					{
						// An empty SDK message is replaced with the generic transaction error, so
						// the failure is still shown.
						message = string.IsNullOrEmpty(refundResultSdk.Message) ? Messages.TransactionError : refundResultSdk.Message;
					}
					return;
				}

				// Only Legacy flow verifies registration and opens a session before refunding.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
				{
					var result = VerifyRegistration();
					if (result.ResultCode != PaymentDeviceResultCode.Success)
					{
						if (result.ResultCode == PaymentDeviceResultCode.Unregistered)
						{
							isUnregistered = true;

							return;
						}

						message = result.Message;

						return;
					}

					// An already started session is reused rather than restarted.
					if (!_paymentDevice.IsSessionStarted)
					{
						result = BeginSession(orderId);
						if (result.ResultCode != PaymentDeviceResultCode.Success)
						{
							message = result.Message;

							return;
						}
					}
				}

				// The device always receives a positive amount. Example: -20 is sent as 20.
				amount = Math.Abs(amount);
				var paymentDeviceRefundRequest = new PaymentDeviceRefundRequest(_paymentDevice, amount);
				// The order id is packed with the amount.
				PaymentDevicePacker.SetOrderId(paymentDeviceRefundRequest.AdditionalData, orderId.ToString());

				// The payment type is packed only when known; otherwise the device chooses.
				if (paymentType != null)
				{
					PaymentDevicePacker.SetPaymentType(paymentDeviceRefundRequest.AdditionalData, paymentType);
				}

				// Legacy flow refunds through the wrapper; New flow calls the current client
				// directly.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
				{
					refundResult = _paymentDeviceHelperWrapper.Refund(paymentDeviceRefundRequest);
				}
				else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
				{
					refundResult = _paymentDeviceHelperWrapper.CurrentPaymentDeviceClient.Refund(paymentDeviceRefundRequest);
				}

				// A failed refund sets the message; Legacy flow then skips ending the session.
				if (refundResult.ResultCode != PaymentDeviceResultCode.Success)
				{
					message = refundResult.Message;

					return;
				}

				// Legacy sessions are ended only after a successful refund.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
				{
					EndSessionInternal();
				}
			});

			if (!string.IsNullOrEmpty(message))
			{
				// The message is shown after the wait, and null tells `Refund` to stop.
				PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

				return null;
			}

			if(_paymentDeviceSdk == null)
			{
				// An unregistered Legacy device re-initializes its UI, and null is returned.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

					return null;
				}
			}
			else
			{
				// SDK results are converted only after the wait action ends; a failed one has
				// already returned null above with its message.
				refundResult = _paymentDeviceSdkAdapter.TransformRefundResult(refundResultSdk);
			}
			// In SDK mode this is the converted SDK result; otherwise it is the wrapper result.
			return refundResult;
		}

		/// <summary>
		///     Sales a specific amount on a payment device
		/// </summary>
		/// <param name="orderId">The order id</param>
		/// <param name="amount">The amount</param>
		/// <param name="paymentType">The payment type</param>
		/// <param name="useManualEntry">Whether or not to use manual entry</param>
		/// <returns>The response from the payment device</returns>
		private PaymentDeviceBaseResult Sale(long orderId, decimal amount, PaymentType? paymentType, bool useManualEntry, decimal taxAmount, PaymentMethod? paymentMethod, string cardToken = null)
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceBaseResult saleResult = null;

			// The SDK response is kept apart from `saleResult`, so the offline check below looks
			// only at wrapper results.
			Syrator.Hardware.PaymentDevice.CoreSdk.Responses.PaymentDeviceSaleResponseSdk saleSdkResult = null;
			PerformWaitAction(() =>
			{
				if (_paymentDeviceSdk != null)
				{
					// A fresh SDK additional data object carries only the card token when one is
					// given.
					var additionalDataSdk = new Syrator.Hardware.PaymentDevice.CoreSdk.AdditionalData();
					var salePaymentType = _paymentDeviceSdkAdapter.GetPaymentDevicePaymentTypeSdk(paymentType);
					// The SDK order has tax 0; the tax amount passed in is not sent on this path.
					var order = new OrderSdk { Id=orderId, Tax = 0, OrderIdForLogs = OrderIdHelper.ToString(orderId, new GroupSettings { EncodeOrderIds = true }) };
					var paymentDeviceSaleRequest = new PaymentDeviceSaleRequestSdk(order, amount, salePaymentType, useManualEntry, additionalDataSdk);
					if (cardToken != null) { paymentDeviceSaleRequest.AdditionalData.Add(PaymentDeviceField.CardToken.ToString(), cardToken); }

					saleSdkResult = _paymentDeviceSdk.Sale(paymentDeviceSaleRequest);
					// Only Success passes; each other code sets the flag or message that the code
					// after the wait acts on.
					switch (saleSdkResult.ResultCode)
					{
						case PaymentDeviceResultCodeSdk.Success: break;
						case PaymentDeviceResultCodeSdk.Unregistered:
							isUnregistered = true; break;
						case PaymentDeviceResultCodeSdk.Error:
							// A retryable error offers a retry message chosen by the device's
							// `PromptForTip` setting, followed by the device message.
							if (saleSdkResult.OnErrorRetry)
							{
								var prompt = GetCurrentPaymentDeviceSettings()?.PromptForTip;
								message = prompt == true ? Messages.RetryWithTipOnError : Messages.RetryWithoutTipOnError;
								message += Environment.NewLine + saleSdkResult.Message;
							}
							else { message = saleSdkResult.Message; }
							break;
						case PaymentDeviceResultCodeSdk.Declined:
							// Declines use the fixed declined text instead of the device message.
							message = Messages.TransactionDeclined; break;
						default:
							message = saleSdkResult.Message; break;
					}
				}
				else
				{
					// Legacy flow registers and begins a session if needed, the same way as the
					// refund path.
					if (_paymentDevice?.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var result = VerifyRegistration();
						if (result.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (result.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;

								return;
							}

							message = result.Message;

							return;
						}

						if (!_paymentDevice.IsSessionStarted)
						{
							result = BeginSession(orderId);
							if (result.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = result.Message;

								return;
							}
						}
					}

					// The request carries the amount, which already includes any non-cash
					// adjustment added by `Tender`.
					var paymentDeviceSaleRequest = new PaymentDeviceSaleRequest(_paymentDevice, amount);
					PaymentDevicePacker.SetOrderId(paymentDeviceSaleRequest.AdditionalData, orderId.ToString());
					// The manual entry flag tells the device to key the card in rather than read
					// it.
					PaymentDevicePacker.SetUseManualEntry(paymentDeviceSaleRequest.AdditionalData, useManualEntry);

					if (IsNonCashAdjustmentEnabled)
					{
						_logger.LogDebug("Sale: Non-Cash is enabled");
						// Packs the adjustment amount that `Tender` stored on the service before
						// calling `Sale`.
						PaymentDevicePacker.SetNonCashAdjustmentAmount(paymentDeviceSaleRequest.AdditionalData, _nonCashAdjustmentService.NonCashAdjustmentAmount);
						_logger.LogDebug("Sale: Setting NonCashAdjustmentAmount from PaymentDevicePacker");
					}

					// A stored card token is packed so the device can charge it.
					if (cardToken != null) { paymentDeviceSaleRequest.AdditionalData.Add(PaymentDeviceField.CardToken.ToString(), cardToken); }
					if (paymentType != null) { PaymentDevicePacker.SetPaymentType(paymentDeviceSaleRequest.AdditionalData, paymentType); }
					// The payment method is sent as its enum name.
					if (paymentMethod != null) { paymentDeviceSaleRequest.AdditionalData.Add(PaymentDeviceField.PaymentMethod.ToString(), paymentMethod.Value.ToString()); }

					// Legacy flow sells through the wrapper.
					if (_paymentDevice?.FlowType == PaymentDeviceFlowType.Legacy)
					{
						saleResult = _paymentDeviceHelperWrapper.Sale(paymentDeviceSaleRequest);
					}
					else if (_paymentDevice?.FlowType == PaymentDeviceFlowType.New)
					{
						// FreedomPay sales go through the unified sale call, which its client implements.
						if (GetCurrentPaymentDeviceSettings()?.Model == PaymentDeviceModel.FreedomPay.ToString())
						{
							// For the one model routed through the unified sale call, a client
							// without `IUnifiedSalePaymentDeviceClient` leaves `saleResult` null.
							if (_paymentDeviceHelperWrapper.CurrentPaymentDeviceClient is IUnifiedSalePaymentDeviceClient unifiedSalePaymentDeviceClient)
							{
								saleResult = unifiedSalePaymentDeviceClient.Sale_Unified(paymentDeviceSaleRequest);
							}
						}
						else
						{
							// Every other New flow model sells through the current client's
							// `Sale`.
							saleResult = _paymentDeviceHelperWrapper.CurrentPaymentDeviceClient.Sale(paymentDeviceSaleRequest);
						}
					}

					// A gift card result is audited by `ProcessGiftCardSaleResult`; when it
					// reports failure the lambda returns before ending any Legacy session.
					if (saleResult is PaymentDeviceGiftCardResult giftCardSaleResult)
					{
						if (ProcessGiftCardSaleResult(orderId, giftCardSaleResult, amount, ref isUnregistered, ref message))
						{
							return;
						}
					}
					else
					{
						// Any result that is not a gift card result is treated as a sale result.
						var saleDeviceResult = saleResult as PaymentDeviceSaleResult;

						// Failures map the result code to the flag or message, as in the SDK
						// switch above.
						if (saleDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							switch (saleDeviceResult.ResultCode)
							{
								case PaymentDeviceResultCode.Unregistered:
									isUnregistered = true;
									break;
								case PaymentDeviceResultCode.Error:
									if (saleDeviceResult.OnErrorRetry)
									{
										var prompt = GetCurrentPaymentDeviceSettings()?.PromptForTip;
										message = prompt == true ? Messages.RetryWithTipOnError : Messages.RetryWithoutTipOnError;
										message += Environment.NewLine + saleDeviceResult.Message;
									}
									else { message = saleDeviceResult.Message; }
									break;
								case PaymentDeviceResultCode.Declined:
									message = Messages.TransactionDeclined; break;
								default: message = saleDeviceResult.Message; break;
							}
							return;
						}
					}

					// Legacy sessions end only after a successful sale.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						EndSessionInternal();
					}
				}

			});

			// After the wait, a status field of Offline in the result's data shows an offline
			// notice; the sale result still continues through the checks below.
			if (System.Enum.TryParse(saleResult?.AdditionalData?.GetValue(PaymentDeviceField.Status.ToString()), out PaymentDeviceStatus status) &&
				status == PaymentDeviceStatus.Offline)
			{
				PosClientMessageBox.Show(Messages.PaymentDeviceOffline, MessageBoxButtonType.Ok);
			}

			if (!string.IsNullOrEmpty(message))
			{
				// A message always ends the sale with null, including retry messages.
				PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

				return null;
			}

			if (_paymentDeviceSdk == null)
			{
				if (_paymentDevice != null && _paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					// An unregistered Legacy device re-initializes its UI and returns null; in New
					// flow an Unregistered result without a message falls through.
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

					return null;
				}
			}
			else
			{
				// The SDK result is converted only when no message was set above.
				return _paymentDeviceSdkAdapter.TransformSaleResult(saleSdkResult);
			}
			return saleResult;
		}

		/// <summary>
		///     Sends an indication to the payment device that a swipe is about to occur (swipe ahead)
		/// </summary>
		/// <param name="orderId">The order id</param>
		/// <returns>The device result</returns>
		public PaymentDeviceBaseResult SwipeAhead(long orderId)
		{
			try
			{
				// Swipe ahead is a session begin keyed by the full order id string, with the
				// swipe-ahead flag taken from device settings.
				var paymentDeviceBeginSessionRequest =
					new PaymentDeviceBeginSessionRequest(_paymentDevice, orderId.ToString(),
						GetCurrentPaymentDeviceSettings()?.IsSwipeAheadEnabled == true);

				// It runs without the transaction lock or a wait dialog.
				return _paymentDeviceHelperWrapper.BeginSession(paymentDeviceBeginSessionRequest);
			}
			catch (Exception exception)
			{
				LogError(exception);
				return new PaymentDeviceBeginSessionResult(PaymentDeviceResultCode.Exception);
			}
		}

		/// <inheritdoc />
		public PaymentDeviceTenderingResult Tender(Pos.State.Order order, int tillNumber, decimal amount, bool useManualEntry, IPaymentPrintHelper paymentPrintHelper,
			IOrderingValidationHelper orderingValidationHelper, PaymentMethod? paymentMethod = default)
		{
			try
			{
				// Held for the whole tender; the nested `Sale`, `Void` and `PerformWaitAction`
				// calls reenter it on the same thread.
				lock (_lockObject)
				{
					CreditCardAudit audit = null;
					PaymentType? paymentType = null;
					decimal nonCashAdjustmentAmount = 0;
					decimal nonCashAdjustmentTaxAmount = 0;
					int orderSurchargeId = 0;
					var sequential = 0;
					decimal postAuthTranAmount;
					// The adjustment applies only when it is enabled on the device and the service
					// allows it for this payment method.
					var applyNonCashAdjustment = (IsNonCashAdjustmentEnabled && _nonCashAdjustmentService.IsNonCashAllowedForPaymentMethod(paymentMethod));
					_logger.LogDebug($"{nameof(Tender)}: applyNonCashAdjustment: {applyNonCashAdjustment}");
					var transactionInfo = new CreditCardTransactionInfo();

					// A given method fixes the payment type; an unmapped method leaves it null.
					if (paymentMethod != null)
						paymentType = GetPaymentTypeFromPaymentMethod(paymentMethod);

					// With no type, the user is asked when the device requires a sale type;
					// cancelling fails the tender, while a device that needs no type continues
					// with null.
					if (paymentType == null ? !GetPaymentTypeForSale(out paymentType) : false)
						return new PaymentDeviceTenderingResult { SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure };

					// The pre-auth state decides between a normal sale and a post-auth charge.
					var preAuthStatus = order.AdditionalData?.GetValue(PreAuthStatusKey);
					// Amount prompting and non-cash adjustment run only when the wrapper device
					// requires an amount or in SDK mode; otherwise the amount passes through
					// unchanged.
					if ((_paymentDevice != null && _paymentDevice.IsPaymentAmountRequired) || _paymentDeviceSdk != null)
					{
						var promptForTotal = _paymentDeviceHelperWrapper.PaymentDeviceSettings?.PromptForTotal;

						// The amount is prompted for only when settings ask for the total and the
						// order is not being charged for a captured pre-auth.
						if (promptForTotal == true && preAuthStatus != PreAuthStatus.PreAuthCaptured.ToString())
						{
							var tenderType = paymentType.GetTenderType();
							// True only if every configured tender is active, allows change, is
							// not deleted and has this tender type; any other tender makes it
							// false.
							bool captureTenderAllowsChange = Settings.Tenders.Values.All(i => i.Active && i.AllowChange && !i.IsDeleted && i.Type == tenderType);
							var numericPadModal = new NonCreditPaymentWindow(false, captureTenderAllowsChange, false, order.Balance, order.Total, amount,
								Messages.PaymentDevice, 0, orderingValidationHelper);
							var result = numericPadModal.ShowDialog();

							// Closing the amount window without confirming fails the tender.
							if (result != true)
							{
								return new PaymentDeviceTenderingResult { SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure };
							}

							amount = numericPadModal.PaymentAmount;
						}
						else if (amount == 0)
						{
							// With no prompt and a zero amount, the order balance is charged.
							amount = order.Balance;
						}

						if (preAuthStatus == PreAuthStatus.PreAuthCaptured.ToString())
						{
							// check if full PreAuth has been processed, if not, evaluate further/manipulate inputs to allow Partial PreAuth Charge
							if (!IsValidPostAuth(order, amount, applyNonCashAdjustment, out postAuthTranAmount))
							{
								// invalid/mismatched post-auth transaction; return a failure
								return new PaymentDeviceTenderingResult { SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure };
							}
							// The charge is capped at the pre-authorized total. Example: pre-auth
							// 50 with 60 entered charges 50, and 40 entered charges 40.
							amount = amount >= postAuthTranAmount ? postAuthTranAmount : amount;
						}

						if (applyNonCashAdjustment)
						{
							// The adjustment is calculated on the capped amount and stored on the
							// service for `Sale` to pack.
							_nonCashAdjustmentService.NonCashAdjustmentAmount = nonCashAdjustmentAmount = _nonCashAdjustmentService.CalculateNonCashAdjustmentAmount(order.Id, amount, out orderSurchargeId, out nonCashAdjustmentTaxAmount);

							// Example: amount 100 with a 3.50 adjustment sends 103.50 to the
							// device.
							amount += nonCashAdjustmentAmount;

							_logger.LogDebug($"{nameof(Tender)}: Non-Cash Adjustment is added to the amount for orderId: {order.Id}");
						}
					}

					// A card token saved on the order lets the device charge it without a card.
					var cardToken = order.AdditionalData?.GetValue(PaymentDeviceField.CardToken.ToString());
					var saleResult = Sale(order.Id, amount, paymentType, useManualEntry, order.Tax, paymentMethod, cardToken);
					// A null sale result means `Sale` already showed its message or re-initialized
					// the device.
					if (saleResult == null)
					{
						
						return new PaymentDeviceTenderingResult { SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure };
					}

					// A gift card sale ends here: success returns the requested amount and the
					// tender, and no payment is applied by this method.
					if (saleResult is PaymentDeviceGiftCardResult gcSaleResult)
					{
						if (gcSaleResult.ResultCode == PaymentDeviceResultCode.Success)
						{
							return new PaymentDeviceTenderingResult
							{
								Amount = amount,
								SaleRequestStatus = PaymentDeviceSaleRequestStatus.GiftCardProcessed,
								CardTrack2Data = null,
								Tender = GetTender(gcSaleResult.AdditionalData),
								GiftCardResult = gcSaleResult
							};
						}
						else
						{
							return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure};
						}
					}

					var iDeviceSaleResult = saleResult as PaymentDeviceSaleResult;
					// A successful charge after a captured pre-auth marks the order as post-auth
					// executed, which blocks further pre-auths and voids of the pre-auth.
					if (preAuthStatus == PreAuthStatus.PreAuthCaptured.ToString() && iDeviceSaleResult.ResultCode == PaymentDeviceResultCode.Success)
					{
						ClientInterface.SetOrderAdditionalData(order.Id, PreAuthStatusKey, PreAuthStatus.PostAuthExecuted.ToString());
					}

					// A device that only captured card data returns the track data and tender for
					// the caller to process.
					if (iDeviceSaleResult.ResultCode == PaymentDeviceResultCode.Success && iDeviceSaleResult.ContainsCardDataOnly)
					{
						return new PaymentDeviceTenderingResult {Amount = amount, SaleRequestStatus = PaymentDeviceSaleRequestStatus.CardDataCapture, CardTrack2Data = iDeviceSaleResult.CardData, Tender = GetTender(iDeviceSaleResult.AdditionalData) };
					}

					// A zero total means nothing was charged, so the tender fails without voiding.
					if (iDeviceSaleResult.Amount + iDeviceSaleResult.TipAmount == decimal.Zero)
					{
						return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure};
					}

					// The payment type the device used replaces the requested one.
					paymentType = PaymentDevicePacker.GetPaymentType(iDeviceSaleResult.AdditionalData);
					var processAudit = paymentType == PaymentType.CreditCard || paymentType == PaymentType.Debit;
					var isInvalidTransaction = false;

					// The checks run in order: missing tender, credit tender not requiring
					// authorization, overpayment on a no-change tender, then tips on a no-tip
					// tender. Example: 20 requested, 25 approved and no change allowed is
					// rejected.
					var tender = GetTender(iDeviceSaleResult.AdditionalData);
					if (tender == null)
					{
						PosClientMessageBox.Show(Messages.PaymentDeviceCardTypeNotConfigured, MessageBoxButtonType.Ok);
						isInvalidTransaction = true;
					}
					else if (tender.Type == TenderType.Credit && !tender.RequiresAuthorization)
					{
						PosClientMessageBox.Show(Messages.RequiresAuthorization, MessageBoxButtonType.Ok);
						isInvalidTransaction = true;
					}
					else if (iDeviceSaleResult.Amount > amount && !tender.AllowChange)
					{
						PosClientMessageBox.Show(Messages.PaymentDeviceTenderChangeNotAllowed, MessageBoxButtonType.Ok);
						isInvalidTransaction = true;
					}
					else if (iDeviceSaleResult.TipAmount != decimal.Zero && !tender.AllowTips)
					{
						PosClientMessageBox.Show(CommonResources.TenderTipNotAllowed, MessageBoxButtonType.Ok);
						isInvalidTransaction = true;
					}

					// A rejected transaction was already charged, so it is audited as a sale and
					// voided on the device before failing.
					if (isInvalidTransaction)
					{
						if (processAudit)
						{
							var cardType      = PaymentDevicePacker.GetCardType(iDeviceSaleResult.AdditionalData);
							var accountNumber = PaymentDevicePacker.GetAccountNumber(iDeviceSaleResult.AdditionalData);
							var cardholder    = PaymentDevicePacker.GetCardholder(iDeviceSaleResult.AdditionalData);

							_creditCardServiceHelper?.SetTransactionInfo(transactionInfo, MerchantAccountType.Primary, cardType, false);

							transactionInfo.AuthorizationCode = PaymentDevicePacker.GetAuthorizationCode(iDeviceSaleResult.AdditionalData);
							transactionInfo.ReferenceNumber   = PaymentDevicePacker.GetReferenceNumber(iDeviceSaleResult.AdditionalData);

							audit = _creditCardServiceHelper?.CreateAudit(order, cardType, accountNumber, cardholder, MerchantAccountType.Primary,
								CreditCardAuditEventType.Sale, amount, transactionInfo);
							_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
						}

						// The void uses the order's refund flag and the device amounts, not the
						// requested ones.
						Void(order.Id, order.Refund, iDeviceSaleResult.Amount, iDeviceSaleResult.TipAmount, paymentType,
							iDeviceSaleResult.AdditionalData);

						return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure, Tender = tender};
					}

					// A positive adjustment is recorded on the order with the device data. The
					// returned sequence number is kept so the adjustment can be removed if
					// applying the payment fails.
					if (nonCashAdjustmentAmount > 0)
					{
						sequential = _nonCashAdjustmentService.AddNonCashAdjustment(order.Id, orderSurchargeId, nonCashAdjustmentAmount, nonCashAdjustmentTaxAmount, iDeviceSaleResult.AdditionalData);
						
						_logger.LogDebug($"{nameof(Tender)}: Non-Cash Adjustment is added to the sale result's additional data for orderId: {order.Id}");
					}

					// The payment uses the device's approved amount and tip, not the requested
					// amount.
					var payment = CreatePayment(tender, tillNumber, iDeviceSaleResult.Amount, iDeviceSaleResult.TipAmount, iDeviceSaleResult.AdditionalData);
					var additionalInfo = CreateAdditionalInfo(payment);
					var paymentId = 0;

					if (processAudit)
					{
						// The audit is opened with the requested amount, and its approved amount
						// is set to the payment's later.
						audit = _creditCardServiceHelper?.GetAudit(CreditCardAuditEventType.Sale, order.Id, payment, amount, out transactionInfo);
					}

					try
					{
						// `ApplyPayment` is retried through `RetryHelper`; its exceptions are
						// handled by the catches below.
						paymentId = RetryHelper.Execute(() => ClientInterface.ApplyPayment(order.Id, tender.Id, payment.Amount, payment.TipAmount, tillNumber, additionalInfo, payment.Source),
							CommonResources.UpdatingPaymentOnTheOrder);

						// A non-positive payment id means no payment was recorded, so the
						// adjustment added above is removed.
						if (applyNonCashAdjustment && paymentId <= 0)
						{
							_nonCashAdjustmentService.RemoveNonCashAdjustment(order.Id, sequential);
							
							_logger.LogDebug($"{nameof(Tender)}: Non-Cash Adjustment is removed for the orderId: {order.Id}");
						}

						(_paymentDevice as ICleanupOnApplyPayment)?.Cleanup(order);

						// The approved amount on the audit becomes the amount actually applied.
						if (audit != null)
						{
							(audit as CardAudit).ApprovedAmount = payment.Amount;
						}
					}
					catch (ClientException exception)
					{
						// A client exception shows its own text and finalizes the audit; the
						// device charge is not voided in this branch.
						PosClientMessageBox.Show(exception.Message, MessageBoxButtonType.Ok);

						if (processAudit)
						{
							_creditCardServiceHelper?.FinalizeAudit(audit, null, exception);
						}

						return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure, Tender = tender};
					}
					catch (AggregateException exception)
					{
						// When retries are exhausted, the charge is voided on the device; a
						// failure of that void is only logged.
						PosClientMessageBox.Show(CommonResources.ErrorUpdatingPaymentOnTheOrder, MessageBoxButtonType.Ok);
						_logger.LogError(exception, CommonResources.ErrorUpdatingPaymentOnTheOrder);

						if (processAudit)
						{
							_creditCardServiceHelper?.FinalizeAudit(audit, null, exception);
						}

						try
						{
							Void(order.Id, order.Refund, iDeviceSaleResult.Amount, iDeviceSaleResult.TipAmount, paymentType, iDeviceSaleResult.AdditionalData);
						}
						catch (Exception ex)
						{
							_logger.LogError(ex, ex.Message);
						}

						return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure, Tender = tender};
					}

					// The draft prints after the payment is applied, using its id.
					PrintDraft(order, paymentId, paymentPrintHelper, paymentType);
					// Tip handling runs only when the device returned a tip.
					if (payment.TipAmount != decimal.Zero)
					{
						// The tip message exists only when settings show tip amounts.
						var message = _paymentDeviceHelperWrapper.PaymentDeviceSettings.ShowTipAmount
							? string.Format(Messages.TipPaid, payment.TipAmount)
							: null;

						// The drawer opens only outside training, when the tender does not handle
						// the drawer, and when device settings ask for it.
						if (!order.Training && !order.CashDrawerIsHandledByTender() &&
							_paymentDeviceHelperWrapper.PaymentDeviceSettings.OpenCashDrawer)
						{
							// With a compulsory drawer, the drawer prompt carries a close-drawer
							// text instead of the tip message.
							if (IfCurrentDrawerHandlesMessages()) { message = "\n" + Messages.CloseCashDrawer; }

							OrderingPaymentClient.Instance.OpenCashDrawer(message);
						}

						if (_paymentDeviceHelperWrapper.PaymentDeviceSettings.ShowTipAmount)
						{
							// The tip message box is shown unless a compulsory drawer already
							// carried a message for a tender that does not handle the drawer.
							if (!IfCurrentDrawerHandlesMessages() || order.CashDrawerIsHandledByTender())
							{
								PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
							}
						}
					}

					if (processAudit)
					{
						// Finalized last, so the audit covers the applied payment.
						_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
					}

					return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Success, Tender = tender};
				}
			}
			catch (Exception exception)
			{
				// Any other failure is logged and the tender fails.
				LogError(exception);

				// When the VAS client is active, the device is also cancelled with the error
				// message packed, so the device does not keep the failed session.
				if (IsImplementAppleVas())
				{
					// Cancel AppleVAS device session if it is active.
					// If there is an error during payment processing, we may be left with an abandoned a device session.
					// As a workaround, explicitly cancel the active device session as the error may not be seen by the payment device.
					var packageData = new PaymentDevicePackager().Pack(PaymentDeviceField.ErrorMessage, exception.Message);
					// Called on the wrapper device directly, outside the wrapper and the cancel
					// lock.
					_paymentDevice.Cancel(packageData.PropertyBag);
				}
				return new PaymentDeviceTenderingResult {SaleRequestStatus = PaymentDeviceSaleRequestStatus.Failure};
			}
		}

		/// <summary>
		///     Terminates the payment device
		/// </summary>
		public void Terminate()
		{
			try
			{
				// Only wrapper devices implementing `ITerminablePaymentDevice` are terminated; an
				// SDK device is left alone.
				if (_paymentDevice != null)
				{
					var terminable = _paymentDevice as ITerminablePaymentDevice;
					terminable?.Terminate();
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}
		}

		/// <summary>
		///     Uploads order detail information to the payment device (if it supports a customer facing display)
		/// </summary>
		public PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(Pos.State.Order order)
		{
			try
			{
				lock (_lockObject)
				{
					// The order is rendered from the customer's view with the location settings,
					// then converted to device order details.
					var renderableOrder = RenderableOrderFactory.CreateCustomer(order, Settings);

					// Runs under the transaction lock but without a wait dialog.
					return _paymentDeviceHelperWrapper.UploadOrderDetails(new PaymentDeviceUploadOrderDetailsRequest(_paymentDevice, renderableOrder.ToPaymentDeviceOrderDetails()));
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
				return new PaymentDeviceUploadOrderDetailsResult(PaymentDeviceResultCode.Exception, exception.Message);
			}
		}

		/// <summary>
		///     InValid postauth if post auth amount is 0
		///     Otherwise the user confirms the pre-auth amount and any balance still to be collected
		/// </summary>
		/// <param name="order"></param>
		/// <param name="amount"></param>
		/// <param name="applyNonCashAdjustment"></param>
		/// <param name="preAuthAmount"></param>
		/// <returns></returns>
		private bool IsValidPostAuth(Pos.State.Order order, decimal amount, bool applyNonCashAdjustment, out decimal preAuthAmount)
		{
			preAuthAmount = 0;
			// A zero amount is rejected with a validation message, and the out amount stays 0.
			if (amount == 0)
			{
				PosClientMessageBox.Show(CommonResources.PostAuthAmountValidation, MessageBoxButtonType.Ok);
				return false;
			}
			// Only credit payments flagged as pre-auth transactions count toward the
			// pre-authorized total.
			var creditPayments = order.Payments.Where(x => (x as CreditCardPayment)?.IsPreAuthTransaction ?? false);
			// Example: pre-auths of 30 and 20 total 50.
			preAuthAmount = Convert.ToDecimal(creditPayments?.Sum(x => x.Amount));
			// The difference is the balance still owed beyond the pre-auth. Example: 65 against 50
			// gives 15 and a balance line; 40 against 50 is negative and adds no line.
			decimal testDecimal = amount - preAuthAmount;

			var nonCashMessage = applyNonCashAdjustment ? CommonResources.NonCashCharge : string.Empty;
			var balanceToBeCollected = testDecimal > 0 ? string.Format(CommonResources.PostAuthBalanceToBeCollected, testDecimal) : string.Empty;

			// The user confirms the pre-auth total, any non-cash note, the amount and the balance
			// line.
			var result = PosClientMessageBox.Show(
				string.Format(CommonResources.PostAuthMessage, new object[] { preAuthAmount, nonCashMessage, amount, balanceToBeCollected }),
				MessageBoxButtonType.OKCancel);

			// Anything other than OK rejects the post-auth.
			if (result != MessageBoxResult.OK)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		///     Verifies that a device is registered
		/// </summary>
		/// <returns>The result from the payment device</returns>
		private PaymentDeviceBaseResult VerifyRegistration()
		{
			// A device with a session already started is taken as registered without a device
			// call.
			PaymentDeviceBaseResult result = new PaymentDeviceRegisterResult(PaymentDeviceResultCode.Success);
			var isSessionAlreadyStarted = _paymentDeviceSdk?.IsSessionStarted ?? _paymentDevice?.IsSessionStarted ?? false;
			if (!isSessionAlreadyStarted)
			{
				var verifyRegistrationRequest = new PaymentDeviceVerifyRegistrationRequest(_paymentDevice);
				// The registration request is built for the wrapper device.
				result = _paymentDeviceHelperWrapper.VerifyRegistration(verifyRegistrationRequest);
			}
			return result;
		}

		/// <summary>
		///     Voids a transaction
		/// </summary>
		/// <param name="orderId">The order Id associated to the void</param>
		/// <param name="isRefund">Whether or not the transaction is a refund</param>
		/// <param name="amount">The amount being voided</param>
		/// <param name="tipAmount">The tip amount being voided</param>
		/// <param name="paymentType">The payment type, if overriding the device result</param>
		/// <param name="additionalData">The name-value pairs to send with the void request</param>
		/// <returns>Whether or not the void succeeded</returns>
		public bool Void(long orderId, bool isRefund, decimal amount, decimal tipAmount, PaymentType? paymentType, NameValuePairs additionalData)
		{
			try
			{
				lock (_lockObject)
				{
					CreditCardAudit audit = null;
					// The audit event depends on whether a refund or a sale is being voided.
					var auditEventType = isRefund ? CreditCardAuditEventType.VoidRefund : CreditCardAuditEventType.VoidSale;
					var isUnregistered = false;
					string message = null;
					var processAudit = false;
					var transactionInfo = new CreditCardTransactionInfo();
					PaymentDeviceVoidResult voidResult = null;
					Syrator.Hardware.PaymentDevice.CoreSdk.Responses.PaymentDeviceVoidResponseSdk voidSdkResult = null;
					// The order is looked up by id, and its pre-auth state read, before anything
					// is voided.
					var preAuthStatus = ClientInterface.Orders.GetById(orderId).AdditionalData?.GetValue(PreAuthStatusKey);

					// A pre-auth cannot be voided once its post-auth has been charged; the user is
					// told and false is returned.
					if (PaymentDevicePacker.GetIsPreAuthTransaction(additionalData))
					{
						if (preAuthStatus == PreAuthStatus.PostAuthExecuted.ToString())
						{
							PosClientMessageBox.Show(CommonResources.PreAuthDeleteWarning, MessageBoxButtonType.Ok);
							return false;
						}
					}

					// Device work runs behind the progress window; failures come back through
					// `message` and `isUnregistered`.
					PerformWaitAction(() =>
					{
						if (_paymentDeviceSdk != null)
						{
							var invoicePaymentTypeSdk = _paymentDeviceSdkAdapter.GetPaymentDevicePaymentTypeSdk(paymentType);
							var additionalDataSdk     = new Syrator.Hardware.PaymentDevice.CoreSdk.AdditionalData();
							// The payment's data from its sale, by which the driver names the sale it voids.
							foreach (var pair in additionalData)
								additionalDataSdk[pair.Name] = additionalData.GetValue(pair.Name);
							var order                 = new OrderSdk { Id = orderId, Tax = 0, OrderIdForLogs = OrderIdHelper.ToString(orderId, new GroupSettings { EncodeOrderIds = true }) };
							// Refund voids send positive amounts. Example: -12.50 becomes 12.50.
							if (isRefund)
							{
								 amount = System.Math.Abs(amount);
								tipAmount = System.Math.Abs(tipAmount);
							}

							var paymentDeviceVoidRequestSdk = new PaymentDeviceVoidRequestSdk(order, isRefund, amount, tipAmount, invoicePaymentTypeSdk, additionalDataSdk);
							voidSdkResult                 = _paymentDeviceSdk.Void(paymentDeviceVoidRequestSdk);

							// Whether to audit depends on the payment type passed in, not on the
							// device result.
							processAudit = (paymentType == PaymentType.CreditCard || paymentType == PaymentType.Debit);
							if (processAudit)
							{
								// The SDK path audits with an unknown card type; the account
								// number and cardholder come from the SDK response.
								var cardType = CardType.CreditCardIssuerUnknown;

								var invoice = ClientInterface.Orders.GetById(orderId);
								// The authorization and reference numbers are recorded only for a
								// successful void.
								if (voidSdkResult?.ResultCode == PaymentDeviceResultCodeSdk.Success)
								{
									_creditCardServiceHelper?.SetTransactionInfo(transactionInfo, MerchantAccountType.Primary, cardType, false);

									transactionInfo.AuthorizationCode = voidSdkResult?.AuthorizationCode;
									transactionInfo.ReferenceNumber   = voidSdkResult?.ReferenceNumber;
								}

								audit = _creditCardServiceHelper?.CreateAudit(invoice, cardType, voidSdkResult.AccountNumber, voidSdkResult.CardHolderName,
									MerchantAccountType.Primary, auditEventType, amount, transactionInfo);
							}

							// An empty SDK message is replaced with the generic transaction error
							// text.
							if (voidSdkResult?.ResultCode != PaymentDeviceResultCodeSdk.Success)
							{
								message = string.IsNullOrEmpty(voidSdkResult.Message) ? Messages.TransactionError : voidSdkResult.Message;
							}
							// The SDK session ends whether or not the void succeeded.
							EndSessionInternal();
						}
						else
						{
							// Legacy flow verifies registration and always begins a session for
							// the void.
							if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
							{
								var registerResult = VerifyRegistration();
								if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
								{
									if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
									{
										isUnregistered = true;
										return;
									}

									message = registerResult.Message;
									return;
								}

								var sessionResult = BeginSession(orderId);
								if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
								{
									message = sessionResult.Message;
									return;
								}
							}

							// A known payment type is packed into the caller's additional data,
							// which changes it.
							if (paymentType != null)
								PaymentDevicePacker.SetPaymentType(additionalData, paymentType);

							if (isRefund)
							{
								amount = System.Math.Abs(amount);
								tipAmount = System.Math.Abs(tipAmount);
							}

							// The order id is packed into the same caller-owned pairs.
							PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());

							var paymentDeviceVoidRequest = new PaymentDeviceVoidRequest(_paymentDevice, isRefund, amount, tipAmount, additionalData);
							// Legacy flow voids through the wrapper; New flow calls the current
							// client.
							if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
							{
								voidResult = _paymentDeviceHelperWrapper.Void(paymentDeviceVoidRequest);
							}
							else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
							{
								voidResult = _paymentDeviceHelperWrapper.CurrentPaymentDeviceClient.Void(paymentDeviceVoidRequest);
								var isVoidSuccess = (voidResult.ResultCode == PaymentDeviceResultCode.Success);
								// Voiding a post-auth charge returns the order to the
								// pre-auth-captured state, so the post-auth can be charged again.
								if (isVoidSuccess && PaymentDevicePacker.GetIsPostAuthTransaction(additionalData))
								{
									ClientInterface.SetOrderAdditionalData(orderId, PreAuthStatusKey, PreAuthStatus.PreAuthCaptured.ToString());
								}
								// Voiding the pre-auth itself clears the pre-auth state.
								if (isVoidSuccess && PaymentDevicePacker.GetIsPreAuthTransaction(additionalData))
								{
									ClientInterface.SetOrderAdditionalData(orderId, PreAuthStatusKey, PreAuthStatus.None.ToString());
								}
							}

							processAudit = (paymentType == PaymentType.CreditCard || paymentType == PaymentType.Debit);
							if (processAudit)
							{
								var accountNumber     = string.Empty;
								var cardType          = CardType.CreditCardIssuerUnknown;
								var cardholder        = string.Empty;
								var invoice           = ClientInterface.Orders.GetById(orderId);

								// Card details are taken from the void result only on success;
								// otherwise the audit keeps empty values and an unknown card type.
								if (voidResult.ResultCode == PaymentDeviceResultCode.Success)
								{
									accountNumber     = PaymentDevicePacker.GetAccountNumber(voidResult.AdditionalData);
									cardType          = PaymentDevicePacker.GetCardType(voidResult.AdditionalData);
									cardholder        = PaymentDevicePacker.GetCardholder(voidResult.AdditionalData);

									_creditCardServiceHelper?.SetTransactionInfo(transactionInfo, MerchantAccountType.Primary, cardType, false);

									transactionInfo.AuthorizationCode =
										PaymentDevicePacker.GetAuthorizationCode(voidResult.AdditionalData);
									transactionInfo.ReferenceNumber =
										PaymentDevicePacker.GetReferenceNumber(voidResult.AdditionalData);

									// The non-cash adjustment data from the request is copied into
									// the audit's transaction info.
									if (IsNonCashAdjustmentEnabled)
									{
										_nonCashAdjustmentService.AddNonCashAdjustmentToAdddtionalData(paymentDeviceVoidRequest.AdditionalData, transactionInfo.AdditionalData, auditEventType);
									}
								}

								audit = _creditCardServiceHelper?.CreateAudit(invoice, cardType, accountNumber, cardholder, MerchantAccountType.Primary, auditEventType, amount, transactionInfo);
							}

							// The payment type is cast by numeric value to a payment method for
							// the non-cash check; on success the order's adjustment surcharge is
							// removed.
							if (voidResult.ResultCode == PaymentDeviceResultCode.Success && _nonCashAdjustmentService.IsNonCashAllowedForPaymentMethod((PaymentMethod?)paymentType))
							{
								// The surcharge id is recovered from the request's additional
								// data, which came from the original sale.
								var orderSurchargeId = _nonCashAdjustmentService.GetOrderSurchargeId(paymentDeviceVoidRequest.AdditionalData);
								_nonCashAdjustmentService.RemoveNonCashAdjustment(orderId, orderSurchargeId);
								_logger.LogDebug($"{nameof(Void)}: Non-Cash Adjustment is removed for the orderId: {orderId}");
							}

							if (voidResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = voidResult.Message;
							}
							// The session ends whether or not the void succeeded.
							EndSessionInternal();
						}
					});

					// Failures are shown after the wait, and the audit is finalized as failed.
					if (!string.IsNullOrEmpty(message))
					{
						PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

						if (processAudit)
						{
							_creditCardServiceHelper?.FinalizeAudit(audit, null, new Exception(message));
						}

						return false;
					}

					// In wrapper mode an unregistered device re-initializes its UI, and the void
					// reports false.
					if (_paymentDeviceSdk == null && isUnregistered)
					{
						_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

						return false;
					}

					if (processAudit)
					{
						// A successful audited void is finalized with the recorded transaction
						// info.
						_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
					}
				}

				return true;
			}
			catch (Exception exception)
			{
				LogError(exception);
				return false;
			}
		}

		/// <summary>
		///     Returns nonCashAdjustmentDetails as a json string
		/// </summary>
		/// <param name="order"></param>
		/// <param name="eventType"></param>
		/// <returns></returns>
		private string GetNonCashAdjustmentDetails(Pos.State.Order order, CreditCardAuditEventType eventType)
		{
			// With no non-cash surcharge on the order, there are no details and null is returned.
			var orderSurcharge = _nonCashAdjustmentService.GetNonCashAdjustmentSurchargeFromOrder(order.Id);
			if (orderSurcharge == null) { return null; }

			decimal amount;
			// Refunds record the adjustment as negative. Example: a surcharge of 3.00 is -3.00 for
			// a refund and 3.00 otherwise.
			if (eventType == CreditCardAuditEventType.Refund)
				amount = Math.Abs(orderSurcharge.Amount) * -1;
			else
				amount = Math.Abs(orderSurcharge.Amount);

			// The detail is serialized to JSON with Newtonsoft.Json, containing only the
			// adjustment amount.
			return Newtonsoft.Json.JsonConvert.SerializeObject(new NonCashAdjustmentDetail()
			{
				NonCashAdjustmentAmount = amount
			});
		}

		private IPayment AddNonCashAdjustmentForRefund(Pos.State.Order order, CreditCardAuditEventType auditEventType, IPayment payment)
		{
			// The payment's additional data gets the detail under the non-cash key only when one
			// exists; the same payment object is returned.
			var nonCashAdjustmentDetail = GetNonCashAdjustmentDetails(order, auditEventType);

			if (nonCashAdjustmentDetail != null)
				payment.AdditionalData.Add(PaymentDeviceField.NonCashAdjustment.ToString(), nonCashAdjustmentDetail);

			return payment;
		}

		/// <summary>
		///     Activates a gift card if property is set on the device
		/// </summary>
		/// <param name="orderId">Optional - order id; use 0 for gift card revenue without an order</param>
		/// <param name="amount">Optional - amount</param>
		/// <param name="giftCardNumber">Optional - gift card number</param>
		/// <returns>gift card result</returns>
		public PaymentDeviceGiftCardResult GiftCardActivate(long orderId, decimal amount, string giftCardNumber = "")
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult result = null;

			try
			{
				PerformWaitAction(() =>
				{
					// Legacy flow registers and opens a session if needed before activating.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}

						if (!_paymentDevice.IsSessionStarted)
						{
							var sessionResult = BeginSession(orderId);
							if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = sessionResult.Message;
								return;
							}
						}
					}

					// Fresh pairs carry only the order id.
					var additionalData = new NameValuePairs();
					PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());
					// The device request uses the short order id as its name, with the amount and
					// card number passed in.
					var paymentDeviceGiftCardRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount,
						giftCardNumber, additionalData);

					// Legacy flow activates through the wrapper; New flow calls the current gift
					// card client.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						result = _paymentDeviceHelperWrapper.Activate(paymentDeviceGiftCardRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						result = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.Activate(paymentDeviceGiftCardRequest);
					}

					// The order is loaded for the audit; an order id of 0 is passed through as
					// given.
					var order = ClientInterface.GetOrder(orderId, false);
					// The transaction info copies the result's authorization, account, balance,
					// invoice and masked card.
					GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo
					{
						AuthorizationCode = result.AuthorizationCode,
						AccountNumber = result.AccountNumber,
						Balance = result.NewBalance,
						Invoice = result.Invoice,
						MaskedCardNumber = result.MaskedCardNumber
					};

					// All of the device's result pairs are also copied into the transaction info.
					if (result.AdditionalData != null)
					{
						result.AdditionalData.ForEach(i=>transactionInfo.AdditionalData.Add(i.Name, i.Value));
					}

					_giftCardHelper?.SetTransactionInfo(transactionInfo, null, null, MerchantAccountType.Primary);

					// The activation is audited with the requested amount, and its approved amount
					// is set to the device amount.
					var audit = _giftCardHelper?.CreateAudit(order, result.CardData, MerchantAccountType.Primary, GiftCardAuditEventType.Activation,
						amount, transactionInfo);
					(audit as CardAudit).ApprovedAmount = result.Amount;
					// A failure sets the flag or message and finalizes the audit with an
					// exception; unlike cash out, it still falls through to end the Legacy
					// session.
					if (result.ResultCode != PaymentDeviceResultCode.Success)
					{
						switch (result.ResultCode)
						{
							case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
							case PaymentDeviceResultCode.Error: message = result.Message; break;
							case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
							default: message = result.Message; break;
						}
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo, new Exception(message));
					}
					else
					{
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo);
					}

					// The Legacy session ends after both success and device failure.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						EndSessionInternal();
					}
				});

				// Messages are shown after the wait, and null is returned.
				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

					return null;
				}

				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

					return null;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return result;
		}

		/// <summary>
		///     Cashes out the balance of a gift card if property is set on the device
		/// </summary>
		/// <param name="giftCardNumber">The gift card number</param>
		/// <returns>gift card result</returns>
		public PaymentDeviceGiftCardResult GiftCardCashOut(long orderId, string giftCardNumber = "")
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult result = null;

			try
			{
				// Cash out needs the maximum-cashout option enabled in gift card settings.
				var giftCardOptionsSettings = _integrationSettingsFactory.GetGiftCardOptionSettings<GiftCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);
				if (!giftCardOptionsSettings.AllowGiftCardMaximumCashout)
				{
					PosClientMessageBox.Show(Messages.GiftcardCashoutNotConfigured, MessageBoxButtonType.Ok);
					return null;
				}

				// The balance check runs first in its own wait dialog; a null result means it
				// failed and already told the user.
				var balanceResult = GiftCardCheckBalance(giftCardNumber);

				if (balanceResult == null)
				{
					return null;
				}

				// Example: with a maximum of 10.00, a balance of 12.34 is refused with both values
				// shown.
				if (balanceResult.NewBalance > giftCardOptionsSettings.GiftCardMaximumCashoutAmount)
				{
					PosClientMessageBox.Show((string.Format(Messages.GiftCardCashOutMaxValue, giftCardOptionsSettings.GiftCardMaximumCashoutAmount.ToString(),
						balanceResult.NewBalance.ToString())), MessageBoxButtonType.Ok);
					return null;
				}

				// The account number from the balance check replaces the one passed in.
				giftCardNumber = balanceResult.AccountNumber;

				PerformWaitAction(() =>
				{
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}

						if (!_paymentDevice.IsSessionStarted)
						{
							var sessionResult = BeginSession(orderId);
							if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = sessionResult.Message;
								return;

							}
						}
					}

					var additionalData = new NameValuePairs();
					PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());
					// Cash out sends amount 0; the device decides the amount paid out.
					var paymentDeviceGiftCardRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), 0,
						giftCardNumber, additionalData);

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						result = _paymentDeviceHelperWrapper.CashOut(paymentDeviceGiftCardRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						result = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.CashOut(paymentDeviceGiftCardRequest);
					}

					var order = ClientInterface.GetOrder(orderId, false);
					GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo
					{
						AuthorizationCode = result.AuthorizationCode,
						AccountNumber = result.AccountNumber,
						Balance = result.NewBalance,
						Invoice = result.Invoice,
						MaskedCardNumber = result.MaskedCardNumber
					};

					if (result.AdditionalData != null)
					{
						result.AdditionalData.ForEach(i => transactionInfo.AdditionalData.Add(i.Name, i.Value));
					}

					_giftCardHelper?.SetTransactionInfo(transactionInfo, null, null, MerchantAccountType.Primary);

					// The cash out is audited with amount 0, and its approved amount is set to the
					// device amount.
					var audit = _giftCardHelper?.CreateAudit(order, result.CardData, MerchantAccountType.Primary, GiftCardAuditEventType.CashOut, 0, transactionInfo);
					(audit as CardAudit).ApprovedAmount = result.Amount;
					if (result.ResultCode != PaymentDeviceResultCode.Success)
					{
						switch (result.ResultCode)
						{
							case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
							case PaymentDeviceResultCode.Error: message = result.Message; break;
							case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
							default: message = result.Message; break;
						}
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo, new Exception(message));
						// A failed cash out returns before ending the Legacy session.
						return;
					}
					_giftCardHelper?.FinalizeAudit(audit, transactionInfo);

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						EndSessionInternal();
					}
				});

				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

					return null;
				}

				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

					return null;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return result;
		}

		/// <summary>
		///     Checks the gift card balance on a gift card if property is set on the device
		/// </summary>
		/// <param name="giftCardNumber">The gift card number</param>
		/// <returns>gift card result</returns>
		public PaymentDeviceGiftCardResult GiftCardCheckBalance(string giftCardNumber = "")
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult balanceResult = null;

			try
			{
				PerformWaitAction(() =>
				{
					// Legacy flow only verifies registration; no session is opened for a balance
					// check.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}
					}

					var additionalData = new NameValuePairs();
					// The current order's id is packed, so a current order must exist.
					var order = OrderController.GetCurrent();
					PaymentDevicePacker.SetOrderId(additionalData, order.Id.ToString());
					// Order name "0" and amount 0 are sent; only the card number matters for the
					// balance.
					var paymentDeviceGiftCardRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, "0", 0, giftCardNumber, additionalData);

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						balanceResult = _paymentDeviceHelperWrapper.CheckBalance(paymentDeviceGiftCardRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						balanceResult = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.CheckBalance(paymentDeviceGiftCardRequest);
					}

					// A failed check sets the flag or message; nothing is audited for a balance
					// check.
					if (balanceResult.ResultCode != PaymentDeviceResultCode.Success)
					{
						switch (balanceResult.ResultCode)
						{
							case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
							case PaymentDeviceResultCode.Error: message = balanceResult.Message; break;
							case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
							default: message = balanceResult.Message; break;
						}
						return;
					}
				});

				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
					return null;
				}

				// Unregistered is acted on only for Legacy flow.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);
					return null;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return balanceResult;
		}

		/// <summary>
		///     Refunds an amount from a gift card if property is set on the device
		/// </summary>
		/// <param name="orderId">The unique order id for the payment</param>
		/// <param name="amount">The amount to refund</param>
		/// <param name="giftCardNumber">Optional - gift card number</param>
		/// <returns>gift card result</returns>
		public PaymentDeviceGiftCardResult GiftCardRefund(long orderId, decimal amount, string giftCardNumber = "")
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult refundResult = null;

			try
			{
				PerformWaitAction(() =>
				{
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}

						if (!_paymentDevice.IsSessionStarted)
						{
							var sessionResult = BeginSession(orderId);
							if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = sessionResult.Message;
								return;
							}
						}
					}

					// The Legacy refund request carries no additional data, so no order id is
					// packed on that path.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var giftCardRefundRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount, giftCardNumber);

						refundResult = _paymentDeviceHelperWrapper.Refund(giftCardRefundRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						var additionalData = new NameValuePairs();
						PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());
						// New flow packs the order id into fresh pairs.
						var giftCardRefundRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount, giftCardNumber, additionalData);
						refundResult = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.Refund(giftCardRefundRequest);
					}

					var order = ClientInterface.GetOrder(orderId, false);

					GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo
					{
						AuthorizationCode = refundResult.AuthorizationCode,
						AccountNumber = refundResult.AccountNumber,
						Balance = refundResult.NewBalance,
						Invoice = refundResult.Invoice,
						MaskedCardNumber = refundResult.MaskedCardNumber
					};

					if (refundResult.AdditionalData != null)
					{
						refundResult.AdditionalData.ForEach(i => transactionInfo.AdditionalData.Add(i.Name, i.Value));
					}

					_giftCardHelper?.SetTransactionInfo(transactionInfo, null, null, MerchantAccountType.Primary);

					// The refund is audited with the Sale event type and the requested amount.
					var audit = _giftCardHelper?.CreateAudit(order, refundResult.CardData, MerchantAccountType.Primary, GiftCardAuditEventType.Sale, amount, transactionInfo);
					(audit as CardAudit).ApprovedAmount = refundResult.Amount;
					// A failure finalizes the audit with an exception and returns before ending
					// the Legacy session.
					if (refundResult.ResultCode != PaymentDeviceResultCode.Success)
					{
						switch (refundResult.ResultCode)
						{
							case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
							case PaymentDeviceResultCode.Error: message = refundResult.Message; break;
							case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
							default: message = refundResult.Message; break;
						}
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo, new Exception(message));
						return;
					}
					_giftCardHelper?.FinalizeAudit(audit, transactionInfo);

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						EndSessionInternal();
					}
				});

				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
					return null;
				}

				// Unlike the other gift card methods, this re-initializes for an unregistered
				// result in either flow.
				if (isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);
					return null;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return refundResult;
		}

		/// <summary>
		///     Reloads a gift card associated to a payment device if property is set
		/// </summary>
		/// <param name="orderId">The unique order id for the payment</param>
		/// <param name="amount">The amount to reload</param>
		/// <param name="giftCardNumber">Optional - gift card number</param>
		/// <returns>gift card result</returns>
		public PaymentDeviceGiftCardResult GiftCardReload(long orderId, decimal amount, string giftCardNumber = "")
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult result = null;

			try
			{
				PerformWaitAction(() =>
				{
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}

						if (!_paymentDevice.IsSessionStarted) { 
							var sessionResult = BeginSession(orderId);
							if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = sessionResult.Message;
								return;
							}
						}
					}

					var additionalData = new NameValuePairs();
					PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());
					var paymentDeviceGiftCardRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount,
						giftCardNumber, additionalData);

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						// Legacy flow reloads through the wrapper; New flow calls the current gift
						// card client.
						result = _paymentDeviceHelperWrapper.Reload(paymentDeviceGiftCardRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						result = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.Reload(paymentDeviceGiftCardRequest);
					}

					var order = ClientInterface.GetOrder(orderId, false);
					GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo
					{
						AuthorizationCode = result.AuthorizationCode,
						AccountNumber = result.AccountNumber,
						Balance = result.NewBalance,
						Invoice = result.Invoice,
						MaskedCardNumber = result.MaskedCardNumber
					};

					if (result.AdditionalData != null)
					{
						result.AdditionalData.ForEach(i => transactionInfo.AdditionalData.Add(i.Name, i.Value));
					}

					_giftCardHelper?.SetTransactionInfo(transactionInfo, null, null, MerchantAccountType.Primary);

					// The reload is audited with the requested amount, and its approved amount is
					// set to the device amount.
					var audit = _giftCardHelper?.CreateAudit(order, result.CardData, MerchantAccountType.Primary, GiftCardAuditEventType.Reload, amount, transactionInfo);
					(audit as CardAudit).ApprovedAmount = result.Amount;
					// A failure is audited but still falls through to end the Legacy session.
					if (result.ResultCode != PaymentDeviceResultCode.Success)
					{
						switch (result.ResultCode)
						{
							case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
							case PaymentDeviceResultCode.Error: message = result.Message; break;
							case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
							default: message = result.Message; break;
						}
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo, new Exception(message));
					}
					else
					{
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo);
					}

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						EndSessionInternal();
					}
				});

				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

					return null;
				}

				// Unregistered is acted on only for Legacy flow.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

					return null;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return result;
		}

		/// <summary>
		///     Makes a sale against a gift card if property is set on the device
		/// </summary>
		/// <param name="orderId">Optional - order id; use 0 for gift card revenue without an order</param>
		/// <param name="amount">Optional - amount</param>
		/// <param name="giftCardNumber">Optional - gift card number</param>
		/// <param name="securityCode">Optional - gift card security code</param>
		/// <returns>gift card result</returns>
		public PaymentDeviceGiftCardResult GiftCardSale(long orderId, decimal amount, string giftCardNumber = "", string securityCode = "")
		{
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult saleResult = null;

			try
			{
				PerformWaitAction(() =>
				{
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}

						if (!_paymentDevice.IsSessionStarted)
						{
							var sessionResult = BeginSession(orderId);
							if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = sessionResult.Message;
								return;
							}
						}
					}

					// The Legacy sale request carries no additional data, so neither an order id
					// nor a security code is sent.
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var paymentDeviceGiftCardRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount, giftCardNumber);
						saleResult = _paymentDeviceHelperWrapper.Sale(paymentDeviceGiftCardRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						// New flow adds the non-cash adjustment to the sale amount when it is
						// enabled.
						var nonCashAdjustmentAmount = 0M;
						var orderSurchargeId = 0;
						decimal taxAmount = 0;

						var additionalData = new NameValuePairs();
						PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());

						// The security code is packed only when one is given.
						if (!string.IsNullOrEmpty(securityCode))
						{
							PaymentDevicePacker.SetGiftCardSecurityCode(additionalData, securityCode);
						}

						if (IsNonCashAdjustmentEnabled)
						{
							// Example: a 50.00 gift card sale with a 1.50 adjustment charges 51.50
							// and packs 1.50 for the device.
							_nonCashAdjustmentService.NonCashAdjustmentAmount = nonCashAdjustmentAmount = _nonCashAdjustmentService.CalculateNonCashAdjustmentAmount(orderId, amount, out orderSurchargeId, out taxAmount);
							amount = amount + nonCashAdjustmentAmount;
							_logger.LogDebug($"{nameof(GiftCardSale)}: Non-Cash Adjustment is added to the amount for the orderId: {orderId}");
							PaymentDevicePacker.SetNonCashAdjustmentAmount(additionalData, _nonCashAdjustmentService.NonCashAdjustmentAmount);
							_logger.LogDebug($"{nameof(GiftCardSale)}: Setting NonCashAdjustmentAmount from PaymentDevicePacker for the orderId: {orderId}");
						}

						var paymentDeviceGiftCardRequest = new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount, giftCardNumber, additionalData);
						saleResult = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.Sale(paymentDeviceGiftCardRequest);
						// The adjustment is recorded on the order only after a successful sale.
						if (saleResult.ResultCode == PaymentDeviceResultCode.Success && nonCashAdjustmentAmount > 0)
						{
							_nonCashAdjustmentService.AddNonCashAdjustment(orderId, orderSurchargeId, nonCashAdjustmentAmount, taxAmount, saleResult.AdditionalData);
							_logger.LogDebug($"{nameof(GiftCardSale)}: Non-Cash Adjustment is added to the sale result's additional data for orderId: {orderId}");
						}
					}

					// Audits the sale with the amount including any adjustment; a true result
					// means failure, so the Legacy session is left open.
					if (ProcessGiftCardSaleResult(orderId, saleResult, amount, ref isUnregistered, ref message))
					{
						return;
					}

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						EndSessionInternal();
					}
				});

				if (!string.IsNullOrEmpty(message))
				{
					// A retryable failure asks Yes/No; Yes retries with the result's `NewBalance`
					// as the amount and no security code.
					if (saleResult?.OnErrorRetry == true)
					{
						var dialogResult = PosClientMessageBox.Show(message, MessageBoxButtonType.YesNo);
						if (dialogResult == MessageBoxResult.Yes)
						{
							// The retry is a recursive call, so it takes the lock again and shows
							// its own wait dialog.
							return GiftCardSale(orderId, saleResult.NewBalance, giftCardNumber);
						}

						return null;
					}

					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);

					return null;
				}

				// Unregistered is acted on only for Legacy flow.
				if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy && isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);

					return null;
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}

			return saleResult;
		}

		/// <summary>
		///     Voids a transaction for gift card if property is set on the device
		/// </summary>
		/// <param name="orderId">The unique order id for the payment</param>
		/// <param name="amount">The amount to void</param>
		/// <param name="eventType">The gift card audit event type</param>
		/// <param name="additionalData">The additional data</param>
		/// <returns>gift card result</returns>
		public bool GiftCardVoid(long orderId, decimal amount, GiftCardAuditEventType eventType, NameValuePairs additionalData)
		{
			GiftCardAudit audit = null;
			var isUnregistered = false;
			string message           = null;
			PaymentDeviceGiftCardResult voidResult = null;

			try
			{
				PerformWaitAction(() =>
				{
					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						var registerResult = VerifyRegistration();
						if (registerResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							if (registerResult.ResultCode == PaymentDeviceResultCode.Unregistered)
							{
								isUnregistered = true;
								return;
							}

							message = registerResult.Message;
							return;
						}

						if (!_paymentDevice.IsSessionStarted)
						{
							var sessionResult = BeginSession(orderId);
							if (sessionResult.ResultCode != PaymentDeviceResultCode.Success)
							{
								message = sessionResult.Message;
								return;
							}
						}
					}

					var order       = ClientInterface.GetOrder(orderId, false);

					// The reversal reason and order id are added to the caller's pairs, which
					// changes them.
					additionalData.Add(PaymentDeviceField.GiftCardReversalReason.ToString(), eventType.ToString());
					PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());
					var paymentDeviceVoidRequest =
						new PaymentDeviceGiftCardRequest(_paymentDevice, OrderIdHelper.GetShort(orderId).ToString(), amount, string.Empty, additionalData);

					if (_paymentDevice.FlowType == PaymentDeviceFlowType.Legacy)
					{
						voidResult = _paymentDeviceHelperWrapper.Void(paymentDeviceVoidRequest);
					}
					else if (_paymentDevice.FlowType == PaymentDeviceFlowType.New)
					{
						voidResult = _paymentDeviceHelperWrapper.CurrentGiftCardPaymentDeviceClient.Void(paymentDeviceVoidRequest);
					}

					GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo
					{
						AuthorizationCode = voidResult.AuthorizationCode,
						AccountNumber = voidResult.AccountNumber,
						Balance = voidResult.NewBalance,
						Invoice = voidResult.Invoice,
						MaskedCardNumber = voidResult.MaskedCardNumber
					};

					// The non-cash data from the request is copied into the audit info before the
					// device pairs.
					if (IsNonCashAdjustmentEnabled)
					{
						_nonCashAdjustmentService.AddNonCashAdjustmentToAdddtionalData(paymentDeviceVoidRequest.AdditionalData, transactionInfo.AdditionalData, eventType);
					}

					if (voidResult.AdditionalData != null)
					{
						voidResult.AdditionalData.ForEach(i => transactionInfo.AdditionalData.Add(i.Name, i.Value));
					}

					_giftCardHelper?.SetTransactionInfo(transactionInfo, null, null, MerchantAccountType.Primary);

					// The audit uses the event type passed in, so the caller decides what kind of
					// void is recorded.
					audit = _giftCardHelper?.CreateAudit(order, voidResult.CardData, MerchantAccountType.Primary, eventType, amount, transactionInfo);
					(audit as CardAudit).ApprovedAmount = voidResult.Amount;
					if (voidResult.ResultCode != PaymentDeviceResultCode.Success)
					{
						switch (voidResult.ResultCode)
						{
							case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
							case PaymentDeviceResultCode.Error: message = voidResult.Message; break;
							case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
							default: message = voidResult.Message; break;
						}
						_giftCardHelper?.FinalizeAudit(audit, transactionInfo, new Exception(message));
						// On failure the session is left open; on success `EndSessionInternal`
						// runs for both flows.
						return;
					}
					_giftCardHelper?.FinalizeAudit(audit, transactionInfo);
					EndSessionInternal();
				});

				// After a successful void, the order's non-cash surcharge named in the additional
				// data is removed, outside the wait dialog.
				if (voidResult?.ResultCode == PaymentDeviceResultCode.Success)
				{
					var orderSurchargeId = _nonCashAdjustmentService.GetOrderSurchargeId(additionalData);
					_nonCashAdjustmentService.RemoveNonCashAdjustment(orderId, orderSurchargeId);
					_logger.LogDebug($"{nameof(GiftCardVoid)}: Non-Cash Adjustment is removed for the orderId: {orderId}");
				}

				if (!string.IsNullOrEmpty(message))
				{
					PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
					return false;
				}

				// Unregistered is acted on for either flow.
				if (isUnregistered)
				{
					_paymentDeviceUIHelperWrapper.Initialize(_paymentDevice);
					return false;
				}

				return true;
			}
			catch (Exception exception)
			{
				LogError(exception);
				return false;
			}
		}

		/// <summary>
		/// Returns true when the sale failed, after setting the flag or message through the `ref`
		/// parameters the callers' lambdas share; it returns false on success. The sale is audited
		/// either way.
		/// </summary>
		private bool ProcessGiftCardSaleResult(long orderId, PaymentDeviceGiftCardResult saleResult, decimal amount, ref bool isUnregistered, ref string message)
		{
			// The order is loaded for the audit; its id may be 0 for sales without an order.
			var order = ClientInterface.GetOrder(orderId, false);
			
			GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo
			{
				AuthorizationCode = saleResult.AuthorizationCode,
				AccountNumber = saleResult.AccountNumber,
				Balance = saleResult.NewBalance,
				Invoice = saleResult.Invoice,
				MaskedCardNumber = saleResult.MaskedCardNumber
			};

			if (saleResult.AdditionalData != null)
			{
				saleResult.AdditionalData.ForEach(i => transactionInfo.AdditionalData.Add(i.Name, i.Value));
			}

			_giftCardHelper?.SetTransactionInfo(transactionInfo, null, null, MerchantAccountType.Primary);

			// The sale is audited with the requested amount, and its approved amount is set to the
			// device amount.
			var audit = _giftCardHelper?.CreateAudit(order, saleResult.CardData, MerchantAccountType.Primary, GiftCardAuditEventType.Sale, amount, transactionInfo);
			(audit as CardAudit).ApprovedAmount = saleResult.Amount;
			if (saleResult.ResultCode != PaymentDeviceResultCode.Success)
			{
				switch (saleResult.ResultCode)
				{
					case PaymentDeviceResultCode.Unregistered: isUnregistered = true; break;
					case PaymentDeviceResultCode.Error: message = saleResult.Message; break;
					case PaymentDeviceResultCode.Declined: message = Messages.TransactionDeclined; break;
					default: message = saleResult.Message; break;
				}
				_giftCardHelper?.FinalizeAudit(audit, transactionInfo, new Exception(message));
				return true;
			}
			_giftCardHelper?.FinalizeAudit(audit, transactionInfo);
			return false;
		}

		/// <summary>
		///     Creates a pre-auth if property is set on the device.
		/// </summary>
		/// <param name="order">Payment device pre-auth order.</param>
		/// <param name="till">The till the payment is applied to.</param>
		/// <returns>Payment device pre-authorization result</returns>
		public PaymentDeviceBaseResult PreAuth(Pos.State.Order order, Pos.State.Till till)
		{
			// An order allows only one pre-auth: a captured or already charged pre-auth shows a
			// limit message and returns an Error result.
			if (order.AdditionalData?.GetValue(PreAuthStatusKey) == PreAuthStatus.PreAuthCaptured.ToString() ||
			    order.AdditionalData?.GetValue(PreAuthStatusKey) == PreAuthStatus.PostAuthExecuted.ToString())
			{
				string message = CommonResources.PreAuthLimitationPerOrder;
				PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
				return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Error, message, null);
			}

			PaymentDeviceBaseResult preAuthResult = null;
			CreditCardAudit audit = null;
			var transactionInfo = new CreditCardTransactionInfo();

			try
			{
				// The amount prompt and the device call both run under the transaction lock.
				lock (_lockObject)
				{
					var client = _paymentDeviceHelperWrapper.CurrentPaymentDeviceClient;
					// Only clients implementing `IPreAuthorizationSupportedDevice` can
					// pre-authorize; others get an error message.
					var preAuthDevice = client as IPreAuthorizationSupportedDevice;
					if (preAuthDevice != null)
					{
						// The amount pad accepts 0.00 to 999.99 with two decimals.
						var numericPadModal = new NumericPadModal { Title = CommonResources.EnterAmount };
						numericPadModal.NumericPad.DecimalPrecision = 2;
						numericPadModal.NumericPad.MinRange = 0.00;
						numericPadModal.NumericPad.MaxRange = 999.99;
						decimal preAuthAmount = 0;
                        // Cancelling the pad returns null without contacting the device.
                        if (!numericPadModal.Show())
                        {
                            return preAuthResult;
                        }

						// An empty or non-positive amount is rejected; the parsed value is kept
						// for a void audit.
						if (string.IsNullOrWhiteSpace(numericPadModal.NumericPad.Value) || (preAuthAmount = Convert.ToDecimal(numericPadModal.NumericPad.Value)) <= 0.0M)
						{
							string message = CommonResources.PreAuthInvalidAmount;
							PosClientMessageBox.Show(message, MessageBoxButtonType.Ok);
							return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Error, message, null);
						}

						// The request amount is parsed from the pad again, and the order id is
						// packed into its data.
						var saleRequest = new PaymentDeviceSaleRequest(_paymentDevice, Convert.ToDecimal(numericPadModal.NumericPad.Value));
						PaymentDevicePacker.SetOrderId(saleRequest.AdditionalData, order.Id.ToString());

						PerformWaitAction(() =>
						{
							// `preAuthResult` is read after the wait; a failure shows the device
							// message and returns an Error result.
							preAuthResult = preAuthDevice.PreAuth(saleRequest);
						});

						if (preAuthResult.ResultCode != PaymentDeviceResultCode.Success)
						{
							PosClientMessageBox.Show(preAuthResult.Message, MessageBoxButtonType.Ok);
							return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Error, preAuthResult.Message, null);
						}

						// PreAuth result was required to be credit, set the data on saleRequest as it is used later
						PaymentDevicePacker.SetPaymentType(saleRequest.AdditionalData, PaymentType.CreditCard);

						// The success result is handled as a sale result for tender lookup and
						// payment creation.
						var saleResult = preAuthResult as PaymentDeviceSaleResult;
						var paymentType = PaymentDevicePacker.GetPaymentType(saleRequest.AdditionalData);
						// The tender comes from the device's data, while the audit type comes from
						// the request data set above.
						var tender = GetTender(saleResult.AdditionalData);
						var processAudit = paymentType == PaymentType.CreditCard;
						bool isInvalidTransaction = false;

						if (tender == null)
						{
							PosClientMessageBox.Show(Messages.PaymentDeviceCardTypeNotConfigured, MessageBoxButtonType.Ok);
							isInvalidTransaction = true;
						}

						if (isInvalidTransaction)
						{
							// Without a tender the pre-auth cannot be recorded, so it is audited
							// as cancelled and voided.
							return VoidPreAuth(order, transactionInfo, preAuthAmount, saleResult, paymentType, processAudit, Messages.PaymentDeviceCardTypeNotConfigured);
						}
						// The payment uses the device's amount and tip and carries the pre-auth
						// flag from the device data.
						var payment = CreatePayment(tender, till.Number, saleResult.Amount, saleResult.TipAmount, preAuthResult.AdditionalData);
						var additionalInfo = CreateAdditionalInfo(payment);

						if (processAudit)
						{
							// The pre-auth audit uses the payment amount, which also becomes the
							// approved amount.
							audit = _creditCardServiceHelper?.GetAudit(CreditCardAuditEventType.PreAuth, order.Id, payment, payment.Amount, out transactionInfo);
						}

						if (audit != null)
						{
							((CardAudit) audit).ApprovedAmount = payment.Amount;
						}

						if (preAuthResult.ResultCode == PaymentDeviceResultCode.Success)
						{
							_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
						}

						// The payment is applied with retries; the returned id is ignored, and
						// exceptions reach the catch below.
						RetryHelper.Execute(() =>
							ClientInterface.ApplyPayment(order.Id, tender.Id, payment.Amount, payment.TipAmount, till.Number, additionalInfo, payment.Source),
							CommonResources.UpdatingPaymentOnTheOrder);
					}
					else
					{
						// A fixed message is shown and returned as an Error result when pre-auth
						// is unsupported.
						var resultMessage = "Payment Device does not implement PreAuth";
						PosClientMessageBox.Show(resultMessage, MessageBoxButtonType.Ok);
						preAuthResult = new PaymentDeviceSaleResult(PaymentDeviceResultCode.Error, resultMessage, null);
					}
				}
			}
			catch (Exception exception)
			{
				// Any open audit is finalized as failed with the exception, which is then logged.
				_creditCardServiceHelper?.FinalizeAudit(audit, null, exception);
				LogError(exception);
			}

			return preAuthResult;
		}

		/// <summary>
		/// Voids a pre-auth, records the void audit and returns an error result with the given message
		/// </summary>
		/// <param name="order"></param>
		/// <param name="transactionInfo"></param>
		/// <param name="amount"></param>
		/// <param name="saleResult"></param>
		/// <param name="paymentType"></param>
		/// <param name="processAudit"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		private PaymentDeviceBaseResult VoidPreAuth(Pos.State.Order order, CreditCardTransactionInfo transactionInfo, decimal amount, PaymentDeviceSaleResult saleResult, PaymentType? paymentType, bool processAudit, string message)
		{
			// The cancellation is audited with the amount the user entered, plus card details from
			// the device data.
			if (processAudit)
			{
				var cardType = PaymentDevicePacker.GetCardType(saleResult.AdditionalData);
				var accountNumber = PaymentDevicePacker.GetAccountNumber(saleResult.AdditionalData);
				var cardholder = PaymentDevicePacker.GetCardholder(saleResult.AdditionalData);

				_creditCardServiceHelper?.SetTransactionInfo(transactionInfo, MerchantAccountType.Primary, cardType, false);

				transactionInfo.AuthorizationCode = PaymentDevicePacker.GetAuthorizationCode(saleResult.AdditionalData);
				transactionInfo.ReferenceNumber = PaymentDevicePacker.GetReferenceNumber(saleResult.AdditionalData);

				var audit = _creditCardServiceHelper?.CreateAudit(order, cardType, accountNumber, cardholder, MerchantAccountType.Primary,
					CreditCardAuditEventType.CancelAuthorization, amount, transactionInfo);
				_creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
			}

			// The pre-auth is voided on the device with its own amount and tip, using the order's
			// refund flag.
			Void(order.Id, order.Refund, saleResult.Amount, saleResult.TipAmount, paymentType, saleResult.AdditionalData);

			// Always returns an Error result carrying the caller's message.
			return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Error, message, null);
		}
	}
}
