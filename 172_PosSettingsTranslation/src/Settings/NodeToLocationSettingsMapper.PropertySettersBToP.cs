/*
 * Copies values from the node-side settings objects (the Node alias) onto the matching Pos and
 * Clients runtime objects, one Set…Properties method per target type. Each setter takes an
 * already-created target and its source setting, assigns scalar fields directly, turns nullable
 * sources into plain values with GetValueOrDefault or ??, and hands enums, colors, fonts and child
 * objects to converter helpers. Child collections go through ProcessChildList, which builds a
 * fresh list of the requested collection type and leaves out deleted entries. Several promotion
 * setters end by calling a shared restricted-promotion setter, so the fields every restricted
 * promotion has are filled in one place.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Translation.Settings
{
    using Pos;
    using Node = Pos.Settings;

    public static partial class NodeToLocationSettingsMapper
    {
        /// <summary>
        /// Converts the node vertical alignment into the runtime text alignment type, one case per
        /// known member. Any other value, such as an out-of-range cast integer, does not fall back
        /// to a default; the exception built by MapperUtilities is thrown, so the whole mapping of
        /// that object stops.
        /// </summary>
        private static VerticalTextAlignmentType GetVerticalTextAlignmentType(VerticalAlignment value)
        {
            switch (value)
            {
                case VerticalAlignment.Bottom: return VerticalTextAlignmentType.Bottom;
                case VerticalAlignment.Center: return VerticalTextAlignmentType.Center;
                case VerticalAlignment.Top: return VerticalTextAlignmentType.Top;
                default: throw MapperUtilities.CreateInvalidEnumValueException<VerticalAlignment>(value);
            }
        }

        /// <summary>
        /// Builds a list of converted children. TList must have a parameterless constructor so a
        /// new, empty collection can always be created, even when the source is null. Source order
        /// is kept. By default, items whose IsDeleted is true are skipped. For example, three
        /// inputs with the second deleted give a two-item list holding the first and third
        /// conversions; with includeDeleted true, all three are converted.
        /// </summary>
        private static TList ProcessChildList<TList, TOutSetting, TInSetting>(
            IEnumerable<TInSetting> inList,
            Func<TInSetting, TOutSetting> conversionFunc,
            bool includeDeleted = false)
            where TInSetting : KeyedSettingsObject
            where TList : IList<TOutSetting>, new()
        {
            // The result is created before the null check, so a null source gives an empty
            // collection rather than null.
            var outList = new TList();

            if (inList != null)
            {
                foreach (var inItem in inList)
                {
                    // Filtering happens before conversion, so conversionFunc is never called for a
                    // skipped deleted item.
                    if (includeDeleted || !inItem.IsDeleted)
                    {
                        var outItem = conversionFunc(inItem);

                        outList.Add(outItem);
                    }
                }
            }

            return outList;
        }

        /// <summary>
        /// The same, into a plain List of the converted items.
        /// </summary>
        private static List<TOutSetting> ProcessChildList<TOutSetting, TInSetting>(
            IEnumerable<TInSetting> inList,
            Func<TInSetting, TOutSetting> conversionFunc,
            bool includeDeleted = false)
            where TInSetting : KeyedSettingsObject
        {
            // TList is fixed to List<TOutSetting>, so callers supply only the item types. The null
            // handling and deleted-item filtering are the ones in the three-type-argument
            // overload.
            return ProcessChildList<List<TOutSetting>, TOutSetting, TInSetting>(inList, conversionFunc, includeDeleted);
        }

        /// <summary>
        /// Fills a buy-one-get-one promotion, then delegates the discounted item group and item
        /// list to the shared item-restricted setter.
        /// </summary>
        private static void SetBogoPromotionProperties(BogoPromotion promotion, Node.BogoPromotion setting)
        {
            // The source amount is nullable; a missing amount becomes the default of the
            // underlying type, zero for a numeric amount.
            promotion.Amount = setting.Amount.GetValueOrDefault();
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.FreeItemType = GetFreeItemType(setting.FreeItemType);
            promotion.PricingMethod = GetBogoPricingMethod(setting.PricingMethod);

            // Runs after the BOGO-specific fields, so the shared setter fills
            // DiscountedItemGroupId and DiscountedItemIds for every BOGO promotion.
            SetItemRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// Unlike the other promotion setters here, this one does not call a restricted-promotion
        /// helper; only the fields listed below are set.
        /// </summary>
        private static void SetComboPromotionProperties(ComboPromotion promotion, Node.ComboPromotion setting)
        {
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            // Builds a fresh ComboComponents collection, one CreateComboComponent result per
            // component that is not deleted; a null component list gives an empty collection.
            promotion.Components = ProcessChildList<ComboComponents, ComboComponent, Node.ComboComponent>(setting.Components, CreateComboComponent);
            promotion.Price = setting.Price;
        }

        /// <summary>
        /// Fills a coupon promotion and then the item-group-restricted fields, which cover
        /// individual items and whole item groups.
        /// </summary>
        private static void SetCouponPromotionProperties(CouponPromotion promotion, Node.CouponPromotion setting)
        {
            promotion.Amount = setting.Amount;
            promotion.AppliesToModifiers = setting.AppliesToModifiers;
            // Application, CouponType and Distribution each go through their own enum converter,
            // so each source enum is translated member by member rather than cast.
            promotion.Application = GetCouponApplication(setting.Application);
            promotion.CouponType = GetCouponType(setting.CouponType);
            promotion.DiscountedItemLimit = setting.DiscountedItemLimit;
            promotion.Distribution = GetCouponDistribution(setting.Distribution);

            SetItemGroupRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// Copies the discount link and converts the redemption options for a discount-type reward.
        /// </summary>
        private static void SetDiscountRewardProperties(
            Pos.DiscountReward reward,
            Node.DiscountReward setting)
        {
            reward.DiscountId = setting.DiscountId;
            reward.RedemptionOptions = GetRewardRedemptionOptions(setting.RedemptionOptions);
        }

        /// <summary>
        /// Fills a gift card promotion, then passes it to the item-restricted setter to get its
        /// discounted item list.
        /// </summary>
        private static void SetGiftCardPromotionProperties(
            Pos.GiftCardPromotion promotion,
            Node.GiftCardPromotion setting)
        {
            promotion.Amount = setting.Amount;
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.DiscountedItemGroupId = setting.DiscountedItemGroupId;
            // The reduction type goes through a dedicated converter rather than a cast, so the
            // node and runtime enums can differ in numbering.
            promotion.ReductionType = GetGiftCardPromotionReductionType(setting.ReductionType);

            SetItemRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// The node gift card reward maps onto an AddValueReward target; only the amount is carried
        /// over.
        /// </summary>
        private static void SetGiftCardRewardProperties(
            Pos.AddValueReward reward,
            Node.GiftCardReward setting)
        {
            reward.Amount = setting.Amount;
        }

        /// <summary>
        /// Copies the background and border colors and the border thickness of a group decoration.
        /// </summary>
        private static void SetGroupDecorationProperties(
            Pos.GroupDecoration groupDecoration,
            Node.GroupDecoration setting)
        {
            // Colors go through CreateColorInfo, which turns a node color into the runtime
            // ColorInfo form.
            groupDecoration.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            groupDecoration.BorderColor = CreateColorInfo(setting.BorderColor);
            groupDecoration.BorderThickness = setting.BorderThickness;
        }

        /// <summary>
        /// Only the item group link is carried over for an item plan.
        /// </summary>
        private static void SetItemPlanProperties(
            Pos.ItemPlan itemPlan,
            Node.ItemPlan setting)
        {
            itemPlan.ItemGroupId = setting.ItemGroupId;
        }

        /// <summary>
        /// Shared by the BOGO and gift card setters. Sets the discounted item group and rebuilds
        /// the discounted item list from the source.
        /// </summary>
        private static void SetItemRestrictedPromotionProperties(ItemRestrictedPromotion promotion, Node.ItemRestrictedPromotion setting)
        {
            promotion.DiscountedItemGroupId = setting.DiscountedItemGroupId;
            // Deleted entries are removed by WhereNotDeleted and again by ProcessChildList's own
            // default check, so a deleted eligible item never reaches CreatePromotionEligibleItem.
            promotion.DiscountedItemIds = ProcessChildList<PromotionEligibleItems, PromotionEligibleItem, Node.PromotionEligibleItem>(
                setting.DiscountedItemIds.WhereNotDeleted(),
                CreatePromotionEligibleItem);
        }

        /// <summary>
        /// Shared by the coupon and order reduction setters. Does the item-restricted work and also
        /// maps discounted item groups.
        /// </summary>
        private static void SetItemGroupRestrictedPromotionProperties(ItemGroupRestrictedPromotion promotion, Node.ItemGroupRestrictedPromotion setting)
        {
            promotion.DiscountedItemGroupId = setting.DiscountedItemGroupId;
            promotion.DiscountedItemIds = ProcessChildList<PromotionEligibleItems, PromotionEligibleItem, Node.PromotionEligibleItem>(
                setting.DiscountedItemIds.WhereNotDeleted(),
                CreatePromotionEligibleItem);
            // Groups are filtered and converted the same way as items, into a new
            // PromotionEligibleItemGroups collection.
            promotion.DiscountedItemGroups = ProcessChildList<PromotionEligibleItemGroups, PromotionEligibleItemGroup, Node.PromotionEligibleItemGroup>(
                setting.DiscountedItemGroups.WhereNotDeleted(),
                CreatePromotionEligibleGroup);
        }

        /// <summary>
        /// Copies the colors, border thickness and font of a key ingredient summary control.
        /// </summary>
        private static void SetKeyIngredientSummaryControlProperties(KeyIngredientSummaryControl keyIngredientSummaryControl, Node.KeyIngredientSummaryControl setting)
        {
            keyIngredientSummaryControl.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            keyIngredientSummaryControl.BorderColor = CreateColorInfo(setting.BorderColor);
            keyIngredientSummaryControl.BorderThickness = setting.BorderThickness;
            // Fonts go through CreateFontInfo, which turns the node font into the runtime FontInfo
            // form.
            keyIngredientSummaryControl.Font = CreateFontInfo(setting.Font);
            keyIngredientSummaryControl.TextColor = CreateColorInfo(setting.TextColor);
        }

        /// <summary>
        /// Fills a kitchen terminal from its node setting: input type, kitchen views, keypads,
        /// screen size and split view.
        /// </summary>
        private static void SetKitchenTerminalProperties(
            Clients.KitchenTerminal terminal,
            Node.KitchenTerminal setting)
        {
            terminal.InputType = GetKitchenInputType(setting.InputType);
            terminal.KitchenKeyIngredientSummaryId = setting.KitchenKeyIngredientSummaryId;
            terminal.PrimaryKitchenViewId = setting.PrimaryKitchenViewId;
            // A missing keypad id becomes the default of its type rather than null; the secondary
            // keypad below is handled the same way.
            terminal.PrimaryKeypadId = setting.PrimaryKeypadId.GetValueOrDefault();
            // The node stores width and height as separate fields; they are combined into one
            // SizeInfo, width first.
            terminal.Resolution = new SizeInfo(setting.Width, setting.Height);
            terminal.SecondaryKitchenViewId = setting.SecondaryKitchenViewId;
            terminal.SecondaryKeypadId = setting.SecondaryKeypadId.GetValueOrDefault();
            terminal.SplitViewOrientation = GetSplitViewOrientation(setting.SplitViewOrientation);
            terminal.SplitViewDividerColor = CreateColorInfo(setting.SplitViewDividerColor);
        }

        /// <summary>
        /// Fills a label control's colors, border, font, text and alignment.
        /// </summary>
        private static void SetLabelControlProperties(LabelControl labelControl, Node.LabelControl setting)
        {
            labelControl.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            labelControl.BackgroundType = GetBackgroundType(setting.BackgroundType);
            labelControl.BorderColor = CreateColorInfo(setting.BorderColor);
            labelControl.BorderThickness = setting.BorderThickness;
            labelControl.Font = CreateFontInfo(setting.Font);
            labelControl.Text = setting.Text;
            labelControl.TextColor = CreateColorInfo(setting.TextColor);
            labelControl.HorizontalTextAlignment = GetHorizontalAlignment(setting.HorizontalTextAlignment);
            // Vertical alignment here goes through GetVerticalAlignmentType, not this file's
            // GetVerticalTextAlignmentType, so a value outside that file's three cases does not
            // throw from here.
            labelControl.VerticalTextAlignment = GetVerticalAlignmentType(setting.VerticalTextAlignment);
        }

        /// <summary>
        /// Copies the colors, font, lane style, opacity and expander flag of a lane control.
        /// </summary>
        private static void SetLaneControlProperties(LaneControl laneControl, Node.LaneControl setting)
        {
            laneControl.AlertBorderColor = CreateColorInfo(setting.AlertBorderColor);
            laneControl.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            laneControl.BorderColor = CreateColorInfo(setting.BorderColor);
            laneControl.Font = CreateFontInfo(setting.Font);
            // The lane style is translated by GetLaneStyleType; opacity and ShowExpander are
            // copied as they are.
            laneControl.LaneStyle = GetLaneStyleType(setting.LaneStyle);
            laneControl.Opacity = setting.Opacity;
            laneControl.ShowExpander = setting.ShowExpander;
            laneControl.TextColor = CreateColorInfo(setting.TextColor);
        }

        /// <summary>
        /// A lane preview carries only a background color and a font.
        /// </summary>
        private static void SetLanePreviewProperties(LanePreview lanePreview, Node.LanePreview setting)
        {
            lanePreview.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            lanePreview.Font = CreateFontInfo(setting.Font);
        }

        /// <summary>
        /// Fills a loyalty plan, including three child collections and the date range.
        /// </summary>
        private static void SetLoyaltyPlanProperties(
            Pos.LoyaltyPlan loyaltyPlan,
            Node.LoyaltyPlan setting)
        {
            // The node IsActive flag maps to the target Active property.
            loyaltyPlan.Active = setting.IsActive;
            // Each child collection (bonus events, emails, rewards) is rebuilt from scratch with
            // deleted entries left out; a null source list gives an empty collection.
            loyaltyPlan.BonusEvents = ProcessChildList<BonusEvents, BonusEvent, Node.LoyaltyPlanBonusEvent>(setting.BonusEvents, CreateLoyaltyPlanBonusEvents);
            loyaltyPlan.Description = setting.Description;
            loyaltyPlan.Emails = ProcessChildList<LoyaltyPlanEmails, LoyaltyPlanEmail, Node.LoyaltyPlanEmail>(setting.Emails, CreateLoyaltyPlanEmail);
            // Start and end dates go through GetDate rather than being assigned directly.
            loyaltyPlan.EndDate = GetDate(setting.EndDate);
            loyaltyPlan.EnforceDateRanges = setting.EnforceDateRange;
            loyaltyPlan.ExcludeDiscountedItems = setting.ExcludeDiscountedItems;
            loyaltyPlan.RequiresRegistration = setting.RequiresRegistration;
            // Rewards use the Loyalty-namespace collection and item types, converted one by one by
            // CreateLoyaltyPlanReward.
            loyaltyPlan.Rewards = ProcessChildList<Loyalty.LoyaltyPlanRewards, Loyalty.LoyaltyPlanReward, Node.LoyaltyPlanReward>(setting.Rewards, CreateLoyaltyPlanReward);
            loyaltyPlan.RewardType = GetLoyaltyPlanRewardType(setting.RewardType);
            loyaltyPlan.ShowInCustomerPortal = setting.ShowInCustomerPortal;
            loyaltyPlan.StartDate = GetDate(setting.StartDate);
        }

        /// <summary>
        /// Fills the fields shared by loyalty rewards: activity, location, timing, printing,
        /// prompts and text.
        /// </summary>
        private static void SetLoyaltyRewardProperties(Pos.LoyaltyReward reward, Node.LoyaltyReward setting)
        {
            reward.Active = setting.IsActive;
            // A missing eligible location is stored as Guid.Empty instead of null.
            reward.EligibleLocationId = setting.EligibleLocationId ?? Guid.Empty;
            // The source property is EvaluationTimes; it is converted into the single
            // EvaluateRewardTime value.
            reward.EvaluateRewardTime = GetEvaluateRewardTime(setting.EvaluationTimes);
            reward.ExpirationDays = setting.ExpirationDays;
            reward.PrintOnMemberSummary = setting.PrintOnMemberSummary;
            reward.PrintOnMemberSummaryOption = GetPrintOnMemberSummaryOption(setting.PrintOnMemberSummaryOption);
            reward.PromptForRedemption = setting.PromptForRedemption;
            reward.PromptForRedemptionText = setting.PromptForRedemptionText;
            reward.ShowMessageBoxNotification = setting.ShowMessageBoxNotification;
            reward.Text = setting.Text;
            reward.TextAlignment = GetHorizontalAlignment(setting.TextAlignment);
            reward.ValidFromDays = setting.ValidFromDays;
            // A plain cast, not a converter: the numeric value passes through unchanged, so
            // combined flag bits keep their values, and nothing checks the value against the
            // target enum's members.
            reward.ValidTerminalTypes = (ValidTerminalType)setting.ValidTerminalTypes;
        }

        /// <summary>
        /// Fills an order-level reduction promotion, then the item-group-restricted fields it
        /// shares with coupons.
        /// </summary>
        private static void SetOrderReductionPromotionProperties(OrderReductionPromotion promotion, Node.OrderReductionPromotion setting)
        {
            promotion.Amount = setting.Amount;
            promotion.AppliesToComboComponents = setting.AppliesToComboComponents;
            promotion.AppliesToModifiers = setting.AppliesToModifiers;
            promotion.AutomaticallyApply = setting.AutomaticallyApply;
            promotion.CanSpanMultipleSeats = setting.CanSpanMultipleSeats;
            promotion.DiscountedItemCount = setting.DiscountedItemCount;
            // Uses the nullable free-item-type converter, unlike the BOGO setter, which uses
            // GetFreeItemType.
            promotion.DiscountedItemType = GetNullableFreeItemType(setting.DiscountedItemType);
            promotion.LimitDiscountedItems = setting.LimitDiscountedItems;
            // A missing order minimum becomes the default of its type, zero for a numeric amount.
            promotion.OrderMinimum = setting.OrderMinimum.GetValueOrDefault();
            promotion.OrderPromotionsRequiredItems = setting.OrderPromotionsRequiredItems;
            promotion.ReductionType = GetOrderReductionType(setting.ReductionType);

            SetItemGroupRestrictedPromotionProperties(promotion, setting);
        }

        /// <summary>
        /// Fills an ordering terminal: input devices, screen and menu links, timeout, display flags
        /// and register integrations.
        /// </summary>
        private static void SetOrderingTerminalProperties(
            Clients.OrderingTerminal terminal,
            Node.OrderingTerminal setting)
        {
            terminal.AutoOpenNewOrder = setting.AutoOpenNewOrder;
            // The node spells Barcode with a lowercase c; the target properties use BarCode.
            terminal.BarCodeReaderName = setting.BarcodeReaderName;
            // Device ports and the printer and menu ids below are nullable in the node; a missing
            // value becomes the default of its type.
            terminal.BarCodeReaderPort = setting.BarcodeReaderPort.GetValueOrDefault();
            terminal.BarCodeReaderType = GetBarCodeReaderType(setting.BarcodeReaderType);
            terminal.DefaultScreenId = setting.DefaultScreenId;
            terminal.DestinationId = setting.DestinationId;
            terminal.ExpandKeyboard = setting.ExpandKeyboard;
            terminal.LaneId = setting.LaneId;
            terminal.LocalPrinterId = setting.LocalPrinterId.GetValueOrDefault();
            terminal.MagStripeReaderName = setting.MagStripeReaderName;
            terminal.MagStripeReaderPort = setting.MagStripeReaderPort.GetValueOrDefault();
            terminal.MagStripeReaderType = GetMagStripeType(setting.MagStripeReaderType);
            terminal.MenuId = setting.MenuId.GetValueOrDefault();
            terminal.OrderEntryMethod = GetOrderEntryMethod(setting.OrderEntryMethod);
            terminal.PaymentDeviceId = setting.PaymentDeviceId;
            terminal.ScreenTimeoutSeconds = setting.ScreenTimeoutSeconds;
            terminal.SectionId = setting.SectionId;
            terminal.ShowMousePointer = setting.ShowMousePointer;
            terminal.UseBarCodeReader = setting.UseBarCodeReader;
            // Each integration that is not deleted is copied into a new Pos.RegisterIntegration
            // with its IntegrationId and Id; no other fields are carried over.
            terminal.Integrations = ProcessChildList<RegisterIntegrations, Pos.RegisterIntegration, Node.RegisterIntegration>(
                                        setting.Integrations,
                                        i => new Pos.RegisterIntegration { IntegrationId = i.IntegrationId, Id = i.Id });
        }

        /// <summary>
        /// Fills a panel button's permissions, colors, behavior, images, font, text and alignment.
        /// </summary>
        private static void SetPanelButtonProperties(PanelButton button, Node.Button setting)
        {
            button.AllowOverride = setting.AllowOverride;
            button.RequireReverification = setting.RequireReverification;
            button.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            button.BackgroundColor2 = CreateColorInfo(setting.BackgroundColor2);
            button.Behavior = GetButtonBehavior(setting.Behavior);
            button.BehaviorParameters = setting.BehaviorParameters;
            button.ButtonStyle = GetButtonStyleType(setting.ButtonStyle);
            button.DownImageId = setting.DownImageId.GetValueOrDefault();
            button.Font = CreateFontInfo(setting.Font);
            // The node GroupId maps to the target GroupID; a missing value becomes the default of
            // its type.
            button.GroupID = setting.GroupId.GetValueOrDefault();
            // The optional stretch is turned into a value with GetValueOrDefault before
            // conversion, so a missing setting converts whatever the default value of its type
            // maps to.
            button.Stretch = GetImageStretch(setting.ImageStretch.GetValueOrDefault());
            button.IsSticky = setting.IsSticky;
            button.PermissionId = setting.PermissionId.GetValueOrDefault();
            button.PreProcessScript = setting.PreprocessScript;
            button.SelectedColor = CreateColorInfo(setting.SelectedColor);
            button.Text = setting.Text;
            button.TextColor = CreateColorInfo(setting.TextColor);
            button.UpImageId = setting.UpImageId.GetValueOrDefault();
            // Uses this file's switch, so a vertical alignment other than Bottom, Center or Top
            // throws and stops mapping the button.
            button.VerticalTextAlignment = GetVerticalTextAlignmentType(setting.VerticalTextAlignment);
            button.PermissionName = setting.PermissionName;
        }

        /// <summary>
        /// Fills a clock control's colors, border, clock type and font.
        /// </summary>
        private static void SetPanelClockProperties(
            Pos.PanelClock clock,
            Node.Clock setting)
        {
            clock.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            clock.BorderColor = CreateColorInfo(setting.BorderColor);
            clock.BorderType = GetBorderType(setting.BorderType);
            clock.ClockType = GetClockType(setting.ClockType);
            clock.Font = CreateFontInfo(setting.Font);
            clock.TextColor = CreateColorInfo(setting.TextColor);
        }

        /// <summary>
        /// Copies the position, size, stacking order, corner radius and shadow flag of any panel
        /// control.
        /// </summary>
        private static void SetPanelControlProperties(Pos.PanelControl control, Node.PanelControl setting)
        {
            // Narrowed to sbyte because the target ControlStyle holds an sbyte; style values must
            // fit in -128 to 127.
            control.ControlStyle = (sbyte)setting.Style;
            control.CornerRadius = setting.CornerRadius;
            control.Height = setting.Height;
            control.Left = setting.Left;
            control.ShadowEnabled = setting.IsShadowEnabled;
            control.Top = setting.Top;
            control.Width = setting.Width;
            // ZOrder is copied unchanged, so stacking order stays as it is in the node.
            control.ZOrder = setting.ZOrder;
        }

        /// <summary>
        /// An image control carries its image id and stretch; a missing image id becomes the
        /// default of its type.
        /// </summary>
        private static void SetPanelImageProperties(PanelImage image, Node.ImageControl setting)
        {
            image.ImageId = setting.ImageId.GetValueOrDefault();
            image.Stretch = GetImageStretch(setting.ImageStretch);
        }

        /// <summary>
        /// Fills an item group navigator. BackgroundOpacity is read with .Value, so a setting with
        /// no opacity throws InvalidOperationException; the other navigator, num pad and pivot seat
        /// setters below have the same requirement.
        /// </summary>
        private static void SetPanelItemGroupNavigatorProperties(PanelItemGroupNavigator panelItemGroupNavigator, ItemGroupItemList setting)
        {
            panelItemGroupNavigator.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            panelItemGroupNavigator.BackgroundOpacity = setting.BackgroundOpacity.Value;
            panelItemGroupNavigator.BorderColor = CreateColorInfo(setting.BorderColor);
            panelItemGroupNavigator.ButtonMargin = setting.ButtonMargin;
            // The button template is converted by CreatePanelButtonTemplate, so the navigator's
            // buttons take their style from one shared template.
            panelItemGroupNavigator.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
            panelItemGroupNavigator.ItemGroupId = setting.ItemGroupId;
            // Orientation and ButtonMargin are set only on this navigator and the pivot seat
            // control, not on the category, item or modifier setters.
            panelItemGroupNavigator.Orientation = GetControlOrientation(setting.Orientation);
        }

        /// <summary>
        /// Fills a menu category navigator: colors, opacity and button template.
        /// </summary>
        private static void SetPanelMenuCategoryNavigatorProperties(PanelMenuCategoryNavigator panelMenuCategoryNavigator, MenuCategoryList setting)
        {
            panelMenuCategoryNavigator.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            panelMenuCategoryNavigator.BackgroundOpacity = setting.BackgroundOpacity.Value;
            panelMenuCategoryNavigator.BorderColor = CreateColorInfo(setting.BorderColor);
            panelMenuCategoryNavigator.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Fills a menu item navigator with the same four fields as the category navigator.
        /// </summary>
        private static void SetPanelMenuItemNavigatorProperties(PanelMenuItemNavigator panelMenuItemNavigator, MenuItemList setting)
        {
            panelMenuItemNavigator.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            panelMenuItemNavigator.BackgroundOpacity = setting.BackgroundOpacity.Value;
            panelMenuItemNavigator.BorderColor = CreateColorInfo(setting.BorderColor);
            panelMenuItemNavigator.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Fills a modifier group panel with the same four fields as the navigators.
        /// </summary>
        private static void SetPanelModGroupProperties(PanelModGroup panelModGroup, ModifierGroupList setting)
        {
            panelModGroup.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            panelModGroup.BackgroundOpacity = setting.BackgroundOpacity.Value;
            panelModGroup.BorderColor = CreateColorInfo(setting.BorderColor);
            panelModGroup.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Fills a modifier item navigator; besides the four shared fields it also copies whether
        /// its buttons are sticky.
        /// </summary>
        private static void SetPanelModItemNavigatorProperties(PanelModItemNavigator panelModItemNavigator, ModifierGroupItemList setting)
        {
            panelModItemNavigator.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            panelModItemNavigator.BackgroundOpacity = setting.BackgroundOpacity.Value;
            panelModItemNavigator.BorderColor = CreateColorInfo(setting.BorderColor);
            panelModItemNavigator.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
            // The node AreButtonsSticky flag maps to HasStickyButtons.
            panelModItemNavigator.HasStickyButtons = setting.AreButtonsSticky;
        }

        /// <summary>
        /// Fills a numeric pad with the same four fields as the navigators.
        /// </summary>
        private static void SetPanelNumPadProperties(PanelNumPad panelNumPad, Node.NumericPad setting)
        {
            panelNumPad.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            panelNumPad.BackgroundOpacity = setting.BackgroundOpacity.Value;
            panelNumPad.BorderColor = CreateColorInfo(setting.BorderColor);
            panelNumPad.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
        }

        /// <summary>
        /// Fills an order list's selection behavior, combo handling, colors for each item and order
        /// state, and display toggles.
        /// </summary>
        private static void SetPanelOrderProperties(
            PanelOrder orderList,
            Node.OrderList setting)
        {
            orderList.AllowModifierSelection = setting.AllowModifierSelection;
            orderList.AllowMultiSelectionMode = setting.AllowMultiSelectionMode;
            orderList.AutoSelectComboItemComponent = setting.AutoSelectComboItemComponent;
            // The auto-select choice has its own enum converter.
            orderList.AutoSelectComboItemIndexChoice = GetAutoSelectComboItemIndexChoiceType(setting.AutoSelectComboItemIndexChoice);
            orderList.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            orderList.BorderOpacity = setting.BorderOpacity;
            orderList.ClosedOrderColor = CreateColorInfo(setting.ClosedOrderColor);
            orderList.ConsolidateLikeItems = setting.ConsolidateLikeItems;
            // This color and SelectedComboColor go through CreateColorInfoNull, while every other
            // color here uses CreateColorInfo.
            orderList.EditingItemLabelColor = CreateColorInfoNull(setting.EditingItemLabelColor);
            orderList.Font = CreateFontInfo(setting.Font);
            orderList.HeldItemColor = CreateColorInfo(setting.HeldItemColor);
            orderList.HideTotalsSection = setting.HideTotalsSection;
            orderList.HighlightEntireCombo = setting.HighlightEntireCombo;
            orderList.ItemDiscountColor = CreateColorInfo(setting.ItemDiscountColor);
            orderList.ListOpacity = setting.ListOpacity;
            orderList.NewOrderColor = CreateColorInfo(setting.NewOrderColor);
            orderList.OfflineColor = CreateColorInfo(setting.OfflineColor);
            orderList.OpenOrderColor = CreateColorInfo(setting.OpenOrderColor);
            // The node OrderListStyle maps to the target StyleType.
            orderList.StyleType = GetOrderListStyleType(setting.OrderListStyle);
            orderList.SelectedItemColor = CreateColorInfo(setting.SelectedItemColor);
            orderList.SelectedComboColor = CreateColorInfoNull(setting.SelectedComboColor);
            orderList.SentItemColor = CreateColorInfo(setting.SentItemColor);
            orderList.ShowDiscountOnItem = setting.ShowDiscountOnItem;
            orderList.ShowOfflineIndicator = setting.ShowOfflineIndicator;
            // The node spells Scrollbars and Subtotal in lowercase; the target uses ScrollBars and
            // SubTotal.
            orderList.ShowScrollBars = setting.ShowScrollbars;
            orderList.ShowSubTotalBySeat = setting.ShowSubtotalBySeat;
            orderList.TextColor = CreateColorInfo(setting.TextColor);
            orderList.TotalItemColor = CreateColorInfo(setting.TotalItemColor);
            orderList.TrainingColor = CreateColorInfo(setting.TrainingColor);
            orderList.UnsentItemColor = CreateColorInfo(setting.UnsentItemColor);
            orderList.VoidedItemColor = CreateColorInfo(setting.VoidedItemColor);
        }

        /// <summary>
        /// Fills a separator's line color and thickness and its text, font, outline and alignment.
        /// </summary>
        private static void SetPanelSeparatorProperties(PanelSeparator panelSeparator, Node.Separator setting)
        {
            panelSeparator.Font = CreateFontInfo(setting.Font);
            panelSeparator.HorizontalTextAlignment = GetHorizontalAlignment(setting.HorizontalTextAlignment);
            panelSeparator.OutlineText = setting.OutlineText;
            panelSeparator.Color = CreateColorInfo(setting.Color);
            panelSeparator.Thickness = setting.Thickness;
            panelSeparator.Text = setting.Text;
            panelSeparator.TextColor = CreateColorInfo(setting.TextColor);
            panelSeparator.TextOutlineColor = CreateColorInfo(setting.TextOutlineColor);
            // Like the label setter, this uses GetVerticalAlignmentType rather than the throwing
            // switch defined in this file.
            panelSeparator.VerticalTextAlignment = GetVerticalAlignmentType(setting.VerticalTextAlignment);
        }

        /// <summary>
        /// Fills a table control's font, rotation, colors and the table it stands for.
        /// </summary>
        private static void SetPanelTableProperties(PanelTable panelTable, Node.TableControl setting)
        {
            panelTable.Font = CreateFontInfo(setting.Font);
            panelTable.Rotation = setting.Rotation;
            panelTable.SeatColor = CreateColorInfo(setting.SeatColor);
            panelTable.Color = CreateColorInfo(setting.Color);
            panelTable.TableId = setting.TableId;
            panelTable.TextColor = CreateColorInfo(setting.TextColor);
        }

        /// <summary>
        /// Copies a party list's button behavior and its parameters, plus which lists and arrows
        /// are shown.
        /// </summary>
        private static void SetPartyListControlProperties(
            Pos.PartyListControl partyListControl,
            PartyList setting)
        {
            // Behavior uses the same converter as panel buttons, so party lists and buttons share
            // behavior values.
            partyListControl.Behavior = GetButtonBehavior(setting.Behavior);
            partyListControl.BehaviorParameters = setting.BehaviorParameters;
            partyListControl.ShowArrowKeys = setting.ShowArrowKeys;
            partyListControl.ShowFutureOrders = setting.ShowFutureOrders;
            partyListControl.ShowTables = setting.ShowTables;
            partyListControl.ShowTabs = setting.ShowTabs;
        }

        /// <summary>
        /// Fills a pivot seat control: colors, opacity, button template and orientation; a missing
        /// opacity throws.
        /// </summary>
        private static void SetPivotSeatControlProperties(PivotSeatControl pivotSeatControl, Node.PivotSeatControl setting)
        {
            pivotSeatControl.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            pivotSeatControl.BackgroundOpacity = setting.BackgroundOpacity.Value;
            pivotSeatControl.BorderColor = CreateColorInfo(setting.BorderColor);
            pivotSeatControl.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
            pivotSeatControl.Orientation = GetControlOrientation(setting.Orientation);
        }

        /// <summary>
        /// Fills a point plan's factors and its net point limits.
        /// </summary>
        private static void SetPointPlanProperties(
            Pos.PointPlan pointPlan,
            Node.PointPlan setting)
        {
            // The three-type-argument overload is called with List<Loyalty.LoyaltyPlanFactor> as
            // the collection type, which gives the same result as the two-type-argument overload:
            // deleted factors are skipped and a null source becomes an empty list.
            pointPlan.Factors = ProcessChildList<List<Loyalty.LoyaltyPlanFactor>, Loyalty.LoyaltyPlanFactor, Node.LoyaltyPlanFactor>(setting.Factors, CreateLoyaltyPlanFactor);
            // The limit flag and both bounds are copied unchanged; they are not compared with each
            // other here.
            pointPlan.LimitByNetPoints = setting.LimitByNetPoints;
            pointPlan.MaximumNetPoints = setting.MaximumNetPoints;
            pointPlan.MinimumNetPoints = setting.MinimumNetPoints;
        }
    }
}
