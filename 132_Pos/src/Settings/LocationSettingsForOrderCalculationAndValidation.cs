/*
 * Holds the part of a location's settings that order calculation and validation uses, and converts
 * between that part and a full ILocationSettings. The constructor copies 21 properties from a full
 * settings object. GetLocationSettings builds a new LocationSettings from those same 21 properties
 * and sets every other collection to null. A round trip through this class therefore keeps only
 * those 21 and drops everything else, such as Employees or Printers.
 */
namespace Pos.Settings
{
	/// <summary>
	/// All properties are settable, so a caller can replace any collection after construction, and
	/// GetLocationSettings reads whatever values are current when it is called.
	/// </summary>
	public class LocationSettingsForOrderCalculationAndValidation : ILocationSettingsForOrderCalculationAndValidation
	{
		public Charities Charities { get; set; }
		public DayParts DayParts { get; set; }
		public Destinations Destinations { get; set; }
		public Discounts Discounts { get; set; }
		public ItemGroups ItemGroups { get; set; }
		public Items Items { get; set; }
		public MenuItems MenuItems { get; set; }
		public ModifierCodes ModifierCodes { get; set; }
		public ModifierGroups ModifierGroups { get; set; }
		public Pos.Options Options { get; set; }
		public PriceChanges PriceChanges { get; set; }
		public PriceLevels PriceLevels { get; set; }
		public PrinterGroups PrinterGroups { get; set; }
		public Promotions Promotions { get; set; }
		public RevenueCenters RevenueCenters { get; set; }
		public ScheduledEvents ScheduledEvents { get; set; }
		public Sections Sections { get; set; }
		public Surcharges Surcharges { get; set; }
		public Taxes Taxes { get; set; }
		public Tenders Tenders { get; set; }
		public Pos.Clients.Terminals Terminals { get; set; }

		/// <summary>
		/// Each call creates a new LocationSettings. Code that receives the result must handle null
		/// for every collection outside the subset.
		/// </summary>
		public ILocationSettings GetLocationSettings()
		{
			// For example, if the source settings had Employees and Taxes set, the result has
			// Taxes equal to the value passed in but Employees null. Brands through VoidReasons
			// are all set to null here.
			return new LocationSettings { Charities = Charities, DayParts = DayParts, Destinations = Destinations, Discounts = Discounts, ItemGroups = ItemGroups, Items = Items, MenuItems = MenuItems, ModifierCodes = ModifierCodes, ModifierGroups = ModifierGroups, Options = Options, PriceChanges = PriceChanges, PriceLevels = PriceLevels, PrinterGroups = PrinterGroups, Promotions = Promotions, RevenueCenters = RevenueCenters, ScheduledEvents = ScheduledEvents, Sections = Sections, Surcharges = Surcharges, Taxes = Taxes, Tenders = Tenders, Terminals = Terminals, Brands = null, CashDrawers = null, MarketingCampaigns = null, MenuCategories = null, ChildPrices = null, KeyIngredients = null, KitchenKeyIngredientSummaries = null, Coins = null, CustomerAttributes = null, DepositTypes = null, DiscountGroups = null, EmailTemplates = null, Employees = null, FloorPlans = null, GiftCardFilters = null, Integrations = null, ItemSizeGroups = null, Jobs = null, KeyboardShortcuts = null, KitchenKeypads = null, KitchenQueues = null, KitchenViews = null, Labels = null, LaborGroups = null, Lanes = null, LoyaltyAdjustmentReasons = null, LoyaltyEvents = null, LoyaltyCards = null, LoyaltyPlans = null, LoyaltyRewards = null, Menus = null, ModifierTiers = null, Panels = null, PaymentDevices = null, Permissions = null, PettyAccounts = null, Printers = null, PrinterMessages = null, RefundReasons = null, Scales = null, Screens = null, ScriptFunctions = null, SecurityLevels = null, ShiftEditReasons = null, SmartGroups = null, Stations = null, SurveyQuestions = null, SurveyQuestionGroups = null, SurveyRatingScales = null, Surveys = null, Tables = null, Tares = null, VideoGroups = null, VoidReasons = null, };
		}

		/// <summary>
		/// locationSettings is dereferenced without a check, so passing null throws a
		/// NullReferenceException on the first assignment. The properties copied here must match
		/// those passed on in GetLocationSettings for the round trip to keep the subset intact.
		/// </summary>
		public LocationSettingsForOrderCalculationAndValidation(ILocationSettings locationSettings)
		{
			Charities = locationSettings.Charities;
			DayParts = locationSettings.DayParts;
			Destinations = locationSettings.Destinations;
			Discounts = locationSettings.Discounts;
			ItemGroups = locationSettings.ItemGroups;
			Items = locationSettings.Items;
			MenuItems = locationSettings.MenuItems;
			ModifierCodes = locationSettings.ModifierCodes;
			ModifierGroups = locationSettings.ModifierGroups;
			Options = locationSettings.Options;
			PriceChanges = locationSettings.PriceChanges;
			PriceLevels = locationSettings.PriceLevels;
			PrinterGroups = locationSettings.PrinterGroups;
			Promotions = locationSettings.Promotions;
			RevenueCenters = locationSettings.RevenueCenters;
			ScheduledEvents = locationSettings.ScheduledEvents;
			Sections = locationSettings.Sections;
			Surcharges = locationSettings.Surcharges;
			Taxes = locationSettings.Taxes;
			Tenders = locationSettings.Tenders;
			Terminals = locationSettings.Terminals;
		}
	}
}
