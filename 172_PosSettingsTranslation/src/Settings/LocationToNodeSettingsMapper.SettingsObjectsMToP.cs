/*
 * Converts the Pos source settings objects of a location into the node settings model. Each Create
 * method maps one kind of source object, and the parent methods call the child ones, so a single
 * call builds a whole subtree. Every target object starts from one of three factories. Keyed
 * objects get only an id. Named objects add a name and the deleted flag. Owned objects get the
 * mapper's shared _ownerId. Enum-like values go through Get* converters, and optional ids and
 * dates go through GetNullableValue with a type-matched default. Child collections are rebuilt by
 * looping over the source children and appending a freshly keyed object for each one.
 */
using System;

namespace Pos.Settings.Translation.Settings
{
    /// <summary>
    /// Capable of translating a <see cref="Pos.LocationSettings"/> to a <see cref="NodeSettings"/> set of objects.
    /// </summary>
    public partial class LocationToNodeSettingsMapper
    {
        /// <summary>
        /// Builds a named ModifierGroup, copies its scalar options, then rebuilds its Items and
        /// PriceTiers collections in source order by appending one new keyed child per source
        /// entry.
        /// </summary>
        internal ModifierGroup CreateModifierGroup(Pos.ModifierGroup setting)
        {
            var value = CreateNamedSettingsObject<ModifierGroup>(setting);

            value.AllowSubstitutionAcrossGroups = setting.AllowSubstitutionAcrossGroups;
            value.DisplayName = setting.DisplayName;
            // Free, Maximum and Minimum are narrowed to byte. If the source is a wider integer and
            // overflow checking is off, only the low 8 bits survive, so 300 would become 44.
            value.Free = (byte)setting.Free;
            value.IsFlowRequired = setting.FlowRequired;
            value.Maximum = (byte)setting.Maximum;
            value.Minimum = (byte)setting.Minimum;
            value.UseTieredPricing = setting.UseTieredPricing;

            // Translate the Child Items
            foreach (var item in setting.Items)
            {
                // Each child gets only the source Id through CreateKeyedSettingsObject. No name or
                // deleted flag is passed for items, unlike the group itself.
                var m = CreateKeyedSettingsObject<ModifierGroupItem>(item.Id);
                m.BackgroundColor = CreateColorNull(item.BackgroundColor);
                m.ButtonStyle = GetButtonStyle(item.ButtonStyle);
                m.ItemId = item.ItemId;
                m.Position = item.Position;
                m.Price = item.Price;
                m.PriceMethod = GetPriceMethod(item.PriceMethod);
                m.TextColor = CreateColorNull(item.TextColor);
                value.Items.Add(m);
            }

            // Translate the Child Price Tiers
            foreach (var tier in setting.PriceTiers)
            {
                // Each tier's Count and Price are copied unchanged, and the tiers keep the order
                // in which the source enumerates them.
                var priceTier = CreateKeyedSettingsObject<ModifierGroupPriceTier>(tier.Id);
                priceTier.Count = tier.Count;
                priceTier.Price = tier.Price;
                value.PriceTiers.Add(priceTier);
            }

            return value;
        }

        /// <summary>
        /// Builds a named ModifierTier and copies only Level on top of the id, name and deleted
        /// flag.
        /// </summary>
        internal ModifierTier CreateModifierTier(Pos.ModifierTier setting)
        {
            var value = CreateNamedSettingsObject<ModifierTier>(setting);
            value.Level = setting.Level;
            return value;
        }

        /// <summary>
        /// Lets any SettingsObjectBase source be passed directly. Its Id, Name and IsDeleted feed
        /// the overload below, so all three come from the source.
        /// </summary>
        private T CreateNamedSettingsObject<T>(Pos.SettingsObjectBase settingsObjectBase) where T : NamedSettingsObject, new()
        {
            return CreateNamedSettingsObject<T>(settingsObjectBase.Id, settingsObjectBase.Name, settingsObjectBase.IsDeleted);
        }

        /// <summary>
        /// Builds the keyed object first, passing the id and the deleted flag, and then sets Name.
        /// Callers without a source object fall back to isDeleted = false.
        /// </summary>
        private T CreateNamedSettingsObject<T>(int id, string name, bool isDeleted = false) where T : NamedSettingsObject, new()
        {
            var value = CreateKeyedSettingsObject<T>(id, isDeleted);
            value.Name = name;
            return value;
        }

        /// <summary>
        /// Maps one alternate menu. It is used for both the online and the in-store alternate menu
        /// lists of CreateOnlineOrderingOptions.
        /// </summary>
        private OnlineOrderingAlternateMenu CreateOnlineOrderingAlternateMenu(Pos.OnlineOrderingAlternateMenu setting)
        {
            var value = CreateKeyedSettingsObject<OnlineOrderingAlternateMenu>(setting.Id);
            value.Days = GetDays(setting.Days);
            // TimeOfDay drops the date part, so a source value of 14:30 on any day becomes a
            // TimeSpan of 14:30:00. The same happens to StartTime below.
            value.EndTime = setting.EndTime.TimeOfDay;
            value.MenuId = setting.MenuId;
            value.StartTime = setting.StartTime.TimeOfDay;
            value.TimeType = GetOnlineOrderingAlternateMenuTimeType(setting.TimeType);
            return value;
        }

