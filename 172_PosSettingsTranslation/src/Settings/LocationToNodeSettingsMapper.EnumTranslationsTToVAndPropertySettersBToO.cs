using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;

namespace Pos.Settings.Translation.Settings
{
    /// <summary>
    /// Provides functionality to map location-level settings to node-level settings.
    /// </summary>
    public partial class LocationToNodeSettingsMapper
    {
        /// <summary>
        /// Converts a given <paramref name="value"/> of type <see cref="Pos.TenderType"/> to a <see cref="TenderType"/> value.
        /// </summary>
        /// <param name="value">A value of type <see cref="Pos.TenderType"/> to be converted.</param>
        /// <returns>A <see cref="TenderType"/> value that represents the converted value.</returns>
        private static TenderType GetTenderType(Pos.TenderType value)
        {
            switch (value)
            {
                case Pos.TenderType.Cash:
                    return TenderType.Cash;
                case Pos.TenderType.Coupon:
                    return TenderType.Coupon;
                case Pos.TenderType.Credit:
                    return TenderType.Credit;
                case Pos.TenderType.GiftCard:
                    return TenderType.GiftCard;
                case Pos.TenderType.Loyalty:
                    return TenderType.Loyalty;
                case Pos.TenderType.PayNow:
                    return TenderType.PayNow;
                case Pos.TenderType.Check:
                    return TenderType.Check;
                case Pos.TenderType.DebitCard:
                    return TenderType.DebitCard;
                case Pos.TenderType.House:
                    return TenderType.House;
                case Pos.TenderType.Other:
                    return TenderType.Other;
                case Pos.TenderType.None:
                    return TenderType.None;
                case Pos.TenderType.CreditCard:
                    return TenderType.CreditCard;
                case Pos.TenderType.GiftCertificate:
                    return TenderType.GiftCertificate;
                case Pos.TenderType.HouseAccount:
                    return TenderType.HouseAccount;
                case Pos.TenderType.External:
                    return TenderType.External;
                case Pos.TenderType.Debit:
                    return TenderType.Debit;
                case Pos.TenderType.Ebt:
                    return TenderType.Ebt;
                // Any source value without a case, including a member added to Pos.TenderType
                // later, throws here. A new tender type therefore needs a matching case before it
                // can be mapped.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Converts a given <paramref name="value"/> of type <see cref="Pos.TipType"/> to a <see cref="TipType"/> value.
        /// </summary>
        /// <param name="value">A value of type <see cref="Pos.TipType"/> to be converted.</param>
        /// <returns>A <see cref="TipType"/> value that represents the converted value.</returns>
        private static TipType GetTipType(Pos.TipType value)
        {
            switch (value)
            {
                case Pos.TipType.FlatAmount:
                    return TipType.FlatAmount;
                case Pos.TipType.PercentOfSubtal:
                    return TipType.PercentOfSubtal;
                case Pos.TipType.Percent:
                    return TipType.Percent;
                case Pos.TipType.FixedAmount:
                    return TipType.FixedAmount;
                // Unmapped tip types throw rather than default. The member name PercentOfSubtal is
                // used exactly as both enums define it.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Converts a given <paramref name="value"/> of type <see cref="Pos.TriggerPromptType"/> to a <see cref="TriggerPromptType"/> value.
        /// </summary>
        /// <param name="value">A value of type <see cref="Pos.TriggerPromptType"/> to be converted.</param>
        /// <returns>A <see cref="TriggerPromptType"/> value that represents the converted value.</returns>
        private static TriggerPromptType GetTriggerPromptType(Pos.TriggerPromptType value)
        {
            switch (value)
            {
                case Pos.TriggerPromptType.HasOrdered:
                    return TriggerPromptType.HasOrdered;
                case Pos.TriggerPromptType.Spend:
                    return TriggerPromptType.Spend;
                case Pos.TriggerPromptType.Always:
                    return TriggerPromptType.Always;
                case Pos.TriggerPromptType.EmptyDisplaysOnly:
                    return TriggerPromptType.EmptyDisplaysOnly;
                // Unmapped prompt types throw, so a new source member needs a case here.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Converts a given <paramref name="value"/> of type <see cref="Pos.ValidTerminalType"/> to a <see cref="ValidTerminalTypes"/> value.
        /// </summary>
        /// <param name="value">A value of type <see cref="Pos.ValidTerminalType"/> to be converted.</param>
        /// <returns>A <see cref="ValidTerminalTypes"/> value that represents the converted value, or <c>null</c> if the value is none.</returns>
        private static ValidTerminalTypes? GetValidTerminalTypes(Pos.ValidTerminalType value)
        {
            // Null, not ValidTerminalTypes.None, is the result for Pos.ValidTerminalType.None.
            // Callers can therefore tell "no restriction set" apart from a flag set that happens
            // to match none of the tested terminal types.
            ValidTerminalTypes? types = null;

            // If the source has only bits outside the mapped flags, this branch still runs
            // and the result is ValidTerminalTypes.None rather than null.
            if (value != Pos.ValidTerminalType.None)
            {
                // Use an empty ValidTerminalTypes as our starting value, so the ORs will work in subsequent steps.
                types = ValidTerminalTypes.None;

                // The lambda closes over both the outer value and types, so each call ORs into the
                // same accumulator. Each call tests one source flag and sets the matching target
                // flag. Any source bit other than these is dropped. For example, Standard |
                // Kitchen in gives ValidTerminalTypes.Standard | ValidTerminalTypes.Kitchen out.
                Action<Pos.ValidTerminalType, ValidTerminalTypes> test = (Pos.ValidTerminalType value1, ValidTerminalTypes value2) =>
                {
                    // Does the test value have the current flag set?
                    if (value.HasFlag(value1))
                        // If so, set the current flag.
                        types |= value2;
                };

                test(Pos.ValidTerminalType.Standard, ValidTerminalTypes.Standard);
                test(Pos.ValidTerminalType.Express, ValidTerminalTypes.Express);
                test(Pos.ValidTerminalType.Mobile, ValidTerminalTypes.Mobile);
                test(Pos.ValidTerminalType.Kitchen, ValidTerminalTypes.Kitchen);
                test(Pos.ValidTerminalType.LaneDisplay, ValidTerminalTypes.LaneDisplay);
                test(Pos.ValidTerminalType.Register, ValidTerminalTypes.Register);
                test(Pos.ValidTerminalType.CustomerPortal, ValidTerminalTypes.CustomerPortal);
                test(Pos.ValidTerminalType.Kiosk, ValidTerminalTypes.Kiosk);
                test(Pos.ValidTerminalType.CustomerPortalMobile, ValidTerminalTypes.CustomerPortalMobile);
                test(Pos.ValidTerminalType.WebService, ValidTerminalTypes.WebService);
                test(Pos.ValidTerminalType.MobileApp, ValidTerminalTypes.MobileApp);
            }

            return types;
        }

        /// <summary>
        /// Converts a given <paramref name="value"/> of type <see cref="Pos.VerticalAlignmentType"/> to a <see cref="VerticalAlignment"/> value.
        /// </summary>
        /// <param name="value">A value of type <see cref="Pos.VerticalAlignmentType"/> to be converted.</param>
        /// <returns>A <see cref="VerticalAlignment"/> value that represents the converted value.</returns>
        private static VerticalAlignment GetVerticalAlignment(Pos.VerticalAlignmentType value)
        {
            switch (value)
            {
                case Pos.VerticalAlignmentType.Bottom:
                    return VerticalAlignment.Bottom;
                case Pos.VerticalAlignmentType.Center:
                    return VerticalAlignment.Center;
                case Pos.VerticalAlignmentType.Top:
                    return VerticalAlignment.Top;
                // Unmapped alignment values throw instead of defaulting to a position.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Converts a given <paramref name="value"/> of type <see cref="Pos.VerticalTextAlignmentType"/> to a <see cref="VerticalAlignment"/> value.
        /// </summary>
        /// <param name="value">A value of type <see cref="Pos.VerticalTextAlignmentType"/> to be converted.</param>
        /// <returns>A <see cref="VerticalAlignment"/> value that represents the converted value.</returns>
        private static VerticalAlignment GetVerticalAlignment(Pos.VerticalTextAlignmentType value)
        {
            switch (value)
            {
                case Pos.VerticalTextAlignmentType.Bottom:
                    return VerticalAlignment.Bottom;
                case Pos.VerticalTextAlignmentType.Center:
                    return VerticalAlignment.Center;
                case Pos.VerticalTextAlignmentType.Top:
                    return VerticalAlignment.Top;
                // Unmapped text alignment values throw instead of defaulting to a position.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Converts the specified list of legacy settings objects of type <typeparamref name="TIn"/> to a new list of converted settings objects of type <typeparamref name="TOut"/>.
        /// </summary>
        /// <param name="inputList">The list of objects to convert.</param>
        /// <param name="convert">A delegate function that performs the conversion for a single item.</param>
        /// <returns>The list of converted objects.</returns>
        private List<TOut> ProcessChildList<TIn, TOut>(IList<TIn> inputList, Func<TIn, TOut> convert) where TIn : Pos.SettingsObjectBase
        {
            List<TOut> outputList = new List<TOut>();

            // Items flagged IsDeleted are skipped, so the output can be shorter than the input. An
            // empty input, or one with only deleted items, gives an empty list, never null. A null
            // inputList makes the LINQ Where call throw ArgumentNullException. Order of the
            // surviving items is kept.
            foreach (var item in inputList.Where(i => !i.IsDeleted))
            {
                // The delegate runs once per surviving item, in list order. Any exception it
                // throws stops the whole conversion, and no partial list is returned.
                var outputItem = convert(item);
                outputList.Add(outputItem);
            }

            return outputList;
        }

        /// <summary>
        /// Sets the bogo promotion properties for the specified promotion from the source setting.
        /// </summary>
        /// <param name="promotion">The promotion.</param>
        /// <param name="setting">The setting.</param>
        private void SetBogoPromotionProperties(BogoPromotion promotion, Pos.BogoPromotion setting)
        {
            // A missing BOGO amount becomes 0. Coupon, gift card and order reduction amounts are
            // copied directly instead.
            promotion.Amount = GetNullableValue(setting.Amount, 0.0M);
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.FreeItemType = GetFreeItemType(setting.FreeItemType);
            promotion.PricingMethod = GetBogoPricingMethod(setting.PricingMethod);
            // The item-restricted fields are set last, from the same source, after the
            // BOGO-specific ones.
            SetItemRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// Sets the button properties for the specified button from the source setting.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="setting">The setting.</param>
        private static void SetButtonProperties(Button button, Pos.PanelButton setting)
        {
            button.AllowOverride = setting.AllowOverride;
            button.RequireReverification = setting.RequireReverification;
            button.BackgroundColor = CreateColor(setting.BackgroundColor);
            button.BackgroundColor2 = CreateColor(setting.BackgroundColor2);
            button.Behavior = GetButtonBehavior(setting.Behavior);
            button.BehaviorParameters = setting.BehaviorParameters;
            button.ButtonStyle = GetButtonStyle(setting.ButtonStyle);
            // A missing image, group or permission id becomes 0 on the button.
            button.DownImageId = GetNullableValue(setting.DownImageId, 0);
            button.Font = CreateFontInfo(setting.Font);
            button.GroupId = GetNullableValue(setting.GroupID, 0);
            // When GetImageStretch yields no value, buttons fall back to Uniform stretching.
            button.ImageStretch = GetNullableValue(GetImageStretch(setting.Stretch), ImageStretch.Uniform);
            button.IsSticky = setting.IsSticky;
            button.PermissionId = GetNullableValue(setting.PermissionId, 0);
            button.PreprocessScript = setting.PreProcessScript;
            button.SelectedColor = CreateColor(setting.SelectedColor);
            button.Text = setting.Text;
            button.TextColor = CreateColor(setting.TextColor);
            button.UpImageId = GetNullableValue(setting.UpImageId, 0);
            button.VerticalTextAlignment = GetVerticalAlignment(setting.VerticalTextAlignment);
            button.PermissionName = setting.PermissionName;
        }

        /// <summary>
        /// Sets the clock properties for the specified clock from the source setting.
        /// </summary>
        /// <param name="clock">The clock.</param>
        /// <param name="setting">The setting.</param>
        private static void SetClockProperties(Clock clock, Pos.PanelClock setting)
        {
            clock.BackgroundColor = CreateColor(setting.BackgroundColor);
            clock.BorderColor = CreateColor(setting.BorderColor);
            clock.BorderType = GetBorderType(setting.BorderType);
            clock.ClockType = GetClockType(setting.ClockType);
            clock.Font = CreateFontInfo(setting.Font);
            clock.TextColor = CreateColor(setting.TextColor);
        }

        /// <summary>
        /// Sets the combo promotion properties for the specified promotion from the source setting.
        /// </summary>
        /// <param name="promotion">The promotion.</param>
        /// <param name="setting">The setting.</param>
        private void SetComboPromotionProperties(ComboPromotion promotion, Pos.ComboPromotion setting)
        {
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.Price = setting.Price;

            foreach (Pos.ComboComponent component in setting.Components)
            {
                // Each component is keyed by its source Id. The false argument is passed through
                // unchanged to CreateKeyedSettingsObject.
                ComboComponent legacyComponent = CreateKeyedSettingsObject<ComboComponent>(component.Id, false);
                legacyComponent.IsPrimary = component.Primary;
                legacyComponent.Name = component.Name;

                // Handle ComboItem objects.
                foreach (Pos.ComboItem item in component.Items)
                {
                    // Combo items are keyed by their own Id, while ItemId holds the menu item they
                    // refer to.
                    ComboItem legacyItem = CreateKeyedSettingsObject<ComboItem>(item.Id, false);
                    legacyItem.ItemId = item.ItemId;
                    legacyComponent.Items.Add(legacyItem);
                }

                promotion.Components.Add(legacyComponent);
            }
        }

        /// <summary>
        /// Sets the coupon promotion properties for the specified promotion from the source setting.
        /// </summary>
        /// <param name="promotion">The promotion.</param>
        /// <param name="setting">The setting.</param>
        private void SetCouponPromotionProperties(CouponPromotion promotion, Pos.CouponPromotion setting)
        {
            promotion.Amount = setting.Amount;
            promotion.Application = GetCouponApplication(setting.Application);
            promotion.AppliesToModifiers = setting.AppliesToModifiers;
            promotion.CouponType = GetCouponType(setting.CouponType);
            promotion.DiscountedItemLimit = setting.DiscountedItemLimit;
            promotion.Distribution = GetCouponDistribution(setting.Distribution);
            // Coupons use the item-group restricted variant, which also copies the eligible item
            // groups and their items.
            SetItemGroupRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// Sets the Discount reward properties for the specified reward from the source setting.
        /// </summary>
        /// <param name="reward">The reward.</param>
        /// <param name="setting">The setting.</param>
        private static void SetDiscountRewardProperties(DiscountReward reward, Pos.DiscountReward setting)
        {
            reward.DiscountId = setting.DiscountId;
            reward.RedemptionOptions = GetRewardRedemptionOptions(setting.RedemptionOptions);
        }

        /// <summary>
        /// Sets the gift card promotion properties for the specified gift card promotion from the source setting.
        /// </summary>
        /// <param name="promotion">The promotion.</param>
        /// <param name="setting">The setting.</param>
        private void SetGiftCardPromotionProperties(GiftCardPromotion promotion, Pos.GiftCardPromotion setting)
        {
            promotion.Amount = setting.Amount;
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.ReductionType = GetGiftCardPromotionReductionType(setting.ReductionType);
            // Gift card promotions use the item-only restriction variant, so no item groups are
            // copied.
            SetItemRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// Sets the gift card reward properties for the specified reward from the source setting.
        /// </summary>
        /// <param name="reward">The reward.</param>
        /// <param name="setting">The setting.</param>
        private static void SetGiftCardRewardProperties(GiftCardReward reward, Pos.AddValueReward setting)
        {
            reward.Amount = setting.Amount;
        }

        /// <summary>
        /// Sets the group decoration properties for the specified group decoration from the source setting.
        /// </summary>
        /// <param name="groupDecoration">The groupDecoration.</param>
        /// <param name="setting">The setting.</param>
        private static void SetGroupDecorationProperties(GroupDecoration groupDecoration, Pos.GroupDecoration setting)
        {
            groupDecoration.BackgroundColor = CreateColor(setting.BackgroundColor);
            groupDecoration.BorderColor = CreateColor(setting.BorderColor);
            groupDecoration.BorderThickness = setting.BorderThickness;
        }

        /// <summary>
        /// Sets the image control properties for the specified image control from the source setting.
        /// </summary>
        /// <param name="imageControl">The image control.</param>
        /// <param name="setting">The setting.</param>
        private static void SetImageControlProperties(ImageControl imageControl, Pos.PanelImage setting)
        {
            // A missing image id becomes 0. The stretch value is assigned without the Uniform
            // fallback that buttons use.
            imageControl.ImageId = GetNullableValue(setting.ImageId, 0);
            imageControl.ImageStretch = GetImageStretch(setting.Stretch);
        }

        /// <summary>
        /// Sets the item group item list properties for the specified item group item list from the source setting.
        /// </summary>
        /// <param name="itemGroupItemList">The item group item list.</param>
        /// <param name="setting">The setting.</param>
        private static void SetItemGroupItemListProperties(ItemGroupItemList itemGroupItemList, Pos.PanelItemGroupNavigator setting)
        {
            itemGroupItemList.BackgroundColor = CreateColor(setting.BackgroundColor);
            itemGroupItemList.BackgroundOpacity = setting.BackgroundOpacity;
            itemGroupItemList.BorderColor = CreateColor(setting.BorderColor);
            itemGroupItemList.ButtonMargin = setting.ButtonMargin;
            itemGroupItemList.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
            itemGroupItemList.ItemGroupId = setting.ItemGroupId;
            itemGroupItemList.Orientation = GetControlOrientation(setting.Orientation);
        }

        /// <summary>
        /// Sets the item plan properties for the specified item plan promotion from the source setting.
        /// </summary>
        /// <param name="itemPlan">The item plan.</param>
        /// <param name="setting">The setting.</param>
        private static void SetItemPlanProperties(ItemPlan itemPlan, Pos.ItemPlan setting)
        {
            itemPlan.ItemGroupId = setting.ItemGroupId;
        }

        /// <summary>
        /// Sets the item restricted promotion properties for the specified setting promotion from the source setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="promotion">The promotion.</param>
        private void SetItemRestrictedPromotionProperties(ItemRestrictedPromotion setting, Pos.ItemRestrictedPromotion promotion)
        {
            // The first parameter is the destination and the second is the source, despite their
            // names. Only the group id is copied here, not the group's contents.
            setting.DiscountedItemGroupId = promotion.DiscountedItemGroupId;

            // Deleted eligible items are left out. Each copy is keyed by the item's ItemId, so the
            // same item listed twice produces two objects with the same key.
            foreach (Pos.PromotionEligibleItem item in promotion.DiscountedItemIds.Where(i => !i.IsDeleted))
            {
                PromotionEligibleItem discountableItem = CreateKeyedSettingsObject<PromotionEligibleItem>(item.ItemId, false);
                discountableItem.ItemId = item.ItemId;
                setting.DiscountedItemIds.Add(discountableItem);
            }
        }

        /// <summary>
        /// Sets the item group restricted promotion properties for the specified setting promotion from the source setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="promotion">The promotion.</param>
        private void SetItemGroupRestrictedPromotionProperties(ItemGroupRestrictedPromotion setting, Pos.ItemGroupRestrictedPromotion promotion)
        {
            // The first parameter is the destination and the second is the source, despite their
            // names.
            setting.DiscountedItemGroupId = promotion.DiscountedItemGroupId;

            // Deleted entries are skipped. Each copy is keyed by the item's ItemId.
            foreach (Pos.PromotionEligibleItem item in promotion.DiscountedItemIds.Where(i => !i.IsDeleted))
            {
                PromotionEligibleItem discountableItem = CreateKeyedSettingsObject<PromotionEligibleItem>(item.ItemId, false);
                discountableItem.ItemId = item.ItemId;
                setting.DiscountedItemIds.Add(discountableItem);
            }

            // Deleted eligible groups are skipped, and within each group kept, deleted items are
            // skipped too. A group whose items are all deleted is still added, with an empty
            // EligibleItems list.
            foreach (Pos.PromotionEligibleItemGroup itemGroup in promotion.DiscountedItemGroups.Where(i => !i.IsDeleted))
            {
                PromotionEligibleItemGroup discountableItemGroup = CreateKeyedSettingsObject<PromotionEligibleItemGroup>(itemGroup.Id, false);
                discountableItemGroup.ItemGroupId = itemGroup.ItemGroupId;
                discountableItemGroup.Limit = itemGroup.Limit;

                foreach (Pos.PromotionEligibleItem item in itemGroup.EligibleItems.Where(i => !i.IsDeleted))
                {
                    // Items inside a group are keyed by the entry's own Id. Top-level discounted
                    // items are keyed by ItemId instead.
                    PromotionEligibleItem discountableItemGroupItem = CreateKeyedSettingsObject<PromotionEligibleItem>(item.Id, false);
                    discountableItemGroupItem.ItemId = item.ItemId;
                    discountableItemGroup.EligibleItems.Add(discountableItemGroupItem);
                }

                setting.DiscountedItemGroups.Add(discountableItemGroup);
            }
        }

        /// <summary>
        /// Sets the key ingredient summary control properties for the specified key ingredient summary control from the source setting.
        /// </summary>
        /// <param name="keyIngredientSummaryControl">The keyIngredientSummaryControl.</param>
        /// <param name="setting">The setting.</param>
        private static void SetKeyIngredientSummaryControlProperties(KeyIngredientSummaryControl keyIngredientSummaryControl, Pos.KeyIngredientSummaryControl setting)
        {
            keyIngredientSummaryControl.BackgroundColor = CreateColor(setting.BackgroundColor);
            keyIngredientSummaryControl.BorderColor = CreateColor(setting.BorderColor);
            keyIngredientSummaryControl.BorderThickness = setting.BorderThickness;
            keyIngredientSummaryControl.Font = CreateFontInfo(setting.Font);
            keyIngredientSummaryControl.TextColor = CreateColor(setting.TextColor);
        }

        /// <summary>
        /// Sets the kitchen terminal properties for the specified kitchen terminal from the source setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="terminal">The terminal.</param>
        private static void SetKitchenTerminalProperties(KitchenTerminal setting, Pos.Clients.KitchenTerminal terminal)
        {
            // Resolution supplies both Height and Width, so it must be non-null or this line
            // throws. The first parameter is the destination and the second is the source, despite
            // their names.
            setting.Height = terminal.Resolution.Height;
            setting.InputType = GetKitchenInputType(terminal.InputType);
            setting.KitchenKeyIngredientSummaryId = terminal.KitchenKeyIngredientSummaryId;
            setting.PrimaryKitchenViewId = terminal.PrimaryKitchenViewId;
            setting.PrimaryKeypadId = terminal.PrimaryKeypadId;
            setting.SecondaryKitchenViewId = terminal.SecondaryKitchenViewId;
            setting.SecondaryKeypadId = terminal.SecondaryKeypadId;
            setting.SplitViewOrientation = GetSplitViewOrientation(terminal.SplitViewOrientation);
            setting.SplitViewDividerColor = CreateColor(terminal.SplitViewDividerColor);
            setting.Width = terminal.Resolution.Width;
        }

        /// <summary>
        /// Sets the label control properties for the specified label control from the source setting.
        /// </summary>
        /// <param name="labelControl">The labelControl.</param>
        /// <param name="setting">The setting.</param>
        private static void SetLabelControlProperties(LabelControl labelControl, Pos.LabelControl setting)
        {
            labelControl.BackgroundColor = CreateColor(setting.BackgroundColor);
            labelControl.BackgroundType = GetBackgroundType(setting.BackgroundType);
            labelControl.BorderColor = CreateColor(setting.BorderColor);
            labelControl.BorderThickness = setting.BorderThickness;
            labelControl.Font = CreateFontInfo(setting.Font);
            labelControl.HorizontalTextAlignment = GetHorizontalAlignment(setting.HorizontalTextAlignment);
            labelControl.Text = setting.Text;
            labelControl.TextColor = CreateColor(setting.TextColor);
            labelControl.VerticalTextAlignment = GetVerticalAlignment(setting.VerticalTextAlignment);
        }

        /// <summary>
        /// Sets the lane control properties for the specified lane control from the source setting.
        /// </summary>
        /// <param name="laneControl">The laneControl.</param>
        /// <param name="setting">The setting.</param>
        private static void SetLaneControlProperties(LaneControl laneControl, Pos.LaneControl setting)
        {
            laneControl.AlertBorderColor = CreateColor(setting.AlertBorderColor);
            laneControl.BackgroundColor = CreateColor(setting.BackgroundColor);
            laneControl.BorderColor = CreateColor(setting.BorderColor);
            laneControl.Font = CreateFontInfo(setting.Font);
            laneControl.LaneStyle = GetLaneStyle(setting.LaneStyle);
            laneControl.Opacity = setting.Opacity;
            laneControl.ShowExpander = setting.ShowExpander;
            laneControl.TextColor = CreateColor(setting.TextColor);
        }

        /// <summary>
        /// Sets the lane preview properties for the specified lane preview from the source setting.
        /// </summary>
        /// <param name="lanePreview">The lanePreview.</param>
        /// <param name="setting">The setting.</param>
        private static void SetLanePreviewProperties(LanePreview lanePreview, Pos.LanePreview setting)
        {
            lanePreview.BackgroundColor = CreateColor(setting.BackgroundColor);
            lanePreview.Font = CreateFontInfo(setting.Font);
        }

        /// <summary>
        /// Sets the loyalty plan properties for the specified loyalty plan from the source setting.
        /// </summary>
        /// <param name="loyaltyPlan">The loyalty plan.</param>
        /// <param name="setting">The setting.</param>
        private void SetLoyaltyPlanProperties(LoyaltyPlan loyaltyPlan, Pos.LoyaltyPlan setting)
        {
            loyaltyPlan.Description = setting.Description;
            // A missing end date becomes DateTime.MinValue, so consumers must treat MinValue as
            // "not set" rather than as a real date.
            loyaltyPlan.EndDate = GetNullableValue(setting.EndDate, DateTime.MinValue);
            loyaltyPlan.EnforceDateRange = setting.EnforceDateRanges;
            loyaltyPlan.ExcludeDiscountedItems = setting.ExcludeDiscountedItems;
            loyaltyPlan.IsActive = setting.Active;
            loyaltyPlan.RequiresRegistration = setting.RequiresRegistration;
            loyaltyPlan.RewardType = GetLoyaltyPlanRewardType(setting.RewardType);
            loyaltyPlan.ShowInCustomerPortal = setting.ShowInCustomerPortal;
            // A missing start date also becomes DateTime.MinValue.
            loyaltyPlan.StartDate = GetNullableValue(setting.StartDate, DateTime.MinValue);

            foreach (Pos.BonusEvent bonusEvent in setting.BonusEvents)
            {
                LoyaltyPlanBonusEvent legacyBonusEvent = CreateKeyedSettingsObject<LoyaltyPlanBonusEvent>(bonusEvent.Id, false);

                legacyBonusEvent.Days = GetDays(bonusEvent.Days);
                // Only the date part of EndDate is kept, and any time of day is dropped. The time
                // window comes from EndTime instead.
                legacyBonusEvent.EndDate = GetNullableValue(bonusEvent.EndDate.Date, DateTime.MinValue);
                // Only the time of day of EndTime is kept. For example, a value at 14:30 on any
                // day becomes a TimeSpan of 14:30:00.
                legacyBonusEvent.EndTime = GetNullableValue(bonusEvent.EndTime.TimeOfDay, TimeSpan.Zero);
                legacyBonusEvent.EnforceMaximumCredit = bonusEvent.EnforceMaximumCredit;
                legacyBonusEvent.Filters = GetLoyaltyPlanBonusEventFilters(bonusEvent.Filters);
                legacyBonusEvent.IsActive = bonusEvent.Active;
                // A missing item group or item id becomes 0.
                legacyBonusEvent.ItemGroupId = GetNullableValue(bonusEvent.ItemGroupId, 0);
                legacyBonusEvent.ItemId = GetNullableValue(bonusEvent.ItemId, 0);
                legacyBonusEvent.MaximumCredit = bonusEvent.MaximumCredit;
                legacyBonusEvent.Multiplier = bonusEvent.Multiplier;
                legacyBonusEvent.Name = bonusEvent.Name;
                // Only the date part of StartDate is kept. The time of day is carried by
                // StartTime.
                legacyBonusEvent.StartDate = GetNullableValue(bonusEvent.StartDate.Date, DateTime.MinValue);
                // Only the time of day is kept, as a TimeSpan from midnight.
                legacyBonusEvent.StartTime = GetNullableValue(bonusEvent.StartTime.TimeOfDay, TimeSpan.Zero);
                // Null here means the bonus event has no terminal-type restriction. See
                // GetValidTerminalTypes.
                legacyBonusEvent.ValidTerminalTypes = GetValidTerminalTypes(bonusEvent.ValidTerminalTypes);
                legacyBonusEvent.VoucherText = bonusEvent.VoucherText;

                // The location's key is derived from the location Guid through GetId. The Guid
                // itself is stored separately in LocationId.
                foreach (Guid id in bonusEvent.ValidLocationIds)
                {
                    LoyaltyPlanBonusEventLocation location = CreateKeyedSettingsObject<LoyaltyPlanBonusEventLocation>(GetId(id), false);
                    location.LocationId = id;
                    legacyBonusEvent.ValidLocations.Add(location);
                }

                loyaltyPlan.BonusEvents.Add(legacyBonusEvent);
            }

            // Every email entry is copied in source order, keyed by its Id.
            foreach (Pos.LoyaltyPlanEmail email in setting.Emails)
            {
                LoyaltyPlanEmail legacyEmail = CreateKeyedSettingsObject<LoyaltyPlanEmail>(email.Id, false);
                legacyEmail.BalanceType = GetLoyaltyBalanceType(email.BalanceType);
                legacyEmail.EmailId = email.EmailId;
                legacyEmail.ValueNeeded = email.ValueNeeded;
                loyaltyPlan.Emails.Add(legacyEmail);
            }

            // Every reward entry is copied with its odds and the value needed, keyed by its Id.
            foreach (Pos.Loyalty.LoyaltyPlanReward reward in setting.Rewards)
            {
                LoyaltyPlanReward legacyReward = CreateKeyedSettingsObject<LoyaltyPlanReward>(reward.Id, false);
                legacyReward.Odds = reward.Odds;
                legacyReward.RewardId = reward.RewardId;
                legacyReward.ValueNeeded = reward.ValueNeeded;
                loyaltyPlan.Rewards.Add(legacyReward);
            }
        }

        /// <summary>
        /// Sets the loyalty reward properties for the specified loyalty reward from the source setting.
        /// </summary>
        /// <param name="reward">The reward.</param>
        /// <param name="setting">The setting.</param>
        private static void SetLoyaltyRewardProperties(LoyaltyReward reward, Pos.LoyaltyReward setting)
        {
            // A missing eligible location becomes Guid.Empty, the value of new Guid(). That is the
            // marker consumers see for "no specific location".
            reward.EligibleLocationId = GetNullableValue(setting.EligibleLocationId, new Guid());
            reward.EvaluationTimes = GetRewardEvaluationTimes(setting.EvaluateRewardTime);
            reward.ExpirationDays = setting.ExpirationDays;
            reward.IsActive = setting.Active;
            reward.PrintOnMemberSummary = setting.PrintOnMemberSummary;
            reward.PrintOnMemberSummaryOption = GetPrintOnMemberSummaryOption(setting.PrintOnMemberSummaryOption);
            reward.PromptForRedemption = setting.PromptForRedemption;
            reward.PromptForRedemptionText = setting.PromptForRedemptionText;
            reward.ShowMessageBoxNotification = setting.ShowMessageBoxNotification;
            reward.Text = setting.Text;
            reward.TextAlignment = GetHorizontalAlignment(setting.TextAlignment);
            reward.ValidFromDays = setting.ValidFromDays;
            // This is assigned directly, with no conversion through GetValidTerminalTypes, unlike
            // the bonus-event terminal types.
            reward.ValidTerminalTypes = (ValidTerminalTypes)setting.ValidTerminalTypes;
        }

        /// <summary>
        /// Sets the menu category list properties for the specified menu category list from the source setting.
        /// </summary>
        /// <param name="menuCategoryList">The menu category list.</param>
        /// <param name="setting">The setting.</param>
        private static void SetMenuCategoryListProperties(MenuCategoryList menuCategoryList, Pos.PanelMenuCategoryNavigator setting)
        {
            menuCategoryList.BackgroundColor = CreateColor(setting.BackgroundColor);
            menuCategoryList.BackgroundOpacity = setting.BackgroundOpacity;
            menuCategoryList.BorderColor = CreateColor(setting.BorderColor);
            menuCategoryList.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Sets the menu item list properties for the specified menu item list from the source setting.
        /// </summary>
        /// <param name="menuItemList">The menu item list.</param>
        /// <param name="setting">The setting.</param>
        private static void SetMenuItemListProperties(MenuItemList menuItemList, Pos.PanelMenuItemNavigator setting)
        {
            menuItemList.BackgroundColor = CreateColor(setting.BackgroundColor);
            menuItemList.BackgroundOpacity = setting.BackgroundOpacity;
            menuItemList.BorderColor = CreateColor(setting.BorderColor);
            menuItemList.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Sets the modifier group item list properties for the specified modifier group item list from the source setting.
        /// </summary>
        /// <param name="modifierGroupItemList">The modifier group item list.</param>
        /// <param name="setting">The setting.</param>
        private static void SetModifierGroupItemListProperties(ModifierGroupItemList modifierGroupItemList, Pos.PanelModItemNavigator setting)
        {
            modifierGroupItemList.AreButtonsSticky = setting.HasStickyButtons;
            modifierGroupItemList.BackgroundColor = CreateColor(setting.BackgroundColor);
            modifierGroupItemList.BackgroundOpacity = setting.BackgroundOpacity;
            modifierGroupItemList.BorderColor = CreateColor(setting.BorderColor);
            modifierGroupItemList.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Sets the modifier group list properties for the specified modifier group list promotion from the source setting.
        /// </summary>
        /// <param name="modifierGroupList">The modifier group list.</param>
        /// <param name="setting">The setting.</param>
        private static void SetModifierGroupListProperties(ModifierGroupList modifierGroupList, Pos.PanelModGroup setting)
        {
            modifierGroupList.BackgroundColor = CreateColor(setting.BackgroundColor);
            modifierGroupList.BackgroundOpacity = setting.BackgroundOpacity;
            modifierGroupList.BorderColor = CreateColor(setting.BorderColor);
            modifierGroupList.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Sets the named settings object properties for the specified named settings object from the source setting.
        /// </summary>
        /// <param name="namedSettingsObject">The named settings object.</param>
        /// <param name="settingsObjectBase">The settings object base.</param>
        private void SetNamedSettingsObjectProperties(NamedSettingsObject namedSettingsObject, Pos.SettingsObjectBase settingsObjectBase)
        {
            // Id and IsDeleted are copied as they are, so a deleted source object stays marked
            // deleted on the target.
            namedSettingsObject.Id = settingsObjectBase.Id;
            namedSettingsObject.IsDeleted = settingsObjectBase.IsDeleted;
            namedSettingsObject.Name = settingsObjectBase.Name;
            // The owner comes from this mapper's _ownerId and never from the source object. Every
            // object set through here is therefore stamped with the same owner.
            namedSettingsObject.OwnerId = _ownerId;
        }

        /// <summary>
        /// Sets the numeric pad properties for the specified numeric pad from the source setting.
        /// </summary>
        /// <param name="numericPad">The numericPad.</param>
        /// <param name="setting">The setting.</param>
        private static void SetNumericPadProperties(NumericPad numericPad, Pos.PanelNumPad setting)
        {
            numericPad.BackgroundColor = CreateColor(setting.BackgroundColor);
            numericPad.BackgroundOpacity = setting.BackgroundOpacity;
            numericPad.BorderColor = CreateColor(setting.BorderColor);
            numericPad.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Sets the order list properties for the specified order list from the source setting.
        /// </summary>
        /// <param name="orderList">The orderList.</param>
        /// <param name="setting">The setting.</param>
        private static void SetOrderListProperties(OrderList orderList, Pos.PanelOrder setting)
        {
            orderList.AllowModifierSelection = setting.AllowModifierSelection;
            orderList.AllowMultiSelectionMode = setting.AllowMultiSelectionMode;
            orderList.AutoSelectComboItemComponent = setting.AutoSelectComboItemComponent;
            orderList.AutoSelectComboItemIndexChoice = GetAutoSelectComboItemIndexChoice(setting.AutoSelectComboItemIndexChoice);
            orderList.BackgroundColor = CreateColor(setting.BackgroundColor);
            orderList.BorderOpacity = setting.BorderOpacity;
            orderList.ClosedOrderColor = CreateColor(setting.ClosedOrderColor);
            orderList.ConsolidateLikeItems = setting.ConsolidateLikeItems;
            orderList.Font = CreateFontInfo(setting.Font);
            // This color and SelectedComboColor go through CreateColorNull, while every other
            // order-list color goes through CreateColor.
            orderList.EditingItemLabelColor = CreateColorNull(setting.EditingItemLabelColor);
            orderList.HeldItemColor = CreateColor(setting.HeldItemColor);
            orderList.HideTotalsSection = setting.HideTotalsSection;
            orderList.HighlightEntireCombo = setting.HighlightEntireCombo;
            orderList.ItemDiscountColor = CreateColor(setting.ItemDiscountColor);
            orderList.ListOpacity = setting.ListOpacity;
            orderList.NewOrderColor = CreateColor(setting.NewOrderColor);
            orderList.OfflineColor = CreateColor(setting.OfflineColor);
            orderList.OpenOrderColor = CreateColor(setting.OpenOrderColor);
            orderList.OrderListStyle = GetOrderListStyle(setting.StyleType);
            orderList.SelectedItemColor = CreateColor(setting.SelectedItemColor);
            orderList.SelectedComboColor = CreateColorNull(setting.SelectedComboColor);
            orderList.SentItemColor = CreateColor(setting.SentItemColor);
            orderList.ShowDiscountOnItem = setting.ShowDiscountOnItem;
            orderList.ShowOfflineIndicator = setting.ShowOfflineIndicator;
            orderList.ShowScrollbars = setting.ShowScrollBars;
            orderList.ShowSubtotalBySeat = setting.ShowSubTotalBySeat;
            orderList.TextColor = CreateColor(setting.TextColor);
            orderList.TotalItemColor = CreateColor(setting.TotalItemColor);
            orderList.TrainingColor = CreateColor(setting.TrainingColor);
            orderList.UnsentItemColor = CreateColor(setting.UnsentItemColor);
            orderList.VoidedItemColor = CreateColor(setting.VoidedItemColor);
        }

        /// <summary>
        /// Sets the order reduction promotion properties for the specified promotion from the source setting.
        /// </summary>
        /// <param name="promotion">The promotion.</param>
        /// <param name="setting">The setting.</param>
        private void SetOrderReductionPromotionProperties(OrderReductionPromotion promotion, Pos.OrderReductionPromotion setting)
        {
            promotion.Amount = setting.Amount;
            promotion.AppliesToComboComponents = setting.AppliesToComboComponents;
            promotion.AppliesToModifiers = setting.AppliesToModifiers;
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.DiscountedItemCount = setting.DiscountedItemCount;
            // The discounted item type stays nullable here, unlike BOGO FreeItemType, which goes
            // through GetFreeItemType.
            promotion.DiscountedItemType = GetNullableFreeItemType(setting.DiscountedItemType);
            promotion.LimitDiscountedItems = setting.LimitDiscountedItems;
            // A missing order minimum becomes 0.
            promotion.OrderMinimum = GetNullableValue(setting.OrderMinimum, 0.0M);
            promotion.OrderPromotionsRequiredItems = setting.OrderPromotionsRequiredItems;
            promotion.ReductionType = GetOrderReductionType(setting.ReductionType);
            // Item and item-group restrictions are applied after the order-level fields.
            SetItemGroupRestrictedPromotionProperties(promotion, setting);
        }
    }
}
