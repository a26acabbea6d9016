/*
 * Declares settings types: a set of explicitly numbered enums for marketing opt-in, discounts,
 * drive-thru timers, general-ledger export, gift cards and layout, plus property-only interfaces
 * that describe settings entities. IActiveStatus, IIdName and IItemPanel expose read-only state.
 * IJob and ISecurityLevel are large sets of readable and writable switches and references for a
 * job and a security level. INodeSettings gathers a node's whole configuration as one list per
 * entity kind plus a single Options object. No member here has a body, so all behavior comes from
 * the types that implement these interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Settings;
namespace Pos.Settings
{
	/// <summary>
	/// There are three different methods for auto opting in:<br />
	/// <br />AutoOptInByDefault:<br />
	/// The customer will be placed in a marketing campaign for any marketing checkbox selected upon creation of their profile.<br />
	/// This does not involve any email/status checks to see how they feel about their current subscription.<br />
	/// <br />AutoOptInAfterRegistration:<br />
	/// The customer will be placed in a marketing campaign for any marketing checkbox selected by them *after* they've registered with their email address.<br />
	/// This is useful if the customer shows no preference about receiving email from this brand, and is not currently subscribed to any other brand.<br />
	/// <br />NeverAutoOptIn:<br />
	/// Email status will determine whether or not the customer can be assigned to the campaign.<br />
	/// If the customer is unsubscribed from _any_ brand, they will not be put in this campaign without their explicit consent.<br />
	/// </summary>
	public enum DefaultMarketingOptions : byte
	{
			/// <summary>
			/// Each member has an explicit number, so its stored byte stays the same even if
			/// members are reordered; the summary above covers only values 0 to 2.
			/// </summary>
			AutoOptInByDefault = 0,
			AutoOptInAfterRegistration = 1,
			NeverAutoOptIn = 2,
			None = 3,
			Text = 4,
			SpeechOutput = 5,
			OptIn = 6,
			OptOut = 7,
	}
	
	/// <summary>
	/// A plain enum with byte values 0 to 8; each value picks exactly one placement.
	/// </summary>
	public enum DialogPlacementType : byte
	{
		None = 0,
		MainScreen = 1,
		CustomerDisplay = 2,
		LeftSide = 3,
		RightSide = 4,
		Both = 5,
		RelOriginalLocation = 6,
		CenterOfScreen = 7,
		CenterOfHost = 8,
	}
	
	/// <summary>
	/// There is no Flags attribute, so members are not meant to be combined; note that Top | Bottom
	/// evaluates to 1 | 2 = 3, which is the same value as Both.
	/// </summary>
	public enum DiscountChitPlacement : byte
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Both = 3,
		Whole = 4,
		Dollars = 5,
		Cents = 6,
		NotApplicable = 7,
		TopCheck = 8,
		BottomCheck = 9,
		TopDiscountSummary = 10,
		BottomDiscountSummary = 11,
	}

	/// <summary>
	/// Flags enum that allows you to set combinations of discount filters.
	/// </summary>
	[Flags]
	public enum DiscountFilters
	{
		/// <summary>
		/// Every nonzero member is a distinct power of two from 0x01 up to 32768, so any
		/// combination fits in the int backing type and each bit can be tested on its own. For
		/// example, ItemGroup | DateRange | Days is 0x01 + 0x04 + 0x10 = 21. None is 0, so
		/// HasFlag(None) is always true; to test for "no filters", compare the value with zero.
		/// </summary>
		None = 0x00,
		ItemGroup = 0x01,
		ItemId = 0x02,
		DateRange = 0x04,
		TimeRange = 0x08,
		Days = 0x10,
		MenuItem = 32,
		MixMatchGroups = 64,
		SubTotal = 128,
		Transaction = 256,
		Coupons = 512,
		EmployeeDiscount = 1024,
		EmployeeManagerDiscount = 2048,
		ManualDiscount = 4096,
		CouponDiscount = 8192,
		SpecialEvent = 16384,
		Item = 32768,
	}
		
	/// <summary>
	/// SubTotal (3) and Subtotal (5) are separate members that differ only in letter case, so code
	/// that resolves these values by name has to match case exactly to tell them apart.
	/// </summary>
	public enum DiscountGranularity : byte
	{
		Order = 0,
		Items = 1,
		Transaction = 2,
		SubTotal = 3,
		Detail = 4,
		Subtotal = 5,
		Item = 6,
	}
	
	/// <summary>
	/// Represents what we should consider this discount to be.
	/// </summary>
	public enum DiscountType : byte
	{
		None = 0,
		/// <summary>
		/// If the order meets the criteria for item and order requalifications,
		/// we'll “comp” the cheapest item used to qualify the order for the comp discount.
		/// </summary>
		Comp = 1,
		/// <summary>
		/// Finds the cheapest qualifying items on the order until the new price is reached,
		/// then splits the newest price evenly between those items (to preserve comp rules).
		/// </summary>
		NewPrice = 2,
		/// <summary>
		/// Only Comp and NewPrice carry documented semantics; values 3 to 7 continue the numbering
		/// in sequence.
		/// </summary>
		Max = 3,
		Percent = 4,
		Amount = 5,
		PercentReceipt = 6,
		ChitCoupon = 7,
	}
	
	/// <summary>
	/// The byte values run 0 to 4, and 0 (None) is also the default of an unassigned field.
	/// </summary>
	public enum DriveThruTimerInterfaceType : byte
	{
		None = 0,
		Ethernet = 1,
		DirectIO = 2,
		Network = 3,
		DigitalIO = 4,
	}
	
	public enum DriveThruTimerModel : byte
	{
		None = 0,
		Hyperactive = 1,
		NotApplicable = 2,
		Airstar = 3,
		CentroidAce = 4,
	}

	public enum ExternalKitchenType : byte
	{
		None = 0,
		ZenmerexAutomations = 1,
		Video = 2,
		STC = 3,
		MicrosDriveThru = 4,
		Tcp = 5,
	}
		
	public enum ExternalPaymentProcessor : byte
	{
		None = 0,
		LevelUp = 1,
		Fenletec = 2,
		FenletecPayments = 3,
		FenletecProvider = 4,
	}
	
	/// <summary>
	/// Declared with an int backing type, unlike the byte-backed enums around it, so a value takes
	/// four bytes when stored in binary form.
	/// </summary>
	public enum FingerprintReaderType : int
	{
		None = 0,
		DigitalPersona = 1,
		UareU = 2,
	}

	public enum FontColor : byte
	{
		Normal = 0,
		Red = 1,
		Reverse = 2,
		Black = 3,
		Blue = 4,
	}

	public enum FontTypeface : byte
	{
		Normal = 0,
		Bold = 1,
		Chi = 2,
		Cnn = 3,
	}

	public enum FreeItemType : byte
	{
		GreatestPrice = 0,
		LowestPrice = 1,
		FullItemRetain = 2,
		FullItemDiscard = 3,
		Next = 4,
		Lowest = 5,
	}

	/// <summary>
	/// Values 0 to 19 are contiguous, and None is 16 rather than 0, so an unassigned field of this
	/// type reads as ItemCount.
	/// </summary>
	public enum FutureOrderingThresholdType : byte
	{
		ItemCount = 0,
		OrderAmount = 1,
		ContainsItem = 2,
		ContainsItemInGroup = 3,
		Days = 4,
		Hours = 5,
		Minutes = 6,
		Weeks = 7,
		FiveMinutes = 8,
		TenMinutes = 9,
		FifteenMinutes = 10,
		DisableAfter = 11,
		PerMinute = 12,
		PerHour = 13,
		PerOrder = 14,
		PerItem = 15,
		None = 16,
		Low = 17,
		Medium = 18,
		High = 19,
	}

	/// <summary>
	/// Int-backed with members 0 to 9; 0 is None, so a default value means no account type.
	/// </summary>
	public enum GLExportAccountType : int
	{
		None = 0,
		Discount = 1,
		OtherAccount = 2,
		PettyAccount = 3,
		Promotion = 4,
		RevenueCenter = 5,
		Surcharge = 6,
		Tax = 7,
		Tender = 8,
		TenderForECommerce = 9,
	}

	public enum GLExportOtherAccountType : int
	{
		None = 0,
		BankDeposits = 1,
		CashOverShort = 2,
		DepositsAccepted = 3,
		DepositsRedeemed = 4,
		Tips = 5,
		Account = 6,
		Amount = 7,
		DailyBalance = 8,
		Date = 9,
		Text = 10,
		Cash = 11,
		GiftCard = 12,
		GiftCertificate = 13,
		Other = 14,
		Paymentech = 15,
		StoreCredit = 16,
	}

	/// <summary>
	/// The numbering starts at 1, so default(GLExportType) is 0, which matches no member, and
	/// Enum.IsDefined returns false for it.
	/// </summary>
	public enum GLExportType : int
	{
		Sales = 1,
		Generic = 2,
		CSV = 3,
	}

	public enum GetCustomerInformationType : byte
	{
		None = 0,
		EmailAddress = 1,
		PhoneNumber = 2,
		All = 3,
		Disabled = 4,
		Manual = 5,
		Zip = 6,
		CID = 7,
		Both = 8,
	}

	/// <summary>
	/// This is a Flags enum over a byte; its six flags are powers of two from 1 to 32, so all of
	/// them together are 1+2+4+8+16+32 = 63, which fits in the byte range.
	/// </summary>
	[Flags]
	public enum GiftCardFilterType : byte
	{
		None = 0x00,
		Locations = 0x01,
		DateRange = 0x02,
		TenderGiftCard = 4,
		SellGiftCard = 8,
		CustomerName = 16,
		Address = 32,
	}

	public enum GiftCardItemType : byte
	{
		None = 0,
		CashOut = 1,
		Issue = 2,
		Reload = 3,
		Sell = 4,
		Exchange = 5,
		Other = 6,
		All = 7,
		ChangeIssueGiftCards = 8,
		RecipientIssueGiftCards = 9,
	}

	/// <summary>
	/// Int-backed with contiguous values 0 to 8; None (0) is what an unassigned field holds.
	/// </summary>
	public enum GiftCardProcessingMode : int
	{
		None = 0,
		PassThrough = 1,
		Integrated = 2,
		Legacy = 3,
		PosLink = 4,
		Host = 5,
		Credit = 6,
		StoredValue = 7,
		Loyalty = 8,
	}

	public enum GiftCardPromotionReductionType : int
	{
		Percentage = 0,
		Amount = 1,
		NewPrice = 2,
		FixedAmount = 3,
		Percent = 4,
		ReductionType = 5,
		None = 6,
		Orders = 7,
		TotalDue = 8,
	}

	public enum GiftProcessor : byte
	{
		None = 0,
		Heartland = 1,
		Mercury = 2,
		Svs = 3,
		WorldPay = 4,
		Vantiv = 5,
		Givex = 6,
		Valutec = 7,
		Paytronix = 8,
		DrameMex = 9,
		Tcc = 10,
	}

	public enum GivexRedemptionType : byte
	{
		CashbackRedemption = 0,
		PointRedemption = 1,
		RedeemFull = 2,
		RedeemPartial = 3,
		FullAmount = 4,
		PartialRedemption = 5,
		Discount = 6,
		PointValue = 7,
	}

	public enum GraphicalDisplayImageSetType : byte
	{
		None = 0,
		Active = 1,
		Idle = 2,
	}

	public enum GuestCountMethod : byte
	{
		None = 0,
		PromptOnCreateParty = 1,
		PromptOnCloseParty = 2,
		ByItemGroup = 3,
		BySeatCount = 4,
		AveragePerTableSize = 5,
		Countable = 6,
		TableOrZenmerexSize = 7,
		Uncountable = 8,
		Check = 9,
		Embark = 10,
		Course = 11,
		Disembark = 12,
		ItemCounts = 13,
	}

	/// <summary>
	/// Center (1) and Centered (3) are distinct values, as are Right (2) and RightAlign (4) and
	/// Left (0) and LeftAlign (5), so a comparison against one member does not match its
	/// look-alike.
	/// </summary>
	public enum HorizontalAlignment : int
	{
		Left = 0,
		Center = 1,
		Right = 2,
		Centered = 3,
		RightAlign = 4,
		LeftAlign = 5,
	}

	/// <summary>
	/// Exposes only a getter, so code that holds an object through this interface can read its
	/// active state but cannot change it.
	/// </summary>
	public interface IActiveStatus
	{
		bool IsActive { get; }
	}


	/// <summary>
	/// A read-only pairing of an int Id and a string Name, both exposed as getters only.
	/// </summary>
	public interface IIdName
	{
		int Id { get; }

		string Name { get; }
	}
	
	/// <summary>
	/// ScreenId is nullable, so a panel can exist without a screen, and null is distinct from a
	/// screen id of 0; IsDeleted is exposed here as plain read-only state.
	/// </summary>
	public interface IItemPanel
	{
		int PanelId { get; }
		
		int? ScreenId { get; }
		
		bool IsDeleted { get; }
	}
	
	/// <summary>
	/// Every member is a readable and writable property, so any holder of an IJob can change any of
	/// these job settings; nullable int ids such as DefaultScreenId or LaneId use null to mean that
	/// nothing is assigned.
	/// </summary>
	public interface IJob
	{
		bool AllowAddItem { get; set; }

		string AlternateId { get; set; }

		bool CanAccessAnyTab { get; set; }

		bool CanAccessAnyTable { get; set; }

		bool CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment { get; set; }

		bool CanApplyPaymentsOnBehalfOfSelfBankingEmployee { get; set; }

		bool CanApproveWithoutBeingClockedIn { get; set; }

		bool CanLogIntoMultipleRegistersAtTheSameTime { get; set; }

		bool CanLoginWithCard { get; set; }

		bool CanLoginWithFinger { get; set; }

		bool CanLoginWithPin { get; set; }

		bool CannotClose { get; set; }

		bool CashDrawer { get; set; }

		bool CheckoutRequiresApproval { get; set; }

		/// <summary>
		/// Both discount references are nullable, so either one can be left unset independently of
		/// the other.
		/// </summary>
		int? ClockedInDiscountId { get; set; }

		int? ClockedOutDiscountId { get; set; }

		bool ClockInAutomatically { get; set; }

		bool ClockInRequiresApproval { get; set; }

		bool ClockOutRequiresApproval { get; set; }

		bool DeclareTips { get; set; }
		
		int? DefaultScreenId { get; set; }
		
		List<DefaultScreenScheduleItem> DefaultScreenScheduleItems { get; set; }
		
		int? DefaultSecurityLevelId { get; set; }

		Color DisplayColor { get; set; }

		bool ExcludeOnSalesAndLaborReports { get; set; }

		bool ExemptFromLaborSchedule { get; set; }

		string ExportCode { get; set; }

		bool GroupItemsBySeat { get; set; }

		bool IsBartender { get; set; }

		bool IsDeliveryDispatcher { get; set; }

		bool IsDeliveryDriver { get; set; }

		bool IsHostess { get; set; }

		bool ItemLookup { get; set; }

		int? LaneId { get; set; }

		int? LimitedDestinationId { get; set; }

		bool LimitShiftBreakTypes { get; set; }

		/// <summary>
		/// The property has the same name as its type, Pos.Settings.LocationType, an enum whose
		/// values run 0 to 5.
		/// </summary>
		LocationType LocationType { get; set; }

		/// <summary>
		/// The daily limit is held twice, as a decimal amount here and as an int count in the next
		/// property; nothing shown ties the two together.
		/// </summary>
		decimal MaximumDailyDiscountAmount { get; set; }

		int MaximumDailyDiscountCount { get; set; }

		List<JobMenu> Menus { get; set; }

		bool NoCashTransactions { get; set; }

		bool OrderEntry { get; set; }

		int? OrderScreenId { get; set; }

		int? SectionId { get; set; }

		bool SelfBanking { get; set; }

		bool SelfVoid { get; set; }

		List<JobShiftBreakType> ShiftBreakTypes { get; set; }

		bool Tabs { get; set; }

		bool Training { get; set; }
	}
	
	/// <summary>
	/// Holds one List per kind of settings entity, each with a setter, so an implementer can have a
	/// whole collection replaced at once rather than edited item by item.
	/// </summary>
	public interface INodeSettings
	{
		List<Brand> Brands { get; set; }
		
		List<CashDrawer> CashDrawers { get; set; }
		
		List<Charity> Charities { get; set; }
		
		List<ChildPrice> ChildPrices { get; set; }
		
		List<CustomerAttribute> CustomerAttributes { get; set; }
		
		List<DayPart> DayParts { get; set; }
		
		List<DepositType> DepositTypes { get; set; }
		
		List<Destination> Destinations { get; set; }
		
		List<DiscountGroup> DiscountGroups { get; set; }
		
		List<Discount> Discounts { get; set; }

		List<EmailTemplate> EmailTemplates { get; set; }
		
		List<Employee> Employees { get; set; }
		
		List<GiftCardFilter> GiftCardFilters { get; set; }
		
		List<Integration> Integrations { get; set; }
		
		List<ItemGroup> ItemGroups { get; set; }
		
		List<Item> Items { get; set; }
		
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
		
		List<ModifierTier> ModifierTiers { get; set; }

		/// <summary>
		/// Options is the only member that holds a single object rather than a List.
		/// </summary>
		Options Options { get; set; }
		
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
		
		List<VoidReason> VoidReasons { get; set; }
	}
	
	/// <summary>
	/// Each boolean is a readable and writable permission switch, and finer-grained entries are
	/// held separately in the Permissions list.
	/// </summary>
	public interface ISecurityLevel
	{
		bool AddSurcharges { get; set; }
		
		bool AllowExcessEmployeeCardUsage { get; set; }

		bool ApproveCheckout { get; set; }
		
		bool ApproveClockIn { get; set; }

		bool ApproveClockOut { get; set; }
		
		bool ApproveDiscounts { get; set; }
		
		bool ApproveLoyaltyCards { get; set; }
		
		bool ApproveOrderRequestTime { get; set; }
		
		bool ApprovePromotions { get; set; }
		
		bool AssignCharity { get; set; }
		
		bool CanAdjustTipsFromAnyTill { get; set; }
		
		bool CanCloseOrdersAssignedToDeliveryDrivers { get; set; }
		
		bool CanOpenAnyDrawer { get; set; }
		
		bool CanUseOthersTills { get; set; }
		
		bool DeleteDeposits { get; set; }
		
		bool DeleteDiscounts { get; set; }
		
		bool DeleteDonations { get; set; }
		
		bool DeletePayments { get; set; }
		
		bool DeletePromotions { get; set; }
		
		bool DeleteSurcharges { get; set; }

		bool ForceAuthorization { get; set; }
		
		bool ForceReconciliation { get; set; }

		bool ManageCashDrawers { get; set; }
		
		bool OverrideDailyLoyaltyCardLimit { get; set; }
		
		bool OverrideGiftCardLimits { get; set; }
		
		bool OverrideMaximumTipPercent { get; set; }
		
		/// <summary>
		/// A list of SecurityLevelPermission entries kept alongside the boolean switches; it has a
		/// setter, so the whole list can be replaced.
		/// </summary>
		List<SecurityLevelPermission> Permissions { get; set; }
		
		bool ReopenOrders { get; set; }

        bool SplitCheck { get; set; }

        bool SplitItem { get; set; }
		
		bool VoidItems { get; set; }
	}
}