        /// <summary>
        /// Maps one destination. Both the online and the in-store destination lists of
        /// CreateOnlineOrderingOptions use it.
        /// </summary>
        private OnlineOrderingDestination CreateOnlineOrderingDestination(Pos.OnlineOrderingDestination setting)
        {
            var value = CreateKeyedSettingsObject<OnlineOrderingDestination>(setting.Id);

            value.DestinationId = setting.DestinationId;
            value.Instructions = setting.Instructions;
            value.IsDefault = setting.IsDefault;

            return value;
        }

        /// <summary>
        /// Builds the owned online ordering options by copying the scalars first. It then fills
        /// five child collections: alternate menus, destinations, their in-store counterparts, and
        /// modifier codes.
        /// </summary>
        internal OnlineOrderingOptions CreateOnlineOrderingOptions(Pos.OnlineOrderingOptions setting)
        {
            var value = CreateOwnedSettingsObject<OnlineOrderingOptions>();
            value.AcceptOrdersWhenMasterOffline = setting.AcceptOrdersWhenMasterOffline;
            value.AllowItemNotes = setting.AllowItemNotes;
            value.AllowMultipleModifierCodesPerItem = setting.AllowMultipleModCodesPerItem;
            value.AllowTips = setting.AllowTips;
            value.CancelOrderEnabled = setting.CancelOrderEnabled;
            value.CustomerRequired = setting.CustomerRequired;
            // default(TimeSpan) is zero, which is midnight, so a source cutoff at 00:00 equals the
            // default that is handed to GetNullableValue.
            value.DailyCutoffTime = GetNullableValue(setting.DailyCutoffTime.TimeOfDay, default(TimeSpan));
            value.EnforceDailyCutoffTime = setting.EnforceDailyCutoffTime;
            value.IngredientModifierCodesEnabled = setting.IngredientModifierCodesEnabled;
            // InStoreMenuId, MenuId and SectionId all pass 0 as the default value to
            // GetNullableValue.
            value.InStoreMenuId = GetNullableValue(setting.InStoreMenuId, 0);
            value.IsVisible = setting.Visible;
            value.ItemPriceStringFormat = setting.ItemPriceStringFormat;
            value.MenuId = GetNullableValue(setting.MenuId, 0);
            value.MobileSkin = setting.MobileSkin;
            value.OrderPrepaymentType = GetOrderPrepaymentType(setting.OrderPrePaymentType);
            // Narrowed to byte like the modifier group limits. A wider source value above 255
            // would lose its high bits when overflow checking is off.
            value.PickupTimeIncrement = (byte)setting.PickupTimeIncrement;
            value.SectionId = GetNullableValue(setting.SectionId, 0);
            value.ShowDeclinedPaymentDetails = setting.ShowDeclinedPaymentDetails;
            value.SuggestIdealOrder = setting.SuggestIdealOrder;
            value.SuggestedTipPercent1 = setting.SuggestedTipPercent1;
            value.SuggestedTipPercent2 = setting.SuggestedTipPercent2;
            value.SuggestedTipPercent3 = setting.SuggestedTipPercent3;

            // The online and in-store lists run the same mappers but land in separate target
            // collections. A source menu appears only in the list whose source collection contains
            // it.
            foreach (var alternateMenuSetting in setting.AlternateMenus)
            {
                var alternateMenu = CreateOnlineOrderingAlternateMenu(alternateMenuSetting);
                value.AlternateMenus.Add(alternateMenu);
            }

            foreach (var destinationSetting in setting.Destinations)
            {
                var destination = CreateOnlineOrderingDestination(destinationSetting);
                value.Destinations.Add(destination);
            }

            foreach (var inStoreAlternateMenuSetting in setting.InStoreAlternateMenus)
            {
                var alternateMenu = CreateOnlineOrderingAlternateMenu(inStoreAlternateMenuSetting);
                value.InStoreAlternateMenus.Add(alternateMenu);
            }

            foreach (var destinationSetting in setting.InStoreDestinations)
            {
                var destination = CreateOnlineOrderingDestination(destinationSetting);
                value.InStoreDestinations.Add(destination);
            }

            foreach (var modifierCodeSetting in setting.ModifierCodes)
            {
                // Modifier codes are built inline as keyed objects rather than through a helper.
                var modifierCode = CreateKeyedSettingsObject<OnlineOrderingModifierCode>(modifierCodeSetting.Id);
                modifierCode.ModifierCodeId = modifierCodeSetting.ModifierCodeId;
                // Position is narrowed to short. An int source value such as 40000 would wrap to
                // -25536 when overflow checking is off.
                modifierCode.Position = (short)modifierCodeSetting.Position;
                value.ModifierCodes.Add(modifierCode);
            }

            return value;
        }

