using System;
using System.Linq;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Paytronix.Handlers.Response;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Loyalty.Paytronix.Properties;
using Pos.Ordering;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Exceptions;

namespace Pos.Loyalty.Paytronix.Handlers.Redeem
{
    /// <summary>
    /// Handles all redemption transactions between bic pos and paytronix server
    /// </summary>
    public class PaytronixLoyaltyRedemptionHandler : IPaytronixLoyaltyRedemptionHandler
    {
        private const string ErrorPrefix = "Paytronix is currently unavailable:\n";
        private IClientInterface _clientInterface;
        private readonly IPaytronixLogger _logger;
        private readonly IPaytronixLoyaltyCaller _paytronixLoyaltyCaller;
        private readonly IPaytronixLoyaltyWindowController _paytronixLoyaltyWindowController;
        private readonly IPaytronixLoyaltyMessageBox _paytronixLoyaltyMessageBox;

        public PaytronixLoyaltyRedemptionHandler(IClientInterface clientInterface, IPaytronixLogger logger, IPaytronixLoyaltyCaller paytronixLoyaltyCaller, IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController, IPaytronixLoyaltyMessageBox paytronixLoyaltyMessageBox)
        {
            _clientInterface = clientInterface;
            _logger = logger;
            _paytronixLoyaltyCaller = paytronixLoyaltyCaller;
            _paytronixLoyaltyWindowController = paytronixLoyaltyWindowController;
            _paytronixLoyaltyMessageBox = paytronixLoyaltyMessageBox;
        }

        /// <summary>
        /// redeems on paytronix backend
        /// </summary>
        /// <param name="currentEmployeeId"></param>
        /// <param name="currentTerminalId"></param>
        /// <param name="order"></param>
        /// <param name="cardInfo"></param>
        /// <param name="wallet"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public AddRedeemResponse RedeemRewardToPaytronix(int currentEmployeeId, int currentTerminalId, Order order,
            CardInfo cardInfo, wallet wallet, decimal quantity)
        {
            // Stays null when the caller or window controller is null, or when a
            // CardProcessorCommunicationException is caught, so callers must null-check the
            // result.
            AddRedeemResponse addRedeemResponse = null;
            
            //Create AddRedeemRequest request.
            AddRedeemRequest addRedeemRequest = new AddRedeemRequest
            {
                headerInfo = _paytronixLoyaltyCaller?.GetHeaderInfo("LP", currentEmployeeId, currentTerminalId,
                    order?.Id.ToString()),
                cardInfo = cardInfo,
                storeAndForward = false
            };
            
            //Associate the wallet with the redeemWalletContents in the AddRedeemRequest.
            walletContent walletContent = new walletContent
            {
                quantity = quantity,
                walletCode = wallet.walletCode
            };
            // Only one wallet content is sent per request, so the response is read back with
            // FirstOrDefault in RedeemRewardToPos.
            addRedeemRequest.redeemWalletContents.Add(walletContent);
            
            try
            {
                // The wait action runs the server call behind the POS wait UI; CheckResult then
                // throws on a failed result so that failure reaches the catch below.
                addRedeemResponse = _paytronixLoyaltyWindowController?.PerformWaitAction(() =>
                    _paytronixLoyaltyCaller?.ProcessAddRedeemResponse(addRedeemRequest));
                ResultHandler.CheckResult(addRedeemResponse);
            }
            catch (CardProcessorCommunicationException e)
            {
                // Only communication failures are shown here; any other exception from CheckResult
                // propagates to the caller.
                _paytronixLoyaltyMessageBox?.Show(ErrorPrefix + e.Message);
            }

            return addRedeemResponse;
        }

