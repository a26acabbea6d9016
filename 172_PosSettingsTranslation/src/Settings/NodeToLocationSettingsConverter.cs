/*
 * Turns one NodeSettings object into a LocationSettings object for a given location id. Execute
 * builds a new LocationSettings and fills each collection property through a private Convert
 * method. Each of those methods passes the matching NodeSettings collection and a
 * NodeToLocationSettingsMapper factory to ProcessNodeSettingsList, which maps every element into a
 * new keyed collection of the target type. Options is the one single-object setting; it is
 * converted directly, and only when IgnoreOptions is false. The source object and location id are
 * fixed at construction, so IgnoreOptions must be set before Execute for it to have any effect.
 */
using System;
using System.Collections.Generic;

using Pos;

namespace Pos.Settings.Translation.Settings
{
    /// <summary>
    /// Besides IgnoreOptions it has only read-only fields, so one instance can run Execute many
    /// times. Each run reads the current contents of the source collections.
    /// </summary>
    public class NodeToLocationSettingsConverter
    {
        #region Fields

        /// <summary>
        /// Written only to LocationSettings.LocationId; none of the mappers receive it, so
        /// converted child settings get no location id from this class.
        /// </summary>
        private readonly Guid _locationId;
        /// <summary>
        /// Not checked for null in the constructor; a null value surfaces as a
        /// NullReferenceException at the first collection read inside Execute, not at construction.
        /// </summary>
        private readonly NodeSettings _nodeSettings;

        #endregion Fields

        #region Properties

