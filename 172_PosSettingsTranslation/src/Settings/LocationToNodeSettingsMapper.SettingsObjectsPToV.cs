/*
 * Converts source settings objects from the Pos namespace into node-side settings objects, one
 * Create method per kind, each returning a freshly built result. Every method follows the same
 * path: it creates the target through CreateNamedSettingsObject (taking the source or an id and
 * name), CreateKeyedSettingsObject (taking a child id) or CreateOwnedSettingsObject (taking no
 * key). It then copies scalar fields, passing enums and optional values through Get converters and
 * GetNullableValue. Finally it turns each source id list into keyed child objects. Where a kind
 * has subclasses, a type value or the runtime type picks the target class, and an unknown kind
 * throws instead of being skipped. The two GetId overloads derive int ids from values.
 */
using System;
using System.Collections.Generic;
using Pos.Settings.Utilities;

namespace Pos.Settings.Translation.Settings
{
    public partial class LocationToNodeSettingsMapper
    {
        /// <summary>
        /// Maps a printer group: each printer id becomes its own keyed child, and each routing
        /// override is converted by its concrete type.
        /// </summary>
        internal PrinterGroup CreatePrinterGroup(Pos.PrinterGroup setting)
        {
            // Printers and RoutingOverrides are only appended to, never assigned here. They must
            // therefore already exist on the object that CreateNamedSettingsObject returns, or the
            // first Add throws.
            var result = CreateNamedSettingsObject<PrinterGroup>(setting);

            // Printers
            foreach (var id in setting.PrinterIds)
            {
                // The printer id serves both as the key of the child object and as its PrinterId.
                // Duplicate ids in PrinterIds are not filtered, so they produce two children with
                // the same key.
                var printer = CreateKeyedSettingsObject<PrinterGroupPrinter>(id);
                printer.PrinterId = id;
                result.Printers.Add(printer);
            }

            // Overrides
            foreach (var prgOverride in setting.Overrides)
            {
                // Overrides are converted one at a time in source order, so RoutingOverrides keeps
                // the sequence of setting.Overrides.
                var destinationOverride = CreatePrinterGroupRoutingOverride(prgOverride);

                // Each converted override carries its own printer list, filled inside
                // CreatePrinterGroupRoutingOverride. That list is separate from the group-level
                // Printers above.
                result.RoutingOverrides.Add(destinationOverride);
            }

            return result;
        }

        /// <summary>
        /// Builds the node-side override subclass that matches the runtime type of the source
        /// override, then adds the printers every override kind shares.
        /// </summary>
        private PrinterGroupRoutingOverride CreatePrinterGroupRoutingOverride(Pos.PrinterGroupRoutingOverride setting)
        {
            // Only the three matching branches assign result, and the final else throws. The
            // shared printer loop therefore only runs with a non-null result.
            PrinterGroupRoutingOverride result = null;
            // Matching is on the exact runtime type, not on assignability. A class derived from
            // one of the three override types falls through to the exception below.
            Type t = setting.GetType();

            // create the override type
            if (t == typeof(Pos.PrinterGroupDestinationOverride))
            {
                // This override is named from setting.Id and setting.Name, passed explicitly. The
                // top-level objects in this file hand the whole source object to
                // CreateNamedSettingsObject instead. The DestinationId copy below casts both sides
                // to the destination subclasses, which this branch's type check permits.
                result = CreateNamedSettingsObject<PrinterGroupDestinationRoutingOverride>(setting.Id, setting.Name);
                ((PrinterGroupDestinationRoutingOverride)result).DestinationId = ((Pos.PrinterGroupDestinationOverride)setting).DestinationId;
            }
            else if (t == typeof(Pos.PrinterGroupItemGroupOverride))
            {
                // Same shape as the destination branch. The only type-specific value is
                // ItemGroupId, copied after the cast to the item-group subclasses.
                result = CreateNamedSettingsObject<PrinterGroupItemGroupRoutingOverride>(setting.Id, setting.Name);
                ((PrinterGroupItemGroupRoutingOverride)result).ItemGroupId = ((Pos.PrinterGroupItemGroupOverride)setting).ItemGroupId;
            }
            else if (t == typeof(Pos.PrinterGroupItemOverride))
            {
                // The typed local is kept so that Items can be filled without casting result again
                // inside the loop.
                var itemOverride = CreateNamedSettingsObject<PrinterGroupItemRoutingOverride>(setting.Id, setting.Name);
                // Assigning the subclass to result makes this object the one whose Printers list
                // the shared loop at the end fills.
                result = itemOverride;

                // create items
                foreach (var itemId in ((Pos.PrinterGroupItemOverride)setting).ItemIds)
                {
                    // Each item id becomes both the key of the child and its ItemId, mirroring how
                    // printer ids are handled. The ids are added in source order without removing
                    // duplicates.
                    var item = CreateKeyedSettingsObject<PrinterGroupItemRoutingOverrideItem>(itemId);
                    item.ItemId = itemId;
                    itemOverride.Items.Add(item);
                }
            }
            else
            {
                // Any override kind not listed here stops the whole printer group from being
                // mapped, rather than being skipped.
                throw new Exception("Invalid PrinterGroupDestinationOverride type");
            }

            // create printers
            foreach (var id in setting.PrinterIds)
            {
                // These printers belong to the override, not to the group. The same printer id can
                // appear both here and in the group's Printers without any conflict check.
                var printer = CreateKeyedSettingsObject<PrinterGroupPrinter>(id);
                printer.PrinterId = id;
                result.Printers.Add(printer);
            }

            // The returned object is typed as the base override. Callers see the subclass only
            // through its runtime type.
            return result;
        }

