/*
 * Converts Pos.Settings source objects into the location-settings types of this namespace. Most
 * methods start from CreateSettingsObjectBase, which creates the target and copies Id, IsDeleted
 * and Name. They then copy the remaining fields one by one, turning absent numbers into 0 or false
 * with ?? and passing enum values through Get helpers or SettingsEnumMapper. Nested lists go
 * through ProcessChildList, which is given the source list and a converter: either a lambda that
 * keeps one id per child or another Create method in this file. That is how trees such as survey,
 * question and value are built. Promotions, routing overrides and scheduled events choose their
 * concrete target class from a type tag or the runtime type, and throw when nothing matches.
 */
using System;
using System.Linq;

namespace Pos.Settings.Translation.Settings
{
    using Pos;
    using Settings = Pos.Settings;

    /// <summary>
    /// Maps <see cref="Settings"/> objects to location settings objects.
    /// </summary>
    public static partial class NodeToLocationSettingsMapper
    {
        #region Create Methods

        // ReSharper disable SuggestBaseTypeForParameter
        internal static Printer CreatePrinter(Settings.Printer setting)
        {
            // Id, IsDeleted and Name come from the shared base copy. Each ?? 0 below turns a
            // missing number into 0, so an absent baud rate and an explicit 0 give the same
            // result. ItemLabelId, SummaryLabelId and TerminalId are copied as they are, with no
            // default applied.
            Printer printer = CreateSettingsObjectBase<Printer>(setting);
            printer.BackupPrinterId = setting.BackupPrinterId ?? 0;
            printer.BaudRate = setting.BaudRate ?? 0;
            // Enum-valued fields are translated by one helper per enum. The interface helper reads
            // setting.Interface, the same value that is tested below to decide where Path goes.
            printer.ChitType = GetChitType(setting.ChitType);
            printer.ComPort = setting.ComPort ?? 0;
            printer.DiscountChitPlacement = GetDiscountChitPlacement(setting.DiscountChitPlacement);
            printer.Handshake = GetPrinterHandshake(setting.Handshake);
            printer.InterfaceType = GetPrinterInterface(setting.Interface);
            printer.IsKitchen = setting.IsKitchen;
            printer.ItemLabelId = setting.ItemLabelId;
            printer.KeyIngredientSummaryPlacement = GetKeyIngredientSummary(setting.KeyIngredientSummaryPlacement);
            printer.Model = GetPrinterModel(setting.Model);
            printer.Parity = GetPrinterParity(setting.Parity);

            // Path is stored in at most one of three fields. The interface is checked before the
            // model, so an Ethernet printer of model Epson gets TcpIpAddress, not PrinterPath.
            // When the interface is neither Ethernet nor Windows and the model is neither Epson
            // nor Star, Path is not copied at all.
            if (setting.Interface == Settings.PrinterInterface.Ethernet)
                printer.TcpIpAddress = setting.Path;
            else if (setting.Interface == Settings.PrinterInterface.Windows)
                printer.WindowsName = setting.Path;
            else if (setting.Model == Settings.PrinterModel.Epson || setting.Model == Settings.PrinterModel.Star)
                printer.PrinterPath = setting.Path;

            // The two print-filter flags become false when absent. ConsolidateLikeItems and the
            // exception item group id are copied without a default.
            printer.PrintAllItems = setting.PrintAllItems ?? false;
            printer.PrintOnlyCustomizedItems = setting.PrintOnlyCustomizedItems ?? false;
            printer.PrintOnlyCustomizedItemsExceptionItemGroupId = setting.PrintOnlyCustomizedItemsExceptionItemGroupId;
            printer.ConsolidateLikeItems = setting.ConsolidateLikeItems;
            printer.StoredImageNumber = GetPrinterStoredImageNumber(setting.StoredImageNumber);
            printer.SummaryLabelId = setting.SummaryLabelId;
            printer.TerminalId = setting.TerminalId;
            printer.Width = setting.Width ?? 0;

            return printer;
        }

        /// <summary>
        /// Builds a printer group from its base fields plus two child lists: routing overrides,
        /// each converted by CreatePrinterGroupRoutingOverride, and member printers, each reduced
        /// to its PrinterId.
        /// </summary>
        internal static PrinterGroup CreatePrinterGroup(Settings.PrinterGroup setting)
        {
            PrinterGroup printerGroup = CreateSettingsObjectBase<PrinterGroup>(setting);

            // The three type arguments name the target collection, its element type and the source
            // element type. The converter maps one source override to one target override.
            printerGroup.Overrides = ProcessChildList<PrinterGroupRoutingOverrides, PrinterGroupRoutingOverride, Settings.PrinterGroupRoutingOverride>(
                setting.RoutingOverrides,
                CreatePrinterGroupRoutingOverride);

            // Only the PrinterId of each group-member record is kept, so the result is a flat
            // IdList of ints rather than member objects.
            printerGroup.PrinterIds = ProcessChildList<IdList, int, Settings.PrinterGroupPrinter>(
                setting.Printers,
                i => i.PrinterId);

            return printerGroup;
        }