        /// <summary>
        /// Builds owned paging options, converting Handshake, InterfaceType, Parity and Type
        /// through their converters while the address, port, baud rate and terminal fields are
        /// copied as they are.
        /// </summary>
        private OnPremisePagingOptions CreateOnPremisePagingOptions(Pos.OnPremisePagingOptions setting)
        {
            var value = CreateOwnedSettingsObject<OnPremisePagingOptions>();

            value.BaudRate = setting.BaudRate;
            value.ComPort = setting.ComPort;
            value.Handshake = GetOnPremisePagingHandshake(setting.Handshake);
            value.InterfaceType = GetOnPremisePagingInterface(setting.InterfaceType);
            value.IPAddress = setting.IPAddress;
            value.IPPort = setting.IPPort;
            value.Parity = GetOnPremisePagingParity(setting.Parity);
            value.TerminalId = setting.TerminalId;
            value.Type = GetOnPremisePagingType(setting.Type);

            return value;
        }

        /// <summary>
        /// Builds owned drive-thru timer options. IpPort and TerminalId pass through
        /// GetNullableValue with 0 as the default.
        /// </summary>
        private DriveThruTimerOptions CreateDriveThruTimerOptions(Pos.DriveThruTimerOptions setting)
        {
            var value = CreateOwnedSettingsObject<DriveThruTimerOptions>();

            value.InterfaceType = GetDriveThruTimerInterfaceType(setting.InterfaceType);
            value.IpAddress = setting.IpAddress;
            value.IpPort = GetNullableValue(setting.IpPort, 0);
            value.Model = GetDriveThruTimerModel(setting.Model);
            value.TerminalId = GetNullableValue(setting.TerminalId, 0);

            return value;
        }

        /// <summary>
        /// Builds owned order confirmation options. All three email template ids share the same 0
        /// default passed to GetNullableValue.
        /// </summary>
        private OrderConfirmationOptions CreateOrderConfirmationOptions(Pos.OrderConfirmationOptions setting)
        {
            var value = CreateOwnedSettingsObject<OrderConfirmationOptions>();

            value.CancellationEmailTemplateId = GetNullableValue(setting.CancellationEmailTemplateId, 0);
            value.EmailTemplateId = GetNullableValue(setting.EmailTemplateId, 0);
            value.FutureDateEmailTemplateId = GetNullableValue(setting.FutureDateEmailTemplateId, 0);
            value.Message = setting.Message;
            value.SendText = setting.SendText;

            return value;
        }

