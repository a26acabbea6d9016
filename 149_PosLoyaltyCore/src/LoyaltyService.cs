using System.Collections.Generic;
using System.Linq;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Loyalty.Core.Interfaces;
using Pos.Loyalty.Core.Models;
using Pos.Loyalty.Core.Tasks;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Core
{
	/// <summary>
	/// The point of sale's loyalty front door (registered by the ordering registrar): Initialize
	/// loads the configured outside provider through ExternalLoyaltyProviderFactory, and each call is
	/// passed on to it. With no outside provider (None, Syrator's own, or one that cannot be loaded)
	/// the calls do nothing and the checks answer as if no loyalty were in the way.
	/// </summary>
	public class LoyaltyService : ILoyaltyService
	{
		private readonly ILogger<LoyaltyService> _logger;
		private readonly IGiftCardService _giftCardService;
		private readonly IOrderingFunctionHelper _orderingFunctionHelper;
		private readonly IOrderingValidationHelper _orderingValidationHelper;
		private readonly IPaymentDeviceService _paymentDeviceService;
		private IExternalLoyaltyProvider _provider;

		public LoyaltyService(ILoggerFactory loggerFactory, IGiftCardService giftCardService, IOrderingFunctionHelper orderingFunctionHelper,
			IOrderingValidationHelper orderingValidationHelper, IPaymentDeviceService paymentDeviceService)
		{
			_logger = loggerFactory?.CreateLogger<LoyaltyService>();
			_giftCardService = giftCardService;
			_orderingFunctionHelper = orderingFunctionHelper;
			_orderingValidationHelper = orderingValidationHelper;
			_paymentDeviceService = paymentDeviceService;
		}

		public bool? AllowSyratorCustomerUsage { get; private set; }

		public bool IsSameAsGiftCardProvider => _provider?.IsSameAsGiftCardProvider ?? false;

		/// <summary>
		/// Lower case, as the factory gives it; null until Initialize.
		/// </summary>
		public string LoyaltyProviderName { get; private set; }

		public bool ModifyRedemptionsWhenOrderModified => _provider?.ModifyRedemptionsWhenOrderModified ?? false;

		public bool SupportsEnterLoyaltyCodeCommand => _provider?.SupportsEnterLoyaltyCodeCommand ?? false;

		public bool SupportsPaymentDeviceLookup => _provider is IPaymentDeviceLookupSupportedLoyalty;

		public void Initialize()
		{
			LoyaltyProviderName = ExternalLoyaltyProviderFactory.GetLoyaltyProviderName();
			// Asked with the settings' own spelling: the migrated loyalty types match case by case.
			AllowSyratorCustomerUsage = ExternalLoyaltyProviderFactory.GetAllowSyratorCustomerUsage(
				Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>().GetLoyaltyProviderName(PosWindowsClient.ClientInterface));
			_provider = ExternalLoyaltyProviderFactory.CreateExternalLoyaltyProvider(_orderingFunctionHelper);
			_logger?.LogInformation("Loyalty provider '" + LoyaltyProviderName + "': " + (_provider?.GetType().FullName ?? "no outside provider"));
		}

		public bool UsingExternalLoyaltyProvider() => _provider != null;

		public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order) => _provider?.ActivateAccount(accountInfo, order);

		public bool CanCloseOrder(Order order) => _provider?.CanCloseOrder(order) ?? true;

		public void CloseOrder(Order order) => _provider?.CloseOrder(order);

		/// <summary>
		/// Online orders are closed on the provider's side only by providers that take them
		/// (IOnlineOrderLoyalty).
		/// </summary>
		public void AutoCloseWebOrder(Order order)
		{
			if (_provider is IOnlineOrderLoyalty)
			{
				_provider.CloseOrder(order);
			}
		}

		public void CloseAppleVASLoyaltyOrder(Order order, bool isTransRequestSuccess) =>
			(_provider as ICloseAppleVASLoyaltyProvider)?.CloseAppleVASLoyaltyOrder(order, isTransRequestSuccess);

		public AppleVasProcessLoyaltyResponse ProcessAppleVasLoyalty(AppleVasLoyaltyData appleVasLoyaltyData, Order order) =>
			(_provider as IAppleVASLoyaltyProvider)?.ProcessAppleVasLoyalty(appleVasLoyaltyData, order);

		public string GetLoyaltyToken(string accountNumber, long orderId) =>
			(_provider as IAppleVASLoyaltyProvider)?.GetLoyaltyToken(accountNumber, orderId);

		/// <summary>
		/// The customer's account number is the loyalty account the provider knows; none without
		/// an outside provider.
		/// </summary>
		public string GetLoyaltyAccountNumber(string customerAccountNumber) => _provider == null ? null : customerAccountNumber;

		public string GetOrderLabel(Order order) => _provider?.GetOrderLabel(order);

		public PrintJob GetReceiptSummary(Order order) => _provider?.GetReceiptSummary(order);

		public bool ShowGiftCardBalance(Order order) =>
			(_provider as IGiftCardLoyalty)?.CheckGiftCardBalance(order, _giftCardService, _orderingFunctionHelper, _orderingValidationHelper, _paymentDeviceService) ?? false;

		public bool LookupCustomer(Order order) => _provider?.LookupCustomer(order) ?? false;

		public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo) => _provider?.LookupCustomer(order, accountInfo) ?? false;

		public bool ModifyOrder(Order order) => _provider?.ModifyOrder(order) ?? false;

		public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true) =>
			_provider?.ProcessLoyaltyAccountData(order, accountData, showMessage) ?? false;

		public FunctionResult RedeemRewards(Order order)
		{
			if (!(_provider is IRewardsRedeemableLoyalty))
			{
				return FunctionResult.Failure;
			}

			return new RedeemRewardsTask(_provider, _orderingFunctionHelper).Execute(order);
		}

		public void RemoveCustomerFromOrder(Order order) => _provider?.RemoveCustomerFromOrder(order);

		public void ReopenOrder(Order order) => _provider?.ReopenOrder(order);

		/// <summary>
		/// The provider replaces a card given the old and the new one (IGiftCardLoyalty), which
		/// an order alone does not name, so no card is replaced here.
		/// </summary>
		public bool ReplaceCard(Order order) => false;

		public void VoidActivateCard(IGiftCard card, Order order) => _provider?.VoidActivateCard(card, order);

		public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds) => _provider?.VoidRewards(order, orderDiscountIds);

		/// <summary>
		/// Takes the provider's discounts and its customer off the order, where the provider
		/// cleans up (ILoyaltyCleanupManager).
		/// </summary>
		public void LoyaltyCleanupFromOrder(Order order)
		{
			if (!(_provider is ILoyaltyCleanupManager cleanupManager) || order == null)
			{
				return;
			}

			var discountIds = new IdList();
			foreach (var discount in order.Discounts.Where(d => !d.Deleted && d.Source == DiscountSource.LoyaltyAward))
			{
				discountIds.Add(discount.Id);
			}

			cleanupManager.CleanupDiscountsFromOrder(order, discountIds);
			cleanupManager.CleanupCustomerFromOrder(order);
		}
	}
}