        /// <summary>
        /// Picks the concrete override class from the runtime type of the source. A destination
        /// override keeps a DestinationId, an item-group override keeps an ItemGroupId, and an item
        /// override keeps a list of item ids; any other type throws. After the branch, Id, Name and
        /// the printer id list are filled in the same way for all three.
        /// </summary>
        private static PrinterGroupRoutingOverride CreatePrinterGroupRoutingOverride(Settings.PrinterGroupRoutingOverride setting)
        {
            PrinterGroupRoutingOverride printerGroupRoutingOverride = null;
            // The tests compare exact types with ==. An instance of a class derived from one of
            // the three source types therefore matches none of them and reaches the throw.
            Type type = setting.GetType();

            if (type == typeof(Settings.PrinterGroupDestinationRoutingOverride))
            {
                printerGroupRoutingOverride = new PrinterGroupDestinationOverride { DestinationId = ((Settings.PrinterGroupDestinationRoutingOverride)setting).DestinationId };
            }
            else if (type == typeof(Settings.PrinterGroupItemGroupRoutingOverride))
            {
                printerGroupRoutingOverride = new PrinterGroupItemGroupOverride { ItemGroupId = ((Settings.PrinterGroupItemGroupRoutingOverride)setting).ItemGroupId };
            }
            else if (type == typeof(Settings.PrinterGroupItemRoutingOverride))
            {
                // Item overrides carry their own child list, reduced to ItemId values, in addition
                // to the PrinterIds list that every override gets below.
                printerGroupRoutingOverride = new PrinterGroupItemOverride
                {
                    ItemIds = ProcessChildList<IdList, int, Settings.PrinterGroupItemRoutingOverrideItem>(
                        ((Settings.PrinterGroupItemRoutingOverride)setting).Items,
                        i => i.ItemId)
                };
            }
            else
            {
                throw new Exception("Invalid PrinterGroupRoutingOverrideGroupRoutingOverride type");
            }

            // This point is reached only when one of the three branches assigned an object,
            // because the else branch throws. These shared assignments therefore never see a null.
            printerGroupRoutingOverride.Id = setting.Id;
            printerGroupRoutingOverride.Name = setting.Name;
            // The printer list is reduced to ids the same way as in CreatePrinterGroup. An
            // override of any kind thus names the printers it routes to.
            printerGroupRoutingOverride.PrinterIds = ProcessChildList<IdList, int, Settings.PrinterGroupPrinter>(
                setting.Printers,
                i => i.PrinterId);

            return printerGroupRoutingOverride;
        }

        /// <summary>Map the Settings Objects to LocationSettings Promotion Object.</summary>
        /// <param name="setting">The Settings Objects.</param>
        /// <returns>The matching LocationSettings object.</returns>
        public static Promotion CreatePromotion(Settings.Promotion setting)
        {
            Promotion settingObject = null;

            // The Type tag decides both the target class and the cast applied to setting. If the
            // tag disagrees with the runtime class, for example Type Bogo on an object that is not
            // a Settings.BogoPromotion, the cast throws InvalidCastException.
            switch (setting.Type)
            {
                case Settings.PromotionType.Bogo:
                    // Every case follows the same order. Base fields come from
                    // CreateSettingsObjectBase, then the subtype-specific setter runs, and the
                    // properties common to all promotions are added after the switch.
                    settingObject = CreateSettingsObjectBase<BogoPromotion>(setting);
                    SetBogoPromotionProperties((BogoPromotion)settingObject, (Settings.BogoPromotion)setting);
                    break;

                case Settings.PromotionType.Combo:
                    settingObject = CreateSettingsObjectBase<ComboPromotion>(setting);
                    SetComboPromotionProperties((ComboPromotion)settingObject, (Settings.ComboPromotion)setting);
                    break;

                case Settings.PromotionType.Coupon:
                    settingObject = CreateSettingsObjectBase<CouponPromotion>(setting);
                    SetCouponPromotionProperties((CouponPromotion)settingObject, (Settings.CouponPromotion)setting);
                    break;

                case Settings.PromotionType.GiftCard:
                    settingObject = CreateSettingsObjectBase<GiftCardPromotion>(setting);
                    SetGiftCardPromotionProperties((GiftCardPromotion)settingObject, (Settings.GiftCardPromotion)setting);
                    break;

                case Settings.PromotionType.OrderReduction:
                    settingObject = CreateSettingsObjectBase<OrderReductionPromotion>(setting);
                    SetOrderReductionPromotionProperties((OrderReductionPromotion)settingObject, (Settings.OrderReductionPromotion)setting);
                    break;

                // Handle invalid enum values.
                default:
                    // Any PromotionType value outside the five handled cases ends here, including
                    // a numeric value with no named member. SetPromotionProperties is not reached
                    // in that case.
                    throw new ArgumentException("Invalid PromotionType");
            }

            // settingObject is non-null here, since every case assigns it and the default throws.
            SetPromotionProperties(settingObject, setting);

            return settingObject;
        }

