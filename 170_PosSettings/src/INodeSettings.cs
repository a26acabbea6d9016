/*
 * Declares the contract for a settings container that exposes each kind of configuration record as
 * a read-write List property, plus a single Options object. The interface has no add, remove or
 * lookup members, so callers either replace a whole list through its setter or edit it through the
 * List methods. Implementers supply every property listed here.
 */
namespace Pos.Settings
{
	using System.Collections.Generic;

	/// <summary>
	/// Defines the SYStemS Settings information.
	/// </summary>
	public interface INodeSettings
	{
		#region Properties

		/// <summary>
		/// Gets or sets the list of available Brand Settings.
		/// </summary>
		List<Brand> Brands { get; set; }

		/// <summary>
		/// Like every list member here, the setter lets a caller put in a different list instance,
		/// and the contract says nothing about null, so each implementation decides whether an
		/// unset list is empty or null.
		/// </summary>
		List<CashDrawer> CashDrawers { get; set; }

		List<Charity> Charities { get; set; }

		List<ChildPrice> ChildPrices { get; set; }

		List<CustomerAttribute> CustomerAttributes { get; set; }

		List<DayPart> DayParts { get; set; }

		List<DepositType> DepositTypes { get; set; }

		List<Destination> Destinations { get; set; }

		List<Discount> Discounts { get; set; }

		/// <summary>
		/// Discounts is declared before DiscountGroups here, and Items before ItemGroups further
		/// down; member order in an interface has no effect on implementers or on how they store
		/// the data.
		/// </summary>
		List<DiscountGroup> DiscountGroups { get; set; }

		List<EmailTemplate> EmailTemplates { get; set; }

		List<Employee> Employees { get; set; }

		List<GiftCardFilter> GiftCardFilters { get; set; }

		List<Integration> Integrations { get; set; }

		List<Item> Items { get; set; }

		List<ItemGroup> ItemGroups { get; set; }

		List<ItemSizeGroup> ItemSizeGroups { get; set; }

		List<Job> Jobs { get; set; }

		List<KeyIngredient> KeyIngredients { get; set; }

		List<KitchenKeyIngredientSummary> KitchenKeyIngredientSummaries { get; set; }

		List<KeyboardShortcut> KeyboardShortcuts { get; set; }

		List<KitchenKeypad> KitchenKeypads { get; set; }

		List<KitchenQueue> KitchenQueues { get; set; }

		List<KitchenVideoGroup> KitchenVideoGroups { get; set; }

		List<KitchenView> KitchenViews { get; set; }

		List<Label> Labels { get; set; }

		List<LaborGroup> LaborGroups { get; set; }

		List<Lane> Lanes { get; set; }

		List<LoyaltyAdjustmentReason> LoyaltyAdjustmentReasons { get; set; }

		List<LoyaltyCard> LoyaltyCards { get; set; }

		List<LoyaltyEvent> LoyaltyEvents { get; set; }

		List<LoyaltyPlan> LoyaltyPlans { get; set; }

		List<LoyaltyReward> LoyaltyRewards { get; set; }

		List<MarketingCampaign> MarketingCampaigns { get; set; }

		List<MenuCategory> MenuCategories { get; set; }

		List<MenuItem> MenuItems { get; set; }

		List<Menu> Menus { get; set; }

		List<ModifierCode> ModifierCodes { get; set; }

		List<ModifierGroup> ModifierGroups { get; set; }

		/// <summary>
		/// ModifierTiers is the last list before Options, and Options is the only member of the
		/// contract that is a single object rather than a List.
		/// </summary>
		List<ModifierTier> ModifierTiers { get; set; }

		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		Options Options { get; set; }

		/// <summary>
		/// Panels resumes the list-typed members after Options; any code that walks every setting
		/// must handle Options separately, because it has no Count and no elements.
		/// </summary>
		List<Panel> Panels { get; set; }

		List<PaymentDevice> PaymentDevices { get; set; }

		List<Permission> Permissions { get; set; }

		List<PettyAccount> PettyAccounts { get; set; }

		List<PriceChange> PriceChanges { get; set; }

		List<PriceLevel> PriceLevels { get; set; }

		List<PrinterGroup> PrinterGroups { get; set; }

		List<Printer> Printers { get; set; }

		List<Promotion> Promotions { get; set; }

		List<PrinterMessage> PrinterMessages { get; set; }

		List<RefundReason> RefundReasons { get; set; }

		List<RevenueCenter> RevenueCenters { get; set; }

		List<Scale> Scales { get; set; }

		List<ScheduledEvent> ScheduledEvents { get; set; }

		List<Screen> Screens { get; set; }

		List<ScriptFunction> ScriptFunctions { get; set; }

		List<Section> Sections { get; set; }

		List<SecurityLevel> SecurityLevels { get; set; }

		List<ShiftEditReason> ShiftEditReasons { get; set; }

		List<SmartGroup> SmartGroups { get; set; }

		List<Station> Stations { get; set; }

		List<Surcharge> Surcharges { get; set; }

		List<SurveyRatingScale> SurveyRatingScales { get; set; }

		List<Survey> Surveys { get; set; }

		List<SurveyQuestionGroup> SurveyQuestionGroups { get; set; }

		List<SurveyQuestion> SurveyQuestions { get; set; }

		List<Table> Tables { get; set; }

		List<Tare> Tares { get; set; }

		List<Tax> Taxes { get; set; }

		List<Tender> Tenders { get; set; }

		List<Terminal> Terminals { get; set; }

		/// <summary>
		/// VoidReasons is the last member. A new kind of setting added to this contract must also
		/// be added as a property to each implementing class, since these members have no body of
		/// their own.
		/// </summary>
		List<VoidReason> VoidReasons { get; set; }

		#endregion Properties
	}
}
