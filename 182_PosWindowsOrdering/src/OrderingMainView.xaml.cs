/*
 * Implements the ordering window's functions for entering promotion codes, setting the pending
 * item quantity, repeating payments, combos or items, rushing sent kitchen items, restoring saved
 * panels, redeeming rewards and showing a customer's reward history. Several functions here are
 * virtual stubs that only call ReportUnsupportedBehavior. Each function reports its outcome
 * through the shared _lastFunctionResult field, and most failures also show a message box.
 * _quantityDigits carries the typed quantity between Quantity calls. _lastOrderItemId links a
 * successful Repeat to a later Repeat that has no selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Resource = Pos.Windows.Resources;
using Pos.Loyalty.Core;
using Pos.DataStructures;
using Pos.Settings;
using Pos.Reductions;
using Pos.Exceptions;
using Pos.Reporting;
using Pos.Groups;
using Enums = Pos.Windows.Enums;
using ClientException = Pos.Windows.Exceptions.ClientException;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Resolves a code to a promotion and applies it. A regular promotion code is looked up
        /// first, and the single-use lookup through the given processor runs only when that finds
        /// nothing. Every failure path sets eContinueFailure.
        /// </summary>
        public void PromotionCode(SingleUsePromotionProcessor processor, string promotionCode)
        {
            // Both checks run before any prompt, so the keyboard never opens for an invalid order
            // or for a combo that is not fully filled.
            if (!VerifyCurrentOrder(false) || !VerifyAllCombosAreFulfilled(true))
            {
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            int? externalId = null;

            // The prompt allows up to 20 characters and appears only when the caller passed no
            // code. A cancelled or empty entry ends in failure at the next check.
            if (String.IsNullOrEmpty(promotionCode))
                OrderingFunctionHelper.GetKeyboardText(UserMessages.EnterPromotionCode, 20, out promotionCode);

            if (String.IsNullOrEmpty(promotionCode))
            {
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            Promotion promotion = clientInterface.Promotions.LookupPromotionByCode(promotionCode);

            if (promotion == null)
            {
                try
                {
                    // externalId is set only on this path and stays null for regular codes. It is
                    // passed to Promotion below.
                    SingleUsePromotionId singleUsePromoId = clientInterface.GetSingleUsePromotionByCode(promotionCode, processor);

                    if (singleUsePromoId != null && singleUsePromoId.PromotionId != null)
                    {
                        externalId = singleUsePromoId.ExternalId;
                        promotion = clientInterface.Promotions.GetById(singleUsePromoId.PromotionId.Value);
                        // A single-use id that points to a promotion missing from the local list
                        // is thrown as already redeemed, so the catch below shows that message.
                        if (promotion == null)
                        {
                            throw new SingleUsePromotionCodeAlreadyRedeemedException();
                        }
                    }
                }
                catch (SingleUsePromotionCodeAlreadyRedeemedException)
                {
                    // The processor value is formatted into the message, so the cashier sees which
                    // processor rejected the code.
                    string message = String.Format(UserMessages.PromotionCodeAlreadyRedeemed, processor);
                    PosClientMessageBox.Show(message);
                    _lastFunctionResult = FunctionResult.eContinueFailure;
                    return;
                }
                catch (SingleUsePromotionNotConfiguredException)
                {
                    string message = String.Format(UserMessages.PromotionProcessorNotConfigured, processor);
                    PosClientMessageBox.Show(message);
                    _lastFunctionResult = FunctionResult.eContinueFailure;
                    return;
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    _lastFunctionResult = FunctionResult.eContinueFailure;
                    return;
                }

            }

            // This is reached when neither lookup matched, including when the single-use lookup
            // returned null or an id without a PromotionId.
            if (promotion == null)
            {
                PosClientMessageBox.Show(UserMessages.NotAValidPromotionCode);
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            // The Promotion overload applies the resolved promotion, and a false result from it is
            // treated as failure here.
            if (!Promotion(promotion, promotionCode, processor, externalId))
            {
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            _lastFunctionResult = FunctionResult.eContinue;
        }

        /// <summary>
        /// Turns a PromotionException from EnsureOrderIsQualified into a message box and a false
        /// result. Any other exception propagates.
        /// </summary>
        private bool isPromotionQualified(Order order, Promotion promotion, ILocationSettings settings)
        {
            try
            {
                PromotionHelper.EnsureOrderIsQualified(50.0160m, order, promotion, Settings);
            }
            catch (PromotionException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the quantity used for the next item from XML parameters. A parameter quantity of 0
        /// means the cashier is prompted for it.
        /// </summary>
        private void Quantity(string parametersText)
        {
            StartInactivityTimer();
            Order order = OrderController.GetCurrent();

            if (order == null)
            {
                PosClientMessageBox.Show(Resource.UserMessages.NoCurrentOrder);
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.YouCannotChangeQuantitiesOnClosedOrder);
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }


            QuantityParameters parameters = QuantityParameters.FromXml(parametersText);
            short quantity = parameters.Quantity;
            bool appendToCurrentQuantity = parameters.AppendToCurrentQuantity;
            int numericQuantity = quantity;
            if (quantity == 0)
            {
                // The pad accepts whole numbers of up to 3 digits. A cancelled or empty pad falls
                // back to 1, so entering 12 gives 12 and cancelling gives 1.
                var quantityModal = new NumericPadModal { Title = UserMessages.EnterQuantity, NumericPad = { Value = String.Empty, DecimalPrecision = 0, MaxDigits = 3 } };

                var modalResult = quantityModal.Show();
                if (modalResult && quantityModal.NumericPad.Value.Length > 0)
                {
                    numericQuantity = int.Parse(quantityModal.NumericPad.Value);
                }
                else
                {
                    numericQuantity = 1;
                }
            }

            // With append, the digits already held are added to the new value, and empty digits
            // count as 0. For example, held "5" plus a parameter of 3 gives 8.
            if (appendToCurrentQuantity)
            {
                numericQuantity += Int32.Parse(_quantityDigits.Length > 0 ? _quantityDigits : "0");
            }

            // The total must fit in a short. For example, held "1" appended to a parameter of
            // 32767 gives 32768, which is refused and leaves _quantityDigits unchanged.
            if (numericQuantity > short.MaxValue)
            {
                PosClientMessageBox.Show(string.Format(UserMessages.YouCannotUseQuantityGreaterThan, short.MaxValue.ToString()));
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            // The new total is kept as text in _quantityDigits, so a later appending call builds
            // on it. OrderQuantity is then pushed to the order manager.
            _quantityDigits = numericQuantity.ToString();
            OrderController.OrderManager.CurrentQuantity = OrderQuantity;
            _lastFunctionResult = FunctionResult.eContinue;
        }
        /// <summary>
        /// These virtual functions only report unsupported behavior in this class, and any real
        /// behaviour must come from an override.
        /// </summary>
        public virtual void RecallNext()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void RecallNextOpen()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void RecallOrder(string parametersText)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void RecallOrder(RecallType recallType)
        {
            ReportUnsupportedBehavior();
        }
        public virtual void RecallPrevious()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// The loyalty service supplies the result. This method does not set _lastFunctionResult
        /// itself on an early return or on a LoyaltyException, which only shows its message.
        /// </summary>
        private void RedeemRewards()
        {
            Order order = OrderController.GetCurrent();

            if (!IsOrderValidForButtonBehavior(order)) return;

            try
            {
                _lastFunctionResult = LoyaltyService.RedeemRewards(order);
            }
            catch (LoyaltyException ex)
            {
                PosClientMessageBox.Show(ex.Message);
            }
        }

        public virtual void Release(bool sendOnRelease)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void Release(string parametersText)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void ReopenOrder()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Script entry point for Repeat. It stops when DisplayErrorForUnsupportedModifierBehavior
        /// reports an error, and otherwise reads PromptForQuantity from the XML.
        /// </summary>
        public void Repeat(string parametersText)
        {
            if (DisplayErrorForUnsupportedModifierBehavior()) return;

            var parameters = RepeatItemsParameters.FromXml(parametersText);
            var promptForQuantity = parameters.PromptForQuantity;
            Repeat(promptForQuantity);
        }

        /// <summary>
        /// Repeats one of three selections, checked in priority order: a single selected payment,
        /// selected combo promotions, or selected items (falling back to the last repeated item).
        /// The result is preset to failure, so every early return below reports failure unless it
        /// sets something else.
        /// </summary>
        public void Repeat(bool promptForQuantity)
        {
            _lastFunctionResult = FunctionResult.eContinueFailure;

            var order = OrderController.GetCurrent();
            if (order == null || OrderList == null)
            {
                PosClientMessageBox.Show(Resource.UserMessages.NoCurrentOrder);
                return;
            }

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.CannotRepeatItemsOnClosedOrder);
                return;
            }

            var numberOfTimesToRepeat = 1;
            if (promptForQuantity)
            {
                // The pad starts at 1, with at most 2 digits and a minimum of 1. Cancelling
                // returns eReturnToPrevious instead of failure.
                var repeatModal = new NumericPadModal { Title = UserMessages.HowManyTimes, NumericPad = { DecimalPrecision = 0, MaxDigits = 2, MinRange = 1, Value = numberOfTimesToRepeat.ToString() } };

                if (!repeatModal.Show())
                {

                    LastFunctionResult = FunctionResult.eReturnToPrevious;
                    return;
                }

                numberOfTimesToRepeat = 0;
                if (repeatModal.NumericPad.Value.Length > 0)
                {
                    numberOfTimesToRepeat = int.Parse(repeatModal.NumericPad.Value);
                }

                // An empty or zero entry is treated the same as cancelling.
                if (numberOfTimesToRepeat == 0)
                {
                    LastFunctionResult = FunctionResult.eReturnToPrevious;
                    return;
                }
            }

            var clientInterface = PosWindowsClient.ClientInterface;

            // A selected payment takes priority over items and combos. Exactly one payment may be
            // selected, and it must not be deleted.
            var selectedPayments = GetSelectedPayments();
            if (selectedPayments.Length > 0)
            {
                if (order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.CannotRepeatPaymentsFromClosedOrder);
                    return;
                }

                if (selectedPayments.Length > 1)
                {
                    PosClientMessageBox.Show(UserMessages.SelectOnePayment);
                    return;
                }

                var selectedPayment = selectedPayments.FirstOrDefault();
                if (selectedPayment.Deleted)
                {
                    PosClientMessageBox.Show(UserMessages.CannotRepeatDeletedPayments);
                    return;
                }

                var tender = clientInterface.Tenders.GetById(selectedPayment.TenderId);
                if (!OrderingFunctionHelper.ValidateTender(tender)) return;

                // Training orders keep till 0 and skip the till and job checks.
                var tillNumber = 0;//No Till for Training Orders
                if (!order.Training)
                {
                    Till till;
                    // The employee's till is fetched, or created if needed. If that fails, the
                    // method returns with failure already set.
                    if (!OrderingFunctionHelper.GetEmployeeTill(Enums.EmployeeTillOptions.CreateTillIfNeeded, out till)) return;
                    tillNumber = till.Number;

                    var job = clientInterface.CurrentEmployeeCurrentJob;
                    // A table-service job flagged NoCashTransactions may not repeat a cash tender.
                    if (job.IsTableService && tender.Type == TenderType.Cash && job.NoCashTransactions)
                    {
                        PosClientMessageBox.Show(string.Format(UserMessages.YourCurrentJobCannotProcessCashTransactions, job.Name));
                        return;
                    }
                }

                // The listed tender types are refused with a message. A credit card is repeated by
                // CreditCardService, whose true or false result decides the outcome. When that
                // call yields null, or the tender type is not listed, the code falls through to
                // eContinue.
                switch (tender.Type)
                {
                    case TenderType.Cash:
                    case TenderType.Charge:
                    case TenderType.Coupon:
                    case TenderType.GiftCertificate:
                    case TenderType.NonRedeemGiftCertificate:
                    case TenderType.Deposit:
                    case TenderType.DepositRefund:
                    case TenderType.StoredValue:
                        PosClientMessageBox.Show(UserMessages.CreditCardsDepositsCanBeRepeated);
                        return;
                    case TenderType.CreditCard:
                        var ccPayment = (Pos.State.Ordering.CreditCardPayment)selectedPayment;
                        var repeatResult = CreditCardService?.Repeat(order, tender, ccPayment, tillNumber);
                        if (repeatResult != null)
                        {
                            _lastFunctionResult = repeatResult.Value ? FunctionResult.eContinue : FunctionResult.eContinueFailure;
                            return;
                        }
                        break;
                }

                _lastFunctionResult = FunctionResult.eContinue;

                return;
            }

            // Only promotions of type Combo are collected, from both order-level and item-level
            // selections. Other selected promotions are ignored, and the item path is used if no
            // combo remains.
            var selectedPromotions = GetSelectedPromotions();
            var selectedRepeatablePromotions = new List<ISelectedPromotionItem>();
            foreach (var selectedPromotion in selectedPromotions)
            {
                var promotion = clientInterface.Promotions.GetById(selectedPromotion.PromotionId);
                if (promotion != null && promotion.Type == PromotionType.Combo)
                {
                    if (selectedPromotion.TypeForSelection == SelectedPromotionItemType.OrderPromotion)
                    {
                        selectedRepeatablePromotions.Add(((OrderPromotion)selectedPromotion));
                    }

                    else if (selectedPromotion.TypeForSelection == SelectedPromotionItemType.OrderItemPromotion)
                    {
                        selectedRepeatablePromotions.Add(((OrderItemPromotion)selectedPromotion));
                    }
                }
            }

            // Any system-applied combo aborts the whole repeat. Combos whose items fail
            // CheckItemsAvailability are left out silently. An item-level selection repeats its
            // parent OrderPromotionId.
            if (selectedRepeatablePromotions.Count > 0)
            {
                var orderPromotionIdsToRepeat = new IdList();
                foreach (var selectedPromotion in selectedRepeatablePromotions)
                {
                    if (selectedPromotion.TypeForSelection == SelectedPromotionItemType.OrderPromotion)
                    {
                        var orderPromo = (OrderPromotion)selectedPromotion;
                        if (orderPromo.IsSystemApplied)
                        {
                            PosClientMessageBox.Show(UserMessages.CannotRepeatSystemAppliedCombo);
                            return;
                        }
                        if (CheckItemsAvailability(orderPromo.OrderItemIds))
                        {
                            orderPromotionIdsToRepeat.Add(((OrderPromotion)selectedPromotion).Id);
                        }
                    }
                    else if (selectedPromotion.TypeForSelection == SelectedPromotionItemType.OrderItemPromotion)
                    {
                        var orderItemId = new IdList { ((OrderItemPromotion)selectedPromotion).OrderEntryId };
                        if (CheckItemsAvailability(orderItemId))
                        {
                            orderPromotionIdsToRepeat.Add(((OrderItemPromotion)selectedPromotion).OrderPromotionId);
                        }
                    }
                }

                try
                {
                    // The selected combos are repeated in a single call, numberOfTimesToRepeat
                    // times each.
                    clientInterface.RepeatCombos(order.Id, orderPromotionIdsToRepeat, numberOfTimesToRepeat);
                }
                catch (ClientException exception)
                {
                    PosClientMessageBox.Show(exception.Message);
                    return;
                }

                _lastFunctionResult = FunctionResult.eContinue;
                return;
            }

            // A selected gift card item blocks the item repeat entirely.
            var selectedGiftCardItems = GetSelectedGiftCardItems();
            if (selectedGiftCardItems.Count > 0)
            {
                PosClientMessageBox.Show(UserMessages.GiftCardCannotBeRepeated);
                return;
            }

            var orderItemIds = new IdList();
            var itemsToRepeat = GetSelectedItems();
            // With no selection, the item stored by the last successful repeat is used, and -1
            // means there is none. A split item is refused. If the stored id is not an item, the
            // list stays empty.
            if (itemsToRepeat.Count == 0)
            {
                if (_lastOrderItemId == -1)
                {
                    PosClientMessageBox.Show(UserMessages.SelectItemToRepeat);
                    return;
                }

                var orderEntry = order.Entries.GetById(_lastOrderItemId);

                if (orderEntry != null && orderEntry.Type == OrderEntryType.Item)
                {
                    var orderItem = orderEntry as OrderItem;

                    if (orderItem != null)
                    {
                        if (orderItem.SplitItemId > 0)
                        {
                            PosClientMessageBox.Show(UserMessages.SplitItemsCannotBeRepeated);
                            return;
                        }

                        itemsToRepeat.Add(orderItem);
                    }
                }
            }

            // These are active items that belong to a composite, and they are used below to check
            // that a composite is complete.
            var activeComponentItems = order.GetActiveItems().Where(i => i.CompositeOrderItemId != 0).ToList();

            // A component item may only be repeated together with its composite parent. For
            // example, a selected component with CompositeOrderItemId 7 is refused unless item 7
            // is also selected.
            if (itemsToRepeat.Any(i => i.CompositeOrderItemId > 0 && itemsToRepeat.All(j => j.Id != i.CompositeOrderItemId)))
            {
                PosClientMessageBox.Show(UserMessages.CannotRepeatComponentItems);
                return;
            }

            // allItems keeps the first selected entry for each ItemId. When repeating more than
            // once, only those entries are checked and repeated. For example, two entries of the
            // same item repeated 3 times yield one id.
            var allItems = new OrderItems();
            allItems.AddRange(itemsToRepeat.GroupBy(i => i.ItemId).Select(j => j.First()));
            var itemsToCheck = numberOfTimesToRepeat > 1 ? allItems : itemsToRepeat;

            // Calculate 
            var currentNumOfEntries = order.GetSumOfOrderEntries();
            // The added entry count is the items plus their modifiers, multiplied by the repeat
            // count. For example, 2 items with 3 modifiers repeated twice add (2+3)*2=10. With 95
            // entries and a limit of 100, that is refused, and the message reports 5 remaining.
            var itemsToAddCount = (itemsToCheck.Count + itemsToCheck.Sum(i => i.GetCountOfModifiers())) * numberOfTimesToRepeat;
            if (currentNumOfEntries + itemsToAddCount > Define.MaxAllowedEntriesNumber)
            {
                PosClientMessageBox.Show(string.Format(UserMessages.CannotAddMoreItemThanMaxToOrder, Define.MaxAllowedEntriesNumber - currentNumOfEntries, Define.MaxAllowedEntriesNumber));
                return;
            }

            foreach (var orderItem in itemsToCheck)
            {
                // Component items are not repeated on their own here, so they never reach
                // orderItemIds. They are verified through their composite parent.
                if (orderItem.CompositeOrderItemId > 0)
                    continue;

                var item = clientInterface.Items.GetById(orderItem.ItemId);
                var itemsToVerify = new List<Item> { item };

                // A prepaid virtual product card, an item with a tare, or a split item each abort
                // the whole repeat.
                if (item.ItemType == ItemType.Prepaid)
                {
                    if (item.PrepaidItemType == PrepaidItemType.VirtualProductCard)
                    {
                        PosClientMessageBox.Show(UserMessages.PrepaidItemsCannotBeRepeated);
                        return;
                    }
                }

                if (item.TareId != 0)
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CannotRepeatItemsSoldByWeight);
                    return;
                }

                if (orderItem.SplitItemId > 0)
                {
                    PosClientMessageBox.Show(UserMessages.SplitItemsCannotBeRepeated);
                    return;
                }

                // Every component of a composite must have a matching active component item, so
                // the First call below always finds one. Each component's item is added to the
                // availability check.
                if (item.ItemType == ItemType.Composite)
                {
                    if (item.Components.Any(i => activeComponentItems.All(j => j.CompositeOrderItemId != orderItem.Id || j.CompositeComponentId != i.Id)))
                    {
                        PosClientMessageBox.Show(UserMessages.IncompleteComboItemCannotBeRepeated);
                        return;
                    }

                    foreach (var component in item.Components)
                    {
                        var activeComponentItem = activeComponentItems.First(i => i.CompositeOrderItemId == orderItem.Id && i.CompositeComponentId == component.Id);
                        itemsToVerify.Add(clientInterface.Items.GetById(activeComponentItem.ItemId));
                    }
                }

                foreach (var singleItem in itemsToVerify)
                {
                    var itemState = clientInterface.GetItemState(singleItem.Id);

                    // An available quantity of -1 or 0 skips the check. Otherwise the item is
                    // refused when the unsent quantity of this item plus the repeated quantity
                    // exceeds the available quantity.
                    if (itemState.QuantityAvailable != -1 && itemState.QuantityAvailable != 0
                        && order.GetOrderedItemQuantities(singleItem.Id).Unsent + orderItem.Quantity * numberOfTimesToRepeat > itemState.QuantityAvailable)
                    {
                        PosClientMessageBox.Show(singleItem.Name + " " + UserMessages.IsNotAvailable);
                        return;
                    }
                }
                // An id is added only after all of its checks pass. Any failure aborts before the
                // server call, so nothing is partly repeated.
                orderItemIds.Add(orderItem.Id);
            }


            try
            {
                clientInterface.Repeat(order.Id, orderItemIds, numberOfTimesToRepeat);
            }
            catch (ClientException exception)
            {
                PosClientMessageBox.Show(exception.Message);
                return;
            }

            // The last repeated id is remembered, so a later Repeat with nothing selected repeats
            // it again.
            _lastOrderItemId = orderItemIds.LastOrDefault();
            _lastFunctionResult = FunctionResult.eContinue;
        }

        public virtual void ReplaceCustomerCard()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void Report(ReportType reportType)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void Report(string parametersText)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void ReprintCheckout()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void ReprintCreditDraft()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Asks the server to rush the current order's sent kitchen items, using the cell number
        /// from the XML parameters. It requires a valid current order that has sent items.
        /// </summary>
        private void ReprioritizeKitchenOrder(string parametersText)
        {
            // Invalid parameters return without setting _lastFunctionResult.
            if (!VerifyScriptParameters(parametersText)) return;

            var parameters = ReprioritizeKitchenOrderParameters.FromXml(parametersText);
            var clientInterface = PosWindowsClient.ClientInterface;

            if (!VerifyCurrentOrder(false))
            {
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            Order order = OrderController.GetCurrent();
            if (order == null)
            {
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            if (!order.HasSentItems())
            {
                PosClientMessageBox.Show(UserMessages.ThereAreNoSentItemsInTheKitchenToReprioritize);
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }


            try
            {
                clientInterface.RushKitchenOrder(order.Id, parameters.CellNumber);
            }
            catch (ClientException exception)
            {
                PosClientMessageBox.Show(exception.Message);
                _lastFunctionResult = FunctionResult.eContinueFailure;
                return;
            }

            PosClientMessageBox.Show(UserMessages.AllSentItemsHaveBeenSuccessfullyReprioritized);

            _lastFunctionResult = FunctionResult.eContinue;
        }

        /// <summary>
        ///     Restore the visibility of panels on the order screen.
        /// </summary>
        public void RestorePanels()
        {
            // _savedPanels works as a stack, so the most recently saved set of panel ids is
            // restored. All panels are hidden first, so only that set ends up open. An empty stack
            // changes nothing.
            if (_savedPanels.Count > 0)
            {
                HideAllPanels();
                IdList panelIds = _savedPanels.Pop();
                OpenPanels(panelIds, false);
            }
        }

        /// <summary>
        /// Shows the current customer's loyalty reward history. It requires the
        /// EnsureSyratorLoyaltyProvider check to pass, above-store access to the report function,
        /// and a current order with a customer assigned.
        /// </summary>
        private void RewardHistory()
        {
            if (!EnsureSyratorLoyaltyProvider())
            {
                return;
            }

            // Failure is set only after the provider check, so a failed provider check leaves
            // _lastFunctionResult unchanged.
            _lastFunctionResult = FunctionResult.eContinueFailure;

            string[] functionNames = { "InStoreFrontendService.Report" };
            if (!CheckAboveStoreAccessForFunctions(functionNames))
            {
                return;
            }

            var currentOrder = OrderController.GetCurrent();
            if (currentOrder == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentOrder);
                return;
            }

            if (!currentOrder.CustomerAssigned)
            {
                PosClientMessageBox.Show(UserMessages.NoCustomerAssigned);
                return;
            }

            // Get Reward History for this customer
            var clientInterface = PosWindowsClient.ClientInterface;
            Pos.Reports.RegisterLoyaltyRewardsData rewardsData = null;
            try
            {
                // The report is fetched before the worker starts. Its activity, order and reward
                // times are converted to the location's local time, and any list that is null is
                // skipped.
                rewardsData = (Pos.Reports.RegisterLoyaltyRewardsData)clientInterface.RegisterRewardsReport(currentOrder.CustomerId);
                var locationOptions = Settings.Options.Location;

                rewardsData?.ActivityRecords?.ForEach(x => x.ActivityTime = locationOptions.GetLocalTime(x.ActivityTime));
                rewardsData?.OrderRecords?.ForEach(x => x.OrderTime = locationOptions.GetLocalTime(x.OrderTime));
                rewardsData?.RewardRecords?.ForEach(x => x.EarnedTime = locationOptions.GetLocalTime(x.EarnedTime));
            }
            catch (ClientException exception)
            {
                PosClientMessageBox.Show(exception.Message);
                return;
            }


            // The worker only shows the loading message. On completion, it hides the message and
            // either opens the history dialog with the data already fetched or shows the error.
            // Errors that are not ClientExceptions are also logged as critical.
            var bw = new BackgroundWorker();
            bw.DoWork += delegate (object o, DoWorkEventArgs e)
            {
                WindowController.ShowTopLevelMessage(UserMessages.LoadingRewardHistory);
            };

            bw.RunWorkerCompleted += delegate (object o, RunWorkerCompletedEventArgs e)
            {
                WindowController.HideTopLevelMessage();

                if (e.Error != null)
                {
                    if (e.Error is ClientException)
                    {
                        PosClientMessageBox.Show(e.Error.Message);
                        return;
                    }

                    const string message = "Unhandled exception loading reward history";
                    Logger.LogCritical(e.Error, message);
                    PosClientMessageBox.Show(e.Error.Message, MessageBoxButtonType.OK, MessageBoxIconType.Error);
                    return;
                }

                var rewardHistoryWindow = new RewardHistoryWindow(this, rewardsData);
                rewardHistoryWindow.ShowDialog();
            };

            // Start the background worker
            StopInactivityTimer(true);
            // eContinue is set right after the worker starts, without waiting for the dialog to
            // open or close.
            bw.RunWorkerAsync();
            _lastFunctionResult = FunctionResult.eContinue;
        }
    }
}