        /// <summary>
        /// A plain field copy that does not go through CreateSettingsObjectBase, so IsDeleted is
        /// copied explicitly alongside Id and ItemId.
        /// </summary>
        private static PromotionEligibleItem CreatePromotionEligibleItem(Settings.PromotionEligibleItem promotionEligibleItem)
        {
            return new PromotionEligibleItem
            {
                Id = promotionEligibleItem.Id,
                IsDeleted = promotionEligibleItem.IsDeleted,
                ItemId = promotionEligibleItem.ItemId
            };
        }

        /// <summary>
        /// Builds an eligible item group with its Limit copied as is. Its nested eligible items are
        /// each converted by CreatePromotionEligibleItem.
        /// </summary>
        private static PromotionEligibleItemGroup CreatePromotionEligibleGroup(Settings.PromotionEligibleItemGroup promotionEligibleItemGroup)
        {
            PromotionEligibleItemGroup promotionEligibleItem = new PromotionEligibleItemGroup
            {
                Id = promotionEligibleItemGroup.Id,
                ItemGroupId = promotionEligibleItemGroup.ItemGroupId,
                Limit = promotionEligibleItemGroup.Limit
            };

            promotionEligibleItem.EligibleItems = ProcessChildList<PromotionEligibleItems, PromotionEligibleItem, Settings.PromotionEligibleItem>(
                promotionEligibleItemGroup.EligibleItems,
                CreatePromotionEligibleItem);

            return promotionEligibleItem;
        }

        private static GLExportPromotionAccount CreatePromotionGLExportAccount(Settings.PromotionGLExportAccount setting)
        {
            // Account fields shared by all GL export accounts come from CreateGLExportAccount, and
            // only the PromotionId link is added here. The revenue center and surcharge versions
            // below follow the same two-step pattern with their own link id.
            GLExportPromotionAccount glPromotionAccount = CreateGLExportAccount<GLExportPromotionAccount>(setting);
            glPromotionAccount.PromotionId = setting.PromotionId;
            return glPromotionAccount;
        }

        internal static PromotionOptions CreatePromotionOptions(Settings.PromotionOptions setting)
        {
            // The two flags are copied directly. BeanstalkOptions is built by its own nested
            // converter.
            return new PromotionOptions
            {
                PromptToOverrideExistingPromo = setting.PromptToOverrideExistingPromo,
                DeleteNoValuePromo = setting.DeleteNoValuePromo,
                BeanstalkOptions = CreateBeanstalkOptions(setting.BeanstalkOptions)
            };
        }

        private static Qualification CreateQualification(Settings.PromotionQualification setting)
        {
            // Amount becomes 0 when null and ItemGroupId is copied as is. The qualifying items are
            // converted one by one through CreateQualificationItem, which keeps only Id and
            // ItemId.
            return new Qualification
            {
                Amount = setting.Amount ?? 0,
                Id = setting.Id,
                ItemGroupId = setting.ItemGroupId,
                Items = ProcessChildList<QualificationItems, QualificationItem, Settings.PromotionQualificationItem>(
                    setting.Items,
                    CreateQualificationItem),
                Type = GetQualificationType(setting.Type)
            };
        }

        private static QualificationItem CreateQualificationItem(Settings.PromotionQualificationItem setting)
        {
            return new QualificationItem
            {
                Id = setting.Id,
                ItemId = setting.ItemId
            };
        }

        internal static PrinterMessage CreatePrinterMessage(Settings.PrinterMessage setting)
        {
            // Schedule fields pass through GetDate and GetDateTime, while Days and
            // ValidTerminalTypes pass through SettingsEnumMapper. Each Limit flag is copied next
            // to the matching Valid id list that is built below.
            PrinterMessage printerMessage = CreateSettingsObjectBase<PrinterMessage>(setting);
            printerMessage.Active = setting.IsActive;
            printerMessage.Alignment = GetHorizontalAlignment(setting.Alignment);
            printerMessage.Days = SettingsEnumMapper.GetDays(setting.Days);
            printerMessage.EndDate = GetDate(setting.EndDate);
            printerMessage.EndTime = GetDateTime(setting.EndTime);
            printerMessage.EnforceDateRanges = setting.EnforceDateRange;
            printerMessage.EnforceDays = setting.EnforceDays;
            printerMessage.EnforceSubTotal = setting.EnforceSubtotal;
            printerMessage.EnforceTimeRanges = setting.EnforceTimeRange;
            printerMessage.Frequency = setting.Frequency;
            printerMessage.LimitDestinations = setting.LimitDestinations;
            printerMessage.LimitItems = setting.LimitItems;
            printerMessage.LimitPrinters = setting.LimitPrinters;
            printerMessage.LimitSections = setting.LimitSections;
            printerMessage.LimitTerminals = setting.LimitTerminals;
            // Both subtotal bounds become 0 when absent, whatever the value of EnforceSubTotal.
            printerMessage.MaximumSubTotal = setting.MaximumSubtotal ?? 0;
            printerMessage.Message = setting.Message;
            // Method reuses the surcharge method converter from SettingsEnumMapper, the same one
            // that CreateSurcharge applies.
            printerMessage.Method = SettingsEnumMapper.GetSurchargeMethod(setting.Method);
            printerMessage.MinimumSubTotal = setting.MinimumSubtotal ?? 0;
            printerMessage.Position = GetPrinterMessagePosition(setting.Position);
            printerMessage.PrintOnChits = setting.PrintOnChits;
            printerMessage.PrintOnReceipts = setting.PrintOnReceipts;
            printerMessage.Priority = setting.Priority;
            printerMessage.StartDate = GetDate(setting.StartDate);
            printerMessage.StartTime = GetDateTime(setting.StartTime);

            // Each of the four lists keeps one id per source child: destination, item, printer and
            // section ids in turn.
            printerMessage.ValidDestinationIds = ProcessChildList<IdList, int, Settings.PrinterMessageDestination>(
                setting.ValidDestinations,
                i => i.DestinationId);

            printerMessage.ValidItemIds = ProcessChildList<IdList, int, Settings.PrinterMessageItem>(
                setting.ValidItems,
                i => i.ItemId);

            printerMessage.ValidPrinterIds = ProcessChildList<IdList, int, Settings.PrinterMessagePrinter>(
                setting.ValidPrinters,
                i => i.PrinterId);

            printerMessage.ValidSectionIds = ProcessChildList<IdList, int, Settings.PrinterMessageSection>(
                setting.ValidSections,
                i => i.SectionId);

            printerMessage.ValidTerminalTypes = SettingsEnumMapper.GetValidTerminalTypes(setting.ValidTerminalTypes);

            return printerMessage;
        }

