/*
 * Holds a node's full set of settings as one List per kind of record, plus a single Options
 * object, and moves that set in and out of two serialized forms. The DataContract and DataMember
 * attributes expose every property to data-contract serialization. The explicit ISerialize.Read
 * and ISerialize.Write methods separately stream the same data through an IReader and IWriter, one
 * section per property. Write emits each list as an Int32 count followed by its elements, and Read
 * consumes the sections in exactly the same order, so the two methods must always change together.
 * Lists whose elements can be one of several subclasses carry a one-byte tag before each element,
 * so Read knows which concrete type to build.
 */
namespace Pos.Settings
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Syrator.Foundation;
	using Pos;

	/// <summary>
	/// Every property carries DataMember, so a data-contract serializer includes all of them.
	/// DataContractSerializer creates the object without running either constructor below, so a
	/// list that is absent from its input stays null instead of empty.
	/// </summary>
	[DataContract]
	public class NodeSettings : INodeSettings, ISerialize
	{
		#region Properties

		/// <summary>
		/// Gets or sets the list of available Brand Settings.
		/// </summary>
		[DataMember]
		public List<Brand> Brands { get; set; }

		/// <summary>
		/// Each list property is a plain auto-property with a public setter, so any caller can
		/// replace a list, including with null, and nothing here re-creates it.
		/// </summary>
		[DataMember]
		public List<CashDrawer> CashDrawers { get; set; }

		[DataMember]
		public List<Charity> Charities { get; set; }

		[DataMember]
		public List<ChildPrice> ChildPrices { get; set; }

		[DataMember]
		public List<CustomerAttribute> CustomerAttributes { get; set; }

		[DataMember]
		public List<DayPart> DayParts { get; set; }

		[DataMember]
		public List<DepositType> DepositTypes { get; set; }

		[DataMember]
		public List<Destination> Destinations { get; set; }

		[DataMember]
		public List<DiscountGroup> DiscountGroups { get; set; }

		[DataMember]
		public List<Discount> Discounts { get; set; }

		[DataMember]
		public List<EmailTemplate> EmailTemplates { get; set; }

		[DataMember]
		public List<Employee> Employees { get; set; }
		
		[DataMember]
		public List<GiftCardFilter> GiftCardFilters { get; set; }

		[DataMember]
		public List<Integration> Integrations { get; set; }

		[DataMember]
		public List<ItemGroup> ItemGroups { get; set; }

		[DataMember]
		public List<Item> Items { get; set; }

		[DataMember]
		public List<ItemSizeGroup> ItemSizeGroups { get; set; }

		[DataMember]
		public List<Job> Jobs { get; set; }

		[DataMember]
		public List<KeyIngredient> KeyIngredients { get; set; }

		[DataMember]
		public List<KitchenKeyIngredientSummary> KitchenKeyIngredientSummaries { get; set; }

		[DataMember]
		public List<KeyboardShortcut> KeyboardShortcuts { get; set; }

		[DataMember]
		public List<KitchenKeypad> KitchenKeypads { get; set; }

		[DataMember]
		public List<KitchenQueue> KitchenQueues { get; set; }

		[DataMember]
		public List<KitchenVideoGroup> KitchenVideoGroups { get; set; }

		[DataMember]
		public List<KitchenView> KitchenViews { get; set; }

		[DataMember]
		public List<Label> Labels { get; set; }

		[DataMember]
		public List<LaborGroup> LaborGroups { get; set; }

		[DataMember]
		public List<Lane> Lanes { get; set; }

		[DataMember]
		public List<LoyaltyAdjustmentReason> LoyaltyAdjustmentReasons { get; set; }

		[DataMember]
		public List<LoyaltyCard> LoyaltyCards { get; set; }

		[DataMember]
		public List<LoyaltyEvent> LoyaltyEvents { get; set; }

		[DataMember]
		public List<LoyaltyPlan> LoyaltyPlans { get; set; }

		[DataMember]
		public List<LoyaltyReward> LoyaltyRewards { get; set; }

		[DataMember]
		public List<MarketingCampaign> MarketingCampaigns { get; set; }

		[DataMember]
		public List<MenuCategory> MenuCategories { get; set; }

		[DataMember]
		public List<MenuItem> MenuItems { get; set; }

		[DataMember]
		public List<Menu> Menus { get; set; }

		[DataMember]
		public List<ModifierCode> ModifierCodes { get; set; }

		[DataMember]
		public List<ModifierGroup> ModifierGroups { get; set; }

		/// <summary>
		/// In both Read and Write, ModifierTiers is followed directly by Options, the one member
		/// written and read as a bare object with no count prefix.
		/// </summary>
		[DataMember]
		public List<ModifierTier> ModifierTiers { get; set; }

		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		[DataMember]
		public Options Options { get; set; }

		[DataMember]
		public List<Panel> Panels { get; set; }

		[DataMember]
		public List<PaymentDevice> PaymentDevices { get; set; }

		[DataMember]
		public List<Permission> Permissions { get; set; }

		[DataMember]
		public List<PettyAccount> PettyAccounts { get; set; }

		[DataMember]
		public List<PriceChange> PriceChanges { get; set; }

		[DataMember]
		public List<PriceLevel> PriceLevels { get; set; }

		[DataMember]
		public List<PrinterGroup> PrinterGroups { get; set; }

		[DataMember]
		public List<Printer> Printers { get; set; }

		[DataMember]
		public List<Promotion> Promotions { get; set; }

		[DataMember]
		public List<PrinterMessage> PrinterMessages { get; set; }

		[DataMember]
		public List<RefundReason> RefundReasons { get; set; }

		[DataMember]
		public List<RevenueCenter> RevenueCenters { get; set; }

		[DataMember]
		public List<Scale> Scales { get; set; }

		[DataMember]
		public List<ScheduledEvent> ScheduledEvents { get; set; }

		[DataMember]
		public List<Screen> Screens { get; set; }

		[DataMember]
		public List<ScriptFunction> ScriptFunctions { get; set; }

		[DataMember]
		public List<Section> Sections { get; set; }

		[DataMember]
		public List<SecurityLevel> SecurityLevels { get; set; }

		[DataMember]
		public List<ShiftEditReason> ShiftEditReasons { get; set; }

		[DataMember]
		public List<SmartGroup> SmartGroups { get; set; }

		[DataMember]
		public List<Station> Stations { get; set; }

		[DataMember]
		public List<Surcharge> Surcharges { get; set; }

		[DataMember]
		public List<SurveyRatingScale> SurveyRatingScales { get; set; }

		[DataMember]
		public List<Survey> Surveys { get; set; }

		[DataMember]
		public List<SurveyQuestionGroup> SurveyQuestionGroups { get; set; }

		[DataMember]
		public List<SurveyQuestion> SurveyQuestions { get; set; }

		[DataMember]
		public List<Table> Tables { get; set; }

		[DataMember]
		public List<Tare> Tares { get; set; }

		[DataMember]
		public List<Tax> Taxes { get; set; }

		[DataMember]
		public List<Tender> Tenders { get; set; }

		[DataMember]
		public List<Terminal> Terminals { get; set; }

		/// <summary>
		/// VoidReasons is also the last section in Read and Write. A new setting needs a DataMember
		/// property, a line in both constructors, and matching sections at the same position in
		/// Read and Write.
		/// </summary>
		[DataMember]
		public List<VoidReason> VoidReasons { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeSettings" /> class.
		/// </summary>
		public NodeSettings()
		{
			// Every list starts empty, so code that reads Count or iterates, Write included, works
			// on a fresh instance without null checks. Options is not assigned in this constructor
			// and stays null until a caller sets it or Read replaces it.
			this.Brands = new List<Brand>();
			this.CashDrawers = new List<CashDrawer>();
			this.Charities = new List<Charity>();
			this.ChildPrices = new List<ChildPrice>();
			this.CustomerAttributes = new List<CustomerAttribute>();
			this.DayParts = new List<DayPart>();
			this.DepositTypes = new List<DepositType>();
			this.Destinations = new List<Destination>();
			this.DiscountGroups = new List<DiscountGroup>();
			this.Discounts = new List<Discount>();
			this.EmailTemplates = new List<EmailTemplate>();
			this.Employees = new List<Employee>();
			this.GiftCardFilters = new List<GiftCardFilter>();
			this.Integrations = new List<Integration>();
			// Items is created before ItemGroups here, and KeyboardShortcuts before KeyIngredients
			// below, while Read and Write handle them in the other order. The order of assignments
			// in a constructor has no effect on the stream.
			this.Items = new List<Item>();
			this.ItemGroups = new List<ItemGroup>();
			this.ItemSizeGroups = new List<ItemSizeGroup>();
			this.Jobs = new List<Job>();
			this.KeyboardShortcuts = new List<KeyboardShortcut>();
			this.KeyIngredients = new List<KeyIngredient>();
			this.KitchenKeyIngredientSummaries = new List<KitchenKeyIngredientSummary>();
			this.KitchenKeypads = new List<KitchenKeypad>();
			this.KitchenQueues = new List<KitchenQueue>();
			this.KitchenVideoGroups = new List<KitchenVideoGroup>();
			this.KitchenViews = new List<KitchenView>();
			this.Labels = new List<Label>();
			this.LaborGroups = new List<LaborGroup>();
			this.Lanes = new List<Lane>();
			this.LoyaltyAdjustmentReasons = new List<LoyaltyAdjustmentReason>();
			this.LoyaltyCards = new List<LoyaltyCard>();
			this.LoyaltyEvents = new List<LoyaltyEvent>();
			this.LoyaltyPlans = new List<LoyaltyPlan>();
			this.LoyaltyRewards = new List<LoyaltyReward>();
			this.MarketingCampaigns = new List<MarketingCampaign>();
			this.MenuCategories = new List<MenuCategory>();
			this.MenuItems = new List<MenuItem>();
			this.Menus = new List<Menu>();
			this.ModifierCodes = new List<ModifierCode>();
			this.ModifierGroups = new List<ModifierGroup>();
			this.ModifierTiers = new List<ModifierTier>();
			this.Panels = new List<Panel>();
			this.PaymentDevices = new List<PaymentDevice>();
			this.Permissions = new List<Permission>();
			this.PettyAccounts = new List<PettyAccount>();
			this.PriceChanges = new List<PriceChange>();
			this.PriceLevels = new List<PriceLevel>();
			this.PrinterGroups = new List<PrinterGroup>();
			this.Printers = new List<Printer>();
			this.Promotions = new List<Promotion>();
			this.PrinterMessages = new List<PrinterMessage>();
			this.RefundReasons = new List<RefundReason>();
			this.RevenueCenters = new List<RevenueCenter>();
			this.Scales = new List<Scale>();
			this.ScheduledEvents = new List<ScheduledEvent>();
			this.Screens = new List<Screen>();
			this.ScriptFunctions = new List<ScriptFunction>();
			this.Sections = new List<Section>();
			this.SecurityLevels = new List<SecurityLevel>();
			this.ShiftEditReasons = new List<ShiftEditReason>();
			this.SmartGroups = new List<SmartGroup>();
			this.Stations = new List<Station>();
			this.Surcharges = new List<Surcharge>();
			this.SurveyRatingScales = new List<SurveyRatingScale>();
			this.Surveys = new List<Survey>();
			this.SurveyQuestionGroups = new List<SurveyQuestionGroup>();
			this.SurveyQuestions = new List<SurveyQuestion>();
			this.Tables = new List<Table>();
			this.Tares = new List<Tare>();
			this.Taxes = new List<Tax>();
			this.Tenders = new List<Tender>();
			this.Terminals = new List<Terminal>();
			this.VoidReasons = new List<VoidReason>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeSettings" /> class.
		/// </summary>
		/// <param name="existingNodeSettings">The existing System settings.</param>
		public NodeSettings(NodeSettings existingNodeSettings)
		{
			// Each list is copied into a new List, so adding or removing entries on the copy
			// leaves the source's lists unchanged. Both instances still share the same element
			// objects, so editing an element through one is visible through the other. A null
			// argument throws NullReferenceException on this first access, and a null list in the
			// source makes the List constructor throw ArgumentNullException.
			this.Brands = new List<Brand>(existingNodeSettings.Brands);
			this.CashDrawers = new List<CashDrawer>(existingNodeSettings.CashDrawers);
			this.Charities = new List<Charity>(existingNodeSettings.Charities);
			this.ChildPrices = new List<ChildPrice>(existingNodeSettings.ChildPrices);
			this.CustomerAttributes = new List<CustomerAttribute>(existingNodeSettings.CustomerAttributes);
			this.DayParts = new List<DayPart>(existingNodeSettings.DayParts);
			this.DepositTypes = new List<DepositType>(existingNodeSettings.DepositTypes);
			this.Destinations = new List<Destination>(existingNodeSettings.Destinations);
			this.DiscountGroups = new List<DiscountGroup>(existingNodeSettings.DiscountGroups);
			this.Discounts = new List<Discount>(existingNodeSettings.Discounts);
			this.EmailTemplates = new List<EmailTemplate>(existingNodeSettings.EmailTemplates);
			this.Employees = new List<Employee>(existingNodeSettings.Employees);
			this.GiftCardFilters = new List<GiftCardFilter>(existingNodeSettings.GiftCardFilters);
			this.Integrations = new List<Integration>(existingNodeSettings.Integrations);
			this.Items = new List<Item>(existingNodeSettings.Items);
			this.ItemGroups = new List<ItemGroup>(existingNodeSettings.ItemGroups);
			this.ItemSizeGroups = new List<ItemSizeGroup>(existingNodeSettings.ItemSizeGroups);
			this.Jobs = new List<Job>(existingNodeSettings.Jobs);
			this.KeyboardShortcuts = new List<KeyboardShortcut>(existingNodeSettings.KeyboardShortcuts);
			this.KeyIngredients = new List<KeyIngredient>(existingNodeSettings.KeyIngredients);
			this.KitchenKeyIngredientSummaries = new List<KitchenKeyIngredientSummary>(existingNodeSettings.KitchenKeyIngredientSummaries);
			this.KitchenKeypads = new List<KitchenKeypad>(existingNodeSettings.KitchenKeypads);
			this.KitchenQueues = new List<KitchenQueue>(existingNodeSettings.KitchenQueues);
			this.KitchenVideoGroups = new List<KitchenVideoGroup>(existingNodeSettings.KitchenVideoGroups);
			this.KitchenViews = new List<KitchenView>(existingNodeSettings.KitchenViews);
			this.Labels = new List<Label>(existingNodeSettings.Labels);
			this.LaborGroups = new List<LaborGroup>(existingNodeSettings.LaborGroups);
			this.Lanes = new List<Lane>(existingNodeSettings.Lanes);
			this.LoyaltyAdjustmentReasons = new List<LoyaltyAdjustmentReason>(existingNodeSettings.LoyaltyAdjustmentReasons);
			this.LoyaltyCards = new List<LoyaltyCard>(existingNodeSettings.LoyaltyCards);
			this.LoyaltyEvents = new List<LoyaltyEvent>(existingNodeSettings.LoyaltyEvents);
			this.LoyaltyPlans = new List<LoyaltyPlan>(existingNodeSettings.LoyaltyPlans);
			this.LoyaltyRewards = new List<LoyaltyReward>(existingNodeSettings.LoyaltyRewards);
			this.MarketingCampaigns = new List<MarketingCampaign>(existingNodeSettings.MarketingCampaigns);
			this.MenuCategories = new List<MenuCategory>(existingNodeSettings.MenuCategories);
			this.MenuItems = new List<MenuItem>(existingNodeSettings.MenuItems);
			this.Menus = new List<Menu>(existingNodeSettings.Menus);
			this.ModifierCodes = new List<ModifierCode>(existingNodeSettings.ModifierCodes);
			this.ModifierGroups = new List<ModifierGroup>(existingNodeSettings.ModifierGroups);
			this.ModifierTiers = new List<ModifierTier>(existingNodeSettings.ModifierTiers);
			// Options is assigned by reference rather than copied, so both instances point at one
			// Options object and a change made through either is seen by both. If the source's
			// Options is null, the copy's is null too.
			this.Options = existingNodeSettings.Options;
			this.Panels = new List<Panel>(existingNodeSettings.Panels);
			this.PaymentDevices = new List<PaymentDevice>(existingNodeSettings.PaymentDevices);
			this.Permissions = new List<Permission>(existingNodeSettings.Permissions);
			this.PettyAccounts = new List<PettyAccount>(existingNodeSettings.PettyAccounts);
			this.PriceChanges = new List<PriceChange>(existingNodeSettings.PriceChanges);
			this.PriceLevels = new List<PriceLevel>(existingNodeSettings.PriceLevels);
			this.PrinterGroups = new List<PrinterGroup>(existingNodeSettings.PrinterGroups);
			this.Printers = new List<Printer>(existingNodeSettings.Printers);
			this.Promotions = new List<Promotion>(existingNodeSettings.Promotions);
			this.PrinterMessages = new List<PrinterMessage>(existingNodeSettings.PrinterMessages);
			this.RefundReasons = new List<RefundReason>(existingNodeSettings.RefundReasons);
			this.RevenueCenters = new List<RevenueCenter>(existingNodeSettings.RevenueCenters);
			this.Scales = new List<Scale>(existingNodeSettings.Scales);
			this.ScheduledEvents = new List<ScheduledEvent>(existingNodeSettings.ScheduledEvents);
			this.Screens = new List<Screen>(existingNodeSettings.Screens);
			this.ScriptFunctions = new List<ScriptFunction>(existingNodeSettings.ScriptFunctions);
			this.Sections = new List<Section>(existingNodeSettings.Sections);
			this.SecurityLevels = new List<SecurityLevel>(existingNodeSettings.SecurityLevels);
			this.ShiftEditReasons = new List<ShiftEditReason>(existingNodeSettings.ShiftEditReasons);
			this.SmartGroups = new List<SmartGroup>(existingNodeSettings.SmartGroups);
			this.Stations = new List<Station>(existingNodeSettings.Stations);
			this.Surcharges = new List<Surcharge>(existingNodeSettings.Surcharges);
			this.SurveyRatingScales = new List<SurveyRatingScale>(existingNodeSettings.SurveyRatingScales);
			this.Surveys = new List<Survey>(existingNodeSettings.Surveys);
			this.SurveyQuestionGroups = new List<SurveyQuestionGroup>(existingNodeSettings.SurveyQuestionGroups);
			this.SurveyQuestions = new List<SurveyQuestion>(existingNodeSettings.SurveyQuestions);
			this.Tables = new List<Table>(existingNodeSettings.Tables);
			this.Tares = new List<Tare>(existingNodeSettings.Tares);
			this.Taxes = new List<Tax>(existingNodeSettings.Taxes);
			this.Tenders = new List<Tender>(existingNodeSettings.Tenders);
			this.Terminals = new List<Terminal>(existingNodeSettings.Terminals);
			this.VoidReasons = new List<VoidReason>(existingNodeSettings.VoidReasons);
		}

		/// <summary>
		/// Rebuilds every property from the reader in the fixed order that Write uses, replacing
		/// the existing lists instead of appending to them. Each property is assigned as soon as
		/// its section is read. If a read throws partway, the properties before that point hold new
		/// data and the ones after it keep their earlier contents. Because it is an explicit
		/// ISerialize member, it can be called only through an ISerialize reference.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			// Every list section starts with an Int32 element count. For example, a stream that
			// begins with 2 yields two Brand objects read back to back. The count is also passed
			// as the List capacity, so a negative value makes the List constructor throw
			// ArgumentOutOfRangeException, and 0 gives an empty list with no element reads.
			int count = reader.ReadInt32();
			this.Brands = new List<Brand>(count);

			//// Brands
			for (int i = 0; i < count; i += 1)
			{
				// Lists with a single element type carry no per-element tag, so ReadObject is
				// called directly with the declared type.
				Brand brand = reader.ReadObject<Brand>();
				this.Brands.Add(brand);
			}

			count = reader.ReadInt32();
			this.CashDrawers = new List<CashDrawer>(count);
			for (int i = 0; i < count; i += 1)
			{
				// The same count-then-elements pattern repeats for each fixed-type list. Only the
				// position of a section in the sequence tells Read which list it belongs to,
				// because nothing in the stream names it.
				CashDrawer cashDrawer = reader.ReadObject<CashDrawer>();
				this.CashDrawers.Add(cashDrawer);
			}

			count = reader.ReadInt32();
			this.Charities = new List<Charity>(count);
			for (int i = 0; i < count; i += 1)
			{
				Charity charity = reader.ReadObject<Charity>();
				this.Charities.Add(charity);
			}

			count = reader.ReadInt32();
			this.ChildPrices = new List<ChildPrice>(count);
			for (int i = 0; i < count; i += 1)
			{
				ChildPrice childPrice = reader.ReadObject<ChildPrice>();
				this.ChildPrices.Add(childPrice);
			}

			count = reader.ReadInt32();
			this.CustomerAttributes = new List<CustomerAttribute>(count);
			for (int i = 0; i < count; i += 1)
			{
				CustomerAttribute customerAttribute = reader.ReadObject<CustomerAttribute>();
				this.CustomerAttributes.Add(customerAttribute);
			}

			count = reader.ReadInt32();
			this.DayParts = new List<DayPart>(count);
			for (int i = 0; i < count; i += 1)
			{
				DayPart dayPart = reader.ReadObject<DayPart>();
				this.DayParts.Add(dayPart);
			}

			count = reader.ReadInt32();
			this.DepositTypes = new List<DepositType>(count);
			for (int i = 0; i < count; i += 1)
			{
				DepositType depositType = reader.ReadObject<DepositType>();
				this.DepositTypes.Add(depositType);
			}

			count = reader.ReadInt32();
			this.Destinations = new List<Destination>(count);
			for (int i = 0; i < count; i += 1)
			{
				Destination destination = reader.ReadObject<Destination>();
				this.Destinations.Add(destination);
			}

			// DiscountGroups comes before Discounts in the stream, matching Write. If the pair
			// were swapped in only one of the two methods, each list would be read with the
			// other's element type.
			count = reader.ReadInt32();
			this.DiscountGroups = new List<DiscountGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				DiscountGroup discountGroup = reader.ReadObject<DiscountGroup>();
				this.DiscountGroups.Add(discountGroup);
			}

			count = reader.ReadInt32();
			this.Discounts = new List<Discount>(count);
			for (int i = 0; i < count; i += 1)
			{
				Discount discount = reader.ReadObject<Discount>();
				this.Discounts.Add(discount);
			}

			count = reader.ReadInt32();
			this.EmailTemplates = new List<EmailTemplate>(count);
			for (int i = 0; i < count; i += 1)
			{
				EmailTemplate emailTemplate = reader.ReadObject<EmailTemplate>();
				this.EmailTemplates.Add(emailTemplate);
			}

			count = reader.ReadInt32();
			this.Employees = new List<Employee>(count);
			for (int i = 0; i < count; i += 1)
			{
				Employee employee = reader.ReadObject<Employee>();
				this.Employees.Add(employee);
			}

			count = reader.ReadInt32();
			this.GiftCardFilters = new List<GiftCardFilter>(count);
			for (int i = 0; i < count; i += 1)
			{
				GiftCardFilter giftCardFilter = reader.ReadObject<GiftCardFilter>();
				this.GiftCardFilters.Add(giftCardFilter);
			}

			count = reader.ReadInt32();
			this.Integrations = new List<Integration>(count);
			for (int i = 0; i < count; i += 1)
			{
				Integration integration = reader.ReadObject<Integration>();
				this.Integrations.Add(integration);
			}

			// ItemGroups precedes Items here and in Write, even though the default constructor
			// assigns them the other way round. Only the order in Read and Write defines the
			// stream.
			count = reader.ReadInt32();
			this.ItemGroups = new List<ItemGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				ItemGroup itemGroup = reader.ReadObject<ItemGroup>();
				this.ItemGroups.Add(itemGroup);
			}

			count = reader.ReadInt32();
			this.Items = new List<Item>(count);
			for (int i = 0; i < count; i += 1)
			{
				Item item = reader.ReadObject<Item>();
				this.Items.Add(item);
			}

			count = reader.ReadInt32();
			this.ItemSizeGroups = new List<ItemSizeGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				ItemSizeGroup itemSizeGroup = reader.ReadObject<ItemSizeGroup>();
				this.ItemSizeGroups.Add(itemSizeGroup);
			}

			count = reader.ReadInt32();
			this.Jobs = new List<Job>(count);
			for (int i = 0; i < count; i += 1)
			{
				Job job = reader.ReadObject<Job>();
				this.Jobs.Add(job);
			}

			// The stream order is KeyIngredients, then KitchenKeyIngredientSummaries, then
			// KeyboardShortcuts, which is not alphabetical. Write follows the same sequence, and
			// both must keep it.
			count = reader.ReadInt32();
			this.KeyIngredients = new List<KeyIngredient>(count);
			for (int i = 0; i < count; i += 1)
			{
				KeyIngredient keyIngredient = reader.ReadObject<KeyIngredient>();
				this.KeyIngredients.Add(keyIngredient);
			}

			count = reader.ReadInt32();
			this.KitchenKeyIngredientSummaries = new List<KitchenKeyIngredientSummary>(count);
			for (int i = 0; i < count; i += 1)
			{
				KitchenKeyIngredientSummary kitchenKeyIngredientSummary = reader.ReadObject<KitchenKeyIngredientSummary>();
				this.KitchenKeyIngredientSummaries.Add(kitchenKeyIngredientSummary);
			}

			count = reader.ReadInt32();
			this.KeyboardShortcuts = new List<KeyboardShortcut>(count);
			for (int i = 0; i < count; i += 1)
			{
				KeyboardShortcut keyboardShortcut = reader.ReadObject<KeyboardShortcut>();
				this.KeyboardShortcuts.Add(keyboardShortcut);
			}

			count = reader.ReadInt32();
			this.KitchenKeypads = new List<KitchenKeypad>(count);
			for (int i = 0; i < count; i += 1)
			{
				KitchenKeypad kitchenKeypad = reader.ReadObject<KitchenKeypad>();
				this.KitchenKeypads.Add(kitchenKeypad);
			}

			count = reader.ReadInt32();
			this.KitchenQueues = new List<KitchenQueue>(count);
			for (int i = 0; i < count; i += 1)
			{
				KitchenQueue kitchenQueue = reader.ReadObject<KitchenQueue>();
				this.KitchenQueues.Add(kitchenQueue);
			}

			count = reader.ReadInt32();
			this.KitchenVideoGroups = new List<KitchenVideoGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				KitchenVideoGroup kitchenVideoGroup = reader.ReadObject<KitchenVideoGroup>();
				this.KitchenVideoGroups.Add(kitchenVideoGroup);
			}

			count = reader.ReadInt32();
			this.KitchenViews = new List<KitchenView>(count);
			for (int i = 0; i < count; i += 1)
			{
				KitchenView kitchenView = reader.ReadObject<KitchenView>();
				this.KitchenViews.Add(kitchenView);
			}

			count = reader.ReadInt32();
			this.Labels = new List<Label>(count);
			for (int i = 0; i < count; i += 1)
			{
				Label label = reader.ReadObject<Label>();
				this.Labels.Add(label);
			}

			count = reader.ReadInt32();
			this.LaborGroups = new List<LaborGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				LaborGroup laborGroup = reader.ReadObject<LaborGroup>();
				this.LaborGroups.Add(laborGroup);
			}

			count = reader.ReadInt32();
			this.Lanes = new List<Lane>(count);
			for (int i = 0; i < count; i += 1)
			{
				Lane lane = reader.ReadObject<Lane>();
				this.Lanes.Add(lane);
			}

			count = reader.ReadInt32();
			this.LoyaltyAdjustmentReasons = new List<LoyaltyAdjustmentReason>(count);
			for (int i = 0; i < count; i += 1)
			{
				LoyaltyAdjustmentReason loyaltyAdjustmentReason = reader.ReadObject<LoyaltyAdjustmentReason>();
				this.LoyaltyAdjustmentReasons.Add(loyaltyAdjustmentReason);
			}

			count = reader.ReadInt32();
			this.LoyaltyCards = new List<LoyaltyCard>(count);
			for (int i = 0; i < count; i += 1)
			{
				LoyaltyCard loyaltyCard = reader.ReadObject<LoyaltyCard>();
				this.LoyaltyCards.Add(loyaltyCard);
			}

			count = reader.ReadInt32();
			this.LoyaltyEvents = new List<LoyaltyEvent>(count);
			for (int i = 0; i < count; i += 1)
			{
				LoyaltyEvent loyaltyEvent = reader.ReadObject<LoyaltyEvent>();
				this.LoyaltyEvents.Add(loyaltyEvent);
			}

			count = reader.ReadInt32();
			this.LoyaltyPlans = new List<LoyaltyPlan>(count);
			// LoyaltyPlans is polymorphic. Each element is preceded by one tag byte that Write
			// derives from the runtime type, and the tag decides which concrete class ReadObject
			// builds. For example, a count of 1 followed by tag 2 yields a list holding one
			// ItemPlan.
			for (int i = 0; i < count; i += 1)
			{
				LoyaltyPlan loyaltyPlan;
				// The tag is read before the body on every pass of the loop, so each element can
				// be a different subclass.
				byte type = reader.ReadByte();
				switch (type)
				{
					case 0:
						loyaltyPlan = reader.ReadObject<CurrencyPlan>();
						break;
					case 1:
						loyaltyPlan = reader.ReadObject<FrequencyPlan>();
						break;
					case 2:
						loyaltyPlan = reader.ReadObject<ItemPlan>();
						break;
					case 3:
						loyaltyPlan = reader.ReadObject<PointPlan>();
						break;
					// Any tag outside 0 to 3 throws InvalidDerivedTypeException. Read then stops
					// with this list holding only the plans read so far, and every later property
					// is left as it was.
					default:
						throw new InvalidDerivedTypeException();
				}
				// The concrete plan is stored through its LoyaltyPlan base type, so code that
				// needs subclass members must test or cast the element.
				this.LoyaltyPlans.Add(loyaltyPlan);
			}

			count = reader.ReadInt32();
			this.LoyaltyRewards = new List<LoyaltyReward>(count);
			for (int i = 0; i < count; i += 1)
			{
				LoyaltyReward loyaltyReward;
				// Reward tags have their own numbering, matching Write's type tests: 0
				// DiscountReward, 1 GiftCardReward, 2 PromotionReward, 3 VoucherReward. The same
				// byte value stands for a different class in each polymorphic list.
				byte type = reader.ReadByte();
				switch (type)
				{
					case 0:
						loyaltyReward = reader.ReadObject<DiscountReward>();
						break;
					case 1:
						loyaltyReward = reader.ReadObject<GiftCardReward>();
						break;
					case 2:
						loyaltyReward = reader.ReadObject<PromotionReward>();
						break;
					case 3:
						loyaltyReward = reader.ReadObject<VoucherReward>();
						break;
					default:
						// An unknown reward tag throws. Everything up to and including
						// LoyaltyPlans has already been replaced at this point.
						throw new InvalidDerivedTypeException();
				}
				this.LoyaltyRewards.Add(loyaltyReward);
			}

			count = reader.ReadInt32();
			this.MarketingCampaigns = new List<MarketingCampaign>(count);
			for (int i = 0; i < count; i += 1)
			{
				MarketingCampaign marketingCampaign = reader.ReadObject<MarketingCampaign>();
				this.MarketingCampaigns.Add(marketingCampaign);
			}

			// MenuCategories, MenuItems and Menus are read in that order, so Menus comes after
			// MenuItems even though its name sorts first.
			count = reader.ReadInt32();
			this.MenuCategories = new List<MenuCategory>(count);
			for (int i = 0; i < count; i += 1)
			{
				MenuCategory mc = reader.ReadObject<MenuCategory>();
				this.MenuCategories.Add(mc);
			}

			count = reader.ReadInt32();
			this.MenuItems = new List<MenuItem>(count);
			for (int i = 0; i < count; i += 1)
			{
				MenuItem mi = reader.ReadObject<MenuItem>();
				this.MenuItems.Add(mi);
			}

			count = reader.ReadInt32();
			this.Menus = new List<Menu>(count);
			for (int i = 0; i < count; i += 1)
			{
				Menu menu = reader.ReadObject<Menu>();
				this.Menus.Add(menu);
			}

			count = reader.ReadInt32();
			this.ModifierCodes = new List<ModifierCode>(count);
			for (int i = 0; i < count; i += 1)
			{
				ModifierCode modifierCode = reader.ReadObject<ModifierCode>();
				this.ModifierCodes.Add(modifierCode);
			}

			count = reader.ReadInt32();
			this.ModifierGroups = new List<ModifierGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				ModifierGroup modifierGroup = reader.ReadObject<ModifierGroup>();
				this.ModifierGroups.Add(modifierGroup);
			}

			count = reader.ReadInt32();
			this.ModifierTiers = new List<ModifierTier>(count);
			for (int i = 0; i < count; i += 1)
			{
				ModifierTier modifierTier = reader.ReadObject<ModifierTier>();
				this.ModifierTiers.Add(modifierTier);
			}

			// Options is read as one object with no count or tag in front, mirroring the single
			// WriteObject call in Write. It is the only property handled this way.
			this.Options = reader.ReadObject<Options>();

			// Panels resumes the count-prefixed layout right after the Options body, so Options
			// has to consume exactly the bytes its own write produced.
			count = reader.ReadInt32();
			this.Panels = new List<Panel>(count);
			for (int i = 0; i < count; i += 1)
			{
				Panel panel = reader.ReadObject<Panel>();
				this.Panels.Add(panel);
			}

			count = reader.ReadInt32();
			this.PaymentDevices = new List<PaymentDevice>(count);
			for (int i = 0; i < count; i += 1)
			{
				PaymentDevice paymentDevice = reader.ReadObject<PaymentDevice>();
				this.PaymentDevices.Add(paymentDevice);
			}

			count = reader.ReadInt32();
			this.Permissions = new List<Permission>(count);
			for (int i = 0; i < count; i += 1)
			{
				Permission permission = reader.ReadObject<Permission>();
				this.Permissions.Add(permission);
			}

			count = reader.ReadInt32();
			this.PettyAccounts = new List<PettyAccount>(count);
			for (int i = 0; i < count; i += 1)
			{
				PettyAccount pettyAccount = reader.ReadObject<PettyAccount>();
				this.PettyAccounts.Add(pettyAccount);
			}

			count = reader.ReadInt32();
			this.PriceChanges = new List<PriceChange>(count);
			for (int i = 0; i < count; i += 1)
			{
				PriceChange priceChange = reader.ReadObject<PriceChange>();
				this.PriceChanges.Add(priceChange);
			}

			count = reader.ReadInt32();
			this.PriceLevels = new List<PriceLevel>(count);
			for (int i = 0; i < count; i += 1)
			{
				PriceLevel priceLevel = reader.ReadObject<PriceLevel>();
				this.PriceLevels.Add(priceLevel);
			}

			count = reader.ReadInt32();
			this.PrinterGroups = new List<PrinterGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				PrinterGroup printerGroup = reader.ReadObject<PrinterGroup>();
				this.PrinterGroups.Add(printerGroup);
			}

			count = reader.ReadInt32();
			this.Printers = new List<Printer>(count);
			for (int i = 0; i < count; i += 1)
			{
				Printer printer = reader.ReadObject<Printer>();
				this.Printers.Add(printer);
			}

			// Promotions uses five tags, 0 to 4. For example, a count of 2 followed by tag 4 and
			// an OrderReductionPromotion body, then tag 0 and a BogoPromotion body, yields a
			// two-element list in that order.
			count = reader.ReadInt32();
			this.Promotions = new List<Promotion>(count);
			for (int i = 0; i < count; i += 1)
			{
				Promotion promotion;
				byte type = reader.ReadByte();
				switch (type)
				{
					case 0:
						promotion = reader.ReadObject<BogoPromotion>();
						break;
					case 1:
						promotion = reader.ReadObject<ComboPromotion>();
						break;
					case 2:
						promotion = reader.ReadObject<CouponPromotion>();
						break;
					case 3:
						promotion = reader.ReadObject<GiftCardPromotion>();
						break;
					case 4:
						promotion = reader.ReadObject<OrderReductionPromotion>();
						break;
					default:
						// A tag outside 0 to 4 throws InvalidDerivedTypeException, which leaves
						// Promotions partly filled and everything after it unread.
						throw new InvalidDerivedTypeException();
				}
				this.Promotions.Add(promotion);
			}

			// PrinterMessages sits after Promotions in the stream, not next to Printers. Moving it
			// in one method but not the other would shift every later section.
			count = reader.ReadInt32();
			this.PrinterMessages = new List<PrinterMessage>(count);
			for (int i = 0; i < count; i += 1)
			{
				PrinterMessage printerMessage = reader.ReadObject<PrinterMessage>();
				this.PrinterMessages.Add(printerMessage);
			}

			count = reader.ReadInt32();
			this.RefundReasons = new List<RefundReason>(count);
			for (int i = 0; i < count; i += 1)
			{
				RefundReason refundReason = reader.ReadObject<RefundReason>();
				this.RefundReasons.Add(refundReason);
			}

			count = reader.ReadInt32();
			this.RevenueCenters = new List<RevenueCenter>(count);
			for (int i = 0; i < count; i += 1)
			{
				RevenueCenter revenueCenter = reader.ReadObject<RevenueCenter>();
				this.RevenueCenters.Add(revenueCenter);
			}

			count = reader.ReadInt32();
			this.Scales = new List<Scale>(count);
			for (int i = 0; i < count; i += 1)
			{
				Scale scale = reader.ReadObject<Scale>();
				this.Scales.Add(scale);
			}

			count = reader.ReadInt32();
			this.ScheduledEvents = new List<ScheduledEvent>(count);
			for (int i = 0; i < count; i += 1)
			{
				ScheduledEvent scheduledEvent;
				// ScheduledEvents accepts only tag 1, for EndOfDayEvent. Tag 0 and every other
				// value throw, so Write must keep emitting 1 for that type.
				byte type = reader.ReadByte();
				if (type == 1)
				{
					scheduledEvent = reader.ReadObject<EndOfDayEvent>();
				}
				else
				{
					throw new InvalidDerivedTypeException();
				}

				// Reaching this line means the tag was 1, so every element added here is an
				// EndOfDayEvent stored through its ScheduledEvent base type.
				this.ScheduledEvents.Add(scheduledEvent);
			}

			count = reader.ReadInt32();
			this.Screens = new List<Screen>(count);
			for (int i = 0; i < count; i += 1)
			{
				Screen screen = reader.ReadObject<Screen>();
				this.Screens.Add(screen);
			}

			count = reader.ReadInt32();
			this.ScriptFunctions = new List<ScriptFunction>(count);
			for (int i = 0; i < count; i += 1)
			{
				ScriptFunction scriptFunction = reader.ReadObject<ScriptFunction>();
				this.ScriptFunctions.Add(scriptFunction);
			}

			count = reader.ReadInt32();
			this.Sections = new List<Section>(count);
			for (int i = 0; i < count; i += 1)
			{
				Section section = reader.ReadObject<Section>();
				this.Sections.Add(section);
			}

			count = reader.ReadInt32();
			this.SecurityLevels = new List<SecurityLevel>(count);
			for (int i = 0; i < count; i += 1)
			{
				SecurityLevel securityLevel = reader.ReadObject<SecurityLevel>();
				this.SecurityLevels.Add(securityLevel);
			}

			count = reader.ReadInt32();
			this.ShiftEditReasons = new List<ShiftEditReason>(count);
			for (int i = 0; i < count; i += 1)
			{
				ShiftEditReason shiftEditReason = reader.ReadObject<ShiftEditReason>();
				this.ShiftEditReasons.Add(shiftEditReason);
			}

			count = reader.ReadInt32();
			this.SmartGroups = new List<SmartGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				SmartGroup smartGroup = reader.ReadObject<SmartGroup>();
				this.SmartGroups.Add(smartGroup);
			}

			count = reader.ReadInt32();
			this.Stations = new List<Station>(count);
			for (int i = 0; i < count; i += 1)
			{
				Station station = reader.ReadObject<Station>();
				this.Stations.Add(station);
			}

			count = reader.ReadInt32();
			this.Surcharges = new List<Surcharge>(count);
			for (int i = 0; i < count; i += 1)
			{
				Surcharge surcharge = reader.ReadObject<Surcharge>();
				this.Surcharges.Add(surcharge);
			}

			count = reader.ReadInt32();
			this.SurveyRatingScales = new List<SurveyRatingScale>(count);
			for (int i = 0; i < count; i += 1)
			{
				SurveyRatingScale surveyRatingScale = reader.ReadObject<SurveyRatingScale>();
				this.SurveyRatingScales.Add(surveyRatingScale);
			}

			count = reader.ReadInt32();
			this.Surveys = new List<Survey>(count);
			for (int i = 0; i < count; i += 1)
			{
				Survey survey = reader.ReadObject<Survey>();
				this.Surveys.Add(survey);
			}

			count = reader.ReadInt32();
			this.SurveyQuestionGroups = new List<SurveyQuestionGroup>(count);
			for (int i = 0; i < count; i += 1)
			{
				SurveyQuestionGroup surveyQuestionGroup = reader.ReadObject<SurveyQuestionGroup>();
				this.SurveyQuestionGroups.Add(surveyQuestionGroup);
			}

			count = reader.ReadInt32();
			this.SurveyQuestions = new List<SurveyQuestion>(count);
			for (int i = 0; i < count; i += 1)
			{
				SurveyQuestion surveyQuestion = reader.ReadObject<SurveyQuestion>();
				this.SurveyQuestions.Add(surveyQuestion);
			}

			count = reader.ReadInt32();
			this.Tables = new List<Table>(count);
			for (int i = 0; i < count; i += 1)
			{
				Table table = reader.ReadObject<Table>();
				this.Tables.Add(table);
			}

			count = reader.ReadInt32();
			this.Tares = new List<Tare>(count);
			for (int i = 0; i < count; i += 1)
			{
				Tare tare = reader.ReadObject<Tare>();
				this.Tares.Add(tare);
			}

			count = reader.ReadInt32();
			this.Taxes = new List<Tax>(count);
			for (int i = 0; i < count; i += 1)
			{
				Tax tax = reader.ReadObject<Tax>();
				this.Taxes.Add(tax);
			}

			count = reader.ReadInt32();
			this.Tenders = new List<Tender>(count);
			for (int i = 0; i < count; i += 1)
			{
				Tender tender = reader.ReadObject<Tender>();
				this.Tenders.Add(tender);
			}

			// Terminals uses tag 0 for KitchenTerminal and 1 for RegisterTerminal. Each element is
			// stored through the Terminal base type.
			count = reader.ReadInt32();
			this.Terminals = new List<Terminal>(count);
			for (int i = 0; i < count; i += 1)
			{
				Terminal sd;
				byte type = reader.ReadByte();
				switch (type)
				{
					case 0:
						sd = reader.ReadObject<KitchenTerminal>();
						break;
					case 1:
						sd = reader.ReadObject<RegisterTerminal>();
						break;
					default:
						// Any other tag throws here, after every section before Terminals has
						// already been replaced.
						throw new InvalidDerivedTypeException();
				}
				this.Terminals.Add(sd);
			}

			// VoidReasons is the final section. Read returns after it without reading anything
			// further.
			count = reader.ReadInt32();
			this.VoidReasons = new List<VoidReason>(count);
			for (int i = 0; i < count; i += 1)
			{
				VoidReason voidReason = reader.ReadObject<VoidReason>();
				this.VoidReasons.Add(voidReason);
			}
		}

		/// <summary>
		/// Writes every property in the order that Read consumes it. Each list gets its Count as an
		/// Int32, then each element via WriteObject, with a tag byte before elements of the
		/// polymorphic lists; Options is written as a bare object between ModifierTiers and Panels.
		/// A list property set to null throws NullReferenceException at its Count, which does not
		/// happen on instances built by either constructor unless a caller later assigns null.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			//// Brands
			writer.WriteInt32(this.Brands.Count);
			// Elements of fixed-type lists are written with no type tag, because Read rebuilds
			// each one with ReadObject of the declared element type.
			foreach (Brand brand in this.Brands)
			{
				writer.WriteObject(brand);
			}

			//// Cash Drawers
			writer.WriteInt32(this.CashDrawers.Count);
			foreach (CashDrawer cashDrawer in this.CashDrawers)
			{
				writer.WriteObject(cashDrawer);
			}

			//// Charities
			writer.WriteInt32(this.Charities.Count);
			foreach (Charity charity in this.Charities)
			{
				writer.WriteObject(charity);
			}

			//// ChildPrices
			writer.WriteInt32(this.ChildPrices.Count);
			foreach (ChildPrice childPrice in this.ChildPrices)
			{
				writer.WriteObject(childPrice);
			}

			//// CustomerAttribute
			writer.WriteInt32(this.CustomerAttributes.Count);
			foreach (CustomerAttribute customerAttribute in this.CustomerAttributes)
			{
				writer.WriteObject(customerAttribute);
			}

			//// DayParts
			writer.WriteInt32(this.DayParts.Count);
			foreach (DayPart dayPart in this.DayParts)
			{
				writer.WriteObject(dayPart);
			}

			//// DepositTypes
			writer.WriteInt32(this.DepositTypes.Count);
			foreach (DepositType depositType in this.DepositTypes)
			{
				writer.WriteObject(depositType);
			}

			//// Destinations
			writer.WriteInt32(this.Destinations.Count);
			foreach (Destination destination in this.Destinations)
			{
				writer.WriteObject(destination);
			}

			//// DiscountGroups
			writer.WriteInt32(this.DiscountGroups.Count);
			// DiscountGroups is written before Discounts. This pairs with the order in Read, so
			// the two methods must be edited together.
			foreach (DiscountGroup discountGroup in this.DiscountGroups)
			{
				writer.WriteObject(discountGroup);
			}

			//// Discounts
			writer.WriteInt32(this.Discounts.Count);
			foreach (Discount discount in this.Discounts)
			{
				writer.WriteObject(discount);
			}

			//// EmailTemplates
			writer.WriteInt32(this.EmailTemplates.Count);
			foreach (EmailTemplate emailTemplates in this.EmailTemplates)
			{
				writer.WriteObject(emailTemplates);
			}

			//// Employees
			writer.WriteInt32(this.Employees.Count);
			foreach (Employee employee in this.Employees)
			{
				writer.WriteObject(employee);
			}

			//// GiftCardFilter
			writer.WriteInt32(this.GiftCardFilters.Count);
			foreach (GiftCardFilter giftCardFilter in this.GiftCardFilters)
			{
				writer.WriteObject(giftCardFilter);
			}

			//// Integrations
			writer.WriteInt32(this.Integrations.Count);
			foreach (Integration Integration in this.Integrations)
			{
				writer.WriteObject(Integration);
			}

			//// ItemGroups
			writer.WriteInt32(this.ItemGroups.Count);
			// ItemGroups goes out before Items, the same order Read expects, regardless of the
			// order in which the properties are declared.
			foreach (ItemGroup itemGroup in this.ItemGroups)
			{
				writer.WriteObject(itemGroup);
			}

			//// Items
			writer.WriteInt32(this.Items.Count);
			foreach (Item item in this.Items)
			{
				writer.WriteObject(item);
			}

			//// ItemSizeGroups
			writer.WriteInt32(this.ItemSizeGroups.Count);
			foreach (ItemSizeGroup itemSizeGroup in this.ItemSizeGroups)
			{
				writer.WriteObject(itemSizeGroup);
			}

			//// Jobs
			writer.WriteInt32(this.Jobs.Count);
			foreach (Job job in this.Jobs)
			{
				writer.WriteObject(job);
			}

			//// KeyIngredients
			writer.WriteInt32(this.KeyIngredients.Count);
			// The stream order KeyIngredients, KitchenKeyIngredientSummaries, KeyboardShortcuts is
			// reproduced exactly in Read.
			foreach (KeyIngredient keyIngredient in this.KeyIngredients)
			{
				writer.WriteObject(keyIngredient);
			}

			//// KitchenKeyIngredientSummaries
			writer.WriteInt32(this.KitchenKeyIngredientSummaries.Count);
			foreach (KitchenKeyIngredientSummary kitchenKeyIngredientSummary in this.KitchenKeyIngredientSummaries)
			{
				writer.WriteObject(kitchenKeyIngredientSummary);
			}

			//// KeyboardShortcuts
			writer.WriteInt32(this.KeyboardShortcuts.Count);
			foreach (KeyboardShortcut keyboardShortcut in this.KeyboardShortcuts)
			{
				writer.WriteObject(keyboardShortcut);
			}

			//// KitchenKeypads
			writer.WriteInt32(this.KitchenKeypads.Count);
			foreach (KitchenKeypad kitchenKeypad in this.KitchenKeypads)
			{
				writer.WriteObject(kitchenKeypad);
			}

			//// KitchenQueues
			writer.WriteInt32(this.KitchenQueues.Count);
			foreach (KitchenQueue kitchenQueue in this.KitchenQueues)
			{
				writer.WriteObject(kitchenQueue);
			}

			//// KitchenVideoGroups
			writer.WriteInt32(this.KitchenVideoGroups.Count);
			foreach (KitchenVideoGroup kitchenVideoGroup in this.KitchenVideoGroups)
			{
				writer.WriteObject(kitchenVideoGroup);
			}

			//// KitchenViews
			writer.WriteInt32(this.KitchenViews.Count);
			foreach (KitchenView kitchenView in this.KitchenViews)
			{
				writer.WriteObject(kitchenView);
			}

			//// Labels
			writer.WriteInt32(this.Labels.Count);
			foreach (Label label in this.Labels)
			{
				writer.WriteObject(label);
			}

			//// LaborGroups
			writer.WriteInt32(this.LaborGroups.Count);
			foreach (LaborGroup laborGroup in this.LaborGroups)
			{
				writer.WriteObject(laborGroup);
			}

			//// Lanes
			writer.WriteInt32(this.Lanes.Count);
			foreach (Lane lane in this.Lanes)
			{
				writer.WriteObject(lane);
			}

			//// LoyaltyAdjustmentReasons
			writer.WriteInt32(this.LoyaltyAdjustmentReasons.Count);
			foreach (LoyaltyAdjustmentReason loyaltyAdjustmentReason in this.LoyaltyAdjustmentReasons)
			{
				writer.WriteObject(loyaltyAdjustmentReason);
			}

			//// LoyaltyCards
			writer.WriteInt32(this.LoyaltyCards.Count);
			foreach (LoyaltyCard loyaltyCard in this.LoyaltyCards)
			{
				writer.WriteObject(loyaltyCard);
			}

			//// LoyaltyEvents
			writer.WriteInt32(this.LoyaltyEvents.Count);
			foreach (LoyaltyEvent loyaltyEvent in this.LoyaltyEvents)
			{
				writer.WriteObject(loyaltyEvent);
			}

			//// LoyaltyPlans
			writer.WriteInt32(this.LoyaltyPlans.Count);
			foreach (LoyaltyPlan loyaltyPlan in this.LoyaltyPlans)
			{
				// The is tests run in order, and each one also matches subclasses of the tested
				// type, so the first test an object passes decides its tag. For a PointPlan the
				// first three tests fail and byte 3 is written before its body.
				if (loyaltyPlan is CurrencyPlan)
				{
					writer.WriteByte((byte)0);
				}
				else if (loyaltyPlan is FrequencyPlan)
				{
					writer.WriteByte((byte)1);
				}
				else if (loyaltyPlan is ItemPlan)
				{
					writer.WriteByte((byte)2);
				}
				else if (loyaltyPlan is PointPlan)
				{
					writer.WriteByte((byte)3);
				}
				else
				{
					// A plan of any other type, or a null element (null passes no is test), throws
					// InvalidDerivedTypeException. By then the list's count has already been
					// written, so the output ends partway through this section.
					throw new InvalidDerivedTypeException();
				}

				// The tag must come before the body, because Read takes the byte first to decide
				// which ReadObject type to call.
				writer.WriteObject(loyaltyPlan);
			}

			//// LoyaltyRewards
			writer.WriteInt32(this.LoyaltyRewards.Count);
			foreach (LoyaltyReward loyaltyReward in this.LoyaltyRewards)
			{
				// These reward tags must stay equal to the case values in Read's reward switch.
				// Renumbering one side only would make Read build the wrong reward class from an
				// otherwise valid stream.
				if (loyaltyReward is DiscountReward)
				{
					writer.WriteByte((byte)0);
				}
				else if (loyaltyReward is GiftCardReward)
				{
					writer.WriteByte((byte)1);
				}
				else if (loyaltyReward is PromotionReward)
				{
					writer.WriteByte((byte)2);
				}
				else if (loyaltyReward is VoucherReward)
				{
					writer.WriteByte((byte)3);
				}
				else
				{
					// A reward of an unlisted type, or a null entry, throws before its body is
					// written.
					throw new InvalidDerivedTypeException();
				}

				writer.WriteObject(loyaltyReward);
			}

			//// MarketingCampaigns
			writer.WriteInt32(this.MarketingCampaigns.Count);
			foreach (MarketingCampaign marketingCampaign in this.MarketingCampaigns)
			{
				writer.WriteObject(marketingCampaign);
			}

			//// MenuCategories
			writer.WriteInt32(this.MenuCategories.Count);
			foreach (MenuCategory menuCategory in this.MenuCategories)
			{
				writer.WriteObject(menuCategory);
			}

			//// MenuItems
			writer.WriteInt32(this.MenuItems.Count);
			foreach (MenuItem menuItem in this.MenuItems)
			{
				writer.WriteObject(menuItem);
			}

			//// Menus
			writer.WriteInt32(this.Menus.Count);
			foreach (Menu menu in this.Menus)
			{
				writer.WriteObject(menu);
			}

			//// ModifierCodes
			writer.WriteInt32(this.ModifierCodes.Count);
			foreach (ModifierCode modifierCode in this.ModifierCodes)
			{
				writer.WriteObject(modifierCode);
			}

			//// ModifierGroups
			writer.WriteInt32(this.ModifierGroups.Count);
			foreach (ModifierGroup modifierGroup in this.ModifierGroups)
			{
				writer.WriteObject(modifierGroup);
			}

			//// ModifierTiers
			writer.WriteInt32(this.ModifierTiers.Count);
			foreach (ModifierTier modifierTier in this.ModifierTiers)
			{
				writer.WriteObject(modifierTier);
			}

			//// Options
			writer.WriteObject(this.Options);

			//// Panels
			writer.WriteInt32(this.Panels.Count);
			// Options was written just above as one object with no count, matching the single
			// ReadObject call in Read. Panels goes back to the count-prefixed layout.
			foreach (Panel panel in this.Panels)
			{
				writer.WriteObject(panel);
			}

			//// PaymentDevices
			writer.WriteInt32(this.PaymentDevices.Count);
			foreach (PaymentDevice paymentDevice in this.PaymentDevices)
			{
				writer.WriteObject(paymentDevice);
			}

			//// Permissions
			writer.WriteInt32(this.Permissions.Count);
			foreach (Permission permission in this.Permissions)
			{
				writer.WriteObject(permission);
			}

			//// PettyAccounts
			writer.WriteInt32(this.PettyAccounts.Count);
			foreach (PettyAccount pettyAccount in this.PettyAccounts)
			{
				writer.WriteObject(pettyAccount);
			}

			//// PriceChanges
			writer.WriteInt32(this.PriceChanges.Count);
			foreach (PriceChange priceChange in this.PriceChanges)
			{
				writer.WriteObject(priceChange);
			}

			//// PriceLevels
			writer.WriteInt32(this.PriceLevels.Count);
			foreach (PriceLevel priceLevel in this.PriceLevels)
			{
				writer.WriteObject(priceLevel);
			}

			//// PrinterGroups
			writer.WriteInt32(this.PrinterGroups.Count);
			foreach (PrinterGroup printerGroup in this.PrinterGroups)
			{
				writer.WriteObject(printerGroup);
			}

			//// Printers
			writer.WriteInt32(this.Printers.Count);
			foreach (Printer printer in this.Printers)
			{
				writer.WriteObject(printer);
			}

			//// Promotions
			writer.WriteInt32(this.Promotions.Count);
			foreach (Promotion promotion in this.Promotions)
			{
				// The five promotion types map to tags 0 through 4 in the same order as Read's
				// switch. Adding a promotion type needs a new tag here and a matching case there.
				if (promotion is BogoPromotion)
				{
					writer.WriteByte((byte)0);
				}
				else if (promotion is ComboPromotion)
				{
					writer.WriteByte((byte)1);
				}
				else if (promotion is CouponPromotion)
				{
					writer.WriteByte((byte)2);
				}
				else if (promotion is GiftCardPromotion)
				{
					writer.WriteByte((byte)3);
				}
				else if (promotion is OrderReductionPromotion)
				{
					writer.WriteByte((byte)4);
				}
				else
				{
					// A promotion matching none of the five types, including a null entry, throws
					// InvalidDerivedTypeException.
					throw new InvalidDerivedTypeException();
				}

				writer.WriteObject(promotion);
			}

			//// PrinterMessages
			writer.WriteInt32(this.PrinterMessages.Count);
			// PrinterMessages follows Promotions here as it does in Read. Its place in the
			// sequence, not its name, is what ties the two methods together.
			foreach (PrinterMessage printerMessage in this.PrinterMessages)
			{
				writer.WriteObject(printerMessage);
			}

			//// RefundReasons
			writer.WriteInt32(this.RefundReasons.Count);
			foreach (RefundReason refundReason in this.RefundReasons)
			{
				writer.WriteObject(refundReason);
			}

			//// RevenueCenters
			writer.WriteInt32(this.RevenueCenters.Count);
			foreach (RevenueCenter revenueCenter in this.RevenueCenters)
			{
				writer.WriteObject(revenueCenter);
			}

			//// Scales
			writer.WriteInt32(this.Scales.Count);
			foreach (Scale scale in this.Scales)
			{
				writer.WriteObject(scale);
			}

			//// ScheduledEvents
			writer.WriteInt32(this.ScheduledEvents.Count);
			foreach (ScheduledEvent scheduledEvent in this.ScheduledEvents)
			{
				// EndOfDayEvent is written with tag 1, the only value Read accepts for this list.
				// Writing any other number would make Read throw.
				if (scheduledEvent is EndOfDayEvent)
				{
					writer.WriteByte((byte)1);
				}
				else
				{
					// Any other ScheduledEvent type, or a null entry, throws here, so this list
					// can hold only EndOfDayEvent instances when written.
					throw new InvalidDerivedTypeException();
				}

				writer.WriteObject(scheduledEvent);
			}

			//// Screens
			writer.WriteInt32(this.Screens.Count);
			foreach (Screen screen in this.Screens)
			{
				writer.WriteObject(screen);
			}

			//// ScriptFunctions
			writer.WriteInt32(this.ScriptFunctions.Count);
			foreach (ScriptFunction scriptFunction in this.ScriptFunctions)
			{
				writer.WriteObject(scriptFunction);
			}

			//// Sections
			writer.WriteInt32(this.Sections.Count);
			foreach (Section section in this.Sections)
			{
				writer.WriteObject(section);
			}

			//// SecurityLevels
			writer.WriteInt32(this.SecurityLevels.Count);
			foreach (SecurityLevel securityLevel in this.SecurityLevels)
			{
				writer.WriteObject(securityLevel);
			}

			//// ShiftEditReasons
			writer.WriteInt32(this.ShiftEditReasons.Count);
			foreach (ShiftEditReason shiftEditReason in this.ShiftEditReasons)
			{
				writer.WriteObject(shiftEditReason);
			}

			//// SmartGroups
			writer.WriteInt32(this.SmartGroups.Count);
			foreach (SmartGroup smartGroup in this.SmartGroups)
			{
				writer.WriteObject(smartGroup);
			}

			//// Stations
			writer.WriteInt32(this.Stations.Count);
			foreach (Station station in this.Stations)
			{
				writer.WriteObject(station);
			}

			//// Surcharges
			writer.WriteInt32(this.Surcharges.Count);
			foreach (Surcharge surcharge in this.Surcharges)
			{
				writer.WriteObject(surcharge);
			}

			//// SurveyRatingScales
			writer.WriteInt32(this.SurveyRatingScales.Count);
			foreach (SurveyRatingScale surveyRatingScale in this.SurveyRatingScales)
			{
				writer.WriteObject(surveyRatingScale);
			}

			//// Surveys
			writer.WriteInt32(this.Surveys.Count);
			foreach (Survey survey in this.Surveys)
			{
				writer.WriteObject(survey);
			}

			//// SurveyQuestionGroups
			writer.WriteInt32(this.SurveyQuestionGroups.Count);
			foreach (SurveyQuestionGroup surveyQuestionGroup in this.SurveyQuestionGroups)
			{
				writer.WriteObject(surveyQuestionGroup);
			}

			//// SurveyQuestions
			writer.WriteInt32(this.SurveyQuestions.Count);
			foreach (SurveyQuestion surveyQuestion in this.SurveyQuestions)
			{
				writer.WriteObject(surveyQuestion);
			}

			//// Tables
			writer.WriteInt32(this.Tables.Count);
			foreach (Table table in this.Tables)
			{
				writer.WriteObject(table);
			}

			//// Tares
			writer.WriteInt32(this.Tares.Count);
			foreach (Tare tare in this.Tares)
			{
				writer.WriteObject(tare);
			}

			//// Taxes
			writer.WriteInt32(this.Taxes.Count);
			foreach (Tax tax in this.Taxes)
			{
				writer.WriteObject(tax);
			}

			//// Tenders
			writer.WriteInt32(this.Tenders.Count);
			foreach (Tender tender in this.Tenders)
			{
				writer.WriteObject(tender);
			}

			//// Terminals
			writer.WriteInt32(this.Terminals.Count);
			foreach (Terminal terminal in this.Terminals)
			{
				// KitchenTerminal is tested first and gets tag 0, and RegisterTerminal gets 1,
				// matching the two cases in Read.
				if (terminal is KitchenTerminal)
				{
					writer.WriteByte((byte)0);
				}
				else if (terminal is RegisterTerminal)
				{
					writer.WriteByte((byte)1);
				}
				else
				{
					// A terminal of neither type, or a null entry, throws
					// InvalidDerivedTypeException.
					throw new InvalidDerivedTypeException();
				}

				writer.WriteObject(terminal);
			}

			//// VoidReasons
			writer.WriteInt32(this.VoidReasons.Count);
			// VoidReasons is the last section written, so nothing follows it in the output of this
			// method.
			foreach (VoidReason voidReason in this.VoidReasons)
			{
				writer.WriteObject(voidReason);
			}
		}

		#endregion Methods
	}
}
