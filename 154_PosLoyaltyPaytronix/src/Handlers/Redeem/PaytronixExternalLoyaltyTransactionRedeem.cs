/*
 * Redeems Paytronix loyalty rewards onto a POS order and sends void requests for wallet
 * quantities. RedeemRewards runs a balance inquiry for the card, takes either every returned
 * reward point or those the user picks in a dialog, and passes them to ProcessRewards.
 * ProcessRewards matches each reward to a wallet and an item-level POS discount, computes a redeem
 * unit with CalculateQuantity, and redeems through the redemption handler, first at Paytronix and
 * then on the order. VoidAddRedeem builds and sends a void request; ProcessRewards also calls it
 * when RedeemRewardToPos returns true. Balance and void calls run through the window controller's
 * PerformWaitAction, communication failures are shown with ErrorPrefix, and other exceptions are
 * logged and rethrown.
 */
using Syrator.Credit;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.State;
using Pos.Loyalty.Core;
using Pos.Loyalty.Paytronix.Handlers.Response;
using System.Collections.Generic;
using System.Linq;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Ordering;
using Pos.Settings;
using Pos.Windows;
using Resources = Pos.Loyalty.Paytronix.Properties.Resources;

namespace Pos.Loyalty.Paytronix.Handlers.Redeem
{
    /// <summary>
    /// Class PaytronixExternalLoyaltyTransactionRedeem.
    /// Implements the <see cref="Pos.Loyalty.Paytronix.Handlers.Redeem.IPaytronixExternalLoyaltyTransactionRedeem" />
    /// </summary>
    /// <seealso cref="Pos.Loyalty.Paytronix.Handlers.Redeem.IPaytronixExternalLoyaltyTransactionRedeem" />
    public class PaytronixExternalLoyaltyTransactionRedeem : IPaytronixExternalLoyaltyTransactionRedeem
    {
        /// <summary>
        /// The error prefix
        /// </summary>
        private const string ErrorPrefix = "Paytronix is currently unavailable:\n";

        /// <summary>
        /// Client interface
        /// </summary>
        private IClientInterface _clientInterface;

        /// <summary>
        /// The logger
        /// </summary>
        private readonly IPaytronixLogger _logger;

        /// <summary>
        /// What to call in the external loyalty provider
        /// </summary>
        private readonly IPaytronixLoyaltyCaller _paytronixLoyaltyCaller;

        /// <summary>
        /// The paytronix loyalty window controller
        /// </summary>
        private readonly IPaytronixLoyaltyWindowController _paytronixLoyaltyWindowController;

        /// <summary>
        /// The paytronix loyalty redemption handler
        /// </summary>
        private readonly IPaytronixLoyaltyRedemptionHandler _paytronixLoyaltyRedemptionHandler;

        /// <summary>
        /// The paytronix loyalty message box
        /// </summary>
        private readonly IPaytronixLoyaltyMessageBox _paytronixLoyaltyMessageBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaytronixExternalLoyaltyTransactionRedeem"/> class.
        /// </summary>
        /// <param name="clientInterface">The client interface.</param>
        /// <param name="logger">The <see cref="IPaytronixLogger"/>.</param>
        /// <param name="paytronixLoyaltyCaller">The paytronix loyalty caller.</param>
        /// <param name="paytronixLoyaltyWindowController">The paytronix loyalty window controller.</param>
        /// <param name="paytronixLoyaltyMessageBox">The paytronix loyalty message box.</param>
        /// <param name="paytronixLoyaltyRedemptionHandler">The Paytronix loyalty redemption handler.</param>
        public PaytronixExternalLoyaltyTransactionRedeem(IClientInterface clientInterface,
            IPaytronixLogger logger,
            IPaytronixLoyaltyCaller paytronixLoyaltyCaller,
            IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController,
            IPaytronixLoyaltyMessageBox paytronixLoyaltyMessageBox,
            IPaytronixLoyaltyRedemptionHandler paytronixLoyaltyRedemptionHandler)
        {
            // The redemption handler is stored as given; the five-argument constructor builds one
            // from this same client interface, logger, caller, window controller and message box,
            // so both objects share those dependencies.
            _clientInterface = clientInterface;
            _logger = logger;
            _paytronixLoyaltyCaller = paytronixLoyaltyCaller;
            _paytronixLoyaltyWindowController = paytronixLoyaltyWindowController;
            _paytronixLoyaltyRedemptionHandler = paytronixLoyaltyRedemptionHandler;
            _paytronixLoyaltyMessageBox = paytronixLoyaltyMessageBox;
        }