        internal static RefundReason CreateRefundReason(Settings.RefundReason setting)
        {
            // Refund reasons carry only the base fields, so the shared base copy is the whole
            // mapping. CreateShiftEditReason and CreateSmartGroup do the same.
            return CreateSettingsObjectBase<RefundReason>(setting);
        }

        /// <summary>Map the Settings Objects to Reporting Options Object.</summary>
        /// <param name="setting">The Settings Objects.</param>
        /// <returns>The matching LocationSettings object.</returns>
        public static ReportingOptions CreateReportingOptions(Settings.ReportingOptions setting)
        {
            // Built with new rather than CreateSettingsObjectBase, so the result gets no Id,
            // IsDeleted or Name. Only the five reporting flags are set.
            return new ReportingOptions
            {
                DeductTipsFromCash = setting.DeductTipsFromCash,
                IncludeDiscountsInNetSales = setting.IncludeDiscountsInNetSales,
                IncludePromotionsInNetSales = setting.IncludePromotionsInNetSales,
                IncludeTaxInGrossSales = setting.IncludeTaxInGrossSales,
                IncludeVoidsInGrossSales = setting.IncludeVoidsInGrossSales
            };
        }

        internal static RevenueCenter CreateRevenueCenter(Settings.RevenueCenter setting)
        {
            RevenueCenter revenueCenter = CreateSettingsObjectBase<RevenueCenter>(setting);
            revenueCenter.Active = setting.IsActive;

            revenueCenter.TaxIds = ProcessChildList<IdList, int, Settings.RevenueCenterTax>(
                setting.Taxes,
                i => i.TaxId);

            return revenueCenter;
        }

        private static GLExportRevenueCenterAccount CreateRevenueCenterGLExportAccount(Settings.RevenueCenterGLExportAccount setting)
        {
            GLExportRevenueCenterAccount glRevenueCenterAccount = CreateGLExportAccount<GLExportRevenueCenterAccount>(setting);
            glRevenueCenterAccount.RevenueCenterId = setting.RevenueCenterId;
            return glRevenueCenterAccount;
        }

        private static RoundingOptions CreateRoundingOptions(Settings.RoundingOptions setting)
        {
            // IsEnabled and RoundToValue are copied as they are; only the rounding method goes
            // through a converter.
            return new RoundingOptions
            {
                IsEnabled = setting.IsEnabled,
                RoundingMethod = GetRoundingMethod(setting.RoundingMethod),
                RoundToValue = setting.RoundToValue
            };
        }

        private static RoyaltyOptions CreateRoyaltyOptions(Settings.RoyaltyOptions setting)
        {
            return new RoyaltyOptions
            {
                BankAccountNumber = setting.BankAccountNumber == null ? null : System.Text.Encoding.UTF8.GetString(setting.BankAccountNumber),
                CompanyName = setting.CompanyName,
                RoutingNumber = setting.RoutingNumber
            };
        }

        internal static Scale CreateScale(Settings.Scale setting)
        {
            // Unlike CreatePrinter, TerminalId here becomes 0 when absent, as do the baud rate and
            // COM port.
            Scale scale = CreateSettingsObjectBase<Scale>(setting);
            scale.BaudRate = setting.BaudRate ?? 0;
            scale.ComPort = setting.ComPort ?? 0;
            scale.Handshake = GetScaleHandshake(setting.Handshake);
            scale.InterfaceType = GetScaleInterface(setting.Interface);
            scale.Model = GetScaleModel(setting.Model);
            scale.Parity = GetScaleParity(setting.Parity);
            scale.PricePer = GetScalePricePer(setting.PricePer);
            scale.TerminalId = setting.TerminalId ?? 0;

            return scale;
        }