        /// <summary>
        /// The promotion type chooses the node subclass and the type-specific setter. The shared
        /// properties are applied afterwards.
        /// </summary>
        internal Promotion CreatePromotion(Pos.Promotion setting)
        {
            // Only the switch assigns result. The default case throws, so SetPromotionProperties
            // is never reached with null.
            Promotion result = null;

            // Dispatch uses the Type value rather than the runtime class, unlike
            // CreatePrinterGroupRoutingOverride. Both values must agree for the casts in each case
            // to succeed.
            switch (setting.Type)
            {
                case Pos.PromotionType.Bogo:
                    result = CreateNamedSettingsObject<BogoPromotion>(setting);
                    // The cast assumes the source object's runtime class matches its Type value. A
                    // mismatch throws InvalidCastException here.
                    SetBogoPromotionProperties((BogoPromotion)result, (Pos.BogoPromotion)setting);
                    break;
                // Combo follows the Bogo pattern. The named object is created first, then the
                // type-specific setter receives both the target and the source cast to their Combo
                // subclasses.
                case Pos.PromotionType.Combo:
                    result = CreateNamedSettingsObject<ComboPromotion>(setting);
                    SetComboPromotionProperties((ComboPromotion)result, (Pos.ComboPromotion)setting);
                    break;
                case Pos.PromotionType.Coupon:
                    // Coupon, GiftCard and OrderReduction repeat the same create-then-set pattern.
                    // Each relies on the source object's class matching its Type value.
                    result = CreateNamedSettingsObject<CouponPromotion>(setting);
                    SetCouponPromotionProperties((CouponPromotion)result, (Pos.CouponPromotion)setting);
                    break;
                case Pos.PromotionType.GiftCard:
                    result = CreateNamedSettingsObject<GiftCardPromotion>(setting);
                    SetGiftCardPromotionProperties((GiftCardPromotion)result, (Pos.GiftCardPromotion)setting);
                    break;
                case Pos.PromotionType.OrderReduction:
                    result = CreateNamedSettingsObject<OrderReductionPromotion>(setting);
                    SetOrderReductionPromotionProperties((OrderReductionPromotion)result, (Pos.OrderReductionPromotion)setting);
                    break;
                default:
                    // Promotion types without a case are rejected instead of being mapped as a
                    // plain Promotion.
                    throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
            }

            // This must stay after the switch, because only the switch assigns result. Every
            // non-throwing path leaves it non-null.
            SetPromotionProperties(result, setting);

            // The result has the subclass chosen by Type plus the shared promotion properties
            // applied after the switch.
            return result;
        }

        /// <summary>
        /// Owned options objects are created without a source id. They belong to the parent
        /// settings object rather than standing alone.
        /// </summary>
        internal PromotionOptions CreatePromotionOptions(Pos.PromotionOptions setting)
        {
            // No key is passed, so this options object has no id of its own. The two promotion
            // flags are copied unchanged.
            PromotionOptions result = CreateOwnedSettingsObject<PromotionOptions>();

            result.DeleteNoValuePromo = setting.DeleteNoValuePromo;
            result.PromptToOverrideExistingPromo = setting.PromptToOverrideExistingPromo;
            // BeanstalkOptions is converted by its own Create method rather than assigned, so the
            // nested value is a node-side object rather than the source one.
            result.BeanstalkOptions = CreateBeanstalkOptions(setting.BeanstalkOptions);

            return result;
        }

