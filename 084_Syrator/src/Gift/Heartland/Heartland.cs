/*
 * Maps gift-card operations onto a stored-value processor base class and copies each service reply
 * into the caller's GiftCardTransactionInfo. Balance, Issue and Sale call base helpers and copy
 * the authorization code, gateway transaction id and balance from the returned result. Refund and
 * Reload build an add-value request themselves and pass MakeRequest two callbacks: one fills in
 * the outgoing transaction, the other parses the typed response. VoidIssue, VoidReload and
 * VoidSale share one reversal path keyed by the stored reference number, while the other
 * operations throw NotSupportedException. Every implemented operation returns true.
 */
using System;
using Syrator.Credit;
using Syrator.Payment.Heartland.HeartlandWebService;
using Syrator.StoredValue.Heartland;
using Microsoft.Extensions.Logging;
using ConnectionProperties = Syrator.Credit.ConnectionProperties;
using HeartlandConnectionProperties = Syrator.Payment.Heartland.HeartlandConnectionProperties;

namespace Syrator.Gift.Heartland
{
	public class Heartland : PorticoStoredValueProcessor, IProcessGiftCards
	{
		/// <summary>
		/// Used only for debug tracing in LogMethodInfo. It is null when no factory is supplied, so
		/// every use goes through ?.
		/// </summary>
		readonly ILogger<Heartland> _logger;

		/// <summary>
		/// A null factory yields a null logger for the base as well, instead of throwing here.
		/// </summary>
		public Heartland(ILoggerFactory loggerFactory) : base(loggerFactory?.CreateLogger<Heartland>())
		{
			_logger = loggerFactory?.CreateLogger<Heartland>();
		}