        internal static ScheduledEvent CreateScheduledEvent(Settings.ScheduledEvent setting)
        {
            ScheduledEvent scheduledEvent = null;

            // EndOfDay is the only event type mapped, and it adds no fields of its own beyond the
            // base copy.
            switch (setting.Type)
            {
                case Settings.ScheduledEventType.EndOfDay:
                    scheduledEvent = CreateSettingsObjectBase<EndOfDayEvent>(setting);
                    break;

                default:
                    // The helper builds the exception and this line throws it. Any
                    // ScheduledEventType other than EndOfDay ends here.
                    throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
            }

            // Fields shared by all scheduled events are set after the switch. This step runs only
            // once a concrete event object exists.
            SetScheduledEventProperties(scheduledEvent, setting);
            return scheduledEvent;
        }

        internal static Screen CreateScreen(Settings.Screen setting)
        {
            // Both colors are converted by CreateColorInfo. The panels list keeps only PanelId
            // values, so panel layouts themselves are mapped elsewhere.
            Screen screen = CreateSettingsObjectBase<Screen>(setting);
            screen.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
            screen.DefaultPanelColor = CreateColorInfo(setting.DefaultPanelColor);
            screen.Height = setting.Height;

            screen.PanelIds = ProcessChildList<IdList, int, Settings.ScreenPanel>(
                setting.Panels,
                i => i.PanelId);

            screen.Width = setting.Width;

            return screen;
        }

        internal static ScriptFunction CreateScriptFunction(Settings.ScriptFunction setting)
        {
            ScriptFunction scriptFunction = CreateSettingsObjectBase<ScriptFunction>(setting);
            // Only the script Body is added to the base fields.
            scriptFunction.Body = setting.Body;

            return scriptFunction;
        }

        internal static Section CreateSection(Settings.Section setting)
        {
            Section section = CreateSettingsObjectBase<Section>(setting);
            // Only the OverrideTaxes flag is added to the base fields.
            section.OverrideTaxes = setting.OverrideTaxes;

            return section;
        }

        internal static SecurityLevel CreateSecurityLevel(Settings.SecurityLevel setting)
        {
            // Each permission flag is copied one to one with no default. The permission list
            // between them is reduced to PermissionId values.
            SecurityLevel securityLevel = CreateSettingsObjectBase<SecurityLevel>(setting);
            securityLevel.AddSurcharges = setting.AddSurcharges;
            securityLevel.AllowExcessEmployeeCardUsage = setting.AllowExcessEmployeeCardUsage;
            securityLevel.ApproveCheckout = setting.ApproveCheckout;
            securityLevel.ApproveClockIn = setting.ApproveClockIn;
            securityLevel.ApproveClockOut = setting.ApproveClockOut;
            securityLevel.ApproveDiscounts = setting.ApproveDiscounts;
            securityLevel.ApproveLoyaltyCards = setting.ApproveLoyaltyCards;
            securityLevel.ApproveOrderRequestTime = setting.ApproveOrderRequestTime;
            securityLevel.ApprovePromotions = setting.ApprovePromotions;
            securityLevel.AssignCharity = setting.AssignCharity;
            securityLevel.CanAdjustTipsFromAnyTill = setting.CanAdjustTipsFromAnyTill;
            securityLevel.CanCloseOrdersAssignedToDeliveryDrivers = setting.CanCloseOrdersAssignedToDeliveryDrivers;
            securityLevel.CanOpenAnyDrawer = setting.CanOpenAnyDrawer;
            securityLevel.CanUseOthersTills = setting.CanUseOthersTills;
            securityLevel.DeleteDeposits = setting.DeleteDeposits;
            securityLevel.DeleteDiscounts = setting.DeleteDiscounts;
            securityLevel.DeleteDonations = setting.DeleteDonations;
            securityLevel.DeletePayments = setting.DeletePayments;
            securityLevel.DeletePromotions = setting.DeletePromotions;
            securityLevel.DeleteSurcharges = setting.DeleteSurcharges;
            securityLevel.ForceAuthorization = setting.ForceAuthorization;
            securityLevel.ForceReconciliation = setting.ForceReconciliation;
            securityLevel.ManageCashDrawers = setting.ManageCashDrawers;
            securityLevel.OverrideDailyLoyaltyCardLimit = setting.OverrideDailyLoyaltyCardLimit;
            securityLevel.OverrideGiftCardLimits = setting.OverrideGiftCardLimits;
            securityLevel.OverrideMaximumTipPercent = setting.OverrideMaximumTipPercent;

            securityLevel.PermissionIds = ProcessChildList<IdList, int, Settings.SecurityLevelPermission>(
                setting.Permissions,
                i => i.PermissionId);

            securityLevel.ReopenOrders = setting.ReopenOrders;
            securityLevel.SplitCheck = setting.SplitCheck;
            securityLevel.SplitItem = setting.SplitItem;
            securityLevel.VoidItems = setting.VoidItems;

            return securityLevel;
        }