        /// <summary>
        /// Constructor used more for injection.
        /// </summary>
        /// <param name="clientInterface">The client interface.</param>
        /// <param name="logger">The <see cref="IPaytronixLogger"/>.</param>
        /// <param name="paytronixLoyaltyCaller">The paytronix loyalty caller.</param>
        /// <param name="paytronixLoyaltyWindowController">The paytronix loyalty window controller.</param>
        /// <param name="paytronixLoyaltyMessageBox">The paytronix loyalty message box.</param>
        public PaytronixExternalLoyaltyTransactionRedeem(IClientInterface clientInterface,
            IPaytronixLogger logger,
            IPaytronixLoyaltyCaller paytronixLoyaltyCaller,
            IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController,
            IPaytronixLoyaltyMessageBox paytronixLoyaltyMessageBox)
            : this(clientInterface, logger, paytronixLoyaltyCaller, paytronixLoyaltyWindowController,
                paytronixLoyaltyMessageBox, new PaytronixLoyaltyRedemptionHandler(clientInterface, logger,
                    paytronixLoyaltyCaller, paytronixLoyaltyWindowController, paytronixLoyaltyMessageBox))
        {
        }

        /// <summary>
        /// Redeems the rewards to pos.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="wallets">The wallets.</param>
        /// <param name="applyAllRewards">if set to <c>true</c> [apply all rewards].</param>
        /// <returns>RedeemRewardsEnum.</returns>
        /// <exception cref="System.Exception">Failed to pre-process rewards in PaytronixExternalLoyaltyTransactionRedeem.RedeemRewards. Error message: " + ex</exception>
        public RedeemRewardsEnum RedeemRewards(Order order, string accountNumber, int currentEmployeeId,
            int currentTerminalId, List<wallet> wallets, bool applyAllRewards = false)
        {
            // The order must not be null, because its Id is read here before anything else; the
            // location-free id becomes the transaction id in the balance request header and is
            // logged next to the full id.
            long orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);
            LogMethod(order?.Id.ToString(), "RedeemRewards", orderIdNoLocation.ToString());
            try
            {
                // The card is identified only by its printed number and is marked as not swiped;
                // this same CardInfo is passed on to ProcessRewards and used for every redemption
                // and void in this call.
                CardInfo cardInfo = new CardInfo()
                {
                    printedCardNumber = accountNumber,
                    swipeFlag = false
                };

                //Simulate balance step
                var balanceInquiryRequest = new BalanceInquiryRequest()
                {
                    cardInfo = cardInfo,
                    headerInfo = _paytronixLoyaltyCaller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId,
                        orderIdNoLocation.ToString())
                };

                // Declared outside the inner try so the reward selection below can read the
                // response after the checked call.
                BalanceInquiryResponse balanceInquiryResponse = null;

                try
                {
                    // PerformWaitAction runs the balance inquiry and hands back its typed
                    // response, which CheckResult then examines; only
                    // CardProcessorCommunicationException is handled here, any other exception
                    // reaches the outer catch, is logged and rethrown.
                    balanceInquiryResponse =
                        _paytronixLoyaltyWindowController.PerformWaitAction<BalanceInquiryResponse>(() =>
                            _paytronixLoyaltyCaller?.ProcessGetBalanceInquiry(balanceInquiryRequest));

                    ResultHandler.CheckResult(balanceInquiryResponse);
                }
                catch (CardProcessorCommunicationException ex)
                {
                    // The text shown is ErrorPrefix followed by the exception message, and the
                    // method returns before any selection window opens or the order is touched.
                    _paytronixLoyaltyMessageBox?.Show(ErrorPrefix + ex.Message);
                    return RedeemRewardsEnum.CardProcessorCommunicationException;
                }

                List<rewardPoint> includedRewards;

                // With applyAllRewards every reward point in the balance response is processed
                // without prompting; otherwise the user chooses from a window.
                if (applyAllRewards)
                {
                    includedRewards = balanceInquiryResponse.rewardPoints;
                }
                else
                {
                    // Every reward point yields at least one binder, so an empty list means the
                    // response held no reward points; the user is told and Failure is returned.
                    var rewardBinders = BuildRewardBinders(balanceInquiryResponse);
                    if (rewardBinders.Count == 0)
                    {
                        PosClientMessageBox.Show(Properties.Resources.NoRewardsOnCard);
                        return RedeemRewardsEnum.Failure;
                    }

                    var rewardsWindow = new RedeemRewardsWindow()
                    {
                        Rewards = rewardBinders
                    };

                    // Only an explicit false result counts as a cancel and ends the redemption
                    // with Failure.
                    var dialogResult = rewardsWindow.ShowDialog();
                    if (dialogResult == false)
                    {
                        return RedeemRewardsEnum.Failure;
                    }

                    // The window's selection becomes the list to process; an empty selection makes
                    // ProcessRewards return EmptyRewards, which is reported as Failure below.
                    includedRewards = rewardsWindow.SelectedRewards;
                }

