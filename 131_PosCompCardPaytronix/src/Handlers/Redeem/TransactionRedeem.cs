/*
 * Redeems card-processor rewards onto a POS order, reverses them, and loads and activates comp
 * cards. RedeemRewards queries the card balance and notes the reward names held. It then picks
 * rewards: all of them, the only one, or the ones chosen in a dialog. ProcessRewards matches each
 * reward to a wallet and an item-level location discount, then redeems it through the redemption
 * handler; when ApplyRewardToPos returns true, it reverses that redemption with VoidAddRedeem.
 * RedeemRewards then queries the balance again and writes receipt data into the order, while
 * VoidRewards reverses comp-card discounts already on an order through the same VoidAddRedeem
 * path.
 */
namespace Pos.CompCard.Paytronix.Handlers.Redeem
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Credit;
    using Syrator.Gift.Paytronix.Messages;
    using Syrator.Gift.Paytronix.Structures;
    using Microsoft.Extensions.Logging;
    using Pos.CompCard.Core;
    using Pos.Loyalty.Paytronix;
    using Pos.Loyalty.Paytronix.Handlers.Response;
    using Pos.CompCard.Paytronix.Properties;
    using Pos.Ordering;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Ordering;
    using Pos.Windows;
    using Pos.Windows.Common;

    #endregion

    /// <summary>
    /// Keeps only injected collaborators and a message prefix, so each call builds its own CardInfo
    /// and request headers and no state carries over between calls.
    /// </summary>
    public class TransactionRedeem : ITransactionRedeem
    {
        #region Constructors

        /// <summary>
        /// The redemption handler is called to redeem, to apply a redemption to the order and to
        /// load and activate cards. This class handles balance queries, reward selection,
        /// validation, reversal and receipt data.
        /// </summary>
        public TransactionRedeem(IClientInterface clientInterface, Microsoft.Extensions.Logging.ILogger logger,
            IPaytronixCaller caller,
            IWindowControllerWrapper windowController, IMessageBox messageBox,
            IRedemptionHandler redemptionHandler)
        {
            this._clientInterface = clientInterface;
            this._logger = logger;
            this._caller = caller;
            this._windowController = windowController;
            this._redemptionHandler = redemptionHandler;
            this._messageBox = messageBox;
        }

        /// <summary>
        /// Builds a default RedemptionHandler from the same client interface, logger, caller,
        /// window controller and message box, so both objects share those collaborators.
        /// </summary>
        public TransactionRedeem(IClientInterface clientInterface, Microsoft.Extensions.Logging.ILogger logger,
            IPaytronixCaller paytronixCompCardsCaller, IWindowControllerWrapper paytronixCompCardsWindowController, IMessageBox paytronixCompCardsMessageBox) :
            this(clientInterface, logger, paytronixCompCardsCaller, paytronixCompCardsWindowController,
                paytronixCompCardsMessageBox, new RedemptionHandler(clientInterface, logger, paytronixCompCardsCaller, paytronixCompCardsWindowController, paytronixCompCardsMessageBox))
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// ProcessRewards casts this directly to ILocationSettings to find discounts, so the
        /// supplied object must also implement that interface or the cast throws.
        /// </summary>
        private IClientInterface _clientInterface;

        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        /// <summary>
        /// Builds the request headers and sends the balance-inquiry and void requests.
        /// </summary>
        private readonly IPaytronixCaller _caller;

        /// <summary>
        /// RetrieveBalance calls this without a null check, so it must be supplied there, unlike
        /// the other collaborators, which are called with null-conditional access.
        /// </summary>
        private readonly IWindowControllerWrapper _windowController;

        private readonly IRedemptionHandler _redemptionHandler;

        private readonly IMessageBox _messageBox;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns Success only when redemption and the second balance query both succeed. Returns
        /// Failure when the card has no rewards, the dialog is cancelled or processing fails, and
        /// CardProcessorCommunicationException when either balance query throws that exception; any
        /// other exception is logged and rethrown.
        /// </summary>
        public RedeemRewardsEnum RedeemRewards(IOrder order, string accountNumber, int currentEmployeeId, int currentTerminalId,
            List<wallet> wallets, bool applyAllRewards = false)
        {
            // order.Id is read here before the null-conditional uses below, so a null order throws
            // at this line. The derived id tags the log and is the transaction id in both
            // balance-inquiry headers.
            long orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);
            LogMethod(order?.Id.ToString(), "RedeemRewards", orderIdNoLocation.ToString());
            try
            {

                // The same CardInfo is used for the redemption calls and for both balance queries.
                CardInfo cardInfo = new CardInfo
                {
                    printedCardNumber = accountNumber,
                    swipeFlag = false
                };

                BalanceInquiryRequest balanceInquiryRequest = new BalanceInquiryRequest()
                {
                    cardInfo = cardInfo,
                    headerInfo = _caller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, orderIdNoLocation.ToString())
                };

                // ProcessReceipt later reports the remaining balance of each of these names, so a
                // reward used up completely still appears, with a zero balance.
                List<string> priorRewards = new List<string>();
                BalanceInquiryResponse balanceInquiryResponse = null;
                try
                {
                    balanceInquiryResponse = this.RetrieveBalance(balanceInquiryRequest);
                    // CheckResult runs before rewardPoints is read. Only
                    // CardProcessorCommunicationException is caught here; any other exception goes
                    // to the outer catch, which logs it and rethrows.
                    ResultHandler.CheckResult(balanceInquiryResponse);
                    priorRewards.AddRange(balanceInquiryResponse.rewardPoints.Select(x=>x.pointName));
                }
                catch (Syrator.Credit.CardProcessorCommunicationException e)
                {
                    this._messageBox?.Show(
                        ErrorPrefix + e.Message);
                    return RedeemRewardsEnum.CardProcessorCommunicationException;
                }

                List<rewardPoint> rewardPointsToProcess;
                // The test counts reward points, not expiration units. A single reward holding
                // three units still skips the dialog, while a card with zero rewards takes the
                // dialog branch, gets no binders and shows NoRewardsOnCard.
                if (applyAllRewards || balanceInquiryResponse.rewardPoints.Count == 1)
                {
                    rewardPointsToProcess = balanceInquiryResponse.rewardPoints;
                }
                else
                {
                    //Build a list showing all of the comprewards
                    List<RewardBinder> rewardBinders = this.BuildRewardBinders(balanceInquiryResponse);
                    if (rewardBinders.Count == 0)
                    {
                        this._messageBox?.Show(Resources.NoRewardsOnCard);
                        return RedeemRewardsEnum.Failure;
                    }
                    // Each binder is one row in the dialog; SelectedRewards hands back the
                    // underlying rewardPoint objects.
                    RedeemRewardsWindow redeemRewardsWindow = new RedeemRewardsWindow
                    {
                        Rewards = rewardBinders
                    };
                    bool? dialogResult = redeemRewardsWindow.ShowDialog();
                    // Only an explicit false cancels; a null result goes on to read
                    // SelectedRewards.
                    if (dialogResult == false)
                    {
                        return RedeemRewardsEnum.Failure;
                    }

                    rewardPointsToProcess = redeemRewardsWindow.SelectedRewards;
                }

                // With showMessage false, ProcessRewards does not stop at the first invalid reward
                // with a dialog; it records the reward and moves on. ShowErrorBoxes is never
                // reached, so this path only logs the failure below.
                ProcessRewardsEnum processRewardsEnum = this.ProcessRewards(rewardPointsToProcess, currentEmployeeId,
                    currentTerminalId, cardInfo, order, wallets, applyAllRewards, showMessage: false);

                // Every non-success result maps to Failure, including EmptyRewards when the dialog
                // returns no selection.
                if(processRewardsEnum != ProcessRewardsEnum.Success)
                {
                    this._logger?.LogWarning(order?.Id.ToString(), string.Empty, "Failed to ProcessRewards with response: " + processRewardsEnum.ToString());

                    return RedeemRewardsEnum.Failure;
                }

                {
                    //Call this again now that the state of the order is updated and we can display rewards now available on card
                    balanceInquiryResponse = null;
                    try
                    {
                        // A newly built header replaces the one from the first inquiry before the
                        // same request is sent again.
                        balanceInquiryRequest.headerInfo = _caller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, orderIdNoLocation.ToString());

                        balanceInquiryResponse = this.RetrieveBalance(balanceInquiryRequest);
                        ResultHandler.CheckResult(balanceInquiryResponse);

                        // Runs only after a successful second query, so receipt data reflects
                        // balances after redemption.
                        this.ProcessReceipt(order, balanceInquiryResponse, priorRewards);
                    }
                    catch (Syrator.Credit.CardProcessorCommunicationException e)
                    {
                        // Redemption has already happened when this catch runs, so the method
                        // reports a communication failure even though rewards were processed. No
                        // receipt data is written.
                        this._messageBox?.Show(ErrorPrefix + e.Message);
                        return RedeemRewardsEnum.CardProcessorCommunicationException;
                    }
                }

                return RedeemRewardsEnum.Success;
            }
            catch (Exception e)
            {
                this._logger?.LogError(order?.Id.ToString(), string.Empty, "Failed to pre-process rewards in TransactionRedeem.RedeemRewards\n" + e?.Message);

                throw;
            }

        }

        /// <summary>
        /// Each CompCard discount sends its own void request; other discount sources are skipped.
        /// The first id not found on the order shows InvalidDiscount and ends the loop, and
        /// discounts voided before it stay voided.
        /// </summary>
        public void VoidRewards(IOrder order, IEnumerable<int> orderDiscountIds, int currentEmployeeId,
            int currentTerminalId, List<wallet> wallets)
        {
            this.LogMethod(order?.Id.ToString(), "VoidRewards");
            try
            {
                // Needs a concrete Order; any other IOrder makes the cast throw, and the catch
                // below logs that and rethrows.
                Order stateOrder = (Order)order;
                long orderIdNoLocation = OrderIdHelper.GetNoLocation(stateOrder.Id);
                foreach (int orderDiscountId in orderDiscountIds)
                {
                    OrderDiscount orderDiscount = stateOrder.Discounts.GetById(orderDiscountId);
                    if (orderDiscount == null)
                    {
                        PosClientMessageBox.Show(Resources.InvalidDiscount);
                        return;
                    }

                    if (orderDiscount.Source != DiscountSource.CompCard)
                    {
                        continue;
                    }

                    Dictionary<int, decimal> quantityByWalletCode = new Dictionary<int, decimal>();
                    // LoyaltyAwardId carries the wallet code here. First throws if no wallet in
                    // the list has that code.
                    int walletCode = orderDiscount.LoyaltyAwardId;
                    wallet wallet = wallets.First(i => i.walletCode == walletCode);

                    // Mirrors CalculateQuantity: when rewardType and valueType both equal 2, the
                    // discount Amount is voided (an amount of 7.50 voids 7.50); otherwise one unit
                    // is voided.
                    decimal quantity = wallet.rewardType == 2 && wallet.valueType == 2
                        ? orderDiscount.Amount
                        : 1;
                    quantityByWalletCode[walletCode] = quantity;

                    // The card number comes from the discount's ExternalLoyaltyAccount rather than
                    // a parameter, and the selector places the contents in redeemWalletContents.
                    this.VoidAddRedeem(currentEmployeeId, currentTerminalId,
                        orderIdNoLocation, orderDiscount.ExternalLoyaltyAccount, quantityByWalletCode, x => x.redeemWalletContents);
                }
            }
            catch (Exception e)
            {
                this._logger?.LogError(order?.Id.ToString(), string.Empty, "Failed to VoidRewards in: TransactionRedeem.VoidRewards\nError Message: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Returns true only when the handler returns a non-null result, so a null handler yields
        /// false. Exceptions are logged and shown to the user and also yield false; they are not
        /// rethrown.
        /// </summary>
        public bool LoadAndActivate(IOrder order, wallet wallet, string cardNumber,
            decimal amount, int currentEmployeeId, int currentTerminalId)
        {
            long orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);
            LogMethod(order?.Id.ToString(), "LoadAndActivate", orderIdNoLocation.ToString());
            try
            {
                CardInfo giftCardInfo = new CardInfo
                {
                    printedCardNumber = cardNumber,
                    swipeFlag = false
                };
                if (this._redemptionHandler?.LoadActivateCompCard(currentEmployeeId,
                    currentTerminalId, order, giftCardInfo, wallet, amount) != null)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                this._logger?.LogError("Failed to Load And Activate Comp Card in: TransactionRedeem.LoadAndActivate\nError Message: " + e.Message);
                PosClientMessageBox.Show(e.Message);
            }

            return false;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Stops at the first problem only when showMessage is true and applyAllRewards is false:
        /// it shows a specific message and returns the matching enum value. In every other mode
        /// each problem is recorded, the loop continues, and Failure is returned at the end.
        /// </summary>
        private ProcessRewardsEnum ProcessRewards(List<rewardPoint> rewards, int currentEmployeeId, int currentTerminalId,
            CardInfo card, IOrder order, List<wallet> wallets, bool applyAllRewards, bool showMessage = true)
        {
            try
            {
                bool hasBeenFailure = false;
                List<string> discountErrors = new List<string>();
                List<string> walletErrors = new List<string>();
                // An empty list returns before any lookup or processor call.
                if (rewards.Count == 0)
                {
                    return ProcessRewardsEnum.EmptyRewards;
                }

                foreach (rewardPoint rewardPoint in rewards)
                {
                    // A reward whose wallet code has no entry in the supplied wallets cannot be
                    // mapped to a discount.
                    wallet wallet = wallets.FirstOrDefault(i =>
                        i.walletCode == rewardPoint.walletCode);

                    if (wallet == null)
                    {
                        if (applyAllRewards || !showMessage)
                        {
                            hasBeenFailure = true;
                            discountErrors.Add($"{rewardPoint.walletCode} : {rewardPoint.pointName}");
                            continue;
                        }

                        this._messageBox?.Show(
                            $"{Resources.InvalidWalletCode} {rewardPoint.walletCode} : {rewardPoint.pointName}");
                        return ProcessRewardsEnum.InvalidWallet;
                    }

                    ILocationSettings settings = (ILocationSettings)_clientInterface;
                    // Discounts match by exact string: a discountObjectNumber of 42 matches an
                    // ExternalId of "42" but not "042". A null settings object leaves discount
                    // null and takes the branch below.
                    Discount discount = settings?.Discounts.Values.FirstOrDefault(i =>
                        i.ExternalId == wallet.discountObjectNumber.ToString());
                    if (discount == null)
                    {
                        if (applyAllRewards || !showMessage)
                        {
                            hasBeenFailure = true;
                            walletErrors.Add($"{wallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        this._messageBox?.Show(
                            $"{Resources.InvalidDiscount} {wallet.discountObjectNumber} : {rewardPoint.pointName}");
                        return ProcessRewardsEnum.InvalidDiscount;
                    }

                    // Only item-granularity discounts are accepted for comp rewards.
                    if (discount.Granularity != DiscountGranularity.Item)
                    {
                        if (applyAllRewards || !showMessage)
                        {
                            hasBeenFailure = true;
                            walletErrors.Add($"{wallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        this._messageBox?.Show(string.Format(Resources.NotItemLevelDiscount, discount.Name));
                        return ProcessRewardsEnum.NotItemLevelDiscount;
                    }

                    // Uses the order subtotal as read at this point in the loop.
                    decimal quantity = this.CalculateQuantity(wallet, rewardPoint, order.SubTotal);

                    try
                    {
                        AddRedeemResponse response = null;
                        // A quantity of zero or less skips the processor call and builds a
                        // response with one wallet content of value 0, so ApplyRewardToPos still
                        // runs for that reward. For example, a quantity-based wallet on an order
                        // with a zero subtotal gets quantity 0.
                        if (quantity > 0)
                        {
                            response = this._redemptionHandler?.RedeemCompRewards(currentEmployeeId,
                                currentTerminalId, order, card, wallet, quantity);
                        }
                        else
                        {
                            response = new AddRedeemResponse()
                            {
                                redeemWalletContents = new List<walletContent2>() { new walletContent2() { value = 0 } }
                            };
                        }

                        // A null response covers both a handler that returned nothing and a
                        // missing handler.
                        if (response != null)
                        {
                            // When ApplyRewardToPos returns true, the redemption just made on the
                            // card is reversed with a VoidAddRedeem for the same wallet and
                            // quantity. In apply-all mode, or when messages are suppressed, that
                            // reward is also counted as a failure.
                            if (this._redemptionHandler.ApplyRewardToPos(response, order,
                                wallet, rewardPoint, discount, quantity, card.printedCardNumber))
                            {
                                if (applyAllRewards || !showMessage)
                                {
                                    hasBeenFailure = true;
                                    walletErrors.Add($"{wallet.discountObjectNumber} : {rewardPoint.pointName}");
                                }
                                Dictionary<int, decimal> quantityByWalletCode = new Dictionary<int, decimal> { { wallet.walletCode, quantity } };
                                VoidAddRedeem(currentEmployeeId, currentTerminalId,
                                    order.Id, card.printedCardNumber, quantityByWalletCode, x => x.redeemWalletContents);
                            }
                        }
                        else
                        {
                            if (applyAllRewards || !showMessage)
                            {
                                hasBeenFailure = true;
                                walletErrors.Add($"{wallet.discountObjectNumber} : {rewardPoint.pointName}");
                                continue;
                            }

                            return ProcessRewardsEnum.Failure;
                        }

                    }
                    catch (Exception e)
                    {
                        // The exception message is shown in every mode, before the code decides
                        // whether to continue or rethrow.
                        this._messageBox?.Show(e.Message);
                        if (applyAllRewards || !showMessage)
                        {
                            hasBeenFailure = true;
                            walletErrors.Add($"{wallet.discountObjectNumber} : {rewardPoint.pointName}");
                            continue;
                        }

                        throw;
                    }

                }

                // ShowErrorBoxes runs only with showMessage true. Collected errors can only exist
                // in that case when applyAllRewards is also true, because otherwise the first
                // problem would have returned early.
                if (hasBeenFailure)
                {
                    if (showMessage)
                        this.ShowErrorBoxes(walletErrors, discountErrors);

                    return ProcessRewardsEnum.Failure;
                }

                return ProcessRewardsEnum.Success;
            }
            catch (Exception e)
            {
                this._logger?.LogError(order?.Id.ToString(), string.Empty, "Failed to ProcessRewards in: TransactionRedeem.ProcessRewards.\nError Message: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Shows at most two message boxes, one for each non-empty list. Each starts with
        /// DiscountsFailed and lists one entry per line; for example, two entries give "a\nb\n".
        /// </summary>
        private void ShowErrorBoxes(List<string> discountErrors, List<string> walletErrors)
        {
            if (discountErrors.Count() != 0)
            {
                string discountMessage = "";
                foreach (string error in discountErrors)
                {
                    discountMessage += error + "\n";
                }
                this._messageBox?.Show(Resources.DiscountsFailed + "\n" + discountMessage);
            }
            if (walletErrors.Count() != 0)
            {
                string walletMessage = "";
                foreach (string error in walletErrors)
                {
                    walletMessage += error + "\n";
                }
                this._messageBox?.Show(Resources.DiscountsFailed + "\n" + walletMessage);
            }
        }

        /// <summary>
        /// Defaults to one unit. When rewardType and valueType both equal 2, the quantity is the
        /// smaller of the reward points and the subtotal.
        /// </summary>
        private decimal CalculateQuantity(wallet wallet, rewardPoint rewardPoint, decimal subTotal)
        {
            try
            {
                decimal quantity = 1;
                if (wallet.rewardType == 2 && wallet.valueType == 2)
                {
                    // Points of 20 with a subtotal of 12.40 give 12.40; points of 5 give 5; equal
                    // values give the subtotal.
                    quantity = rewardPoint.points < subTotal
                        ? rewardPoint.points
                        : subTotal;
                }

                return quantity;
            }
            catch (Exception e)
            {
                this._logger?.LogError(string.Empty, string.Empty, "Failed to CalculateQuantity in: TransactionRedeem.CalculateQuantity.\nError Message: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Produces one binder per unit of each expiration entry, and one undated binder for a
        /// reward with no entries. For example, entries of dateA with quantity 3 and dateB with
        /// quantity 1 give four binders.
        /// </summary>
        private List<RewardBinder> BuildRewardBinders(BalanceInquiryResponse balanceInquiryResponse)
        {
            try
            {
                List<RewardBinder> rewardBinders = new List<RewardBinder>();
                foreach (rewardPoint rewardPoint in balanceInquiryResponse.rewardPoints)
                {
                    List<string> expirationDates = new List<string>();
                    foreach (expirationDate expirationDate in rewardPoint.expirationDates)
                    {
                        // Added unconditionally, so an entry with quantity 0 or 1 still
                        // contributes exactly one row.
                        expirationDates.Add(expirationDate.date);
                        if (expirationDate.quantity > 1)
                        {
                            for (int i = 1; i < expirationDate.quantity; i++)
                            {
                                expirationDates.Add(expirationDate.date);
                            }
                        }
                    }

                    if (expirationDates.Count > 0)
                    {
                        foreach (string date in expirationDates)
                        {
                            // TryParse uses the current culture; a date that fails to parse still
                            // produces a binder, with a null date.
                            if (DateTime.TryParse(date, out DateTime dateVal))
                            {
                                rewardBinders.Add(new RewardBinder(rewardPoint.pointName, dateVal, rewardPoint));
                            }
                            else
                            {
                                rewardBinders.Add(new RewardBinder(rewardPoint.pointName, null, rewardPoint));
                            }
                        }
                    }
                    else
                    {
                        rewardBinders.Add(new RewardBinder(rewardPoint.pointName, null, rewardPoint));
                    }
                }

                return rewardBinders;
            }
            catch (Exception e)
            {
                this._logger?.LogError(string.Empty, string.Empty, "Failed to BuildRewardBinders in: TransactionRedeem.BuildRewardBinders.\nError Message: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Sends one void request holding one walletContent per dictionary entry. Each entry is
        /// appended to the list the selector returns from the request, so that list must already
        /// exist. Communication exceptions are shown and swallowed; other failures are logged and
        /// rethrown.
        /// </summary>
        private void VoidAddRedeem(int currentEmployeeId,
            int currentTerminalId, long orderId, string printedCardNumber, Dictionary<int, decimal> quantityByWalletCode, Func<VoidAddRedeemRequest, List<walletContent>> getWalletContent)
        {
            LogMethod(orderId.ToString(), "VoidAddRedeem");
            try
            {
                VoidAddRedeemRequest voidAddRedeemRequest = new VoidAddRedeemRequest();

                CardInfo card = new CardInfo
                {
                    printedCardNumber = printedCardNumber,
                    swipeFlag = false
                };

                voidAddRedeemRequest.headerInfo = this._caller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, orderId.ToString());
                voidAddRedeemRequest.cardInfo = card;
                voidAddRedeemRequest.storeAndForward = false;

                foreach (var kvp in quantityByWalletCode)
                {
                    walletContent content = new walletContent()
                    {
                        quantity = kvp.Value,
                        walletCode = kvp.Key
                    };

                    // The selector is evaluated once per entry, so it must return the same list
                    // each time for all entries to land in one request.
                    getWalletContent(voidAddRedeemRequest).Add(content);
                }

                try
                {
                    // The processor call runs inside the wait action, and its result is checked
                    // afterwards.
                    ResultHandler.CheckResult(this._windowController?.PerformWaitAction(
                        Resources.ContactingCompCardsProcessor,
                        () => this._caller?.ProcessVoidAddRedeem(voidAddRedeemRequest)));
                }
                catch (Syrator.Credit.CardProcessorCommunicationException e)
                {
                    this._messageBox?.Show(ErrorPrefix + e.Message);
                }

            }
            catch (Exception e)
            {
                this._logger?.LogError(orderId.ToString(),string.Empty, "Failed to VoidAddRedeem in: TransactionRedeem.VoidAddRedeem\nError Message: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Shows the ContactingCompCardsProcessor wait message while the inquiry runs and returns
        /// its response unchecked; callers run CheckResult themselves.
        /// </summary>
        private BalanceInquiryResponse RetrieveBalance(BalanceInquiryRequest balanceInquiryRequest)
        {
            return this._windowController.PerformWaitAction(Resources.ContactingCompCardsProcessor,
                () => this._caller?.ProcessGetBalanceInquiry(balanceInquiryRequest));
        }

        /// <summary>
        /// With balances after redemption of A:2 and no entry for B, prior names A and B produce
        /// the RewardInfo string "A:2,B:0.00". A null order or a null response writes nothing.
        /// </summary>
        private void ProcessReceipt(IOrder order, BalanceInquiryResponse response, List<string> priorRewards)
        {
            if (order == null)
            {
                return;
            }
            if (response == null)
            {
                return;
            }

            // Creates the bag when it is absent, so both SetValue calls have a target.
            order.AdditionalData = order.AdditionalData ?? new Syrator.NameValuePairs();
            order.AdditionalData.SetValue(CompCardField.CardNumberMasked.ToString(), Syrator.Credit.CardHelper.MaskGiftCardNumber(response.printedCardNumber));

            List<rewardPoint> rewardPoints = response.rewardPoints;
            string payHistoryValues = "";
            foreach (string priorReward in priorRewards)
            {
                // Matches the exact pointName and uses the first match. A name no longer on the
                // card gives 0.00, and a duplicated prior name appears twice.
                decimal balance = rewardPoints.Find(x => x.pointName.Equals(priorReward))?.points ?? 0.00M;
                payHistoryValues = payHistoryValues + $"{priorReward}:{balance}" + ",";
            }
            // Drops the trailing comma; with no prior rewards the value stays empty.
            payHistoryValues = !string.IsNullOrEmpty(payHistoryValues) ? payHistoryValues.Remove(payHistoryValues.Length - 1) : "";

            order.AdditionalData.SetValue(CompCardField.RewardInfo.ToString(), payHistoryValues);
        }

        /// <summary>
        /// Joins the class and method names with no separator, giving for example
        /// "TransactionRedeemVoidRewards". A null order id is logged as an empty string.
        /// </summary>
        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            string tag = nameof(TransactionRedeem) + methodName;
            this._logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation, "Beginning logic for method: " + tag);
        }
        #endregion

        /// <summary>
        /// Put before communication exception messages, with the processor error prefix on its own
        /// line above the message.
        /// </summary>
        private string ErrorPrefix = $"{Resources.PaytronixErrorPrefix}\n";

    }
}
