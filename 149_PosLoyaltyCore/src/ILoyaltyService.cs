/*
 * Declares the loyalty service that callers use for loyalty work on an order. It covers setup, and
 * customer lookup by account info, raw account data or Apple VAS data. It also covers reward
 * redemption and voiding, gift card balance and replacement, and the steps that close, reopen,
 * modify and clean up an order. Several members share their signatures with
 * IExternalLoyaltyProvider, IAppleVASLoyaltyProvider and ICloseAppleVASLoyaltyProvider, so the
 * service's surface spans those provider contracts.
 */
using System.Collections.Generic;
using Syrator.Credit;
using Pos.Loyalty.Core.Models;
using Pos.State;
using Pos.Windows.Common;

namespace Pos.Loyalty.Core
{
	public interface ILoyaltyService
	{
		/// <summary>
		/// Nullable, so callers must handle a missing value in addition to true and false.
		/// </summary>
		bool? AllowSyratorCustomerUsage { get; }

		bool IsSameAsGiftCardProvider { get; }

		string LoyaltyProviderName { get; }

		bool ModifyRedemptionsWhenOrderModified { get; }

		bool SupportsEnterLoyaltyCodeCommand { get; }

		bool SupportsPaymentDeviceLookup { get; }

		void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order);

		bool CanCloseOrder(Order order);

		void CloseOrder(Order order);

		void CloseAppleVASLoyaltyOrder(Order order, bool isTransRequestSuccess);

		string GetLoyaltyAccountNumber(string customerAccountNumber);

		string GetLoyaltyToken(string accountNumber, long orderId);

		string GetOrderLabel(Order order);

		PrintJob GetReceiptSummary(Order order);

		void Initialize();

		bool ShowGiftCardBalance(Order order);

		bool LookupCustomer(Order order);

		bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo);

		bool ModifyOrder(Order order);

		bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true);

		AppleVasProcessLoyaltyResponse ProcessAppleVasLoyalty(AppleVasLoyaltyData appleVasLoyaltyData, Order order);

		/// <summary>
		/// Unlike the void IRewardsRedeemableLoyalty.RedeemRewards, this returns a FunctionResult,
		/// so the caller learns whether redemption went through.
		/// </summary>
		FunctionResult RedeemRewards(Order order);

		/// <summary>
		/// IMPORTANT: Only use this if there is no way to void all discounts (see <see cref="IExternalLoyaltyProvider.VoidRewards(Order, IEnumerable{int})"/>),
		/// if the <see cref="IExternalLoyaltyProvider.ModifyRedemptionsWhenOrderModified"/> flag is False,
		///	or if <see cref="ModifyOrder(Order)"/> should remove the removed customer as well.
		/// </summary>
		void RemoveCustomerFromOrder(Order order);

		void ReopenOrder(Order order);

		bool ReplaceCard(Order order);

		void VoidActivateCard(IGiftCard card, Order order);

		void VoidRewards(Order order, IEnumerable<int> orderDiscountIds);

		void AutoCloseWebOrder(Order order);

		bool UsingExternalLoyaltyProvider();

		void LoyaltyCleanupFromOrder(Order order);
	}
}
