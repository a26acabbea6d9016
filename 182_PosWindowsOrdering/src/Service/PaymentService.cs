/*
 * Removes payments and deposits from an order. Each item goes to the handler for its tender type
 * before the removal is recorded through the client interface. RemoveDeposits and RemovePayments
 * first check every item and then remove the items one at a time, stopping at the first failure.
 * Items removed before a failure stay removed. A payment that came from a deposit is removed
 * through the deposit path. The card numbers for stored credit deposits are recovered through the
 * tokenization service.
 */
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Client.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Ordering.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using ExternalPaymentService = Payment.ExternalProcessor.IExternalPaymentService;

namespace Pos.Windows.Ordering.Service;

public class PaymentService : IPaymentService
{
	private readonly IClientInterface _clientInterface;

	private readonly Payment.Common.ICreditCardService _creditCardService;

	private readonly ExternalPaymentService _externalPaymentService;

	private readonly Payment.Common.IGiftCardService _giftCardService;

	private readonly Payment.IPaymentServiceRedirector _paymentServiceRedirector;

	private readonly ILocationSettings _settings;

	private readonly IState _state;

	private readonly ITokenizationService _tokenizationService;

	private ILogger<PaymentService> _logger;

	private readonly Payment.Common.Services.ContactlessPayment.IContactlessPaymentService _contactlessPaymentService;

	public PaymentService(IClientInterface clientInterface, Payment.IPaymentServiceRedirector paymentServiceRedirector, Payment.Common.IGiftCardService giftCardService, Payment.Common.ICreditCardService creditCardService, Payment.ExternalProcessor.IExternalPaymentService externalPaymentService, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
	{
		_clientInterface = clientInterface ?? throw new ArgumentNullException("clientInterface");
		_settings = clientInterface.Settings;
		_state = clientInterface.State;
		_paymentServiceRedirector = paymentServiceRedirector ?? throw new ArgumentNullException("paymentServiceRedirector");
		_giftCardService = giftCardService ?? throw new ArgumentNullException("giftCardService");
		_creditCardService = creditCardService ?? throw new ArgumentNullException("creditCardService");
		_externalPaymentService = externalPaymentService ?? throw new ArgumentNullException("externalPaymentService");
		// The tokenization service is built here with its own logger rather than passed in.
		_tokenizationService = new TokenizationService(loggerFactory.CreateLogger<TokenizationService>());
		_logger = loggerFactory.CreateLogger<PaymentService>();
		// Taken from the global provider and possibly null, so RemovePayment checks it before use.
		_contactlessPaymentService = Syrator.Services.ServiceProvider.Instance.GetService<Payment.Common.Services.ContactlessPayment.IContactlessPaymentService>();
	}

	/// <summary>
	/// Refuses a deposit that is already deleted, is a reversal, or is a cash deposit while the
	/// current job is table service with no cash transactions, each with a message. It also refuses
	/// when no adjustment till number can be obtained.
	/// </summary>
	private bool CanDeleteDeposit(OrderDeposit deposit, Pos.State.Order order)
	{
		if (deposit.Deleted)
		{
			PosClientMessageBox.Show(UserMessages.DepositAlreadyDeleted);
			return false;
		}
		if (deposit.IsReversal)
		{
			PosClientMessageBox.Show(UserMessages.CannotDeleteDepositRefund);
			return false;
		}
		Job job = _settings.Jobs.GetById(_clientInterface.CurrentEmployeeState.CurrentJob.JobId);
		Tender tender = _settings.Tenders.GetById(deposit.Payment.TenderId);
		if (job.IsTableService && tender.Type == TenderType.Cash && job.NoCashTransactions)
		{
			PosClientMessageBox.Show(string.Format(UserMessages.YourCurrentJobCannotProcessCashTransactions, job.Name));
			return false;
		}
		// The till number itself is discarded; RemoveDeposit asks for it again when it builds the
		// reversal.
		if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(deposit.Payment, order, out var _))
		{
			return false;
		}
		return true;
	}

