/*
 * Declares the option flags and the contract an external loyalty provider fulfils for orders. The
 * contract covers customer lookup and account activation, and checks for closing, reopening and
 * modifying an order. It also covers receipt output and voiding of rewards and card activations.
 * The Options value tells callers which optional behaviors the provider supports.
 */
using Syrator.Credit;
using Pos.State;
using System.Collections.Generic;

namespace Pos.Loyalty.Core
{
	/// <summary>
	/// The Flags attribute lets members combine. None is implicitly 0, and for example Loyalty |
	/// EnableLookup gives 0x14, which HasFlag tests bit by bit.
	/// </summary>
	[System.Flags]
	public enum ExternalLoyaltyProviderOptions
	{
		None,
		HasCustomRedemptionPrompt = 0x1,
		RequiresCustomer = 0x2,
		EnableLookup = 0x4,
		HandlesGiftCardTransactions = 0x8,
		Loyalty = 0x10,
		SupportsLayaway = 0x20,
		EnforceTender = 0x40,
		CardlessLoyalty = 0x80
	}

	public interface IExternalLoyaltyProvider
	{
		/// <summary>
		/// Can the "Customer Lookup In Progress..." indicator be closed via hardware button?
		/// </summary>
		bool CanCancelGetCustomerInformation { get; }

		/// <summary>
		/// Does modifying an order cause all redemptions to be removed?
		/// </summary>
		bool ModifyRedemptionsWhenOrderModified { get; }

		bool IsSameAsGiftCardProvider { get; }

		bool SupportsEnterLoyaltyCodeCommand { get; }

		ExternalLoyaltyProviderOptions Options { get; }

		void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order);

		bool CanCloseOrder(Order order);

		void RemoveCustomerFromOrder(Order order);

		void CloseOrder(Order order);

		string GetOrderLabel(Order order);

		PrintJob GetReceiptSummary(Order order);

		bool LookupCustomer(Order order);

		bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true);

		bool ModifyOrder(Order order);

		bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true);

		void ReopenOrder(Order order);

		void VoidActivateCard(IGiftCard card, Order order);

		void VoidRewards(Order order, IEnumerable<int> orderDiscountIds);
	}
}