        /// <summary>
        /// Copies a printer message's schedule, subtotal and routing limits. Each list of valid ids
        /// becomes keyed child objects.
        /// </summary>
        internal PrinterMessage CreatePrinterMessage(Pos.PrinterMessage setting)
        {
            // The flags, Frequency, Message, Priority and the print switches are copied unchanged.
            // Enum-like values and optional values go through converters.
            var result = CreateNamedSettingsObject<PrinterMessage>(setting);

            result.IsActive = setting.Active;
            // Alignment, Days, Position and ValidTerminalTypes each pass through a dedicated Get
            // converter. Each converter maps the source value to its node-side counterpart.
            result.Alignment = GetHorizontalAlignment(setting.Alignment);
            result.Days = GetDays(setting.Days);
            // Only the date part of EndDate is kept, so an end of 5 March 18:30 maps to 5 March
            // 00:00. The time of day travels separately in EndTime.
            result.EndDate = GetNullableValue(setting.EndDate.Date);
            // TimeOfDay keeps only the clock part, so 18:30 on any date maps to 18:30:00.
            result.EndTime = GetNullableValue(setting.EndTime.TimeOfDay);
            // The source flags use plural names and other casing, such as EnforceDateRanges and
            // EnforceSubTotal. Each one is copied to the singular target property without change.
            result.EnforceDateRange = setting.EnforceDateRanges;
            result.EnforceDays = setting.EnforceDays;
            result.EnforceSubtotal = setting.EnforceSubTotal;
            result.EnforceTimeRange = setting.EnforceTimeRanges;
            result.Frequency = setting.Frequency;
            result.LimitDestinations = setting.LimitDestinations;
            result.LimitItems = setting.LimitItems;
            result.LimitPrinters = setting.LimitPrinters;
            result.LimitSections = setting.LimitSections;
            result.LimitTerminals = setting.LimitTerminals;
            // MaximumSubTotal and MinimumSubTotal both pass through GetNullableValue, the same
            // helper used for the dates and times.
            result.MaximumSubtotal = GetNullableValue(setting.MaximumSubTotal);
            result.Message = setting.Message;
            // A printer message's Method uses the surcharge method mapping.
            result.Method = GetSurchargeMethod(setting.Method);
            result.MinimumSubtotal = GetNullableValue(setting.MinimumSubTotal);
            result.Position = GetPrinterMessagePosition(setting.Position);
            result.PrintOnChits = setting.PrintOnChits;
            result.PrintOnReceipts = setting.PrintOnReceipts;
            result.Priority = setting.Priority;
            // Start mirrors End. A start stamp at 09:15 on some day gives StartDate as that day at
            // 00:00 and StartTime as 09:15:00.
            result.StartDate = GetNullableValue(setting.StartDate.Date);
            result.StartTime = GetNullableValue(setting.StartTime.TimeOfDay);
            result.ValidTerminalTypes = GetValidTerminalTypes(setting.ValidTerminalTypes);

            // ValidDestinations
            foreach (var id in setting.ValidDestinationIds)
            {
                // The valid-id lists are appended to, not replaced. An empty source list leaves
                // the matching target list as the fresh object had it, which differs from
                // CreateSurcharge.
                var validDestination = CreateKeyedSettingsObject<PrinterMessageDestination>(id);
                validDestination.DestinationId = id;
                result.ValidDestinations.Add(validDestination);
            }

            // ValidItems
            foreach (var id in setting.ValidItemIds)
            {
                // Item ids become keyed PrinterMessageItem children, with the id stored again as
                // ItemId.
                var validItem = CreateKeyedSettingsObject<PrinterMessageItem>(id);
                validItem.ItemId = id;
                result.ValidItems.Add(validItem);
            }

            // ValidPrinters
            foreach (var id in setting.ValidPrinterIds)
            {
                // Printer ids become keyed PrinterMessagePrinter children in source order.
                var validPrinter = CreateKeyedSettingsObject<PrinterMessagePrinter>(id);
                validPrinter.PrinterId = id;
                result.ValidPrinters.Add(validPrinter);
            }

            // ValidSections
            foreach (var id in setting.ValidSectionIds)
            {
                // Section ids become keyed PrinterMessageSection children. Duplicates in
                // ValidSectionIds are not filtered.
                var validSection = CreateKeyedSettingsObject<PrinterMessageSection>(id);
                validSection.SectionId = id;
                result.ValidSections.Add(validSection);
            }

            return result;
        }

        internal RefundReason CreateRefundReason(Pos.RefundReason setting)
        {
            // A refund reason gets no fields beyond what CreateNamedSettingsObject sets from the
            // source.
            return CreateNamedSettingsObject<RefundReason>(setting);
        }

        private ReportingOptions CreateReportingOptions(Pos.ReportingOptions setting)
        {
            // This owned object has no key. The five reporting flags are copied one to one with no
            // conversion.
            ReportingOptions result = CreateOwnedSettingsObject<ReportingOptions>();

            result.DeductTipsFromCash = setting.DeductTipsFromCash;
            result.IncludeDiscountsInNetSales = setting.IncludeDiscountsInNetSales;
            result.IncludePromotionsInNetSales = setting.IncludePromotionsInNetSales;
            result.IncludeTaxInGrossSales = setting.IncludeTaxInGrossSales;
            result.IncludeVoidsInGrossSales = setting.IncludeVoidsInGrossSales;

            return result;
        }

        internal RevenueCenter CreateRevenueCenter(Pos.RevenueCenter setting)
        {
            var result = CreateNamedSettingsObject<RevenueCenter>(setting);

            // Active on the source becomes IsActive on the target, the same renaming used for
            // printer messages and surveys.
            result.IsActive = setting.Active;

            // create taxes
            foreach (var id in setting.TaxIds)
            {
                // Each tax id becomes a keyed RevenueCenterTax child, appended in source order
                // without removing duplicates.
                var tax = CreateKeyedSettingsObject<RevenueCenterTax>(id);
                tax.TaxId = id;
                result.Taxes.Add(tax);
            }

            return result;
        }

        private RoundingOptions CreateRoundingOptions(Pos.RoundingOptions setting)
        {
            RoundingOptions result = CreateOwnedSettingsObject<RoundingOptions>();

            result.IsEnabled = setting.IsEnabled;
            // RoundingMethod goes through GetRoundingMethod, the same converter CreateTax uses.
            // RoundToValue is copied unchanged.
            result.RoundingMethod = GetRoundingMethod(setting.RoundingMethod);
            result.RoundToValue = setting.RoundToValue;

            return result;
        }

        private RoyaltyOptions CreateRoyaltyOptions(Pos.RoyaltyOptions setting)
        {
            RoyaltyOptions result = CreateOwnedSettingsObject<RoyaltyOptions>();

            // A null account number stays null. Otherwise the string is stored as its UTF-8 bytes,
            // so "12" becomes the two bytes 0x31 and 0x32, and the target holds bytes rather than
            // text.
            result.BankAccountNumber = setting.BankAccountNumber == null ? null : System.Text.Encoding.UTF8.GetBytes(setting.BankAccountNumber);
            result.CompanyName = setting.CompanyName;
            // CompanyName and RoutingNumber stay strings, unlike the account number above.
            result.RoutingNumber = setting.RoutingNumber;

            return result;
        }