        /// <summary>
        /// Builds the owned ordering options together with three owned sub-objects: AutoNumbering,
        /// Pizza and Scripting. All three get the same owner id. It also fills the item group
        /// auto-numberings, ideal order items and prompts.
        /// </summary>
        internal OrderingOptions CreateOrderingOptions(Pos.OrderingOptions setting)
        {
            var value = CreateOwnedSettingsObject<OrderingOptions>();

            value.AllowDeferredModifiers = setting.AllowDeferredModifiers;
            value.AutoSelectLastOrderedItem = setting.AutoSelectLastOrderedItem;
            value.EnableModifierCodeIcons = setting.EnableModifierCodeIcons;
            value.EnableModifierOrderingToggle = setting.EnableModifierOrderingToggle;
            value.EnableModifierQuickSubstitution = setting.EnableModifierQuickSubstitution;
            // DefaultModifierCodeId is copied directly, while QuickSubstitutionModifierCodeId
            // below goes through GetNullableValue with 0.
            value.DefaultModifierCodeId = setting.DefaultModifierCodeId;
            value.DefaultServerMenuId = GetNullableValue(setting.DefaultServerMenuId, 0);
            value.ModifiedItemIndicator = setting.ModifiedItemIndicator;
            value.ForceModifierCode = setting.ForceModifierCode;
            value.OrderingStyle = GetOrderingStyle(setting.OrderingStyle);
            value.QuickSubstitutionModifierCodeId = GetNullableValue(setting.QuickSubstitutionModifierCodeId, 0);
            value.ShowItemPriceOnButton = setting.ShowItemPriceOnButton;
            value.ShowItemQuantityOnButton = setting.ShowItemQuantityOnButton;
            value.ShowModifierPriceOnButton = setting.ShowModifierPriceOnButton;
            value.UseStickyModifierCodes = setting.UseStickyModifierCodes;
            value.EnableModifierBypass = setting.EnableModifierBypass;

            // setting.AutoNumbering, setting.Pizza and setting.Scripting are read without a null
            // check, so each must be non-null or a NullReferenceException is thrown.
            value.AutoNumbering = CreateOwnedSettingsObject<AutoNumberingOptions>();
            value.AutoNumbering.AutoNumberPrefix = setting.AutoNumbering.AutoNumberPrefix;
            value.AutoNumbering.NumberingMethod = GetNumberingMethod(setting.AutoNumbering.NumberingMethod);
            value.AutoNumbering.ItemGroupId = setting.AutoNumbering.ItemGroupId;
            value.AutoNumbering.ShowOnChits = setting.AutoNumbering.ShowOnChits;
            value.AutoNumbering.ShowOnKitchen = setting.AutoNumbering.ShowOnKitchen;
            value.AutoNumbering.ShowOnOrderList = setting.AutoNumbering.ShowOnOrderList;
            value.AutoNumbering.ShowOnReceipts = setting.AutoNumbering.ShowOnReceipts;
            value.AutoNumbering.UseAutoNumbering = setting.AutoNumbering.UseAutoNumbering;
            // Per-item-group prefixes are attached to the AutoNumbering sub-object, not to the
            // top-level options.
            foreach (var settingItemGroupAutoNumbering in setting.AutoNumbering.ItemGroupAutoNumberings)
            {
                var item = CreateKeyedSettingsObject<ItemGroupAutoNumbering>(settingItemGroupAutoNumbering.Id);
                item.AutoNumberPrefix = settingItemGroupAutoNumbering.AutoNumberPrefix;
                item.ItemGroupId = settingItemGroupAutoNumbering.ItemGroupId;
                value.AutoNumbering.ItemGroupAutoNumberings.Add(item);
            }

            // CustomerDisplayImageId passes 0 as its default, while ItemGroupId, MinimumQuantity
            // and Suggest are copied directly.
            foreach (var settingIdealOrderItems in setting.IdealOrderItems)
            {
                var item = CreateKeyedSettingsObject<IdealOrderItem>(settingIdealOrderItems.Id);
                item.CustomerDisplayImageId = GetNullableValue(settingIdealOrderItems.CustomerDisplayImageId, 0);
                item.ItemGroupId = settingIdealOrderItems.ItemGroupId;
                item.MinimumQuantity = settingIdealOrderItems.MinimumQuantity;
                item.Suggest = settingIdealOrderItems.Suggest;
                value.IdealOrderItems.Add(item);
            }

            value.Pizza = CreateOwnedSettingsObject<PizzaOptions>();
            value.Pizza.LeftHalfItemId = setting.Pizza.LeftHalfItemId;
            value.Pizza.PizzaItemGroupId = setting.Pizza.PizzaItemGroupId;
            value.Pizza.RightHalfItemId = setting.Pizza.RightHalfItemId;
            // Prompts are read from setting itself, not from setting.Pizza, and they go into
            // value.Prompts even though this loop follows the pizza fields.
            foreach (var settingPrompt in setting.Prompts)
            {
                var item = CreateKeyedSettingsObject<ItemPrompt>(settingPrompt.Id);
                item.ItemGroupId = settingPrompt.ItemGroupId;
                item.Message = settingPrompt.Message;
                item.Type = GetItemPromptType(settingPrompt.Type);
                value.Prompts.Add(item);
            }

            // Only CloseOrderScript is carried into the scripting sub-object.
            value.Scripting = CreateOwnedSettingsObject<ScriptingOptions>();
            value.Scripting.CloseOrderScript = setting.Scripting.CloseOrderScript;

            return value;
        }

        /// <summary>
        /// Builds owned reminder options. EmailTemplateId passes 0 as its default, and Type goes
        /// through GetOrderReminderType.
        /// </summary>
        private OrderReminderOptions CreateOrderReminderOptions(Pos.OrderReminderOptions setting)
        {
            var value = CreateOwnedSettingsObject<OrderReminderOptions>();

            value.EmailTemplateId = GetNullableValue(setting.EmailTemplateId, 0);
            value.Message = setting.Message;
            value.MinutesBeforePickup = setting.MinutesBeforePickup;
            value.Type = GetOrderReminderType(setting.Type);

            return value;
        }

        /// <summary>
        /// Every owned object created here carries the mapper's _ownerId, so all owned options from
        /// one mapper instance share the same owner.
        /// </summary>
        private T CreateOwnedSettingsObject<T>() where T : OwnedSettingsObject, new()
        {
            var value = new T();
            value.OwnerId = _ownerId;
            return value;
        }