        /// <summary>
        /// Apply A redemption coupon to a paytronix order.
        /// </summary>
        /// <param name="addRedeemResponse"></param>
        /// <param name="order"></param>
        /// <param name="wallet"></param>
        /// <param name="rewardPoint"></param>
        /// <param name="discount"></param>
        /// <param name="quantity"></param>
        /// <param name="accountNumber"></param>
        /// <returns>if reward was applied</returns>
        public bool RedeemRewardToPos(AddRedeemResponse addRedeemResponse, Order order, wallet wallet,
            rewardPoint rewardPoint, Discount discount, decimal quantity, string accountNumber)
        {
            IdList orderItemIds = new IdList();
            decimal discountAmount = 0;
            decimal discountPercent = 0;
            // Taken from the first wallet content of the response; it may be null when the
            // response holds none, in which case the branches below use a value of zero.
            walletContent2 walletContent =
                addRedeemResponse.redeemWalletContents.FirstOrDefault();

            //Gets product type and Id to determine logic for retrieving desired order items to include in discount
            var productType = wallet.productType;
            var productId = wallet.productId;

            // A productDefinition of the form "type,id" overrides the wallet's own product type
            // and id. For example, "2,SOLMEREN" gives type 2 and id "SOLMEREN".
            if (!string.IsNullOrEmpty(wallet.productDefinition))
            {
                var parts = wallet.productDefinition.Split(',');
                // TryParse writes into productType even on failure, which sets it to 0, so a
                // definition whose first part does not parse still changes the type.
                if (parts.Length == 2 && int.TryParse(parts[0], out productType))
                {
                    if (string.IsNullOrEmpty(parts[1]))
                    {
                        // When the id part is empty, the wallet's type is restored and the parsed
                        // type is discarded, so a type alone never overrides.
                        productType = wallet.productType;
                    }
                    else
                    {
                        productId = parts[1];
                    }
                }
            }

            // Product types not listed here add no items, which ends in the no-eligible-item
            // message below.
            switch ((ProductType)productType)
            {
                case ProductType.MenuItem:
                    ProcessProductTypeMenuItem(order, discount, productId, rewardPoint, ref orderItemIds);
                    break;

                case ProductType.MajorGroup:
                case ProductType.MinorGroup:
                    // The group and whole-check paths sum each item's discountable value into
                    // discountPercent; the value-type switch below may overwrite that sum.
                    ProcessProductTypeMajorMinorGroup(order, discount, productId, rewardPoint, wallet, ref orderItemIds,
                        ref discountPercent);
                    break;
                case ProductType.WholeCheck:
                    ProcessProductTypeWholeCheck(order, discount, ref orderItemIds, ref discountPercent);
                    break;
            }
            
            /*
            Based on RewardType and ValueType in the Wallet, determine percentage or dollar amount to discount. 
            */
            switch (wallet.rewardType)
            {
                // The value-type branches assign value to the amount for Percentage and to the
                // percent for DOLLARS; whichever variable is set is what ApplyDiscount receives.
                case (int) RewardType.FixedDollarAmount:
                    if (wallet.valueType == (int) ValueType.Percentage)
                    {
                        discountAmount = walletContent?.value ?? 0;
                        break;
                    }

                    if (wallet.valueType == (int) ValueType.DOLLARS)
                    {
                        discountPercent = walletContent?.value ?? 0;
                        break;
                    }

                    break;
                case (int) RewardType.DiscountByItemQuantity:
                    if (wallet.valueType == (int) ValueType.Percentage)
                    {
                        discountAmount = walletContent?.value ?? 0;
                        break;
                    }

                    if (wallet.valueType == (int) ValueType.DOLLARS)
                    {
                        // The redeemed quantity, not a wallet value, is used for this case.
                        discountPercent = quantity;
                    }

                    break;
            }

            bool hasError = false;
            // Nothing matched the reward product, so no discount is applied and the call is
            // reported as an error.
            if (orderItemIds.Count == 0)
            {
                _paytronixLoyaltyMessageBox?.Show(Properties.Resources.NoItemEligibleForReward);
                hasError = true;
            }
            else
            {
                try
                {
                    // The arguments after orderItemIds are passed as fixed values; only the wallet
                    // code and account number link the discount back to the loyalty reward.
                    _clientInterface.ApplyDiscount(order.Id, discount.Id, discountPercent,
                        discountAmount, orderItemIds, string.Empty, Guid.Empty, -1, 0, wallet.walletCode,
                        DiscountSource.LoyaltyAward, accountNumber);
                }
                catch (ClientException e)
                {
                    _paytronixLoyaltyMessageBox?.Show(e.Message);
                    hasError = true;
                }
            }

            // True means failure, even though the XML doc says the value reports whether the
            // reward was applied.
            return hasError;
        }