        /// <summary>
        /// Serial settings and TerminalId go through GetNullableValue, so unset source values can
        /// map to null instead of being copied as is.
        /// </summary>
        internal Scale CreateScale(Pos.Scale setting)
        {
            var result = CreateNamedSettingsObject<Scale>(setting);

            // Handshake, Interface, Model, Parity and PricePer each go through their own
            // converter. Interface is read from the source property InterfaceType.
            result.BaudRate = GetNullableValue(setting.BaudRate);
            result.ComPort = GetNullableValue(setting.ComPort);
            result.Handshake = GetScaleHandshake(setting.Handshake);
            result.Interface = GetScaleInterface(setting.InterfaceType);
            result.Model = GetScaleModel(setting.Model);
            result.Parity = GetScaleParity(setting.Parity);
            result.PricePer = GetScalePricePer(setting.PricePer);
            result.TerminalId = GetNullableValue(setting.TerminalId);

            return result;
        }

        /// <summary>
        /// EndOfDay is the only scheduled event type that maps. Every other type throws before any
        /// shared properties are set.
        /// </summary>
        internal ScheduledEvent CreateScheduledEvent(Pos.ScheduledEvent setting)
        {
            ScheduledEvent result;

            // Only the Type value is compared here. The runtime class of setting is not checked.
            if (setting.Type == Pos.ScheduledEventType.EndOfDay)
            {
                // The result variable is typed as ScheduledEvent, so the end-of-day object is
                // handled through the base type from here on.
                result = CreateNamedSettingsObject<Pos.Settings.EndOfDayEvent>(setting);
            }
            else
            {
                throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
            }

            // This must stay after the type check, because result is only assigned in the EndOfDay
            // branch.
            SetScheduledEventProperties(result, setting);

            return result;
        }

        internal Screen CreateScreen(Pos.Screen setting)
        {
            var result = CreateNamedSettingsObject<Screen>(setting);

            // Both colours go through CreateColor, so the target holds node-side colour objects.
            // Height and Width are copied as is.
            result.BackgroundColor = CreateColor(setting.BackgroundColor);
            result.DefaultPanelColor = CreateColor(setting.DefaultPanelColor);
            result.Height = setting.Height;
            result.Width = setting.Width;

            // create panels
            foreach (var panelId in setting.PanelIds)
            {
                // Panel ids become keyed ScreenPanel children in the order the source lists them,
                // with the id stored again as PanelId.
                var panel = CreateKeyedSettingsObject<ScreenPanel>(panelId);
                panel.PanelId = panelId;
                result.Panels.Add(panel);
            }

            return result;
        }

        internal ScriptFunction CreateScriptFunction(Pos.ScriptFunction setting)
        {
            var result = CreateNamedSettingsObject<ScriptFunction>(setting);

            // Body is copied as given, with no parsing or checking of the script text here.
            result.Body = setting.Body;

            return result;
        }

        internal Section CreateSection(Pos.Section setting)
        {
            var result = CreateNamedSettingsObject<Section>(setting);

            // OverrideTaxes is the only section field set beyond what CreateNamedSettingsObject
            // sets.
            result.OverrideTaxes = setting.OverrideTaxes;

            return result;
        }

        internal SecurityLevel CreateSecurityLevel(Pos.SecurityLevel setting)
        {
            // Every permission flag is copied one to one under the same name. A flag added to the
            // source needs a matching line here, or it stays at the target's default.
            var result = CreateNamedSettingsObject<SecurityLevel>(setting);

            result.AddSurcharges = setting.AddSurcharges;
            result.AllowExcessEmployeeCardUsage = setting.AllowExcessEmployeeCardUsage;
            result.ApproveCheckout = setting.ApproveCheckout;
            result.ApproveClockIn = setting.ApproveClockIn;
            result.ApproveClockOut = setting.ApproveClockOut;
            result.ApproveDiscounts = setting.ApproveDiscounts;
            result.ApproveLoyaltyCards = setting.ApproveLoyaltyCards;
            result.ApproveOrderRequestTime = setting.ApproveOrderRequestTime;
            result.ApprovePromotions = setting.ApprovePromotions;
            result.AssignCharity = setting.AssignCharity;
            result.CanAdjustTipsFromAnyTill = setting.CanAdjustTipsFromAnyTill;
            result.CanCloseOrdersAssignedToDeliveryDrivers = setting.CanCloseOrdersAssignedToDeliveryDrivers;
            result.CanOpenAnyDrawer = setting.CanOpenAnyDrawer;
            result.CanUseOthersTills = setting.CanUseOthersTills;
            result.DeleteDeposits = setting.DeleteDeposits;
            result.DeleteDiscounts = setting.DeleteDiscounts;
            result.DeleteDonations = setting.DeleteDonations;
            result.DeletePayments = setting.DeletePayments;
            result.DeletePromotions = setting.DeletePromotions;
            result.DeleteSurcharges = setting.DeleteSurcharges;
            result.ForceAuthorization = setting.ForceAuthorization;
            result.ForceReconciliation = setting.ForceReconciliation;
            result.ManageCashDrawers = setting.ManageCashDrawers;
            result.OverrideDailyLoyaltyCardLimit = setting.OverrideDailyLoyaltyCardLimit;
            result.OverrideGiftCardLimits = setting.OverrideGiftCardLimits;
            result.OverrideMaximumTipPercent = setting.OverrideMaximumTipPercent;
            result.ReopenOrders = setting.ReopenOrders;
            result.SplitCheck = setting.SplitCheck;
            result.SplitItem = setting.SplitItem;
            result.VoidItems = setting.VoidItems;

            // create permissions
            foreach (var permId in setting.PermissionIds)
            {
                // Permission ids become keyed SecurityLevelPermission children. They are mapped
                // independently of the flags above.
                var perm = CreateKeyedSettingsObject<SecurityLevelPermission>(permId);
                perm.PermissionId = permId;
                result.Permissions.Add(perm);
            }

            return result;
        }