        /// <summary>
        /// Builds a named Panel with colours, font, geometry and type. It then maps each control in
        /// setting.Controls.Values through CreatePanelControl and appends the result.
        /// </summary>
        internal Panel CreatePanel(Pos.Panel setting)
        {
            var panel = CreateNamedSettingsObject<Panel>(setting);

            panel.BackgroundColor = CreateColor(setting.BackgroundColor);
            // The converted display mode is itself passed to GetNullableValue with the enum's
            // default member, and BorderType below follows the same pattern.
            panel.BackgroundImageDisplayMode = GetNullableValue(GetBackgroundImageDisplayMode(setting.BackgroundImageDisplayMode),
                                                                   default(BackgroundImageDisplayMode));
            panel.BorderColor = CreateColor(setting.BorderColor);
            panel.BorderType = GetNullableValue(GetBorderType(setting.BorderType), default(BorderType));
            panel.Font = CreateFontInfo(setting.Font);
            panel.Height = setting.Height;
            panel.InheritBackgroundFromScreen = setting.InheritBackgroundFromScreen;
            panel.Left = setting.Left;
            panel.Title = setting.Title;
            panel.TitleColor = CreateColor(setting.TitleColor);
            panel.Top = setting.Top;
            panel.Type = GetPanelType(setting.Type);
            panel.Width = setting.Width;

            // Only the dictionary values are used. Their keys are not carried into the panel, and
            // each control keeps its own id through CreateNamedSettingsObject.
            foreach (var controlSetting in setting.Controls.Values)
            {
                var childControl = CreatePanelControl(controlSetting);
                panel.Controls.Add(childControl);
            }

            return panel;
        }

        /// <summary>
        /// Picks the target control class from setting.ControlType and builds it as a named object.
        /// It then runs the matching type-specific setter and finally the shared
        /// SetPanelControlProperties.
        /// </summary>
        private PanelControl CreatePanelControl(Pos.PanelControl setting)
        {
            PanelControl panelControlToReturn = null;

            switch (setting.ControlType)
            {
                case Pos.PanelControlType.Button:
                    panelControlToReturn = CreateNamedSettingsObject<Button>(setting);
                    // Each case downcasts the source to the Pos subclass that matches its
                    // ControlType. A source object of a different class throws
                    // InvalidCastException.
                    SetButtonProperties((Button)panelControlToReturn, (Pos.PanelButton)setting);
                    break;
                case Pos.PanelControlType.CategoryNavigator:
                    panelControlToReturn = CreateNamedSettingsObject<MenuCategoryList>(setting);
                    SetMenuCategoryListProperties((MenuCategoryList)panelControlToReturn, (Pos.PanelMenuCategoryNavigator)setting);
                    break;
                case Pos.PanelControlType.Clock:
                    panelControlToReturn = CreateNamedSettingsObject<Clock>(setting);
                    SetClockProperties((Clock)panelControlToReturn, (Pos.PanelClock)setting);
                    break;
                case Pos.PanelControlType.GroupDecoration:
                    panelControlToReturn = CreateNamedSettingsObject<GroupDecoration>(setting);
                    SetGroupDecorationProperties((GroupDecoration)panelControlToReturn, (Pos.GroupDecoration)setting);
                    break;
                case Pos.PanelControlType.Image:
                    panelControlToReturn = CreateNamedSettingsObject<ImageControl>(setting);
                    SetImageControlProperties((ImageControl)panelControlToReturn, (Pos.PanelImage)setting);
                    break;
                case Pos.PanelControlType.ItemGroupNavigator:
                    panelControlToReturn = CreateNamedSettingsObject<ItemGroupItemList>(setting);
                    SetItemGroupItemListProperties((ItemGroupItemList)panelControlToReturn, (Pos.PanelItemGroupNavigator)setting);
                    break;
                case Pos.PanelControlType.KeyIngredientSummary:
                    panelControlToReturn = CreateNamedSettingsObject<KeyIngredientSummaryControl>(setting);
                    SetKeyIngredientSummaryControlProperties((KeyIngredientSummaryControl)panelControlToReturn, (Pos.KeyIngredientSummaryControl)setting);
                    break;
                case Pos.PanelControlType.Label:
                    panelControlToReturn = CreateNamedSettingsObject<LabelControl>(setting);
                    SetLabelControlProperties((LabelControl)panelControlToReturn, (Pos.LabelControl)setting);
                    break;
                case Pos.PanelControlType.Lane:
                    panelControlToReturn = CreateNamedSettingsObject<LaneControl>(setting);
                    SetLaneControlProperties((LaneControl)panelControlToReturn, (Pos.LaneControl)setting);
                    break;
                case Pos.PanelControlType.LanePreview:
                    panelControlToReturn = CreateNamedSettingsObject<LanePreview>(setting);
                    SetLanePreviewProperties((LanePreview)panelControlToReturn, (Pos.LanePreview)setting);
                    break;
                case Pos.PanelControlType.MenuItemNavigator:
                    panelControlToReturn = CreateNamedSettingsObject<MenuItemList>(setting);
                    SetMenuItemListProperties((MenuItemList)panelControlToReturn, (Pos.PanelMenuItemNavigator)setting);
                    break;
                case Pos.PanelControlType.ModGroup:
                    panelControlToReturn = CreateNamedSettingsObject<ModifierGroupList>(setting);
                    SetModifierGroupListProperties((ModifierGroupList)panelControlToReturn, (Pos.PanelModGroup)setting);
                    break;
                case Pos.PanelControlType.ModItemNavigator:
                    panelControlToReturn = CreateNamedSettingsObject<ModifierGroupItemList>(setting);
                    SetModifierGroupItemListProperties((ModifierGroupItemList)panelControlToReturn, (Pos.PanelModItemNavigator)setting);
                    break;
                case Pos.PanelControlType.ModOrder:
                    panelControlToReturn = CreateNamedSettingsObject<ModifierOrderList>(setting);
                    // ModOrder and Order create different classes, ModifierOrderList and
                    // StandardOrderList, but both are filled by the same SetOrderListProperties
                    // through the OrderList type.
                    SetOrderListProperties((OrderList)panelControlToReturn, (Pos.PanelModOrder)setting);
                    break;
                case Pos.PanelControlType.NumPad:
                    panelControlToReturn = CreateNamedSettingsObject<NumericPad>(setting);
                    SetNumericPadProperties((NumericPad)panelControlToReturn, (Pos.PanelNumPad)setting);
                    break;
                case Pos.PanelControlType.Order:
                    panelControlToReturn = CreateNamedSettingsObject<StandardOrderList>(setting);
                    SetOrderListProperties((OrderList)panelControlToReturn, (Pos.PanelOrder)setting);
                    break;
                case Pos.PanelControlType.PartyList:
                    panelControlToReturn = CreateNamedSettingsObject<PartyList>(setting);
                    SetPartyListProperties((PartyList)panelControlToReturn, (Pos.PartyListControl)setting);
                    break;
                case Pos.PanelControlType.PivotSeat:
                    panelControlToReturn = CreateNamedSettingsObject<PivotSeatControl>(setting);
                    SetPivotSeatControlProperties((PivotSeatControl)panelControlToReturn, (Pos.PivotSeatControl)setting);
                    break;
                case Pos.PanelControlType.Separator:
                    panelControlToReturn = CreateNamedSettingsObject<Separator>(setting);
                    SetSeparatorProperties((Separator)panelControlToReturn, (Pos.PanelSeparator)setting);
                    break;
                case Pos.PanelControlType.Table:
                    panelControlToReturn = CreateNamedSettingsObject<TableControl>(setting);
                    SetTableControlProperties((TableControl)panelControlToReturn, (Pos.PanelTable)setting);
                    break;
                case Pos.PanelControlType.Tenders:
                    panelControlToReturn = CreateNamedSettingsObject<TenderControl>(setting);
                    SetTenderControlProperties((TenderControl)panelControlToReturn, (Pos.TenderControl)setting);
                    break;
                case Pos.PanelControlType.TippablePayments:
                    panelControlToReturn = CreateNamedSettingsObject<TippablePaymentsControl>(setting);
                    SetTippablePaymentsControlProperties((TippablePaymentsControl)panelControlToReturn, (Pos.TippablePayments)setting);
                    break;
                case Pos.PanelControlType.WaitList:
                    // WaitList gets only the named fields and the shared panel control properties,
                    // because no type-specific setter runs for it.
                    panelControlToReturn = CreateNamedSettingsObject<WaitList>(setting);
                    break;
                case Pos.PanelControlType.RefundablePayments:
                    panelControlToReturn = CreateNamedSettingsObject<RefundablePaymentsControl>(setting);
                    SetRefundablePaymentsControlProperties((RefundablePaymentsControl)panelControlToReturn, (Pos.RefundablePayments)setting);
                    break;
            }

            // A ControlType not listed in the switch leaves the variable null and ends in the
            // exception built by MapperUtilities.
            if (panelControlToReturn == null)
            {
                throw MapperUtilities.CreateInvalidEnumValueException(setting.ControlType);
            }

            // The shared panel control properties are applied last, after the type-specific
            // setter, for every control type.
            SetPanelControlProperties(panelControlToReturn, setting);

            return panelControlToReturn;
        }

