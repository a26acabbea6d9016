namespace Pos.CompCard.Paytronix.Handlers.Redeem
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Credit;
    using Syrator.Gift.Paytronix;
    using Syrator.Gift.Paytronix.Messages;
    using Syrator.Gift.Paytronix.Structures;
    using Microsoft.Extensions.Logging;
    using Pos.Loyalty.Paytronix;
    using Pos.Loyalty.Paytronix.Handlers.Response;
    using Pos.Windows;
    using Pos.Windows.Common;
    using Pos.Windows.Exceptions;
    using OrderItem = Pos.State.Ordering.OrderItem;
    using resources = Pos.CompCard.Paytronix.Properties.Resources;

    /// <summary>
    ///     Provides a class to handle the redemption logic used with official Paytronix Aloha Comp Cards extension.
    /// </summary>
    public class RedemptionHandler : IRedemptionHandler
    {
        #region Instance Data
        private IClientInterface _clientInterface;
        private readonly ILogger _logger;
        private readonly IPaytronixCaller _caller;
        private readonly IWindowControllerWrapper _windowController;
        private readonly IMessageBox _messageBox;
        #endregion Instance Data

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RedemptionHandler"/> class.
        /// </summary>
        /// <param name="clientInterface">The core client interface.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="caller">The paytronix caller.</param>
        /// <param name="windowController">The window controller wrapper.</param>
        /// <param name="messageBox">The message box abstraction.</param>
        public RedemptionHandler(IClientInterface clientInterface, ILogger logger, IPaytronixCaller caller, IWindowControllerWrapper windowController, IMessageBox messageBox)
        {
            _clientInterface = clientInterface;
            _logger = logger;
            _caller = caller;
            _windowController = windowController;
            _messageBox = messageBox;
        }
        #endregion Constructors

        /// <summary>
        /// Built once per instance, so the resource text is read when the handler is created, not
        /// at each error.
        /// </summary>
        private string ErrorPrefix = $"{resources.PaytronixErrorPrefix}\n";

        #region Standard Paytronix (Redeem Against Wallet) APIs
        /// <summary>
        /// Redeems the passed CompCard rewards to POS order from Paytronix.
        /// </summary>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="order">The order that has rewards to be redeemed.</param>
        /// <param name="cardInfo">The card information.</param>
        /// <param name="wallet">The wallet object.</param>
        /// <param name="quantity">The quantity to reward.</param>
        /// <returns>The response from Paytronix.</returns>
        public AddRedeemResponse RedeemCompRewards(int currentEmployeeId, int currentTerminalId, IOrder order, CardInfo cardInfo,
                                                    wallet wallet, decimal quantity)
        {
            // Stays null when the wait action is skipped or the call throws a communication error,
            // so callers must handle a null response.
            AddRedeemResponse ret = null;
            AddRedeemRequest addRedeemRequest = new AddRedeemRequest
            {
                headerInfo =_caller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, order?.Id.ToString()),
                cardInfo = cardInfo,
                storeAndForward = false,
            };
            walletContent inWalletContent = new walletContent
            {
                quantity = quantity,
                walletCode = wallet.walletCode
            };
            // The amount goes in redeemWalletContents, which makes this a redemption against the
            // wallet rather than a load.
            addRedeemRequest.redeemWalletContents.Add(inWalletContent);

            try
            {
                //Process the add redeem and check the result
                ret = _windowController?.PerformWaitAction(resources.ContactingCompCardsProcessor, () => _caller?.ProcessAddRedeemResponse(addRedeemRequest));
                // CheckResult runs inside the try, so a failed result that it reports as a
                // CardProcessorCommunicationException is shown to staff in the same way as a
                // transport failure.
                ResultHandler.CheckResult(ret);
            }
            catch (CardProcessorCommunicationException ex)
            {
                // The error is shown but not rethrown; the caller still gets the response, or null
                // if the call itself threw.
                _messageBox?.Show(ErrorPrefix+ex.Message);
            }

            return ret;
        }
        #endregion Standard Paytronix (Redeem Against Wallet) APIs

        #region Load & Activate APIs
        /// <summary>
        /// Issues a Load (Add Load Amount) request and an activation call to Paytronix.
        /// </summary>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="order">The order.</param>
        /// <param name="cardInfo">The card information.</param>
        /// <param name="wallet">The wallet.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns>The response from Paytronix.</returns>
        public AddRedeemResponse LoadActivateCompCard(int currentEmployeeId, int currentTerminalId, IOrder order, CardInfo cardInfo,
                                                    wallet wallet, decimal quantity)
        {
            AddRedeemResponse ret = null;
            AddRedeemRequest addRedeemRequest = new AddRedeemRequest
            {
                headerInfo = _caller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, order?.Id.ToString()),
                cardInfo = cardInfo,
                storeAndForward = false
            };
            walletContent inWalletContent = new walletContent
            {
                quantity = quantity,
                walletCode = wallet.walletCode
            };

            // this additional code is needed to add the autoActivateCard option and add to the add redeem add wallet contents, otherwise same logic as original add redeem call
            addRedeemRequest.autoActivateCard = true;
            // Here the amount goes in addWalletContents instead of redeemWalletContents, and with
            // autoActivateCard set the service loads the wallet and activates the card in one
            // call.
            addRedeemRequest.addWalletContents.Add(inWalletContent);

            try
            {
                //Process the add redeem and check the result
                ret = _windowController?.PerformWaitAction(resources.ContactingCompCardsProcessor, () => _caller?.ProcessAddRedeemResponse(addRedeemRequest));
                ResultHandler.CheckResult(ret);
            }
            catch (CardProcessorCommunicationException ex)
            {
                // As with redemption, the failure is shown to staff and the method returns
                // whatever response it got, possibly null.
                _messageBox?.Show(ErrorPrefix+ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Apply the discount to the given order as a comp card reward.
        /// </summary>
        /// <param name="addRedeemResponse">The redeem response.</param>
        /// <param name="order">The order.</param>
        /// <param name="wallet">The wallet.</param>
        /// <param name="rewardPoint">The reward point.</param>
        /// <param name="discount">The discount.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <returns>true if errors occurred, false otherwise.</returns>
        public bool ApplyRewardToPos(AddRedeemResponse addRedeemResponse, IOrder order, wallet wallet, rewardPoint rewardPoint,
                                      Discount discount, decimal quantity, string accountNumber)
        {
            IdList orderItemIds = new IdList();

            var value = decimal.Zero;
            var percent = decimal.Zero;
            // Only the first redeemed wallet content is used. A response with no redeemed content
            // gives a value of zero.
            var response = addRedeemResponse.redeemWalletContents.FirstOrDefault();

            int productType = wallet.productType;
            string productId = wallet.productId;
            
            // productDefinition, written as "type,id", overrides the wallet's own productType and
            // productId. For example, "1,1234" gives type 1 and id "1234".
            if(!string.IsNullOrEmpty(wallet.productDefinition))
            {
                string[] splitProductDefinition = wallet.productDefinition.Split(',');
                // TryParse writes productType even when the id part turns out empty, so the else
                // branch restores the wallet's value. If parsing fails, productType is set to 0
                // and is not restored.
                if (splitProductDefinition.Length == 2 && int.TryParse(splitProductDefinition[0], out productType))
                {
                    if(!string.IsNullOrEmpty(splitProductDefinition[1]))
                    {
                        productId = splitProductDefinition[1];
                    }
                    else
                    {
                        productType = wallet.productType;
                    }
                }
            }

            // The group and whole-check processors add each item's discountable value into
            // percent. The reward type switch below may then overwrite it.
            switch ((ProductType)productType)
            {
                case ProductType.MenuItem:
                    ProcessProductTypeMenuItem(order, discount, productId, rewardPoint, ref orderItemIds);
                    break;

                case ProductType.MajorGroup:
                case ProductType.MinorGroup:
                    // percent is passed by ref here and sums the discountable value of the matched
                    // items.
                    ProcessProductTypeMajorMinorGroup(order, discount, productId, rewardPoint, wallet, ref orderItemIds, ref percent);
                    break;

                case ProductType.WholeCheck:
                    ProcessProductTypeWholeCheck(order, discount, ref orderItemIds, ref percent);
                    break;

                default:
                    // do nothing
                    break;
            }

            // The names are crossed over: a Percent value type fills value, and a Dollar value
            // type fills percent. Both go to ApplyDiscount in that order, so its argument meaning
            // decides the result.
            switch (wallet.rewardType)
            {
                case WalletRewardType.Fixed:
                    switch (wallet.valueType)
                    {
                        case WalletValueType.Percent:
                            value = response?.value ?? 0;
                            break;

                        case WalletValueType.Dollar:
                            percent = response?.value ?? 0;
                            break;

                        default:
                            // do nothing
                            break;
                    }
                    break;

                case WalletRewardType.Open:
                    switch (wallet.valueType)
                    {
                        case WalletValueType.Percent:
                            value = response?.value ?? 0;
                            break;

                        case WalletValueType.Dollar:
                            // An open dollar reward uses the quantity the caller asked for, not
                            // the amount in the response.
                            percent = quantity;
                            break;

                        default:
                            // do nothing
                            break;
                    }
                    break;

                default:
                    // do nothing
                    break;
            }
            
            bool hasError = false;

            // Having no eligible items counts as an error, and no discount is applied.
            if (orderItemIds.Count == 0)
            {
                _messageBox?.Show(resources.NoItemEligibleForReward);
                hasError=true;
            }
            else
            {
                try
                {
                    // Only ClientException is caught; any other exception from ApplyDiscount
                    // reaches the caller.
                    _clientInterface.ApplyDiscount(order.Id, discount.Id, percent, value,
                            orderItemIds, string.Empty, Guid.Empty, -1, 0, wallet.walletCode, Pos.State.Ordering.DiscountSource.CompCard, accountNumber);
                }
                catch (ClientException ex)
                {
                    _messageBox?.Show(ex.Message);
                    hasError=true;
                }
            }

            return hasError;
        }

        private void ProcessProductTypeMenuItem(IOrder order, Discount discount, string productId, rewardPoint rewardPoint, ref IdList orderItemIds)
        {
            int rewardPointCounter = 0;
            // Items are taken highest price first, so the most expensive matching items get the
            // reward.
            var menuItemsInOrder = ((Pos.State.Order)order).Entries.Items.OrderByDescending(i => i.Price);

            foreach (var item in menuItemsInOrder)
            {
                if (item.Cleared ||
                    item.Deleted ||
                    item.Voided)
                {
                    continue;
                }

                // The PLU lookup does not depend on the loop item and gives the same result on
                // every pass.
                Item menuItem = _clientInterface?.Items.GetByPLU(productId);

                // Items with a discountable value of zero are skipped. The flag passed tells
                // GetDiscountableValue whether the discount is not a percent type.
                if (menuItem == null ||
                    item.ItemId != menuItem.Id ||
                    item.GetDiscountableValue(discount.Type != DiscountType.Percent) == 0)
                {
                    continue;
                }
                
                orderItemIds.Add(item.Id);

                // The loop stops once points items are added. For example, with points = 2 it
                // adds 2 items. If points is zero or below, one match is added.
                if (++rewardPointCounter >= rewardPoint.points)
                {
                    return;
                }
            }
        }

        private void ProcessProductTypeMajorMinorGroup(IOrder order, Discount discount, string productId, rewardPoint rewardPoint,
                                                        wallet wallet, ref IdList orderItemIds, ref decimal discountValue)
        {
            int rewardPointCounter = 0;
            var state = (Pos.State.Order)order;
            var itemGroups = _clientInterface?.ItemGroups ?? new Dictionary<int, ItemGroup>();
            // The group is matched by ExternalId against productId. If no group matches, nothing
            // is added, and the caller then reports that no item is eligible.
            var itemGroup = itemGroups.Values.FirstOrDefault(i => i.ExternalId == productId);

            if (itemGroup == null)
            {
                return;
            }

            var entriesInOrder = state.Entries.Items.OrderByDescending(i => i.Price);

            foreach (var entry in entriesInOrder)
            {
                if (entry.Cleared ||
                    entry.Deleted ||
                    entry.Voided ||
                    entry.Discounts.Any(i => i.DiscountId == discount.Id) ||
                    entry.GetDiscountableValue(discount.Type != DiscountType.Percent) == 0 ||
                    !itemGroup.ItemIds.Contains(entry.ItemId))
                {
                    continue;
                }

                discountValue += entry.GetDiscountableValue(discount.Type != DiscountType.Percent);
                orderItemIds.Add(entry.Id);
                
                // A fixed reward covers only the single highest-priced eligible item.
                if (wallet.rewardType == WalletRewardType.Fixed)
                {
                    return;
                }

                // Same counting as for menu items: an open reward adds up to points items.
                if (++rewardPointCounter >= rewardPoint.points)
                {
                    return;
                }
            }
        }

        private void ProcessProductTypeWholeCheck(IOrder order, Discount discount, ref IdList orderItemIds, ref decimal discountValue)
        {
            // Every eligible item is added with no point limit. Sorting by price has no effect on
            // which items are selected.
            IEnumerable<OrderItem> menuItems = ((Pos.State.Order)order).Entries.Items.OrderByDescending(i => i.Price);

            foreach (var entry in menuItems)
            {
                if (entry.Cleared ||
                    entry.Deleted ||
                    entry.Voided ||
                    entry.GetDiscountableValue(discount.Type != DiscountType.Percent) == 0)
                {
                    continue;
                }

                discountValue += entry.GetDiscountableValue(discount.Type != DiscountType.Percent);
                orderItemIds.Add(entry.Id);
            }
        }
        #endregion Load & Activate APIs
    }
}