        internal ShiftEditReason CreateShiftEditReason(Pos.ShiftEditReason setting)
        {
            // A shift edit reason gets no fields beyond what CreateNamedSettingsObject sets.
            return CreateNamedSettingsObject<ShiftEditReason>(setting);
        }

        internal SmartGroup CreateSmartGroup(Pos.SmartGroup setting)
        {
            // A smart group gets no fields beyond what CreateNamedSettingsObject sets.
            return CreateNamedSettingsObject<SmartGroup>(setting);
        }

        internal Station CreateStation(Pos.Station setting)
        {
            var result = CreateNamedSettingsObject<Station>(setting);

            // DisplayColor goes through CreateColor, like the screen colours.
            result.DisplayColor = CreateColor(setting.DisplayColor);

            return result;
        }

        /// <summary>
        /// Maps a surcharge. Unlike the printer message, EndDate and StartDate are passed whole
        /// here, without stripping the time part.
        /// </summary>
        internal Surcharge CreateSurcharge(Pos.Surcharge setting)
        {
            var result = CreateNamedSettingsObject<Surcharge>(setting);

            result.Amount = setting.Amount;
            result.AutomaticallyApply = setting.AutomaticallyApply;
            result.Days = GetDays(setting.Days);
            result.EndDate = GetNullableValue(setting.EndDate);
            // The times still keep only their clock part, so a StartTime at 11:00 on any day maps
            // to 11:00:00. The dates, however, keep their full value.
            result.EndTime = GetNullableValue(setting.EndTime.TimeOfDay);
            result.EnforceDateRange = setting.EnforceDateRanges;
            result.EnforceDays = setting.EnforceDays;
            result.EnforcePartySize = setting.EnforcePartySize;
            result.EnforceTimeRange = setting.EnforceTimeRanges;
            result.ExcludeModifiers = setting.ExcludeModifiers;
            result.ExcludeZeroPricedItems = setting.ExcludeZeroPricedItems;
            result.LimitDestinations = setting.LimitDestinations;
            result.LimitItems = setting.LimitItems;
            result.LimitSections = setting.LimitSections;
            result.LimitTerminals = setting.LimitTerminals;
            // MaximumPartySize and MinimumPartySize pass through GetNullableValue. The
            // EnforcePartySize flag is copied separately above.
            result.MaximumPartySize = GetNullableValue(setting.MaximumPartySize);
            // This is the same GetSurchargeMethod converter that CreatePrinterMessage uses for its
            // Method.
            result.Method = GetSurchargeMethod(setting.Method);
            result.MinimumPartySize = GetNullableValue(setting.MinimumPartySize);
            result.Prompt = setting.Prompt;
            result.StartDate = GetNullableValue(setting.StartDate);
            result.StartTime = GetNullableValue(setting.StartTime.TimeOfDay);
            // Type goes through GetSurchargeType, and ValidTerminalTypes through
            // GetValidTerminalTypes.
            result.Type = GetSurchargeType(setting.Type);
            result.ValidTerminalTypes = GetValidTerminalTypes(setting.ValidTerminalTypes);

            // create taxes
            foreach (var id in setting.TaxIds)
            {
                // Taxes are always appended to the existing list, even when TaxIds is empty,
                // unlike the three valid-id lists below.
                var tax = CreateKeyedSettingsObject<SurchargeTax>(id);
                tax.TaxId = id;
                result.Taxes.Add(tax);
            }

            // create destinations
            if (setting.ValidDestinationIds.Count > 0)
            {
                // A new list is assigned only when there are ids. With zero destination ids,
                // ValidDestinations keeps whatever value the fresh Surcharge had, and with ids it
                // is replaced rather than merged.
                result.ValidDestinations = new List<SurchargeDestination>();

                foreach (var id in setting.ValidDestinationIds)
                {
                    var item = CreateKeyedSettingsObject<SurchargeDestination>(id);
                    item.DestinationId = id;
                    result.ValidDestinations.Add(item);
                }
            }

            // create items
            if (setting.ValidItemIds.Count > 0)
            {
                // Items follow the destination rule: a list is assigned only for one or more ids.
                result.ValidItems = new List<SurchargeItem>();

                foreach (var id in setting.ValidItemIds)
                {
                    var item = CreateKeyedSettingsObject<SurchargeItem>(id);
                    item.ItemId = id;
                    result.ValidItems.Add(item);
                }
            }

            // create sections
            if (setting.ValidSectionIds.Count > 0)
            {
                // Sections follow the same rule. With no section ids the property is left as
                // created.
                result.ValidSections = new List<SurchargeSection>();

                foreach (var id in setting.ValidSectionIds)
                {
                    var item = CreateKeyedSettingsObject<SurchargeSection>(id);
                    item.SectionId = id;
                    result.ValidSections.Add(item);
                }
            }

            return result;
        }