        /// <summary>
        /// Builds owned pay-at-table options. PortNumber and PromptForTip are copied, and
        /// PayAtTableType goes through its converter.
        /// </summary>
        private PayAtTableOptions CreatePayAtTableOptions(Pos.PayAtTableOptions setting)
        {
            var value = CreateOwnedSettingsObject<PayAtTableOptions>();

            value.PayAtTableType = GetPayAtTableType(setting.PayAtTableType);
            value.PortNumber = setting.PortNumber;
            value.PromptForTip = setting.PromptForTip;

            return value;
        }

        /// <summary>
        /// Builds a named PaymentDevice. Card input method, customer information type, model,
        /// processor type and gift card processing mode are converted, and every other field is
        /// copied as it is.
        /// </summary>
        internal PaymentDevice CreatePaymentDevice(Pos.PaymentDevice setting)
        {
            var value = CreateNamedSettingsObject<PaymentDevice>(setting);

            value.UriAddress = setting.UriAddress;
            value.AutoTenderEnabled = setting.AutoTenderEnabled;
            value.CardInputMethod = GetPaymentDeviceCardInputMethod(setting.CardInputMethod);
            value.Chain = setting.Chain;
            value.ComPort = setting.ComPort;
            value.ForceOffline = setting.ForceOffline;
            value.GetCustomerInformationType = GetPaymentDeviceGetCustomerInformationType(setting.GetCustomerInformationType);
            value.HostList = setting.HostList;
            value.IsSwipeAheadEnabled = setting.IsSwipeAheadEnabled;
            value.Location = setting.Location;
            value.MaximumNumberOfOfflineTransactions = setting.MaximumNumberOfOfflineTransactions;
            value.MaximumTransactionAmount = setting.MaximumTransactionAmount;
            value.MerchantId = setting.MerchantId;
            value.Model = GetPaymentDeviceModel(setting.Model);
            value.OpenCashDrawer = setting.OpenCashDrawer;
            value.Port = setting.Port;
            value.PromptForTip = setting.PromptForTip;
            value.PromptForTotal = setting.PromptForTotal;
            value.ProcessorType = GetPaymentDeviceProcessorType(setting.ProcessorType);
            value.SecondaryPort = setting.SecondaryPort;
            value.SecureDevice = setting.SecureDevice;
            value.ReportingId = setting.ReportingId;
            value.ShowLineItems = setting.ShowLineItems;
            value.ShowTipAmount = setting.ShowTipAmount;
            value.SupportStoreAndForward = setting.SupportStoreAndForward;
            value.TcpIpAddress = setting.TcpIpAddress;
            value.TerminalId = setting.TerminalId;
            value.Timeout = setting.Timeout;
            value.GiftCardProcessingMode = GetGiftCardProcessingMode(setting.GiftCardProcessingMode);

            return value;
        }