        /// <summary>
        /// Generic starting point for most mappers. The new() constraint lets it create the target,
        /// and the NamedSettingsObject parameter lets any named source supply Id, IsDeleted and
        /// Name. Callers set their type-specific fields on the returned object afterwards.
        /// </summary>
        private static T CreateSettingsObjectBase<T>(Settings.NamedSettingsObject namedSettingsObject)
            where T : SettingsObjectBase, new()
        {
            T t = new T();
            t.Id = namedSettingsObject.Id;
            t.IsDeleted = namedSettingsObject.IsDeleted;
            t.Name = namedSettingsObject.Name;

            return t;
        }

        private static ShiftBreakType CreateShiftBreakType(Settings.ShiftBreakType setting)
        {
            // IsPaid on the source maps to Paid on the target. MinimumMinutes is copied as is,
            // whether or not EnforceMinimum is set.
            ShiftBreakType shiftBreakType = CreateSettingsObjectBase<ShiftBreakType>(setting);
            shiftBreakType.EnforceMinimum = setting.EnforceMinimum;
            shiftBreakType.MinimumMinutes = setting.MinimumMinutes;
            shiftBreakType.Paid = setting.IsPaid;

            return shiftBreakType;
        }

        /// <summary>Map the Settings Objects to Shift Edit Reason Object.</summary>
        /// <param name="setting">The Settings Objects.</param>
        /// <returns>The matching LocationSettings object.</returns>
        public static ShiftEditReason CreateShiftEditReason(Settings.ShiftEditReason setting)
        {
            return CreateSettingsObjectBase<ShiftEditReason>(setting);
        }

        internal static SmartGroup CreateSmartGroup(Settings.SmartGroup setting)
        {
            return CreateSettingsObjectBase<SmartGroup>(setting);
        }

        internal static Station CreateStation(Settings.Station setting)
        {
            Station station = CreateSettingsObjectBase<Station>(setting);

            station.DisplayColor = CreateColorInfo(setting.DisplayColor);

            return station;
        }

        /// <summary> Creates a new instance of the Surcharge policy from the Settings layer to a LocationSettings Surcharges object.
        /// </summary>
        /// <param name="setting"> The setting to be used to create a new instance.</param>
        /// <returns> Location Settings.</returns>
        public static Surcharge CreateSurcharge(Settings.Surcharge setting)
        {
            // Mirrors CreatePrinterMessage for schedule and targeting fields. Amount is copied
            // without a default, while both party-size bounds become 0 when absent.
            Surcharge surcharge = CreateSettingsObjectBase<Surcharge>(setting);
            surcharge.Amount = setting.Amount;
            surcharge.AutomaticallyApply = setting.AutomaticallyApply;
            surcharge.Days = SettingsEnumMapper.GetDays(setting.Days);
            surcharge.EndDate = GetDate(setting.EndDate);
            surcharge.EndTime = GetDateTime(setting.EndTime);
            surcharge.EnforceDateRanges = setting.EnforceDateRange;
            surcharge.EnforceDays = setting.EnforceDays;
            surcharge.EnforcePartySize = setting.EnforcePartySize;
            surcharge.EnforceTimeRanges = setting.EnforceTimeRange;
            surcharge.ExcludeModifiers = setting.ExcludeModifiers;
            surcharge.ExcludeZeroPricedItems = setting.ExcludeZeroPricedItems;
            surcharge.LimitDestinations = setting.LimitDestinations;
            surcharge.LimitItems = setting.LimitItems;
            surcharge.LimitSections = setting.LimitSections;
            surcharge.LimitTerminals = setting.LimitTerminals;
            surcharge.MaximumPartySize = setting.MaximumPartySize ?? 0;
            surcharge.Method = SettingsEnumMapper.GetSurchargeMethod(setting.Method);
            surcharge.MinimumPartySize = setting.MinimumPartySize ?? 0;
            surcharge.Prompt = setting.Prompt;
            surcharge.StartDate = GetDate(setting.StartDate);
            surcharge.StartTime = GetDateTime(setting.StartTime);

            // Taxes, destinations, items and sections are each reduced to a list of their ids.
            // Terminal types go through SettingsEnumMapper instead.
            surcharge.TaxIds = ProcessChildList<IdList, int, Settings.SurchargeTax>(
                setting.Taxes,
                i => i.TaxId);

            // Type and Method both go through SettingsEnumMapper rather than the Get helpers used
            // elsewhere in this file.
            surcharge.Type = SettingsEnumMapper.GetSurchargeType(setting.Type);

            surcharge.ValidDestinationIds = ProcessChildList<IdList, int, Settings.SurchargeDestination>(
                setting.ValidDestinations,
                i => i.DestinationId);

            surcharge.ValidItemIds = ProcessChildList<IdList, int, Settings.SurchargeItem>(
                setting.ValidItems,
                i => i.ItemId);

            surcharge.ValidSectionIds = ProcessChildList<IdList, int, Settings.SurchargeSection>(
                setting.ValidSections,
                i => i.SectionId);

            surcharge.ValidTerminalTypes = SettingsEnumMapper.GetValidTerminalTypes(setting.ValidTerminalTypes);

            return surcharge;
        }