        internal Survey CreateSurvey(Pos.Survey setting)
        {
            var result = CreateNamedSettingsObject<Survey>(setting);

            result.CompletedText = setting.CompletedText;
            // DaysAfterOrderToComplete, EndDate, RewardId and StartDate pass through
            // GetNullableValue. The dates keep their time part, unlike the printer message dates.
            result.DaysAfterOrderToComplete = GetNullableValue(setting.DaysAfterOrderToComplete);
            result.EndDate = GetNullableValue(setting.EndDate);
            result.EnforceDateRange = setting.EnforceDateRange;
            result.EnforceDaysAfterOrderToComplete = setting.EnforceDaysAfterOrderToComplete;
            result.InstructionText = setting.InstructionText;
            // Active, CustomerRequired, OrderRequired and PagingEnabled are renamed with an Is
            // prefix and copied unchanged.
            result.IsActive = setting.Active;
            result.IsCustomerRequired = setting.CustomerRequired;
            result.IsOrderRequired = setting.OrderRequired;
            result.IsPagingEnabled = setting.PagingEnabled;
            result.PublicKey = setting.PublicKey;
            result.RewardId = GetNullableValue(setting.RewardId);
            result.StartDate = GetNullableValue(setting.StartDate);
            result.Title = setting.Title;

            // create Questions (SurveyQuestions)
            foreach (var question in setting.Questions)
            {
                // Each question link is keyed by the link's own Id. SurveyQuestionId holds the
                // referenced question, so the key and the reference are different values.
                var surveyQuestion = CreateKeyedSettingsObject<SurveySurveyQuestion>(question.Id);
                surveyQuestion.Position = question.Position;
                surveyQuestion.SurveyQuestionId = question.SurveyQuestionId;

                // Links are appended in source order. Position is copied as is and is not
                // recomputed from that order.
                result.Questions.Add(surveyQuestion);
            }

            return result;
        }

        internal SurveyQuestion CreateSurveyQuestion(Pos.SurveyQuestion setting)
        {
            // The question's numeric and text fields are copied unchanged. Only Type goes through
            // a converter.
            var result = CreateNamedSettingsObject<SurveyQuestion>(setting);

            result.KeepTogether = setting.KeepTogether;
            result.Maximum = setting.Maximum;
            result.Minimum = setting.Minimum;
            result.Prompt = setting.Prompt;
            result.IsRequired = setting.Required;
            result.SurveyQuestionGroupId = setting.SurveyQuestionGroupId;
            result.SurveyRatingScaleId = setting.SurveyRatingScaleId;
            result.Type = GetSurveyQuestionType(setting.Type);
            result.ValidationExpression = setting.ValidationExpression;

            // create Values
            foreach (var value in setting.Values)
            {
                // Each value is keyed by its own Id. AllowInput, Position and Value are copied
                // unchanged, in source order.
                var questionValue = CreateKeyedSettingsObject<SurveyQuestionValue>(value.Id);
                questionValue.AllowInput = value.AllowInput;
                questionValue.Position = value.Position;
                questionValue.Value = value.Value;
                result.Values.Add(questionValue);
            }

            return result;
        }

        internal SurveyQuestionGroup CreateSurveyQuestionGroup(Pos.SurveyQuestionGroup setting)
        {
            var result = CreateNamedSettingsObject<SurveyQuestionGroup>(setting);

            result.Prompt = setting.Prompt;

            return result;
        }

        internal SurveyRatingScale CreateSurveyRatingScale(Pos.SurveyRatingScale setting)
        {
            var result = CreateNamedSettingsObject<SurveyRatingScale>(setting);

            // create Values
            foreach (var value in setting.Values)
            {
                // Rating scale values are keyed by their own Id. Display, Position and Value are
                // copied unchanged.
                var ratingScaleValue = CreateKeyedSettingsObject<SurveyRatingScaleValue>(value.Id);
                ratingScaleValue.Display = value.Display;
                ratingScaleValue.Position = value.Position;
                ratingScaleValue.Value = value.Value;
                result.Values.Add(ratingScaleValue);
            }

            return result;
        }

