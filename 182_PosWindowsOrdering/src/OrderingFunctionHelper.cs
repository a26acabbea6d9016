/*
 * Static helpers behind the ordering screen's interactive steps. They prompt the cashier through
 * keypads, keyboards and modifier windows, check permissions and tills, and work out item and
 * modifier prices before handing the result to the client interface, which returns the server-side
 * ids. Settings, state and the client interface are read through static properties from the
 * process-wide client, so each call sees the current location configuration. Most flows show a
 * message box and return null, false, 0 or -1 when the user cancels or a check fails, so callers
 * must test the result before using it. Modifier pricing is shared: creating, replicating and
 * removing modifiers all recompute free counts, price tiers, ingredient rules and substitution
 * limits against the other modifiers on the same parent item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core.Structures.Enums;
using Syrator.Services;
using Pos.Client;
using Pos.CompCard.Core;
using Pos.Common;
using Pos.Core;
using Pos.DataStructures;
using Pos.Hardware;
using Pos.Hardware.Devices;
using Pos.InStoreClientService.Data;
using Pos.Interfaces;
using Pos.Loyalty.Core;
using Pos.PrepaidItems;
using Pos.InStoreClientService;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.TillManagement;
using Pos.State.Validation;
using Pos.State.Processing;
using Pos.Security;
using Pos.State.Data;
using Pos.State.Labor;
using Pos.Windows.CustomControls;
using Pos.Windows.Enums;
using Pos.Windows.Eventing;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Controls;
using Pos.Windows.Controls.VehicleIdPanel;
using Pos.Windows.Common;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Ordering.Model;
using Pos.Windows.Ordering.Service;

namespace Pos.Windows.Ordering
{
    public class OrderingFunctionHelper
    {
        /// <summary>
        /// Resolved on first use by RaiseOverrideTrackingEvent and then reused for the life of the
        /// process. It stays null until an override is approved through a credential prompt.
        /// </summary>
        private static IPermissionOverrideTrackingEventNotifier _overrideTrackingEventNotifier;
        /// <summary>
        /// Built once during static initialization from the client interface present at that
        /// moment. The properties below read PosWindowsClient.ClientInterface again on every
        /// access.
        /// </summary>
        private static readonly ItemHelper ItemHelper = new ItemHelper(PosWindowsClient.ClientInterface);
        /// <summary>
        /// Used only by GetItemProperties, to look up the per-unit price of quantity-counted items
        /// before it is multiplied by the weighed or keyed units.
        /// </summary>
        private static readonly ItemPriceCalculator ItemPriceCalculator = new ItemPriceCalculator(PosWindowsClient.ClientInterface);

        /// <summary>
        /// Every settings, state and permission lookup below goes through this property, so all of
        /// them follow whatever client instance PosWindowsClient exposes at call time.
        /// </summary>
        private static IClientInterface ClientInterface
        {
            get { return PosWindowsClient.ClientInterface; }
        }

        private static Pos.Settings.ILocationSettings Settings
        {
            get { return ClientInterface.Settings; }
        }

        private static IState State
        {
            get { return ClientInterface.State; }
        }

        /// <summary>
        /// Convenience overload for discounts with no caller limit and no loyalty account. The
        /// amount prompt uses the standard discount title, and the result follows the full
        /// overload: null when the discount is cancelled, denied or rejected by the client.
        /// </summary>
        internal static OrderDiscount ApplyDiscount(Order order, Discount discount, decimal amount, IdList orderItemIds, int forEmployeeId, DiscountSource source)
        {
            return ApplyDiscount(order, EditorCaptions.EnterDiscountAmount, discount, amount, null, orderItemIds, forEmployeeId, source, string.Empty);
        }

        /// <summary>
        /// Collects what a discount needs in a fixed order: approval, then a name, an amount and a
        /// percentage. Any stage can end the flow with null. The client interface applies the
        /// discount and returns its id, where -1 means it was not applied. A non-zero amount passed
        /// in skips the amount prompt, so callers that already know the value never see the keypad.
        /// </summary>
        internal static OrderDiscount ApplyDiscount(Order order, string discountTitle, Discount discount, decimal amount, decimal? maxAmount, IdList orderItemIds, int forEmployeeId, DiscountSource source, string loyaltyAccountNumber)
        {
            //
            // Evaluate security required for this discount
            //
            int approverEmployeeId = 0;
            // approverEmployeeId stays 0 for discounts that need no approval. Otherwise it becomes
            // the id of whoever passed the ApproveDiscounts check, which can be the current
            // employee.
            if (discount.ApprovalNeeded)
            {
                var result = CheckForPermission(SecurityLevelType.ApproveDiscounts, out approverEmployeeId);

                if (result != CheckForPermissionResult.Okay)
                {
                    return null;
                }
            }

            var clientInterface = PosWindowsClient.ClientInterface;

            //
            // For employee discounts, name can come from the employee
            //
            var name = string.Empty;
            // Employee discounts take the full name of the employee the discount is for. If that
            // id is not found, the name stays empty and the flow continues without a prompt.
            if (discount.MustEnterName)
            {
                if (discount.IsEmployeeDiscount)
                {
                    var employee = clientInterface.Settings.Employees.GetById(forEmployeeId);
                    if (employee != null)
                    {
                        name = employee.FullName;
                    }
                }
                else
                {
                    // The loop ends at its first outcome: a non-empty name, an empty name
                    // confirmed on the keyboard (a message is shown and the discount is
                    // cancelled), or a cancelled keyboard. It never prompts twice, so an empty
                    // entry cancels the whole discount.
                    var cancel = false;
                    while (!cancel && string.IsNullOrEmpty(name))
                    {
                        if (GetKeyboardText(UserMessages.EnterNameMax15Characters, 15, out name))
                        {
                            if (string.IsNullOrEmpty(name))
                            {
                                PosClientMessageBox.Show(UserMessages.NameDiscount);
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }
                    }

                    if (cancel)
                    {
                        return null;
                    }
                }
            }

            //
            // If the discount requires us to ask for an amount
            //
            if (discount.MustEnterAmount)
            {
                // Loops until a non-zero amount within the limits is accepted. A blank entry or a
                // cancelled pad returns null. An amount over maxAmount, or over the discount's
                // enforced maximum, shows a message and reopens the pad. For example, with
                // maxAmount 5.00, entering 7.50 warns and asks again, while 4.25 is kept. Text
                // that does not parse simply reopens the pad.
                var cancel = false;
                while (!cancel && amount == 0.0m)
                {
                    var modal = new NumericPadModal();
                    modal.Title = discountTitle;
                    // The pad allows eight digits with two decimal places, and MinRange 0 keeps
                    // negative amounts off it.
                    modal.NumericPad.MaxDigits = 8;
                    modal.NumericPad.DecimalPrecision = 2;
                    modal.NumericPad.MinRange = 0.0;

                    if (modal.Show())
                    {
                        if (modal.NumericPad.Value.Length == 0)
                        {
                            cancel = true;
                        }
                        else
                        {
                            decimal enteredAmount;
                            if (decimal.TryParse(modal.NumericPad.Value, out enteredAmount))
                            {
                                // The caller's limit is checked before the discount's configured
                                // maximum, so when both would reject an entry, the caller's
                                // message is the one shown.
                                if (maxAmount.HasValue && maxAmount.Value < enteredAmount)
                                {
                                    PosClientMessageBox.Show(string.Format(UserMessages.DiscountAmountIsTooBig, maxAmount));
                                }
                                else if (discount.EnforceMaximumAmount && enteredAmount > discount.MaximumAmount)
                                {
                                    PosClientMessageBox.Show(string.Format(UserMessages.MaximumDiscount, discount.Name,
                                              discount.MaximumAmount.ToString("C")));
                                }
                                else
                                {
                                    amount = enteredAmount;

                                    // A confirmed zero keeps the loop running, so this path never
                                    // applies a discount with an entered amount of zero.
                                    if (amount == 0.0m)
                                    {
                                        PosClientMessageBox.Show(UserMessages.DiscountAmount);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        cancel = true;
                    }
                }
                if (cancel)
                {
                    return null;
                }
            }

            //
            // If the item requires us to ask for a percentage
            //
            var percentage = 0.0m;
            // Percentages are typed as whole numbers from 0 to 100 and stored as a fraction:
            // entering 15 gives 0.15. Zero, or text that does not parse, shows a message and
            // reopens the pad. A blank entry or a cancelled pad returns null.
            if (discount.MustEnterPercent)
            {
                var cancel = false;
                while (!cancel && percentage == 0.0m)
                {
                    var modal = new NumericPadModal();
                    modal.Title = UserMessages.EnterDiscountPercentage;
                    modal.NumericPad.MaxDigits = 3;
                    modal.NumericPad.DecimalPrecision = 0;
                    modal.NumericPad.MinRange = 0.0;
                    modal.NumericPad.MaxRange = 100.0;

                    if (modal.Show())
                    {
                        if (modal.NumericPad.Value.Length == 0)
                        {
                            cancel = true;
                        }
                        else
                        {
                            decimal enteredPercentage;
                            if (decimal.TryParse(modal.NumericPad.Value, out enteredPercentage))
                            {
                                percentage = enteredPercentage / 100.0m;
                            }
                            if (percentage == 0.0m)
                            {
                                PosClientMessageBox.Show(UserMessages.DiscountPercentage);
                            }
                        }
                    }
                    else
                    {
                        cancel = true;
                    }
                }
                if (cancel)
                {
                    return null;
                }
            }

            // Set only when the client accepts the discount, so null is the result for a rejected
            // discount.
            OrderDiscount orderDiscount = null;

            // Built from the values being sent before the client call. Its Id starts as the count
            // of existing discounts and is replaced by the server id on success.
            var staticOrderDisc = new OrderDiscount
            {
                Amount = amount,
                ApproverEmployeeId = approverEmployeeId,
                EmployeeId = clientInterface.CurrentEmployeeId,
                DiscountId = discount.Id,
                ForEmployeeId = forEmployeeId,
                Id = order.Discounts.Count,
                OrderId = order.Id,
                OrderItemIds = orderItemIds,
                Percent = percentage,
                Source = source
            };

            var id = clientInterface.ApplyDiscount(order.Id, discount.Id, amount, percentage, orderItemIds, name, Guid.Empty, approverEmployeeId, forEmployeeId, 0, source, loyaltyAccountNumber);

            // -1 from the client means the discount was not applied. In that case no receipt is
            // printed, the drawer stays shut and null is returned.
            if (id != -1)
            {
                orderDiscount = staticOrderDisc;
                orderDiscount.Id = id;


                // A receipt prints only when the local printer check passes. If the check fails,
                // the discount remains applied and is still returned.
                if (discount.PrintOrder)
                {
                    if (OrderingUIHelper.CheckLocalPrinter())
                    {
                        OrderingPrintHelper.PrintReceipt(order);
                    }
                }

                // Only discounts configured to open the drawer do so, with a message telling the
                // cashier to close it.
                if (discount.OpenDrawer)
                {
                    OrderingClient.Instance.OpenCashDrawer(UserMessages.CloseCashDrawer);
                }
            }

            return orderDiscount;
        }

        /// <summary>
        /// Promotion counterpart of ApplyDiscount, with no prompting beyond approval. The approver,
        /// code, processor and external offer id are copied onto a local OrderPromotion, the client
        /// applies the promotion, and the returned id replaces the local one. The result is null
        /// when approval is refused or the client returns -1.
        /// </summary>
        internal static OrderPromotion ApplyPromotion(Order order, Promotion promotion, decimal amount, List<IdList> orderItemIds, string code, SingleUsePromotionProcessor processor, int? externalOfferId, int tillNumber)
        {
            //
            // Evaluate security required for this discount
            //
            int approverEmployeeId = 0;
            if (promotion.ApprovalNeeded)
            {
                // Uses the ApprovePromotions security type. Any result other than Okay abandons
                // the promotion before anything is built.
                var result = CheckForPermission(SecurityLevelType.ApprovePromotions, out approverEmployeeId);
                if (result != CheckForPermissionResult.Okay)
                {
                    return null;
                }
            }

            OrderPromotion orderPromotion = null;

            // The post-increment on order.NextUniqueId advances the order's counter as soon as
            // this object is built. That happens before the client call, whether or not the
            // promotion is applied.
            var staticOrderProm = new OrderPromotion
            {
                Amount = amount,
                ApproverEmployeeId = approverEmployeeId,
                Code = code,
                Deleted = false,
                EmployeeId = PosWindowsClient.ClientInterface.CurrentEmployeeId,
                ExternalOfferId = externalOfferId,
                Id = order.NextUniqueId++,
                IsSystemApplied = false,
                Name = string.Empty,
                OrderId = order.Id,
                OrderItemIds = new IdList(),
                Priority = promotion.Priority,
                PromotionId = promotion.Id,
                PromotionProcessor = processor,
                RequiredOrderItemIds = new IdList(),
            };

            // The item id lists are sent to the client only. The returned local object keeps its
            // empty OrderItemIds and RequiredOrderItemIds.
            var id = PosWindowsClient.ClientInterface.ApplyPromotion(order.Id, promotion.Id, amount, orderItemIds, approverEmployeeId, code, processor, externalOfferId, tillNumber);
            if (id != -1)
            {
                //
                // Then create the order promotion...
                //
                orderPromotion = staticOrderProm;
                orderPromotion.Id = id;
            }

            return orderPromotion;
        }

        /// <summary>
        /// Surcharges always go through the AddSurcharges check, whereas discounts and promotions
        /// are checked only when configured to need approval. The method returns -1 when permission
        /// is refused; otherwise it returns whatever id the client gives back.
        /// </summary>
        internal static int ApplySurcharge(Order order, Surcharge surcharge, decimal amount)
        {
            //
            // Evaluate security required for this discount
            //
            int approverEmployeeId;
            var result = CheckForPermission(SecurityLevelType.AddSurcharges, out approverEmployeeId);
            var clientInterface = PosWindowsClient.ClientInterface;

            if (result != CheckForPermissionResult.Okay)
            {
                return -1;
            }

            var id = clientInterface.AddSurcharge(order.Id, surcharge.Id, approverEmployeeId, amount);

            return id;
        }

        /// <summary>
        /// Runs the checks before an item can be ordered, each with its own message: the item is
        /// missing, deleted, inactive, outside its date range, or not offered on this day. Then
        /// every ordering prompt whose item group contains the item is shown in configuration
        /// order. An Ok prompt only informs; an OkCancel or YesNo prompt stops the order unless OK
        /// or Yes is chosen.
        /// </summary>
        public static bool CanItemBeOrdered(Item item)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            if (item == null)
            {
                PosClientMessageBox.Show(UserMessages.ItemNotFound);
                return false;
            }

            if (item.IsDeleted)
            {
                PosClientMessageBox.Show(UserMessages.ItemIsDeleted);
                return false;
            }

            if (!item.Active)
            {
                PosClientMessageBox.Show(UserMessages.ItemNotActive);
                return false;
            }

            // Both availability checks use the client's business date rather than DateTime.Now.
            if (!item.IsAvailableThisDate(clientInterface.BusinessDate))
            {
                PosClientMessageBox.Show(string.Format(UserMessages.ItemAvailable,
                                                                   item.DatesAvailable.Start.ToShortDateString(),
                                                                   item.DatesAvailable.End.ToShortDateString()));
                return false;
            }

            if (!item.IsAvailableThisDay(clientInterface.BusinessDate))
            {
                PosClientMessageBox.Show(UserMessages.ItemNotAvailableToday);
                return false;
            }

            // Prompts whose item group cannot be found are skipped. An item in several prompted
            // groups gets several prompts, and the first declined one ends the check with false.
            foreach (var itemPrompt in clientInterface.Settings.Options.Ordering.Prompts)
            {
                var itemGroup = clientInterface.Settings.ItemGroups.GetById(itemPrompt.ItemGroupId);
                if (itemGroup == null)
                {
                    continue;
                }

                if (itemGroup.ItemIds.Contains(item.Id))
                {
                    switch (itemPrompt.Type)
                    {
                        case ItemPromptType.Ok:
                            PosClientMessageBox.Show(itemPrompt.Message);
                            break;

                        case ItemPromptType.OkCancel:
                            if (PosClientMessageBox.Show(itemPrompt.Message, MessageBoxButtonType.OKCancel) != MessageBoxResult.OK)
                            {
                                return false;
                            }
                            break;

                        case ItemPromptType.YesNo:
                            if (PosClientMessageBox.Show(itemPrompt.Message, MessageBoxButtonType.YesNo) != MessageBoxResult.Yes)
                            {
                                return false;
                            }
                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Shortcut for pricing a modifier that does not exist yet. Item, group and code must all
        /// be given, because there is no existing modifier to look them up from.
        /// </summary>
        private static decimal? CalculateOrderItemModifierPrice(Order order, OrderItemBase parentOrderItem, Item parentItem, Item item, ModifierGroup modifierGroup, ModifierCode modifierCode)
        {
            return CalculateOrderItemModifierPrice(null, order, parentOrderItem, parentItem, item, modifierGroup, modifierCode);
        }

        /// <summary>
        /// Pass an orderItemModifier OR the other parameters, depending on whether or not you have an orderItemModifier or just want to calculate the price as if you were going to add the given item.
        /// </summary>
        private static decimal? CalculateOrderItemModifierPrice(OrderItemModifier orderItemModifier, Order order, OrderItemBase parentOrderItem, Item parentItem = null, Item item = null, ModifierGroup modifierGroup = null, ModifierCode modifierCode = null)
        {
            // The result is an override, not a full price: null means the caller keeps the price
            // it already has, and a value replaces it. Branches are tried in order. Non-AddOn
            // codes that never charge, and all Sub codes, give 0. AddOn gives 0 and may reprice
            // the substitution before it. Tiered groups take the tier for the next position.
            // Otherwise the free-quantity rule may make the modifier 0. Without an existing
            // modifier, item, group and code are required, and a missing one throws
            // InvalidOperationException.
            if (orderItemModifier == null)
            {
                if (item == null || modifierGroup == null || modifierCode == null)
                    throw new InvalidOperationException();
            }

            // Each missing argument is filled from the existing modifier or the parent order item
            // through the settings indexers. A modifier code id equal to the default code's id
            // resolves to ModifierCode.Default instead of a settings lookup.
            parentItem = parentItem ?? Settings.Items[parentOrderItem.ItemId];
            item = item ?? Settings.Items[orderItemModifier.ItemId];
            modifierGroup = modifierGroup ?? Settings.ModifierGroups[orderItemModifier.ModifierGroupId];
            modifierCode = modifierCode ?? (orderItemModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : Settings.ModifierCodes[orderItemModifier.ModifierCodeId]);

            decimal? adjustedModifierPrice = null;
            
            // Never-charge codes price to zero unless they are AddOn codes, which have their own
            // branch below.
            if (modifierCode != null && modifierCode.Type != ModCodeType.AddOn && modifierCode.ChargeType == ModCodeChargeType.Never)
            {
                adjustedModifierPrice = 0.0m;
            }
            else if (modifierCode != null && modifierCode.Type == ModCodeType.Sub)
            {
                adjustedModifierPrice = 0.0m;
            }
            else if (modifierCode != null && modifierCode.Type == ModCodeType.AddOn)
            {
                // Prevent AddOn's from being counted in the cost of special
                adjustedModifierPrice = 0.0m;

                // An AddOn attaches to the substitution added just before it. When the parent's
                // last modifier is a Sub, this branch decides whether that substitution is charged
                // and, if so, writes its price directly onto that existing modifier. The AddOn
                // itself stays at 0 in every case.
                if (parentOrderItem.Modifiers.Count > 0)
                {
                    // Get the last modifier added
                    var lastModifier = parentOrderItem.Modifiers.Last();
                    if (lastModifier != null)
                    {
                        var lastModifierCode = lastModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : Settings.ModifierCodes.GetById(lastModifier.ModifierCodeId);
                        if (lastModifierCode != null && lastModifierCode.Type == ModCodeType.Sub)
                        {
                            var itemSub = Settings.Items.GetById(lastModifier.ItemId);
                            if (itemSub != null)
                            {
                                var chargePrice = false;
                                // Always charges unless the parent limits free substitutions.
                                // ChargeForNonIngredients charges when the substituted item is not
                                // one of the parent's ingredients. Never does not charge.
                                // UseModifierTiers and any other type compare modifier tier
                                // levels.
                                switch (lastModifierCode.ChargeType)
                                {
                                    case ModCodeChargeType.Always:
                                        chargePrice = true;

                                        // The limit applies only when the AddOn's item is an
                                        // included modifier the user chooses (included and not
                                        // added automatically). The callback keeps the last count
                                        // the helper reports, or 0 if it reports none. One is
                                        // added for the substitution being priced, and the
                                        // substitution is charged only above the limit. Example:
                                        // with a limit of 2, a reported count of 2 becomes 3 and
                                        // is charged; a reported count of 1 becomes 2 and stays
                                        // free.
                                        if (parentItem.FreeModifierSubstitutionLimit.HasValue && parentItem.IncludedModifiers.Any(x => x.IsIncluded && !x.AutomaticallyAdd && x.ItemId == item?.Id))
                                        {
                                            var includedModifiersSubstitutionCount = 0;
                                            Action<OrderItemModifier, int> calculate = (subModifier, count) =>
                                            {
                                                includedModifiersSubstitutionCount = count;
                                             
                                            };
                                          
                                            ItemHelper.CalculateIncludedModifierSubstitutions(parentOrderItem, calculate, 50.0160m);

                                            //we need to know how much to charge for FULL charge only, because the calc just above will be done after the checkmark has been removed. For an included modifer this would return 0.
                                            includedModifiersSubstitutionCount++;

                                            chargePrice = includedModifiersSubstitutionCount > parentItem.FreeModifierSubstitutionLimit.Value;
                                        }
                                        break;
                                    case ModCodeChargeType.ChargeForNonIngredients:
                                        chargePrice = parentItem.Ingredients.All(i => i.ItemId != itemSub.Id);
                                        break;
                                    case ModCodeChargeType.Never:
                                        chargePrice = false;
                                        break;
                                    case ModCodeChargeType.UseModifierTiers:
                                    default:
                                        // For chargeType Relative, the modifier needs to have a higher modifier tier than the parent item
                                        var modifierTier = Settings.ModifierTiers.GetById(itemSub.ModifierTierId);
                                        var parentModifierTier = Settings.ModifierTiers.GetById(item.ModifierTierId);

                                        var modifierLevel = modifierTier == null ? (short)0 : modifierTier.Level;
                                        var parentLevel = parentModifierTier == null ? (short)0 : parentModifierTier.Level;

                                        chargePrice = modifierLevel > parentLevel;
                                        break;
                                }

                                // The charged price comes from GetItemPrice, which can prompt when
                                // the substituted item asks for a price. A cancelled prompt leaves
                                // the substitution at 0.
                                if (chargePrice)
                                {
                                    var itemPrice = GetItemPrice(itemSub, order.DestinationId, lastModifier.ModifierGroupId);
                                    lastModifier.Price = itemPrice ?? 0;
                                }
                            }
                        }
                    }
                }
            }
            else if (modifierGroup.UseTieredPricing)
            {
                // Tiered groups price by position. With n modifiers of this group already on the
                // parent, the new one takes the tier whose Count is n + 1, or the highest tier
                // when there is no exact match. Example: with tiers 1→1.00, 2→0.75 and 3→0.50, one
                // existing modifier gives 0.75, and five existing modifiers fall back to 0.50. The
                // fallback expects the group to have at least one tier.
                var count = parentOrderItem.Modifiers.Count(i => i.ModifierGroupId == modifierGroup.Id);
                var priceTier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == count + 1);
                if (priceTier == null)
                {
                    var maxCount = modifierGroup.PriceTiers.Max(i => i.Count);
                    priceTier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == maxCount);
                }
                if (priceTier != null)
                {
                    adjustedModifierPrice = priceTier.Price;
                }
            }
            else
            {
                // The free-quantity rule adds up the weights of the charged modifiers already in
                // this group, the new item's weight, and the weight of included modifiers still in
                // place, then compares the total with the group's Free allowance. At or under the
                // allowance the modifier is priced 0. Over it, null leaves the caller's normal
                // price.
                var chargeableQuantityForNextAdd = 0;
                var previousChargeForIngredient = new HashSet<int>();

                if (parentOrderItem != null && parentOrderItem.Modifiers != null && modifierGroup != null)
                {
                    // for each modifier in the modifier group
                    var otherModifiers =
                        parentOrderItem.Modifiers.Where(m => m != orderItemModifier && m.ModifierGroupId == modifierGroup.Id);

                    // Sub and AddOn modifiers use none of the allowance, and neither do Never
                    // codes or modifiers with a zero list price. Under ChargeForNonIngredients,
                    // the first modifier for each base ingredient is recorded in
                    // previousChargeForIngredient and not counted; later ones for the same
                    // ingredient are counted, as are all Always modifiers. The modifier being
                    // priced is excluded from this set.
                    foreach (var otherModifier in otherModifiers)
                    {
                        var otherModifierCode = otherModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : Settings.ModifierCodes.GetById(otherModifier.ModifierCodeId);

                                if (otherModifierCode.Type != ModCodeType.Sub
                                    && otherModifierCode.Type != ModCodeType.AddOn)
                                {
                                    var chargeType = otherModifierCode.ChargeType;

                                    // Need to find item for the otherModifier
                                    var itemData = Settings.Items.FirstOrDefault(i => i.Value.Id == otherModifier.ItemId);
                                    var otherItem = itemData.Value;

                                    if (otherItem != null)
                                    {
                                        // For ask-price items, the stored modifier price is passed
                                        // to GetItemPrice so the price keypad does not reopen.
                                        // Other items use their configured price.
                                        var itemPrice = GetItemPrice(otherItem, order.DestinationId, modifierGroup.Id, otherItem.AskPrice ? otherModifier.Price : (decimal?)null) ?? 0;

                                        if (itemPrice != 0m)
                                        {
                                            var ingredientIsInBaseItem = parentItem.HasIngredient(otherItem.Id);

                                            if (chargeType == ModCodeChargeType.ChargeForNonIngredients && ingredientIsInBaseItem && !previousChargeForIngredient.Contains(otherItem.Id))
                                            {
                                                previousChargeForIngredient.Add(otherItem.Id);
                                            }
                                            else if (chargeType == ModCodeChargeType.Always ||
                                          (chargeType == ModCodeChargeType.ChargeForNonIngredients && (!ingredientIsInBaseItem || previousChargeForIngredient.Contains(otherItem.Id))))
                                            {
                                                chargeableQuantityForNextAdd += otherItem.ModifierWeight;
                                             }
                                    }
                                }
                            }
                        }

                    // if we are adding a minimal charge item to a base ingredient, and it's not already been added, then
                    // fake the modifier add to be allowed to add more modifiers..
                    var hasToFakeMod = modifierCode.ChargeType == ModCodeChargeType.ChargeForNonIngredients &&
                                       parentItem.HasIngredient(item.Id) &&
                                       !previousChargeForIngredient.Contains(item.Id);

                    // A ChargeForNonIngredients modifier for a parent ingredient that has not been
                    // recorded yet is free whatever the count. This matches the first such
                    // modifier being skipped in the loop above.
                    var freeQuantity = modifierGroup?.Free ?? 0;
                    chargeableQuantityForNextAdd += item.ModifierWeight;

                    // Included modifiers of this group that the user can remove (included and not
                    // added automatically) count toward the allowance by weight. Each No modifier
                    // found anywhere in the item's modifier tree takes its weight back off.
                    // Example: cheese included with weight 1 counts 1; after a No cheese modifier
                    // it counts 0, which frees one slot.
                    var includedModifierCounts = new Dictionary<int, int>();
                        foreach ( var includedModifier in parentItem.IncludedModifiers.Where(x => x.IsIncluded && !x.AutomaticallyAdd && x.ModifierGroupId == modifierGroup.Id))
                        {
                            var modifierGroupItem = Settings.Items.GetById(includedModifier.ItemId);
                            if (!includedModifierCounts.ContainsKey(modifierGroupItem.Id))
                            {
                                includedModifierCounts.Add(modifierGroupItem.Id, 0);
                            }

                            includedModifierCounts[modifierGroupItem.Id] += modifierGroupItem.ModifierWeight;
                        }

                    //calcualte weight by traversing .Modifer children...
                        foreach (var includedModifier in CollectionHelper.Traverse(parentOrderItem.Modifiers, x => x.Modifiers))
                        {
                            var includedModifierCode = includedModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : Settings.ModifierCodes.GetById(includedModifier.ModifierCodeId);
                            if (includedModifierCode.Type == ModCodeType.No)
                            {
                                if (includedModifierCounts.ContainsKey(includedModifier.ItemId))
                                {
                                    var includedModifierItem = Settings.Items.GetById(includedModifier.ItemId);
                                    includedModifierCounts[includedModifierItem.Id] -= includedModifierItem.ModifierWeight;
                                }
                            }
                        }


                    // Worked total: with Free 3, two counted modifiers of weight 1, a new item of
                    // weight 1 and one included item of weight 1, the sum is 4. That is over 3, so
                    // null is returned and the caller charges. Without the included item the sum
                    // is 3 and the modifier becomes free.
                    chargeableQuantityForNextAdd += includedModifierCounts.Values.Sum();

                    // The zero override applies only when the item's price is positive; a zero or
                    // missing price leaves the result null. adjustedModifierPrice is still null at
                    // this point, so an ask-price item opens the price keypad here.
                    if (hasToFakeMod || chargeableQuantityForNextAdd <= freeQuantity)
                    {
                        var itemPrice = GetItemPrice(item, order.DestinationId, modifierGroup.Id, adjustedModifierPrice);
                        if (itemPrice > 0m)
                        {
                            adjustedModifierPrice = 0m;
                        }
                    }
                }
            }
            return adjustedModifierPrice;
        }
        /// <summary>
        /// Decimal places used by the currency keypad overload that takes no explicit precision.
        /// </summary>
        public static int DefaultCurrencyPrecision => 2;

        /// <summary>
        /// Returns true when the two collections differ, ignoring deleted modifiers on both sides.
        /// The comparison itself is done by OrderItemComparer at the state's current version.
        /// </summary>
        public static bool CheckForModifierDifferences(OrderItemModifiers modifiers1, OrderItemModifiers modifiers2)
        {
            // Do not include deleted modifiers
            var list1 = modifiers1.Where(m => !m.Deleted).ToList();
            var list2 = modifiers2.Where(m => !m.Deleted).ToList();

            return !new OrderItemComparer(Settings, State.CurrentStateVersion).AreActiveOrderItemModifiersEqual(list1, list2);
        }

        /// <summary>
        /// The overloads differ only in the defaults they fill in: no explicit security level, an
        /// empty prompt (later replaced by the manager PIN prompt), and the current employee as the
        /// target. The out approver id is 0 unless the result is Okay.
        /// </summary>
        public static CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, out int approverEmployeeId, string message = null)
        {
            return CheckForPermission(requestedType, null, string.Empty, ClientInterface.CurrentEmployeeId, out approverEmployeeId, message);
        }

        public static CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, SecurityLevel securityLevel, out int approverEmployeeId)
        {
            return CheckForPermission(requestedType, securityLevel, string.Empty, ClientInterface.CurrentEmployeeId, out approverEmployeeId);
        }

        public static CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, string prompt, out int approverEmployeeId)
        {
            return CheckForPermission(requestedType, null, prompt, ClientInterface.CurrentEmployeeId, out approverEmployeeId);
        }

        public static CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, string prompt, int targetEmployeeId, out int approverEmployeeId)
        {
            return CheckForPermission(requestedType, null, prompt, targetEmployeeId, out approverEmployeeId);
        }

        /// <summary>
        /// The target's own rights are checked first, from their current job or from the security
        /// level passed in. If those are enough, the target is the approver and no override event
        /// is raised. Otherwise an approver's credentials are requested until the prompt is
        /// cancelled or a login succeeds, and the approver's security level must contain the
        /// requested type. A target id of 0 returns Error at once, without prompting.
        /// </summary>
        public static CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, SecurityLevel securityLevel, string prompt, int targetEmployeeId, out int approverEmployeeId, string message = null)
        {
            var stateValidator = new StateValidator(Settings, (ILocationState)State);

            approverEmployeeId = 0;

            if (targetEmployeeId == 0)
            {
                return CheckForPermissionResult.Error;
            }

            if (securityLevel == null)
            {
                // check the employee's current job's security level
                if (stateValidator.EmployeeCurrentJobHasSecurityLevelType(targetEmployeeId, requestedType))
                {
                    approverEmployeeId = targetEmployeeId;
                    return CheckForPermissionResult.Okay;
                }
            }
            else if (securityLevel.HasSecurityLevelType(requestedType))
            {
                approverEmployeeId = targetEmployeeId;
                return CheckForPermissionResult.Okay;
            }

            // The optional message explains why approval is needed. It appears once, before the
            // credential loop starts.
            if (!string.IsNullOrEmpty(message))
            {
                PosClientMessageBox.Show(message);
            }

            if(string.IsNullOrEmpty(prompt))
            {
                prompt = UserMessages.EnterManagerPIN;
            }

            CheckPermissionResponse checkPermissionResponse;
            Employee authorizingEmployee;
            EmployeeJob authorizingEmployeeJob;
            // Error, CheckCard and CheckBiometric results reopen the credential prompt, so a wrong
            // PIN or an unreadable card lets the user try again. Only Cancel leaves the loop
            // early.
            do
            {
                checkPermissionResponse = GetAuthorizingEmployee(prompt, out authorizingEmployee, out authorizingEmployeeJob);

                if (checkPermissionResponse.Result == CheckForPermissionResult.Cancel)
                {
                    return checkPermissionResponse.Result;
                }
            } while (checkPermissionResponse.Result != CheckForPermissionResult.Okay);

            //
            // Verify manager is currently clocked in and is assigned to a permission that has the permission security level
            //
            var employeeState = ((ILocationState)State).GetEmployeeState(authorizingEmployee.Id);
            // The approver's current clocked-in job takes precedence. The job that allows approval
            // without clocking in is checked only when there is no current job, so an approver
            // clocked in under a job that lacks the type is refused.
            var securityLevelToCheck = employeeState.CurrentJob != null ? Settings.SecurityLevels.GetById(employeeState.CurrentJob.SecurityLevelId) : (authorizingEmployeeJob != null ? Settings.SecurityLevels.GetById(authorizingEmployeeJob.SecurityLevelId) : null);
            if (securityLevelToCheck != null && securityLevelToCheck.HasSecurityLevelType(requestedType))
            {
                // Only approvals obtained through the credential prompt reach this event. It
                // records the target, the approver and how the approver identified themselves.
                RaiseOverrideTrackingEvent(ClientInterface.GetEmployee(targetEmployeeId), authorizingEmployee, checkPermissionResponse.ApprovalMethod);
                approverEmployeeId = authorizingEmployee.Id;
                return CheckForPermissionResult.Okay;
            }

            // Refusal after a valid login returns Cancel rather than Error, so callers handle it
            // like a user cancel.
            PosClientMessageBox.Show(UserMessages.InsufficientPermission);
            return CheckForPermissionResult.Cancel;
        }

        /// <summary>
        /// Chooses the till an adjustment to an existing payment posts to. Training orders use till
        /// 0 and succeed; training employees are refused. For a payment from the current business
        /// date, the original till is reused when the employee may use others' tills. If that till
        /// is checked out, the method stops with a message. Otherwise the employee's own till is
        /// used, and its drawer must be on this terminal unless the employee can take over drawers.
        /// </summary>
        public static bool TryGetAdjustmentTillNumber(IPayment payment, Order order, out int tillNumber)
        {
            if (order.Training)
            {
                tillNumber = 0;
                return true;
            }
            var peripheralsClient = PosWindowsClient.ClientInterface;

            if (VerifyEmployeeIsNotTraining(ClientInterface.CurrentEmployeeId, true) == false)
            {
                tillNumber = 0;
                return false;
            }

            if (payment.BusinessDate == peripheralsClient.BusinessDate)
            {
                // Only the first payment detail's till is checked. Till number 0 goes straight to
                // the employee's own till.
                var targetTillNumber = payment.Details.First().TillNumber;
                if (targetTillNumber != 0)
                {
                    var targetTill = PosWindowsClient.ClientInterface.Tills.Values.FirstOrDefault(t => t.Number == targetTillNumber);
                    if (targetTill.CheckedOut)
                    {
                        var owner = PosWindowsClient.ClientInterface.GetEmployee(targetTill.OwnerEmployeeId);
                        PosClientMessageBox.Show(string.Format(UserMessages.TillCheckedOutMustUndoCheckOut, owner.DisplayName));
                        tillNumber = 0;
                        return false;
                    }

                    var securityLevel = Settings.SecurityLevels.GetById(peripheralsClient.CurrentEmployeeState.CurrentJob.SecurityLevelId);

                    if (securityLevel.CanUseOthersTills)
                    {
                        // When the employee lacks CanUseOthersTills or cannot use that till, the
                        // method does not fail. It falls through to the employee's own till.
                        if (TillHelper.CanUseTill(targetTillNumber, peripheralsClient.CurrentTerminalId,
                                                  peripheralsClient.CurrentEmployeeId, peripheralsClient, peripheralsClient))
                        {
                            tillNumber = targetTillNumber;
                            return true;
                        }
                    }
                }
            }

            Till till;
            if (!GetEmployeeTill(EmployeeTillOptions.CannotBeAssignedToAnotherCashDrawer, out till))
            {
                tillNumber = 0;
                return false;
            }

            tillNumber = till.Number;
            return true;
        }

        /// <summary>
        /// Opens one credential prompt that accepts a PIN, a fingerprint or a card swipe, and logs
        /// the approver in through the client. A PIN takes precedence over a fingerprint, and a
        /// fingerprint over card data; track 1 is parsed in preference to track 2. A failed login
        /// returns the error result for that method (Error, CheckBiometric or CheckCard), which the
        /// calling loops treat as a retry.
        /// </summary>
        private static CheckPermissionResponse GetAuthorizingEmployee(string prompt, out Employee authorizingEmployee, out EmployeeJob authorizingEmployeeJob)
        {
            authorizingEmployee = null;
            authorizingEmployeeJob = null;

            //
            // Get the creditials of the approver
            //
            LoginType approvalMethod;
            var numericPad = new NumericPadModal
            {
                AllowFingerprint = true,
                AllowMsr = true,
                Title = prompt
            };
            numericPad.NumericPad.DecimalPrecision = 0;
            numericPad.NumericPad.IsPassword = true;
            // Cancelling the pad returns Cancel, and so does confirming it with no PIN,
            // fingerprint or card data.
            if (!numericPad.Show())
            {
                return new CheckPermissionResponse(CheckForPermissionResult.Cancel, LoginType.Pin);
            }

            var pin = numericPad.NumericPad.Value;
            var fingerprint = numericPad.Sample;
            var track1Data = numericPad.Track1Data;
            var track2Data = numericPad.Track2Data;

            //
            // Attempt to login with the approver's credentials
            //
            var client = PosWindowsClient.ClientInterface;
            // Each login call is stored in a delegate so that one try block below covers all three
            // methods and still knows which error result to report.
            Func<LoginResult> login;
            CheckForPermissionResult errorResult;
            if (!string.IsNullOrEmpty(pin))
            {
                login = () => client.Login(LoginType.Pin, pin, true);
                errorResult = CheckForPermissionResult.Error;
                approvalMethod = LoginType.Pin;
            }
            else if (!fingerprint.IsNullOrEmpty())
            {
                login = () => client.Login(LoginType.Fingerprint, fingerprint, true);
                errorResult = CheckForPermissionResult.CheckBiometric;
                approvalMethod = LoginType.Fingerprint;
            }
            else if (!string.IsNullOrEmpty(track1Data) || !string.IsNullOrEmpty(track2Data))
            {
                string cardNumber, name, expirationDate;
                // An unparsable card shows a message and returns CheckCard, which the calling
                // loops treat as a retry, not a cancel.
                var validTrackData = !string.IsNullOrEmpty(track1Data) ? Employee.ParseTrack1Data(track1Data, out cardNumber, out name, out expirationDate) : Employee.ParseTrack2Data(track2Data, out cardNumber, out expirationDate);
                if (validTrackData)
                {
                    login = () => client.Login(LoginType.Card, cardNumber, true);
                    errorResult = CheckForPermissionResult.CheckCard;
                    approvalMethod = LoginType.Card;
                }
                else
                {
                    PosClientMessageBox.Show(UserMessages.InvalidCard);
                    return new CheckPermissionResponse(CheckForPermissionResult.CheckCard, LoginType.Card);
                }
            }
            else
            {
                return new CheckPermissionResponse(CheckForPermissionResult.Cancel, LoginType.Pin);
            }

            try
            {
                var fullLoginResult = login();

                //
                // Verify we were able to login
                //
                if (fullLoginResult.Status == LoginStatus.Success)
                {
                    authorizingEmployee = client.Settings.Employees.GetById(fullLoginResult.EmployeeId);
                }
                else
                {
                    PosClientMessageBox.Show(SecurityService.GetLoginError(fullLoginResult.Status));
                    return new CheckPermissionResponse(errorResult, approvalMethod);
                }
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return new CheckPermissionResponse(errorResult, approvalMethod);
            }

            // The first of the approver's jobs whose job record allows approval without clocking
            // in becomes authorizingEmployeeJob, and approval passes even without a shift.
            // Otherwise the approver must be clocked in and not on break, and their current job is
            // used.
            var employeeState = ((ILocationState)PosWindowsClient.ClientInterface.State).GetEmployeeState(authorizingEmployee.Id);

            authorizingEmployeeJob = authorizingEmployee.Jobs.FirstOrDefault(i =>
            {
                Job job;
                return client.Settings.Jobs.TryGetValue(i.JobId, out job) && job.CanApproveWithoutBeingClockedIn;
            });

            if (authorizingEmployeeJob != null)
            {
                return new CheckPermissionResponse(CheckForPermissionResult.Okay, approvalMethod);
            }
            
            // These refusals return Error with LoginType.Pin whatever method was used, so the
            // calling loop prompts again.
            if (employeeState.CurrentJob == null)
            {
                PosClientMessageBox.Show(UserMessages.ApproverNotClockedIn);
                return new CheckPermissionResponse(CheckForPermissionResult.Error, LoginType.Pin);
            }

            if (employeeState.IsOnBreak)
            {
                PosClientMessageBox.Show(UserMessages.ApproverIsCurrentlyOnBreak);
                // Employee is on break - need to give a specific error
                return new CheckPermissionResponse(CheckForPermissionResult.Error, LoginType.Pin);
            }

            authorizingEmployeeJob = employeeState.CurrentJob;
            return new CheckPermissionResponse(CheckForPermissionResult.Okay, approvalMethod);
        }

        /// <summary>
        /// True only when the current employee's current job is a delivery driver and they own at
        /// least one open, non-new order with a non-zero destination that is configured as a
        /// delivery destination.
        /// </summary>
        public static bool CheckForOpenDeliveryOrders()
        {
            var willCloseOrders = false;
            var clientInterface = PosWindowsClient.ClientInterface;
            var job = clientInterface.GetCurrentJob(clientInterface.CurrentEmployeeId);

            //
            // If the employee has delivery responsibilities
            //
            if (job.IsDeliveryDriver)
            {
                // Orders with destination 0 are filtered out before any destination lookup. The
                // loop below stops at the first delivery order it finds.
                var deliveryOrders = clientInterface.Orders.Values.Where(i => !i.Closed && i.DestinationId != 0 && !i.IsNewOrder && i.OwnerId == clientInterface.CurrentEmployeeId);

                var orderIsForDelivery = false;
                // Change to find instead of all, we just need to know if there are any and then stop looking
                // all - iterates over the entire list until it returns a match or finishes 

                foreach (var order in deliveryOrders)
                {
                    if (clientInterface.Settings.Destinations.GetById(order.DestinationId).IsDelivery)
                    {
                        orderIsForDelivery = true;
                        break;
                    }
                }

                if (orderIsForDelivery)
                {
                    willCloseOrders = true;
                }
            }

            return willCloseOrders;
        }

        /// <summary>
        /// Wraps the OverrideMaxTipPercent check. The message, if given, is shown before the
        /// credential prompt, and the approver id is discarded.
        /// </summary>
        public static bool CheckForOverrideMaxTipPercent(string message)
        {
            int approverEmployeeId;
            var result = CheckForPermission(SecurityLevelType.OverrideMaxTipPercent, out approverEmployeeId, message);

            return result == CheckForPermissionResult.Okay;
        }

        /// <summary>
        /// Builds one modifier for a parent but does not attach it; the caller adds the returned
        /// object. A sent order item can only be changed while it is being edited. Description and
        /// price come from GetItemProperties, which may prompt, and a value from
        /// CalculateOrderItemModifierPrice replaces that price. The method returns null when
        /// anything is cancelled or invalid.
        /// </summary>
        public static OrderItemModifier CreateOrderModifier(Order order, OrderItemBase orderItem, Item item, byte quantity, int modCodeId, int modifierGroupId, bool includedOnly = false)
        {
            if (orderItem == null)
            {
                PosClientMessageBox.Show(UserMessages.ParentNotFound);
                return null;
            }

            if (orderItem is OrderItem && ((OrderItem)orderItem).Sent && !((OrderItem)orderItem).IsEditing)
            {
                //
                // Cannot modify orders after they have been sent
                //
                PosClientMessageBox.Show(UserMessages.CannotModifySentItems);
                return null;
            }

            //
            // Get the item properties
            //
            string description;
            decimal price;
            bool useButtonPrice;
            String cardNumber = null;
            decimal units;

            //
            // If we couldn't get the properties (cancelled), just go back
            //
            if (!GetItemProperties(order, item, null, quantity, out description, out price, out units, out useButtonPrice, ref cardNumber, null, modifierGroupId))
            {
                return null;
            }
            //
            // Get the modifier code
            //
            var modCode = modCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : Settings.ModifierCodes.GetById(modCodeId);
            if (modCode == null)
            {
                PosClientMessageBox.Show(UserMessages.ModifierCodeNotValid);
                return null;
            }

            var orderItemItem = Settings.Items.GetById(orderItem.ItemId);

            // A group id of 0 means the caller named no group. The settings then pick the group on
            // the parent's item that contains this item.
            if (modifierGroupId == 0)
            {
                modifierGroupId = Settings.GetContainingModifierGroupForItem(item, orderItemItem);
            }

            var modGroup = Settings.ModifierGroups.GetById(modifierGroupId);

            var adjustedModifierPrice = CalculateOrderItemModifierPrice(order, orderItem, orderItemItem, item, modGroup, modCode);
            if (adjustedModifierPrice != null)
            {
                price = adjustedModifierPrice.Value;
            }

            // The position is the parent's current modifier count, and the level is one deeper
            // than the parent. Because the modifier is not added here, two calls without an add in
            // between produce the same position.
            var orderMod = new OrderItemModifier(order.Id, item.Id,
                                                 order.CalculateNextUniqueId(new[] { orderItem }, 50.0160m),
                                                 orderItem.Id, modifierGroupId, (sbyte)orderItem.Modifiers.Count, modCodeId,
                                                 (sbyte)(orderItem.Level + 1), item.SortPriority, description, price, item.IsExceptionMod,false, item.NonRevenueItem);

            // The modifier item's own automatically added included modifiers are created
            // recursively as its children, in position order, with code id 0 and includedOnly
            // passed down. A child that fails is left out; it does not cancel the parent.
            if (item.IncludedModifiers != null)
            {
                foreach (var modifier in item.IncludedModifiers.OrderBy(i => i.Position))
                {
                    if (!modifier.AutomaticallyAdd)
                    {
                        continue;
                    }

                    var itemMod = Settings.Items.GetById(modifier.ItemId);
                    var orderModi = CreateOrderModifier(order, orderMod, itemMod, 1, 0, modifier.ModifierGroupId, includedOnly);
                    if (orderModi != null)
                    {
                        orderMod.Modifiers.Add(orderModi);
                    }
                }
            }
            bool result;
            // The modifier flow opens only for items that have one and only when the call is not
            // limited to included modifiers. A cancelled flow makes the method return null.
            if (Settings.ItemHasModifierFlow(item) && !includedOnly)
            {
               result = AddItemModifier(order, orderMod, item, modifierGroupId, modCode);
            }
            else
            {
                result = true;
            }

            if (!result)
            {
                return null;
            }

            return orderMod;
        }

        /// <summary>
        /// Adds the same modifier quantity times for one request and returns the new modifiers as a
        /// separate collection. Each copy is added to the parent for the rest of the loop, so the
        /// next copy's position and price take it into account. Free counts and price tiers depend
        /// on what is already on the parent. At the end the parent's original collection is put
        /// back, leaving the caller to attach the returned set.
        /// </summary>
        public static OrderItemModifiers CreateOrderModifiers(Order order, OrderItemBase orderItem, Item item, int quantity, int modCodeId, int modifierGroupId)
        {
            if (orderItem == null)
            {
                PosClientMessageBox.Show(UserMessages.ParentNotFound);
                return null;
            }

            if (orderItem is OrderItem && ((OrderItem)orderItem).Sent && !((OrderItem)orderItem).IsEditing)
            {
                //
                // Cannot modify orders after they have been sent
                //
                PosClientMessageBox.Show(UserMessages.CannotModifySentItems);
                return null;
            }

            //
            // Get the modifier code
            //
            var modCode = modCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : Settings.ModifierCodes.GetById(modCodeId);
            if (modCode == null)
            {
                PosClientMessageBox.Show(UserMessages.ModifierCodeNotValid);
                return null;
            }

            //
            // N modifiers will get added for 1 request
            //
            if (modCode.Type == ModCodeType.No)
            {
                //
                // No mods only create 1 modifier regardless of the request quantity
                // 
                quantity = 1;
            }

            //
            // Get the item properties
            //
            string description;
            decimal price;
            bool useButtonPrice;
            String cardNumber = null;
            decimal units;

            //
            // If we couldn't get the properties (cancelled), just go back
            //
            if (!GetItemProperties(order, item, null, (byte)quantity, out description, out price, out units, out useButtonPrice, ref cardNumber, null, modifierGroupId))
            {
                return null;
            }

            var orderItemItem = Settings.Items.GetById(orderItem.ItemId);

            if (modifierGroupId == 0)
            {
                modifierGroupId = Settings.GetContainingModifierGroupForItem(item, orderItemItem);
            }

            var modGroup = Settings.ModifierGroups.GetById(modifierGroupId);

            // The clone keeps the parent's collection as it was. Assigning it back at the end
            // discards the additions made in the loop.
            var originalModifiers = orderItem.Modifiers.Clone();
            var modifiersAdded = new OrderItemModifiers();
            var hasShownModifierScreen = false;
            for (byte step = 0; step < quantity; step++)
            {
                var orderMod = new OrderItemModifier(order.Id, item.Id,
                                                     order.CalculateNextUniqueId(new[] { orderItem }, 50.0160m),
                                                     orderItem.Id, modifierGroupId, (sbyte)orderItem.Modifiers.Count, modCodeId,
                                                     (sbyte)(orderItem.Level + 1), item.SortPriority, description, price, item.IsExceptionMod,false, item.NonRevenueItem);

                // Recomputed for each copy because the earlier copies are now on the parent.
                // Example: in a group with Free 1, two copies of a weight-1 Always item give a
                // free first copy; the second copy sees the first one counted and keeps its price.
                var adjustedModifierPrice = CalculateOrderItemModifierPrice(order, orderItem, orderItemItem, item, modGroup, modCode);
                if (adjustedModifierPrice != null)
                {
                    orderMod.Price = adjustedModifierPrice.Value;
                }

                // The flow opens at most once per batch, for the first copy. A cancel returns null
                // before anything has been added to the parent, so that path has nothing to put
                // back.
                if (Settings.ItemHasModifierFlow(item) && !hasShownModifierScreen)
                {
                    hasShownModifierScreen = AddItemModifier(order, orderMod, item, modifierGroupId, modCode);

                    //
                    // If user cancelled out on any modifier pages, don't add them and just continue
                    //
                    if (!hasShownModifierScreen)
                    {
                        return null;
                    }
                }
                // Added to the parent only so that the next copy sees it; the collection is
                // restored after the loop.
                orderItem.Modifiers.Add(orderMod);
                modifiersAdded.Add(orderMod);
            }
            orderItem.Modifiers = originalModifiers;
            return modifiersAdded;
        }

        /// <summary>
        /// The flow opens only for codes that charge (Always or ChargeForNonIngredients) or
        /// substitute; other codes, including a null code, succeed without a window. Normal items
        /// use the modify panel set for the current screen, or else the modifier window. Other item
        /// types return false.
        /// </summary>
        private static bool AddItemModifier(Order order, OrderItemBase orderItem, Item item, int modifierGroupId, ModifierCode code)
        {
            var result = false;

            if (code != null && (code.ChargeType == ModCodeChargeType.Always || code.ChargeType == ModCodeChargeType.ChargeForNonIngredients || code.Type == ModCodeType.Sub))
            {
                switch (item.ItemType)
                {
                    case ItemType.Normal:
                        {
                            var panelId = item.ModifyPanels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);
                            // Adding the panel to the screen counts as success at once.
                            if (panelId != 0)
                            {
                                result = true;
                                OrderingMainView.Instance.AddPanelToScreen(panelId);
                            }
                            else
                            {
                                var modal = new ModifierWindow(order, orderItem, orderItem, item, null, PosWindowsClient.ClientInterface.Options.Ordering.AllowDeferredModifiers, new ModifierSubstitutionValidator(), ClientInterface);
                                result = modal.ShowDialog();
                            }
                        }
                        break;

                    case ItemType.Pizza:
                        {
                            var modifier = new OrderItemModifier { ModifierGroupId = modifierGroupId };
                            // The pizza window is given a new placeholder modifier that carries
                            // only the group id.
                            var modal = new PizzaModifierWindow(order, orderItem, modifier, item);
                            result = modal.ShowDialog();
                        }
                        break;
                }
            }

            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The currency overloads pass defaults to the full version: two decimal places and, unless
        /// given, no enforced rounding.
        /// </summary>
        public static bool GetCurrencyFromNumericPadModal(PosBaseWindow owner, string title, string defaultValue, out string value)
        {
            return GetCurrencyFromNumericPadModal(owner, title, defaultValue, false, out value);
        }

        public static bool GetCurrencyFromNumericPadModal(Window owner, string title, string defaultValue, int decimalPrecision, bool enforceRounding, out string value)
        {
            // The keypad allows 10 digits between 0 and 999999.99. A blank confirmed entry becomes
            // "0", and the result is reformatted with exactly two decimals in the current culture
            // whatever decimalPrecision allowed: "5" becomes "5.00".
            if (GetNumericPadModalText(owner, title, defaultValue, UserMessages.EnterValidAmount, 10, decimalPrecision, 0.0, 999999.99, enforceRounding, out value))
            {
                if (value == string.Empty)
                {
                    value = "0";
                }

                value = string.Format("{0:F2}", decimal.Parse(value));
                return true;
            }
            return false;
        }

        public static bool GetCurrencyFromNumericPadModal(PosBaseWindow owner, string title, string defaultValue, bool enforceRounding, out string value)
        {
            return GetCurrencyFromNumericPadModal(owner, title, defaultValue, DefaultCurrencyPrecision, enforceRounding, out value);
        }

        /// <summary>
        /// Items with AskName prompt for up to 25 characters, and a cancelled prompt returns an
        /// empty string. Otherwise the item name is used. The verbatim @"\n" is the two characters
        /// backslash and n, not a newline character, so only that literal pair is replaced.
        /// </summary>
        public static String GetItemDescription(Item item)
        {
            var description = string.Empty;
            if (item.AskName)
            {
                GetKeyboardText(UserMessages.EnterItemDescriptionMax25Characters, 25, out description);
            }
            else
            {
                description = item.Name;
                description = description.Replace(@"\n", " "); //change item name for new line in button to space
            }
            return description;
        }

        /// <summary>
        /// Ask-price items other than gift cards prompt for a price unless previousAskPrice already
        /// holds one. The prompt repeats until the text parses with the invariant culture, and a
        /// cancel returns null. Other items return previousAskPrice when it is given, or else the
        /// configured price for the destination and modifier group at the current time.
        /// </summary>
        internal static decimal? GetItemPrice(Item item, int destinationId, int modifierGroupId = 0, decimal? previousAskPrice = null)
        {
            if (!item.IsGiftCard && item.AskPrice && !previousAskPrice.HasValue)
            {
                //
                // First, go get the price
                //
                NumericPadModal modal;
                decimal enteredPrice;
                do
                {
                    modal = new NumericPadModal
                    {
                        Title = EditorCaptions.EnterItemPrice
                    };
                    modal.NumericPad.DecimalPrecision = 2;
                    modal.NumericPad.MinRange = 0.0;
                    modal.NumericPad.MaxRange = 999999.99;
                    if (!modal.Show())
                    {
                        return null;
                    }
                } while (!decimal.TryParse(modal.NumericPad.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out enteredPrice));
                return enteredPrice;
            }

            return previousAskPrice ?? ItemHelper.GetItemPrice(item, destinationId, DateTime.Now, 50.0160m, modifierGroupId);
        }

        /// <summary>
        /// Produces a line's description, price and units once IsItemAvailable accepts the stock.
        /// There are three paths: quantity-counted items from a scale or keyed units, loyalty items
        /// that also need a card number, and other items priced from a package menu item, the
        /// button or GetItemPrice. The method returns false when stock, a prompt or a card lookup
        /// fails, and the out values keep whatever was set before that point.
        /// </summary>
        internal static bool GetItemProperties(Order order, Item item, MenuItem menuItem, short quantity, out string description, out decimal price, out decimal units, out bool useButtonPrice, ref string cardNumber, decimal? buttonPrice = null, int modifierGroupId = 0)
        {
            bool result = false;
            useButtonPrice = false;
            description = null;
            price = 0.0m;
            units = 0.0m;

            if (IsItemAvailable(item, order, quantity))
            {
                if (item.IsQuantityCounted)
                {
                    bool promptForUnits = true;
                    string unitName = item.UnitName;

                    // For tared items, the unit is shown as Ounce or Pound according to PricePer.
                    // Any other PricePer keeps the item's UnitName.
                    if (item.TareId != 0)
                    {
                        switch ((PricePer)item.PricePer)
                        {
                            case PricePer.Ounce:
                                unitName = "Ounce";
                                break;
                            case PricePer.Pound:
                                unitName = "Pound";
                                break;
                        }
                    }

                    var itemPrice = ItemPriceCalculator.GetPrice(item.Id, DateTime.Now, order.DestinationId);

                    // A scale reading is used only for tared items when a scale is configured.
                    // Abort stops the line, and Success prices by weight. Any other result falls
                    // through to the keyed units prompt.
                    if (item.TareId != 0 && ScaleManager.IsScaleConfigured())
                    {
                        decimal weight;
                        switch (OrderingUIHelper.GetScaleWeight(out weight))
                        {
                            case GetScaleWeightResult.Abort: return false;
                            case GetScaleWeightResult.Success:
                                {
                                    promptForUnits = false;
                                    var tare = PosWindowsClient.ClientInterface.Settings.Tares.GetById(item.TareId);
                                    // Net weight is the reading minus the tare. Example: a reading
                                    // of 1.50 with a 0.10 tare leaves 1.40 units. A reading at or
                                    // below the tare is refused with a minimum-weight message.
                                    units = weight - tare.Weight;
                                    if (units <= 0.0m)
                                    {
                                        PosClientMessageBox.Show(string.Format(UserMessages.WeightMinimum, tare.Weight, unitName));
                                        return false;
                                    }
                                    // The net weight is adjusted for PricePer and the order's
                                    // terminal by ItemHelper, then multiplied by the unit price
                                    // and rounded half to even.
                                    var adjustedWeight = ItemHelper.GetAdjustedWeight(Settings, (PricePer)item.PricePer, order.TerminalId, units);
                                    description = item.Name.Replace(@"\n", " "); //change item name for new line in button to space
                                    price = MoneyHelper.Round(adjustedWeight * itemPrice, RoundingMethod.ToEven);
                                    result = true;
                                }
                                break;
                        }
                    }

                    if (promptForUnits)
                    {
                        var modal = new NumericPadModal();
                        // The title shows the item name, the unit price as currency and the unit
                        // name. Entry precision follows the item's UnitPrecision, up to 9999.99999
                        // units. A cancelled pad or unparsable text leaves the result false.
                        modal.Title = String.Format("{0}\n@ " + UserMessages.PleaseEnter2, item.Name, itemPrice.ToString("C"), unitName);
                        modal.NumericPad.DecimalPrecision = item.UnitPrecision;
                        modal.NumericPad.MinRange = 0.0;
                        modal.NumericPad.MaxRange = 9999.99999;
                        if (modal.Show())
                        {
                            if (decimal.TryParse(modal.NumericPad.Value, out units))
                            {
                                price = MoneyHelper.Round(units * itemPrice, RoundingMethod.ToEven);
                                description = item.Name.Replace(@"\n", " "); //change item name for new line in button to space
                                result = true;
                            }
                        }
                    }
                }

                //GIFT CARD
                else if (item.IsLoyaltyItem)
                {
                    // Unlike other items, a loyalty item is not stopped by an empty description.
                    description = GetItemDescription(item);

                    decimal? unitPrice = null;
                    if (buttonPrice != null)
                    {
                        useButtonPrice = true;
                        unitPrice = buttonPrice.Value;
                    }
                    else
                    {
                        unitPrice = GetItemPrice(item, order.DestinationId, modifierGroupId);
                    }

                    if (unitPrice != null)
                    {
                        price = unitPrice.Value;
                        result = true;
                    }

                    // A loyalty item can price successfully and still fail. Without a card number
                    // from the caller or from the loyalty service for the order's customer
                    // account, the result is set back to false. A LoyaltyException from the lookup
                    // is treated the same as no card number.
                    if (string.IsNullOrEmpty(cardNumber))
                    {
                        try
                        {
                            // Resolved from the service provider on each call. If it resolves to
                            // null, cardNumber stays empty and the item fails.
                            var loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>();
                            cardNumber = loyaltyService?.GetLoyaltyAccountNumber(order.CustomerAccountNumber);
                        }
                        catch (LoyaltyException)
                        {
                        }

                        if (string.IsNullOrEmpty(cardNumber))
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    description = GetItemDescription(item);
                    // An empty description, including a cancelled name prompt, stops the item.
                    if (description.Length > 0)
                    {
                        // Package-priced menu items take the menu item's price and ignore both
                        // buttonPrice and the item's own price.
                        if (menuItem != null && menuItem.PriceMethod == MenuPriceMethod.Package)
                        {
                            price = menuItem.Price;
                            result = true;
                        }
                        else
                        {
                            decimal? unitPrice = null;
                            if (buttonPrice != null)
                            {
                                // A button price takes precedence over the configured price and
                                // sets useButtonPrice, which GetOrderItemInternal records on the
                                // order item.
                                useButtonPrice = true;
                                unitPrice = buttonPrice.Value;
                            }
                            else
                            {
                                unitPrice = GetItemPrice(item, order.DestinationId, modifierGroupId);
                            }

                            if (unitPrice != null)
                            {
                                price = unitPrice.Value;
                                result = true;
                            }
                        }
                    }
                }
            }
            return result;
        }

        public static bool GetKeyboardText(string title, int maxLength, out string value)
        {
            return GetKeyboardText(title, string.Empty, maxLength, out value);
        }

        public static bool GetKeyboardText(string title, string defaultValue, int maxLength, out string value)
        {
            return GetKeyboardText(title, defaultValue, maxLength, false, string.Empty, false, out value);
        }

        /// <summary>
        /// Both device readers are routed to the keyboard while it is open, so a scanned barcode or
        /// swiped card can fill in the text. They are unsubscribed as soon as it closes. result is
        /// true when the keyboard was cancelled; value is then empty and false is returned.
        /// </summary>
        public static bool GetKeyboardText(string title, string defaultValue, int maxLength, bool textRequired, string textRequiredMessage, bool showKeyboardShortcuts, out string value)
        {
            var keyboard = new ModalKeyboard();
            keyboard.Title = title;
            keyboard.MaxLength = maxLength;
            keyboard.ShowKeyboardShortcuts = showKeyboardShortcuts;
            keyboard.ShowDotComButton = true;
            if (!string.IsNullOrEmpty(defaultValue))
            {
                keyboard.Text = defaultValue;
            }
            if (textRequired)
            {
                keyboard.TextRequired = true;
                keyboard.TextRequiredMessage = textRequiredMessage;
            }
            DeviceManager.SubscribeBarcodeReader(keyboard, keyboard.OnReadBarCode);
            DeviceManager.SubscribeMagStripeReader(keyboard, keyboard.OnReadMagStripe);
            var result = !keyboard.Show();
            DeviceManager.UnsubscribeBarcodeReader();
            DeviceManager.UnsubscribeMagStripeReader();

            if (result)
            {
                value = string.Empty;
                return false;
            }

            value = keyboard.Text;
            return true;
        }

        /// <summary>
        /// The vehicle id panel opens only when drive-thru vehicle colors or vehicles are
        /// configured. If settings, options or drive-thru options are missing, the null-conditional
        /// comparisons are false and the unavailable message is shown instead.
        /// </summary>
        public static bool GetQuickNamePanelText(string title, out string value)
        {
            if ((PosWindowsClient.ClientInterface.Settings?.Options?.DriveThru?.VehicleColors.Count > 0)
                || PosWindowsClient.ClientInterface.Settings?.Options?.DriveThru?.Vehicles.Count > 0)
            {
                var keyboard = new VehicleIdPanel { Title = title };

                var result = !keyboard.Show();
                DeviceManager.UnsubscribeBarcodeReader();
                DeviceManager.UnsubscribeMagStripeReader();

                if (result)
                {
                    value = string.Empty;
                    return false;
                }

                value = keyboard.Text;
                return true;
            }

            PosClientMessageBox.Show(UserMessages.NoAvailableButtonsOnVehicleIdPanel);
            value = string.Empty;
            return false;
        }

        /// <summary>
        /// These overloads fill in defaults for the full version: empty default text, two decimals,
        /// a range from 0 to double.MaxValue, and no enforced rounding.
        /// </summary>
        public static bool GetNumericPadModalText(Window owner, string title, string invalidMessage, int maxLength, out string value)
        {
            return GetNumericPadModalText(owner, title, string.Empty, invalidMessage, maxLength, out value);
        }

        public static bool GetNumericPadModalText(Window owner, string title, string defaultValue, string invalidMessage, int maxLength, out string value)
        {
            return GetNumericPadModalText(owner, title, defaultValue, invalidMessage, maxLength, 2, out value);
        }

        public static bool GetNumericPadModalText(Window owner, string title, string defaultValue, string invalidMessage, int maxLength, int decimalPrecision, out string value)
        {
            return GetNumericPadModalText(owner, title, defaultValue, invalidMessage, maxLength, decimalPrecision, 0.0, double.MaxValue, false, out value);
        }

        /// <summary>
        /// Returns false only when the pad is cancelled or the text does not parse; a blank
        /// confirmed entry returns true with an empty value. A parsed value is rewritten with
        /// decimal.ToString in the current culture, so "12.50" stays "12.50" while "007" becomes
        /// "7".
        /// </summary>
        public static bool GetNumericPadModalText(Window owner, string title, string defaultValue, string invalidMessage, int maxLength, int decimalPrecision, double minRange, double maxRange, bool enforceRounding, out string value)
        {
            value = string.Empty;
            var modal = new NumericPadModal { Title = title };
            modal.EnforceRounding = enforceRounding;
            modal.Owner = owner;
            modal.NumericPad.MaxDigits = maxLength;
            modal.NumericPad.DecimalPrecision = decimalPrecision;
            modal.NumericPad.MinRange = minRange;
            modal.NumericPad.MaxRange = maxRange;
            modal.NumericPad.Value = defaultValue;
            if (!modal.Show())
            {
                return false;
            }

            if (modal.NumericPad.Value.Length > 0)
            {
                decimal numericValue = 0.0m;
                if (!decimal.TryParse(modal.NumericPad.Value, out numericValue))
                {
                    PosClientMessageBox.Show(invalidMessage);
                    return false;
                }
                value = numericValue.ToString();
            }

            return true;
        }

        /// <summary>
        /// Permission comes from two sources, the permissions of the job's security level and the
        /// employee's own permission ids, and either one is enough.
        /// </summary>
        private static bool HasPermission(Employee employee, EmployeeJob employeeJob, int permissionId)
        {
            // Check employee's current job security level
            // Check employee overriding permissions
            return Settings.SecurityLevels.GetById(employeeJob.SecurityLevelId).PermissionIds.Contains(permissionId) ||
                   employee.PermissionIds.Contains(permissionId);
        }

        /// <summary>
        /// Stock rules: an item marked unavailable is refused. A QuantityAvailable of 0 means stock
        /// is not tracked, and the item is allowed. Otherwise the requested quantity must not
        /// exceed QuantityRemaining. Example: with 3 remaining, a quantity of 3 is allowed and 4 is
        /// refused; with 0 remaining, any quantity is refused.
        /// </summary>
        private static bool IsItemAvailable(Item item, Order order, short quantity)
        {
            var result = false;

            var clientInterface = PosWindowsClient.ClientInterface;

            var itemState = item == null ? null : clientInterface.GetItemState(item.Id);
            if (item == null)
            {
                PosClientMessageBox.Show(UserMessages.ItemNotInDatabase, MessageBoxButtonType.OK, MessageBoxIconType.Error);
            }
            else if (itemState.Unavailable)
            {
                PosClientMessageBox.Show(UserMessages.TemporarilyNotAvailable, MessageBoxButtonType.OK, MessageBoxIconType.Error);
            }
            else if (itemState.QuantityAvailable != 0)
            {
                var orderedQuantity = order.GetOrderedItemQuantities(item.Id);
                if (itemState.QuantityRemaining == 0 || quantity > itemState.QuantityRemaining)
                {
                    PosClientMessageBox.Show(item.Name + " " + UserMessages.IsNotAvailable);
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// True for the current order only when its pre-auth status text equals the captured value
        /// and the order is empty.
        /// </summary>
        public static bool IsPreAuthOrder()
        {
            Order order = OrderController.GetCurrent();
            return order.AdditionalData?.GetValue("PreAuthStatus") == PreAuthStatus.PreAuthCaptured.ToString() && order.IsEmpty();
        }

        /// <summary>
        /// Checks run in order and the first decisive one wins. A till unassigned from its drawer
        /// for the owner's current shift passes only with DoNotUseCashDrawerForTillValidation.
        /// Self-banking tills pass. A till whose drawer cannot be found fails. Without
        /// CannotBeAssignedToAnotherCashDrawer, any drawer passes; with it, the drawer must be on
        /// this terminal or the employee must hold CanGrantManualTakeoverOfCashDrawer.
        /// </summary>
        public static bool IsTillValid(int employeeId, Till till, EmployeeTillOptions options, bool showMessageBox)
        {
            var stateValidator = new StateValidator(Settings, (ILocationState)State);
            var tillOwnerState = ((ILocationState)State).GetEmployeeState(till.OwnerEmployeeId);
            if (till.IsUnassignedFromCashDrawer(tillOwnerState.Shifts.CurrentShift))
            {
                if (options.HasFlag(EmployeeTillOptions.DoNotUseCashDrawerForTillValidation))
                {
                    return true;
                }
                else
                {
                    if (showMessageBox)
                    {
                        PosClientMessageBox.Show(UserMessages.CashDrawerNotAssignedToCurrentUser);
                    }
                    return false;
                }
            }

            if (till.IsSelfBanking)
            {
                return true;
            }

            var cashDrawer = Settings.CashDrawers.GetById(till.CashDrawerId);
            if (cashDrawer == null)
            {
                if (showMessageBox)
                {
                    PosClientMessageBox.Show(UserMessages.CashDrawerIsNotValid);
                }
                return false;
            }

            if (!options.HasFlag(EmployeeTillOptions.CannotBeAssignedToAnotherCashDrawer))
            {
                return true;
            }

            if (cashDrawer.TerminalId == ClientInterface.CurrentTerminalId)
            {
                return true;
            }

            if (stateValidator.EmployeeCurrentJobHasSecurityLevelType(employeeId, SecurityLevelType.CanGrantManualTakeoverOfCashDrawer))
            {
                return true;
            }

            if (showMessageBox)
            {
                PosClientMessageBox.Show(string.Format(UserMessages.YouAreNotAssignedToCashDrawerOnThisRegister, cashDrawer.Name));
            }

            return false;
        }

        /// <summary>
        /// Edits an order item through its modifier window on a clone, then sends only the
        /// difference to the client. Modifiers on the clone but not in the snapshot are ordered as
        /// new details, and modifiers missing from the clone are removed. Nothing is sent, and
        /// false is returned, when the entry is not an order item, the item is unknown, or the
        /// window is cancelled or reports no change.
        /// </summary>
        internal static bool ModifyOrderItem(Order order, int orderItemId, int modifierId, bool allowDeferredModifiers = false)
        {
            var result = false;
            var clientInterface = PosWindowsClient.ClientInterface;

            var entry = order.Entries.GetById(orderItemId);
            if (entry != null && entry is OrderItem)
            {
                var orderItem = (OrderItem)entry;
                var item = clientInterface.Settings.Items.GetById(orderItem.ItemId);
                if (item != null)
                {
                    //
                    // Create a clone of the order item so if the user cancels, nothing is changed
                    //
                    var orderItemClone = orderItem.Clone();
                    // The clone's modifiers are cloned again as a snapshot, so the difference
                    // below is taken against the modifiers as they were when the window opened.
                    var orderItemOriginalModifiers = orderItemClone.Modifiers.Clone();

                    bool ok = false;
                    bool modified = false;
                    //
                    // Get the modifier if it exists
                    //
                    var modifier = modifierId > 0 ? orderItemClone.Modifiers.FirstOrDefault(m => m.Id == modifierId) : null;

                    //
                    // Check the type of modify
                    //
                    switch (item.ItemType)
                    {
                        case ItemType.Chicken:
                            {
                                var modal = new ChickenModifierWindow(order, null, orderItemClone, item);
                                ok = modal.ShowDialog();
                                modified = modal.Modified;
                            }
                            break;
                        case ItemType.Normal:
                            {
                                // When a modify panel is added instead of a window, ok stays
                                // false, so this method returns false and sends nothing.
                                var panelId = item.ModifyPanels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);
                                if (panelId != 0)
                                {
                                    OrderingMainView.Instance.AddPanelToScreen(panelId);
                                }
                                else
                                {
                                    var modal = new ModifierWindow(order, null, orderItemClone, item, modifier, allowDeferredModifiers, new ModifierSubstitutionValidator(), ClientInterface);
                                    ok = modal.ShowDialog();
                                    modified = modal.Modified;
                                }
                            }
                            break;
                        case ItemType.Pizza:
                            {
                                var modal = new PizzaModifierWindow(order, null, orderItemClone, item);
                                ok = modal.ShowDialog();
                                modified = modal.Modified;
                            }
                            break;
                    }

                    if (ok && modified)
                    {

                        // Only modifiers not found in the snapshot are rebuilt as
                        // OrderModifierDetail objects for the client, nested modifiers included.
                        var newModifiers = from orderModifierDetail in orderItemClone.Modifiers
                                           where !orderItemOriginalModifiers.Contains(orderModifierDetail) //  fix "Unhandled Exception: System.Collections.Generic.KeyNotFoundException: The given key was not present in the dictionary."
                                           select new OrderModifierDetail(orderModifierDetail.ParentEntryId, orderModifierDetail.ItemId, orderModifierDetail.Description, orderModifierDetail.Price, orderModifierDetail.ModifierGroupId, orderModifierDetail.ModifierCodeId, orderModifierDetail.Modifiers);

                        if (newModifiers.Any())
                        {
                            var modifiersToAdd = new OrderModifierDetails();
                            modifiersToAdd.AddRange(newModifiers);

                            clientInterface.OrderModifiers(order.Id, modifiersToAdd);
                        }
                        
                        var removedModifiers = from orderModifierDetail in orderItemOriginalModifiers
                                               where !orderItemClone.Modifiers.Contains(orderModifierDetail)
                                               select orderModifierDetail;
                        if (removedModifiers.Any())
                        {
                            clientInterface.RemoveModifiers(order.Id, new OrderItemModifiers(removedModifiers));
                        }

                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Public entry for building a new order item without a substitution source; it passes
        /// straight through to GetOrderItemInternal.
        /// </summary>
        public static OrderItem GetOrderItem(Order order, Item item, MenuItem menuItem, short quantity, sbyte person, decimal? buttonPrice = null, string cardNumber = "")
        {
            return GetOrderItemInternal(order, item, menuItem, quantity, person, buttonPrice, cardNumber);
        }

        /// <summary>
        /// This is used specifically for combo item substitution
        /// </summary>
        /// <param name="order"></param>
        /// <param name="item"></param>
        /// <param name="menuItem"></param>
        /// <param name="quantity"></param>
        /// <param name="person"></param>
        /// <param name="buttonPrice"></param>
        /// <param name="originalOrderItem"></param>
        /// <returns></returns>
        private static OrderItem GetOrderItemInternal(Order order, Item item, MenuItem menuItem, short quantity, sbyte person, decimal? buttonPrice = null, string cardNumber = "", OrderItem originalOrderItem = null)
        {
            // The order item is built in memory in stages: name and price from GetItemProperties,
            // forced single-choice modifiers, automatically added included modifiers, replicated
            // modifiers for a substitution, and then the item's flow window or panel. Any stage
            // that fails or is cancelled returns null. The note stays empty.
            string description, note = string.Empty;
            decimal price, units;
            bool useButtonPrice;

            //
            // Get the name and price.
            //
            if (!GetItemProperties(order, item, menuItem, quantity, out description, out price, out units, out useButtonPrice, ref cardNumber, buttonPrice))
            {
                return null;
            }

            //
            // Create the order item.
            //

            var orderItem = new OrderItem(-1, order.Id, item.Id, 1, price,
                            item.PrinterGroupId, description, note,
                            person, DateTime.MinValue, 0, item.RevenueCenterId,
                            order.DestinationId, item.SortPriority, cardNumber, new OrderItemModifiers(), new DeferredModifiers(), item.NonRevenueItem,
                            1, 0, menuItem?.Id ?? 0);

            // The ButtonPrice entry records that the price came from the button. It is added to
            // any existing additional data rather than replacing it.
            if (useButtonPrice)
            {
                var buttonPricePair = new NameValuePair("ButtonPrice", "True");
                if (orderItem.AdditionalData == null)
                {
                    orderItem.AdditionalData = new NameValuePairs { buttonPricePair };
                }
                else
                {
                    orderItem.AdditionalData.Add(buttonPricePair);
                }
            }

            orderItem.CardNumber = cardNumber;

            //
            // Add the units counted.
            //
            orderItem.Units = units;

            foreach (var modifierGroup in item.ModifierGroups.OrderBy(i => i.Position))
            {
                // Check how many times modifier group is eligible for selection if at most one option is available for that modifier group
                var modiGroup = Settings.ModifierGroups.GetById(modifierGroup.ModifierGroupId);
                // A group that needs exactly one choice, offers exactly one item and does not
                // force its flow is filled with that item automatically. If that modifier cannot
                // be created, the whole order item is cancelled.
                if (modiGroup.Minimum == 1 && modiGroup.Maximum == 1 && modiGroup.Items.Count == 1 && !modiGroup.FlowRequired)
                {
                    // These will not be selected by the user since there is only one option and this must be chosen
                    var modifierItem = Settings.Items.GetById(modiGroup.Items[0].ItemId);
                    var orderModifier = CreateOrderModifier(order, orderItem, modifierItem, 1, 0, modifierGroup.ModifierGroupId);
                    if (orderModifier == null)
                    {
                        return null;
                    }

                    orderItem.Modifiers.Add(orderModifier);
                }
            }

            if (item.IncludedModifiers != null)
            {
                foreach (var modifier in item.IncludedModifiers.OrderBy(i => i.Position))
                {
                    if (modifier.AutomaticallyAdd)
                    {
                        var itemMod = Settings.Items.GetById(modifier.ItemId);
                        // Automatically added included modifiers are created with includedOnly
                        // set, so their own flow windows stay closed. Any failure here cancels the
                        // order item.
                        var orderModi = CreateOrderModifier(order, orderItem, itemMod, 1, 0, modifier.ModifierGroupId, true);
                        if (orderModi == null)
                        {
                            return null;
                        }
                        orderItem.Modifiers.Add(orderModi);
                    }
                }
            }

            // For a combo substitution, the replaced item's modifiers are carried over before the
            // flow opens.
            if (originalOrderItem != null)
            {
                ReplicateOrderItemModifiers(orderItem, originalOrderItem, order);
            }

            bool result = false;
            // A composite item with selection panels succeeds only if the current screen has a
            // panel for it. A composite without a panel for this screen, or any other item type
            // with a flow, leaves result false and the method returns null.
            if (Settings.ItemHasModifierFlow(item) || ItemHasComponentSelectionPanels(item))
            {
                switch (item.ItemType)
                {
                    case ItemType.Composite:
                        {
                            var panelId = item.SelectionPanels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);
                            if (panelId != 0)
                            {
                                result = true;
                                OrderingMainView.Instance.AddPanelToScreen(panelId);
                            }
                        }
                        break;

                    case ItemType.Chicken:
                        {
                            var modal = new ChickenModifierWindow(order, null, orderItem, item);
                            result = modal.ShowDialog();
                        }
                        break;

                    case ItemType.Normal:
                        {
                            //
                            // Check if the screen used for the modifiers and if so, just notify the parent screen to go
                            //
                            var panelId = item.ModifyPanels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);
                            if (panelId != 0)
                            {
                                result = true;
                                OrderingMainView.Instance.AddPanelToScreen(panelId);
                            }
                            else
                            {
                                //
                                // No, just ask like normal for BuilderType.Item
                                //
                                var modal = new ModifierWindow(order, null, orderItem, item, null, PosWindowsClient.ClientInterface.Options.Ordering.AllowDeferredModifiers, new ModifierSubstitutionValidator(), ClientInterface);
                                result = modal.ShowDialog();
                            }
                        }
                        break;

                    case ItemType.Pizza:
                        {
                            var modal = new PizzaModifierWindow(order, null, orderItem, item);
                            result = modal.ShowDialog();
                        }
                        break;
                }
            }
            else
            {
                result = true;
            }

            if (!result)
            {
                return null;
            }

            //
            // Return the result
            //
            return orderItem;
        }

        /// <summary>
        /// A composite item counts as needing a selection step, even without a modifier flow, as
        /// soon as it has any selection panels.
        /// </summary>
        private static bool ItemHasComponentSelectionPanels(Item item)
        {
            return item.ItemType == ItemType.Composite && item.SelectionPanels.Count > 0;
        }

        /// <summary>
        /// Builds the replacement through the same path as a new item, passing the original order
        /// item so its modifiers are replicated. No menu item or button price is used.
        /// </summary>
        internal static OrderItem GetOrderItemReplacement(Order order, OrderItem originalOrderItem, Item newItem, short quantity, sbyte person)
        {
            var orderItem = GetOrderItemInternal(order, newItem, null, quantity, person, originalOrderItem: originalOrderItem);

            return orderItem;
        }

        /// <summary>
        /// Returns the last public, not checked-out till in the loop whose drawer is on the current
        /// terminal, or 0 when there is none.
        /// </summary>
        private static int GetPublicTillNumberIfAvailable()
        {
            var publicTillNumber = 0;

            foreach (var pair in ((ILocationState)State).Tills)
            {
                if (pair.Value.IsPublic && !pair.Value.CheckedOut)
                {
                    var cashDrawer = Settings.CashDrawers.GetById(pair.Value.CashDrawerId);
                    if (ClientInterface.CurrentTerminalId == cashDrawer.TerminalId)
                    {
                        publicTillNumber = pair.Key;
                    }
                }
            }

            return publicTillNumber;
        }

        /// <summary>
        /// Verify the user has only one payment selected and returns it for the type of functionality being sought
        /// </summary>
        /// <param name="payment"></param>
        public static bool GetWorkingPayment(out IPayment payment)
        {
            // With no payment selected, or a selected payment whose id is -1, the method still
            // returns true with payment null, so callers must check payment. False is returned
            // only for a missing order or more than one selection.
            payment = null;

            var order = OrderController.GetCurrent();

            if (order == null)
            {
                PosClientMessageBox.Show(UserMessages.OrderNotFound);
                return false;
            }

            var selectedPayments = OrderingMainView.Instance.GetSelectedPayments();

            if (selectedPayments.Length > 1)
            {
                PosClientMessageBox.Show(UserMessages.SelectOnePayment);
                return false;
            }

            if (selectedPayments.Length == 1)
            {
                var paymentId = selectedPayments[0].Id;

                if (paymentId != -1)
                {
                    payment = order.GetPaymentById(paymentId);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one in-memory order item per combo component, each tagged with its component id
        /// and given a decreasing negative id (-1, -2, ...) to keep them distinct within the set.
        /// An active default item is used without asking. Otherwise the user chooses until
        /// ValidateComponentItem accepts the choice. Any cancelled choice or failed order item
        /// returns null for the whole combo.
        /// </summary>
        private static OrderItems GetComponentOrderItems(Order order, Item parentItem, MenuItem menuItem, short quantity, sbyte person)
        {
            var components = new OrderItems();
            var id = -1;
            var hasDefaultItemPanels = parentItem.SelectionPanels.Count > 0;
            foreach (var component in parentItem.Components)
            {
                //
                // Ask for which item they would like
                //
                var itemId = 0;
                if (component.DefaultItem?.ItemId is int d)
                {
                    var defaultItem = Settings.Items[d];
                    // If default item is not active then do not use it as default item selection for find panel.
                    if (defaultItem.Active)
                        itemId = defaultItem.Id;
                }

                if (itemId == 0)
                {
                    // When the parent has its own selection panels, components without a default
                    // are skipped here and left to the panel that GetOrderItemInternal adds for
                    // composite items.
                    if (hasDefaultItemPanels)
                    {
                        // check in GetOrderItemInternal will handle it
                        continue;
                    }
                    var itemIds = ItemComboHelper.GetItemIds(component, Settings, true);
                    // Inactive choices are removed from the component's own Items list, not from a
                    // copy, so the change persists on that component object.
                    var inactiveItemsToRemove = itemIds.Where(i => Settings.Items.GetById(i)?.Active != true).ToList();

                    component.Items.RemoveAll(i => inactiveItemsToRemove.Contains(i.ItemId));
                    do
                    {
                        // A component panel for the current screen opens
                        // ComboComponentSelectWindow; otherwise a button chooser lists the item
                        // ids. Both return null on cancel. A chooser result that is not an int
                        // leaves itemId at 0, which passes validation and then cancels the combo
                        // below.
                        var panelId = component.Panels.GetPanelId(OrderingMainView.Instance.Screen.Id);
                        if (panelId != 0)
                        {
                            var screen = new ComboComponentSelectWindow(panelId, component);
                            var result = screen.ShowDialog();
                            if (!result.Value)
                            {
                                return null;
                            }
                            itemId = screen.SelectedItemId;
                        }
                        else
                        {
                            var modal = new ItemButtonChooserDlg(Settings, itemIds) { Title = parentItem.Name + "\n" + UserMessages.SelectComboItem };
                            if (!modal.Show())
                            {
                                return null;
                            }
                            if (modal.SelectedItem != null && modal.SelectedItem is Int32)
                            {
                                itemId = (int)modal.SelectedItem;
                            }
                        }
                    }
                    while (!ValidateComponentItem(itemId, component));
                }

                //
                // If they didn't select an item, go back
                //
                if (itemId == 0)
                {
                    return null;
                }

                //
                // Get the item and create the order item
                //
                var item = Settings.Items.GetById(itemId);
                // Each component is built with the parent's quantity and menu item, so it goes
                // through the same availability checks, prompts and flows as an item ordered on
                // its own.
                var orderItem = GetOrderItem(order, item, menuItem, quantity, person);

                //
                // If we didn't get an order item, go back
                //
                if (orderItem == null)
                {
                    return null;
                }

                //
                // Tag this component with the component id
                //
                orderItem.CompositeComponentId = component.Id;
                orderItem.Id = id--;

                //
                // Add it to the collection of subitems
                //
                components.Add(orderItem);
            }

            return components;
        }

        /// <summary>
        /// Returns false with a message when the employee has no state or no current shift. shift
        /// is null in both cases.
        /// </summary>
        public static bool GetEmployeeShift(int employeeId, out Shift shift)
        {
            var employeeState = ClientInterface.GetEmployeeState(employeeId);

            if (employeeState == null)
            {
                //
                // If user is not logged in, go back
                //
                PosClientMessageBox.Show(UserMessages.NoCurrentUser);
                shift = null;
                return false;
            }

            shift = employeeState.Shifts.CurrentShift;
            if (shift == null)
            {
                //
                // If user is not clocked in, go back
                //
                PosClientMessageBox.Show(UserMessages.CurrentUserNotClockedIn);
                return false;
            }

            return true;
        }

        public static bool GetEmployeeTill(EmployeeTillOptions options, out Till till)
        {
            return GetEmployeeTill(options, true, out till);
        }

        private static int GetCurrentTillNumber(int employeeId, bool excludePublic)
        {
            var tillNumber = ClientInterface.GetEmployeeTillNumber(employeeId, ClientInterface.CurrentTerminalId, excludePublic);
            
            return tillNumber;
        }

        /// <summary>
        /// Looks up the current employee's till for this terminal; whether
        /// CannotBeAssignedToAnotherTill is set is passed to the client lookup. With no till found,
        /// the result comes from PromptIfTillIsRequired, which can be true while till stays null.
        /// Otherwise the till must exist and pass IsTillValid.
        /// </summary>
        public static bool GetEmployeeTill(EmployeeTillOptions options, bool showMessageBox, out Till till)
        {
            till = null;

            //
            // Find which till is either for the current terminal or the manual override till id for the current employee
            //
            var employeeId = ClientInterface.CurrentEmployeeId;
            var tillNumber = ClientInterface.GetEmployeeTillNumber(employeeId, ClientInterface.CurrentTerminalId, options.HasFlag(EmployeeTillOptions.CannotBeAssignedToAnotherTill));

            //
            // If we couldn't find a match, see if the owner prompted for the cash drawer as a requirement for using TMS
            // 
            if (tillNumber == 0)
            {
                // Callers receiving true from this branch get a null till and must handle it.
                return PromptIfTillIsRequired(employeeId, options, showMessageBox);
            }

            //
            // Verify the till is in existence
            //
            till = GetTillAndPromptIfDoesNotExist(tillNumber, showMessageBox);
            if (till == null)
            {
                return false;
            }

            //
            // Verify the cash drawer is assigned to the current user and we were told to verify it
            //
            return IsTillValid(employeeId, till, options, showMessageBox);
        }

        /// <summary>
        /// Attempt to return the till given the number, but if not found, display an
        /// error message if we're told to
        /// </summary>
        /// <param name="tillNumber"></param>
        /// <param name="prompt"></param>
        /// <returns></returns>
        private static Till GetTillAndPromptIfDoesNotExist(int tillNumber, bool prompt)
        {
            // Looked up by till number. When the till is missing, the message uses the displayable
            // form of the number.
            var till = PosWindowsClient.ClientInterface.Tills.GetByNumber(tillNumber);
            if (till != null)
            {
                return till;
            }

            if (prompt)
            {
                PosClientMessageBox.Show(UserMessages.TillNumber + " " + TillHelper.GetDisplayableTillNumber(tillNumber)+ " " + UserMessages.CouldNotBeFound);
            }

            return null;
        }

        /// <summary>
        /// Orders an item with its components and returns the id of the last new entry. It returns
        /// 0 when the user cancels or a loyalty step fails, and -1 when the client creates nothing.
        /// The order item is built in memory first, and the callback sees it before anything is
        /// sent. Composite components are gathered next, and only then does the client create the
        /// entries.
        /// </summary>
        internal static int OrderItems(Order order, Item item, MenuItem menuItem, short quantity, sbyte person, int compositeOrderItemId, int compositeComponentId, decimal? buttonPrice = null, string cardNumber = null, Action<OrderItem> onOrderItemCreated = null)
        {
            var client = PosWindowsClient.ClientInterface;

            //
            // Create the order item from the item's unit of measurements
            //
            var orderItem = GetOrderItem(order, item, menuItem, quantity, person, buttonPrice, cardNumber);
            if (orderItem == null)
            {
                return 0;
            }

            if (onOrderItemCreated != null)
            {
                onOrderItemCreated(orderItem);
            }

            OrderItems componentOrderItems = null;
            if (item.ItemType == ItemType.Composite)
            {
                //
                // Get all the sub order items
                //
                componentOrderItems = GetComponentOrderItems(order, item, menuItem, quantity, person);
                if (componentOrderItems == null)
                {
                    return 0;
                }
            }

            var result = 0;

            var loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>();
            // With an external loyalty provider, a loyalty item with a card number first activates
            // that card, then assigns it to the order as the customer, before the item is ordered.
            // A failure in either step shows the message and orders nothing.
            if (loyaltyService != null && loyaltyService.UsingExternalLoyaltyProvider() && item != null && item.IsLoyaltyItem && !string.IsNullOrEmpty(orderItem.CardNumber))
            {
                var giftCard = new GiftCard(orderItem.CardNumber, string.Empty, string.Empty, string.Empty);

                try
                {
                    // Activate the card on external provider account.
                    loyaltyService?.ActivateAccount(LoyaltyAccountInfo.FromCardData(giftCard), order);
                }
                catch (LoyaltyException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return 0;
                }

                try
                {
                    // Associate card with the check.
                    client.AssignCustomer(order.Id, orderItem.CardNumber, CardHelper.MaskGiftCardNumber(orderItem.CardNumber), CustomerIdentificationMethod.LoyaltyId);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return 0;
                }

            }

            //
            // Add the item to the check
            //
            var menuItemId = orderItem.MenuItemId;
            // One request can return several new entry ids. An empty result means nothing was
            // created.
            var newIds = client.OrderItems(order.Id, item.Id,
                                             orderItem.Description, orderItem.Note,
                                             orderItem.Price, quantity,
                                             orderItem.Units, person, orderItem.Modifiers,
                                             orderItem.DeferredModifiers, compositeOrderItemId,
                                             compositeComponentId, orderItem.CardNumber, menuItemId, orderItem.AdditionalData);

            if (newIds.Any())
            {
                //
                // Check if we have any combo items added to include
                //
                if (componentOrderItems != null)
                {
                    // Each new parent entry gets its own full set of components. Each component is
                    // ordered with quantity 1 and linked to the parent through its new id as the
                    // composite order item id. Example: two parent ids and two components make
                    // four component entries.
                    foreach (var newId in newIds)
                    {
                        foreach (OrderItem component in componentOrderItems)
                        {
                            client.OrderItems(order.Id, component.ItemId,
                                                component.Description, component.Note,
                                                component.Price, 1, component.Units,
                                                person, component.Modifiers, component.DeferredModifiers,
                                                newId, component.CompositeComponentId, string.Empty, 0);
                        }
                    }
                }

                //
                // Return the id of the entry in the check
                //
                result = newIds.Last();
            }
            else
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Replaces a combo component. The substitute is built with quantity 1 through
        /// GetOrderItemReplacement, carrying over the original's modifiers, then the client swaps
        /// it in under the original's composite order item and component. A ClientException is
        /// shown and turned into false.
        /// </summary>
        internal static bool ProcessComboComponentSubstitution(int substituteItemId, OrderItem originalOrderItem, Order order, sbyte currentPerson)
        {
            //
            // Create the order item from the item's unit of measurements
            //
            var item = Settings.Items.GetById(substituteItemId);
            var orderItem = GetOrderItemReplacement(order, originalOrderItem, item, 1, currentPerson);
            if (orderItem == null)
            {
                return false;
            }

            //
            // Notify the server of the substitution
            //
            try
            {
                var details = new OrderItemDetail(substituteItemId, orderItem.Description, orderItem.Note, orderItem.Price, (short)orderItem.Quantity,
                                              orderItem.Units, orderItem.Person, orderItem.Modifiers, orderItem.DeferredModifiers, originalOrderItem.CompositeOrderItemId,
                                              originalOrderItem.CompositeComponentId, orderItem.CardNumber, 0);
                ClientInterface.SubstituteComboComponent(order.Id, originalOrderItem.Id, details);
                return true;
            }
            catch (ClientException exc)
            {
                PosClientMessageBox.Show(exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true without a till when AllowTillNumberAndUseTillAdapter is set or the
        /// employee's current job is a training job. Otherwise it returns false and, when prompting
        /// is on, shows a message that depends on whether the current shift is self-banking.
        /// </summary>
        private static bool PromptIfTillIsRequired(int employeeId, EmployeeTillOptions options, bool prompt)
        {
            if (options.HasFlag(EmployeeTillOptions.AllowTillNumberAndUseTillAdapter) || PosWindowsClient.ClientInterface.GetCurrentJob(employeeId).Training)
            {
                return true;
            }

            if (prompt)
            {
                var isSelfBanking = ClientInterface.GetEmployeeState(employeeId)?.Shifts?.CurrentShift?.SelfBanking;

                if (isSelfBanking.HasValue && isSelfBanking.Value)
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoTillAssignedToSelfBankingEmployee);
                }
                else
                {
                    PosClientMessageBox.Show(UserMessages.CashDrawerNotAssignedToCurrentUser);
                }
            }

            return false;
        }

        /// <summary>
        /// Null from the verification dialog means the employee cancelled. Only
        /// ReverificationSuccess counts; any other login status is a refusal.
        /// </summary>
        private static bool PromptRequiredReverification(Employee currentLoggedInEmployee, ButtonBehavior buttonBehavior)
        {
            if (currentLoggedInEmployee == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentUser);
                return false;
            }

            var service = Syrator.Services.ServiceProvider.Instance.GetService<IEmployeeVerificationDialogService>();
            OrderingMainView currentWindow = OrderingMainView.Instance;

            var result = service.PromptForReverification(currentWindow, currentLoggedInEmployee.Id);

            if (result == null)
            {
                // Employee cancelled
                return false;
            }

            return result.LoginStatus == LoginStatus.ReverificationSuccess;
        }

        /// <summary>
        /// Works out the full set of modifiers to remove and returns the ones to keep with their
        /// prices re-derived. The removal set grows so that each substitution goes with its add-on.
        /// Prices on kept modifiers change to pass freed free slots, price tiers and substitution
        /// allowances to what remains. The expanded removal set comes back through the out
        /// parameter. GetItemPrice calls here can prompt for ask-price items.
        /// </summary>
        internal static OrderItemModifiers RemoveOrderItemModifiers(OrderItemBase orderItem, IEnumerable<OrderItemModifier> orderItemModifiersToRemove, Pos.Settings.ILocationSettings locationSettings, out List<OrderItemModifier> revisedModifiersToRemove)
        {
            //This returns the full set of modifiers that was on the item, except the ones we want to delete
            var revisedModifiersToKeep = new OrderItemModifiers(orderItem.Modifiers);

            //
            // Get a copy of the has hash so we can figure out any dependent items to remove
            //
            revisedModifiersToRemove = orderItemModifiersToRemove.ToList();
            if (revisedModifiersToRemove.Count == 0)
            {
                //Here we were called with no modifiers to remove, and they were all already void so we return the item as we found them.
                return revisedModifiersToKeep;
            }

            //have to check for nonremovable chargables, like a subbstitution on a pizza item
            //have to check for nonremovable  - the substitutes you cant void---the ones on top
            //have to check for ADD-ON, them we have to remove them as preceding and item .. or if they are void its not nessc. since parent remove is in this set
            for (var i = 0; i < orderItem.Modifiers.Count; i++)
            {
                var orderModifier = orderItem.Modifiers[i];

                // A removed Sub also removes the AddOn at the next index, and a removed AddOn
                // removes the Sub at the previous index. Example: for [Sub X, AddOn Y], removing X
                // at index 0 adds Y, and removing Y at index 1 adds X. A pair added here is
                // checked again when the loop reaches it, and the Contains checks stop it being
                // added twice.
                if (revisedModifiersToRemove.Contains(orderModifier))
                {
                    // Work out dependency for item to remove when the following are removed:
                    // Substitution should remove preceding AddOn
                    // AddOn should remove proceding Substitution
                    var modifierCode = orderModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : locationSettings.ModifierCodes.GetById(orderModifier.ModifierCodeId);
                    if (modifierCode != null)
                    {
                        if (modifierCode.Type == ModCodeType.Sub)
                        {
                            //
                            // If we can find an AddOn before the substitution, then mark it for delete as well
                            //
                            if (i + 1 < orderItem.Modifiers.Count)
                            {
                                var previousOrderModifier = orderItem.Modifiers[i + 1];

                                if (previousOrderModifier != null)
                                {
                                    var modifierCodeForItemMod = previousOrderModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : locationSettings.ModifierCodes.GetById(previousOrderModifier.ModifierCodeId);
                                    if (modifierCodeForItemMod != null && modifierCodeForItemMod.Type == ModCodeType.AddOn && !revisedModifiersToRemove.Contains(previousOrderModifier))
                                    {
                                        revisedModifiersToRemove.Add(previousOrderModifier);
                                    }
                                }
                            }
                        }
                        else if (modifierCode.Type == ModCodeType.AddOn && i > 0)
                        {
                            //
                            // If we can find a Substitution after the AddOn, then mark it for delete as well
                            //
                            var nextOrderModifier = orderItem.Modifiers[i - 1];

                            if (nextOrderModifier != null)
                            {
                                var modifierCodeForItemMod = nextOrderModifier.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : locationSettings.ModifierCodes.GetById(nextOrderModifier.ModifierCodeId);
                                if (modifierCodeForItemMod != null && modifierCodeForItemMod.Type == ModCodeType.Sub && !revisedModifiersToRemove.Contains(nextOrderModifier))
                                {
                                    revisedModifiersToRemove.Add(nextOrderModifier);
                                }
                            }
                        }
                    }
                }
            }

            //
            // Remove the modifiers and reset the item's free and flow modifier
            //
            var order = PosWindowsClient.ClientInterface.Orders[orderItem.OrderId];
            var parentItem = locationSettings.Items.GetById(orderItem.ItemId);
            var modifierGroupCount = new Dictionary<int, int>();
            var modifierGroupIdsNeedingPriceTierReset = new HashSet<int>();
            var ingredientIdsProcessed = new HashSet<int>();
            // Tiered groups are marked for renumbering whatever the price. For other groups, only
            // removed modifiers that were free although their list price is not free up anything.
            // A ChargeForNonIngredients base ingredient seen for the first time is recorded.
            // Otherwise an Always or repeated ChargeForNonIngredients modifier frees one slot in
            // its group, capped at the group's Free count. Example: with Free 2, three such
            // removals record only 2 slots.
            foreach (var orderModifierToRemove in revisedModifiersToRemove)
            {
                var modifierGroup = locationSettings.ModifierGroups.GetById(orderModifierToRemove.ModifierGroupId);
                var itemToRemove = locationSettings.Items.GetById(orderModifierToRemove.ItemId);
                if (modifierGroup.UseTieredPricing)
                {
                    modifierGroupIdsNeedingPriceTierReset.Add(modifierGroup.Id);
                 } else if (itemToRemove != null)
                {
                    var itemPrice = GetItemPrice(itemToRemove, order.DestinationId, modifierGroup.Id);
                    if (itemPrice.GetValueOrDefault() != 0m && orderModifierToRemove.Price == 0m)
                    {
                        
                        var modifierCodeChargeType = orderModifierToRemove.ModifierCodeId == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default.ChargeType : locationSettings.ModifierCodes.GetById(orderModifierToRemove.ModifierCodeId).ChargeType;
                    
                        var ingredientIsInBaseItem = parentItem.HasIngredient(itemToRemove.Id);
                        if (modifierCodeChargeType == ModCodeChargeType.ChargeForNonIngredients && ingredientIsInBaseItem && !ingredientIdsProcessed.Contains(itemToRemove.Id))
                        {
                            ingredientIdsProcessed.Add(itemToRemove.Id);
                        }
                        else if (modifierCodeChargeType == ModCodeChargeType.Always ||
                                 (modifierCodeChargeType == ModCodeChargeType.ChargeForNonIngredients && (!ingredientIsInBaseItem || ingredientIdsProcessed.Contains(itemToRemove.Id))))
                        {
                            if (!modifierGroupCount.ContainsKey(modifierGroup.Id))
                            {
                                modifierGroupCount.Add(modifierGroup.Id, 0);
                            }
                            if (modifierGroupCount[modifierGroup.Id] < modifierGroup.Free)
                            {
                                modifierGroupCount[modifierGroup.Id]++;
                            }
                        }
                    }
                }
                revisedModifiersToKeep.Remove(orderModifierToRemove);
            }

            //
            //Now the remaining modifiers have been deleted. We can adjust their prices
            //
            if (modifierGroupIdsNeedingPriceTierReset.Count > 0)
            {
                // Tiers are renumbered from 1 over each marked group's kept modifiers in
                // collection order, skipping Sub and AddOn codes. Example: with tiers 1→1.00 and
                // 2→0.50, three kept modifiers get 1.00, 0.50 and 0.50, the third falling back to
                // the highest tier.
                foreach (var modifierGroupId in modifierGroupIdsNeedingPriceTierReset)
                {

                    byte count = 0;
                    var modifierGroup = locationSettings.ModifierGroups.GetById(modifierGroupId);
                    foreach (var revisedModifier in revisedModifiersToKeep.Where(i => i.ModifierGroupId == modifierGroupId))
                    {
                        //Substitutions/AddOn reset their prices in their independent chaining.
                        var modifierCode = locationSettings.ModifierCodes.GetById(revisedModifier.ModifierCodeId);
                        if (modifierCode == null || modifierCode.Type != ModCodeType.Sub)
                            if (modifierCode == null || modifierCode.Type != ModCodeType.AddOn)
                            {
                                var tierCount = ++count;
                                var priceTier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == tierCount);
                                if (priceTier == null)
                                {
                                    var maxCount = modifierGroup.PriceTiers.Max(i => i.Count);
                                    priceTier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == maxCount);
                                }

                                if (priceTier != null)
                                {
                                    revisedModifier.Price = priceTier.Price;
                                }
                            }
                    }
                }
            }

            // Freed capacity goes to kept modifiers that are still charged (non-zero list price
            // and current price), in collection order. A kept ChargeForNonIngredients copy of a
            // recorded base ingredient becomes free and uses up that record. Other charged
            // modifiers that are not Sub or AddOn become free while their group has freed slots,
            // one slot each. Example: with Free 1, removing the free one leaves one slot, so the
            // first charged kept modifier in that group drops to 0.
            if (ingredientIdsProcessed.Count > 0 || modifierGroupCount.Values.Any(i => i > 0))
            {
                //Anything left should be charged
                foreach (var orderItemModifier in revisedModifiersToKeep)
                {
                    var itemForKeptMod = locationSettings.Items.GetById(orderItemModifier.ItemId);
                    if (itemForKeptMod != null)
                    {
                        var itemPrice = GetItemPrice(itemForKeptMod, order.DestinationId, orderItemModifier.ModifierGroupId);

                        if (!(itemPrice.GetValueOrDefault() == 0m) && !(orderItemModifier.Price == 0m))
                        {
                            var modifierCodeForItemMod = orderItemModifier.ModifierCodeId == Pos.ModifierCode.Default.Id
                                ? Pos.ModifierCode.Default
                                : locationSettings.ModifierCodes.GetById(orderItemModifier.ModifierCodeId);
                            var ingredientIsInBaseItem = parentItem.HasIngredient(itemForKeptMod.Id);
                            if (modifierCodeForItemMod.ChargeType == ModCodeChargeType.ChargeForNonIngredients && ingredientIsInBaseItem && ingredientIdsProcessed.Contains(itemForKeptMod.Id))
                            {
                                orderItemModifier.Price = 0.0m; //must be a zero charge because of the removal of a minimal charge modifier.

                                //Mark it as being minimal charged..
                                ingredientIdsProcessed.Remove(itemForKeptMod.Id);
                            }
                            else if (modifierCodeForItemMod.Type != ModCodeType.Sub && modifierCodeForItemMod.Type != ModCodeType.AddOn) // restoring this because they reset their prices in their independenet chaining.
                            {
                                if (modifierCodeForItemMod.ChargeType == ModCodeChargeType.Always ||
                                   (modifierCodeForItemMod.ChargeType == ModCodeChargeType.ChargeForNonIngredients && (!ingredientIsInBaseItem || !ingredientIdsProcessed.Contains(itemForKeptMod.Id))))
                                {
                                    if (modifierGroupCount.ContainsKey(orderItemModifier.ModifierGroupId) &&
                                        modifierGroupCount[orderItemModifier.ModifierGroupId] > 0)
                                    {
                                        orderItemModifier.Price = 0.0m;
                                        modifierGroupCount[orderItemModifier.ModifierGroupId]--;
                                    }
                                }
                            }
                        }
                    }
                }
            }

             // With a parent substitution limit, the helper reports a count for each substitution
             // among the kept modifiers. Counts up to the limit are free, and later ones take the
             // list price. Example: with a limit of 1, the first substitution costs 0 and the
             // second its list price.
             if (parentItem.FreeModifierSubstitutionLimit.HasValue)
            {
                Action<OrderItemModifier, int> countAction = (subModifier, count) =>
                {
                    if (count <= parentItem.FreeModifierSubstitutionLimit.Value)
                    {
                        subModifier.Price = 0;
                    }
                    else
                    {
                        var itemMod  = locationSettings.Items.GetById(subModifier.ItemId);
                        subModifier.Price = GetItemPrice(itemMod, order.DestinationId, subModifier.ModifierGroupId) ?? 0;
                    }
                };
                ItemHelper.CalculateIncludedModifierSubstitutions(orderItem, revisedModifiersToKeep, countAction, 50.0160m);
            }

            return revisedModifiersToKeep;
        }

        /// <summary>
        /// Carries the old item's modifiers over to its replacement. A modifier whose item is
        /// already on the new item is skipped. A modifier in a group the new item also has is
        /// cloned in. A modifier whose group the new item lacks is priced afresh and added to the
        /// first group, by position, that lists its item. A full group makes room by dropping a
        /// modifier that was on the new item before replication; if no such modifier is left, the
        /// old one is not carried over. All prices are then recomputed.
        /// </summary>
        private static void ReplicateOrderItemModifiers(OrderItem newOrderItem, OrderItem originalOrderItem, Order order)
        {
            var itemForNewEntry = Settings.Items[newOrderItem.ItemId];

            var preReplicationModifierIds =
                new HashSet<int>(newOrderItem.Modifiers.Select(i => i.Id));
            foreach (var originalModifier in originalOrderItem.Modifiers.Where(i => !i.Deleted))
            {
                if (newOrderItem.Modifiers.FirstOrDefault(i => i.ItemId == originalModifier.ItemId) != null)
                {
                    continue;
                }
                var modifierGroup = itemForNewEntry.ModifierGroups.FirstOrDefault(i => i.ModifierGroupId == originalModifier.ModifierGroupId);
                if (modifierGroup != null)
                {
                    var originalModifierGroup = Settings.ModifierGroups[modifierGroup.ModifierGroupId];
                    var addModifier = true;
                    // A Maximum of 0 means no limit. Example: with a maximum of 2 and automatic A
                    // and B on the new item, carrying C removes A and carrying D removes B. A
                    // third carried modifier is dropped, because only replicated modifiers remain
                    // in the group.
                    if (originalModifierGroup.Maximum > 0)
                    {
                        // remove the first modifier that existed before replication process if replication would adhere new maximum limit.

                        var realOrderModifiers = newOrderItem.Modifiers.Where(i => i.ModifierGroupId == originalModifierGroup.Id).ToArray();

                        if (realOrderModifiers.Length >= originalModifierGroup.Maximum)
                        {
                            var modifierToRemove = realOrderModifiers.FirstOrDefault(i => preReplicationModifierIds.Contains(i.Id));

                            if (modifierToRemove == null)
                            {
                                addModifier = false;
                            }
                            else
                            {
                                newOrderItem.Modifiers.Remove(modifierToRemove);
                            }
                        }
                    }

                    if (addModifier)
                    {
                        //
                        // We found a match, so add it to the new item as it used to be before
                        //
                        var orderModifier = originalModifier.Clone();
                        newOrderItem.Modifiers.Add(orderModifier);
                    }
                }
                else
                {
                    //
                    // N.B. - this code was guessed at, and does not know how to do substitutions between modifier groups! You would not want to invoke this code without reinvestigating it.

                    // There could be a subsitution that happened, in which case, find the right modifier and add it
                    // to the new item as a substitution if it makes sense
                    foreach (var eachModifierGroup in itemForNewEntry.ModifierGroups.OrderBy(i => i.Position))
                    {
                        var originalModifierGroup = Settings.ModifierGroups[eachModifierGroup.ModifierGroupId];

                        var result = originalModifierGroup.Items.FirstOrDefault(i => i.ItemId == originalModifier.ItemId);
                        if (result != null)
                        {
                            //
                            // We found a match, so add it to the new item as a substitution
                            //
                            var addSubstitution = true;
                            if (originalModifierGroup.Maximum > 0)
                            {
                                // remove the first modifier that existed before replication process if replication would adhere new maximum limit.
                                var realOrderModifiers = newOrderItem.Modifiers.Where(i => i.ModifierGroupId == originalModifierGroup.Id).ToArray();

                                if (realOrderModifiers.Length >= originalModifierGroup.Maximum)
                                {
                                    var modifierToRemove = realOrderModifiers.FirstOrDefault(i => preReplicationModifierIds.Contains(i.Id));

                                    if (modifierToRemove == null)
                                    {
                                        addSubstitution = false;
                                    }
                                    else
                                    {
                                        newOrderItem.Modifiers.Remove(modifierToRemove);
                                    }
                                }
                            }

                            if (addSubstitution)
                            {
                                var itemForSubstitution = Settings.Items[result.ItemId];
                                var price = ItemHelper.GetItemPrice(itemForSubstitution, order.DestinationId, DateTime.Now, 50.0160m,
                                                                    originalModifierGroup.Id);

                                var orderModifier = new OrderItemModifier(order.Id, originalModifier.ItemId, 0,
                                                                          newOrderItem.Id,
                                                                          originalModifierGroup.Id, 0,
                                                                          originalModifier.ModifierCodeId, originalModifier.Level,
                                                                          originalModifier.SortPriority, originalModifier.Description, price,
                                                                          originalModifier.IsExceptionModifier, false, originalModifier.NonRevenueItem);
                                newOrderItem.Modifiers.Add(orderModifier);
                                break;
                            }
                        }
                    }
                }
            }

            //
            // Now refresh prices
            //

            foreach (var modifier in newOrderItem.Modifiers)
            {
                // Each modifier is passed in, so its code, group and item are looked up from its
                // own ids. The free-allowance count leaves out the modifier being priced, although
                // it is already on the item.
                var adjustedModifierPrice = CalculateOrderItemModifierPrice(modifier, order, newOrderItem, itemForNewEntry);
                if (adjustedModifierPrice != null)
                {
                    modifier.Price = adjustedModifierPrice.Value;
                }
            }
        }

        /// <summary>
        /// Edits a copy of the modifier, so the original is unchanged if the window is cancelled;
        /// the caller gets the copy through newModifier either way. Only normal items are
        /// supported; chicken and pizza items show a message and return false. A modify panel for
        /// the current screen counts as success without changing the copy here.
        /// </summary>
        public static bool UpdateOrderModifier(Order order, OrderItemModifier modifier, OrderItemBase orderItem, Item item, out OrderItemModifier newModifier, bool allowDeferredModifiers)
        {
            var result = false;

            newModifier = modifier.Clone();

            //
            // Based on the type of modifier, launch the proper editor
            //
            switch (item.ItemType)
            {
                case ItemType.Chicken:
                    PosClientMessageBox.Show(UserMessages.UnsupportedItemTypeChicken);
                    break;

                case ItemType.Normal:
                    {
                        var panelId = item.ModifyPanels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);
                        if (panelId != 0)
                        {
                            result = true;
                            OrderingMainView.Instance.AddPanelToScreen(panelId);
                        }
                        else
                        {
                            var modal = new ModifierWindow(order, orderItem, newModifier, item, null, allowDeferredModifiers, new ModifierSubstitutionValidator(), ClientInterface);
                            result = modal.ShowDialog();
                        }
                    }
                    break;

                case ItemType.Pizza:
                    PosClientMessageBox.Show(UserMessages.UnsupportedItemTypePizza);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Buttons with no permission need only reverification, if flagged. Otherwise the employee
        /// must be logged in and clocked into a job, and their job level or personal permissions
        /// may grant the permission. When they lack it and the button allows override, credentials
        /// are requested until a login succeeds or is cancelled, and the approver's job or personal
        /// permissions must grant it. Success raises the override event, and no reverification
        /// follows an override.
        /// </summary>
        public static bool CanEmployeeExecuteButton(Employee currentLoggedInEmployee, PanelButton button)
        {
            //
            // Check if the employee does not need any special permissions
            //
            if (button.PermissionId == 0)
            {
                return (button.RequireReverification) ? PromptRequiredReverification(currentLoggedInEmployee, button.Behavior) : true;
            }

            if (currentLoggedInEmployee == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentUser);
                return false;
            }

            //
            // Get the employee and employee job
            //
            EmployeeState employeeState = ClientInterface.GetEmployeeState(currentLoggedInEmployee.Id);
            // A missing state or current job refuses without showing any message.
            if (employeeState == null || employeeState.CurrentJob == null)
            {
                // Can get employeestate yet no currentjob
                return false;
            }

            if (HasPermission(currentLoggedInEmployee, employeeState.CurrentJob, button.PermissionId))
            {
                return (button.RequireReverification) ? PromptRequiredReverification(currentLoggedInEmployee, button.Behavior) : true;
            }
            else
            {
                if (!button.AllowOverride)
                {
                    PosClientMessageBox.Show(UserMessages.InsufficientPermission);
                    return false;
                }
                else
                {
                    CheckPermissionResponse checkPermissionResponse;
                    Employee authorizingEmployee;
                    EmployeeJob authorizingEmployeeJob;
                    do
                    {
                        checkPermissionResponse = GetAuthorizingEmployee(UserMessages.EnterManagerPIN, out authorizingEmployee, out authorizingEmployeeJob);

                        if (checkPermissionResponse.Result == CheckForPermissionResult.Cancel)
                        {
                            return false;
                        }
                    } while (checkPermissionResponse.Result != CheckForPermissionResult.Okay);

                    //
                    // Check if the manager has the proper permission
                    //
                    if (HasPermission(authorizingEmployee, authorizingEmployeeJob, button.PermissionId))
                    {
                        RaiseOverrideTrackingEvent(currentLoggedInEmployee, authorizingEmployee, checkPermissionResponse.ApprovalMethod);
                        return true;
                    }

                    PosClientMessageBox.Show(UserMessages.InsufficientPermission);
                    return false;
                }
            }
        }

        /// <summary>
        /// The notifier is resolved from the application's service provider on first use and
        /// cached. If it is not registered, an ArgumentNullException is thrown here. The event also
        /// carries the business date and the location id.
        /// </summary>
        private static void RaiseOverrideTrackingEvent(Employee employee, Employee authorizingEmployee, LoginType approvalMethod)
        {
            if (_overrideTrackingEventNotifier == null)
            {
                _overrideTrackingEventNotifier =
                (IPermissionOverrideTrackingEventNotifier)PosApp.ServiceProvider.GetService(
                    typeof(IPermissionOverrideTrackingEventNotifier)) ??
                throw new ArgumentNullException(nameof(_overrideTrackingEventNotifier));
            }

            var businessDate = PosWindowsClient.ClientInterface.BusinessDate;
            var locationId = PosWindowsClient.ClientInterface.Settings.LocationId;
            _overrideTrackingEventNotifier.RaiseOverrideTrackingEvent(employee, authorizingEmployee, businessDate, locationId, approvalMethod);
        }

        /// <summary>
        /// Undoes an external card activation for a loyalty item that has a card number, mirroring
        /// the activation in OrderItems. Provider errors are shown and not rethrown, and the caller
        /// is not told whether the void succeeded.
        /// </summary>
        public static void VoidLoyaltyActivation(OrderItem orderItem)
        {
            var client = PosWindowsClient.ClientInterface;

            var loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>();
            if (loyaltyService != null && loyaltyService.UsingExternalLoyaltyProvider())
            {
                var item = client.Settings.Items.GetById(orderItem.ItemId);
                if (item != null && item.IsLoyaltyItem && !string.IsNullOrEmpty(orderItem.CardNumber))
                {
                    var giftCard = new GiftCard(orderItem.CardNumber, string.Empty, string.Empty, string.Empty);

                    try
                    {
                        var order = client.Orders[orderItem.OrderId];
                        loyaltyService?.VoidActivateCard(giftCard, order);
                    }
                    catch (LoyaltyException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Item id 0 is accepted here, and GetComponentOrderItems then treats it as no choice. Any
        /// other id must exist, pass CanItemBeOrdered (including its prompts) and be one of the
        /// component's allowed item ids.
        /// </summary>
        public static bool ValidateComponentItem(int itemId, CompositeComponent component)
        {
            //
            // If the id is 0, auto is the item, so return true
            //
            if (itemId == 0)
            {
                return true;
            }

            var clientInterface = PosWindowsClient.ClientInterface;
            
            var item = clientInterface.Settings.Items.GetById(itemId);

            if (item == null)
            {
                PosClientMessageBox.Show(UserMessages.ItemNotFound);
                return false;
            }

            if (!CanItemBeOrdered(item))
            {
                return false;
            }

            if (!ItemComboHelper.GetItemIds(component, Settings, true).Contains(itemId))
            {
                PosClientMessageBox.Show(UserMessages.InvalidComboItem);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Missing or deleted tenders, inactive tenders, and credit card tenders that are not set
        /// to require authorization are each refused with their own message.
        /// </summary>
        public static bool ValidateTender(Tender tender)
        {
            if (tender == null || tender.IsDeleted)
            {
                PosClientMessageBox.Show(UserMessages.TenderNotValid);
                return false;
            }

            if (!tender.Active)
            {
                PosClientMessageBox.Show(UserMessages.TenderNotActive);
                return false;
            }

            // verify credit card is authorized
            if (tender.Type == TenderType.CreditCard && !tender.RequiresAuthorization)
            {
                PosClientMessageBox.Show(UserMessages.CreditCardAuthorizationRequired);
                return false;
            }

            return true;
        }

        public static bool ValidatePaymentAmount(decimal amount)
        {
            return ValidateAmount(amount, UserMessages.InvalidPaymentAmount);
        }

        public static bool ValidateTipAmount(decimal tipAmount)
        {
            return ValidateAmount(tipAmount, UserMessages.InvalidTipAmount);
        }

        /// <summary>
        /// Both bounds are inclusive: 999999.99 and -999999.99 pass and 1000000 fails. Negative
        /// amounts inside the range are allowed.
        /// </summary>
        private static bool ValidateAmount(decimal amount, string error)
        {
            if (amount > 999999.99m || amount < -999999.99m)
            {
                PosClientMessageBox.Show(error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns false for an employee in training, showing the message only when asked to.
        /// </summary>
        public static bool VerifyEmployeeIsNotTraining(int employeeId, bool showAccessDeniedMessage)
        {
            if (PosWindowsClient.ClientInterface.IsEmployeeTraining(employeeId))
            {
                if (showAccessDeniedMessage)
                {
                    PosClientMessageBox.Show(UserMessages.OperationNotAllowedInTrainingMode);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// An employee in training passes without any till check. Everyone else needs a valid till
        /// for the given options.
        /// </summary>
        public static bool VerifyEmployeeTill(EmployeeTillOptions options)
        {
            if (!VerifyEmployeeIsNotTraining(ClientInterface.CurrentEmployeeId, false))
            {
                return true;
            }

            Till till;
            return GetEmployeeTill(options, out till);
        }

        /// <summary>
        /// An employee in training passes with till 0 and no lookup. For anyone else, the client
        /// chooses the till for this tender, and its number (0 when there is none) is returned
        /// along with the client's verdict.
        /// </summary>
        public static bool VerifyEmployeeTillToApplyTender(EmployeeTillOptions options, Order order, out int tillNumberToUse)
        {
            if(!VerifyEmployeeIsNotTraining(ClientInterface.CurrentEmployeeId, false))
            {
                tillNumberToUse = 0;
                return true;
            }

            Till selectedTill;
            var isValidTillToPerformPayment = ClientInterface.TryGetTillForTender(options, order, out selectedTill);

            tillNumberToUse = selectedTill?.Number ?? 0;

            return isValidTillToPerformPayment;
        }

        /// <summary>
        /// A missing status entry counts as None, so only orders carrying a pre-auth status other
        /// than None return true.
        /// </summary>
        public static bool IsSelectedOrderHasValidPreAuth(Order selectedOrder)
        {

            var preAuthStatusOfSelectedOrder = selectedOrder.AdditionalData?.GetValue("PreAuthStatus") ?? PreAuthStatus.None.ToString();
            return preAuthStatusOfSelectedOrder != PreAuthStatus.None.ToString();
        }
    }
}