        /// <summary>
        /// Product Type is Menu item, gotten from paytronix server.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="discount"></param>
        /// <param name="productId"></param>
        /// <param name="rewardPoint"></param>
        /// <param name="orderItemIds"></param>
        private void ProcessProductTypeMenuItem(Order order, Discount discount, string productId,
            rewardPoint rewardPoint, ref IdList orderItemIds)
        {
            var orderedEntriesList = order.Entries.Items;
            int itemCount = 0;
            // Items are walked from highest price down, so the most expensive matching items
            // receive the reward first.
            foreach (var orderItem in orderedEntriesList.OrderByDescending(i => i.Price))
            {
                if (!orderItem.Cleared && !orderItem.Deleted && !orderItem.Voided)
                {
                    // The same PLU lookup is repeated for every order item.
                    var item = _clientInterface?.Items.GetByPLU(productId);
                    if (item != null &&
                        orderItem.ItemId == item.Id &&
                        orderItem.GetDiscountableValue(discount.Type != DiscountType.Percent) != 0)
                    {
                        orderItemIds.Add(orderItem.Id);
                        // The loop breaks once points items are collected. For example, with
                        // points = 2, two items are added.
                        if (++itemCount >= rewardPoint.points)
                        {
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Product Type is MajorGroup or MinorGroup, gotten from paytronix
        /// </summary>
        /// <param name="order"></param>
        /// <param name="discount"></param>
        /// <param name="productId"></param>
        /// <param name="rewardPoint"></param>
        /// <param name="wallet"></param>
        /// <param name="orderItemIds"></param>
        /// <param name="discountValue"></param>
        private void ProcessProductTypeMajorMinorGroup(Order order, Discount discount, string productId, rewardPoint rewardPoint,
            wallet wallet, ref IdList orderItemIds, ref decimal discountValue)
        {
            var orderedEntriesList = order.Entries.Items;
            int itemCount = 0;
            // The group is matched by external id; if no group matches, no items are collected.
            ItemGroup itemGroup = _clientInterface?.ItemGroups.Values.FirstOrDefault(i => i.ExternalId == productId);

            if (itemGroup != null)
            {
                foreach (var orderItem in orderedEntriesList.OrderByDescending(i => i.Price))
                {
                    if (!orderItem.Cleared && !orderItem.Deleted &&
                        !orderItem.Voided && !orderItem.Discounts.Any(i => i.DiscountId == discount.Id) &&
                        orderItem.GetDiscountableValue(discount.Type != DiscountType.Percent) != 0 &&
                        itemGroup.ItemIds.Contains(orderItem.ItemId))
                    {
                        discountValue += orderItem.GetDiscountableValue(discount.Type != DiscountType.Percent);
                        orderItemIds.Add(orderItem.Id);
                        // A fixed-dollar reward stops after the first matching item, which is the
                        // most expensive one.
                        if(wallet.rewardType == (int)RewardType.FixedDollarAmount)
                            break;
                        if (++itemCount >= rewardPoint.points)
                        {
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Product Type is WholeOrder, gotten from paytronix
        /// </summary>
        /// <param name="order"></param>
        /// <param name="discount"></param>
        /// <param name="orderItemIds"></param>
        /// <param name="discountValue"></param>
        private void ProcessProductTypeWholeCheck(Order order, Discount discount, ref IdList orderItemIds, ref decimal discountValue)
        {
            var orderedEntriesList = order.Entries.Items;

            // Every active item with a nonzero discountable value is included, and no count limit
            // applies.
            foreach (var orderItem in orderedEntriesList.OrderByDescending(i => i.Price))
            {
                if (!orderItem.Cleared && !orderItem.Deleted &&
                    !orderItem.Voided && orderItem.GetDiscountableValue(discount.Type != DiscountType.Percent) != 0)
                {
                    discountValue += orderItem.GetDiscountableValue(discount.Type != DiscountType.Percent);
                    orderItemIds.Add(orderItem.Id);
                }
            }
        }
    }
}