        /// <summary>
        /// Builds the system-wide options. Each order confirmation display becomes a named object
        /// with its own list of eligible terminals.
        /// </summary>
        internal SystemOptions CreateSystemOptions(Pos.SystemOptions setting)
        {
            // This owned object is built from nested pieces. CallerId, OnPremisePaging and
            // DriveThruTimer come from their own Create methods, and the remaining flags are
            // copied.
            SystemOptions result = CreateOwnedSettingsObject<SystemOptions>();

            result.CallerId = CreateCallerIdOptions(setting.CallerId);
            result.EnableMessageBoxTouchToDismiss = setting.EnableMessageBoxTouchToDismiss;
            // Only the clock part of EndOfDayTime is kept. A value of 04:00 on any date maps to
            // 04:00:00.
            result.EndOfDayTime = setting.EndOfDayTime.TimeOfDay;
            result.Is24HourOperation = setting.Is24HourOperation;
            result.PersistKDSOrders = setting.PersistKDSOrders;
            // LocationType goes through GetLocationType. The flags around it are copied unchanged.
            result.LocationType = GetLocationType(setting.LocationType);
            result.OnPremisePaging = CreateOnPremisePagingOptions(setting.OnPremisePaging);
            result.UseHomeScreen = setting.UseHomeScreen;

            foreach (var orderConfirmation in setting.OrderConfirmationDisplays)
            {
                // Each display is a named object built from its source display, even though it
                // sits inside the owned SystemOptions.
                var orderConfirmationDisplay = CreateNamedSettingsObject<OrderConfirmationDisplayOptions>(orderConfirmation);

                orderConfirmationDisplay.AutoClaim = orderConfirmation.AutoClaim;
                // BaudRate, ComPort and IpPort go through GetNullableValue. IpAddress and
                // DefaultTerminalId are copied unchanged.
                orderConfirmationDisplay.BaudRate = GetNullableValue(orderConfirmation.BaudRate);
                orderConfirmationDisplay.ComPort = GetNullableValue(orderConfirmation.ComPort);
                orderConfirmationDisplay.InterfaceType = GetOrderConfirmationDisplayInterfaceType(orderConfirmation.InterfaceType);
                orderConfirmationDisplay.IpAddress = orderConfirmation.IpAddress;
                orderConfirmationDisplay.IpPort = GetNullableValue(orderConfirmation.IpPort);
                // InterfaceType and Model each go through a converter specific to order
                // confirmation displays.
                orderConfirmationDisplay.Model = GetOrderConfirmationDisplayModel(orderConfirmation.Model);
                orderConfirmationDisplay.DefaultTerminalId = orderConfirmation.DefaultTerminalId;

                // Each eligible terminal is keyed by its terminal id, which is also stored as
                // TerminalId.
                foreach (var terminal in orderConfirmation.EligibleTerminalIds)
                {
                    var eligibleTerminal = CreateKeyedSettingsObject<EligibleTerminal>(terminal.Id);
                    eligibleTerminal.TerminalId = terminal.Id;
                    orderConfirmationDisplay.EligibleTerminalIds.Add(eligibleTerminal);
                }

                orderConfirmationDisplay.LimitRegisters = orderConfirmation.LimitRegisters;

                // Displays are appended in source order, each already holding its eligible
                // terminals.
                result.OrderConfirmationDisplays.Add(orderConfirmationDisplay);
            }

            // TenderId is copied unchanged after the displays.
            result.DriveThruTimer = CreateDriveThruTimerOptions(setting.DriveThruTimer);
            result.TenderId = setting.TenderId;


            return result;
        }

        internal Table CreateTable(Pos.Table setting)
        {
            var result = CreateNamedSettingsObject<Table>(setting);

            result.IsActive = setting.IsActive;
            // Capacity is narrowed to a byte, so only values 0 to 255 pass through unchanged. In
            // an unchecked context, 300 becomes 44.
            result.Capacity = (byte)setting.Capacity;
            result.MaximumCovers = setting.MaximumCovers;
            result.MinimumCovers = setting.MinimumCovers;
            // SectionId goes through GetNullableValue. MinimumCovers and MaximumCovers are copied
            // without narrowing, unlike Capacity.
            result.SectionId = GetNullableValue(setting.SectionId);
            // Shape goes through GetTableShape.
            result.Shape = GetTableShape(setting.Shape);

            return result;
        }

        internal Tare CreateTare(Pos.Tare setting)
        {
            var result = CreateNamedSettingsObject<Tare>(setting);

            // Weight is copied unchanged. No unit conversion happens here.
            result.Weight = setting.Weight;

            return result;
        }

        internal Tax CreateTax(Pos.Tax setting)
        {
            var result = CreateNamedSettingsObject<Tax>(setting);

            // The amount, compound and exemption fields are copied unchanged. OrderTotalType,
            // RoundingMethod and Type go through their converters.
            result.Amount = setting.Amount;
            result.CompoundTax = setting.CompoundTax;
            result.CompoundTaxPriority = setting.CompoundTaxPriority;
            result.DisplayName = setting.DisplayName;
            result.EnableMarketplaceFacilitatorTax = setting.EnableMarketplaceFacilitatorTax;
            result.ExemptionEnabled = setting.ExemptionEnabled;
            result.ExemptionItemGroupId = setting.ExemptionItemGroupId;
            result.ExemptionOrderAmount = setting.ExemptionOrderAmount;
            result.IsInclusive = setting.Inclusive;
            result.LimitDestinations = setting.LimitDestinations;
            result.MinimumAmount = setting.MinimumAmount;
            result.OrderTotalType = GetOrderTotalType(setting.OrderTotalType);
            result.RoundingMethod = GetRoundingMethod(setting.RoundingMethod);
            result.Type = GetTaxType(setting.Type);
            result.UseLocationRules = setting.UseLocationRules;

            // As with surcharges, Destinations is only replaced when ids exist. Otherwise it keeps
            // its initial value.
            if (setting.DestinationIds.Count > 0)
            {
                result.Destinations = new List<TaxDestination>();

                foreach (var id in setting.DestinationIds)
                {
                    var item = CreateKeyedSettingsObject<TaxDestination>(id);
                    item.DestinationId = id;
                    result.Destinations.Add(item);
                }
            }

            // Modifier items, unlike Destinations, are always appended. An empty ModifierItemIds
            // leaves the list as created.
            foreach (var id in setting.ModifierItemIds)
            {
                var item = CreateKeyedSettingsObject<TaxItem>(id);
                item.ItemId = id;
                result.ModifierItems.Add(item);
            }

            // Each bracket is keyed by its own source id. Non-repeating and repeating brackets are
            // copied into separate lists with the same shape.
            foreach (var nonRepBracket in setting.NonRepeatingTaxBrackets)
            {
                var bracket = CreateKeyedSettingsObject<TaxBracket>(nonRepBracket.Id);
                bracket.From = nonRepBracket.From;
                bracket.TaxAmount = nonRepBracket.TaxAmount;
                bracket.To = nonRepBracket.To;
                result.NonRepeatingTaxBrackets.Add(bracket);
            }

            foreach (var repBracket in setting.RepeatingTaxBrackets)
            {
                // Both lists use TaxBracket. A bracket id present in both source lists yields two
                // TaxBracket objects with the same key, one in each list.
                var bracket = CreateKeyedSettingsObject<TaxBracket>(repBracket.Id);
                bracket.From = repBracket.From;
                bracket.TaxAmount = repBracket.TaxAmount;
                bracket.To = repBracket.To;
                result.RepeatingTaxBrackets.Add(bracket);
            }

            return result;
        }

