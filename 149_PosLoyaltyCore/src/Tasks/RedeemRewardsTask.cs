/*
 * Runs reward redemption for an order through the external loyalty provider. Unless the provider
 * has its own prompt, the cashier is first asked for a card or account number. The provider then
 * redeems only if it implements IRewardsRedeemableLoyalty. Loyalty errors are shown to the user
 * and reported as failure.
 */
using Pos.Loyalty.Core.Properties;
using Pos.State;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Core.Tasks
{
	public class RedeemRewardsTask
	{
		private readonly IExternalLoyaltyProvider _externalLoyaltyProvider;
		private readonly IOrderingFunctionHelper _orderingFunctionHelper;
		/// <summary>
		/// Maximum length accepted by the keyboard prompt for the card or account code.
		/// </summary>
		private const int _codeMaxLength = 30;

		public RedeemRewardsTask(IExternalLoyaltyProvider externalLoyaltyProvider, IOrderingFunctionHelper orderingFunctionHelper)
		{
			this._externalLoyaltyProvider = Guard.ArgumentNotNull(externalLoyaltyProvider, nameof(externalLoyaltyProvider));
			this._orderingFunctionHelper = Guard.ArgumentNotNull(orderingFunctionHelper, nameof(orderingFunctionHelper));
		}

		public FunctionResult Execute(Order order)
		{
			if (order == null)
				return FunctionResult.Failure;

			LoyaltyAccountInfo accountInfo = null;

			if (!this._externalLoyaltyProvider.Options.HasFlag(ExternalLoyaltyProviderOptions.HasCustomRedemptionPrompt))
			{
				string customCode = string.Empty;

				// Prefills the prompt with the assigned customer's account number; otherwise the
				// prompt starts empty.
				if (order.CustomerAssigned && !string.IsNullOrEmpty(order.CustomerAccountNumber))
				{
					customCode = order.CustomerAccountNumber;
				}

				// Cancelling the prompt or confirming an empty entry returns Failure before the
				// provider is called.
				if (this._orderingFunctionHelper.GetKeyboardText(Properties.Resources.SwipeScanOrEnterCardNumber, customCode, _codeMaxLength, out customCode) == false || string.IsNullOrEmpty(customCode))
					return FunctionResult.Failure;

				accountInfo = LoyaltyAccountInfo.FromAccountNumber(customCode);
			}

			// A provider that doesn't implement IRewardsRedeemableLoyalty is skipped and the
			// result is still Success. accountInfo stays null when the provider has its own
			// prompt.
			try
			{
				(this._externalLoyaltyProvider as IRewardsRedeemableLoyalty)?.RedeemRewards(order, accountInfo);
			}
			catch (LoyaltyException e)
			{
				// Only LoyaltyException is handled here; any other exception propagates to the
				// caller.
				PosClientMessageBox.Show(e.Message, PosClientMessageBox.MessageButtons.OK);
				return FunctionResult.Failure;
			}

			return FunctionResult.Success;
		}
	}
}