        private static GLExportSurchargeAccount CreateSurchargeGLExportAccount(Settings.SurchargeGLExportAccount setting)
        {
            GLExportSurchargeAccount glSurchargeAccount = CreateGLExportAccount<GLExportSurchargeAccount>(setting);
            glSurchargeAccount.SurchargeId = setting.SurchargeId;
            return glSurchargeAccount;
        }

        /// <summary>Map the Settings Objects to Survey Object.</summary>
        /// <param name="setting">The Settings Objects.</param>
        /// <returns>The matching LocationSettings object.</returns>
        public static Survey CreateSurvey(Settings.Survey setting)
        {
            // DaysAfterOrderToComplete and RewardId become 0 when absent. IsActive,
            // IsCustomerRequired, IsOrderRequired and IsPagingEnabled lose their Is prefix on the
            // target.
            Survey survey = CreateSettingsObjectBase<Survey>(setting);
            survey.Active = setting.IsActive;
            survey.CompletedText = setting.CompletedText;
            survey.CustomerRequired = setting.IsCustomerRequired;
            survey.DaysAfterOrderToComplete = setting.DaysAfterOrderToComplete ?? 0;
            survey.EndDate = GetDate(setting.EndDate);
            survey.EnforceDateRange = setting.EnforceDateRange;
            survey.EnforceDaysAfterOrderToComplete = setting.EnforceDaysAfterOrderToComplete;
            survey.InstructionText = setting.InstructionText;
            survey.OrderRequired = setting.IsOrderRequired;
            survey.PagingEnabled = setting.IsPagingEnabled;
            survey.PublicKey = setting.PublicKey;

            // Questions are link records holding a SurveyQuestionId and a Position, not full
            // questions. The full questions are mapped on their own by CreateSurveyQuestion.
            survey.Questions = ProcessChildList<SurveySurveyQuestions, SurveySurveyQuestion, Settings.SurveySurveyQuestion>(
                setting.Questions,
                CreateSurveySurveyQuestion);

            survey.RewardId = setting.RewardId ?? 0;
            survey.StartDate = GetDate(setting.StartDate);
            survey.Title = setting.Title;

            return survey;
        }

        /// <summary>Map the Settings Objects to Survey Question Object.</summary>
        /// <param name="setting">The Settings Objects.</param>
        /// <returns>The matching LocationSettings object.</returns>
        public static SurveyQuestion CreateSurveyQuestion(Settings.SurveyQuestion setting)
        {
            // Maximum, Minimum and the group and rating-scale ids are copied as they are. Type
            // goes through GetSurveyQuestionType.
            SurveyQuestion surveyQuestion = CreateSettingsObjectBase<SurveyQuestion>(setting);
            surveyQuestion.KeepTogether = setting.KeepTogether;
            surveyQuestion.Maximum = setting.Maximum;
            surveyQuestion.Minimum = setting.Minimum;
            surveyQuestion.Prompt = setting.Prompt;
            surveyQuestion.Required = setting.IsRequired;
            surveyQuestion.SurveyQuestionGroupId = setting.SurveyQuestionGroupId;
            surveyQuestion.SurveyRatingScaleId = setting.SurveyRatingScaleId;
            surveyQuestion.Type = GetSurveyQuestionType(setting.Type);
            surveyQuestion.ValidationExpression = setting.ValidationExpression;

            // Each answer value is converted by CreateSurveyQuestionValue, which keeps Id,
            // Position, Value and the AllowInput flag.
            surveyQuestion.Values = ProcessChildList<SurveyQuestionValues, SurveyQuestionValue, Settings.SurveyQuestionValue>(
                setting.Values,
                CreateSurveyQuestionValue);

            return surveyQuestion;
        }

        internal static SurveyQuestionGroup CreateSurveyQuestionGroup(Settings.SurveyQuestionGroup setting)
        {
            SurveyQuestionGroup surveyQuestionGroup = CreateSettingsObjectBase<SurveyQuestionGroup>(setting);
            surveyQuestionGroup.Prompt = setting.Prompt;

            return surveyQuestionGroup;
        }

        private static SurveyQuestionValue CreateSurveyQuestionValue(Settings.SurveyQuestionValue setting)
        {
            return new SurveyQuestionValue
            {
                AllowInput = setting.AllowInput,
                Id = setting.Id,
                Position = setting.Position,
                Value = setting.Value
            };
        }

        internal static SurveyRatingScale CreateSurveyRatingScale(Settings.SurveyRatingScale setting)
        {
            // The scale's values are converted one by one through CreateSurveyRatingScaleValue,
            // which copies Display, Id, Position and Value.
            SurveyRatingScale surveyRatingScale = CreateSettingsObjectBase<SurveyRatingScale>(setting);

            surveyRatingScale.Values = ProcessChildList<SurveyRatingScaleValues, SurveyRatingScaleValue, Settings.SurveyRatingScaleValue>(
                setting.Values,
                CreateSurveyRatingScaleValue);

            return surveyRatingScale;
        }