        internal Tender CreateTender(Pos.Tender setting)
        {
            // Most tender fields are copied unchanged. CardType, ReconciliationMethod and Type go
            // through converters.
            var result = CreateNamedSettingsObject<Tender>(setting);

            result.AllowChange = setting.AllowChange;
            result.AllowTips = setting.AllowTips;
            result.AllowTipAdjustOnRegister = setting.AllowTipAdjustOnRegister;
            result.CanBeUsedForDeposit = setting.CanBeUsedForDeposit;
            result.CardType = GetCardType(setting.CardType);
            result.DefaultAmount = setting.DefaultAmount;
            result.IsActive = setting.Active;
            // The digit limits are narrowed to bytes, so only 0 to 255 keep their value.
            result.MaximumAccountDigits = (byte)setting.MaximumAccountDigits;
            result.MaximumTipPercent = setting.MaximumTipPercent;
            result.MinimumAccountDigits = (byte)setting.MinimumAccountDigits;
            result.OpenDrawer = setting.OpenDrawer;
            result.PrintCreditVouchers = setting.PrintCreditVouchers;
            result.ReconciliationMethod = GetReconciliationMethod(setting.ReconciliationMethod);
            result.RequiresAuthorization = setting.RequiresAuthorization;
            result.SignatureCapture = setting.SignatureCapture;
            result.Type = GetTenderType(setting.Type);
            result.VarianceAmount = setting.VarianceAmount;

            return result;
        }

        /// <summary>
        /// The terminal type chooses between the kitchen and register subclasses. Active and Number
        /// are set on both afterwards.
        /// </summary>
        internal Terminal CreateTerminal(Pos.Clients.Terminal terminal)
        {
            Terminal result = null;

            switch (terminal.TerminalType)
            {
                case Pos.Clients.TerminalType.Kitchen:
                    // The setter receives the source cast to Pos.Clients.KitchenTerminal. A source
                    // whose class does not match its TerminalType throws InvalidCastException
                    // here.
                    result = CreateNamedSettingsObject<KitchenTerminal>(terminal);
                    SetKitchenTerminalProperties((KitchenTerminal)result, (Pos.Clients.KitchenTerminal)terminal);
                    break;

                case Pos.Clients.TerminalType.Register:
                    result = CreateNamedSettingsObject<RegisterTerminal>(terminal);
                    // Register terminals also receive this mapper, which the setter can use for
                    // nested conversions.
                    SetRegisterTerminalProperties((RegisterTerminal)result, (Pos.Clients.RegisterTerminal)terminal, this);
                    break;

                default:
                    // Terminal types other than Kitchen and Register are rejected.
                    throw MapperUtilities.CreateInvalidEnumValueException(terminal.TerminalType);
            }

            // This must stay after the switch, because result is null until one of the cases
            // assigns it.
            result.IsActive = terminal.Active;
            // Number is copied unchanged for both subclasses.
            result.Number = terminal.Number;

            return result;
        }

        internal VoidReason CreateVoidReason(Pos.VoidReason setting)
        {
            // A void reason gets no fields beyond what CreateNamedSettingsObject sets.
            return CreateNamedSettingsObject<VoidReason>(setting);
        }

        /// <summary>
        /// Derives an int id from the value's hash code. Math.Abs folds negative hashes onto
        /// positive ones, so a hash of -42 and one of 42 both give 42. A hash of int.MinValue has
        /// no positive counterpart, and Math.Abs throws OverflowException for it.
        /// </summary>
        private static int GetId<T>(T value)
        {
            // A null reference passed as value throws NullReferenceException, because GetHashCode
            // is called on it directly. Values with equal hashes always get equal ids, so distinct
            // values can share an id.
            return Math.Abs(value.GetHashCode());
        }

        /// <summary>
        /// String keys get their id from StringHasher.GenerateSettingsId rather than from
        /// GetHashCode.
        /// </summary>
        private static int GetId(string value)
        {
            // For a string argument this non-generic overload wins over GetId<T>, because C#
            // prefers the non-generic method when both match equally well.
            return StringHasher.GenerateSettingsId(value);
        }
    }
}
