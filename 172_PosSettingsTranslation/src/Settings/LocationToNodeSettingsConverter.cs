/*
 * Translates one location's settings object into a NodeSettings aggregate. The constructor keeps
 * the source settings and builds a single LocationToNodeSettingsMapper for the location id. Every
 * list converter takes one collection's Values from the settings and runs each entry through the
 * matching mapper Create method, using the shared ConvertList helper. Execute calls all of the
 * list converters to fill a new NodeSettings and, unless IgnoreOptions is set, converts the
 * grouped Options last. Nothing is cached, so each call re-reads the source settings and returns
 * new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Translation.Settings {
    /// <summary>
    /// Instances hold read-only references set once in the constructor, plus the IgnoreOptions
    /// flag. The same converter can therefore be used again for the same location, and each result
    /// reflects the source settings as they are at the time of that call.
    /// </summary>
    public class LocationToNodeSettingsConverter {
        /// <summary>
        /// Stored with the same value that the constructor passes to the mapper, so both refer to
        /// one location.
        /// </summary>
        private readonly Guid _locationId;
        /// <summary>
        /// Read afresh by every Convert method. A change made to these settings between two calls
        /// shows up in the second result.
        /// </summary>
        private readonly ILocationSettings _locationSettings;
        /// <summary>
        /// One mapper per converter, so every Create call made by this instance shares the mapper
        /// and the location id it was built with.
        /// </summary>
        private readonly LocationToNodeSettingsMapper _mapper;

        /// <summary>
        /// Defaults to false, so Execute converts Options unless the caller sets this before
        /// calling Execute. Only Execute reads it; ConvertOptions can still be called directly
        /// whatever its value.
        /// </summary>
        public bool IgnoreOptions { get; set; }

        /// <summary>
        /// The location id is taken as given and is not checked. Only the settings reference is
        /// validated.
        /// </summary>
        public LocationToNodeSettingsConverter(Guid locationId, ILocationSettings locationSettings) {
            // Failing fast here keeps every later Convert call from hitting a null dereference on
            // _locationSettings.
            if (locationSettings == null) {
                throw new ArgumentNullException("locationSettings");
            }

            _locationId = locationId;
            this._locationSettings = locationSettings;
            // Built after the fields are assigned, and from the same locationId argument, so the
            // mapper and _locationId cannot disagree.
            _mapper = new LocationToNodeSettingsMapper(locationId);
        }

        /// <summary>
        /// Typical of every list converter. If Brands holds three entries, CreateBrand runs three
        /// times and a three-element list comes back in the order the Values collection enumerates.
        /// An empty Brands gives an empty list, not null.
        /// </summary>
        public List<Brand> ConvertBrands() {
            // Mapper methods are passed as method groups, so each becomes a Func delegate that
            // ConvertList invokes once per entry.
            return ConvertList(_locationSettings.Brands.Values, _mapper.CreateBrand);
        }

        public List<CashDrawer> ConvertCashDrawers() {
            return ConvertList(_locationSettings.CashDrawers.Values, _mapper.CreateCashDrawer);
        }

        public List<Charity> ConvertCharities() {
            return ConvertList(_locationSettings.Charities.Values, _mapper.CreateCharity);
        }

        public List<ChildPrice> ConvertChildPrices() {
            return ConvertList(_locationSettings.ChildPrices.Values, _mapper.CreateChildPrice);
        }

        public List<CustomerAttribute> ConvertCustomerAttributes() {
            return ConvertList(_locationSettings.CustomerAttributes.Values, _mapper.CreateCustomerAttribute);
        }

        public List<DayPart> ConvertDayParts() {
            return ConvertList(_locationSettings.DayParts.Values, _mapper.CreateDayPart);
        }

        public List<DepositType> ConvertDepositTypes() {
            return ConvertList(_locationSettings.DepositTypes.Values, _mapper.CreateDepositType);
        }

        public List<Destination> ConvertDestinations() {
            return ConvertList(_locationSettings.Destinations.Values, _mapper.CreateDestination);
        }

        public List<DiscountGroup> ConvertDiscountGroups() {
            return ConvertList(_locationSettings.DiscountGroups.Values, _mapper.CreateDiscountGroup);
        }

        public List<Discount> ConvertDiscounts() {
            return ConvertList(_locationSettings.Discounts.Values, _mapper.CreateDiscount);
        }

        public List<EmailTemplate> ConvertEmailTemplates() {
            return ConvertList(_locationSettings.EmailTemplates.Values, _mapper.CreateEmailTemplate);
        }

        public List<Employee> ConvertEmployees() {
            return ConvertList(_locationSettings.Employees.Values, _mapper.CreateEmployee);
        }

        public List<GiftCardFilter> ConvertGiftCardFilters() {
            return ConvertList(_locationSettings.GiftCardFilters.Values, _mapper.CreateGiftCardFilter);
        }

        public List<Integration> ConvertIntegrations() {
            return ConvertList(_locationSettings.Integrations.Values, _mapper.CreateIntegration);
        }

        public List<ItemGroup> ConvertItemGroups() {
            return ConvertList(_locationSettings.ItemGroups.Values, _mapper.CreateItemGroup);
        }

        public List<Item> ConvertItems() {
            return ConvertList(_locationSettings.Items.Values, _mapper.CreateItem);
        }

        public List<ItemSizeGroup> ConvertItemSizeGroups() {
            return ConvertList(_locationSettings.ItemSizeGroups.Values, _mapper.CreateItemSizeGroup);
        }

        public List<Job> ConvertJobs() {
            return ConvertList(_locationSettings.Jobs.Values, _mapper.CreateJob);
        }

        public List<KeyIngredient> ConvertKeyIngredients() {
            return ConvertList(_locationSettings.KeyIngredients.Values, _mapper.CreateKeyIngredient);
        }

        public List<KitchenKeyIngredientSummary> ConvertKitchenKeyIngredientSummaries() {
            // The source collection, the result type and the mapper method all use the
            // KitchenKeyIngredientSummary name. Execute assigns this list right after
            // KeyIngredients.
            return ConvertList(_locationSettings.KitchenKeyIngredientSummaries.Values, _mapper.CreateKitchenKeyIngredientSummary);
        }

        public List<KeyboardShortcut> ConvertKeyboardShortcuts() {
            return ConvertList(_locationSettings.KeyboardShortcuts.Values, _mapper.CreateKeyboardShortcut);
        }

        public List<KitchenKeypad> ConvertKitchenKeypads() {
            return ConvertList(_locationSettings.KitchenKeypads.Values, _mapper.CreateKitchenKeypad);
        }

        public List<KitchenQueue> ConvertKitchenQueues() {
            return ConvertList(_locationSettings.KitchenQueues.Values, _mapper.CreateKitchenQueue);
        }

        /// <summary>
        /// The source collection for this list is VideoGroups, while the result type and mapper
        /// method use the KitchenVideoGroup name.
        /// </summary>
        public List<KitchenVideoGroup> ConvertKitchenVideoGroups() {
            // Each element of VideoGroups.Values is handed to CreateKitchenVideoGroup, one call
            // per entry.
            return ConvertList(_locationSettings.VideoGroups.Values, _mapper.CreateKitchenVideoGroup);
        }

        public List<KitchenView> ConvertKitchenViews() {
            return ConvertList(_locationSettings.KitchenViews.Values, _mapper.CreateKitchenView);
        }

        public List<Label> ConvertLabels() {
            return ConvertList(_locationSettings.Labels.Values, _mapper.CreateLabel);
        }

        public List<LaborGroup> ConvertLaborGroups() {
            return ConvertList(_locationSettings.LaborGroups.Values, _mapper.CreateLaborGroup);
        }

        public List<Lane> ConvertLanes() {
            return ConvertList(_locationSettings.Lanes.Values, _mapper.CreateLane);
        }

        public List<LoyaltyAdjustmentReason> ConvertLoyaltyAdjustmentReasons() {
            return ConvertList(_locationSettings.LoyaltyAdjustmentReasons.Values, _mapper.CreateLoyaltyAdjustmentReason);
        }

        public List<LoyaltyCard> ConvertLoyaltyCards() {
            return ConvertList(_locationSettings.LoyaltyCards.Values, _mapper.CreateLoyaltyCard);
        }

        public List<LoyaltyEvent> ConvertLoyaltyEvents() {
            return ConvertList(_locationSettings.LoyaltyEvents.Values, _mapper.CreateLoyaltyEvent);
        }

        public List<LoyaltyPlan> ConvertLoyaltyPlans() {
            return ConvertList(_locationSettings.LoyaltyPlans.Values, _mapper.CreateLoyaltyPlan);
        }

        public List<LoyaltyReward> ConvertLoyaltyRewards() {
            return ConvertList(_locationSettings.LoyaltyRewards.Values, _mapper.CreateLoyaltyReward);
        }

        public List<MarketingCampaign> ConvertMarketingCampaigns() {
            return ConvertList(_locationSettings.MarketingCampaigns.Values, _mapper.CreateMarketingCampaign);
        }

        public List<MenuCategory> ConvertMenuCategories() {
            return ConvertList(_locationSettings.MenuCategories.Values, _mapper.CreateMenuCategory);
        }

        public List<MenuItem> ConvertMenuItems() {
            return ConvertList(_locationSettings.MenuItems.Values, _mapper.CreateMenuItem);
        }

        public List<Menu> ConvertMenus() {
            return ConvertList(_locationSettings.Menus.Values, _mapper.CreateMenu);
        }

        public List<ModifierCode> ConvertModifierCodes() {
            return ConvertList(_locationSettings.ModifierCodes.Values, _mapper.CreateModifierCode);
        }

        public List<ModifierGroup> ConvertModifierGroups() {
            return ConvertList(_locationSettings.ModifierGroups.Values, _mapper.CreateModifierGroup);
        }

        public List<ModifierTier> ConvertModifierTiers() {
            return ConvertList(_locationSettings.ModifierTiers.Values, _mapper.CreateModifierTier);
        }

        /// <summary>
        /// Unlike the list converters, this builds one Options object from the single Options group
        /// on the source settings. Execute skips it when IgnoreOptions is true.
        /// </summary>
        public Options ConvertOptions() {
            // Options is read once into o, so each option group below comes from the same Options
            // instance. If Options is null, the first member access in the initializer throws
            // NullReferenceException.
            var o = _locationSettings.Options;

            // The initializer runs the Create calls in the order written, from Accounting to
            // System. An exception from any of them propagates, and no Options object is returned.
            // Two entries differ from a plain one-to-one mapping. Location first casts o.Location
            // to Pos.LocationOptions, the type CreateLocationOptions receives. Kitchen also
            // receives System.ExternalKitchen and the whole Destinations collection, not just its
            // Values, both read again through _locationSettings.
            return new Options {
                Accounting = _mapper.CreateAccountingOptions(o.Accounting),
                CompCard = _mapper.CreateCompCardOptions(o.CompCard),
                Customer = _mapper.CreateCustomerOptions(o.Customer),
                CustomerDisplay = _mapper.CreateCustomerDisplayOptions(o.CustomerDisplay),
                CustomerPortal = _mapper.CreateCustomerPortalOptions(o.CustomerPortal),
                DriveThru = _mapper.CreateDriveThruOptions(o.DriveThru),
                FutureOrdering = _mapper.CreateFutureOrderingOptions(o.FutureOrdering),
                Labor = _mapper.CreateLaborOptions(o.Labor),
                Location = _mapper.CreateLocationOptions((Pos.LocationOptions)o.Location),
                Loyalty = _mapper.CreateLoyaltyOptions(o.Loyalty),
                Kitchen = _mapper.CreateKitchenOptions(o.Kitchen, _locationSettings.Options.System.ExternalKitchen, _locationSettings.Destinations),
                OnlineOrdering = _mapper.CreateOnlineOrderingOptions(o.OnlineOrdering),
                Ordering = _mapper.CreateOrderingOptions(o.Ordering),
                Payment = _mapper.CreatePaymentOptions(o.Payment),
                PrepaidItem = _mapper.CreatePrepaidItemOptions(o.PrepaidItem),
                Printing = _mapper.CreatePrintingOptions(o.Printing),
                Promotion = _mapper.CreatePromotionOptions(o.Promotion),
                Sms = _mapper.CreateSmsOptions(o.Sms),
                System = _mapper.CreateSystemOptions(o.System)
            };
        }

        public List<Panel> ConvertPanels() {
            // Same one-entry-per-element pattern; Execute places Panels after ModifierTiers, as in
            // the method order here.
            return ConvertList(_locationSettings.Panels.Values, _mapper.CreatePanel);
        }

        public List<PaymentDevice> ConvertPaymentDevices() {
            return ConvertList(_locationSettings.PaymentDevices.Values, _mapper.CreatePaymentDevice);
        }

        public List<Permission> ConvertPermissions() {
            return ConvertList(_locationSettings.Permissions.Values, _mapper.CreatePermission);
        }

        public List<PettyAccount> ConvertPettyAccounts() {
            return ConvertList(_locationSettings.PettyAccounts.Values, _mapper.CreatePettyAccount);
        }

        public List<PriceChange> ConvertPriceChanges() {
            return ConvertList(_locationSettings.PriceChanges.Values, _mapper.CreatePriceChange);
        }

        public List<PriceLevel> ConvertPriceLevels() {
            return ConvertList(_locationSettings.PriceLevels.Values, _mapper.CreatePriceLevel);
        }

        public List<PrinterGroup> ConvertPrinterGroups() {
            return ConvertList(_locationSettings.PrinterGroups.Values, _mapper.CreatePrinterGroup);
        }

        public List<Printer> ConvertPrinters() {
            return ConvertList(_locationSettings.Printers.Values, _mapper.CreatePrinter);
        }

        public List<Promotion> ConvertPromotions() {
            return ConvertList(_locationSettings.Promotions.Values, _mapper.CreatePromotion);
        }

        public List<PrinterMessage> ConvertPrinterMessages() {
            return ConvertList(_locationSettings.PrinterMessages.Values, _mapper.CreatePrinterMessage);
        }

        public List<RefundReason> ConvertRefundReasons() {
            return ConvertList(_locationSettings.RefundReasons.Values, _mapper.CreateRefundReason);
        }

        public List<RevenueCenter> ConvertRevenueCenters() {
            return ConvertList(_locationSettings.RevenueCenters.Values, _mapper.CreateRevenueCenter);
        }

        public List<Scale> ConvertScales() {
            return ConvertList(_locationSettings.Scales.Values, _mapper.CreateScale);
        }

        public List<ScheduledEvent> ConvertScheduledEvents() {
            return ConvertList(_locationSettings.ScheduledEvents.Values, _mapper.CreateScheduledEvent);
        }

        public List<Screen> ConvertScreens() {
            return ConvertList(_locationSettings.Screens.Values, _mapper.CreateScreen);
        }

        public List<ScriptFunction> ConvertScriptFunctions() {
            return ConvertList(_locationSettings.ScriptFunctions.Values, _mapper.CreateScriptFunction);
        }

        public List<Section> ConvertSections() {
            return ConvertList(_locationSettings.Sections.Values, _mapper.CreateSection);
        }

        public List<SecurityLevel> ConvertSecurityLevels() {
            return ConvertList(_locationSettings.SecurityLevels.Values, _mapper.CreateSecurityLevel);
        }

        public List<ShiftEditReason> ConvertShiftEditReasons() {
            return ConvertList(_locationSettings.ShiftEditReasons.Values, _mapper.CreateShiftEditReason);
        }

        public List<SmartGroup> ConvertSmartGroups() {
            return ConvertList(_locationSettings.SmartGroups.Values, _mapper.CreateSmartGroup);
        }

        public List<Station> ConvertStations() {
            return ConvertList(_locationSettings.Stations.Values, _mapper.CreateStation);
        }

        public List<Surcharge> ConvertSurcharges() {
            return ConvertList(_locationSettings.Surcharges.Values, _mapper.CreateSurcharge);
        }

        public List<SurveyQuestionGroup> ConvertSurveyQuestionGroups() {
            return ConvertList(_locationSettings.SurveyQuestionGroups.Values, _mapper.CreateSurveyQuestionGroup);
        }

        public List<SurveyQuestion> ConvertSurveyQuestions() {
            return ConvertList(_locationSettings.SurveyQuestions.Values, _mapper.CreateSurveyQuestion);
        }

        public List<SurveyRatingScale> ConvertSurveyRatingScales() {
            return ConvertList(_locationSettings.SurveyRatingScales.Values, _mapper.CreateSurveyRatingScale);
        }

        public List<Survey> ConvertSurveys() {
            return ConvertList(_locationSettings.Surveys.Values, _mapper.CreateSurvey);
        }

        public List<Table> ConvertTables() {
            return ConvertList(_locationSettings.Tables.Values, _mapper.CreateTable);
        }

        public List<Tare> ConvertTares() {
            return ConvertList(_locationSettings.Tares.Values, _mapper.CreateTare);
        }

        public List<Tax> ConvertTaxes() {
            return ConvertList(_locationSettings.Taxes.Values, _mapper.CreateTax);
        }

        public List<Tender> ConvertTenders() {
            return ConvertList(_locationSettings.Tenders.Values, _mapper.CreateTender);
        }

        public List<Terminal> ConvertTerminals() {
            return ConvertList(_locationSettings.Terminals.Values, _mapper.CreateTerminal);
        }

        public List<VoidReason> ConvertVoidReasons() {
            // The last list converter. VoidReasons is also the last list that Execute fills.
            return ConvertList(_locationSettings.VoidReasons.Values, _mapper.CreateVoidReason);
        }

        /// <summary>
        /// Builds a complete NodeSettings in one pass. Each Convert method is invoked exactly once,
        /// so every mapper Create method runs once per entry of its source collection.
        /// </summary>
        public NodeSettings Execute() {
            // The initializer evaluates the converters in the order listed, which differs slightly
            // from declaration order (KeyboardShortcuts before KeyIngredients, SecurityLevels
            // before Sections, Surveys before the survey parts). An exception from any converter
            // propagates, and no partially filled NodeSettings is returned.
            var settings = new NodeSettings {
                Brands = ConvertBrands(),
                CashDrawers = ConvertCashDrawers(),
                Charities = ConvertCharities(),
                ChildPrices = ConvertChildPrices(),
                CustomerAttributes = ConvertCustomerAttributes(),
                DayParts = ConvertDayParts(),
                DepositTypes = ConvertDepositTypes(),
                Destinations = ConvertDestinations(),
                DiscountGroups = ConvertDiscountGroups(),
                Discounts = ConvertDiscounts(),
                EmailTemplates = ConvertEmailTemplates(),
                Employees = ConvertEmployees(),
                GiftCardFilters = ConvertGiftCardFilters(),
                Integrations = ConvertIntegrations(),
                ItemGroups = ConvertItemGroups(),
                Items = ConvertItems(),
                ItemSizeGroups = ConvertItemSizeGroups(),
                Jobs = ConvertJobs(),
                KeyboardShortcuts = ConvertKeyboardShortcuts(),
                KeyIngredients = ConvertKeyIngredients(),
                KitchenKeyIngredientSummaries = ConvertKitchenKeyIngredientSummaries(),
                KitchenKeypads = ConvertKitchenKeypads(),
                KitchenQueues = ConvertKitchenQueues(),
                KitchenVideoGroups = ConvertKitchenVideoGroups(),
                KitchenViews = ConvertKitchenViews(),
                Labels = ConvertLabels(),
                LaborGroups = ConvertLaborGroups(),
                Lanes = ConvertLanes(),
                LoyaltyAdjustmentReasons = ConvertLoyaltyAdjustmentReasons(),
                LoyaltyCards = ConvertLoyaltyCards(),
                LoyaltyEvents = ConvertLoyaltyEvents(),
                LoyaltyPlans = ConvertLoyaltyPlans(),
                LoyaltyRewards = ConvertLoyaltyRewards(),
                MarketingCampaigns = ConvertMarketingCampaigns(),
                MenuCategories = ConvertMenuCategories(),
                MenuItems = ConvertMenuItems(),
                Menus = ConvertMenus(),
                ModifierCodes = ConvertModifierCodes(),
                ModifierGroups = ConvertModifierGroups(),
                ModifierTiers = ConvertModifierTiers(),
                Panels = ConvertPanels(),
                PaymentDevices = ConvertPaymentDevices(),
                Permissions = ConvertPermissions(),
                PettyAccounts = ConvertPettyAccounts(),
                PriceChanges = ConvertPriceChanges(),
                PriceLevels = ConvertPriceLevels(),
                PrinterGroups = ConvertPrinterGroups(),
                Printers = ConvertPrinters(),
                Promotions = ConvertPromotions(),
                PrinterMessages = ConvertPrinterMessages(),
                RefundReasons = ConvertRefundReasons(),
                RevenueCenters = ConvertRevenueCenters(),
                Scales = ConvertScales(),
                ScheduledEvents = ConvertScheduledEvents(),
                Screens = ConvertScreens(),
                ScriptFunctions = ConvertScriptFunctions(),
                SecurityLevels = ConvertSecurityLevels(),
                Sections = ConvertSections(),
                ShiftEditReasons = ConvertShiftEditReasons(),
                SmartGroups = ConvertSmartGroups(),
                Stations = ConvertStations(),
                Surcharges = ConvertSurcharges(),
                Surveys = ConvertSurveys(),
                SurveyQuestionGroups = ConvertSurveyQuestionGroups(),
                SurveyQuestions = ConvertSurveyQuestions(),
                SurveyRatingScales = ConvertSurveyRatingScales(),
                Tables = ConvertTables(),
                Tares = ConvertTares(),
                Taxes = ConvertTaxes(),
                Tenders = ConvertTenders(),
                Terminals = ConvertTerminals(),
                VoidReasons = ConvertVoidReasons()
            };

            // Options is converted only after all lists have succeeded. When IgnoreOptions is
            // true, settings.Options is never assigned here and keeps whatever value NodeSettings
            // gives it on construction.
            if (!IgnoreOptions) {
                settings.Options = ConvertOptions();
            }

            // The returned object holds the new lists built above. A later Execute call builds an
            // entirely separate set.
            return settings;
        }

        /// <summary>
        /// Shared by every list converter. The generic parameters are inferred from the Values
        /// collection and the mapper method group, so each call site needs no explicit types.
        /// </summary>
        private List<T> ConvertList<T, TCore>(IEnumerable<TCore> coreSettings, Func<TCore, T> conversionFunc) {
            // ToList forces the Select projection right away, so all conversion calls finish
            // before this returns, and a throwing conversion surfaces here rather than on later
            // enumeration. A null coreSettings makes Select throw ArgumentNullException.
            return coreSettings.Select(conversionFunc).ToList();
        }
    }
}