        internal Permission CreatePermission(Pos.Permission setting)
        {
            // The source property Active maps to IsActive.
            var value = CreateNamedSettingsObject<Permission>(setting);
            value.IsActive = setting.Active;
            return value;
        }

        internal PettyAccount CreatePettyAccount(Pos.PettyAccount setting)
        {
            // RequireDescription in the source maps to RequiresDescription, and Type goes through
            // GetPettyAccountType.
            var value = CreateNamedSettingsObject<PettyAccount>(setting);

            value.AffectsDeposit = setting.AffectsDeposit;
            value.RequiresDescription = setting.RequireDescription;
            value.Type = GetPettyAccountType(setting.Type);
            value.SkimExcessCash = setting.SkimExcessCash;

            return value;
        }

        /// <summary>
        /// Builds owned prepaid options. Processor-specific options are created only for the
        /// processors named in the switch below.
        /// </summary>
        internal PrepaidItemOptions CreatePrepaidItemOptions(Pos.PrepaidItemOptions setting)
        {
            var value = CreateOwnedSettingsObject<PrepaidItemOptions>();

            value.Processor = GetPrepaidItemProcessor(setting.Processor);

            PrepaidItemProcessorOptions processorOptions = null;
            // The switch tests the converted target enum, not the source value, so the converter's
            // output decides the branch.
            switch (value.Processor)
            {
                // With no processor, ProcessorOptions is set to null.
                case PrepaidItemProcessor.None:
                    break;
                case PrepaidItemProcessor.InComm:
                    // The source ProcessorOptions must be an InCommPrepaidItemOptions, or the cast
                    // throws InvalidCastException.
                    processorOptions = CreateInCommPrepaidItemOptions((Pos.InCommPrepaidItemOptions)setting.ProcessorOptions);
                    break;
                default:
                    // Any other converted processor value throws instead of leaving the options
                    // empty.
                    throw MapperUtilities.CreateInvalidEnumValueException(value.Processor);
            }
            value.ProcessorOptions = processorOptions;
            return value;
        }