                // ProcessRewards uses the full order for redemption and applies the apply-all flag
                // to decide whether a bad reward stops the run or is skipped.
                ProcessRewardsEnum response = ProcessRewards(includedRewards, currentEmployeeId, currentTerminalId,
                    cardInfo, order, wallets, applyAllRewards);
                // Every result other than Success, such as EmptyRewards, InvalidWallet or
                // NotItemLevelDiscount, is collapsed into Failure; the specific value survives
                // only in the warning log.
                if (response != ProcessRewardsEnum.Success)
                {
                    _logger?.LogWarning(order?.Id.ToString(), string.Empty,
                        "Failed to ProcessRewards with response: " + response);
                    return RedeemRewardsEnum.Failure;
                }

                return RedeemRewardsEnum.Success;
            }
            catch (System.Exception ex)
            {
                // The bare throw keeps the stack trace; exceptions rethrown by ProcessRewards were
                // already logged there and are logged again here.
                _logger?.LogError(order?.Id.ToString(), string.Empty,
                    "Failed to pre-process rewards in PaytronixExternalLoyaltyTransactionRedeem.RedeemRewards\n" +
                    ex?.Message);
                throw;
            }
        }

        /// <summary>
        /// Void an add redeem request operation.
        /// </summary>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="printedCardNumber">The printed card number.</param>
        /// <param name="quantityByWalletCode">Represents a collection of keys and values, where the key represents walletCode and the value represents redeem unit of the specified wallet code.</param>
        /// <param name="getWalletContent">Represents a method where it takes in a VoidAddRedeemRequest object and returns list of associated wallet contents.</param>
        public void VoidAddRedeem(int currentEmployeeId, int currentTerminalId, long orderId, string printedCardNumber,
            Dictionary<int, decimal> quantityByWalletCode,
            System.Func<VoidAddRedeemRequest, List<walletContent>> getWalletContent)
        {
            // No location-free id is passed, so that log field stays empty.
            LogMethod(orderId.ToString(), "VoidAddRedeem");
            try
            {
                var voidAddRedeemRequest = new VoidAddRedeemRequest();

                CardInfo cardInfo = new CardInfo()
                {
                    printedCardNumber = printedCardNumber,
                    swipeFlag = false
                };

                // The header carries the order id exactly as given; ProcessRewards passes the full
                // order Id here, not the location-free one used for the balance inquiry.
                voidAddRedeemRequest.headerInfo = _paytronixLoyaltyCaller?.GetHeaderInfo("LP", currentEmployeeId,
                    currentTerminalId, orderId.ToString());
                voidAddRedeemRequest.cardInfo = cardInfo;
                voidAddRedeemRequest.storeAndForward = false;

                // Each dictionary entry becomes one walletContent, with the key as wallet code and
                // the value as quantity; an empty dictionary sends a request with no contents
                // added.
                foreach (KeyValuePair<int, decimal> wallet in quantityByWalletCode)
                {
                    var walletContent = new walletContent
                    {
                        quantity = wallet.Value,
                        walletCode = wallet.Key
                    };

                    // getWalletContent is called once per entry and has to return a list held by
                    // the request itself, such as its redeemWalletContents, so each Add ends up in
                    // the request; a null list would throw.
                    getWalletContent.Invoke(voidAddRedeemRequest).Add(walletContent);
                }

                try
                {
                    // With a null window controller the response stays null and that null is what
                    // CheckResult receives.
                    var voidAddRedeemResponse =
                        _paytronixLoyaltyWindowController?.PerformWaitAction<VoidAddRedeemResponse>(() =>
                            _paytronixLoyaltyCaller?.ProcessVoidAddRedeem(voidAddRedeemRequest));
                    ResultHandler.CheckResult(voidAddRedeemResponse);
                }
                catch (CardProcessorCommunicationException ex)
                {
                    // A communication failure is shown but not rethrown, so a caller such as the
                    // ProcessRewards loop carries on as if the void had been sent.
                    _paytronixLoyaltyMessageBox?.Show(ErrorPrefix + ex.Message);
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception, whether from building the request or from CheckResult, is
                // logged with the order id and rethrown.
                _logger?.LogError(orderId.ToString(), string.Empty,
                    "Failed to VoidAddRedeem in: PaytronixExternalLoyaltyTransactionRedeem.VoidAddRedeem\nError Message: " +
                    ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Processes the paytronix rewards.
        /// </summary>
        /// <param name="rewards">The rewards.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="card">The card.</param>
        /// <param name="order">The order.</param>
        /// <param name="wallets">The wallets.</param>
        /// <param name="applyAllRewards">if set to <c>true</c> [apply all rewards].</param>
        /// <param name="showMessage">if set to <c>true</c> [show message].</param>
        /// <returns>The <see cref="ProcessRewardsEnum"/> result of the process.</returns>
        /// <exception cref="System.Exception">Failed to ProcessRewards in: PaytronixExternalLoyaltyTransactionRedeem.ProcessRewards.\nError Message: </exception>
        private ProcessRewardsEnum ProcessRewards(List<rewardPoint> rewards, int currentEmployeeId,
            int currentTerminalId, CardInfo card, Order order, List<wallet> wallets, bool applyAllRewards,
            bool showMessage = true)
        {
            try
            {
                // shownError marks that at least one reward was skipped; discountErrors collects
                // wallet-code entries for rewards with no matching wallet, walletErrors collects
                // discount-object entries for all other skips.
                bool shownError = false;
                List<string> discountErrors = new List<string>();
                List<string> walletErrors = new List<string>();

                // An empty list returns EmptyRewards before any wallet or discount lookup.
                if (rewards.Count == 0)
                {
                    return ProcessRewardsEnum.EmptyRewards;
                }

                // Rewards are redeemed one at a time in list order; when a strict-mode failure
                // returns or throws, nothing here reverses rewards already redeemed earlier in the
                // loop.
                foreach (var rewardPoint in rewards)
                {
                    // Wallets are matched by walletCode, and the first match wins if several
                    // wallets share a code.
                    var currentWallet = wallets.FirstOrDefault(i => i.walletCode == rewardPoint.walletCode);
                    if (currentWallet == null)
                    {
                        // This is the lenient-mode test used throughout the loop; since the shown
                        // caller leaves showMessage at true, it reduces to the applyAllRewards
                        // flag.
                        if (applyAllRewards || !showMessage)
                        {
                            shownError = true;
                            discountErrors.Add($"{rewardPoint.walletCode} : {rewardPoint.pointName}");
                            continue;
                        }

                        _paytronixLoyaltyMessageBox?.Show(
                            $"{Properties.Resources.InvalidWalletCode} {rewardPoint.walletCode} : {rewardPoint.pointName}");
                        return ProcessRewardsEnum.InvalidWallet;
                    }

                    // The discount is the first location discount whose ExternalId equals the
                    // wallet's discountObjectNumber as text; the explicit cast throws if the
                    // client interface does not implement ILocationSettings, and a null client
                    // interface yields a null discount.
                    Discount discount = ((ILocationSettings) _clientInterface)?.Discounts.Values.FirstOrDefault(
                        i => i.ExternalId == currentWallet.discountObjectNumber.ToString());

                    if (discount == null)
                    {
                        if (applyAllRewards || !showMessage)
                        {
                            shownError = true;
                            walletErrors.Add($"{currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        _paytronixLoyaltyMessageBox?.Show(
                            $"{Properties.Resources.InvalidDiscount2} {currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                        return ProcessRewardsEnum.InvalidDiscount;
                    }

                    //You can't do anything with subtotal level discounts.
                    if (discount.Granularity != DiscountGranularity.Item)
                    {
                        // Only item-level discounts go on; in strict mode the user sees
                        // NotItemLevelDiscount formatted with the discount name.
                        if (applyAllRewards || !showMessage)
                        {
                            shownError = true;
                            walletErrors.Add($"{currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        _paytronixLoyaltyMessageBox?.Show(
                            string.Format(Properties.Resources.NotItemLevelDiscount, discount.Name));
                        return ProcessRewardsEnum.NotItemLevelDiscount;
                    }

                    // The unit sent depends on the wallet type and the order subtotal at this
                    // moment; see CalculateQuantity.
                    var redeemUnit = CalculateQuantity(currentWallet, rewardPoint, order.SubTotal);

                    try
                    {
                        // A null redemption handler leaves the response null, which takes the
                        // failure path below.
                        var response =
                            _paytronixLoyaltyRedemptionHandler?.RedeemRewardToPaytronix(currentEmployeeId,
                                currentTerminalId,
                                order, card, currentWallet, redeemUnit);

                        if (response != null)
                        {
                            // When RedeemRewardToPos returns true, apply-all mode records the
                            // reward as an error and the same wallet quantity is then voided at
                            // Paytronix; when it returns false the loop moves on with nothing
                            // recorded.
                            if (_paytronixLoyaltyRedemptionHandler.RedeemRewardToPos(response, order, currentWallet,
                                rewardPoint, discount, redeemUnit, card.printedCardNumber))
                            {
                                if (applyAllRewards)
                                {
                                    shownError = true;
                                    walletErrors.Add($"{currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                                }

                                // A single-entry map from the wallet code to the same redeem unit
                                // just sent, so the void covers exactly this redemption.
                                Dictionary<int, decimal> wallets2 = new Dictionary<int, decimal>
                                {
                                    {currentWallet.walletCode, redeemUnit}
                                };

                                // The selector places the content in the request's
                                // redeemWalletContents list; a communication failure inside the
                                // void is only shown and does not stop this loop.
                                VoidAddRedeem(currentEmployeeId, currentTerminalId, order.Id,
                                    card.printedCardNumber, wallets2, x => x.redeemWalletContents);
                            }
                        }
                        else
                        {
                            // A null response is skipped and recorded in lenient mode; strict mode
                            // returns Failure with no message box of its own.
                            if (applyAllRewards || !showMessage)
                            {
                                shownError = true;
                                walletErrors.Add($"{currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                                continue;
                            }

                            return ProcessRewardsEnum.Failure;
                        }
                    }
                    //Don't want this whole thing to fail if one wallet fails.
                    catch (LoyaltyAccountNotActiveException ex)
                    {
                        // The account-inactive message is shown in both modes; lenient mode
                        // records and continues, strict mode rethrows to the outer catch, which
                        // logs and rethrows to RedeemRewards.
                        _paytronixLoyaltyMessageBox?.Show(ex.Message);
                        if (applyAllRewards || !showMessage)
                        {
                            shownError = true;
                            walletErrors.Add($"{currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        throw;
                    }
                    catch (LoyaltyException ex)
                    {
                        // Other loyalty errors are handled the same way; exceptions of other types
                        // are not caught here and end the whole loop.
                        _paytronixLoyaltyMessageBox?.Show(ex.Message);
                        if (applyAllRewards || !showMessage)
                        {
                            shownError = true;
                            walletErrors.Add($"{currentWallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        throw;
                    }
                }

                // Any recorded skip makes the result Failure even if other rewards were redeemed;
                // with showMessage false the lists are dropped and Success returned.
                if (shownError && showMessage)
                {
                    ShowErrorBoxes(walletErrors, discountErrors);
                    return ProcessRewardsEnum.Failure;
                }

                // Reached when no reward was skipped, or when skips were recorded with showMessage
                // false.
                return ProcessRewardsEnum.Success;
            }
            catch (System.Exception ex)
            {
                // Logs once per exception that escapes the loop, then rethrows with the stack
                // trace kept.
                _logger?.LogError(order?.Id.ToString(), string.Empty,
                    "Failed to ProcessRewards in: PaytronixExternalLoyaltyTransactionRedeem.ProcessRewards.\nError Message: " +
                    ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Shows the error boxes containing which wallets or discounts failed to redeem on ApplyAllRewards
        /// </summary>
        /// <param name="discountErrors">The discount errors.</param>
        /// <param name="walletErrors">The paytronix wallet errors.</param>
        private void ShowErrorBoxes(List<string> discountErrors, List<string> walletErrors)
        {
            // ProcessRewards passes walletErrors as the first argument, so that list fills this
            // parameter and is shown first; an empty list shows no box.
            if (Enumerable.Count(discountErrors) != 0)
            {
                var output = "";
                foreach (var error in discountErrors)
                {
                    // Each entry gets its own line, e.g. entries "12 : Dessert" and "15 : Drink"
                    // give "12 : Dessert\n15 : Drink\n".
                    output += error + "\n";
                }

                _paytronixLoyaltyMessageBox?.Show("Failed for these discounts:\n" + output);
            }

            if (Enumerable.Count(walletErrors) != 0)
            {
                var output = "";
                foreach (var error in walletErrors)
                {
                    output += error + "\n";
                }

                // Both boxes use the same heading text.
                _paytronixLoyaltyMessageBox?.Show("Failed for these discounts:\n" + output);
            }
        }

        /// <summary>
        /// Calculates the quantity.
        /// </summary>
        /// <param name="wallet">The wallet.</param>
        /// <param name="rewardPoint">The reward point.</param>
        /// <param name="subTotal">The sub total.</param>
        /// <returns>Redeem unit.</returns>
        /// <exception cref="System.Exception">Failed to CalculateQuantity in: PaytronixExternalLoyaltyTransactionRedeem.CalculateQuantity.\nError Message: " + ex.Message</exception>
        private decimal CalculateQuantity(wallet wallet, rewardPoint rewardPoint, decimal subTotal)
        {
            try
            {
                // Every wallet type other than a point reward with a percentage value redeems
                // exactly one unit.
                decimal redeemUnit = decimal.One;

                // Paytronix Documentation 11.4.6.5
                if (wallet.rewardType == rewardTypeEnum.point && wallet.valueType == valueTypeEnum.percentage)
                {
                    // The unit is the smaller of the points held and the subtotal, e.g. 30 points
                    // on a 12.50 subtotal gives 12.50, while 5 points on a 20.00 subtotal gives 5.
                    redeemUnit = rewardPoint.points < subTotal ? rewardPoint.points : subTotal;
                }

                return redeemUnit;
            }
            catch (System.Exception ex)
            {
                // No order id is available here, so both id fields are logged empty.
                _logger?.LogError(string.Empty, string.Empty,
                    "Failed to CalculateQuantity in: PaytronixExternalLoyaltyTransactionRedeem.CalculateQuantity.\nError Message: " +
                    ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Builds the reward binders.
        /// </summary>
        /// <param name="balanceInquiryResponse">The balance inquiry response.</param>
        /// <returns>List of<see cref="RewardBinder"/>.</returns>
        /// <exception cref="System.Exception">Failed to BuildRewardBinders in: PaytronixExternalLoyaltyTransactionRedeem.BuildRewardBinders.\nError Message: </exception>
        private List<RewardBinder> BuildRewardBinders(BalanceInquiryResponse balanceInquiryResponse)
        {
            try
            {
                List<RewardBinder> rewardBinders = new List<RewardBinder>();
                foreach (var rewardPoint in balanceInquiryResponse.rewardPoints)
                {
                    List<string> expirationDates = new List<string>();
                    // An expiration entry with quantity 3 adds its date three times, one per
                    // reward; a quantity of 1, 0 or below adds it once.
                    foreach (var date in rewardPoint.expirationDates)
                    {
                        expirationDates.Add(date.date);
                        if (date.quantity > 1)
                        {
                            for (int i = 1; i < date.quantity; i++)
                            {
                                expirationDates.Add(date.date);
                            }
                        }
                    }

                    if (expirationDates.Count > 0)
                    {
                        foreach (string expirationDate in expirationDates)
                        {
                            // The text is parsed with the current culture; a date that fails to
                            // parse still yields a binder, with a null date, so the reward stays
                            // selectable.
                            if (System.DateTime.TryParse(expirationDate, out System.DateTime convertedDate))
                            {
                                rewardBinders.Add(new RewardBinder(rewardPoint.pointName, convertedDate, rewardPoint));
                            }
                            else
                            {
                                rewardBinders.Add(new RewardBinder(rewardPoint.pointName, null, rewardPoint));
                            }
                        }
                    }
                    else
                    {
                        // A reward point with no expiration entries still shows up as one binder
                        // with no date.
                        rewardBinders.Add(new RewardBinder(rewardPoint.pointName, null, rewardPoint));
                    }
                }

                // Binders follow the order of the reward points in the response, then the order of
                // their dates.
                return rewardBinders;
            }
            catch (System.Exception ex)
            {
                _logger?.LogError(string.Empty, string.Empty,
                    "Failed to BuildRewardBinders in: PaytronixExternalLoyaltyTransactionRedeem.BuildRewardBinders.\nError Message: " +
                    ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Logs the method.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="orderIdNoLocation">The order identifier no location.</param>
        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            // The class name and method name are joined with no separator, e.g.
            // PaytronixExternalLoyaltyTransactionRedeemVoidAddRedeem.
            string name = nameof(PaytronixExternalLoyaltyTransactionRedeem) + methodName;
            // A null order id is logged as an empty string.
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation,
                $"Beginning logic for method: {name}");
        }
    }
}