	private bool CanDeletePayment(IPayment payment, Pos.State.Order order)
	{
		if (payment.Deleted)
		{
			PosClientMessageBox.Show(UserMessages.CannotRemoveDeletedPayments);
			return false;
		}
		if (payment.WasDeposit)
		{
			// Single throws unless exactly one deposit matches the payment's DepositId.
			if (!CanDeleteDeposit(order.Deposits.Single((OrderDeposit i) => i.Id == payment.DepositId), order))
			{
				return false;
			}
		}
		else if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(payment, order, out var _))
		{
			return false;
		}
		return true;
	}

	private CreditCard GetCreditCardFromDeposit(OrderDeposit deposit)
	{
		// Returns null when detokenizing fails. In that case TokenizationExecute has already shown
		// a message and left the card number null.
		string cardNumber = _tokenizationService.Detokenize(deposit.CreditCardToken);
		if (cardNumber == null)
		{
			return null;
		}
		CreditCardPayment creditCardPayment = deposit.Payment as CreditCardPayment;
		return new CreditCard(cardNumber, creditCardPayment.ExpirationDate);
	}

	/// <summary>
	/// Builds a reversing payment for the negated deposit amount that matches the tender type and
	/// records it through RemoveOrderDeposit. Any step that returns false stops the method before
	/// the order changes.
	/// </summary>
	private bool RemoveDeposit(OrderDeposit deposit, Pos.State.Order order)
	{
		Tender tender = _state.Tenders.GetById(deposit.Payment.TenderId);
		if (!OrderingFunctionHelper.ValidateTender(tender))
		{
			return false;
		}
		if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(deposit.Payment, order, out var tillNumber))
		{
			return false;
		}
		IPayment payment = null;
		// Example: a deposit of 25.00 gives a reversal amount of -25.00.
		decimal amount = decimal.MinusOne * deposit.Amount;
		if (tender != null)
		{
			switch (tender.Type)
			{
			case TenderType.Cash:
				// Cash, check and gift certificate reversals are built locally with id 0, no tip,
				// the business date, the current UTC time and the current employee.
				payment = new CashPayment(0, deposit.TenderId, tillNumber, amount, decimal.Zero, _state.BusinessDate, DateTime.UtcNow, _clientInterface.CurrentEmployeeId);
				break;
			case TenderType.Check:
			{
				// The original check number is copied so the reversal refers to the same check.
				string checkNumber = (deposit.Payment as CheckPayment).CheckNumber;
				payment = new CheckPayment(0, deposit.TenderId, tillNumber, amount, 0.0m, checkNumber, _state.BusinessDate, DateTime.UtcNow, _clientInterface.CurrentEmployeeId);
				break;
			}
			case TenderType.Credit:
			{
				CreditCardPayment creditCardPayment = (CreditCardPayment)deposit.Payment;
				CreditCard creditCard = GetCreditCardFromDeposit(deposit);
				if (creditCard == null)
				{
					PosClientMessageBox.Show(UserMessages.OrderStoredCardInvalid);
					return false;
				}
				if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(deposit.Payment, order, out tillNumber))
				{
					return false;
				}
				// The card processor performs the reversal; a null result aborts before the order
				// is touched.
				payment = _creditCardService?.RemoveDeposit(order, creditCard, creditCardPayment, amount, tender, _clientInterface as ClientInterface, tillNumber);
				if (payment == null)
				{
					return false;
				}
				break;
			}
			case TenderType.External:
				payment = _externalPaymentService?.RemoveDeposit((ExternalPayment)deposit.Payment, tender, tillNumber);
				if (payment == null)
				{
					return false;
				}
				break;
			case TenderType.GiftCard:
			{
				GiftCardPayment giftCardPayment = (GiftCardPayment)deposit.Payment;
				payment = _giftCardService?.RemoveDeposit(order, amount, tender, giftCardPayment, tillNumber, _clientInterface as ClientInterface);
				if (payment == null)
				{
					return false;
				}
				break;
			}
			case TenderType.GiftCertificate:
				payment = new GiftCertificatePayment(0, deposit.TenderId, tillNumber, amount, 0.0m, _state.BusinessDate, DateTime.UtcNow, _clientInterface.CurrentEmployeeId);
				break;
			default:
				// Tender types that are not handled throw instead of returning false.
				throw new NotSupportedException();
			}
		}
		try
		{
			// A ClientException is shown to the user and reported as a failure; other exceptions
			// propagate.
			_clientInterface.RemoveOrderDeposit(order, deposit.Id, payment);
		}
		catch (ClientException ex)
		{
			PosClientMessageBox.Show(ex.Message);
			return false;
		}
		return true;
	}

	public bool RemoveDeposits(IEnumerable<OrderDeposit> deposits, Pos.State.Order order)
	{
		int employeeId = PosWindowsClient.ClientInterface.CurrentEmployeeId;
		// The out parameter overwrites employeeId, and any non-zero result counts as denied.
		if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.DeleteDeposits, out employeeId) != 0)
		{
			return false;
		}
		// Every deposit is checked before any is removed, so a bad deposit later in the list stops
		// the whole batch up front.
		foreach (OrderDeposit deposit in deposits)
		{
			if (!CanDeleteDeposit(deposit, order))
			{
				return false;
			}
		}
		foreach (OrderDeposit deposit in deposits)
		{
			// Removal stops at the first failure; deposits already removed are not restored.
			if (!RemoveDeposit(deposit, order))
			{
				return false;
			}
		}
		return true;
	}

	private bool RemovePayment(IPayment payment, Pos.State.Order order)
	{
		if (payment.WasDeposit)
		{
			if (!RemoveDeposit(order.Deposits.Single((OrderDeposit i) => i.Id == payment.DepositId), order))
			{
				return false;
			}
		}
		else
		{
			Tender tender = _state.Tenders.GetById(payment.TenderId);
			if (!OrderingFunctionHelper.ValidateTender(tender))
			{
				return false;
			}
			if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(payment, order, out var tillNumber))
			{
				return false;
			}
			// The redirector is never null after construction, so only an explicit false from
			// VoidPayment aborts.
			if (tender.Type == TenderType.Credit || tender.Type == TenderType.PreAuth || tender.Type == TenderType.GiftCard || tender.Type == TenderType.HCCPreAuth)
			{
				if (_paymentServiceRedirector?.VoidPayment(order, tender, payment, tillNumber) == false)
				{
					return false;
				}
			}
			else if (tender.Type == TenderType.External)
			{
				bool removed = false;
				// The contactless path is used only when that service exists, is enabled and
				// recognises the payment. Otherwise the external refund runs, and a missing
				// external service yields false.
				if ((_contactlessPaymentService?.IsContactlessPaymentEnabled ?? false) && _contactlessPaymentService.IsContactlessPayment(payment))
				{
					removed = _contactlessPaymentService.RemovePayment(payment);
				}
				else
				{
					removed = _externalPaymentService?.Refund((ExternalPayment)payment, tender.RequiresAuthorization) ?? false;
				}
				if (!removed)
				{
					return false;
				}
			}
			else if (tender.Type == TenderType.HouseAccount && !HouseAccountService.RemoveSale(order.Id, payment.Id))
			{
				return false;
			}
			// The amount plus tip is captured before removal so the void receipt can show the
			// maximum gratuity.
			decimal maxGratuityAmount = payment.Amount + payment.TipAmount;
			bool isRefunded = false;
			try
			{
				// IsPaymentRefunded also clears the refund flag. When the flag was true, both the
				// client-side removal and the void print are skipped.
				isRefunded = IsPaymentRefunded(payment, order);
				if (!isRefunded)
				{
					_clientInterface.RemovePayment(order.Id, payment.Id, tillNumber);
				}
			}
			catch (ClientException ex)
			{
				PosClientMessageBox.Show(ex.Message);
				return false;
			}
			// A void slip is printed only for card, gift card or external payments from a credit
			// source, or for house account payments, and only when the local printer check passes.
			// Print errors are only logged because the payment is already gone.
			if (((payment.Source == PaymentSource.Credit && (payment.Type == PaymentType.CreditCard || payment.Type == PaymentType.GiftCard || payment.Type == PaymentType.External)) || payment.Type == PaymentType.HouseAccount) && OrderingUIHelper.CheckLocalPrinter())
			{
				try
				{
					if (!isRefunded)
					{
						OrderingPrintHelper.PrintPaymentVoid(order, payment, maxGratuityAmount);
					}
				}
				catch (Exception ex2)
				{
					_logger.LogCritical(ex2, "error");
				}
			}
		}
		return true;
	}

	public bool RemovePayments(IEnumerable<IPayment> payments, Pos.State.Order order)
	{
		// Closed orders are rejected before any payment is checked.
		if (order.Closed)
		{
			PosClientMessageBox.Show(UserMessages.CannotRemovePaymentsFromClosedOrder);
			return false;
		}
		foreach (IPayment payment in payments)
		{
			if (!CanDeletePayment(payment, order))
			{
				return false;
			}
		}
		// Same pattern as RemoveDeposits: all payments are checked first, then removed in order
		// until one fails.
		foreach (IPayment payment in payments)
		{
			if (!RemovePayment(payment, order))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Parses the order's retail line item refund value as a boolean. On a successful parse the key
	/// is cleared so the flag applies only once. Example: "True" returns true and clears the key,
	/// while a missing value or "abc" returns false and leaves it. An exception is logged, and
	/// whatever value was already parsed is returned.
	/// </summary>
	private bool IsPaymentRefunded(IPayment payment, Pos.State.Order order)
	{
		bool isParsed = false;
		try
		{
			if (bool.TryParse(order?.AdditionalData?.GetValue(PaymentDeviceField.RetailLineItemRefundQuantities.ToString()), out isParsed))
			{
				order?.ClearAdditionalDataValue(PaymentDeviceField.RetailLineItemRefundQuantities.ToString());
				_logger.LogInformation($"{"IsPaymentRefunded"}() - For Order: {order.Id}, Payment: {payment.Id}, {"isItemBasedRefund"}: {isParsed}");
			}
		}
		catch (Exception ex)
		{
			_logger.LogError(ex, $"{"IsPaymentRefunded"}() - {ex.Message} For Order: {order.Id}, Payment: {payment.Id}");
		}
		return isParsed;
	}
}