        /// <summary>
        /// Builds a named PriceChange with days, dates, times and enforcement flags. It also
        /// rebuilds a three-level tree: item price changes contain component price changes, which
        /// contain component item price changes.
        /// </summary>
        internal PriceChange CreatePriceChange(Pos.PriceChange setting)
        {
            var value = CreateNamedSettingsObject<PriceChange>(setting);

            value.Days = GetDays(setting.Days);
            // default(DateTime) is 0001-01-01 00:00, and the same default is passed for StartDate
            // below.
            value.EndDate = GetNullableValue(setting.EndDate, default(DateTime));
            value.EnforceDateRanges = setting.EnforceDateRanges;
            value.EnforceDays = setting.EnforceDays;
            value.EnforceTimeRanges = setting.EnforceTimeRanges;
            value.EndTime = setting.EndTime.TimeOfDay;
            value.IsActive = setting.IsActive;
            // For each item price change, its components and their per-item prices are built
            // depth-first before the item is added to value.ItemPriceChanges.
            foreach (var priceChange in setting.ItemPriceChanges)
            {
                var itemPriceChange = CreateKeyedSettingsObject<ItemPriceChange>(priceChange.Id);
                foreach (var componentPriceChange in priceChange.ComponentPriceChanges)
                {
                    var nodeComponentPriceChange = CreateKeyedSettingsObject<ComponentPriceChange>(componentPriceChange.Id);
                    nodeComponentPriceChange.ComponentId = componentPriceChange.ComponentId;
                    nodeComponentPriceChange.Price = componentPriceChange.Price;
                    foreach (var componentItemPriceChange in componentPriceChange.ComponentItemPriceChanges)
                    {
                        var nodeComponentItemPriceChange = CreateKeyedSettingsObject<ComponentItemPriceChange>(componentItemPriceChange.Id);
                        nodeComponentItemPriceChange.ItemId = componentItemPriceChange.ItemId;
                        nodeComponentItemPriceChange.Price = componentItemPriceChange.Price;
                        nodeComponentPriceChange.ComponentItemPriceChanges.Add(nodeComponentItemPriceChange);
                    }

                    itemPriceChange.ComponentPriceChanges.Add(nodeComponentPriceChange);
                }

                // These fields are set after the children are built. Nothing reads them in
                // between, so their placement does not affect the result.
                itemPriceChange.Name = priceChange.Name;
                itemPriceChange.ItemId = priceChange.ItemId;
                itemPriceChange.Price = priceChange.Price;
                itemPriceChange.OriginalPrice = priceChange.OriginalPrice;

                value.ItemPriceChanges.Add(itemPriceChange);
            }

            // Each destination keeps both its DestinationId and its DestinationName.
            foreach (var destinationSetting in setting.PriceChangeDestinations)
            {
                var destination = CreateKeyedSettingsObject<PriceChangeDestination>(destinationSetting.Id);

                destination.DestinationId = destinationSetting.DestinationId;
                destination.DestinationName = destinationSetting.DestinationName;
                value.PriceChangeDestinations.Add(destination);
            }

            value.StartDate = GetNullableValue(setting.StartDate, default(DateTime));
            value.StartTime = setting.StartTime.TimeOfDay;

            return value;
        }

        internal PriceLevel CreatePriceLevel(Pos.PriceLevel setting)
        {
            // Adds only Price to the named fields.
            var value = CreateNamedSettingsObject<PriceLevel>(setting);
            value.Price = setting.Price;
            return value;
        }

        /// <summary>
        /// Builds a named Printer, converting its enum-like settings and choosing a single Path
        /// source from the interface type and model.
        /// </summary>
        internal Printer CreatePrinter(Pos.Printer setting)
        {
            var value = CreateNamedSettingsObject<Printer>(setting);

            value.BackupPrinterId = GetNullableValue(setting.BackupPrinterId, 0);
            value.BaudRate = GetNullableValue(setting.BaudRate, 0);
            value.ChitType = GetChitType(setting.ChitType);
            // The default is typed as (byte)0 so that it matches the byte ComPort argument of
            // GetNullableValue, and Width below does the same.
            value.ComPort = GetNullableValue(setting.ComPort, (byte)0);
            value.DiscountChitPlacement = GetDiscountChitPlacement(setting.DiscountChitPlacement);
            value.Handshake = GetPrinterHandshake(setting.Handshake);
            value.Interface = GetPrinterInterface(setting.InterfaceType);
            value.IsKitchen = setting.IsKitchen;
            value.ItemLabelId = setting.ItemLabelId;
            value.KeyIngredientSummaryPlacement = GetKeyIngredientSummaryPlacement(setting.KeyIngredientSummaryPlacement);
            value.Model = GetPrinterModel(setting.Model);
            value.Parity = GetPrinterParity(setting.Parity);

            //Assign to the proper path string:
            if (setting.InterfaceType == Pos.InterfaceType.Ethernet)
            {
                // The interface checks come before the model check, so an Ethernet printer always
                // gets TcpIpAddress, even when its model is one of the two named below.
                value.Path = setting.TcpIpAddress;
            }
            else if (setting.InterfaceType == Pos.InterfaceType.Windows)
            {
                value.Path = setting.WindowsName;
            }
            else if ((setting.Model == Pos.PrinterModel.EM5330) || (setting.Model == Pos.PrinterModel.Emulator98mm))
            {
                // When none of the three conditions holds, Path is not assigned here and keeps
                // whatever value the new Printer object starts with.
                value.Path = setting.PrinterPath;
            }

            // Both print filters pass false as the default value to GetNullableValue.
            value.PrintAllItems = GetNullableValue(setting.PrintAllItems, false);
            value.PrintOnlyCustomizedItems = GetNullableValue(setting.PrintOnlyCustomizedItems, false);
            value.PrintOnlyCustomizedItemsExceptionItemGroupId = setting.PrintOnlyCustomizedItemsExceptionItemGroupId;
            value.ConsolidateLikeItems = setting.ConsolidateLikeItems;
            // StoredImageNumber is converted through its own helper rather than copied, unlike
            // SummaryLabelId and TerminalId.
            value.StoredImageNumber = GetPrinterStoredImageNumber(setting.StoredImageNumber);
            value.SummaryLabelId = setting.SummaryLabelId;
            value.TerminalId = setting.TerminalId;
            value.Width = GetNullableValue(setting.Width, (byte)0);

            return value;
        }
    }
}
