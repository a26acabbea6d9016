/*
 * Turns customer QR scans at the register into Fenletec payments on an order. Lookup reads the
 * scanned code's type, stops on an existing Fenletec payment or an assigned customer, and looks
 * the customer up through the loyalty provider. It then pays either through the gift card provider
 * or by posting a payment through ApplyPaymentInternal, which calls the Fenletec client behind a
 * wait dialog, checks status through the retry helper when the answer is unclear, and voids the
 * remote payment when it fails with a reference id. ApplyPayment records the posted payment under
 * a tender found by matching active credit card tender names. Refund and RemoveDeposit work that
 * tender out again from a payment's saved data. Order additional data holds the shared state: the
 * SingleScanCode value, the ExistingPayRequest JSON and the ExternalPaymentId marker.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Payment.Common;
using Pos.ExternalPayments.Fenletec.GiftCard;
using Pos.ExternalPayments.Fenletec.Helpers;
using Pos.ExternalPayments.Fenletec.Properties;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec;
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Entity;
using Pos.Loyalty.Fenletec.Helpers;
using Pos.Loyalty.Fenletec.Interfaces;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Pos.ExternalPayments.Fenletec
{
	using Resources = Pos.ExternalPayments.Fenletec.Properties.Resources;

	/// <summary>
	/// Provider that accepts scans without being prompted. All its work runs through Lookup, Refund
	/// and RemoveDeposit; the sale, close, refund-capability and discount hooks answer false or
	/// null.
	/// </summary>
	public class FenletecExternalPaymentProvider : IExternalPaymentProvider
	{
		/// <summary>
		/// Order additional-data key read when voiding; Void uses the value only in its log text.
		/// </summary>
		private const string _orderIdKey = "OrderId";

		private readonly IClientInterface _clientInterface;

		private readonly IIntegrationSettingsFactory _integrationSettingsFactory;

		/// <summary>
		/// Read once in the constructor. When it is null, every tender lookup falls back to 0 as
		/// the base tender id.
		/// </summary>
		protected readonly FenletecExternalPaymentSettings _fenletecSettings;

		private readonly IFenletecPaymentProvider _fenletecPaymentProvider;

		private readonly IPaymentStatusRetryHelper _paymentStatusRetryHelper;

		/// <summary>
		/// Gift card path Lookup uses when a single-scan code's type is GiftCard.
		/// </summary>
		private readonly IFenletecExternalGiftCardProvider _punchExternalGiftCard;

		private readonly IMessageBox _messageBox;

		private readonly IWindowControllerWrapper _windowControllerWrapper;

		/// <summary>
		/// Static and set by each constructor, so the most recently built instance's logger factory
		/// supplies the logger for all instances.
		/// </summary>
		public static ILogger<FenletecExternalPaymentProvider> Logger { get; set; }

		public bool IsUnsolicitedScanSupported => true;

		/// <summary>
		/// Production constructor. It takes the client interface, settings factory, message box and
		/// window wrapper from globals and passes nulls, so the main constructor builds the
		/// Fenletec provider, retry helper and gift card provider itself.
		/// </summary>
		public FenletecExternalPaymentProvider(GroupClientSettings groupSettings, ExternalPaymentOptions externalPaymentOptions, ExternalProcessorSettings externalProcessorSettings, IExternalPaymentLocationSettings locationSettings, ILoggerFactory loggerFactory)
			: this(groupSettings, externalPaymentOptions, externalProcessorSettings, locationSettings, (IFenletecPaymentProvider)null, (IPaymentStatusRetryHelper)null, (IClientInterface)PosWindowsClient.ClientInterface, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false), (IMessageBox)new Pos.Windows.Common.MessageBox(), (IWindowControllerWrapper)new WindowControllerWrapper(), loggerFactory, (IFenletecExternalGiftCardProvider)null)
		{
		}

		/// <summary>
		/// Assignment order matters here. The settings factory must be stored before
		/// GetPunchPaymentProvider reads it, the payment provider must exist before the retry
		/// helper takes its client, and Logger must be set before the gift card provider receives
		/// it.
		/// </summary>
		public FenletecExternalPaymentProvider(GroupClientSettings groupSettings, ExternalPaymentOptions externalPaymentOptions, ExternalProcessorSettings externalProcessorSettings, IExternalPaymentLocationSettings locationSettings, IFenletecPaymentProvider fenletecPaymentProvider, IPaymentStatusRetryHelper paymentStatusRetryHelper, IClientInterface clientInterface, IIntegrationSettingsFactory integrationSettingsFactory, IMessageBox messageBox, IWindowControllerWrapper windowControllerWrapper, ILoggerFactory loggerFactory, IFenletecExternalGiftCardProvider fenletecExternalGiftCard)
		{
			Guard.ArgumentNotNull(externalProcessorSettings, "externalProcessorSettings");
			Logger = loggerFactory.CreateLogger<FenletecExternalPaymentProvider>();
			_clientInterface = clientInterface;
			// Settings come from the client's settings through the factory; a null client
			// interface passes null.
			_fenletecSettings = integrationSettingsFactory.GetExternalPaymentSettings<FenletecExternalPaymentSettings>(_clientInterface?.Settings);
			_integrationSettingsFactory = integrationSettingsFactory;
			_messageBox = messageBox;
			_windowControllerWrapper = windowControllerWrapper;
			// The fallback path reads _integrationSettingsFactory, which is assigned on the line
			// above.
			_fenletecPaymentProvider = fenletecPaymentProvider ?? GetPunchPaymentProvider(loggerFactory);
			// The retry helper is given the same FenletecClient instance that posts, voids and
			// refunds payments.
			_paymentStatusRetryHelper = paymentStatusRetryHelper ?? new PaymentStatusRetryHelper(_fenletecPaymentProvider.FenletecClient, loggerFactory);
			_punchExternalGiftCard = fenletecExternalGiftCard ?? new FenletecExternalGiftCardProvider(_clientInterface, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGiftCardService>(false), PrinterHelper.Instance, Logger, _integrationSettingsFactory);
		}

		/// <summary>
		/// Builds a FenletecLoyaltyProvider owned by the active main window. It serves customer
		/// lookup, payment request creation and the FenletecClient used by the rest of this class.
		/// </summary>
		private IFenletecPaymentProvider GetPunchPaymentProvider(ILoggerFactory loggerFactory)
		{
			IOrderingFunctionHelper orderingHelper = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingFunctionHelper>(false);
			return new FenletecLoyaltyProvider(new LoyaltyConstructorParameters
			{
				ClientInterface = (IClientInterface)PosWindowsClient.ClientInterface,
				LoggerFactory = loggerFactory,
				OrderingFunctionHelper = orderingHelper,
				OwnerWindow = WindowHelper.ActiveWindow<PosMainWindow>(),
				IntegrationSettingsFactory = _integrationSettingsFactory
			});
		}

		public bool CanCloseOrder(Order order)
		{
			return false;
		}

		public bool CanRefund(Order order)
		{
			return false;
		}

		public bool CanRemoveDiscounts(Order order, OrderDiscounts selectedDiscounts)
		{
			return false;
		}

		public bool CanRunSale(Order order)
		{
			return false;
		}

		/// <summary>
		/// The one capability check that answers true; it lets scans reach Lookup.
		/// </summary>
		public bool CanAcceptScan(Order order)
		{
			return true;
		}

		public bool CloseOrder(Order order, int tillNumberToUse)
		{
			return false;
		}

		public OrderDiscount GetExternalPaymentDiscount(Order order)
		{
			return null;
		}

		public int GetPermissionId(string Id)
		{
			return 0;
		}

		/// <summary>
		/// Wallet (ApplePay or PaypalCI) branch of Lookup. It returns true even when it only shows
		/// a duplicate or assigned-customer message, and payment is attempted only while the
		/// balance is above zero. Exceptions are logged, and HandleException may rethrow them
		/// instead of returning.
		/// </summary>
		private bool ApplyNativePayment(Order order, string qRCode, QRCodeType qrCodeType)
		{
			bool successfulLookup = true;
			string message = string.Empty;
			try
			{
				// Checked before the customer test, so the duplicate-payment message wins when
				// both apply.
				if (HasFenletecPayment(order, ref message))
				{
					_messageBox.Show(message);
					return true;
				}
				if (IsFenletecCustomerAssigned(order))
				{
					_messageBox.Show(Resources.CustomerAlreadyAssigned);
					return true;
				}
				// A zero or negative balance leaves nothing to pay, so the scan is accepted
				// without posting anything.
				if (order.Balance > 0m)
				{
					ApplyPayment(order, qRCode, qrCodeType);
				}
			}
			catch (Exception exception)
			{
				LogError(exception, "ApplyNativePayment()");
				HandleException(exception);
			}
			return successfulLookup;
		}

		/// <summary>
		/// Entry point for a scanned code. Wallet codes go to ApplyNativePayment. Single-scan
		/// tokens and codes are screened for duplicates first, and every other code then goes
		/// through the customer lookup. A successful lookup on a non-negative balance leads to a
		/// gift card charge or a posted payment.
		/// </summary>
		public bool Lookup(Order order, CustomerIdentificationMethod identificationMethod, string customerId)
		{
			bool successfulLookup = false;
			bool applyPayment = true;
			string message = string.Empty;
			QRCodeType qrCodeType = QRCodeType.Unknown;
			try
			{
				// Clears the ExternalPaymentId marker left by an earlier scan, so only this scan's
				// gift card or apply result can set it again.
				ClearExternalPaymentIdFromOrder(order.Id);
				// The QR type drives every later branch. If parsing throws here, qrCodeType stays
				// Unknown and the outer catch only calls HandleException.
				qrCodeType = FenletecQRCodeHelper.GetQRCodeType(LoyaltyAccountInfo.FromQRCode(customerId).QRCodeData);
				if (IsNativePaymentQrCode(qrCodeType))
				{
					successfulLookup = ApplyNativePayment(order, customerId, qrCodeType);
					return successfulLookup;
				}
				// Same duplicate checks as the wallet path. Returning true marks the scan as
				// handled even though nothing is paid.
				if (qrCodeType == QRCodeType.SingleScanToken || qrCodeType == QRCodeType.SingleScanCode)
				{
					if (HasFenletecPayment(order, ref message))
					{
						_messageBox.Show(message);
						return true;
					}
					if (IsFenletecCustomerAssigned(order))
					{
						_messageBox.Show(Resources.CustomerAlreadyAssigned);
						return true;
					}
				}
				// A loyalty lookup failure does not end single-scan handling; the catch below may
				// still allow payment.
				try
				{
					successfulLookup = _fenletecPaymentProvider.LookupCustomer(order, LoyaltyAccountInfo.FromQRCode(customerId), true);
				}
				catch (FenletecLoyaltyException privateLabelException)
				{
					// For a token, payment continues only if the first value the helper extracts
					// from the scanned text is non-empty.
					if (qrCodeType == QRCodeType.SingleScanToken)
					{
						applyPayment = !string.IsNullOrEmpty(FenletecHelper.GetSingleScanTokenValuesInTuple(customerId).Item1);
					}
					else if (qrCodeType == QRCodeType.SingleScanCode)
					{
						// For a code, the first pipe field of the SingleScanCode value already
						// stored on the order must be non-empty.
						applyPayment = !string.IsNullOrEmpty(FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.SingleScanCode, (string)null).Split('|')[0]);
					}
					// With a payable balance, the user decides whether to pay despite the lookup
					// error, and answering No skips payment. Every other case just shows the
					// error.
					if ((qrCodeType == QRCodeType.SingleScanToken || qrCodeType == QRCodeType.SingleScanCode) && applyPayment && order.Balance > 0m)
					{
						if (_messageBox.Show(privateLabelException.Message + Environment.NewLine + Environment.NewLine + Resources.ContinueWithPayment, MessageBoxButtonType.YesNo) == MessageBoxResult.No)
						{
							applyPayment = false;
						}
					}
					else
					{
						_messageBox.Show(privateLabelException.Message);
					}
					// Set to true so the scan counts as handled; from here only applyPayment
					// decides whether payment follows.
					successfulLookup = true;
				}
				// A balance of exactly zero is let through so a single-scan code that carries only
				// a tip can still be charged. The token branch below needs a positive balance.
				if (successfulLookup && order.Balance >= 0m && applyPayment)
				{
					if (qrCodeType == QRCodeType.SingleScanCode)
					{
						// The stored value is pipe-separated. As read below, field 0 is the code
						// type, field 2 the tip and field 4 the gift card number.
						string singleScanCodeAdditionalValues = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.SingleScanCode, (string)null);
						if (!string.IsNullOrEmpty(singleScanCodeAdditionalValues))
						{
							ILogger<FenletecExternalPaymentProvider> logger = Logger;
							if (logger != null)
							{
								LoggerExtension.LogInformationWithOrderId((ILogger)(object)logger, order, "Single Scan Code Additional Values: " + singleScanCodeAdditionalValues + " in FenletecExternalPaymentProvider.Lookup\n", Array.Empty<object>());
							}
							string[] splittedValues = singleScanCodeAdditionalValues.Split('|');
							string scanCodeType = splittedValues[0];
							decimal tipValue = 0.0m;
							// A failed parse leaves tipValue at 0.
							decimal.TryParse(splittedValues[2], out tipValue);
							// On a zero balance, a code with fewer than three fields or a tip of 0
							// or less has nothing to charge. Otherwise a tip-only payment goes
							// ahead: for example, "X|y|2.50" on a 0 balance carries a 2.50 tip
							// into ApplyPayment.
							if (order.Balance == 0m)
							{
								if (splittedValues.Length < 3)
								{
									return successfulLookup;
								}
								ILogger<FenletecExternalPaymentProvider> logger2 = Logger;
								if (logger2 != null)
								{
									((ILogger)logger2).LogWarning($"Lookup: Order balance is 0 but Tip amount is {tipValue} for OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}", Array.Empty<object>());
								}
								if (tipValue <= 0m)
								{
									return successfulLookup;
								}
							}
							// GiftCard codes are charged through the gift card provider; every
							// other code type is posted to Fenletec by ApplyPayment.
							if (scanCodeType == SingleScanCodeType.GiftCard.ToString())
							{
								string giftCardNumber = splittedValues[4];
								// The scan supplies only the card number; the remaining GiftCard
								// constructor values are empty or null.
								Pos.State.Ordering.GiftCard giftCard = new Pos.State.Ordering.GiftCard(giftCardNumber, string.Empty, string.Empty, string.Empty, (string)null, (string)null);
								if (_punchExternalGiftCard.IsGiftProcessorConfigured(order.Id))
								{
									// Charges the whole current balance plus the parsed tip.
									FenletecGiftCardResponse giftCardPaymentResponse = _punchExternalGiftCard.ApplyGiftCard(order, giftCard, order.Balance, tipValue);
									if (giftCardPaymentResponse == FenletecGiftCardResponse.Success)
									{
										// On success, the value 1 is written as the order's
										// ExternalPaymentId, the same key ApplyPayment fills from
										// the client's apply result.
										int externalPaymentAppliedStatus = 1;
										_clientInterface.SetOrderAdditionalData(order.Id, PaymentDeviceField.ExternalPaymentId.ToString(), externalPaymentAppliedStatus.ToString());
										ILogger<FenletecExternalPaymentProvider> logger3 = Logger;
										if (logger3 != null)
										{
											((ILogger)logger3).LogInformation($"{"FenletecExternalPaymentProvider"}.{"Lookup"} OrderId:{LoyaltyProviderHelper.GetOrderIds(order)} Fenletec gift card payment  proceessed with gift card number {giftCardNumber} and tip amount {tipValue}", Array.Empty<object>());
										}
									}
									else
									{
										ILogger<FenletecExternalPaymentProvider> logger4 = Logger;
										if (logger4 != null)
										{
											((ILogger)logger4).LogInformation($"{"FenletecExternalPaymentProvider"}.{"Lookup"} OrderId:{LoyaltyProviderHelper.GetOrderIds(order)} Fenletec gift card payment failed with the response {giftCardPaymentResponse}", Array.Empty<object>());
										}
										// A failure message is shown only when the provider maps
										// the response to non-empty text.
										if (_punchExternalGiftCard.GetGiftCardFailureMessage(giftCardPaymentResponse) != string.Empty)
										{
											_messageBox.Show(_punchExternalGiftCard.GetGiftCardFailureMessage(giftCardPaymentResponse));
										}
									}
								}
								else
								{
									_messageBox.Show(Resources.GiftProcessorNotConfigured);
								}
							}
							else
							{
								ApplyPayment(order, customerId, qrCodeType);
							}
						}
					}
					else if (qrCodeType == QRCodeType.SingleScanToken && order.Balance > 0m)
					{
						ApplyPayment(order, customerId, qrCodeType);
					}
				}
			}
			catch (Exception ex)
			{
				// Single-scan code errors are shown to the user, with a fixed message when the
				// inner exception reports an invalid or expired code. Every type then goes through
				// HandleException, which may rethrow.
				if (qrCodeType == QRCodeType.SingleScanCode)
				{
					if (!string.IsNullOrEmpty(ex.InnerException?.Message) && ex.InnerException.Message.Contains("Invalid or Expired Single Scan Code"))
					{
						_messageBox.Show(Resources.InvalidSingleScanCode);
					}
					else
					{
						_messageBox.Show(ex.Message);
					}
				}
				HandleException(ex);
			}
			// False when the customer lookup returned false without throwing, or when an exception
			// was swallowed before a result was set.
			return successfulLookup;
		}

		/// <summary>
		/// Posts through ProcessPayment, then records the payment on the order under the tender
		/// chosen by GetFenletecPaymentTenderId. A null result means nothing was posted and returns
		/// silently; an unsuccessful result logs and shows its error.
		/// </summary>
		private void ApplyPayment(Order order, string customerId, QRCodeType qrCodeType)
		{
			ProcessPaymentResult paymentResult = ProcessPayment(order, customerId, qrCodeType);
			// Carries the order ids for the void requests made further down if the local apply
			// cannot complete.
			LocalRequestInfo localInfo = GetLocalInfo(order);
			if (paymentResult == null)
			{
				return;
			}
			if (paymentResult.Success)
			{
				// Data stored with the recorded payment. Refund later reads PaymentReferenceId and
				// OrderId back from it.
				NameValuePairs optionalData = new NameValuePairs();
				((List<NameValuePair>)(object)optionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.PaymentReferenceId), paymentResult.PaymentReferenceId));
				((List<NameValuePair>)(object)optionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.PaymentTransactionId), paymentResult.PaymentTransactionId));
				((List<NameValuePair>)(object)optionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.UserEmail), paymentResult.UserEmail));
				((List<NameValuePair>)(object)optionalData).Add(new NameValuePair("OrderId", LoyaltyProviderHelper.GetOrderIds(order)));
				ApplyExternalPaymentInfo data = new ApplyExternalPaymentInfo(optionalData);
				// Read after posting, so the stored single-scan value travels with the payment and
				// feeds the tender lookup.
				string singleScanCodeAdditionalValues = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.SingleScanCode, (string)null);
				if (!string.IsNullOrEmpty(singleScanCodeAdditionalValues))
				{
					if (paymentResult.PaymentType == SingleScanCodeType.ExternalPayment.ToString() && paymentResult.CardType != Syrator.Credit.CardType.Unknown)
					{
						// Appends the card type as a new pipe field, so the value can be read
						// back from the payment for the tender lookup. Example:
						// "ExternalPayment|x|0|y|z" becomes "ExternalPayment|x|0|y|z|Visa",
						// putting the card type at index 5.
						singleScanCodeAdditionalValues = singleScanCodeAdditionalValues + "|" + paymentResult.CardType;
						// Also written back to the order, so later reads of the order's
						// single-scan value include the card type.
						order.SetAdditionalDataValue(FenletecHelper.GetFieldName(FenletecField.SingleScanCode), singleScanCodeAdditionalValues);
					}
					ILogger<FenletecExternalPaymentProvider> logger = Logger;
					if (logger != null)
					{
						LoggerExtension.LogInformationWithOrderId((ILogger)(object)logger, order, "Single Scan Code Additional Values: " + singleScanCodeAdditionalValues, Array.Empty<object>());
					}
					((List<NameValuePair>)(object)data.AdditionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.SingleScanCode), singleScanCodeAdditionalValues));
				}
				else
				{
					((List<NameValuePair>)(object)data.AdditionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.UserAsQRCode), paymentResult.UserAsQRCode));
				}
				// Wallet payments store their payment type, so HasFenletecPayment, Refund and
				// RemoveDeposit can work out the wallet tender later.
				if (IsNativePaymentQrCode(qrCodeType))
				{
					((List<NameValuePair>)(object)data.AdditionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.PaymentType), paymentResult.PaymentType));
				}
				// Stays 0 unless the client apply returns a positive value, so the finally block
				// writes ExternalPaymentId only after a successful local apply.
				int externalPaymentAppliedStatus = 0;
				try
				{
					// The Fenletec payment is already posted at this point, so declining the till
					// prompt voids it remotely before returning.
					if (!_clientInterface.TryGetTillForTender(EmployeeTillOptions.PromptForTill, order, out var till, 0, true))
					{
						Void(order.AdditionalData?.GetValue(_orderIdKey), paymentResult.PaymentReferenceId, localInfo);
						return;
					}
					// Applies the full order balance plus the tip that ProcessPayment returned.
					externalPaymentAppliedStatus = _clientInterface.ApplyPayment(order.Id, GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, qrCodeType), order.Balance, paymentResult.TipAmount, till.Number, (ApplyPaymentInfo)data);
				}
				catch (Exception applyPaymentException)
				{
					// Single-scan-code, single-scan-token and wallet failures void the posted payment
					// and tell the user.
					if (qrCodeType == QRCodeType.SingleScanCode || qrCodeType == QRCodeType.SingleScanToken || IsNativePaymentQrCode(qrCodeType))
					{
						ILogger<FenletecExternalPaymentProvider> logger2 = Logger;
						if (logger2 != null)
						{
							((ILogger)logger2).LogError(applyPaymentException, "OrderID: " + LoyaltyProviderHelper.GetOrderIds(order) + " Apply payment request failed with the error " + applyPaymentException.Message, Array.Empty<object>());
						}
						Void(order.AdditionalData?.GetValue(_orderIdKey), paymentResult.PaymentReferenceId, localInfo);
						_messageBox.Show(applyPaymentException.Message);
					}
				}
				finally
				{
					if (externalPaymentAppliedStatus > 0)
					{
						_clientInterface.SetOrderAdditionalData(order.Id, PaymentDeviceField.ExternalPaymentId.ToString(), externalPaymentAppliedStatus.ToString());
					}
				}
			}
			else
			{
				// The remote post did not succeed, so nothing is recorded locally; the error is
				// logged and shown.
				ILogger<FenletecExternalPaymentProvider> logger3 = Logger;
				if (logger3 != null)
				{
					((ILogger)logger3).LogError("OrderId: " + LoyaltyProviderHelper.GetOrderIds(order) + " Fenletec payment post failed with the response " + paymentResult.ErrorMessage, Array.Empty<object>());
				}
				_messageBox.Show(paymentResult.ErrorMessage);
			}
		}

		/// <summary>
		/// Chooses a tender. Wallet QR types map by wallet, a stored single-scan value maps by its
		/// code type and card type, and anything else uses PayPalTenderId (0 without settings).
		/// HasFenletecPayment, Refund and RemoveDeposit call this with values read back from saved
		/// data, so they depend on getting the same id as at apply time.
		/// </summary>
		private int GetFenletecPaymentTenderId(string singleScanCodeAdditionalValues, QRCodeType qRCodeType)
		{
			int paypalTenderId = _fenletecSettings?.PayPalTenderId ?? 0;
			if (IsNativePaymentQrCode(qRCodeType))
			{
				return GetFenletecPaymentTenderIdForNativePayment(qRCodeType);
			}
			if (!string.IsNullOrEmpty(singleScanCodeAdditionalValues))
			{
				return GetFenletecPaymentTenderIdForSSF(singleScanCodeAdditionalValues);
			}
			return paypalTenderId;
		}

		/// <summary>
		/// PaypalBA codes look for a tender named like Paypal. ExternalPayment and credit card
		/// codes (compared case-insensitively) try a card-type tender from field 5, which holds the
		/// card type ApplyPayment appends, and otherwise a tender named like CreditCard.
		/// ElementAtOrDefault gives null when field 5 is absent, which skips the card-type match.
		/// </summary>
		private int GetFenletecPaymentTenderIdForSSF(string singleScanCodeAdditionalValues)
		{
			int paypalTenderId = _fenletecSettings?.PayPalTenderId ?? 0;
			string[] splittedValues = singleScanCodeAdditionalValues.Split('|');
			string scanCodeType = splittedValues[0];
			if (scanCodeType == SingleScanCodeType.PaypalBA.ToString())
			{
				return GetExternalPaymentTenderId(ExternalTenderType.Paypal.ToString(), paypalTenderId, (string)null);
			}
			if (scanCodeType == SingleScanCodeType.ExternalPayment.ToString() || scanCodeType.ToLower() == SingleScanCodeType.CreditCard.ToString().ToLower())
			{
				return GetExternalPaymentTenderId(ExternalTenderType.CreditCard.ToString(), paypalTenderId, splittedValues.ElementAtOrDefault(5));
			}
			return paypalTenderId;
		}

		/// <summary>
		/// Finds the first active, non-deleted credit card tender whose name, lowercased with
		/// spaces removed, contains both the card type and the EMVchip or MagicStrip prefix text.
		/// For example, card type "Visa" matches a tender named "Visa EMV chip" through
		/// "visaemvchip". It returns false and leaves the passed id when cardType is null, nothing
		/// matches, or the lookup throws.
		/// </summary>
		private bool GetExternalTenderForCardType(int tenderId, string cardType, out int cardTypeTenderId)
		{
			cardTypeTenderId = tenderId;
			if (cardType == null)
			{
				return false;
			}
			try
			{
				KeyValuePair<int, Tender> tenderForSingleScanCodeCardType = _clientInterface.Settings.Tenders.Where((KeyValuePair<int, Tender> t) => !t.Value.IsDeleted && t.Value.Active).FirstOrDefault((KeyValuePair<int, Tender> p) => p.Value.Type == TenderType.CreditCard && p.Value.Name.ToLower().Replace(" ", string.Empty).Contains(cardType.ToLower()) && (p.Value.Name.ToLower().Replace(" ", string.Empty).Contains(SingleScanCodeTenderKeyPrefix.EMVchip.ToString().ToLower()) || p.Value.Name.ToLower().Replace(" ", string.Empty).Contains(SingleScanCodeTenderKeyPrefix.MagicStrip.ToString().ToLower())));
				// When nothing matches, FirstOrDefault yields the default pair (key 0, null
				// tender), hence the comparison with default.
				if (!tenderForSingleScanCodeCardType.Equals(default(KeyValuePair<int, Tender>)))
				{
					cardTypeTenderId = tenderForSingleScanCodeCardType.Key;
					return true;
				}
			}
			catch (Exception exception)
			{
				LogError(exception, "GetExternalTenderForCardType()");
				return false;
			}
			return false;
		}

		/// <summary>
		/// A card-type match wins. Otherwise it takes the first active credit card tender whose
		/// squeezed, lowercased name equals the tender type: for example, a tender named "Apple
		/// Pay" becomes "applepay" and matches ApplePay. With no match, the passed fallback id is
		/// returned.
		/// </summary>
		private int GetExternalPaymentTenderId(string tenderType, int tenderId, string cardType = null)
		{
			if (GetExternalTenderForCardType(tenderId, cardType, out var cardTypeTenderId))
			{
				return cardTypeTenderId;
			}
			KeyValuePair<int, Tender> tenderForSingleScanCodeTenderType = _clientInterface.Settings.Tenders.Where((KeyValuePair<int, Tender> t) => !t.Value.IsDeleted && t.Value.Active).FirstOrDefault((KeyValuePair<int, Tender> p) => p.Value.Type == TenderType.CreditCard && p.Value.Name.ToLower().Replace(" ", string.Empty) == tenderType.ToLower());
			if (!tenderForSingleScanCodeTenderType.Equals(default(KeyValuePair<int, Tender>)))
			{
				tenderId = tenderForSingleScanCodeTenderType.Key;
			}
			return tenderId;
		}

		/// <summary>
		/// ApplePay and PaypalCI each look for a credit card tender named after the wallet; any
		/// other type falls back to PayPalTenderId.
		/// </summary>
		private int GetFenletecPaymentTenderIdForNativePayment(QRCodeType qRCodeType)
		{
			int paypalTenderId = _fenletecSettings?.PayPalTenderId ?? 0;
			if (qRCodeType == QRCodeType.ApplePay)
			{
				return GetExternalPaymentTenderId(ExternalTenderType.ApplePay.ToString(), paypalTenderId);
			}
			if (qRCodeType == QRCodeType.PaypalCI)
			{
				return GetExternalPaymentTenderId(ExternalTenderType.Paypal.ToString(), paypalTenderId);
			}
			return paypalTenderId;
		}

		/// <summary>
		/// Any non-blank customer account number on the order counts as an assigned customer.
		/// </summary>
		private bool IsFenletecCustomerAssigned(Order order)
		{
			return !string.IsNullOrWhiteSpace(order.CustomerAccountNumber);
		}

		/// <summary>
		/// Works out which tender an earlier Fenletec payment would use, then looks for a
		/// non-deleted payment on that tender. With no stored single-scan value it searches the
		/// payments for a saved wallet PaymentType and stops at the first PaypalCI or ApplePay;
		/// otherwise the single-scan tender rules apply.
		/// </summary>
		private bool HasFenletecPayment(Order order, ref string message)
		{
			bool paymentExists = false;
			string singleScanCodeAdditionalValues = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.SingleScanCode, (string)null);
			QRCodeType nativePaymentType = default(QRCodeType);
			if (string.IsNullOrEmpty(singleScanCodeAdditionalValues))
			{
				// If the loop finds no wallet type, nativePaymentType keeps whatever the last
				// TryParse produced, because TryParse writes a value even when it fails.
				foreach (IPayment payment in order?.Payments)
				{
					Enum.TryParse<QRCodeType>(payment?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.PaymentType)), out nativePaymentType);
					if (QRCodeType.PaypalCI == nativePaymentType)
					{
						break;
					}
					if (QRCodeType.ApplePay == nativePaymentType)
					{
						break;
					}
				}
			}
			else
			{
				nativePaymentType = QRCodeType.SingleScanCode;
			}
			// Any non-deleted payment on that tender counts, whichever provider created it.
			if (order?.Payments?.Where((IPayment p) => !p.Deleted && p.TenderId == GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, nativePaymentType))?.FirstOrDefault() != null)
			{
				paymentExists = true;
				FenletecPaymentType paymentType;
				string paymentTypeAsString = order?.Payments?.Where((IPayment p) => !p.Deleted && p.TenderId == GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, nativePaymentType))?.FirstOrDefault()?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.PaymentType));
				// A wallet PaymentType on the found payment selects the wallet message, and no
				// PaymentType selects the general message. A non-wallet value leaves message as it
				// came in.
				if (!string.IsNullOrEmpty(paymentTypeAsString))
				{
					Enum.TryParse<FenletecPaymentType>(paymentTypeAsString, out paymentType);
					if (IsNativePaymentType(paymentType))
					{
						message = Resources.PaypalPaymentAlreadyExists;
					}
				}
				else
				{
					message = Resources.FenletecPaymentAlreadyExists;
				}
			}
			return paymentExists;
		}

		/// <summary>
		/// Maps PaypalCI and ApplePay to their lookup modes for ApplyPaymentInternal; any other
		/// type returns null. Errors are logged and rethrown to ProcessPayment.
		/// </summary>
		private ProcessPaymentResult ProcessNativePayment(Order order, string customerId, QRCodeType qRCodeType)
		{
			ProcessPaymentResult result = null;
			UserLookupTuple userLookupOptions = null;
			try
			{
				((ILogger)Logger).LogInformation($"OrderId: {order.Id}  payment using {qRCodeType} has been Started. " + "QRCode for this transaction is " + customerId, Array.Empty<object>());
				if (qRCodeType == QRCodeType.PaypalCI)
				{
					userLookupOptions = new UserLookupTuple(UserLookupMode.PaypalCI, customerId);
					result = ApplyPaymentInternal(order, userLookupOptions);
				}
				else if (qRCodeType == QRCodeType.ApplePay)
				{
					userLookupOptions = new UserLookupTuple(UserLookupMode.ApplePay, customerId);
					result = ApplyPaymentInternal(order, userLookupOptions);
				}
				return result;
			}
			catch (Exception ex)
			{
				LogError(ex, "ProcessNativePayment()");
				throw ex;
			}
		}

		/// <summary>
		/// Routes by QR type to ApplyPaymentInternal. It returns null for unsupported types and
		/// when HandleException swallows an error, and ApplyPayment treats null as nothing to
		/// record.
		/// </summary>
		private ProcessPaymentResult ProcessPayment(Order order, string customerId, QRCodeType qRCodeType)
		{
			ProcessPaymentResult result = null;
			try
			{
				if (IsNativePaymentQrCode(qRCodeType))
				{
					return ProcessNativePayment(order, customerId, qRCodeType);
				}
				LoyaltyAccountInfo loyaltyAccountInfo = LoyaltyAccountInfo.FromQRCode(customerId);
				// Both single-scan modes pass the scanned QR data, but for SingleScanCode,
				// ApplyPaymentInternal reads the type and tip from the order's stored value
				// instead.
				if (FenletecQRCodeHelper.GetQRCodeType(loyaltyAccountInfo.QRCodeData) == QRCodeType.SingleScanToken)
				{
					UserLookupTuple userLookupOptions = new UserLookupTuple(UserLookupMode.SingleScanToken, loyaltyAccountInfo.QRCodeData);
					result = ApplyPaymentInternal(order, userLookupOptions);
				}
				else if (FenletecQRCodeHelper.GetQRCodeType(loyaltyAccountInfo.QRCodeData) == QRCodeType.SingleScanCode)
				{
					ILogger<FenletecExternalPaymentProvider> logger = Logger;
					if (logger != null)
					{
						LoggerExtension.LogInformationWithOrderId((ILogger)(object)logger, order, "Start ProcessPayment call", Array.Empty<object>());
					}
					UserLookupTuple userLookupOptions2 = new UserLookupTuple(UserLookupMode.SingleScanCode, loyaltyAccountInfo.QRCodeData);
					result = ApplyPaymentInternal(order, userLookupOptions2);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
			return result;
		}

		/// <summary>
		/// Refunds only payments whose tender matches the Fenletec tender worked out from the
		/// payment's own saved data. A "refunded" status succeeds and other responses go to
		/// HandleNonSuccessfulRefundResponses. Exceptions show their message and return false.
		/// </summary>
		public bool Refund(ExternalPayment payment, bool requiresAuthorization)
		{
			try
			{
				string singleScanCodeAdditionalValues = ((Payment<PaymentDetail>)(object)payment)?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.SingleScanCode));
				QRCodeType nativePaymentType;
				if (string.IsNullOrEmpty(singleScanCodeAdditionalValues))
				{
					Enum.TryParse<QRCodeType>(((Payment<PaymentDetail>)(object)payment)?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.PaymentType)), out nativePaymentType);
				}
				else
				{
					nativePaymentType = QRCodeType.SingleScanCode;
				}
				int? tenderId = ((Payment<PaymentDetail>)(object)payment)?.TenderId;
				int fenletecTenderId = GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, nativePaymentType);
				// Payments on another tender, including a null tender id, return true without
				// contacting Fenletec.
				if (tenderId != fenletecTenderId)
				{
					return true;
				}
				string paymentReferenceId = ((Payment<PaymentDetail>)(object)payment)?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.PaymentReferenceId));
				string orderId = ((Payment<PaymentDetail>)(object)payment)?.AdditionalData?.GetValue("OrderId");
				LocalRequestInfo localInfo = new LocalRequestInfo(orderId);
				RefundPaymentResponse refundPaymentResponse = _windowControllerWrapper.PerformWaitAction<RefundPaymentResponse>(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _fenletecPaymentProvider.FenletecClient.RefundPayment(paymentReferenceId, localInfo));
				if (refundPaymentResponse?.Status == "refunded")
				{
					((ILogger)Logger).LogInformation("OrderId: " + orderId + " Fenletec payment refund for referenceId " + paymentReferenceId + " completed successfully. Transaction number for this transaction is " + refundPaymentResponse?.TransactionNumber, Array.Empty<object>());
					return true;
				}
				return HandleNonSuccessfulRefundResponses(paymentReferenceId, orderId, localInfo, refundPaymentResponse);
			}
			catch (Exception ex)
			{
				LogError(ex);
				_messageBox.Show(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// "unable_to_refund" fails at once with the server text. Any other response is passed to
		/// the retry helper's GetPaymentStatus with "refunded" and "unable_to_refund", and only a
		/// "refunded" result succeeds. A null helper or result fails with an empty message.
		/// </summary>
		private bool HandleNonSuccessfulRefundResponses(string paymentReferenceId, string orderId, LocalRequestInfo localInfo, RefundPaymentResponse refundResponse)
		{
			if (refundResponse?.Status == "unable_to_refund")
			{
				((ILogger)Logger).LogError("OrderId: " + orderId + " Fenletec payment refund for referenceId " + paymentReferenceId + " failed with the response " + refundResponse?.ResponseMessage, Array.Empty<object>());
				_messageBox.Show(refundResponse?.ResponseMessage);
				return false;
			}
			PaymentStatusResult statusResult = _windowControllerWrapper.PerformWaitAction<PaymentStatusResult>(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _paymentStatusRetryHelper?.GetPaymentStatus(paymentReferenceId, localInfo, "refunded", "unable_to_refund"));
			if (statusResult?.Status == "refunded")
			{
				return true;
			}
			((ILogger)Logger).LogError("OrderId: " + orderId + " Fenletec payment refund for referenceId " + paymentReferenceId + " failed with the response " + statusResult?.Message, Array.Empty<object>());
			_messageBox.Show(statusResult?.Message);
			return false;
		}

		/// <summary>
		/// Best-effort remote void. The outcome is only logged, and exceptions are logged and
		/// swallowed, so callers carry on either way.
		/// </summary>
		private void Void(string orderId, string paymentReferenceId, LocalRequestInfo localInfo)
		{
			try
			{
				VoidPaymentResponse voidPaymentResponse = _windowControllerWrapper.PerformWaitAction<VoidPaymentResponse>(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _fenletecPaymentProvider.FenletecClient.VoidPayment(paymentReferenceId, localInfo));
				if (voidPaymentResponse?.Status == "success")
				{
					((ILogger)Logger).LogInformation("OrderId: " + orderId + " Fenletec payment void for referenceId " + paymentReferenceId + " completed successfully. \r\n                        Transaction number for this transaction is " + voidPaymentResponse?.TransactionNumber, Array.Empty<object>());
				}
				else
				{
					((ILogger)Logger).LogError("OrderId: " + orderId + " Fenletec payment void for referenceId " + paymentReferenceId + " failed.", Array.Empty<object>());
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}

		public void Refund(string uuid)
		{
		}

		/// <summary>
		/// For a payment on a tender other than the Fenletec tender worked out from its saved data,
		/// builds a reversing payment on the given tender and till, dated with the current business
		/// date and employee. For example, amount 12.00 with tip 2.00 yields -12.00 and -2.00. A
		/// payment on the Fenletec tender gives null.
		/// </summary>
		public IPayment RemoveDeposit(ExternalPayment payment, Tender tender, int tillNumber)
		{
			string singleScanCodeAdditionalValues = ((Payment<PaymentDetail>)(object)payment)?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.SingleScanCode));
			QRCodeType nativePaymentType;
			if (string.IsNullOrEmpty(singleScanCodeAdditionalValues))
			{
				Enum.TryParse<QRCodeType>(((Payment<PaymentDetail>)(object)payment)?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.PaymentType)), out nativePaymentType);
			}
			else
			{
				nativePaymentType = QRCodeType.SingleScanCode;
			}
			int? tenderId = ((Payment<PaymentDetail>)(object)payment)?.TenderId;
			int fenletecTenderId = GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, nativePaymentType);
			if (tenderId != fenletecTenderId)
			{
				NameValuePairs additionalData = ((Payment<PaymentDetail>)(object)payment).AdditionalData != null ? new NameValuePairs((IEnumerable<NameValuePair>)((Payment<PaymentDetail>)(object)payment).AdditionalData) : new NameValuePairs();
				return new ExternalPayment(0, tender.Id, tillNumber, -((Payment<PaymentDetail>)(object)payment).Amount, -((Payment<PaymentDetail>)(object)payment).TipAmount, _clientInterface.State.BusinessDate, DateTime.Now, _clientInterface.CurrentEmployeeId, additionalData);
			}
			return null;
		}

		public bool? Sale(ExternalPaymentSaleParameters externalPaymentSaleParameters, ref decimal calculatedPaymentAmount, ref int paymentId, out bool reTender)
		{
			reTender = false;
			return false;
		}

		public SaleResult Sale(ExternalPaymentTransactionInfo transactionInfo, Order order, decimal requestedAmount)
		{
			return null;
		}

		public WebSaleResult WebSale(ExternalPaymentTransactionInfo transactionInfo, Order order, decimal requestedAmount)
		{
			return null;
		}

		/// <summary>
		/// Posts a payment. It takes the payment type, QR text and tip according to the lookup
		/// mode, posts through the Fenletec client inside a wait dialog, and classifies the
		/// response. Success needs an explicit "success" status or a confirmed status. Any failure
		/// that has a reference id is voided in the finally block. Null is returned only when no
		/// payment type could be found.
		/// </summary>
		private ProcessPaymentResult ApplyPaymentInternal(Order order, UserLookupTuple userLookupTuple)
		{
			ProcessPaymentResult processResult = new ProcessPaymentResult();
			GetPaymentStatusResponse paymentStatusResponse = null;
			LocalRequestInfo localInfo = GetLocalInfo(order);
			string paymentType = null;
			string cardType = null;
			string qrCode = null;
			string paymentReferenceId = null;
			string email = null;
			string transactionId = null;
			decimal tipAmount = 0.00m;
			bool clearOrderTransactionDetials = false;
			bool isNativePayment = false;
			switch (userLookupTuple.Mode)
			{
			case UserLookupMode.SingleScanToken:
			{
				// Token text is pipe-separated: field 0 is the payment type, field 1 the QR code,
				// and the tip appears as "tip_amount:<value>" in field 3, or else in field 2. For
				// example, "T|Q|x|tip_amount:1.50" gives a tip of 1.50.
				string[] splittedValues2 = userLookupTuple.Text.Split('|');
				paymentType = splittedValues2[0];
				qrCode = splittedValues2[1];
				if (splittedValues2[3].StartsWith("tip_amount:", StringComparison.InvariantCultureIgnoreCase))
				{
					decimal.TryParse(splittedValues2[3].Substring("tip_amount:".Length), out tipAmount);
				}
				else if (splittedValues2[2].StartsWith("tip_amount:", StringComparison.InvariantCultureIgnoreCase))
				{
					decimal.TryParse(splittedValues2[2].Substring("tip_amount:".Length), out tipAmount);
				}
				break;
			}
			case UserLookupMode.SingleScanCode:
			{
				// Single-scan code fields come from the order's stored value, not the scan: field
				// 0 is the type and field 2 the tip.
				string[] splittedValues = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.SingleScanCode, (string)null).Split('|');
				paymentType = splittedValues[0];
				ILogger<FenletecExternalPaymentProvider> logger = Logger;
				if (logger != null)
				{
					LoggerExtension.LogInformationWithOrderId((ILogger)(object)logger, order, "ApplyPaymentInternal: payment mode/type is: " + paymentType, Array.Empty<object>());
				}
				qrCode = userLookupTuple.Text;
				decimal.TryParse(splittedValues[2], out tipAmount);
				break;
			}
			// Wallet modes use a fixed payment type and the whole QR text, and set
			// isNativePayment, which turns on the earlier-attempt refund and the transaction
			// record keeping.
			case UserLookupMode.PaypalCI:
				paymentType = FenletecPaymentType.PaypalCI.ToString();
				qrCode = userLookupTuple.Text;
				isNativePayment = true;
				break;
			case UserLookupMode.ApplePay:
				paymentType = FenletecPaymentType.ApplePay.ToString();
				qrCode = userLookupTuple.Text;
				isNativePayment = true;
				break;
			}
			// An unknown mode or an empty field 0 leaves no payment type, so nothing is posted.
			if (string.IsNullOrEmpty(paymentType))
			{
				return null;
			}
			try
			{
				PostPaymentResponse postPaymentResponse = null;
				PostPaymentRequest paymentRequest = _fenletecPaymentProvider.CreatePostPaymentRequest(order, paymentType, qrCode, tipAmount);
				// Before a wallet post, any earlier successful attempt saved under
				// ExistingPayRequest is refunded and this attempt's transaction number is saved.
				// The earlier charge is thus reversed, and this attempt can be found the same way
				// if the post is interrupted.
				postPaymentResponse = ((!isNativePayment) ? _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _fenletecPaymentProvider.FenletecClient.PostPayment(paymentRequest, localInfo)) : _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, delegate
				{
					RefundExistingPayment(order, localInfo);
					SaveOrderTransactionDetails(order, paymentRequest?.TransactionNumber, qrCode, paymentType);
					return _fenletecPaymentProvider.FenletecClient.PostPayment(paymentRequest, localInfo);
				}));
				// Taken before the status checks, so a reference id from any response reaches the
				// void in the finally block.
				paymentReferenceId = postPaymentResponse?.PaymentReferenceId;
				email = postPaymentResponse?.PayeeEmailAddress;
				// Error text takes precedence over any status.
				if (!string.IsNullOrEmpty(postPaymentResponse?.Error))
				{
					processResult.Success = false;
					processResult.ErrorMessage = postPaymentResponse?.Error;
				}
				else if (postPaymentResponse?.Status.ToLower() == "unable_to_process")
				{
					processResult.Success = false;
					processResult.ErrorMessage = postPaymentResponse?.Status;
					clearOrderTransactionDetials = true;
				}
				else if (postPaymentResponse?.Status.ToLower() == "success")
				{
					processResult.Success = true;
					transactionId = postPaymentResponse?.PaymentTransactionId;
					clearOrderTransactionDetials = true;
					cardType = postPaymentResponse.CardType;
				}
				else
				{
					// Any other status is resolved through the retry helper with "success" and
					// "unable_to_process"; a null helper or result counts as failure.
					PaymentStatusResult paymentStatusResult = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _paymentStatusRetryHelper?.GetPaymentStatus(paymentReferenceId, localInfo, "success", "unable_to_process"));
					LoggerExtension.LogInformationWithOrderId((ILogger)(object)Logger, order, ((paymentStatusResult?.Status?.ToLower() == "success") ? "Confirmed" : "Failed to confirm") + " payment for referenceId " + paymentReferenceId, Array.Empty<object>());
					processResult.Success = paymentStatusResult?.Status?.ToLower() == "success";
					transactionId = paymentStatusResult?.PaymentTransactionId;
					// Saved wallet details are kept while the status is "processing" or missing,
					// so RefundExistingPayment can find that attempt on the next wallet scan.
					if (ShouldClearOrderTransactionDetails(paymentStatusResult, isNativePayment))
					{
						clearOrderTransactionDetials = true;
					}
				}
			}
			catch (Exception ex)
			{
				processResult.Success = false;
				processResult.ErrorMessage = ex.Message;
				HandleException(ex);
			}
			finally
			{
				// A failed payment that got a reference id is voided remotely, and the user is
				// told its status failed.
				if (!processResult.Success && !string.IsNullOrEmpty(paymentReferenceId))
				{
					processResult.PaymentReferenceId = paymentReferenceId;
					Void(order.AdditionalData?.GetValue(_orderIdKey), paymentReferenceId, localInfo);
					_messageBox.Show(Resources.GetPaymentStatusFailedOrTimedOut);
				}
				if (processResult.Success)
				{
					processResult.PaymentReferenceId = paymentReferenceId;
					string paymentTransactionId = transactionId;
					if (transactionId == null)
					{
						paymentTransactionId = paymentStatusResponse?.PaymentTransactionId;
					}
					processResult.PaymentTransactionId = paymentTransactionId;
					processResult.TipAmount = tipAmount;
					processResult.UserAsQRCode = qrCode;
					processResult.UserEmail = email;
					processResult.PaymentType = paymentType;
					processResult.CardType = GetCardType(cardType);
				}
				// Once the outcome is final, the saved wallet details are cleared from memory at
				// once and from the client on a background task.
				if (clearOrderTransactionDetials && isNativePayment)
				{
					ClearOrderTransactionDetails(order, isBackground: true);
				}
			}
			return processResult;
		}

		/// <summary>
		/// Maps the card code from the post response to CardType, ignoring case. "JCB" and "JBC"
		/// both give JCB, and blank or unlisted codes give Unknown. For example, "vic" becomes
		/// Visa, whose text "Visa" ApplyPayment appends and the card-type tender match searches
		/// for.
		/// </summary>
		private Syrator.Credit.CardType GetCardType(string cardTypeText)
		{
			Syrator.Credit.CardType cardType = Syrator.Credit.CardType.Unknown;
			if (string.IsNullOrWhiteSpace(cardTypeText))
			{
				return cardType;
			}
			switch (cardTypeText.ToUpper())
			{
			case "VIC":
				cardType = Syrator.Credit.CardType.Visa;
				break;
			case "MCC":
				cardType = Syrator.Credit.CardType.MasterCard;
				break;
			case "AXC":
				cardType = Syrator.Credit.CardType.AmericanExpress;
				break;
			case "DCC":
				cardType = Syrator.Credit.CardType.Discover;
				break;
			case "NVC":
				cardType = Syrator.Credit.CardType.Novus;
				break;
			case "JCB":
				cardType = Syrator.Credit.CardType.JCB;
				break;
			case "JBC":
				cardType = Syrator.Credit.CardType.JCB;
				break;
			default:
				cardType = Syrator.Credit.CardType.Unknown;
				break;
			}
			return cardType;
		}

		/// <summary>
		/// True only for a native payment whose status is non-empty and not "processing" in any
		/// letter case.
		/// </summary>
		private bool ShouldClearOrderTransactionDetails(PaymentStatusResult statusResult, bool isNativePayment)
		{
			bool isClearRequired = false;
			if (isNativePayment && statusResult != null && !string.IsNullOrEmpty(statusResult.Status) && statusResult.Status.ToLower() != "processing")
			{
				isClearRequired = true;
			}
			return isClearRequired;
		}

		/// <summary>
		/// Request info built from the order's id string, passed to every Fenletec client call.
		/// </summary>
		private LocalRequestInfo GetLocalInfo(Order order)
		{
			return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));
		}

		/// <summary>
		/// Reads the JSON saved by SaveOrderTransactionDetails, asks for payment statuses for its
		/// PaymentDate, and refunds the entry whose TransactionNumber matches when it reports
		/// success. The saved details are then cleared whenever a transaction number was present,
		/// refunded or not. All errors are logged and swallowed, so the new post still goes ahead.
		/// </summary>
		private void RefundExistingPayment(Order order, LocalRequestInfo localInfo)
		{
			try
			{
				string additionalData = order?.AdditionalData?.GetValue(FenletecHelper.GetFieldName(FenletecField.ExistingPayRequest));
				if (!string.IsNullOrEmpty(additionalData))
				{
					FenletecPaymentData existingRequest = JsonConvert.DeserializeObject<FenletecPaymentData>(additionalData);
					if (existingRequest != null && !string.IsNullOrEmpty(existingRequest.TransactionNumber))
					{
						List<GetPaymentStatusResponse> statusResponses = _windowControllerWrapper.PerformWaitAction<List<GetPaymentStatusResponse>>(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _fenletecPaymentProvider.FenletecClient.GetPaymentStatus(existingRequest.PaymentDate, localInfo));
						if (statusResponses != null && statusResponses.Count > 0)
						{
							// Exact, case-sensitive match on the saved transaction number.
							GetPaymentStatusResponse paymentResponse = statusResponses.Where((GetPaymentStatusResponse x) => x.TransactionNumber.Equals(existingRequest.TransactionNumber)).FirstOrDefault();
							if (paymentResponse != null && paymentResponse?.Status?.ToLower() == "success")
							{
								((ILogger)Logger).LogInformation($"OrderId: {order.Id}  payment has been found for PaymentReferenceID {paymentResponse.PaymentReferenceId}. " + "TransactionNumber for this transaction is " + existingRequest.TransactionNumber, Array.Empty<object>());
								RefundPaymentResponse refundResponse = _windowControllerWrapper.PerformWaitAction<RefundPaymentResponse>(Pos.Loyalty.Fenletec.Properties.Resources.ContactingFenletec, () => _fenletecPaymentProvider.FenletecClient.RefundPayment(paymentResponse.PaymentReferenceId, localInfo));
								if (refundResponse != null)
								{
									if (refundResponse?.Status?.ToLower() == "refunded")
									{
										((ILogger)Logger).LogInformation($"OrderId:  {order.Id}  payment has been refunded successfully for PaymentReferenceID {paymentResponse.PaymentReferenceId}. " + "TransactionNumber for this transaction is " + existingRequest.TransactionNumber, Array.Empty<object>());
									}
									else
									{
										ILogger<FenletecExternalPaymentProvider> logger = Logger;
										if (logger != null)
										{
											((ILogger)logger).LogInformation($"OrderId: {order.Id}  payment refund has been failed wtih status {refundResponse?.Status}" + $" for PaymentReferenceID {paymentResponse.PaymentReferenceId}. " + "TransactionNumber for this transaction is " + existingRequest.TransactionNumber, Array.Empty<object>());
										}
									}
								}
							}
						}
						ClearOrderTransactionDetails(order, isBackground: false);
					}
				}
			}
			catch (Exception ex)
			{
				LogError(ex, "Pos.ExternalPayments.Fenletec.RefundExistingPayment()");
			}
		}

		/// <summary>
		/// LoyaltyException is rethrown unchanged, NotSupportedException is wrapped in a
		/// LoyaltyException and thrown, and anything else is only logged. Callers depend on this to
		/// turn most failures into quiet returns.
		/// </summary>
		private void HandleException(Exception exception)
		{
			if (exception is LoyaltyException)
			{
				LogError(exception);
				throw exception;
			}
			if (exception is NotSupportedException)
			{
				LoyaltyException loyaltyException = new LoyaltyException(exception.Message, exception);
				LogError(loyaltyException);
				throw loyaltyException;
			}
			LogError(exception);
		}

		/// <summary>
		/// CallerMemberName fills in the calling method's name when none is passed.
		/// </summary>
		private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
		{
			ILogger<FenletecExternalPaymentProvider> logger = Logger;
			if (logger != null)
			{
				logger.LogError(exception, "Fenletec payment error in " + callingMethod, Array.Empty<object>());
			}
		}

		/// <summary>
		/// Matches the stored FenletecPaymentType values for the two wallets; IsNativePaymentQrCode
		/// below does the same for scanned QR types.
		/// </summary>
		private bool IsNativePaymentType(FenletecPaymentType paymentType)
		{
			bool isPaymentTypeNative = false;
			if (paymentType == FenletecPaymentType.ApplePay || paymentType == FenletecPaymentType.PaypalCI)
			{
				isPaymentTypeNative = true;
			}
			return isPaymentTypeNative;
		}

		private bool IsNativePaymentQrCode(QRCodeType qRCode)
		{
			bool isPaymentQRCodeNative = false;
			if (qRCode == QRCodeType.ApplePay || qRCode == QRCodeType.PaypalCI)
			{
				isPaymentQRCodeNative = true;
			}
			return isPaymentQRCodeNative;
		}

		/// <summary>
		/// Replaces any earlier record with this attempt's transaction number, QR text, payment
		/// type and UTC time. It saves the record through the client interface and adds it to the
		/// in-memory order so RefundExistingPayment can read it. Errors are only logged.
		/// </summary>
		private void SaveOrderTransactionDetails(Order order, string transactionNnumber, string qrCode, string paymentType)
		{
			try
			{
				ClearOrderTransactionDetails(order, isBackground: false);
				FenletecPaymentData paymentData = new FenletecPaymentData
				{
					TransactionNumber = transactionNnumber,
					UserAsQRCode = qrCode,
					PaymentType = paymentType,
					PaymentDate = DateTime.UtcNow
				};
				string serializedPaymentData = JsonConvert.SerializeObject((object)paymentData);
				_clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.ExistingPayRequest), serializedPaymentData);
				((List<NameValuePair>)(object)order.AdditionalData).Add(new NameValuePair(FenletecHelper.GetFieldName(FenletecField.ExistingPayRequest), serializedPaymentData));
				((ILogger)Logger).LogInformation($"OrderId: {order.Id} Transaction details have been Saved for QRCode {qrCode.ToString()}. " + "TransactionNumber for this transaction is " + transactionNnumber, Array.Empty<object>());
			}
			catch (Exception ex)
			{
				LogError(ex, "Pos.ExternalPayments.Fenletec.SaveOrderTransactionDetails()");
			}
		}

		/// <summary>
		/// Removes ExistingPayRequest from the in-memory order first, then from the client's saved
		/// data, inline or on a background task. Errors inside the background task are not caught
		/// by this method's handler.
		/// </summary>
		private void ClearOrderTransactionDetails(Order order, bool isBackground = false)
		{
			try
			{
				order.ClearAdditionalDataValue(FenletecHelper.GetFieldName(FenletecField.ExistingPayRequest));
				if (isBackground)
				{
					Task.Run(delegate
					{
						_clientInterface.ClearOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.ExistingPayRequest));
						((ILogger)Logger).LogInformation($"ClearOrderTransactionDetails() method Executed for Order ID= {order.Id} .", Array.Empty<object>());
					});
				}
				else
				{
					_clientInterface.ClearOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.ExistingPayRequest));
				}
			}
			catch (Exception ex)
			{
				LogError(ex, "Pos.ExternalPayments.Fenletec.ClearOrderTransactionDetails()");
			}
		}

		private void ClearExternalPaymentIdFromOrder(long orderId)
		{
			_clientInterface.ClearOrderAdditionalData(orderId, PaymentDeviceField.ExternalPaymentId.ToString());
		}
	}
}