        private static SurveyRatingScaleValue CreateSurveyRatingScaleValue(Settings.SurveyRatingScaleValue setting)
        {
            return new SurveyRatingScaleValue
            {
                Display = setting.Display,
                Id = setting.Id,
                Position = setting.Position,
                Value = setting.Value
            };
        }

        private static SurveySurveyQuestion CreateSurveySurveyQuestion(Settings.SurveySurveyQuestion setting)
        {
            // Link record tying a question to a survey at a given Position. Only ids and the
            // position are copied.
            return new SurveySurveyQuestion
            {
                Id = setting.Id,
                Position = setting.Position,
                SurveyQuestionId = setting.SurveyQuestionId
            };
        }

        /// <summary>
        /// System options come from two source records, with the external kitchen options supplied
        /// separately as externalKitchenSetting.
        /// </summary>
        internal static SystemOptions CreateSystemOptions(Settings.SystemOptions setting, Settings.ExternalKitchenOptions externalKitchenSetting)
        {
            // Combines two source records: setting supplies most options, while
            // externalKitchenSetting alone feeds ExternalKitchen. Caller id, on-premise paging,
            // drive-thru timer and order confirmation displays each go through their own
            // converter.
            return new SystemOptions
            {
                CallerId = CreateCallerIdOptions(setting.CallerId),
                EnableMessageBoxTouchToDismiss = setting.EnableMessageBoxTouchToDismiss,
                EndOfDayTime = GetDateTime(setting.EndOfDayTime),
                ExternalKitchen = CreateExternalKitchenOptions(externalKitchenSetting),
                Is24HourOperation = setting.Is24HourOperation,
                PersistKDSOrders = setting.PersistKDSOrders,
                OnPremisePaging = CreateOnPremisePagingOptions(setting.OnPremisePaging),

                OrderConfirmationDisplays = ProcessChildList<OrderConfirmationDisplayOptionsList, OrderConfirmationDisplayOptions, Settings.OrderConfirmationDisplayOptions>(
                    setting.OrderConfirmationDisplays,
                    CreateOrderConfirmationDisplay),

                DriveThruTimer = CreateDriveThruTimerOptions(setting.DriveThruTimer),
                LocationType = GetLocationType(setting.LocationType),
                TenderId = setting.TenderId,
                UseHomeScreen = setting.UseHomeScreen
            };
        }

        private static OrderConfirmationDisplayOptions CreateOrderConfirmationDisplay(Settings.OrderConfirmationDisplayOptions setting)
        {
            // Id and Name are set here by hand rather than through CreateSettingsObjectBase.
            // Numeric connection fields become 0 when absent, for example a null IpPort gives 0.
            var displayOption = new OrderConfirmationDisplayOptions();

            displayOption.Id = setting.Id;
            displayOption.Name = setting.Name;
            displayOption.BaudRate = setting.BaudRate ?? 0;
            displayOption.ComPort = setting.ComPort ?? 0;
            displayOption.InterfaceType = GetOrderConfirmationDisplayInterfaceType(setting.InterfaceType);
            displayOption.IpAddress = setting.IpAddress;
            displayOption.IpPort = setting.IpPort ?? 0;
            displayOption.Model = GetOrderConfirmationDisplayModel(setting.Model);
            displayOption.DefaultTerminalId = setting.DefaultTerminalId ?? 0;
            displayOption.LimitRegisters = setting.LimitRegisters;

            // Unlike the IdList lists, each eligible terminal keeps both its own Id and its
            // TerminalId. The lambda builds the target object inline.
            displayOption.EligibleTerminalIds = ProcessChildList<EligibleTerminals, EligibleTerminal, Settings.EligibleTerminal>(
                setting.EligibleTerminalIds,
                i => new EligibleTerminal { TerminalId = i.TerminalId, Id = i.Id });

            return displayOption;
        }

        internal static Table CreateTable(Settings.Table setting)
        {
            Table table = CreateSettingsObjectBase<Table>(setting);
            table.IsActive = setting.IsActive;
            // Capacity is narrowed to sbyte, whose range is -128 to 127. A value inside that
            // range, such as 8, carries over unchanged.
            table.Capacity = (sbyte)setting.Capacity;
            table.MaximumCovers = setting.MaximumCovers;
            table.MinimumCovers = setting.MinimumCovers;
            // SectionId becomes 0 when absent, while the cover bounds are copied as they are.
            table.SectionId = setting.SectionId ?? 0;
            table.Shape = GetTableShapes(setting.Shape);

            return table;
        }

        internal static Tare CreateTare(Settings.Tare setting)
        {
            Tare tare = CreateSettingsObjectBase<Tare>(setting);
            // Only Weight is added to the base fields.
            tare.Weight = setting.Weight;

            return tare;
        }

        // ReSharper restore SuggestBaseTypeForParameter

        #endregion
    }
}