		public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			IGiftCard card, GiftCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(Balance), merchantAccountType, connectionProperties, transactionInfo);
			// The cast throws InvalidCastException if the caller passes connection properties of a
			// different concrete type; every operation here that reaches the service uses the same
			// cast.
			var result = GetGiftCardBalance(merchantAccountType, (HeartlandConnectionProperties)connectionProperties, card);
			// If the service returned no balance, transactionInfo.Balance keeps whatever value it
			// already held.
			if (result.Balance.HasValue)
			{
				transactionInfo.Balance = result.Balance.Value;
			}
			return true;
		}

		public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
		{
			throw new NotSupportedException();
		}

		public string[] FormatCustomDisplayIntoIndividualLines(string output)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Base-class hook, so errors raised in the shared request code surface to gift-card
		/// callers as GiftCardException.
		/// </summary>
		protected override Exception CreateException(string message)
		{
			return new GiftCardException(message);
		}

		public string GetTranslatedCardNumber(IGiftCard card)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reports every optional feature as unavailable, whatever option is asked for.
		/// </summary>
		public bool HasOption(GiftProcessorOptions option)
		{
			return false;
		}

		public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber, decimal purchaseAmount,
			IGiftCard card, GiftCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(Issue), merchantAccountType, connectionProperties, transactionInfo);
			var result = ActivateGiftCard(merchantAccountType, (HeartlandConnectionProperties)connectionProperties, card, purchaseAmount, false);
			transactionInfo.AuthorizationCode = result.AuthorizationCode;
			transactionInfo.MaskedCardNumber = card.Number;
			// This gateway transaction id is what VoidInternal later sends to reverse the issue.
			transactionInfo.ReferenceNumber = result.GatewayTransactionId;
			if (result.Balance.HasValue)
			{
				transactionInfo.Balance = result.Balance.Value;
			}
			return true;
		}

		public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			DateTime businessDate,
			string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo,
			out decimal authorizedAmount)
		{

			LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
			authorizedAmount = default(decimal);

			// A refund is sent as an add-value request with a negated amount. For example,
			// purchaseAmount 25.00 goes out as Amt = -25.00.
			Action<PosRequestVer10Transaction> addTransaction = transaction =>
			{
				transaction.ItemElementName = ItemChoiceType1.GiftCardAddValueReq;
				transaction.Item = new PosGiftCardAddValueReqType
				{
					Block1 = new GiftCardAddValueReqBlock1Type
					{
						Amt = -purchaseAmount,
						CardData = CreateCardData(card),
						CurrencySpecified = false,
					}
				};
			};

			// A C# lambda cannot assign an out parameter, so the callback writes this local and
			// the value is copied to authorizedAmount once MakeRequest returns.
			var tempAuthorizedAmount = default(decimal);
			Action<PosResponse> parseTransaction = response =>
			{
				var transactionResponse = (PosGiftCardAddValueRspType)response.Ver10.Transaction.Item;
				// Any nonzero response code throws with the service's text before transactionInfo
				// is changed, so a failed refund leaves the caller's info untouched.
				if (transactionResponse.RspCode != 0)
				{
					throw new GiftCardException(transactionResponse.RspText);
				}
				// The reported authorized amount is negative. For example, refunding 25.00 yields
				// authorizedAmount = -25.00, not the card's new balance.
				tempAuthorizedAmount = -purchaseAmount;
				transactionInfo.AuthorizationCode = transactionResponse.AuthCode;
				transactionInfo.ReferenceNumber = response.Ver10.Header.GatewayTxnId.ToString();
				transactionInfo.MaskedCardNumber = card.Number;

				// The balance is copied only when the response flags it as present; otherwise the
				// serializer's default value would overwrite transactionInfo.Balance.
				if (transactionResponse.BalanceAmtSpecified)
				{
					transactionInfo.Balance = transactionResponse.BalanceAmt;
				}
			};

			MakeRequest(merchantAccountType, (HeartlandConnectionProperties)connectionProperties, addTransaction,
				ItemChoiceType2.GiftCardAddValueRsp, parseTransaction);

			authorizedAmount = tempAuthorizedAmount;
			return true;
		}

		public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber, decimal purchaseAmount, IGiftCard card,
			GiftCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(Reload), merchantAccountType, connectionProperties, transactionInfo);
			// Sends the same add-value request as Refund, but with the positive amount. For
			// example, purchaseAmount 10.00 adds 10.00 to the card.
			Action<PosRequestVer10Transaction> addTransaction = transaction =>
			{
				transaction.ItemElementName = ItemChoiceType1.GiftCardAddValueReq;
				transaction.Item = new PosGiftCardAddValueReqType
				{
					Block1 = new GiftCardAddValueReqBlock1Type
					{
						Amt = purchaseAmount,
						CardData = CreateCardData(card),
						CurrencySpecified = false,
					}
				};
			};

			// Same parsing as in Refund, except that no authorized amount is reported back to the
			// caller.
			Action<PosResponse> parseTransaction = response =>
			{
				var transactionResponse = (PosGiftCardAddValueRspType)response.Ver10.Transaction.Item;
				if (transactionResponse.RspCode != 0)
				{
					throw new GiftCardException(transactionResponse.RspText);
				}
				transactionInfo.AuthorizationCode = transactionResponse.AuthCode;
				transactionInfo.ReferenceNumber = response.Ver10.Header.GatewayTxnId.ToString();
				transactionInfo.MaskedCardNumber = card.Number;

				if (transactionResponse.BalanceAmtSpecified)
				{
					transactionInfo.Balance = transactionResponse.BalanceAmt;
				}
			};

			MakeRequest(merchantAccountType, (HeartlandConnectionProperties)connectionProperties, addTransaction,
				ItemChoiceType2.GiftCardAddValueRsp, parseTransaction);

			return true;
		}

		public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			DateTime businessDate,
			string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo,
			out decimal authorizedAmount)
		{
			LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
			// The authorized amount comes from the service result rather than from purchaseAmount,
			// so callers should read the out value.
			var result = ExecuteGiftCardSale(merchantAccountType, (HeartlandConnectionProperties)connectionProperties, card, purchaseAmount, false);
			transactionInfo.AuthorizationCode = result.AuthorizationCode;
			transactionInfo.MaskedCardNumber = card.Number;
			transactionInfo.ReferenceNumber = result.GatewayTransactionId;
			if (result.Balance.HasValue)
			{
				transactionInfo.Balance = result.Balance.Value;
			}
			authorizedAmount = result.AuthorizedAmount;
			return true;
		}

		/// <summary>
		/// Cash-out itself is unsupported, so there is nothing for this method to void.
		/// </summary>
		public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Common reversal path for issue, reload and sale voids. It identifies the original
		/// operation only by transactionInfo.ReferenceNumber, so that value must already hold the
		/// gateway id written by the earlier call.
		/// </summary>
		bool VoidInternal(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber, decimal amount, GiftCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(VoidInternal), merchantAccountType, connectionProperties, transactionInfo);
			ExecuteGiftCardReversal(merchantAccountType, (HeartlandConnectionProperties)connectionProperties, amount, transactionInfo.ReferenceNumber);
			return true;
		}

		public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber, decimal purchaseAmount,
			IGiftCard card, GiftCardTransactionInfo transactionInfo)
		{
			return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
		}

		public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
		{
			// Refunds cannot be voided through this class. To undo a refund, the caller would need
			// a separate operation such as Reload.
			throw new NotSupportedException();
		}

		public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
		{
			return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
		}

		public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber, IGiftCard card, decimal purchaseAmount,
			GiftCardTransactionInfo transactionInfo)
		{
			return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
		}

		/// <summary>
		/// Called at the start of each implemented operation, before any request is sent.
		/// </summary>
		void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType,
			ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
		{
			// Runs only when a logger exists. The merchant type, the connection settings JSON and
			// the terminal id are interpolated into the message text itself, and methodName fills
			// the {methodName} placeholder.
			_logger?.LogDebug(
				"Beginning logic for {methodName}: " +
				$"\n Merchant Account Type: {merchantAccountType}" +
				$"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
				$"\n Gift Transaction Info: {transactionInfo.TerminalId}",
				methodName, transactionInfo?.TerminalTransactionNumber);
		}
	}
}
