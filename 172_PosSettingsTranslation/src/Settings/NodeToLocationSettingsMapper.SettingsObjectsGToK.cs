/*
 * Translates node-level settings objects into the matching location-level Pos objects: GL export,
 * graphical display, guest counts, items and their parts, item groups, jobs, keyboard shortcuts,
 * key ingredients and kitchen keypads. Each converter builds a new target and copies fields
 * across, either with an object initializer or by starting from CreateSettingsObjectBase and then
 * assigning the type-specific properties. Child collections go through ProcessChildList, whose
 * three type arguments name the target collection, its element type and the source element type,
 * together with a converter that is either another method here or a lambda keeping only an id.
 * Nested settings therefore map top-down, for example GL export options to exports to accounts, or
 * item price changes to component price changes to component item price changes. Nullable ids are
 * often collapsed to 0 with ??, and enum-like values pass through Get helpers or
 * SettingsEnumMapper.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Translation.Settings
{
    using Settings = Pos.Settings;

    /// <summary>
    /// Maps node-level settings objects to their location-level counterparts.
    /// </summary>
    public static partial class NodeToLocationSettingsMapper
    {
        /// <summary>
        /// Builds a GL export by converting each of its nine account lists with ProcessChildList
        /// and a per-kind converter, and copies Id and Name directly. Tenders and
        /// TendersForEcommerce share the same collection, element and converter types and differ
        /// only in the source list they read (Tenders versus TendersForECommerce), so changing the
        /// tender account mapping affects both. Type goes through GetGLExportType instead of a
        /// direct copy.
        /// </summary>
        public static Pos.GLExport CreateGLExport(Settings.GLExport setting) => new Pos.GLExport
        {
            Discounts = ProcessChildList<Pos.GLExportDiscountAccounts, Pos.GLExportDiscountAccount, DiscountGLExportAccount>(setting.Discounts, CreateDiscountGLExportAccount),
            Id = setting.Id,
            Name = setting.Name,
            Others = ProcessChildList<Pos.GLExportOtherAccounts, Pos.GLExportOtherAccount, OtherAccountGLExportAccount>(setting.Others, CreateOtherAccountGLExportAccount),
            PettyAccounts = ProcessChildList<Pos.GLExportPettyAccounts, Pos.GLExportPettyAccount, PettyAccountGLExportAccount>(setting.PettyAccounts, CreatePettyAccountGLExportAccount),
            Promotions = ProcessChildList<Pos.GLExportPromotionAccounts, Pos.GLExportPromotionAccount, PromotionGLExportAccount>(setting.Promotions, CreatePromotionGLExportAccount),
            RevenueCenters = ProcessChildList<Pos.GLExportRevenueCenterAccounts, Pos.GLExportRevenueCenterAccount, RevenueCenterGLExportAccount>(setting.RevenueCenters, CreateRevenueCenterGLExportAccount),
            Surcharges = ProcessChildList<Pos.GLExportSurchargeAccounts, Pos.GLExportSurchargeAccount, SurchargeGLExportAccount>(setting.Surcharges, CreateSurchargeGLExportAccount),
            Taxes = ProcessChildList<Pos.GLExportTaxAccounts, Pos.GLExportTaxAccount, TaxGLExportAccount>(setting.Taxes, CreateTaxGLExportAccount),
            Tenders = ProcessChildList<Pos.GLExportTenderAccounts, Pos.GLExportTenderAccount, TenderGLExportAccount>(setting.Tenders, CreateTenderGLExportAccount),
            TendersForEcommerce = ProcessChildList<Pos.GLExportTenderAccounts, Pos.GLExportTenderAccount, TenderGLExportAccount>(setting.TendersForECommerce, CreateTenderGLExportAccount),
            Type = GetGLExportType(setting.Type)
        };

        /// <summary>
        /// Generic helper that fills the six fields shared by GL export accounts: Class,
        /// CreditAccount, DebitAccount, Id, Memo and Name. The constraint requires T to derive from
        /// Pos.GLExportAccount and have a parameterless constructor, so it can produce any such
        /// account subclass; properties that exist only on a subclass stay at their defaults.
        /// </summary>
        private static T CreateGLExportAccount<T>(Settings.GLExportAccount setting) where T : Pos.GLExportAccount, new() => new T
        {
            Class = setting.Class,
            CreditAccount = setting.CreditAccount,
            DebitAccount = setting.DebitAccount,
            Id = setting.Id,
            Memo = setting.Memo,
            Name = setting.Name
        };

        /// <summary>
        /// Top of the GL export chain: each export goes through CreateGLExport, which in turn
        /// converts that export's account lists, giving a three-level mapping from options to
        /// exports to accounts.
        /// </summary>
        private static Pos.GLExportOptions CreateGLExportOptions(Settings.GLExportOptions setting) => new Pos.GLExportOptions
        {
            Exports = ProcessChildList<Pos.GLExports, Pos.GLExport, Settings.GLExport>(setting.Exports, CreateGLExport)
        };

        /// <summary>
        /// Flattens the image objects to their ImageId values only. An item whose Images hold
        /// entries with ImageId 4 and 9 gets an IdList holding 4 and 9, and any other data on those
        /// image objects is not carried over.
        /// </summary>
        private static Pos.GraphicalDisplayImageItem CreateGraphicalDisplayImageItem(Settings.GraphicalDisplayImageItem setting) => new Pos.GraphicalDisplayImageItem
        {
            DayPartId = setting.DayPartId,
            Id = setting.Id,
            ImageIds = ProcessChildList<Pos.IdList, int, GraphicalDisplayImage>(setting.Images, i => i.ImageId)
        };

        /// <summary>
        /// Converts every item of the set with CreateGraphicalDisplayImageItem and maps the order
        /// type through GetImageOrderType; CreateGraphicalDisplayOptions calls it for both the
        /// active and the idle set.
        /// </summary>
        private static Pos.GraphicalDisplayImageSet CreateGraphicalDisplayImageSet(Settings.GraphicalDisplayImageSet setting) => new Pos.GraphicalDisplayImageSet
        {
            Items = ProcessChildList<Pos.GraphicalDisplayImageItems, Pos.GraphicalDisplayImageItem, Settings.GraphicalDisplayImageItem>(setting.Items, CreateGraphicalDisplayImageItem),
            OrderType = GetImageOrderType(setting.OrderType)
        };

        /// <summary>
        /// Active and idle images run through the same set converter, so both sets follow identical
        /// rules. The source flag IsEnabled lands on Enabled, while the position values, the idle
        /// display duration and SuggestIdealOrder are copied unchanged.
        /// </summary>
        private static Pos.GraphicalDisplayOptions CreateGraphicalDisplayOptions(Settings.GraphicalDisplayOptions setting) => new Pos.GraphicalDisplayOptions
        {
            ActiveImages = CreateGraphicalDisplayImageSet(setting.ActiveImages),
            Enabled = setting.IsEnabled,
            IdleImageDisplayDuration = setting.IdleImageDisplayDuration,
            IdleImages = CreateGraphicalDisplayImageSet(setting.IdleImages),
            Left = setting.Left,
            SuggestIdealOrder = setting.SuggestIdealOrder,
            Top = setting.Top
        };

        /// <summary>
        /// Alignment is translated by GetHorizontalAlignment; the message text and the enabled flag
        /// are copied as they are.
        /// </summary>
        private static Pos.GuestCheckMessage CreateGuestCheckMessage(Settings.GuestCheckMessage setting) => new Pos.GuestCheckMessage()
        {
            Alignment = GetHorizontalAlignment(setting.Alignment),
            IsEnabled = setting.IsEnabled,
            Message = setting.Message
        };

        /// <summary>
        /// ItemGroupAllocations becomes a plain List of Pos.ItemGroupAllocation, each built by
        /// CreateItemGroupAllocation, and the guest count method passes through
        /// GetGuestCountMethod.
        /// </summary>
        private static Pos.GuestCountOptions CreateGuestCountOptions(Settings.GuestCountOptions setting) => new Pos.GuestCountOptions
        {
            AllowZeroGuestCount = setting.AllowZeroGuestCount,
            GuestCountMethod = GetGuestCountMethod(setting.GuestCountMethod),
            ItemGroupAllocations = ProcessChildList<List<Pos.ItemGroupAllocation>, Pos.ItemGroupAllocation, Settings.ItemGroupAllocation>(setting.ItemGroupAllocations, CreateItemGroupAllocation)
        };

        /// <summary>
        /// CustomerDisplayImageId is nullable on the source; a missing value becomes 0, so the
        /// target cannot tell an absent image from an id of 0.
        /// </summary>
        private static Pos.IdealOrderItem CreateIdealOrderItem(Settings.IdealOrderItem setting) => new Pos.IdealOrderItem
        {
            CustomerDisplayImageId = setting.CustomerDisplayImageId ?? 0,
            Id = setting.Id,
            ItemGroupId = setting.ItemGroupId,
            MinimumQuantity = setting.MinimumQuantity,
            Suggest = setting.Suggest
        };

        /// <summary>
        /// Copies the four access and store fields unchanged, with no translation or checks in this
        /// method.
        /// </summary>
        private static Pos.InCommPrepaidItemOptions CreateInCommPrepaidItemOptions(Settings.InCommPrepaidItemOptions setting) => new Pos.InCommPrepaidItemOptions
        {
            AccessId = setting.AccessId,
            PrivateAccessKey = setting.PrivateAccessKey,
            RetailerName = setting.RetailerName,
            StoreId = setting.StoreId
        };

        /// <summary>
        /// Create a <see cref="Pos.Integration"/> instance given an <see cref="Settings.Integration"/> settings object.
        /// </summary>
        /// <param name="setting">The <see cref="Settings.Integration"/> settings object.</param>
        /// <returns>
        /// A <see cref="Pos.Integration"/>.
        /// </returns>
        public static Pos.Integration CreateIntegration(Settings.Integration setting)
        {
            // CreateSettingsObjectBase creates the target and fills whatever base fields it
            // handles; the lines after it only add the integration-specific values, and they would
            // overwrite any of those properties it had also set.
            var result = CreateSettingsObjectBase<Pos.Integration>(setting);
            result.IntegrationType = setting.IntegrationType;
            // Configuration is assigned as it stands, without parsing or translation.
            result.Configuration = setting.Configuration;

            return result;
        }

        /// <summary>
        /// Create an <see cref="Pos.Item"/> given an <see cref="Settings.Item"/> settings object.
        /// </summary>
        /// <param name="setting">The <see cref="Settings.Item"/> settings object.</param>
        /// <returns>
        /// An <see cref="Pos.Item"/>.
        /// </returns>
        public static Pos.Item CreateItem(Settings.Item setting)
        {
            // Starts from CreateSettingsObjectBase and then assigns the item-specific properties.
            // Each assignment below reads only from the source and writes a different target
            // property, so their order does not change the result.
            var result = CreateSettingsObjectBase<Pos.Item>(setting);
            // The source flag IsActive maps to Active on the target.
            result.Active = setting.IsActive;
            result.AllowAutoCombo = setting.AllowAutoCombo;
            result.LimitByDestination = setting.LimitByDestination;
            result.AlternateKitchenName = setting.AlternateKitchenName;
            result.AskName = setting.AskName;
            result.AskPrice = setting.AskPrice;
            result.AvailableSelectDates = setting.AvailableSelectDates;
            result.AvailableSelectDays = setting.AvailableSelectDays;
            result.BlinkInKitchen = setting.BlinkInKitchen;
            // Brand allocations and modifier code pricing go through the public collection helpers
            // further down, which wrap ProcessChildList with the matching element converter.
            result.BrandAllocations = CreateItemBrandAllocations(setting.BrandAllocations);
            result.ModifierCodesPricing = CreateItemModifierCodesPricing(setting.ModifierCodesPricing);
            result.ChildPrices = ProcessChildList<Pos.ItemChildPrices, Pos.ItemChildPrice, Settings.ItemChildPrice>(setting.ChildPrices, CreateItemChildPrice);
            result.ClearsAllOtherModifiers = setting.ClearsAllOtherModifiers;
            // Composite components carry their own item lists and screen panels, which
            // CreateItemCompositeComponent converts in turn.
            result.Components = ProcessChildList<Pos.CompositeComponents, Pos.CompositeComponent, Settings.ItemCompositeComponent>(setting.Components, CreateItemCompositeComponent);
            result.Cost = setting.Cost;
            result.CustomFields = ProcessChildList<Pos.CustomFields, Pos.CustomField, Settings.CustomField>(setting.CustomFields, CreateCustomField);
            // The source keeps the availability window as two fields, AvailableStartDate and
            // AvailableEndDate; the target receives them as a single value built by
            // CreateDateRange.
            result.DatesAvailable = CreateDateRange(setting.AvailableStartDate, setting.AvailableEndDate);
            // Day sets and several enum-like values, such as gift card type, item type, modifier
            // routing and price-per, are translated through SettingsEnumMapper.
            result.DaysAvailable = SettingsEnumMapper.GetDays(setting.DaysAvailable);
            result.Description = setting.Description;
            result.DiscountId = setting.DiscountId;
            result.FreeModifierSubstitutionLimit = setting.FreeModifierSubstitutionLimit;
            result.GiftCardItemType = SettingsEnumMapper.GetGiftCardItemType(setting.GiftCardItemType);
            result.IncludedModifiers = ProcessChildList<Pos.ItemIncludedModifiers, Pos.ItemIncludedModifier, Settings.ItemIncludedModifier>(setting.IncludedModifiers, CreateItemIncludedModifier);
            result.Ingredients = ProcessChildList<Pos.ItemIngredients, Pos.ItemIngredient, Settings.ItemIngredient>(setting.Ingredients, CreateItemIngredient);
            result.IsExceptionMod = setting.IsExceptionMod;
            result.IsQuantityCounted = setting.IsQuantityCounted;
            // The source property is named Type; it becomes ItemType on the target.
            result.ItemType = SettingsEnumMapper.GetItemType(setting.Type);
            // Background and foreground kitchen colors are converted by two different helpers,
            // CreateColorInfoNull and CreateColorInfo; keep that pairing in mind when changing
            // either property.
            result.KitchenBackgroundColor = CreateColorInfoNull(setting.KitchenBackgroundColor);
            result.KitchenColor = CreateColorInfo(setting.KitchenColor);
            result.ModifierGroups = ProcessChildList<Pos.ItemModifierGroups, Pos.ItemModifierGroup, Settings.ItemModifierGroup>(setting.ModifierGroups, CreateItemModifierGroup);
            result.ModifierRouting = SettingsEnumMapper.GetModifierRoutingOptions(setting.ModifierRouting);
            // Nullable ids such as ModifierTierId, PriceLevelId, PrinterGroupId, TareId and
            // VideoGroupId collapse to 0 when unset, so a null PriceLevelId yields PriceLevelId 0.
            // DiscountId and RevenueCenterId are assigned directly without that fallback.
            result.ModifierTierId = setting.ModifierTierId ?? 0;
            result.ModifierWeight = setting.ModifierWeight;
            // Modify and selection panels both become ScreenPanels; the compiler picks the
            // CreateItemPanel overload from the source element type given as the third type
            // argument.
            result.ModifyPanels = ProcessChildList<Pos.ScreenPanels, Pos.ScreenPanel, Settings.ItemModifyPanel>(setting.ModifyPanels, CreateItemPanel);
            result.NonRevenueItem = setting.NonRevenueItem;
            result.Plu = setting.Plu;
            result.PrepaidItemType = GetPrepaidItemType(setting.PrepaidItemType);
            result.Price = setting.Price;
            result.PriceLevelId = setting.PriceLevelId ?? 0;
            result.PricePer = SettingsEnumMapper.GetPricePer(setting.PricePer);
            result.PrinterGroupId = setting.PrinterGroupId ?? 0;
            result.RevenueCenterId = setting.RevenueCenterId;
            result.RestrictComboBreak = setting.RestrictComboBreak;
            result.SelectionPanels = ProcessChildList<Pos.ScreenPanels, Pos.ScreenPanel, Settings.ItemSelectionPanel>(setting.SelectionPanels, CreateItemPanel);
            // SKUs are converted inline, keeping only Sku and Id.
            result.Skus = ProcessChildList<Pos.ItemSkus, Pos.ItemSku, Settings.ItemSku>(setting.Skus, i => new Pos.ItemSku
            {
                Sku = i.Sku,
                Id = i.Id
            });
            result.SortPriority = setting.SortPriority;
            result.TareId = setting.TareId ?? 0;
            // Tax and valid destination links are reduced to bare id lists. Taxes with TaxId 2 and
            // 5 yield TaxIds holding 2 and 5, and the link objects themselves are not kept.
            result.TaxIds = ProcessChildList<Pos.IdList, int, ItemTax>(setting.Taxes, i => i.TaxId);
            result.ValidDestinationIds = ProcessChildList<Pos.IdList, int, ItemDestination>(setting.ValidDestinations, i => i.DestinationId);
            result.UnitName = setting.UnitName;
            result.UnitPrecision = setting.UnitPrecision;
            result.VideoGroupId = setting.VideoGroupId ?? 0;
            result.AlternateId = setting.AlternateId;

            return result;
        }

        /// <summary>
        /// Per-element converter used by CreateItemBrandAllocations; copies the brand id, the
        /// record id and the weight.
        /// </summary>
        private static Pos.BrandAllocation CreateItemBrandAllocation(Settings.ItemBrandAllocation setting) => new Pos.BrandAllocation
        {
            BrandId = setting.BrandId,
            Id = setting.Id,
            Weight = setting.Weight
        };

        /// <summary>
        /// Per-element converter used by CreateItemModifierCodesPricing; copies the modifier code
        /// id, the record id and the price.
        /// </summary>
        private static Pos.ModifierCodePricing CreateItemModifierCodePricing(Settings.ItemModifierCodePricing setting) => new Pos.ModifierCodePricing
        {
            ModifierCodeId = setting.ModifierCodeId,
            Id = setting.Id,
            Price = setting.Price
        };

        /// <summary>
        /// Creates the <see cref="Pos.BrandAllocations"/>.
        /// </summary>
        /// <param name="brandAllocations">The brand allocations.</param>
        /// <returns>A <see cref="Pos.BrandAllocations"/>.</returns>
        public static Pos.BrandAllocations CreateItemBrandAllocations(IList<ItemBrandAllocation> brandAllocations) =>
            ProcessChildList<Pos.BrandAllocations, Pos.BrandAllocation, Settings.ItemBrandAllocation>(brandAllocations, CreateItemBrandAllocation);

        /// <summary>
        /// Creates the <see cref="Pos.ModifierCodesPricing"/>.
        /// </summary>
        /// <param name="modifiercodesPricing">The modifiercodes Pricing .</param>
        /// <returns>A <see cref="Pos.ModifierCodesPricing"/>.</returns>
        public static Pos.ModifierCodesPricing CreateItemModifierCodesPricing(IList<ItemModifierCodePricing> modifiercodesPricing) =>
            ProcessChildList<Pos.ModifierCodesPricing, Pos.ModifierCodePricing, Settings.ItemModifierCodePricing>(modifiercodesPricing, CreateItemModifierCodePricing);
        /// <summary>
        /// Used by CreateItem for ChildPrices; copies the child price reference, the record id and
        /// the price.
        /// </summary>
        private static Pos.ItemChildPrice CreateItemChildPrice(Settings.ItemChildPrice setting) => new Pos.ItemChildPrice
        {
            ChildPriceId = setting.ChildPriceId,
            Id = setting.Id,
            Price = setting.Price
        };

        /// <summary>
        /// Innermost step of the price change chain: CreateItemPriceChange converts its component
        /// price changes, and each of those converts its per-item changes with this method.
        /// </summary>
        private static Pos.ComponentItemPriceChange CreateComponentItemPriceChange(Settings.ComponentItemPriceChange setting) => new Pos.ComponentItemPriceChange
        {
            Id = setting.Id,
            ItemId = setting.ItemId,
            Price = setting.Price
        };

        /// <summary>
        /// Middle step of the price change chain; the per-item changes of this component are nested
        /// under its own price.
        /// </summary>
        private static Pos.ComponentPriceChange CreateComponentPriceChange(Settings.ComponentPriceChange setting) => new Pos.ComponentPriceChange
        {
            ComponentId = setting.ComponentId,
            ComponentItemPriceChanges = ProcessChildList<Pos.ComponentItemPriceChanges, Pos.ComponentItemPriceChange, Settings.ComponentItemPriceChange>(setting.ComponentItemPriceChanges, CreateComponentItemPriceChange),
            Id = setting.Id,
            Price = setting.Price
        };

        /// <summary>
        /// Used for the custom fields of an item; the field name and value are copied as they are.
        /// </summary>
        private static Pos.CustomField CreateCustomField(Settings.CustomField setting) => new Pos.CustomField
        {
            Id = setting.Id,
            FieldName = setting.FieldName,
            Value = setting.Value
        };

        /// <summary>
        /// Create a <see cref="Pos.DefaultScreenScheduleItem"/> given a <see cref="Settings.DefaultScreenScheduleItem"/> settings object.
        /// </summary>
        /// <param name="setting">The <see cref="Settings.DefaultScreenScheduleItem"/> settings object.</param>
        /// <returns>
        /// A <see cref="Pos.DefaultScreenScheduleItem"/>.
        /// </returns>
        public static Pos.DefaultScreenScheduleItem CreateDefaultScreenScheduleItem(Settings.DefaultScreenScheduleItem setting)
        {
            // Starts from the base object, then maps the day set through
            // SettingsEnumMapper.GetDays and the start time through GetDateTime, the same pair of
            // conversions CreateJobMenu applies. CreateJob uses this method for its schedule
            // items.
            var result = CreateSettingsObjectBase<Pos.DefaultScreenScheduleItem>(setting);
            result.DaysAvailable = SettingsEnumMapper.GetDays(setting.DaysAvailable);
            result.StartTime = GetDateTime(setting.StartTime);
            result.DefaultScreenId = setting.DefaultScreenId;
            return result;
        }

        /// <summary>
        /// ItemGroupId falls back to 0 when null. Items and panels are converted by their own
        /// helpers, and the third type argument selects the panel overload that takes
        /// ItemCompositeComponentPanel.
        /// </summary>
        private static Pos.CompositeComponent CreateItemCompositeComponent(Settings.ItemCompositeComponent setting) => new Pos.CompositeComponent
        {
            Id = setting.Id,
            ItemGroupId = setting.ItemGroupId ?? 0,
            Items = ProcessChildList<Pos.CompositeComponentItems, Pos.CompositeComponentItem, Settings.ItemCompositeComponentItem>(setting.Items, CreateItemCompositeComponentItem),
            Name = setting.Name,
            OverridePrice = setting.OverridePrice,
            Panels = ProcessChildList<Pos.ScreenPanels, Pos.ScreenPanel, Settings.ItemCompositeComponentPanel>(setting.Panels, CreateItemPanel),
            Price = setting.Price,
            RollupPrice = setting.RollupPrice
        };

        /// <summary>
        /// Copies the component item's default flag and item id, and carries OverridePrice and
        /// Price over side by side without combining them.
        /// </summary>
        private static Pos.CompositeComponentItem CreateItemCompositeComponentItem(Settings.ItemCompositeComponentItem setting) => new Pos.CompositeComponentItem
        {
            Id = setting.Id,
            IsDefault = setting.IsDefault,
            ItemId = setting.ItemId,
            OverridePrice = setting.OverridePrice,
            Price = setting.Price
        };

        /// <summary>
        /// Create an <see cref="Pos.ItemGroup"/> given an <see cref="Settings.ItemGroup"/> settings object.
        /// </summary>
        /// <param name="setting">The <see cref="Settings.ItemGroup"/> settings object.</param>
        /// <returns>
        /// An <see cref="Pos.ItemGroup"/>.
        /// </returns>
        public static Pos.ItemGroup CreateItemGroup(Settings.ItemGroup setting)
        {
            // AlternateId on the source is written to ExternalId here, whereas CreateItem and
            // CreateJob write it to AlternateId.
            var result = CreateSettingsObjectBase<Pos.ItemGroup>(setting);
            result.ExternalId = setting.AlternateId;
            // Member items are reduced to their ItemId values.
            result.ItemIds = ProcessChildList<Pos.IdList, int, ItemGroupItem>(setting.Items, i => i.ItemId);
            return result;
        }

        /// <summary>
        /// Used by CreateGuestCountOptions; Factor, Id and ItemGroupId are copied without change.
        /// </summary>
        private static Pos.ItemGroupAllocation CreateItemGroupAllocation(Settings.ItemGroupAllocation setting) => new Pos.ItemGroupAllocation
        {
            Factor = setting.Factor,
            Id = setting.Id,
            ItemGroupId = setting.ItemGroupId
        };

        private static Pos.ItemGroupAutoNumbering CreateItemGroupAutoNumbering(Settings.ItemGroupAutoNumbering setting)
        {
            // Only a group id that is present and greater than zero yields a filled object.
            // ItemGroupId 7 gives the prefix, the Id and group 7, while null, 0 or -3 give a
            // default-constructed object in which the prefix and Id are not copied either.
            if (setting.ItemGroupId.HasValue && setting.ItemGroupId.Value > 0)
            {
                return new Pos.ItemGroupAutoNumbering
                {
                    AutoNumberPrefix = setting.AutoNumberPrefix,
                    Id = setting.Id,
                    ItemGroupId = setting.ItemGroupId.Value
                };
            }
            else { 
                // This branch returns a new instance rather than null, so callers receive an
                // object in either case, only one with default values.
                return new Pos.ItemGroupAutoNumbering(); }

         }

        /// <summary>
        /// Copies the included modifier's flags (AutomaticallyAdd, IsIncluded, PrintInKitchen,
        /// Plain) together with its item, its modifier group and its Position.
        /// </summary>
        private static Pos.ItemIncludedModifier CreateItemIncludedModifier(Settings.ItemIncludedModifier setting) => new Pos.ItemIncludedModifier
        {
            AutomaticallyAdd = setting.AutomaticallyAdd,
            Id = setting.Id,
            IsIncluded = setting.IsIncluded,
            ItemId = setting.ItemId,
            ModifierGroupId = setting.ModifierGroupId,
            PrintInKitchen = setting.PrintInKitchen,
            Position = setting.Position,
            Plain = setting.Plain
        };

        /// <summary>
        /// Position is copied along with the item id; this method does not reorder anything.
        /// </summary>
        private static Pos.ItemIngredient CreateItemIngredient(Settings.ItemIngredient setting) => new Pos.ItemIngredient
        {
            Id = setting.Id,
            ItemId = setting.ItemId,
            Position = setting.Position
        };

        /// <summary>
        /// Links the item to a modifier group and keeps Position as given.
        /// </summary>
        private static Pos.ItemModifierGroup CreateItemModifierGroup(Settings.ItemModifierGroup setting) => new Pos.ItemModifierGroup
        {
            Id = setting.Id,
            ModifierGroupId = setting.ModifierGroupId,
            Position = setting.Position
        };

        /// <summary>
        /// The three CreateItemPanel overloads share one body and differ only in their source type,
        /// so composite component, modify and selection panels follow the same rules; keep them in
        /// step when changing one. A null ScreenId becomes 0.
        /// </summary>
        private static Pos.ScreenPanel CreateItemPanel(Settings.ItemCompositeComponentPanel setting) => new Pos.ScreenPanel
        {
            Id = setting.Id,
            PanelId = setting.PanelId,
            ScreenId = setting.ScreenId ?? 0
        };

        /// <summary>
        /// Overload for modify panels, chosen by the ModifyPanels conversion in CreateItem.
        /// </summary>
        private static Pos.ScreenPanel CreateItemPanel(Settings.ItemModifyPanel setting) => new Pos.ScreenPanel
        {
            Id = setting.Id,
            PanelId = setting.PanelId,
            ScreenId = setting.ScreenId ?? 0
        };

        /// <summary>
        /// Overload for selection panels, chosen by the SelectionPanels conversion in CreateItem.
        /// </summary>
        private static Pos.ScreenPanel CreateItemPanel(Settings.ItemSelectionPanel setting) => new Pos.ScreenPanel
        {
            Id = setting.Id,
            PanelId = setting.PanelId,
            ScreenId = setting.ScreenId ?? 0
        };

        /// <summary>
        /// Outer step of the price change chain: component price changes go through
        /// CreateComponentPriceChange. Both Price and OriginalPrice are copied, so the target keeps
        /// the earlier value next to the changed one.
        /// </summary>
        private static Pos.ItemPriceChange CreateItemPriceChange(Settings.ItemPriceChange setting) => new Pos.ItemPriceChange
        {
            ComponentPriceChanges = ProcessChildList<Pos.ComponentPriceChanges, Pos.ComponentPriceChange, Pos.Settings.ComponentPriceChange>(setting.ComponentPriceChanges, CreateComponentPriceChange),
            Id = setting.Id,
            ItemId = setting.ItemId,
            Name = setting.Name,
            Price = setting.Price,
            OriginalPrice = setting.OriginalPrice
        };

        /// <summary>
        /// The prompt type is mapped through GetItemPromptType, and the item group id and message
        /// are assigned directly.
        /// </summary>
        private static Pos.ItemPrompt CreateItemPrompt(Settings.ItemPrompt setting) => new Pos.ItemPrompt
        {
            Id = setting.Id,
            ItemGroupId = setting.ItemGroupId,
            Message = setting.Message,
            Type = GetItemPromptType(setting.Type)
        };

        internal static Pos.ItemSizeGroup CreateItemSizeGroup(ItemSizeGroup setting)
        {
            var result = CreateSettingsObjectBase<Pos.ItemSizeGroup>(setting);
            // Sizes are built inline; IsDeleted is copied for each size the lambda receives and is
            // not used in this method to leave a size out.
            result.ItemSizes = ProcessChildList<List<Pos.ItemSize>, Pos.ItemSize, Settings.ItemSize>(setting.ItemSizes, i => new Pos.ItemSize
            {
                Id = i.Id,
                IsDeleted = i.IsDeleted,
                ItemId = i.ItemId,
                Size = i.Size
            });

            return result;
        }

        internal static Pos.Job CreateJob(Settings.Job setting)
        {
            // Builds the job from the base object and then sets each job property. Nullable
            // screen, lane, destination and section ids fall back to 0, so a null OrderScreenId
            // gives OrderScreenId 0, while DefaultSecurityLevelId and the discount ids are
            // assigned directly.
            var result = CreateSettingsObjectBase<Pos.Job>(setting);
            result.AllowAddItem = setting.AllowAddItem;
            result.AlternateId = setting.AlternateId;
            result.CanAccessAnyTab = setting.CanAccessAnyTab;
            result.CanAccessAnyTable = setting.CanAccessAnyTable;
            result.CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment = setting.CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment;
            result.CanApplyPaymentsOnBehalfOfSelfBankingEmployee = setting.CanApplyPaymentsOnBehalfOfSelfBankingEmployee;
            result.CanApproveWithoutBeingClockedIn = setting.CanApproveWithoutBeingClockedIn;
            result.CanLogIntoMultipleRegistersAtTheSameTime = setting.CanLogIntoMultipleRegistersAtTheSameTime;
            result.CanLoginWithCard = setting.CanLoginWithCard;
            result.CanLoginWithFinger = setting.CanLoginWithFinger;
            result.CanLoginWithPin = setting.CanLoginWithPin;
            result.CannotClose = setting.CannotClose;
            result.CashDrawer = setting.CashDrawer;
            result.ClockedInDiscountId = setting.ClockedInDiscountId;
            result.ClockedOutDiscountId = setting.ClockedOutDiscountId;
            result.ClockInAutomatically = setting.ClockInAutomatically;
            result.CheckoutRequiresApproval = setting.CheckoutRequiresApproval;
            result.ClockInRequiresApproval = setting.ClockInRequiresApproval;
            result.ClockOutRequiresApproval = setting.ClockOutRequiresApproval;
            result.DeclareTips = setting.DeclareTips;
            result.DefaultScreenId = setting.DefaultScreenId ?? 0;
            result.DefaultSecurityLevelId = setting.DefaultSecurityLevelId;
            result.DisplayColor = CreateColorInfo(setting.DisplayColor);
            result.ExcludeOnSalesAndLaborReports = setting.ExcludeOnSalesAndLaborReports;
            result.ExemptFromLaborSchedule = setting.ExemptFromLaborSchedule;
            result.ExportCode = setting.ExportCode;
            result.GroupItemsBySeat = setting.GroupItemsBySeat;
            result.IsBartender = setting.IsBartender;
            result.IsDeliveryDispatcher = setting.IsDeliveryDispatcher;
            result.IsDeliveryDriver = setting.IsDeliveryDriver;
            result.IsHostess = setting.IsHostess;
            result.ItemLookup = setting.ItemLookup;
            result.LaneId = setting.LaneId ?? 0;
            result.LimitedDestinationId = setting.LimitedDestinationId ?? 0;
            result.LimitShiftBreakTypes = setting.LimitShiftBreakTypes;
            result.LocationType = GetLocationType(setting.LocationType);
            result.MaximumDailyDiscountAmount = setting.MaximumDailyDiscountAmount;
            result.MaximumDailyDiscountCount = setting.MaximumDailyDiscountCount;
            // Menus are converted with CreateJobMenu, schedule items with
            // CreateDefaultScreenScheduleItem, and shift break types are reduced to their ids.
            result.Menus = ProcessChildList<Pos.JobMenus, Pos.JobMenu, Settings.JobMenu>(setting.Menus, CreateJobMenu);
            result.NoCashTransactions = setting.NoCashTransactions;
            result.OrderEntry = setting.OrderEntry;
            result.OrderScreenId = setting.OrderScreenId ?? 0;
            result.RequireTipReporting = setting.RequireTipReporting;
            result.SectionId = setting.SectionId ?? 0;
            result.SelfBanking = setting.SelfBanking;
            result.SelfVoid = setting.SelfVoid;
            result.ShiftBreakTypeIds = ProcessChildList<Pos.IdList, int, JobShiftBreakType>(setting.ShiftBreakTypes, i => i.ShiftBreakTypeId);
            result.SuppressBarcodesOnReceipts = setting.SuppressBarcodesOnReceipts;
            result.Tabs = setting.Tabs;
            result.Training = setting.Training;
            result.IndicateTrainingModeOnKitchenChits = setting.IndicateTrainingModeOnKitchenChits;
            result.DefaultScreenScheduleItems = ProcessChildList<List<Pos.DefaultScreenScheduleItem>, Pos.DefaultScreenScheduleItem, Settings.DefaultScreenScheduleItem>(setting.DefaultScreenScheduleItems, CreateDefaultScreenScheduleItem);
            return result;
        }

        internal static Pos.JobMenu CreateJobMenu(Settings.JobMenu setting)
        {
            // Unlike most converters here, the job menu is created with new rather than
            // CreateSettingsObjectBase, so only the four properties set below are filled.
            var result = new Pos.JobMenu();
            result.Id = setting.Id;
            result.MenuId = setting.MenuId;
            result.Days = SettingsEnumMapper.GetDays(setting.Days);
            result.StartTime = GetDateTime(setting.StartTime);
            return result;
        }

        internal static Pos.KeyboardShortcut CreateKeyboardShortcut(Settings.KeyboardShortcut setting)
        {
            // Only the shortcut type is added on top of the base object, mapped through
            // GetKeyboardShortcutType.
            var result = CreateSettingsObjectBase<Pos.KeyboardShortcut>(setting);
            result.Type = GetKeyboardShortcutType(setting.Type);
            return result;
        }

        internal static Pos.KeyIngredient CreateKeyIngredient(Settings.KeyIngredient setting)
        {
            // Linked items are flattened to their ItemId values. IsActive keeps its name here,
            // whereas CreateItem maps IsActive to Active.
            var result = CreateSettingsObjectBase<Pos.KeyIngredient>(setting);
            result.IsActive = setting.IsActive;
            result.DisplayText = setting.DisplayText;
            result.Quantity = setting.Quantity;
            result.ItemIds = ProcessChildList<Pos.IdList, int, KeyIngredientItem>(setting.Items, i => i.ItemId);
            return result;
        }

        internal static Pos.KitchenKeyIngredientSummary CreateKitchenKeyIngredientSummary(Settings.KitchenKeyIngredientSummary setting)
        {
            // Layout numbers (columns, rows, text height and screen percentages) and ShowEmptyBin
            // are copied as they are; the display location goes through
            // GetKeyIngredientSummaryDisplayLocation, and each summary entry goes through
            // CreateKeyIngredientSummary.
            var result = CreateSettingsObjectBase<Pos.KitchenKeyIngredientSummary>(setting);
            result.KeyIngredientSummaryColumns = setting.KeyIngredientSummaryColumns;
            result.KeyIngredientSummaryDisplayLocation = GetKeyIngredientSummaryDisplayLocation(setting.KeyIngredientSummaryDisplayLocation);
            result.KeyIngredientSummaryTextHeightPercentage = setting.KeyIngredientSummaryTextHeightPercentage;
            result.KeyIngredientSummaryRows = setting.KeyIngredientSummaryRows;
            result.ShowEmptyBin = setting.ShowEmptyBin;
            result.KeyIngredientSummaryScreenPercentage = setting.KeyIngredientSummaryScreenPercentage;
            result.KeyIngredientSummaries = ProcessChildList<List<Pos.KeyIngredientSummary>, Pos.KeyIngredientSummary, Settings.KeyIngredientSummary>(setting.KeyIngredientSummaries, CreateKeyIngredientSummary);
            // All five summary colors are converted the same way, through CreateColorInfo.
            result.KeyIngredientSummaryBorderColor = CreateColorInfo(setting.KeyIngredientSummaryBorderColor);
            result.KeyIngredientSummaryCountBackgroundColor = CreateColorInfo(setting.KeyIngredientSummaryCountBackgroundColor);
            result.KeyIngredientSummaryCountColor = CreateColorInfo(setting.KeyIngredientSummaryCountColor);
            result.KeyIngredientSummaryTextBackgroundColor = CreateColorInfo(setting.KeyIngredientSummaryTextBackgroundColor);
            result.KeyIngredientSummaryTextColor = CreateColorInfo(setting.KeyIngredientSummaryTextColor);
            return result;
        }

        /// <summary>
        /// Places one key ingredient at a Row and Column; CreateKitchenKeyIngredientSummary
        /// collects these entries into its KeyIngredientSummaries list.
        /// </summary>
        internal static Pos.KeyIngredientSummary CreateKeyIngredientSummary(Settings.KeyIngredientSummary setting) => new Pos.KeyIngredientSummary
        {
            Column = setting.Column,
            Id = setting.Id,
            KeyIngredientId = setting.KeyIngredientId,
            Row = setting.Row
        };

        internal static Pos.KitchenKeypad CreateKitchenKeypad(Settings.KitchenKeypad setting)
        {
            // BaudRate and ComPort are copied as they are, while Parity and the keypad Type go
            // through their own mapping helpers; key behavior maps become a List built by
            // CreateKitchenKeypadKeyBehaviorMap.
            var result = CreateSettingsObjectBase<Pos.KitchenKeypad>(setting);
            result.BaudRate = setting.BaudRate;
            result.ComPort = setting.ComPort;
            result.Parity = GetKitchenKeypadParity(setting.Parity);
            result.KeyBehaviorMaps = ProcessChildList<List<Pos.KeyBehaviorMap>, Pos.KeyBehaviorMap, Settings.KitchenKeypadKeyBehaviorMap>(setting.KeyBehaviorMaps, CreateKitchenKeypadKeyBehaviorMap);
            result.Type = GetKeypadType(setting.Type);
            return result;
        }
    }
}