        /// <summary>
        /// When true, ConvertOptions is never called, so NodeSettings.Options is not read and
        /// LocationSettings.Options keeps the value a new LocationSettings starts with. It defaults
        /// to false, so options are converted unless the caller opts out before calling Execute.
        /// </summary>
        public bool IgnoreOptions { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Only stores its arguments and does no conversion. Changes made to the NodeSettings
        /// collections before Execute are therefore picked up, because the reference itself is
        /// kept.
        /// </summary>
        public NodeToLocationSettingsConverter(NodeSettings nodeSettings, Guid locationId)
        {
            _nodeSettings = nodeSettings;
            _locationId = locationId;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Every Convert method below follows this shape. It names the input element type, the Pos
        /// output element type and the Pos collection type explicitly, because TDictionary appears
        /// in no argument and cannot be inferred. It then passes the matching NodeSettings
        /// collection and its mapper method group. Adding a new setting kind means adding one such
        /// method and one line in CreateLocationSettings.
        /// </summary>
        private Pos.Brands ConvertBrands() => ProcessNodeSettingsList<Brand, Pos.Brand, Pos.Brands>(_nodeSettings.Brands, NodeToLocationSettingsMapper.CreateBrand);

        private Pos.CashDrawers ConvertCashDrawers() => ProcessNodeSettingsList<CashDrawer, Pos.CashDrawer, Pos.CashDrawers>(_nodeSettings.CashDrawers, NodeToLocationSettingsMapper.CreateCashDrawer);

        private Pos.Charities ConvertCharities() => ProcessNodeSettingsList<Charity, Pos.Charity, Pos.Charities>(_nodeSettings.Charities, NodeToLocationSettingsMapper.CreateCharity);

        private Pos.ChildPrices ConvertChildPrices() => ProcessNodeSettingsList<ChildPrice, Pos.ChildPrice, Pos.ChildPrices>(_nodeSettings.ChildPrices, NodeToLocationSettingsMapper.CreateChildPrice);

        private Pos.CustomerAttributes ConvertCustomerAttributes() => ProcessNodeSettingsList<CustomerAttribute, Pos.CustomerAttribute, Pos.CustomerAttributes>(_nodeSettings.CustomerAttributes, NodeToLocationSettingsMapper.CreateCustomerAttribute);

        private Pos.DayParts ConvertDayParts() => ProcessNodeSettingsList<DayPart, Pos.DayPart, Pos.DayParts>(_nodeSettings.DayParts, NodeToLocationSettingsMapper.CreateDayPart);

        private Pos.DepositTypes ConvertDepositTypes() => ProcessNodeSettingsList<DepositType, Pos.DepositType, Pos.DepositTypes>(_nodeSettings.DepositTypes, NodeToLocationSettingsMapper.CreateDepositType);

        private Pos.Destinations ConvertDestinations() => ProcessNodeSettingsList<Destination, Pos.Destination, Pos.Destinations>(_nodeSettings.Destinations, NodeToLocationSettingsMapper.CreateDestination);

        private Pos.DiscountGroups ConvertDiscountGroups() => ProcessNodeSettingsList<DiscountGroup, Pos.DiscountGroup, Pos.DiscountGroups>(_nodeSettings.DiscountGroups, NodeToLocationSettingsMapper.CreateDiscountGroup);

        private Pos.Discounts ConvertDiscounts() => ProcessNodeSettingsList<Discount, Pos.Discount, Pos.Discounts>(_nodeSettings.Discounts, NodeToLocationSettingsMapper.CreateDiscount);

        private Pos.EmailTemplates ConvertEmailTemplates() => ProcessNodeSettingsList<EmailTemplate, Pos.EmailTemplate, Pos.EmailTemplates>(_nodeSettings.EmailTemplates, NodeToLocationSettingsMapper.CreateEmailTemplate);

        private Pos.Employees ConvertEmployees() => ProcessNodeSettingsList<Employee, Pos.Employee, Pos.Employees>(_nodeSettings.Employees, NodeToLocationSettingsMapper.CreateEmployee);

        private Pos.GiftCardFilters ConvertGiftCardFilters() => ProcessNodeSettingsList<GiftCardFilter, Pos.GiftCardFilter, Pos.GiftCardFilters>(_nodeSettings.GiftCardFilters, NodeToLocationSettingsMapper.CreateGiftCardFilter);

        private Pos.Integrations ConvertIntegrations() => ProcessNodeSettingsList<Integration, Pos.Integration, Pos.Integrations>(_nodeSettings.Integrations, NodeToLocationSettingsMapper.CreateIntegration);

        private Pos.ItemGroups ConvertItemGroups() => ProcessNodeSettingsList<ItemGroup, Pos.ItemGroup, Pos.ItemGroups>(_nodeSettings.ItemGroups, NodeToLocationSettingsMapper.CreateItemGroup);

        private Pos.Items ConvertItems() => ProcessNodeSettingsList<Item, Pos.Item, Pos.Items>(_nodeSettings.Items, NodeToLocationSettingsMapper.CreateItem);

        private Pos.ItemSizeGroups ConvertItemSizeGroups() => ProcessNodeSettingsList<ItemSizeGroup, Pos.ItemSizeGroup, Pos.ItemSizeGroups>(_nodeSettings.ItemSizeGroups, NodeToLocationSettingsMapper.CreateItemSizeGroup);

        private Pos.Jobs ConvertJobs() => ProcessNodeSettingsList<Job, Pos.Job, Pos.Jobs>(_nodeSettings.Jobs, NodeToLocationSettingsMapper.CreateJob);

        private Pos.KeyboardShortcuts ConvertKeyboardShortcuts() => ProcessNodeSettingsList<KeyboardShortcut, Pos.KeyboardShortcut, Pos.KeyboardShortcuts>(_nodeSettings.KeyboardShortcuts, NodeToLocationSettingsMapper.CreateKeyboardShortcut);

        private Pos.KeyIngredients ConvertKeyIngredients() => ProcessNodeSettingsList<KeyIngredient, Pos.KeyIngredient, Pos.KeyIngredients>(_nodeSettings.KeyIngredients, NodeToLocationSettingsMapper.CreateKeyIngredient);

        private Pos.KitchenKeyIngredientSummaries ConvertKitchenKeyIngredientSummaries() => ProcessNodeSettingsList<KitchenKeyIngredientSummary, Pos.KitchenKeyIngredientSummary, Pos.KitchenKeyIngredientSummaries>(_nodeSettings.KitchenKeyIngredientSummaries, NodeToLocationSettingsMapper.CreateKitchenKeyIngredientSummary);

        private Pos.KitchenKeypads ConvertKitchenKeypads() => ProcessNodeSettingsList<KitchenKeypad, Pos.KitchenKeypad, Pos.KitchenKeypads>(_nodeSettings.KitchenKeypads, NodeToLocationSettingsMapper.CreateKitchenKeypad);

        private Pos.KitchenQueues ConvertKitchenQueues() => ProcessNodeSettingsList<KitchenQueue, Pos.KitchenQueue, Pos.KitchenQueues>(_nodeSettings.KitchenQueues, NodeToLocationSettingsMapper.CreateKitchenQueue);

        private Pos.KitchenViews ConvertKitchenViews() => ProcessNodeSettingsList<KitchenView, Pos.KitchenView, Pos.KitchenViews>(_nodeSettings.KitchenViews, NodeToLocationSettingsMapper.CreateKitchenView);

        private Pos.Labels ConvertLabels() => ProcessNodeSettingsList<Label, Pos.Label, Pos.Labels>(_nodeSettings.Labels, NodeToLocationSettingsMapper.CreateLabel);

        private Pos.LaborGroups ConvertLaborGroups() => ProcessNodeSettingsList<LaborGroup, Pos.LaborGroup, Pos.LaborGroups>(_nodeSettings.LaborGroups, NodeToLocationSettingsMapper.CreateLaborGroup);

        private Pos.Lanes ConvertLanes() => ProcessNodeSettingsList<Lane, Pos.Lane, Pos.Lanes>(_nodeSettings.Lanes, NodeToLocationSettingsMapper.CreateLane);

        private Pos.LoyaltyAdjustmentReasons ConvertLoyaltyAdjustmentReasons() => ProcessNodeSettingsList<LoyaltyAdjustmentReason, Pos.LoyaltyAdjustmentReason, Pos.LoyaltyAdjustmentReasons>(_nodeSettings.LoyaltyAdjustmentReasons, NodeToLocationSettingsMapper.CreateLoyaltyAdjustmentReason);

        private Pos.LoyaltyCards ConvertLoyaltyCards() => ProcessNodeSettingsList<LoyaltyCard, Pos.LoyaltyCard, Pos.LoyaltyCards>(_nodeSettings.LoyaltyCards, NodeToLocationSettingsMapper.CreateLoyaltyCard);

        private Pos.LoyaltyEvents ConvertLoyaltyEvents() => ProcessNodeSettingsList<LoyaltyEvent, Pos.LoyaltyEvent, Pos.LoyaltyEvents>(_nodeSettings.LoyaltyEvents, NodeToLocationSettingsMapper.CreateLoyaltyEvent);

        private Pos.LoyaltyPlans ConvertLoyaltyPlans() => ProcessNodeSettingsList<LoyaltyPlan, Pos.LoyaltyPlan, Pos.LoyaltyPlans>(_nodeSettings.LoyaltyPlans, NodeToLocationSettingsMapper.CreateLoyaltyPlan);

        private Pos.LoyaltyRewards ConvertLoyaltyRewards() => ProcessNodeSettingsList<LoyaltyReward, Pos.LoyaltyReward, Pos.LoyaltyRewards>(_nodeSettings.LoyaltyRewards, NodeToLocationSettingsMapper.CreateLoyaltyReward);

        private Pos.MarketingCampaigns ConvertMarketingCampaigns() => ProcessNodeSettingsList<MarketingCampaign, Pos.MarketingCampaign, Pos.MarketingCampaigns>(_nodeSettings.MarketingCampaigns, NodeToLocationSettingsMapper.CreateMarketingCampaign);

        private Pos.MenuCategories ConvertMenuCategories() => ProcessNodeSettingsList<MenuCategory, Pos.MenuCategory, Pos.MenuCategories>(_nodeSettings.MenuCategories, NodeToLocationSettingsMapper.CreateMenuCategory);

        private Pos.MenuItems ConvertMenuItems() => ProcessNodeSettingsList<MenuItem, Pos.MenuItem, Pos.MenuItems>(_nodeSettings.MenuItems, NodeToLocationSettingsMapper.CreateMenuItem);

        private Pos.Menus ConvertMenus() => ProcessNodeSettingsList<Menu, Pos.Menu, Pos.Menus>(_nodeSettings.Menus, NodeToLocationSettingsMapper.CreateMenu);

        private Pos.ModifierCodes ConvertModifierCodes() => ProcessNodeSettingsList<ModifierCode, Pos.ModifierCode, Pos.ModifierCodes>(_nodeSettings.ModifierCodes, NodeToLocationSettingsMapper.CreateModifierCode);

        private Pos.ModifierGroups ConvertModifierGroups() => ProcessNodeSettingsList<ModifierGroup, Pos.ModifierGroup, Pos.ModifierGroups>(_nodeSettings.ModifierGroups, NodeToLocationSettingsMapper.CreateModifierGroup);

        private Pos.ModifierTiers ConvertModifierTiers() => ProcessNodeSettingsList<ModifierTier, Pos.ModifierTier, Pos.ModifierTiers>(_nodeSettings.ModifierTiers, NodeToLocationSettingsMapper.CreateModifierTier);

        /// <summary>
        /// Options is a single object rather than a list, so it skips ProcessNodeSettingsList and
        /// goes straight to the mapper. It is the only Convert method not called inside the object
        /// initializer in CreateLocationSettings.
        /// </summary>
        private Pos.Options ConvertOptions() => NodeToLocationSettingsMapper.CreateOptions(_nodeSettings.Options);

        private Pos.Panels ConvertPanels() => ProcessNodeSettingsList<Panel, Pos.Panel, Pos.Panels>(_nodeSettings.Panels, NodeToLocationSettingsMapper.CreatePanel);

        private Pos.PaymentDevices ConvertPaymentDevices() => ProcessNodeSettingsList<PaymentDevice, Pos.PaymentDevice, Pos.PaymentDevices>(_nodeSettings.PaymentDevices, NodeToLocationSettingsMapper.CreatePaymentDevice);

        private Pos.Permissions ConvertPermissions() => ProcessNodeSettingsList<Permission, Pos.Permission, Pos.Permissions>(_nodeSettings.Permissions, NodeToLocationSettingsMapper.CreatePermission);

        private Pos.PettyAccounts ConvertPettyAccounts() => ProcessNodeSettingsList<PettyAccount, Pos.PettyAccount, Pos.PettyAccounts>(_nodeSettings.PettyAccounts, NodeToLocationSettingsMapper.CreatePettyAccount);

        private Pos.PriceChanges ConvertPriceChanges() => ProcessNodeSettingsList<PriceChange, Pos.PriceChange, Pos.PriceChanges>(_nodeSettings.PriceChanges, NodeToLocationSettingsMapper.CreatePriceChange);

        private Pos.PriceLevels ConvertPriceLevels() => ProcessNodeSettingsList<PriceLevel, Pos.PriceLevel, Pos.PriceLevels>(_nodeSettings.PriceLevels, NodeToLocationSettingsMapper.CreatePriceLevel);

        private Pos.PrinterGroups ConvertPrinterGroups() => ProcessNodeSettingsList<PrinterGroup, Pos.PrinterGroup, Pos.PrinterGroups>(_nodeSettings.PrinterGroups, NodeToLocationSettingsMapper.CreatePrinterGroup);

        private Pos.Printers ConvertPrinters() => ProcessNodeSettingsList<Printer, Pos.Printer, Pos.Printers>(_nodeSettings.Printers, NodeToLocationSettingsMapper.CreatePrinter);

        private Pos.Promotions ConvertPromotions() => ProcessNodeSettingsList<Promotion, Pos.Promotion, Pos.Promotions>(_nodeSettings.Promotions, NodeToLocationSettingsMapper.CreatePromotion);

        private Pos.PrinterMessages ConvertPrinterMessages() => ProcessNodeSettingsList<PrinterMessage, Pos.PrinterMessage, Pos.PrinterMessages>(_nodeSettings.PrinterMessages, NodeToLocationSettingsMapper.CreatePrinterMessage);

        private Pos.RefundReasons ConvertRefundReasons() => ProcessNodeSettingsList<RefundReason, Pos.RefundReason, Pos.RefundReasons>(_nodeSettings.RefundReasons, NodeToLocationSettingsMapper.CreateRefundReason);

        private Pos.RevenueCenters ConvertRevenueCenters() => ProcessNodeSettingsList<RevenueCenter, Pos.RevenueCenter, Pos.RevenueCenters>(_nodeSettings.RevenueCenters, NodeToLocationSettingsMapper.CreateRevenueCenter);

        private Pos.Scales ConvertScales() => ProcessNodeSettingsList<Scale, Pos.Scale, Pos.Scales>(_nodeSettings.Scales, NodeToLocationSettingsMapper.CreateScale);

        private Pos.ScheduledEvents ConvertScheduledEvents() => ProcessNodeSettingsList<ScheduledEvent, Pos.ScheduledEvent, Pos.ScheduledEvents>(_nodeSettings.ScheduledEvents, NodeToLocationSettingsMapper.CreateScheduledEvent);

        private Pos.Screens ConvertScreens() => ProcessNodeSettingsList<Screen, Pos.Screen, Pos.Screens>(_nodeSettings.Screens, NodeToLocationSettingsMapper.CreateScreen);

        private Pos.ScriptFunctions ConvertScriptFunctions() => ProcessNodeSettingsList<ScriptFunction, Pos.ScriptFunction, Pos.ScriptFunctions>(_nodeSettings.ScriptFunctions, NodeToLocationSettingsMapper.CreateScriptFunction);

        private Pos.Sections ConvertSections() => ProcessNodeSettingsList<Section, Pos.Section, Pos.Sections>(_nodeSettings.Sections, NodeToLocationSettingsMapper.CreateSection);

        private Pos.SecurityLevels ConvertSecurityLevels() => ProcessNodeSettingsList<SecurityLevel, Pos.SecurityLevel, Pos.SecurityLevels>(_nodeSettings.SecurityLevels, NodeToLocationSettingsMapper.CreateSecurityLevel);

        private Pos.ShiftEditReasons ConvertShiftEditReasons() => ProcessNodeSettingsList<ShiftEditReason, Pos.ShiftEditReason, Pos.ShiftEditReasons>(_nodeSettings.ShiftEditReasons, NodeToLocationSettingsMapper.CreateShiftEditReason);

        private Pos.SmartGroups ConvertSmartGroups() => ProcessNodeSettingsList<SmartGroup, Pos.SmartGroup, Pos.SmartGroups>(_nodeSettings.SmartGroups, NodeToLocationSettingsMapper.CreateSmartGroup);

        private Pos.Stations ConvertStations() => ProcessNodeSettingsList<Station, Pos.Station, Pos.Stations>(_nodeSettings.Stations, NodeToLocationSettingsMapper.CreateStation);

        private Pos.Surcharges ConvertSurcharges() => ProcessNodeSettingsList<Surcharge, Pos.Surcharge, Pos.Surcharges>(_nodeSettings.Surcharges, NodeToLocationSettingsMapper.CreateSurcharge);

        private Pos.SurveyQuestionGroups ConvertSurveyQuestionGroups() => ProcessNodeSettingsList<SurveyQuestionGroup, Pos.SurveyQuestionGroup, Pos.SurveyQuestionGroups>(_nodeSettings.SurveyQuestionGroups, NodeToLocationSettingsMapper.CreateSurveyQuestionGroup);

        private Pos.SurveyQuestions ConvertSurveyQuestions() => ProcessNodeSettingsList<SurveyQuestion, Pos.SurveyQuestion, Pos.SurveyQuestions>(_nodeSettings.SurveyQuestions, NodeToLocationSettingsMapper.CreateSurveyQuestion);

        private Pos.SurveyRatingScales ConvertSurveyRatingScales() => ProcessNodeSettingsList<SurveyRatingScale, Pos.SurveyRatingScale, Pos.SurveyRatingScales>(_nodeSettings.SurveyRatingScales, NodeToLocationSettingsMapper.CreateSurveyRatingScale);

        private Pos.Surveys ConvertSurveys() => ProcessNodeSettingsList<Survey, Pos.Survey, Pos.Surveys>(_nodeSettings.Surveys, NodeToLocationSettingsMapper.CreateSurvey);

        private Pos.Tables ConvertTables() => ProcessNodeSettingsList<Table, Pos.Table, Pos.Tables>(_nodeSettings.Tables, NodeToLocationSettingsMapper.CreateTable);

        private Pos.Tares ConvertTares() => ProcessNodeSettingsList<Tare, Pos.Tare, Pos.Tares>(_nodeSettings.Tares, NodeToLocationSettingsMapper.CreateTare);

        private Pos.Taxes ConvertTaxes() => ProcessNodeSettingsList<Tax, Pos.Tax, Pos.Taxes>(_nodeSettings.Taxes, NodeToLocationSettingsMapper.CreateTax);

        private Pos.Tenders ConvertTenders() => ProcessNodeSettingsList<Tender, Pos.Tender, Pos.Tenders>(_nodeSettings.Tenders, NodeToLocationSettingsMapper.CreateTender);

        /// <summary>
        /// The output types come from Pos.Clients rather than Pos, yet they still satisfy the same
        /// constraints. Pos.Clients.Terminal derives from Pos.SettingsObjectBase, and
        /// Pos.Clients.Terminals from Dictionary&lt;int, Pos.Clients.Terminal&gt;.
        /// </summary>
        private Pos.Clients.Terminals ConvertTerminals() => ProcessNodeSettingsList<Terminal, Pos.Clients.Terminal, Pos.Clients.Terminals>(_nodeSettings.Terminals, NodeToLocationSettingsMapper.CreateTerminal);

        /// <summary>
        /// The source is NodeSettings.KitchenVideoGroups with element type KitchenVideoGroup, while
        /// the output is Pos.VideoGroups. Because the names differ, a search by name for either
        /// side alone will miss this pairing.
        /// </summary>
        private Pos.VideoGroups ConvertVideoGroups() => ProcessNodeSettingsList<KitchenVideoGroup, Pos.VideoGroup, Pos.VideoGroups>(_nodeSettings.KitchenVideoGroups, NodeToLocationSettingsMapper.CreateVideoGroup);

        private Pos.VoidReasons ConvertVoidReasons() => ProcessNodeSettingsList<VoidReason, Pos.VoidReason, Pos.VoidReasons>(_nodeSettings.VoidReasons, NodeToLocationSettingsMapper.CreateVoidReason);

        /// <summary>
        /// Runs every list conversion inside one object initializer, which C# evaluates in written
        /// order. An exception from any mapper, or a null source collection, aborts the whole
        /// build, and no partial LocationSettings is returned.
        /// </summary>
        private LocationSettings CreateLocationSettings()
        {
            // The initializer order differs slightly from the method order, with Surveys coming
            // before SurveyQuestionGroups. Each conversion reads only its own source collection.
            var settings = new LocationSettings
            {
                LocationId = _locationId,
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
                Sections = ConvertSections(),
                SecurityLevels = ConvertSecurityLevels(),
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
                VideoGroups = ConvertVideoGroups(),
                VoidReasons = ConvertVoidReasons()
            };

            // Options is assigned after the initializer so that it can be skipped. Its position
            // relative to the lists changes nothing, because ConvertOptions reads only
            // NodeSettings.Options.
            if (!IgnoreOptions)
            {
                settings.Options = ConvertOptions();
            }

            return settings;
        }

        /// <summary>
        /// Public entry point. Each call rebuilds the whole result from the source and returns a
        /// new LocationSettings, with nothing cached between calls.
        /// </summary>
        public LocationSettings Execute() => CreateLocationSettings();

        /// <summary>
        /// Generic core shared by every list conversion: TInSetting is the source element,
        /// TOutSetting the mapped element, and TDictionary the concrete collection to return. The
        /// new() constraint lets the method create the collection itself. The Dictionary&lt;int,
        /// TOutSetting&gt; base gives the int-keyed collection that the Add below works on.
        /// </summary>
        private static TDictionary ProcessNodeSettingsList<TInSetting, TOutSetting, TDictionary>(IEnumerable<TInSetting> settings, Func<TInSetting, TOutSetting> conversionFunc)
                            where TInSetting : OwnedSettingsObject
                            where TOutSetting : Pos.SettingsObjectBase
                            where TDictionary : Dictionary<int, TOutSetting>, new()
        {
            // Creates a fresh collection on every call, so an empty source yields an empty
            // collection rather than null.
            var dictionary = new TDictionary();

            // A null source collection throws NullReferenceException here. Elements are mapped and
            // added one at a time in the source's enumeration order.
            foreach (var nodeSetting in settings)
            {
                // The mapper's result is passed on as returned; a null source element, or a null
                // result from the mapper, is not filtered out here.
                var locationSetting = conversionFunc.Invoke(nodeSetting);
                // This single-argument Add is not Dictionary's own two-argument Add, so it
                // resolves to an extension method. The caller passes no key, so that method
                // decides how the int key is derived and what happens when two settings produce
                // the same key.
                dictionary.Add(locationSetting);
            }

            // Typed as TDictionary, so each Convert wrapper gets its concrete collection type,
            // such as Pos.Brands, without a cast.
            return dictionary;
        }
        #endregion Methods
    }
}
