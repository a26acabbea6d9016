/*
 * Implements script-driven button functions of the ordering screen: ordering menu and weighted
 * items, claiming an order confirmation display, paying through a payment device, printing, and
 * applying promotions. Most functions follow one pattern. They check the XML parameter text with
 * VerifyScriptParameters, parse it, and validate the current order and terminal. On the first
 * problem they show a message and set _lastFunctionResult to Failed, and they set Success once the
 * work is done. The promotion override helpers share _userSelectedToOverrideExistingPromo, so once
 * the user agrees to override existing promotions, no further prompt appears while that flag stays
 * set.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Processing;
using Pos.State.Processing.Helpers;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Utilities;
using Pos.Windows.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Controls;
using ItemHelper = Pos.State.Ordering.ItemHelper;
using SystemFonts = System.Drawing.SystemFonts;
using Window = System.Windows.Window;

namespace Pos.Windows.Ordering;

public partial class OrderingMainView :
  PosMainWindow,
  IOrderingMainView,
  IControlClickHandler,
  IFunctionProvider,
  IFunctionProvider2
{
  /// <summary>
  /// Orders the single menu item named by the parameters. When parameter verification fails, it
  /// returns without recording a result here.
  /// </summary>
  private void OrderMenuItem(string parametersText)
  {
    if (!VerifyScriptParameters(parametersText))
    {
      return;
    }

    OrderItemParameters orderItemParameters = OrderItemParameters.FromXml(parametersText);

    MenuItem selectedItem = PosWindowsClient.ClientInterface.MenuItems.GetById(orderItemParameters.ItemId);
    if (selectedItem == null)
    {
      PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.MenuItemNotFound);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // Passes both the menu item's ItemId and its own Id; the remaining arguments are null or
    // false.
    this.OrderItem(selectedItem.ItemId, selectedItem.Id, null, null, false);

    _lastFunctionResult = FunctionResult.Success;
  }
  /// <summary>
  /// Script entry point for weighted items: a missing or empty item list fails before any weighing
  /// starts.
  /// </summary>
  private void OrderWeightedItems(string parametersText)
  {
    if (!VerifyScriptParameters(parametersText))
    {
      return;
    }

    OrderWeightedItemsParameters orderWeightedItemsParameters = OrderWeightedItemsParameters.FromXml(parametersText);

    if (orderWeightedItemsParameters.ItemIds == null || orderWeightedItemsParameters.ItemIds.Count == 0)
    {
      PosClientMessageBox.Show(UserMessages.NoWeightedItemsConfigured);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    this.OrderWeightedItems(orderWeightedItemsParameters.ItemIds);
  }

  /// <summary>
  /// Orders several weighed items from one gross weight. Every listed item must be active, not
  /// deleted, quantity counted and have a tare. Each must also match the first item's unit
  /// precision, its price at the order's destination, and its PricePer, because one weight and one
  /// price are applied to all of them. The user picks a count per item, and the weight comes from
  /// the scale or a numeric pad. The tare total is subtracted, and the remainder is split evenly
  /// per piece.
  /// </summary>
  private void OrderWeightedItems(IdList itemIds)
  {
    ClientInterface clientInterface = PosWindowsClient.ClientInterface;

    decimal totalMultiTareWeight = 0.0m;
    int itemsUnitOfPrecision = 0;
    decimal itemPrice = 0.0m;
    PricePer itemPricePer = default(PricePer);
    string firstItemName = string.Empty;

    Order currentOrder = OrderController.GetCurrent();
    if (currentOrder == null)
    {
      PosClientMessageBox.Show(UserMessages.NoCurrentOrder);
      return;
    }

    bool isFirstItem = true;
    foreach (int itemId in itemIds)
    {
      Item item = clientInterface.Items.GetById(itemId);

      // Looks the price up for the current time and the order's destination; later items are
      // compared against the first item's price.
      decimal currentOrderPrice = _itemPriceCalculator.GetPrice(item.Id, DateTime.Now, currentOrder.DestinationId);

      if (item.IsDeleted)
      {
        PosClientMessageBox.Show(string.Format(UserMessages.ItemDeleted, item.Name));
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }
      else if (!item.Active)
      {
        PosClientMessageBox.Show(string.Format(UserMessages.ItemNotActive, item.Name));
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }
      else if (!item.IsQuantityCounted || item.TareId == 0)
      {
        PosClientMessageBox.Show(string.Format(UserMessages.ItemCannotBeSoldByWeight, item.Name));
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }
      // The first item fixes the precision, price, PricePer and name that every later item is
      // checked against.
      if (isFirstItem)
      {
        itemsUnitOfPrecision = item.UnitPrecision;
        itemPrice = currentOrderPrice;
        itemPricePer = item.PricePer;
        firstItemName = item.Name;

        isFirstItem = false;
      }
      else
      {
        if (item.UnitPrecision != itemsUnitOfPrecision)
        {
          PosClientMessageBox.Show(string.Format(UserMessages.ItemsHaveDifferentUnitsOfPrecision, item.Name, firstItemName));
          _lastFunctionResult = FunctionResult.Failed;
          return;
        }
        if (currentOrderPrice != itemPrice)
        {
          PosClientMessageBox.Show(string.Format(UserMessages.ItemsHaveDifferentPrices, item.Name, firstItemName));
          _lastFunctionResult = FunctionResult.Failed;
          return;
        }
        if (item.PricePer != itemPricePer)
        {
          PosClientMessageBox.Show(string.Format(UserMessages.ItemsHaveDifferentSellByWeight, item.Name, firstItemName));
          _lastFunctionResult = FunctionResult.Failed;
          return;
        }
      }
    }

    // The dialog receives the current order and the validated item ids, and returns a count for
    // each item id.
    MultiTareWindow multiTareWindow = new(OrderController.GetCurrent(), itemIds)
    {
      Owner = this
    };

    if (!multiTareWindow.ShowDialog())
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    Dictionary<int, int> itemsWithCount = multiTareWindow.GetItemsWithCount();
    // Picking no items fails without a message.
    if (itemsWithCount.Count == 0)
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // Without a configured scale, the weight is always entered by hand. With a scale, the scale
    // helper can still choose manual entry.
    bool manualWeight = true;
    decimal weight = 0;
    if (ScaleManager.IsScaleConfigured())
    {
      GetScaleWeightResult getScaleWeightResult = OrderingUIHelper.GetScaleWeight(out weight);

      // Cancel out
      if (getScaleWeightResult == GetScaleWeightResult.Abort)
      {
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }

      manualWeight = getScaleWeightResult == GetScaleWeightResult.Manual;
    }

    if (manualWeight)
    {
      NumericPadModal numericPad = new NumericPadModal();
      // The prompt shows the shared PricePer, accepts the shared unit precision, and limits input
      // to 0 through 9999.99999.
      numericPad.Title = string.Format(UserMessages.PleaseEnter, itemPricePer);
      numericPad.NumericPad.DecimalPrecision = itemsUnitOfPrecision;
      numericPad.NumericPad.MinRange = 0d;
      numericPad.NumericPad.MaxRange = 9999.99999;
      bool showResult = numericPad.Show();

      if (showResult)
      {
        // If the pad is cancelled or the text does not parse, weight stays 0. The effective weight
        // is then at most zero whenever the tares are not negative, so the function fails below.
        decimal.TryParse(numericPad.NumericPad.Value, out weight);
      }
    }

    // Adds each picked count times its item's tare weight. Example: 2 pieces with tare 0.05 plus 1
    // piece with tare 0.10 give 0.20.
    foreach (var item in itemsWithCount)
    {
      var i = clientInterface.Items.GetById(item.Key);
      var tare = clientInterface.Tares.GetById(i.TareId);
      totalMultiTareWeight += item.Value * tare.Weight;
    }

    int itemsCount = itemsWithCount.Sum(i => i.Value);

    decimal effectiveWeightBeforeRounding = weight - totalMultiTareWeight;

    if (effectiveWeightBeforeRounding <= 0.0m)
    {
      PosClientMessageBox.Show(UserMessages.EffectiveWeightLessThanZero);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // Splits the net weight evenly per piece, rounded to 2 places. Example: gross 1.40 minus tares
    // 0.20 over 3 pieces gives 0.40 each.
    decimal effectiveWeightAfterRounding = decimal.Round(effectiveWeightBeforeRounding / itemsCount, 2);

    foreach (var itemWithCount in itemsWithCount)
    {
      Item item = clientInterface.Items.GetById(itemWithCount.Key);
      // Converts the per-piece weight for the item's PricePer and the current terminal before
      // ordering.
      decimal weightForOrderingAfterConversion = ItemHelper.GetAdjustedWeight(Settings, item.PricePer, clientInterface.CurrentTerminalId, effectiveWeightAfterRounding);
      // Literal backslash-n sequences in the item name become spaces on the order line.
      string name = item.Name.Replace("\\n", " ");

      // Adds one order line per piece, each with quantity 1 and the same weight.
      for (int i = 0; i < itemWithCount.Value; i++)
      {
        try
        {
          // Line price is the converted weight times the shared price, rounded to even; for
          // example, 0.40 at 5.00 gives 2.00. A ClientException stops the loop, and pieces already
          // ordered stay on the order.
          clientInterface.OrderItems(currentOrder.Id,
              item.Id,
              name,
              string.Empty,
              MoneyHelper.Round(weightForOrderingAfterConversion * itemPrice, RoundingMethod.ToEven), 
              1,
              weightForOrderingAfterConversion,
              1,
              new OrderItemModifiers(),
              new DeferredModifiers(),
              0,
              0,
              string.Empty,
              0,
              null);
        }
        catch (ClientException ex)
        {
          PosClientMessageBox.Show(ex.Message);
          _lastFunctionResult = FunctionResult.Failed;
          return;
        }
      }
    }
  }

  /// <summary>
  /// Makes this terminal the only claimant of the order confirmation display named by the
  /// parameters. It fails when the display setting is missing or the terminal is not eligible, and
  /// it returns quietly when this terminal can already claim the display. Otherwise it rebuilds the
  /// claim models from current state, sets this terminal as the display's only claimable terminal,
  /// and sends the update. When the client holds exactly one display, that display is released, and
  /// then a claim is attempted.
  /// </summary>
  private void OverrideOrderConfirmationDisplay(string parametersText)
  {
    if (!VerifyScriptParameters(parametersText))
    {
      return;
    }

    Pos.Settings.Layout.Buttons.Parameters.OverrideOrderConfirmationDisplayParameters ocdParams =
      Pos.Settings.Layout.Buttons.Parameters.OverrideOrderConfirmationDisplayParameters.FromXml(parametersText);

    ClientInterface clientInterface = PosWindowsClient.ClientInterface;
    OrderConfirmationDisplayOptions ocdOption = clientInterface.GetOrderConfirmationDisplaySetting(ocdParams.OrderConfirmationDisplayOptionsId);
    int currentTerminalId = clientInterface.CurrentTerminal.Id;

    // If the OCD doesn't exist due to an invalid id
    if (ocdOption == null)
    {
      PosClientMessageBox.Show(UserMessages.OrderConfirmationDisplayNotFound);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // If the ocd has Eligible restrictions (Selected Terminals) and this terminal or profile is not one of them
    if (ocdOption.LimitRegisters && !ocdOption.EligibleTerminalIds.Exists(et => et.Id == currentTerminalId))
    {
      PosClientMessageBox.Show(UserMessages.TerminalNotEligibleForOrderConfirmationDisplay);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // If this terminal has already claimed the OCD, return and use the already claimed one. Importantly, don't pop the OCD carousel/texty
    if (clientInterface
      .GetOrderConfirmationDisplayState()
      .OrderConfirmationDisplays
      .FirstOrDefault(ocd => ocd.Id == ocdParams.OrderConfirmationDisplayOptionsId)
      .ClaimableTerminalIds
      .Exists(t => t == currentTerminalId))
    {
      return;
    }

    Pos.IOrderConfirmationDisplaysClaimableTerminalModels ocdClaimableModels;
    IOrderConfirmationDisplaysClaimedTerminalModels ocdClaimedModels;

    // Builds claimable and claimed models from every display in the current state, so the update
    // below sends the full set with only this display changed.
    Pos.State.Processing.Helpers.UpdateOrderConfirmationDisplaysHelper.CreateUpdateOcdModels(
      clientInterface.GetOrderConfirmationDisplayState().OrderConfirmationDisplays,
      out ocdClaimableModels,
      out ocdClaimedModels
      );

    OrderConfirmationDisplayClaimableTerminalModel thisTerminalOcdClaimableModel = ocdClaimableModels
      .FirstOrDefault(ct => ct.OcdId == ocdParams.OrderConfirmationDisplayOptionsId);
    // The display's claimable list becomes exactly this terminal; any other terminal is dropped.
    thisTerminalOcdClaimableModel.TerminalIds.Clear();
    thisTerminalOcdClaimableModel.TerminalIds.Add(currentTerminalId);

    // Clear out from server ocd
    PosWindowsClient.ClientInterface.UpdateOrderConfirmationDisplays(ocdClaimedModels, ocdClaimableModels);

    // The release runs only when the client holds exactly one display.
    if (clientInterface.GetOrderConfirmationDisplays().Count is 1)
    {
      ClaimOrderConfirmationDisplayHelper.ReleaseOrderConfirmationDisplays(
            PosWindowsClient.ClientInterface,
            InStoreOrderConfirmationDisplays,
            new HashSet<int> { ocdParams.OrderConfirmationDisplayOptionsId }
            );
    }

    TryClaimingOnlyOrderConfirmationDisplay();
  }

  /// <summary>
  /// Runs the same claim attempt that ends OverrideOrderConfirmationDisplay.
  /// </summary>
  private void OrderConfirmationDisplaySelection()
  {
    TryClaimingOnlyOrderConfirmationDisplay();
  }

  /// <summary>
  /// Takes payment through the payment device, for the given amount or, when none is given, the
  /// order balance. Deferred order items go to their own flow first. A chain of checks follows: the
  /// device is ready, the order can take payment, the employee is not in training, modifiers and
  /// combos are complete, and the order is neither a training order nor dated in the future. The
  /// chain stops at the first failure.
  /// </summary>
  private void PaymentDevice(string parametersText, decimal? amount = null)
  {
    if (HasDeferredOrderItems)
    {
      RunDeferredOrderItemsFlow(true);
      return;
    }

    Order order = OrderController.GetCurrent();
    ClientInterface clientInterface = PosWindowsClient.ClientInterface;

    // A null PaymentDeviceService makes this comparison false, so the check passes.
    if (PaymentDeviceService?.IsPaymentDeviceInitialized == false)
    {
      PosClientMessageBox.Show(UserMessages.PaymentDeviceNotRegistered);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (!OrderingUIHelper.ValidateCurrentOrderCanReceivePayment())
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (!OrderingFunctionHelper.VerifyEmployeeIsNotTraining(clientInterface.CurrentEmployeeId, true))
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (!clientInterface.Options.Ordering.AllowDeferredModifiers)
    {
      // When deferred modifiers are not allowed, unselected modifiers stop the payment without
      // recording a result here.
      if (!AllItemModifiersHaveBeenSelected(order))
      {
        return;
      }
    }

    if (!VerifyAllCombosAreFulfilled(true))
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (order.Training)
    {
      PosClientMessageBox.Show(UserMessages.CannotApplyPaymentDevicePaymentToTrainingOrder);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (base.ClientInterface.IsOrderForFutureDate(order))
    {
      PosClientMessageBox.Show(UserMessages.PaymentDeviceCannotBeUsedForFutureOrders);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // When a live donation belongs to a known round-up charity and the redirector's round-up check
    // passes, the first active round-up charity's non-revenue item is ordered before the amount is
    // taken.
    if (order.Donations.Any(x => !x.Deleted && base.ClientInterface.Charities.TryGetValue(x.CharityId, out Charity charityData) && base.ClientInterface.Charities[x.CharityId].RoundUp)
      && PaymentServiceRedirector.CheckForDonationRoundUp(order))
    {
      // With no matching charity, FirstOrDefault yields a default pair whose Value is null, which
      // the check below handles.
      Charity activeRoundUpCharity = base.ClientInterface.Charities
        .Where(x => x.Value.IsActive && x.Value.RoundUp && x.Value.NonRevenueItemId != 0)
        .FirstOrDefault()
        .Value;

      if (activeRoundUpCharity != null)
      {
        OrderItemWithResult(activeRoundUpCharity.NonRevenueItemId);
      }
      else
      {
        Logger.LogDebug("Rounding up order but no charity item found.");
        PosClientMessageBox.Show(UserMessages.NoRoundUpCharity);
      }
    }

    if (amount == null)
    {
      amount = order.Balance;
    }

    // Verify Payment Amount...
    if (!OrderingFunctionHelper.ValidatePaymentAmount((decimal)amount))
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    // Whether a till is needed depends on the employee till option; failing to get one stops the
    // payment.
    if (!base.ClientInterface.TryGetTillForTender(EmployeeTillOptions.OnlyIfEmployeeTillsAreNotUsed, order, out Till till))
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    PaymentMethod? paymentMethod = PaymentMethod.None;
    // A null result, which also occurs when there is no redirector, returns without recording a
    // result; false records a failure.
    bool? paymentResult = PaymentServiceRedirector?.PaymentDeviceButtonBehavior(order, till, amount, parametersText, out paymentMethod);

    if (paymentResult.HasValue && !paymentResult.Value)
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (!paymentResult.HasValue)
    {
      return;
    }

    // Unsent items are sent only for orders that are neither refunds nor future orders.
    if (!order.Refund && order.FutureOrder == null && order.HasUnsentItems(50.0160m))
    {
      SendOrder();
    }

    _lastFunctionResult = FunctionResult.Success;
    // Tip and signature adjustment is skipped for the credit comp card approve-or-reject method;
    // the order is then closed if possible in either case.
    if (paymentMethod != PaymentMethod.PaymentViaCreditCompCardPurchaseApproveReject)
    {
      this.AdjustTipAndSignature(order);
    }

    this.CloseOrderIfPossible(order);
  }

  /// <summary>
  /// Virtual; this implementation only reports the behaviour as unsupported.
  /// </summary>
  public virtual void PrintLastOrder()
  {
    this.ReportUnsupportedBehavior();
  }

  /// <summary>
  /// Prints credit drafts for the last order. A missing last order or a failed print records
  /// Failed.
  /// </summary>
  private void PrintLastOrderCreditDrafts()
  {
    Order lastOrder = OrderingUIHelper.GetLastOrder();

    if (lastOrder == null)
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (OrderingUIHelper.PrintOrderCreditDrafts(lastOrder, false) == false)
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    _lastFunctionResult = FunctionResult.Success;
  }

  /// <summary>
  /// Prints the loyalty member summary for the current order's customer. It requires the loyalty
  /// provider, above-store access to both named functions, a current order with a customer, a
  /// non-training order and a local printer. Provider and access failures return without recording
  /// a result.
  /// </summary>
  public void PrintMemberSummary()
  {
    if (!EnsureSyratorLoyaltyProvider())
    {
      return;
    }

    string[] functions = new string[] { "InStoreFrontendService.GetCustomer",
      "InStoreFrontendService.GetCustomerLoyaltyActivitySummary" };
    if (!this.CheckAboveStoreAccessForFunctions(functions))
    {
      return;
    }

    Order order = OrderController.GetCurrent();

    if (order == null)
    {
      PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (order.CustomerId == Guid.Empty)
    {
      PosClientMessageBox.Show(UserMessages.NoCustomerCurrentOrder);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (order.Training)
    {
      PosClientMessageBox.Show(UserMessages.NoLoyaltyWhenTraining);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    if (OrderingUIHelper.CheckLocalPrinter() == false)
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    try
    {
      // A ClientException from printing is shown and recorded as a failure instead of propagating.
      OrderingPrintHelper.PrintMemberSummary(order.CustomerId, order.Id);
    }
    catch (ClientException ex)
    {
      PosClientMessageBox.Show(ex.Message);
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    _lastFunctionResult = FunctionResult.Success;
  }

  public virtual void PrintOrder()
  {
    this.ReportUnsupportedBehavior();
  }

  public virtual void PrintOrder(string parametersText)
  {
    this.ReportUnsupportedBehavior();
  }

  /// <summary>
  /// Reads the promotion id from the parameters and applies it; id 0 lets the user choose one.
  /// </summary>
  public void Promotion(string parametersText)
  {
    if (!VerifyScriptParameters(parametersText))
    {
      return;
    }

    int promotionId = PromotionParameters.FromXml(parametersText).PromotionId;
    Promotion(promotionId);
  }

  /// <summary>
  /// Applies a promotion by id after the current order and its combos are verified. Id 0 opens a
  /// chooser of active, non-deleted promotions that need no code. Closing the chooser without a
  /// choice keeps the id at 0, and the function fails.
  /// </summary>
  public void Promotion(int promotionId)
  {
    if (!VerifyCurrentOrder(false) || !VerifyAllCombosAreFulfilled(true))
    {
      _lastFunctionResult = FunctionResult.Failed;
      return;
    }

    ClientInterface clientInterface = PosWindowsClient.ClientInterface;
    if (promotionId == 0)
    {
      ButtonChooserDlg selectPromotionDlg = new ButtonChooserDlg
      {
        ShowOKButton = false,
        Title = UserMessages.SelectPromotion
      };

      foreach (var promotion in clientInterface.Promotions.Values)
      {
        if (!promotion.CodeRequired && !promotion.IsDeleted && promotion.Active)
        {
          ButtonChoice buttonChoice = new ButtonChoice();
          buttonChoice.Label = promotion.Name;
          buttonChoice.Tag = promotion.Id;
          selectPromotionDlg.ButtonChoices.Add(buttonChoice);
        }
      }
      // Only an int selection is accepted, matching the promotion ids stored as each choice's Tag.
      if (selectPromotionDlg.Show() && selectPromotionDlg.SelectedItem != null && selectPromotionDlg.SelectedItem is int)
      {
        promotionId = (int)selectPromotionDlg.SelectedItem;
      }

      if (promotionId == 0)
      {
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }
    }

    Promotion promotionToUse = clientInterface.Promotions.GetById(promotionId);
    {
      // A promotion that requires a code can be applied here only if it uses single-use codes.
      if (promotionToUse.CodeRequired && !promotionToUse.RequireSingleUseCode)
      {
        PosClientMessageBox.Show(UserMessages.PromotionRequiresCode);
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }

      if (!this.Promotion(promotionToUse))
      {
        _lastFunctionResult = FunctionResult.Failed;
        return;
      }

      _lastFunctionResult = FunctionResult.Success;
    }
  }

  /// <summary>
  /// Applies without a code, a processor or an external id.
  /// </summary>
  public bool Promotion(Promotion promotion)
  {
    return Promotion(promotion, null, SingleUsePromotionProcessor.None, null);
  }

  /// <summary>
  /// Applies the promotion to the current order once the order qualifies for it. A code and
  /// processor are passed for single-use codes.
  /// </summary>
  public bool Promotion(Promotion promotion, string code, SingleUsePromotionProcessor processor, int? externalId)
  {
    // An order that does not qualify returns false, with no message from this method.
    Order order = OrderController.GetCurrent();
    if (order == null || !isPromotionQualified(order, promotion, Settings))
    {
      return false;
    }

    // The till number is needed for the promotion tender; failing to verify one returns false.
    if (!OrderingFunctionHelper.VerifyEmployeeTillToApplyTender(EmployeeTillOptions.VerifyAll, order, out int tillNumber))
    {
      return false;
    }

    try
    {
      // Success means ApplyPromotion returned an object. A ClientException is shown, logged and
      // reported as false.
      return OrderingFunctionHelper.ApplyPromotion(order, promotion, decimal.Zero, new List<IdList>(), code, processor, externalId, tillNumber) != null;
    }
    catch (ClientException ex)
    {
      return HandleExceptionWithWarnings(ex);
    }
  }

  /// <summary>
  /// Prompts only when prompting is requested, the existing promotion disallows prior promotions,
  /// and its Priority is lower than the new one's. A declined prompt returns false; every other
  /// case returns true.
  /// </summary>
  private bool DisplayPromoOverrideOnGiftCardOrCouponPromoIfNeeded(Promotion promotion, OrderItemPromotion orderItemPromotion, string promptToOverrideExistingPromosMessage, bool shouldPromptToOverride)
  {
    Promotion orderItemPromo = Settings.Promotions.GetById(orderItemPromotion.PromotionId);
    if (shouldPromptToOverride && !orderItemPromo.AllowPriorItemPromotions && orderItemPromo.Priority < promotion.Priority
      && !PromptForUserOverrideOfPromotionIfNeeded(promptToOverrideExistingPromosMessage))
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Always returns false, so callers can return its result directly after the message is shown and
  /// logged.
  /// </summary>
  private bool HandleExceptionWithWarnings(Exception exception)
  {
    PosClientMessageBox.Show(exception.Message);
    Logger.LogWarning(exception, exception.Message);
    return false;
  }

  /// <summary>
  /// Checks order entries until the user has agreed to override, and returns false at the first
  /// decline.
  /// </summary>
  private bool DisplayOrderReductionPromotionOverridePromptIfNeeded(Promotion promotion, Order order, string promptToOverrideExistingPromosMessage, bool promptToOverrideExistingPromo)
  {
    foreach (OrderEntry orderEntry in order.Entries)
    {
      if (_userSelectedToOverrideExistingPromo)
      {
        break;
      }

      if (!DisplayPromptToOverrideIfNeeded(promotion, promptToOverrideExistingPromosMessage, promptToOverrideExistingPromo, orderEntry))
      {
        return false;
      }
    }

    return true;
  }

  private bool DisplayPromptToOverrideIfNeeded(Promotion promotion, string promptToOverrideExistingPromosMessage, bool promptToOverrideExistingPromo, OrderEntry orderEntry)
  {
    // Only item entries are checked, and only while no override has been agreed; entries that are
    // not OrderItem, and deleted items, pass.
    if (!_userSelectedToOverrideExistingPromo && orderEntry.Type == OrderEntryType.Item)
    {
      OrderItem orderItem = orderEntry as OrderItem;
      if (orderItem == null)
      {
        return true;
      }

      if (orderItem.Deleted)
      {
        return true;
      }

      if (!CheckIfPromptToOverrideIsNeeded(promotion, promptToOverrideExistingPromosMessage, promptToOverrideExistingPromo, orderItem))
      {
        return false;
      }

      // Modifier items of the order item are then checked recursively through
      // TryToProcessModifiers.
      foreach (var modifierEntry in orderItem?.Modifiers.Where(mod => mod.Type == OrderEntryType.ModifierItem))
      {
        if (_userSelectedToOverrideExistingPromo)
        {
          break;
        }

        if (!TryToProcessModifiers(promotion, modifierEntry, promptToOverrideExistingPromosMessage))
        {
          return false;
        }
      }
    }

    return true;
  }

  private bool CheckIfPromptToOverrideIsNeeded(Promotion promotion, string promptToOverrideExistingPromosMessage, bool promptToOverrideExistingPromo, IPromotionRelatedItem item)
  {
    foreach (OrderItemPromotion orderItemPromotion in item.Promotions)
    {
      Promotion orderItemPromo = Settings.Promotions.GetById(orderItemPromotion.PromotionId);
      // When prompting is enabled, each existing promotion with lower Priority that disallows
      // prior promotions triggers the prompt.
      if (!orderItemPromo.AllowPriorItemPromotions & promptToOverrideExistingPromo && (orderItemPromo.Priority < promotion.Priority) && !PromptForUserOverrideOfPromotionIfNeeded(promptToOverrideExistingPromosMessage))
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Asks at most once. After a yes, the shared flag is set and later calls return true without a
  /// dialog; a no returns false and leaves the flag unset.
  /// </summary>
  private bool PromptForUserOverrideOfPromotionIfNeeded(string promoMessage)
  {
    if (!_userSelectedToOverrideExistingPromo)
    {
      if (PosClientMessageBox.Show(promoMessage, MessageBoxButtonType.YesNo) == System.Windows.MessageBoxResult.No)
      {
        return false;
      }

      _userSelectedToOverrideExistingPromo = true;
    }

    return true;
  }

  /// <summary>
  /// Checks a modifier and its nested modifiers, reading the prompt setting from Settings rather
  /// than from a parameter. Depth above 10, an agreed override, or an entry that is not a live
  /// OrderItemModifier all return true and end the recursion.
  /// </summary>
  private bool TryToProcessModifiers(Promotion promotion, OrderEntry orderEntry, string promoMessage, int depth = 0)
  {
    bool promptToOverrideExistingPromo = Settings.Options.Promotion.PromptToOverrideExistingPromo;
    if (depth > 10 || _userSelectedToOverrideExistingPromo ||
        orderEntry is not OrderItemModifier modifier || modifier.Deleted)
    {
      return true;
    }

    if (!CheckIfPromptToOverrideIsNeeded(promotion, promoMessage, promptToOverrideExistingPromo, modifier))
    {
      return false;
    }

    foreach (OrderItemModifier nestedModifier in modifier.Modifiers)
    {
      if (!TryToProcessModifiers(promotion, nestedModifier, promoMessage, depth + 1))
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Parses the processor and code from the parameters and passes them to the PromotionCode
  /// overload.
  /// </summary>
  private void PromotionCode(string parametersText)
  {
    PromotionCodeParameters promotionCodeParameters = PromotionCodeParameters.FromXml(parametersText);
    PromotionCode(promotionCodeParameters.Processor, promotionCodeParameters.PromotionCode);
  }
}
