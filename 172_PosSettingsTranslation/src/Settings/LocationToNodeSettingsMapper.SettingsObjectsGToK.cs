/*
 * Converts location-side Pos setting objects into the node-side settings objects of the same
 * names. It covers GL export accounts, graphical display image sets, guest check messages and
 * guest counts, prepaid item options, integrations, items and item groups, jobs, keyboard
 * shortcuts, key ingredients, kitchen keypads and kitchen options. Each Create method gets a root
 * object from CreateOwnedSettingsObject, CreateNamedSettingsObject or CreateKeyedSettingsObject,
 * copies scalar fields, and maps enum-like values through the matching Get helper. It then walks
 * each source child collection in order and adds one keyed child object per entry. The methods
 * shown keep no fields of their own, so all state lives in the objects being built, and every
 * source collection must be non-null because foreach over null throws.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Credit.Core;
using Syrator.Core;

namespace Pos.Settings.Translation.Settings
{
    public partial class LocationToNodeSettingsMapper
    {
        /// <summary>
        /// Builds one GL export, keyed by the source Id. It has nine account lists, and each is
        /// filled the same way: CreateGLExportAccount copies the shared account fields, and then
        /// the loop sets the one id that says which discount, tax, tender and so on the account
        /// posts for.
        /// </summary>
        private GLExport CreateGLExport(Pos.GLExport setting)
        {
            var root = CreateKeyedSettingsObject<GLExport>(setting.Id);

            root.Name = setting.Name;
            // The source type goes through GetGLExportType rather than being copied, because the
            // two sides use their own type values.
            root.Type = GetGLExportType(setting.Type);

            foreach (var account in setting.Discounts)
            {
                // Discount accounts carry the discount they post for, so a source export with
                // three discount rows gives three DiscountGLExportAccount children in the same
                // order.
                var child = CreateGLExportAccount<DiscountGLExportAccount>(account);

                child.DiscountId = account.DiscountId;

                root.Discounts.Add(child);
            }

            foreach (var account in setting.Others)
            {
                var child = CreateGLExportAccount<OtherAccountGLExportAccount>(account);

                // "Other" accounts have no target id; their category comes from the source Type,
                // mapped through GetGLExportOtherAccountType.
                child.OtherAccountType = GetGLExportOtherAccountType(account.Type);

                root.Others.Add(child);
            }

            foreach (var account in setting.PettyAccounts)
            {
                var child = CreateGLExportAccount<PettyAccountGLExportAccount>(account);

                child.PettyAccountId = account.PettyAccountId;

                root.PettyAccounts.Add(child);
            }

            foreach (var account in setting.Promotions)
            {
                var child = CreateGLExportAccount<PromotionGLExportAccount>(account);

                child.PromotionId = account.PromotionId;

                root.Promotions.Add(child);
            }

            foreach (var account in setting.RevenueCenters)
            {
                var child = CreateGLExportAccount<RevenueCenterGLExportAccount>(account);

                child.RevenueCenterId = account.RevenueCenterId;

                root.RevenueCenters.Add(child);
            }

            foreach (var account in setting.Surcharges)
            {
                var child = CreateGLExportAccount<SurchargeGLExportAccount>(account);

                child.SurchargeId = account.SurchargeId;

                root.Surcharges.Add(child);
            }

            foreach (var account in setting.Taxes)
            {
                var child = CreateGLExportAccount<TaxGLExportAccount>(account);

                child.TaxId = account.TaxId;

                root.Taxes.Add(child);
            }

            foreach (var account in setting.Tenders)
            {
                var child = CreateGLExportAccount<TenderGLExportAccount>(account);

                child.TenderId = account.TenderId;

                root.Tenders.Add(child);
            }

            // The source list is TendersForEcommerce and the target list is TendersForECommerce.
            // The entries reuse TenderId, but they are a separate
            // TenderForECommerceGLExportAccount type, so they stay apart from the plain tender
            // accounts.
            foreach (var account in setting.TendersForEcommerce)
            {
                var child = CreateGLExportAccount<TenderForECommerceGLExportAccount>(account);

                child.TenderId = account.TenderId;

                root.TendersForECommerce.Add(child);
            }

            return root;
        }

        /// <summary>
        /// Shared by every account category above. The caller picks the concrete subtype T, which
        /// needs a parameterless constructor, and this method fills only the six fields common to
        /// all GL export accounts. Category-specific ids are left for the caller to set.
        /// </summary>
        private T CreateGLExportAccount<T>(Pos.GLExportAccount setting)
            where T : GLExportAccount, new()
        {
            // Uses the owned factory instead of the keyed one, so the Id is copied by hand below
            // rather than passed in.
            var result = CreateOwnedSettingsObject<T>();

            result.Class = setting.Class;
            result.CreditAccount = setting.CreditAccount;
            result.DebitAccount = setting.DebitAccount;
            // The account keeps the source's own Id, so accounts in different lists of one export
            // can share an Id value if the source has them that way.
            result.Id = setting.Id;
            result.Memo = setting.Memo;
            result.Name = setting.Name;

            return result;
        }

        /// <summary>
        /// Wraps every export of the source in a new GLExportOptions, keeping the source order. The
        /// options object is made with new rather than CreateOwnedSettingsObject, so whatever that
        /// factory does for other roots is not applied here.
        /// </summary>
        private GLExportOptions CreateGLExportOptions(Pos.GLExportOptions setting)
        {
            var options = new GLExportOptions();

            foreach (var account in setting.Exports)
            {
                options.Exports.Add(CreateGLExport(account));
            }

            return options;
        }

        /// <summary>
        /// Both the key and the set type come from the caller, which the source set does not
        /// supply. Items are keyed by their own Id, and each image id in an item becomes a keyed
        /// GraphicalDisplayImage. That image id is used both as the key and as ImageId.
        /// </summary>
        private GraphicalDisplayImageSet CreateGraphicalDisplayImageSet(Pos.GraphicalDisplayImageSet setting, GraphicalDisplayImageSetType type, int id)
        {
            var root = CreateKeyedSettingsObject<GraphicalDisplayImageSet>(id);

            root.OrderType = GetImageOrderType(setting.OrderType);
            root.Type = type;

            foreach (var item in setting.Items)
            {
                var value = CreateKeyedSettingsObject<GraphicalDisplayImageItem>(item.Id);

                value.DayPartId = item.DayPartId;

                // Duplicate image ids are not filtered: an item listing image 7 twice gets two
                // GraphicalDisplayImage children, both keyed 7.
                foreach (var image in item.ImageIds)
                {
                    var dx = CreateKeyedSettingsObject<GraphicalDisplayImage>(image);

                    dx.ImageId = image;

                    value.Images.Add(dx);
                }

                root.Items.Add(value);
            }

            return root;
        }

        private GraphicalDisplayOptions CreateGraphicalDisplayOptions(Pos.GraphicalDisplayOptions setting)
        {
            var result = CreateOwnedSettingsObject<GraphicalDisplayOptions>();

            // The two image sets get the fixed keys 1 and 2, with 1 for active and 2 for idle, so
            // they stay distinct in the target even though the source sets carry no ids.
            result.ActiveImages = CreateGraphicalDisplayImageSet(setting.ActiveImages, GraphicalDisplayImageSetType.Active, 1);
            result.IdleImageDisplayDuration = setting.IdleImageDisplayDuration;
            result.IdleImages = CreateGraphicalDisplayImageSet(setting.IdleImages, GraphicalDisplayImageSetType.Idle, 2);
            // The source property Enabled maps to IsEnabled on the target.
            result.IsEnabled = setting.Enabled;
            result.Left = setting.Left;
            result.SuggestIdealOrder = setting.SuggestIdealOrder;
            result.Top = setting.Top;

            return result;
        }

        /// <summary>
        /// Generic so that different message subtypes can share one copy routine. The result is
        /// built with new T() and not an owned or keyed factory, so it gets no Id or ownership
        /// setup here; the caller decides where it goes.
        /// </summary>
        private T CreateGuestCheckMessage<T>(Pos.GuestCheckMessage setting)
            where T : GuestCheckMessage, new()
        {
            T result = new T();

            result.Alignment = GetHorizontalAlignment(setting.Alignment);
            result.IsEnabled = setting.IsEnabled;
            result.Message = setting.Message;

            return result;
        }

        /// <summary>
        /// Copies the zero-count flag and the mapped counting method, then turns each item-group
        /// allocation into a keyed child that carries its Factor and ItemGroupId.
        /// </summary>
        private GuestCountOptions CreateGuestCountOptions(Pos.GuestCountOptions setting)
        {
            var result = CreateOwnedSettingsObject<GuestCountOptions>();

            result.AllowZeroGuestCount = setting.AllowZeroGuestCount;
            result.GuestCountMethod = GetGuestCountMethod(setting.GuestCountMethod);

            foreach (var item in setting.ItemGroupAllocations)
            {
                var value = CreateKeyedSettingsObject<ItemGroupAllocation>(item.Id);

                value.Factor = item.Factor;
                value.ItemGroupId = item.ItemGroupId;

                result.ItemGroupAllocations.Add(value);
            }

            return result;
        }

        /// <summary>
        /// A plain field-for-field copy of the four access settings into an owned options object.
        /// No value is checked or changed.
        /// </summary>
        private InCommPrepaidItemOptions CreateInCommPrepaidItemOptions(Pos.InCommPrepaidItemOptions settings)
        {
            var options = CreateOwnedSettingsObject<InCommPrepaidItemOptions>();

            options.AccessId = settings.AccessId;
            options.PrivateAccessKey = settings.PrivateAccessKey;
            options.RetailerName = settings.RetailerName;
            options.StoreId = settings.StoreId;

            return options;
        }

        /// <summary>
        /// Integration type and configuration are passed through unchanged; the named factory takes
        /// the identifying fields from the source.
        /// </summary>
        internal Integration CreateIntegration(Pos.Integration setting)
        {
            Integration result = CreateNamedSettingsObject<Integration>(setting);

            result.IntegrationType = setting.IntegrationType;
            result.Configuration = setting.Configuration;

            return result;
        }

        /// <summary>
        /// Maps a full menu item. Scalar fields are copied, enum-like values go through Get
        /// helpers, colors go through CreateColor or CreateColorNull, and optional ids such as
        /// ModifierTierId go through GetNullableValue with 0 as the second argument. After that,
        /// each nested collection becomes a list of keyed children.
        /// </summary>
        internal Item CreateItem(Pos.Item setting)
        {
            var item = CreateNamedSettingsObject<Item>(setting);
            item.AllowAutoCombo = setting.AllowAutoCombo;
            item.LimitByDestination = setting.LimitByDestination;
            // The item's own alternate name: the location's property gives Name when none is set.
            item.AlternateKitchenName = setting.AlternateKitchenName == setting.Name ? null : setting.AlternateKitchenName;
            item.AskName = setting.AskName;
            item.AskPrice = setting.AskPrice;
            item.AvailableSelectDates = setting.AvailableSelectDates;
            item.AvailableSelectDays = setting.AvailableSelectDays;
            item.BlinkInKitchen = setting.BlinkInKitchen;
            item.ClearsAllOtherModifiers = setting.ClearsAllOtherModifiers;
            item.Cost = setting.Cost;
            item.DaysAvailable = GetDays(setting.DaysAvailable);
            item.Description = setting.Description;
            item.DiscountId = setting.DiscountId;
            item.FreeModifierSubstitutionLimit = setting.FreeModifierSubstitutionLimit;
            item.GiftCardItemType = GetGiftCardItemType(setting.GiftCardItemType);
            item.IsActive = setting.Active;
            item.IsExceptionMod = setting.IsExceptionMod;
            item.IsQuantityCounted = setting.IsQuantityCounted;
            // Background color uses CreateColorNull while the text color uses CreateColor, so the
            // two colors follow different conversion paths.
            item.KitchenBackgroundColor = CreateColorNull(setting.KitchenBackgroundColor);
            item.KitchenColor = CreateColor(setting.KitchenColor);
            item.ModifierRouting = GetModifierRoutingOptions(setting.ModifierRouting);
            item.ModifierTierId = GetNullableValue(setting.ModifierTierId, 0);
            item.ModifierWeight = setting.ModifierWeight;
            item.NonRevenueItem = setting.NonRevenueItem;
            item.Plu = setting.Plu;
            item.PrepaidItemType = GetPrepaidItemType(setting.PrepaidItemType);
            item.Price = setting.Price;
            item.PriceLevelId = GetNullableValue(setting.PriceLevelId, 0);
            item.PricePer = GetPricePer(setting.PricePer);
            item.PrinterGroupId = GetNullableValue(setting.PrinterGroupId, 0);
            item.RevenueCenterId = setting.RevenueCenterId;
            item.RestrictComboBreak = setting.RestrictComboBreak;
            item.SortPriority = setting.SortPriority;
            item.TareId = GetNullableValue(setting.TareId, 0);
            item.Type = GetItemType(setting.ItemType);
            item.UnitName = setting.UnitName;
            item.UnitPrecision = setting.UnitPrecision;
            item.VideoGroupId = GetNullableValue(setting.VideoGroupId, 0);
            item.AlternateId = setting.AlternateId;

            // Availability dates are copied only when the range object exists and at least one end
            // differs from DateTime.MinValue. If both are MinValue, the target dates are left
            // untouched. If only End is set, both fields are still copied, so Start arrives as
            // DateTime.MinValue.
            if (setting.DatesAvailable != null)
            {
                if (setting.DatesAvailable.End != DateTime.MinValue || setting.DatesAvailable.Start != DateTime.MinValue)
                {
                    item.AvailableEndDate = setting.DatesAvailable.End;
                    item.AvailableStartDate = setting.DatesAvailable.Start;
                }
            }

            foreach (var allocation in setting.BrandAllocations)
            {
                var value = CreateKeyedSettingsObject<ItemBrandAllocation>(allocation.Id);

                value.BrandId = allocation.BrandId;
                value.Weight = allocation.Weight;

                item.BrandAllocations.Add(value);
            }

            foreach (var pricing in setting.ModifierCodesPricing)
            {
                var value = CreateKeyedSettingsObject<ItemModifierCodePricing>(pricing.Id);

                value.ModifierCodeId = pricing.ModifierCodeId;
                value.Price = pricing.Price;

                item.ModifierCodesPricing.Add(value);
            }

            foreach (var price in setting.ChildPrices)
            {
                var value = CreateKeyedSettingsObject<ItemChildPrice>(price.Id);

                value.ChildPriceId = price.ChildPriceId;
                value.Price = price.Price;

                item.ChildPrices.Add(value);
            }

            foreach (var field in setting.CustomFields)
            {
                var value = CreateKeyedSettingsObject<CustomField>(field.Id);

                value.FieldName = field.FieldName;
                value.Value = field.Value;

                item.CustomFields.Add(value);
            }

            // Composite components nest two levels. Each component gets its own keyed list of
            // selectable items and of panels, and each panel's ScreenId goes through
            // GetNullableValue like the item-level panels below.
            foreach (var component in setting.Components)
            {
                var value = CreateKeyedSettingsObject<ItemCompositeComponent>(component.Id);

                value.ItemGroupId = GetNullableValue(component.ItemGroupId, 0);
                value.Name = component.Name;
                value.OverridePrice = component.OverridePrice;
                value.Price = component.Price;
                value.RollupPrice = component.RollupPrice;

                foreach (var subitem in component.Items)
                {
                    var sx = CreateKeyedSettingsObject<ItemCompositeComponentItem>(subitem.Id);

                    sx.IsDefault = subitem.IsDefault;
                    sx.ItemId = subitem.ItemId;
                    sx.OverridePrice = subitem.OverridePrice;
                    sx.Price = subitem.Price;

                    value.Items.Add(sx);
                }

                foreach (var panel in component.Panels)
                {
                    var vx = CreateKeyedSettingsObject<ItemCompositeComponentPanel>(panel.Id);

                    vx.PanelId = panel.PanelId;
                    vx.ScreenId = GetNullableValue(panel.ScreenId, 0);

                    value.Panels.Add(vx);
                }

                item.Components.Add(value);
            }

            // Included modifiers carry the placement and printing flags along with the item and
            // modifier group ids, one keyed entry per source entry.
            foreach (var modifier in setting.IncludedModifiers)
            {
                var value = CreateKeyedSettingsObject<ItemIncludedModifier>(modifier.Id);

                value.AutomaticallyAdd = modifier.AutomaticallyAdd;
                value.IsIncluded = modifier.IsIncluded;
                value.ItemId = modifier.ItemId;
                value.ModifierGroupId = modifier.ModifierGroupId;
                value.PrintInKitchen = modifier.PrintInKitchen;
                value.Position = modifier.Position;
                value.Plain = modifier.Plain;

                item.IncludedModifiers.Add(value);
            }

            foreach (var ingredient in setting.Ingredients)
            {
                var value = CreateKeyedSettingsObject<ItemIngredient>(ingredient.Id);

                value.ItemId = ingredient.ItemId;
                value.Position = ingredient.Position;

                item.Ingredients.Add(value);
            }

            foreach (var group in setting.ModifierGroups)
            {
                var value = CreateKeyedSettingsObject<ItemModifierGroup>(group.Id);

                value.ModifierGroupId = group.ModifierGroupId;
                value.Position = group.Position;

                item.ModifierGroups.Add(value);
            }

            foreach (var panel in setting.ModifyPanels)
            {
                var value = CreateKeyedSettingsObject<ItemModifyPanel>(panel.Id);

                value.PanelId = panel.PanelId;
                value.ScreenId = GetNullableValue(panel.ScreenId, 0);

                item.ModifyPanels.Add(value);
            }

            foreach (var panel in setting.SelectionPanels)
            {
                var value = CreateKeyedSettingsObject<ItemSelectionPanel>(panel.Id);

                value.PanelId = panel.PanelId;
                value.ScreenId = GetNullableValue(panel.ScreenId, 0);

                item.SelectionPanels.Add(value);
            }

            foreach (var sku in setting.Skus)
            {
                var value = CreateKeyedSettingsObject<ItemSku>(sku.Id);

                value.Sku = sku.Sku;

                item.Skus.Add(value);
            }

            // Taxes and destinations are plain id lists in the source, so each id is used both as
            // the child's key and as its TaxId or DestinationId. A duplicate id yields two
            // children with the same key.
            foreach (var taxId in setting.TaxIds)
            {
                var value = CreateKeyedSettingsObject<ItemTax>(taxId);

                value.TaxId = taxId;

                item.Taxes.Add(value);
            }

            foreach (var destinationId in setting.ValidDestinationIds)
            {
                var value = CreateKeyedSettingsObject<ItemDestination>(destinationId);

                value.DestinationId = destinationId;

                item.ValidDestinations.Add(value);
            }

            return item;
        }

        /// <summary>
        /// The source ExternalId becomes AlternateId on the target. Each member item id is used
        /// both as the key and as ItemId of an ItemGroupItem.
        /// </summary>
        internal ItemGroup CreateItemGroup(Pos.ItemGroup setting)
        {
            ItemGroup value = CreateNamedSettingsObject<ItemGroup>(setting);

            value.AlternateId = setting.ExternalId;

            foreach (var itemId in setting.ItemIds)
            {
                var entry = CreateKeyedSettingsObject<ItemGroupItem>(itemId);

                entry.ItemId = itemId;

                value.Items.Add(entry);
            }

            return value;
        }

        /// <summary>
        /// ProcessChildList runs the lambda over the source sizes, and its result replaces
        /// ItemSizes as a whole, not adding to an existing list.
        /// </summary>
        internal ItemSizeGroup CreateItemSizeGroup(Pos.ItemSizeGroup setting)
        {
            ItemSizeGroup result = CreateNamedSettingsObject<ItemSizeGroup>(setting);

            result.ItemSizes = ProcessChildList(setting.ItemSizes, i =>
            {
                ItemSize sizes = CreateKeyedSettingsObject<ItemSize>(i.Id);
                sizes.ItemId = i.ItemId;
                sizes.Size = i.Size;

                return sizes;
            });

            return result;
        }

        /// <summary>
        /// Maps a job's permissions and defaults. Most flags are copied one to one, and optional
        /// screen, lane, destination and section ids go through GetNullableValue with 0 as the
        /// second argument.
        /// </summary>
        internal Job CreateJob(Pos.Job setting)
        {
            Job result = CreateNamedSettingsObject<Job>(setting);

            result.AlternateId = setting.AlternateId;
            result.AllowAddItem = setting.AllowAddItem;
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
            result.CheckoutRequiresApproval = setting.CheckoutRequiresApproval;
            result.ClockedInDiscountId = setting.ClockedInDiscountId;
            result.ClockedOutDiscountId = setting.ClockedOutDiscountId;
            result.ClockInAutomatically = setting.ClockInAutomatically;
            result.ClockInRequiresApproval = setting.ClockInRequiresApproval;
            result.ClockOutRequiresApproval = setting.ClockOutRequiresApproval;
            result.DeclareTips = setting.DeclareTips;
            result.DefaultScreenId = GetNullableValue(setting.DefaultScreenId, 0);
            result.DefaultSecurityLevelId = setting.DefaultSecurityLevelId;
            result.DisplayColor = CreateColor(setting.DisplayColor);
            result.ExcludeOnSalesAndLaborReports = setting.ExcludeOnSalesAndLaborReports;
            result.ExemptFromLaborSchedule = setting.ExemptFromLaborSchedule;
            result.ExportCode = setting.ExportCode;
            result.GroupItemsBySeat = setting.GroupItemsBySeat;
            result.IsBartender = setting.IsBartender;
            result.IsDeliveryDispatcher = setting.IsDeliveryDispatcher;
            result.IsDeliveryDriver = setting.IsDeliveryDriver;
            result.IsHostess = setting.IsHostess;
            result.ItemLookup = setting.ItemLookup;
            result.LaneId = GetNullableValue(setting.LaneId, 0);
            result.LimitedDestinationId = GetNullableValue(setting.LimitedDestinationId, 0);
            result.LimitShiftBreakTypes = setting.LimitShiftBreakTypes;
            result.LocationType = GetLocationType(setting.LocationType);
            result.MaximumDailyDiscountAmount = setting.MaximumDailyDiscountAmount;
            result.MaximumDailyDiscountCount = setting.MaximumDailyDiscountCount;
            result.NoCashTransactions = setting.NoCashTransactions;
            result.OrderEntry = setting.OrderEntry;
            result.OrderScreenId = GetNullableValue(setting.OrderScreenId, 0);
            result.RequireTipReporting = setting.RequireTipReporting;
            result.SectionId = GetNullableValue(setting.SectionId, 0);
            result.SelfBanking = setting.SelfBanking;
            result.SelfVoid = setting.SelfVoid;
            result.Tabs = setting.Tabs;
            result.Training = setting.Training;
            result.IndicateTrainingModeOnKitchenChits = setting.IndicateTrainingModeOnKitchenChits;

            // Each menu is keyed by its source Id. Only the time of day of StartTime is kept: a
            // start of 14:30 on any date becomes the TimeSpan 14:30:00, and default(TimeSpan) is
            // zero.
            result.Menus = ProcessChildList(setting.Menus, i =>
            {
                JobMenu menu = CreateKeyedSettingsObject<JobMenu>(i.Id);

                menu.MenuId = i.MenuId;
                menu.StartTime = GetNullableValue(i.StartTime.TimeOfDay, default(TimeSpan));
                menu.Days = GetDays(i.Days);

                return menu;
            });

            // ShiftBreakTypes is given a new list only when the source has at least one id. With
            // none, the property keeps whatever value the new Job already had.
            if (setting.ShiftBreakTypeIds.Count > 0)
            {
                result.ShiftBreakTypes = new List<JobShiftBreakType>();
                foreach (int shiftBreakTypeId in setting.ShiftBreakTypeIds)
                {
                    // The shift break type id is used both as the entry's key and as
                    // ShiftBreakTypeId.
                    JobShiftBreakType breakType = CreateKeyedSettingsObject<JobShiftBreakType>(shiftBreakTypeId);

                    breakType.ShiftBreakTypeId = shiftBreakTypeId;

                    result.ShiftBreakTypes.Add(breakType);
                }
            }

            result.SuppressBarcodesOnReceipts = setting.SuppressBarcodesOnReceipts;

            foreach (var scheduleItem in setting?.DefaultScreenScheduleItems)
            {
                // Each schedule item is built by CreateDefaultScreenScheduleItem and appended in
                // source order.
                var newItem = CreateDefaultScreenScheduleItem(scheduleItem);
                result.DefaultScreenScheduleItems.Add(newItem);
            }

            return result;
        }

        /// <summary>
        /// Only the mapped shortcut type is added to the identifying fields set by the named
        /// factory.
        /// </summary>
        internal KeyboardShortcut CreateKeyboardShortcut(Pos.KeyboardShortcut setting)
        {
            KeyboardShortcut value = CreateNamedSettingsObject<KeyboardShortcut>(setting);

            value.Type = GetKeyboardShortcutType(setting.Type);

            return value;
        }

        /// <summary>
        /// The common path for every keyed child in these mappers. It starts from an owned object
        /// and then sets the key and the deleted flag. Every call shown here leaves isDeleted at
        /// its default false, so all mapped children arrive as not deleted.
        /// </summary>
        private T CreateKeyedSettingsObject<T>(int id, bool isDeleted = false)
            where T : KeyedSettingsObject, new()
        {
            var result = CreateOwnedSettingsObject<T>();

            result.Id = id;
            result.IsDeleted = isDeleted;

            return result;
        }

        /// <summary>
        /// Copies the active flag, display text and quantity, then adds one keyed KeyIngredientItem
        /// per item id. Each id is both the key and ItemId.
        /// </summary>
        internal KeyIngredient CreateKeyIngredient(Pos.KeyIngredient setting)
        {
            KeyIngredient keyIngredient = CreateNamedSettingsObject<KeyIngredient>(setting);

            keyIngredient.IsActive = setting.IsActive;
            keyIngredient.DisplayText = setting.DisplayText;
            keyIngredient.Quantity = setting.Quantity;

            foreach (int id in setting.ItemIds)
            {
                KeyIngredientItem item = CreateKeyedSettingsObject<KeyIngredientItem>(id);

                item.ItemId = id;

                keyIngredient.Items.Add(item);
            }

            return keyIngredient;
        }

        /// <summary>
        /// The summary grid size, text height and screen share are copied as numbers with no range
        /// check. Each summary cell keeps its Row, Column and KeyIngredientId. The five colors are
        /// converted after the cells, which does not depend on that order.
        /// </summary>
        public KitchenKeyIngredientSummary CreateKitchenKeyIngredientSummary(Pos.KitchenKeyIngredientSummary setting)
        {
            var value = CreateNamedSettingsObject<KitchenKeyIngredientSummary>(setting);

            value.KeyIngredientSummaryColumns = setting.KeyIngredientSummaryColumns;
            value.KeyIngredientSummaryDisplayLocation = GetKeyIngredientSummaryDisplayLocation(setting.KeyIngredientSummaryDisplayLocation);
            value.KeyIngredientSummaryTextHeightPercentage = setting.KeyIngredientSummaryTextHeightPercentage;
            value.KeyIngredientSummaryRows = setting.KeyIngredientSummaryRows;
            value.ShowEmptyBin = setting.ShowEmptyBin;
            value.KeyIngredientSummaryScreenPercentage = setting.KeyIngredientSummaryScreenPercentage;

            foreach (var keyIngredientSummary in setting.KeyIngredientSummaries)
            {
                var item = CreateKeyedSettingsObject<KeyIngredientSummary>(keyIngredientSummary.Id);

                item.Column = keyIngredientSummary.Column;
                item.KeyIngredientId = keyIngredientSummary.KeyIngredientId;
                item.Row = keyIngredientSummary.Row;

                value.KeyIngredientSummaries.Add(item);
            }

            value.KeyIngredientSummaryBorderColor = CreateColor(setting.KeyIngredientSummaryBorderColor);
            value.KeyIngredientSummaryCountBackgroundColor = CreateColor(setting.KeyIngredientSummaryCountBackgroundColor);
            value.KeyIngredientSummaryCountColor = CreateColor(setting.KeyIngredientSummaryCountColor);
            value.KeyIngredientSummaryTextBackgroundColor = CreateColor(setting.KeyIngredientSummaryTextBackgroundColor);
            value.KeyIngredientSummaryTextColor = CreateColor(setting.KeyIngredientSummaryTextColor);

            return value;
        }

        /// <summary>
        /// The serial settings BaudRate and ComPort are copied as is, while parity and keypad type
        /// go through their own Get helpers. Each key mapping keeps its Key and gets a mapped
        /// kitchen behavior.
        /// </summary>
        internal KitchenKeypad CreateKitchenKeypad(Pos.KitchenKeypad setting)
        {
            KitchenKeypad kitchenKeypad = CreateNamedSettingsObject<KitchenKeypad>(setting);

            kitchenKeypad.BaudRate = setting.BaudRate;
            kitchenKeypad.ComPort = setting.ComPort;
            kitchenKeypad.Parity = GetKitchenKeypadParity(setting.Parity);
            kitchenKeypad.Type = GetKeypadType(setting.Type);

            foreach (Pos.KeyBehaviorMap keyBehaviorMap in setting.KeyBehaviorMaps)
            {
                KitchenKeypadKeyBehaviorMap item = CreateKeyedSettingsObject<KitchenKeypadKeyBehaviorMap>(keyBehaviorMap.Id);

                item.Key = keyBehaviorMap.Key;
                item.Behavior = GetKitchenBehavior(keyBehaviorMap.Behavior);

                kitchenKeypad.KeyBehaviorMaps.Add(item);
            }

            return kitchenKeypad;
        }

        /// <summary>
        /// The kitchen options are merged from two sources. setting supplies the core flags and the
        /// sounds, and externalKitchenSetting supplies the external kitchen block.
        /// </summary>
        internal KitchenOptions CreateKitchenOptions(Pos.KitchenOptions setting, Pos.ExternalKitchenOptions externalKitchenSetting, Pos.Destinations destinations)
        {
            // Built with the owned factory. Flags and sounds come from setting, while the external
            // kitchen block is built from externalKitchenSetting by CreateExternalKitchenOptions.
            KitchenOptions result = CreateOwnedSettingsObject<KitchenOptions>();

            result.CanBumpUnsentOrders = setting.CanBumpUnsentOrders;
            result.ConsolidateLikeItems = setting.ConsolidateLikeItems;
            result.ConsolidateLikeModifierCodes = setting.ConsolidateLikeModifierCodes;
            result.ExternalKitchen = CreateExternalKitchenOptions(externalKitchenSetting);

            // Each sound is keyed by its source Id. It carries a trigger mapped through
            // GetTriggerPromptType and two limit flags, and below each flag sits the matching list
            // of allowed destinations or displays.
            foreach (Pos.KitchenSound kitchenSound in setting.KitchenSounds)
            {
                KitchenSound item = CreateKeyedSettingsObject<KitchenSound>(kitchenSound.Id);

                item.DestinationId = kitchenSound.DestinationId;
                item.Name = kitchenSound.Name;
                item.Enabled = kitchenSound.Enabled;
                item.SoundId = kitchenSound.SoundId;
                item.Trigger = GetTriggerPromptType(kitchenSound.Trigger);
                item.LimitDestinations = kitchenSound.LimitDestinations;
                item.LimitKitchenDisplays = kitchenSound.LimitKitchenDisplays;

                foreach (Pos.KitchenSoundDestination soundDestination in kitchenSound.ValidDestinations)
                {
                    KitchenSoundDestination subItem = CreateKeyedSettingsObject<KitchenSoundDestination>(soundDestination.Id);

                    // The source destination entry's own Id is used both as the key and as
                    // DestinationId; no separate destination field is read.
                    subItem.DestinationId = soundDestination.Id;

                    item.ValidDestinations.Add(subItem);
                }

                foreach (Pos.KitchenSoundTerminal soundTerminal in kitchenSound.ValidTerminalIds)
                {
                    KitchenSoundKitchenDisplay subItem = CreateKeyedSettingsObject<KitchenSoundKitchenDisplay>(soundTerminal.Id);

                    // In the same way, each terminal entry's Id becomes both the key and
                    // TerminalId of a KitchenSoundKitchenDisplay.
                    subItem.TerminalId = soundTerminal.Id;

                    item.ValidTerminalIds.Add(subItem);
                }

                result.KitchenSounds.Add(item);
            }

            result.PrioritizeExpediterOnlyOrders = setting.PrioritizeExpediterOnlyOrders;
            result.PrioritizeSubsequentItems = GetPrioritizeSubsequentItems(setting.PrioritizeSubsequentItems);
            result.PrioritizeSubsequentSends = setting.PrioritizeSubsequentSends;
            result.ShowUnsentOrders = setting.ShowUnsentOrders;
            result.SubsequentSendTextIndication = setting.SubsequentSendTextIndication;
            result.UseItemColors = setting.UseItemColors;
            result.RearrangeOutOfSequenceOrdersOnExpo = setting.RearrangeOutOfSequenceOrdersOnExpo;
            result.VisuallyIdentifyOutOfSequenceOrdersOnExpo = setting.VisuallyIdentifyOutOfSequenceOrdersOnExpo;
            // Order sequencing goes through GetOrderSequencing; the ordering flags above it are
            // copied directly.
            result.OrderSequencing = GetOrderSequencing(setting.OrderSequencing);
            // CreateKitchenViewCondition is shared by both conditions, and its result is cast to
            // the specific condition type. If the returned object is not of that type, the cast
            // throws InvalidCastException at run time.
            result.AdditionalVehiclesOutOfOrderViewCondition = (AdditionalVehiclesOutOfOrderCondition)CreateKitchenViewCondition(setting.AdditionalVehiclesOutOfOrderViewCondition);
            result.FirstVehicleOutOfOrderViewCondition = (FirstVehicleOutOfOrderCondition)CreateKitchenViewCondition(setting.FirstVehicleOutOfOrderViewCondition);

            return result;
        }
    }
}
