using System;
namespace Pos.Settings
{
	public enum ImageOrderType : byte
	{
		Sequential = 0,
		Random = 1,
		Alphanum = 2,
		Sort = 3,
		ByPositionNumber = 4,
		ByMenuLevelLowestFirst = 5,
	}
	
	public enum ImageStretch : byte
	{
		None = 0,
		Fill = 1,
		Uniform = 2,
		UniformToFill = 3,
		RightAlign = 4,
		LeftAlign = 5,
		FitWindow = 6,
		FillWindow = 7,
	}
	
	public enum ItemPromptType
	{
		OK = 0,
		OKCancel = 1,
		YesNo = 2,
		Destination = 3,
		Note = 4,
		LocalSetting = 5,
		ItemInterface = 6,
		OperatorInterface = 7,
		NotUsed = 8,
		UsedByItemNumber = 9,
		UsedByItemName = 10,
	}
	
	public enum ItemType : byte
	{
		Normal = 0,
		Pizza = 1,
		Chicken = 2,
		GiftCard = 3,
		Composite = 4,
		LoyaltyItem = 5,
		Prepaid = 6,
		CompCard = 7,
		Cash = 12,
		Cashier = 13,
		Check = 14,
		Credit = 15,
		Fuel = 16,
		Operator = 17,
		Store = 18,
		Till = 19,
		ComboMeal = 20,
		Discount = 21,
		Gift = 22,
		Merchandise = 23,
		ModifierSpecial = 24,
		Recipe = 25,
		StandardItem = 26,
		PrepaidItem = 27,
	}

	public enum KeyIngredientSummaryDisplayLocation : byte
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Left = 3,
		Right = 4,
		DoNotShow = 5,
		ShowDetachedFromMenuItemLine = 6,
		ShowInMenuItemLine = 7,
		EndTransaction = 8,
		EODCounter = 9,
		ExitLogin = 10,
		PickupCounter = 11,
		Drive = 12,
	}
	
	public enum KeyIngredientSummaryPlacement : byte
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Both = 3,
		NoRetainAllergiesForceRemoval = 4,
		NoRetainAllergiesKeepIngredientCode = 5,
		RetainAllergyIcons = 6,
		RIGHT_TILE = 7,
		LEFT_TILE = 8,
		CENTER_CHECK_SUMMARY = 9,
		CLOCK_COUNTER = 10,
	}

	/// <summary>
	/// EmailAddress is the only member and is 0, so default(KeyboardShortcutType) is EmailAddress.
	/// </summary>
	public enum KeyboardShortcutType : byte
	{
		EmailAddress = 0,
		RegularItem = 1,
		ItemNoPricePrompt = 2,
	}

	public enum KeypadType : byte
    {
		None = 0,
		Keyboard = 1,
		Serial = 2,
		Alphanum = 3,
		Numeric = 4,
		Qwerty = 5,
		Keypad = 6,
		KeypadQwerty = 7,
		Com = 8,
	}
	
	public enum KitchenBehavior : byte
    {
		None = 0,
		/// <summary>
		/// Each bump value equals its cell number, from 1 through 16. For example, Bump5thCell is
		/// 5, so cell n maps to value n. The other actions begin at 17, so a seventeenth bump cell
		/// would not fit in this run.
		/// </summary>
		Bump1stCell = 1,
		Bump2ndCell = 2,
		Bump3rdCell = 3,
		Bump4thCell = 4,
		Bump5thCell = 5,
		Bump6thCell = 6,
		Bump7thCell = 7,
		Bump8thCell = 8,
		Bump9thCell = 9,
		Bump10thCell = 10,
		Bump11thCell = 11,
		Bump12thCell = 12,
		Bump13thCell = 13,
		Bump14thCell = 14,
		Bump15thCell = 15,
		Bump16thCell = 16,
		RecallOrder=17,
		ToggleSummary=18,
		ScrollUp = 19,
		ScrollDown = 20,
		NextPage = 21,
		PreviousPage = 22,
		Cancel = 23,
		FireItem = 24,
		RecallLastBumpedOrder = 25,
		ToggleActiveView = 26,
	}
	
	public enum KitchenConditions
	{
		FirstVehicleOutOfOrder = 0,
		AdditionalVehiclesOutOfOrder = 1,
	}
	
	public enum KitchenDisplayMode : byte
	{
		Order = 0,
		Item = 1,
		CustomerName = 2,
		GuestNumber = 3,
		Immediate = 4,
		OnDemand = 5,
		Orders = 6,
	}
	
	public enum KitchenInputType : byte
	{
		Keypad = 0,
		Touchscreen = 1,
		Singular = 2,
		Combination = 3,
		Reset = 4,
		ReQueue = 5,
	}
	
	public enum KitchenItemNameDisplayMode : byte
	{
		AlternateKitchenName = 0,
		FullItemName = 1,
		ModifierName = 2,
		ReceiptName = 3,
		ItemAlias = 4,
		KitchenPrepName = 5,
	}
	
	/// <summary>
	/// The values 0 to 2 match the printer, scale and paging parity enums. Mark (3) and Space (4)
	/// exist only here, so converting to those types finds no member for them.
	/// </summary>
	public enum KitchenKeypadParity : byte
	{
		None = 0,
		Odd = 1,
		Even = 2,
		Mark = 3,
		Space = 4,
		IgnoreParity = 5,
		IgnoreSingular = 6,
		IgnoreCombination = 7,
		IgnoreAll = 8,
		COUNTING_ODDS = 9,
		COUNTING_EVENS = 10,
		COUNTING = 11,
	}

	/// <summary>
	/// Defines what action the system should perform in response to a relevant item being bumped.
	/// </summary>
	public enum KitchenOrderExpeditedAction : byte
	{
		/// <summary>
		/// No action will be performed.
		/// </summary>
		None = 0,
		/// <summary>
		/// An expedite email will be sent to the customer.
		/// </summary>
		SendEmail = 1,
		/// <summary>
		/// An expedite text message will be sent to the customer.
		/// </summary>
		SendSms = 2,
		/// <summary>
		/// An expedite page will be sent to the customer.
		/// </summary>
		SendPage = 3,
		NoDisplay = 4,
		Flashing = 5,
		LightColor = 6,
		DarkColor = 7,
		Delete = 8,
		Expedite = 9,
		Clear = 10,
		Highlight = 11,
	}

	public enum KitchenOrderExpirationMode : byte
	{
		Animate = 0,
		Switch = 1,
		TimeBased = 2,
		Unlimited = 3,
		AfterDate = 4,
		AfterDateTime = 5,
	}

	public enum KitchenVideoGroupRoutingOverrideType : byte
	{
		/// <summary>
		/// These use the same names and numbers as PrinterGroupRoutingOverrideType, so a cast
		/// between the two keeps the meaning.
		/// </summary>
		Destination = 0,
		Item = 1,
		ItemGroup = 2,
		KitchenVideoGroupDestinationRoutingOverride = 3,
		KitchenVideoGroupItemRoutingOverride = 4,
		KitchenVideoGroupItemGroupRoutingOverride = 5,
	}
	
	public enum LabelOrientation : byte
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		Landscape = 3,
		Portrait = 4,
		Square = 5,
		VerticalRot90 = 6,
		NotSet = 7,
	}
	
	/// <summary>
	/// Defines possible types of Label Printers.
	/// </summary>
	public enum LabelPrinterType
	{
		None = 0,
		Serial = 1,
		Datamax = 2,
		Premierx = 3,
		Ticket = 4,
		Kitchen = 5,
	}
	
	public enum LabelType : byte
	{
		None = 0,
		Item = 1,
		Summary = 2,
		Approval = 3,
		ChefQueue = 4,
		OrderReady = 5,
		Binder = 6,
		Dots = 7,
		Thermal = 8,
		NotSet = 9,
	}
	
	public enum LaneStyle : byte
	{
		Flat = 0,
		Gradient = 1,
		Shaded = 2,
		Click1 = 3,
		Click2 = 4,
		ClickDrag = 5,
		MultipleLanes = 6,
		SingleLane = 7,
		MainDriveSplitBuild = 8,
	}

	/// <summary>
	/// Defines possible languages.
	/// </summary>
	public enum Language : byte
	{
		English = 0,
		French = 1,
		En_US = 2,
		Fr_CA = 3,
		Primary = 4,
		Secondary = 5,
	}
	
	public enum LocationType : byte
	{
		QuickService = 0,
		TableService = 1,
		Countable = 2,
		LettersOnly = 3,
		RetailLocation = 4,
		RetailUnit = 5,
	}
	
	public enum LoyaltyBalanceType : byte
	{
		TotalValue = 0,
		NetValue = 1,
		Money = 2,
		None = 3,
		LPP = 4,
		CARD = 5,
	}
	
	public enum LoyaltyEventCustomerRegistrationStatus : byte
	{
		Any = 0,
		Registered = 1,
		UnRegistered = 2,
		NonPromo = 3,
		Promo = 4,
		Both = 5,
		NotRegistered = 6,
	}
	
	public enum LoyaltyEventOffsetType : byte
	{
		Minutes = 0,
		Days = 1,
		PurchaseAmount = 2,
		PurchaseCount = 3,
		TransactionBased = 4,
		MidnightBased = 5,
	}
	
	public enum LoyaltyEventTrigger : byte
	{
		CustomerCreated = 0,
		CustomerRegistered = 1,
		CustomerBirthday = 2,
		CustomerOrdered = 3,
		Action = 4,
		Automatic = 5,
		NearestDates = 6,
		SpecificDates = 7,
		All = 8,
		AtTotal = 9,
		SalesItem = 10,
		Tender = 11,
	}

	/// <summary>
	/// These are int-backed bit flags, one bit per filter up to 0x40. For example, DateRange |
	/// Locations | Days = 0x01 | 0x02 | 0x20 = 0x23.
	/// </summary>
	[Flags]
	public enum LoyaltyPlanBonusEventFilters
	{
		None = 0x0,
		DateRange = 0x1,
		Locations = 0x2,
		TerminalType = 0x04,
		ContainsItem = 0x08,
		ItemGroup = 0x10,
		Days = 0x20,
		TimeRange = 0x40,
		AndItems = 128,
		OrItems = 256,
		TaxExempt = 512,
		NotTaxExempt = 1024,
		SpendAmount = 2048,
		Quantity = 4096,
		OrderType = 8192,
		ExcludeRefundTransactions = 16384,
		ExcludeTaxExemptTransactions = 32768,
		ExcludeTips = 65536,
		ExcludeTraining = 131072,
		ExcludeVoidTransactions = 262144,
		ExcludeZeroTransactions = 524288,
		ShareableBonusesEnabled = 1048576,
	}

	public enum LoyaltyPlanRewardType : byte
	{
		Lottery = 0,
		OneTime = 1,
		Repeated = 2,
		Tiered = 3,
		CheckInCheckOut = 4,
		CurrentCycle = 5,
		Accumulate = 6,
		BookingCheckInCheckOut = 7,
		NotAvailable = 8,
		AmountOff = 9,
		PointMultiplier = 10,
		SalesItem = 11,
	}
	
	public enum LoyaltyPlanType : byte
	{
		Currency = 0,
		Frequency = 1,
		Item = 2,
		Point = 3,
		Points = 4,
	}
	
	public enum LoyaltyProvider : byte
	{
		None = 0,
		Syrator = 1,
		Paytronix = 2,
		Heartland = 3,
		Fenletec = 4,
		Givex = 5,
		Beanstalk = 6,
		Relevant = 7,
		Gardatra = 8,
		SessionM = 9,
		Fenvivia = 10,
		Vouchagraph = 11,
		StoredPaymentFirst = 12,
		StoredPaymentOnly = 13,
		Conductor = 14,
	}
	
	public enum LoyaltyRewardType : byte
	{
		Discount = 0,
		Promotion = 1,
		GiftCard = 2,
		Voucher = 3,
		None = 4,
		MonetaryValue = 5,
		FreeItem = 6,
	}
	
	public enum MagStripeReaderType : int
	{
		None = 0,
		Serial = 1,
		Wedge = 2,
		OPOS = 3,
		HID = 4,
		Elo = 5,
		Sybeno = 6,
		Micros = 7,
		Verifone = 8,
		Wml = 9,
		KeyboardWedgeEmulation = 10,
		KeyboardWedgeSyntheticEmulation = 11,
		WedgeEmulation = 12,
		WedgeSyntheticEmulation = 13,
	}
	
	public enum MaritalStatus : byte
	{
        None = 0,
		Single = 1,
        Married = 2,
	}
	
	public enum MenuDisplayMode : byte
	{
		Sorted = 0,
		Literal = 1,
		UnnestedLabel = 2,
		UnnestedMenu = 3,
		Traditional = 4,
		Group = 5,
	}
	
	public enum MenuItemModifierMethod : byte
	{
		Menu = 0,
		Item = 1,
		RunChoiceEngine = 2,
		RunQuickComboEngine = 3,
		ButtonPreference = 4,
		ScreenModifier = 5,
		MenuLevel = 6,
		ItemLevel = 7,
	}

	public enum MenuItemPriceMethod : byte
	{
		Menu = 0,
		Item = 1,
		FixedPrice = 2,
		QuickComboPrice = 3,
		MenuSpecial = 4,
		MasterFile = 5,
		MenuLevel = 6,
		ItemLevel = 7,
	}
	
	public enum ModifierCodeChargeType : byte
	{
        /// <summary>
        /// Undefined holds 0, so an unset charge type reads as Undefined rather than as any of the
        /// charging rules.
        /// </summary>
        Undefined = 0,
		Always = 1,
		ChargeForNonIngredients = 2,
		Never = 3,
		UseModifierTiers = 4,
		Fixed = 5,
		MultipliesQuantity = 6,
		Percent = 7,
		Priced = 8,
		Unpriced = 9,
		PerUnit = 10,
		FirstUnitOnly = 11,
		Percentage = 12,
		IncludedInPrice = 13,
		PerXUnits = 14,
		Void = 15,
	}

	/// <summary>
	/// Defines the property used to indicate whether or not the Modifier Code is an Ingredient.
	/// Used to determine whether or not to print a Key Component based upon a preference check.
	/// </summary>
	public enum ModifierCodeIngredientType : byte
	{
		/// <summary>
		/// Will print the Key Component for entries that are Ingredients.
		/// </summary>
		Ingredients = 0,
		
		/// <summary>
		/// Will print the Key Component for entries that are Non-Ingredients.
		/// </summary>
		NonIngredients = 1,
		
		/// <summary>
		/// Will print the Key Component for entries that are marked Ingredients and those not Ingredients.
		/// </summary>
		Both = 2,
		Extra = 3,
		NoIngredient = 4,
		None = 5,
		Exclusion = 6,
		ExtraIngredient = 7,
		SubstitutionIngredient = 8,
	}
	
	/// <summary>
	/// Defines position of Modifier Code display.
	/// 
	/// CAUTION: DO NOT change this Enum as it is dependent in numeric value when serialized in the database.
	/// </summary>
	public enum ModifierCodePosition : byte
	{
		/// <summary>
		/// Display the Modifier Code before the Modifier.
		/// </summary>
		BeforeModifier = 0,
		
		/// <summary>
		/// Display the Modifier Code after the Modifier.
		/// </summary>
		AfterModifier = 1,
		PriceSpotToRight = 2,
		PriceSpotToRightAndLike = 3,
		BeforeItemName = 4,
		AfterItemName = 5,
	}

	/// <summary>
	/// Defines a modifier kind that should have special meaning.
	///
	/// CAUTION: DO NOT change this Enum's numeric values because it is dependent upon their ordinality when serialized.
	/// </summary>
	public enum ModifierCodeType : byte
	{
		/// <summary>
		/// Modifier has no special meaning.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Modifier will indicate "No X", Where X is the ModifierCode.DisplayName.
		/// </summary>
		No = 1,
		/// <summary>
		/// Modifier will indicate "For X", Where X is the ModifierCode.DisplayName.
		/// </summary>
		For = 2,
		/// <summary>
		/// Modifier will indicate "Sub X", Where X is the ModifierCode.DisplayName.
		/// </summary>
		Sub = 3,
		/// <summary>
		/// Modifier is for placing X, Where X is the associated modifier, on a given side, depending upon the context. Could be "Left, Right, Whole, Half".
		/// </summary>
		OnSide = 4,
		Action = 5,
		Kitchen = 6,
		None = 7,
		Ingredient = 8,
		Routing = 9,
		Sell = 10,
		Special = 11,
		Instruction = 12,
		PreModifier = 13,
		Decimal = 14,
	}

	public enum ModifierPriceMethod : byte
	{
		ItemPrice = 0,
		ModifierPrice = 1,
		Automatic = 2,
		Manual = 3,
		Price = 4,
		Quantity = 5,
	}
	
	public enum ModifierRoutingOptions : byte
	{
		FollowParentItem = 0,
		RouteSeparately = 1,
		ParentItemAlsoFollowsModifier = 2,
		ParentItemOnlyFollowsModifier = 3,
		CombineRouting = 4,
		NoRoutingModifiers = 5,
		OverrideRouting = 6,
		ReceiptOnlyTemplate = 7,
		OnlyHigherPriority = 8,
		RouteNormally = 9,
		PrintNowOrAdd = 10,
		AddToParentPrintQueue = 11,
	}
	
	public enum NumberingMethod : byte
	{
		SequenceOrdered = 0,
		KitchenPrintPriority = 1,
		DistributedBlock = 2,
		Sequential = 3,
		ByHost = 4,
		ByNode = 5,
	}
	
	public enum OnPremisePagingHandshake : byte
	{
		/// <summary>
		/// No member is 0, so an unset handshake holds a value with no name. RequestToSendXOnXOff
		/// (3) equals XOnXOff (1) | RequestToSend (2).
		/// </summary>
		XOnXOff = 1,
		RequestToSend = 2,
		RequestToSendXOnXOff = 3,
		NoHandshake = 4,
		Rts = 5,
		WhileBatchPrinting = 6,
		NoBatchPrinting = 7,
		WhileBeepOnFinalize = 8,
	}
	
	/// <summary>
	/// Neither member is 0, so default(OnPremisePagingInterfaceType) is an unnamed value.
	/// </summary>
	public enum OnPremisePagingInterfaceType : byte
	{
		/// <summary>
		/// Default value for Ethernet paging devices.
		/// </summary>
		Ethernet = 1,
		/// <summary>
		/// Default value for Serial paging devices.
		/// </summary>
		Serial = 2,
		Elo = 3,
		USB = 4,
	}
	
	public enum OnPremisePagingParity : byte
	{
		None = 0,
		Odd = 1,
		Even = 2,
		Mark = 3,
	}
	
	public enum OnPremisePagingType : byte
	{
		None = 0,
		Hme = 1,
		Lrs = 2,
		Many = 3,
		OneSteak = 4,
		One = 5,
		Fastfire = 6,
		FastPOS = 7,
		XPressTrans = 8,
		TCP = 9,
		Serial = 10,
	}
	
	/// <summary>
	/// A named value defining the method we use to calculate when to send an order to the alternate kitchen, relative to the requested time.
	/// </summary>
	public enum OnlineOrderingAlternateMenuTimeType : byte
	{
		/// <summary>
		/// Send alternate menu orders based upon the customer request time. Orders that have a customer request times that fall within the time range are eligible.
		/// </summary>
		RequestedTime = 0,
		
		/// <summary>
		/// Send alternate menu orders based upon the ‘as quick as possible time’. 
		/// Orders that have a customer request time that exceeds the available kitchen capacity are calculated to ASAP and determined to be eligible.
		/// </summary>
		CalculatedSendTime = 1,
		OrderingStart = 2,
		RevenueCenterStart = 3,
		Menu = 4,
		Duration = 5,
	}

	public enum OptionsFontSize : byte
	{
		Standard = 0,
		DoubleHeight = 1,
		DoubleWidth = 2,
		/// <summary>
		/// This enum is not marked [Flags], yet DoubleHeightWidth (3) equals DoubleHeight (1) |
		/// DoubleWidth (2). A bitwise test for either size is therefore also true here.
		/// </summary>
		DoubleHeightWidth = 3,
		Large = 4,
		Medium = 5,
		Small = 6,
		XLarge = 7,
		Normal = 8,
		ExtraSmall = 9,
	}
	
	public enum OrderConfirmationDisplayInterfaceType : byte
	{
		None = 0,
		Ethernet = 1,
		Serial = 2,
		NonPOSInterface = 3,
		DirectIO = 4,
		USB = 5,
	}
	
	public enum OrderConfirmationDisplayModel : byte
	{
		None = 0,
		Delphi = 1,
		Sicom = 2,
		Hyperactive = 3,
		TexasDigital = 4,
		AEdge = 5,
		AEdgeSo = 6,
		Windatalite = 7,
		Isd90Nr = 8,
		O310 = 9,
		BA65002320 = 10,
		VV220 = 11,
		BA65002120E = 12,
		BA65002120US = 13,
	}
	
	/// <summary>
	/// Contains the various ways to get to the order entry screen.
	/// </summary>
	public enum OrderEntryMethod : byte
	{
		/// <summary>
		/// Use the standard order entry screen. This is the first screen in a skipped entry group or the default screen for a job.
		/// </summary>
		None = 0,
		/// <summary>
		/// Use the job's default screen on a bus job.
		/// </summary>
		Screen = 1,
		/// <summary>
		/// Load the job's default menu. Quick order threshold count must not be less than the default menu's partial menu item count.
		/// </summary>
		Menu = 2,
		/// <summary>
		/// Use last button entry screen used by the employee.
		/// </summary>
		Last = 3,
		Hybrid = 4,
		TableOrder = 5,
		Item = 6,
		POSScreens = 7,
		Note = 8,
		Clipboard = 9,
	}
	
	public enum OrderListStyle : byte
	{
		Flat = 0,
		Gradient = 1,
		SemiShaded = 2,
		Shaded = 3,
		Style1 = 4,
		Style2 = 5,
		Style3 = 6,
		Style4 = 7,
		Detailed = 8,
		Simple = 9,
		SimpleLarge = 10,
		FullText = 11,
	}

	/// <summary>
	/// Defines if a transaction can have multiple payments on it.
	///
	/// Named `OrderPrepayment` to maintain consistent terminology through the codebase,
	/// just because each department wants to call them a different thing we didn't
	/// want each to have to call them by their own term, when the code was effectively doing the same thing.
	/// </summary>
	public enum OrderPrepaymentType : byte
	{
		Allowed = 0,
		NotAllowed = 1,
		Required = 2,
		DontAllow = 3,
		AllowUntilMidnight = 4,
		AllowIndefinitely = 5,
		Disabled = 6,
		Optional = 7,
	}

	public enum OrderReductionType : byte
	{
		Percentage = 0,
		Amount = 1,

		/// <summary>
		/// The member stays under [Obsolete] so that the number 2 keeps a name and is not reused,
		/// and the newer reductions continue at 3 and 4. Referencing it from code produces a
		/// compiler warning.
		/// </summary>
		[Obsolete]
		NewPrice = 2,

		/// <summary>
		/// Applies the new price individually to all qualifying items on the order.
		/// </summary>
		NewIndividualPrice = 3,

		/// <summary>
		/// Determines the sum of the fixed prices for all qualifying items on the order.
		/// The difference is then split between the qualifying items, charging them all evenly.
		/// </summary>
		NewTotalPrice = 4,
		KitchenOnly = 5,
		FutureOnly = 6,
		AllDueEarlier = 7,
		None = 8,
		Discount = 9,
		Surcharge = 10,
		Void = 11,
	}

	/// <summary>
	/// Email | Text = 3 selects both channels, and None (0) selects neither.
	/// </summary>
	[Flags]
	public enum OrderReminderType : byte
	{
		None = 0,
		Email = 1,
		Text = 2,
		Off = 4,
		Employee = 8,
		Manager = 16,
		Low = 32,
		High = 64,
	}

	public enum OrderSequencingTypes
	{
		None = 0,
		PrioritizeExpeditorOnlyItems = 1,
		IdentifyOutOfSequenceWhenPaidOnExpo = 2,
		UseManualExpediterSort = 3,
	}
	
	/// <summary>
	/// Indicates whether the line is just text (<see cref="OrderTotalType.None"/>),
	/// the total needs tip added (<see cref="OrderTotalType.OrderSubTotal"/>)
	/// or the total has already had the tip added (<see cref="OrderTotalType.OrderTotal"/>).
	/// </summary>
	public enum OrderTotalType : sbyte
	{
		/// <summary>
		/// No order total printed (outputs the text only).
		/// </summary>
		None = 0,
		/// <summary>
		/// Used to indicate the <see cref="Order.Total"/> already has tip added.
		/// The <see cref="Order.Total"/> is printed and possibly a percentage value
		/// given that text has the replacement flag `@P` in the <see cref="PrinterMessage.Message"/>.
		/// </summary>
		OrderTotal = 1,
		/// <summary>
		/// Used to indicate the <see cref="Order.Total"/> does not have tip added.
		/// The <see cref="Order.Total"/> plus the <see cref="Order.Gratuity"/> percentage value
		/// are printed, and the given text has the replacement flags `@G` and `@P` in the <see cref="PrinterMessage.Message"/>.
		/// </summary>
		OrderSubTotal = 2,
		Overridden = 3,
		Suggested = 4,
		Calculated = 5,
		RoundTotal = 6,
		DisplayRounded = 7,
		Order = 8,
	}

	public enum OrderingStyle : byte
	{
		ButtonBased = 0,
		MenuBased = 1,
		Global = 2,
		Local = 3,
		Menus = 4,
		Categories = 5,
	}

	public enum OvertimeRuleType : int
	{
		DayHours = 0,
		WeekHours = 1,
		DayInWeek = 2,
		ShiftHours = 3,
		Daily = 4,
		Off = 5,
		Weekly = 6,
		BiWeekly = 7,
		None = 8,
		FixedRate = 9,
		TimeAndAHalf = 10,
		DoubleTimes = 11,
	}

	/// <summary>
	/// This enum has no access modifier, so it is internal to its assembly. Each option is one bit,
	/// 0x01 &lt;&lt; n, so HasTextColor is 0x01 &lt;&lt; 4 = 0x10. The sets noted beside
	/// PanelControlType decode against these bits. For example, Clock is 0x01 | 0x08 = 0x09, and
	/// Button uses all five bits, 0x1F.
	/// </summary>
	[Flags]
	enum PanelControlOptions : byte
	{
		None = 0x0,
		HasBackgroundColor = 0x01,
		HasBorderColor = 0x01 << 1,
		HasButtonTemplate = 0x01 << 2,
		HasFont = 0x01 << 3,
		HasTextColor = 0x01 << 4,
	}

	/// <summary>
	/// This enum stores the available Panel Control Types
	///
	/// CAUTION: DO NOT change the numeric values or the order of these enums.
	/// </summary>
	public enum PanelControlType : byte
	{
		/// <summary>
		/// Values count up implicitly from None = 0, so inserting a member shifts every later one.
		/// LanePreview is 25 only because 25 members come before it.
		/// </summary>
		None,
		Button,//HasBackgroundColor|HasBorderColor|HasButtonTemplate|HasFont|HasTextColor
		Clock,//HasBackgroundColor|HasFont
		GroupDecoration,
		ImageControl,
		ItemGroupItemList,//HasBackgroundColor|HasFont|HasTextColor
		/// <summary>
		/// Both obsolete kiosk lists hold the values 6 and 7. Removing either would renumber every
		/// member after it.
		/// </summary>
		[Obsolete]
		KioskMenuCategoryList,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		[Obsolete]
		KioskMenuItemList,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		LabelControl,//HasBackgroundColor|HasFont
		LaneControl,//HasBackgroundColor|HasButtonTemplate|HasFont
		MenuCategoryList,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		MenuItemList,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		ModifierGroupItemList,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		ModifierGroupList,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		ModifierOrderList,
		NumericPad,//HasButtonTemplate|HasFont
		PartyList,
		PivotSeatControl,
		Separator,
		StandardOrderList,
		TableControl,//HasBackgroundColor|HasButtonTemplate|HasFont|HasTextColor
		TenderControl,//HasBackgroundColor|HasFont
		TippablePaymentsControl,
		WaitList,
		KeyIngredientSummary,
		LanePreview,
		/// <summary>
		/// RefundablePaymentsControl is fixed at 35, which leaves 26 to 34 unnamed. A member added
		/// between LanePreview and it would take 26, and one added after it would take 36.
		/// </summary>
		RefundablePaymentsControl = 35,
		Image = 36,
		ItemGroupNavigator = 37,
		Label = 38,
		Lane = 39,
		MenuCategoryNavigator = 40,
		MenuItemNavigator = 41,
		ModItemNavigator = 42,
		ModList = 43,
		ModOrder = 44,
		NumPad = 45,
		PivotSeat = 46,
		Order = 47,
		Table = 48,
		Tender = 49,
		TippablePaymentsList = 50,
		RefundablePaymentsList = 51,
		OrderList = 52,
	}

	public enum PanelType : byte
    {
		User = 0,
		System = 1,
		Full = 2,
		Condensed = 3,
		KeyboardPanel = 4,
		ItemPanel = 5,
	}

	public enum PayAtTableType
	{
		None = 0,
		BraraVo = 1,
		Ptype = 2,
		Tim = 3,
		Pull = 4,
		Push = 5,
	}
	
	public enum PayPeriodType : byte
	{
		Weekly = 0,
		BiWeekly = 1,
		Monthly = 2,
		SemiMonthly = 3,
		Daily = 4,
	}
	
	public enum PaymentDeviceModel : byte
	{
		None = 0,
		VeriFonePoint = 1,
		DatacapPdcx = 2,
		DatacapCanadianEmv = 3,
		DatacapUSEmv = 4,
		PaxPosLink = 5,
		TenderRetail = 6,
		BraraVo = 7,
		Elavon = 8,
		FreedomPay = 9,
		Sybeno = 10,
		HypercomE7 = 11,
		CrisarV4 = 12,
		VeriFoneMx915 = 13,
		ServiceOmni_3200 = 14,
		VeriFoneMx925 = 15,
		VeriFoneVx805 = 16,
		VeriFoneP400 = 17,
		HypercomS4 = 18,
		VeriFoneM400 = 19,
		VitalS = 20,
		VitalM = 21,
		MX860 = 22,
		MX915 = 23,
		MX925 = 24,
		IPP350 = 25,
		MX8Series = 26,
		EMV = 27,
		ML30 = 28,
		Heartland = 29,
		Tms = 30,
		AccuMed = 31,
		TooHey = 32,
		Peek = 33,
		Verifone = 34,
		Nets = 35,
	}
	
	public enum PaymentDeviceProcessorType : byte
	{
		None = 0,
		ChasePaymentech = 1,
		GlobalPaymentsInc = 2,
		MercuryPaymentSystems = 3,
		MonerisSolutions = 4,
		DrameMexRapidConnect = 5,
		HeartlandPaymentSystems = 6,
		Tsys = 7,
		Vantiv = 8,
		Worldpay = 9,
		BluePay = 10,
		Elavon = 11,
		Monetary = 12,
		NashvilleCert = 13,
		NashvilleProd = 14,
		Ujc = 15,
		Signer = 16,
		Pro4 = 17,
		Payware = 18,
		Streams = 19,
		CrisarStandAloneNashville = 20,
		CrisarAloneSIM = 21,
		CrisarNashvilleSIM = 22,
		CrisarNashvilleCert = 23,
		CrisarNashvilleProd = 24,
		CreditMC = 25,
		CreditOMA = 26,
		CreditE2EE = 27,
		CreditAMA = 28,
		CreditADC = 29,
		DiscoverDebit = 30,
		DebitNEX = 31,
		CreditTSYS = 32,
		DebitE2EE = 33,
		SVDotCom = 34,
		SVP1 = 35,
		FreedomPay = 36,
		Other = 37,
		ETS = 38,
		HeartlandUS = 39,
		HeartlandCanada = 40,
		Global = 41,
		TDOntario = 42,
		TDAtlantic = 43,
		RBCDirectionPay = 44,
		VitalMerchant = 45,
		Moneris = 46,
		DrameMex = 47,
		Chase = 48,
	}

	/// <summary>
	/// Enums representing the supported payment methods.
	/// </summary>
	[Flags]
	public enum PaymentMethod : byte
	{
		/// <summary>
		/// No payment method.
		/// </summary>
		None = 0x0,
		/// <summary>
		/// A credit card payment method.
		/// </summary>
		CreditCard = 0x01,
		/// <summary>
		/// A gift card payment method.
		/// </summary>
		GiftCard = 0x02,
		/// <summary>
		/// A debit card payment method.
		/// </summary>
		DebitCard = 0x04,
		/// <summary>
		/// A manual credit card payment method.
		/// </summary>
		ManualCreditCard = 0x08,
		/// <summary>
		/// An EBT Cash payment method.
		/// </summary>
		EBTCash = 0x20,
		/// <summary>
		/// An EBT Food payment method.
		/// </summary>
		EBTFood = 0x40,
		/// <summary>
		/// A PreAuth payment method.
		/// </summary>
		PreAuth = 0x80,
	}
	
	public enum PettyAccountType : byte
	{
		CashIn = 0,
		CashOut = 1,
		General = 2,
		CashDrawer = 3,
		Expense = 4,
		OtherIncome = 5,
	}

	public enum PrepaidItemProcessor : byte
    {
		None = 0,
		InComm = 1,
		SVS = 2,
		FD = 3,
		InHouse = 4,
		ChipDNA = 5,
	}
	
	public enum PrepaidItemType : byte
	{
		Code = 0,
		CodeOnReceipt = 1,
		PinOnReceipt = 2,
		RandomAmount = 3,
		SingleSetAmount = 4,
		MultipleSetAmount = 5,
		None = 6,
		GiftCertificate = 7,
		GiftCard = 8,
	}

	/// <summary>
	/// Defines the interval for price calculation of items which must be weighed.
	/// </summary>
	public enum PricePer : byte
	{
		/// <summary>
		/// The price of the item is per ounce/ 50 grams.
		/// </summary>
		Ounce = 0,
		/// <summary>
		/// The price of the item is per pound/ kilogram.
		/// </summary>
		Pound = 1,
	}
	
	public enum PrintOnMemberSummaryOption : byte
	{
		None = 0,
		DollarValue = 1,
		Count = 2,
	}

	/// <summary>
	/// The method by which we determine the destination printers for each item on a kitchen print.
	/// </summary>
	public enum PrinterGroupRoutingOverrideType : byte
	{
		Destination = 0,
		Item = 1,
		ItemGroup = 2,
	}
	
	public enum PrinterHandshake : byte
	{
		/// <summary>
		/// This enum has None = 0, unlike OnPremisePagingHandshake. The other three values match
		/// that enum and ScaleHandshake number for number.
		/// </summary>
		None = 0,
		XOnXOff = 1,
		RequestToSend = 2,
		RequestToSendXOnXOff = 3,
		Rts = 4,
		DtrDsr = 5,
		RtsAndXOnXOff = 6,
	}
	
	public enum PrinterInterface : byte
	{
		None = 0,
		Serial = 1,
		Ethernet = 2,
		/// <summary>
		/// Windows is 20 rather than 3. A new interface added after Ethernet has to avoid 20 to
		/// keep each number unique.
		/// </summary>
		Windows = 20,
		Com1 = 21,
		USB = 22,
		Escpos = 23,
		Tcpip = 24,
		NamedPipe = 25,
		TcpIp = 26,
	}
	
	public enum PrinterMessagePosition : byte
	{
        /// <summary>
        /// The message will be printed before the order's outputs.
        /// </summary>
		Top = 1,
        /// <summary>
        /// The message will be printed after the order's outputs.
        /// </summary>
		Bottom = 2,
		BottomLeft = 3,
		BottomRight = 4,
	}
	
	public enum PrinterModel : byte
	{
		None = 0,
		EpsonTmt88 = 1,
		EpsonTmu200 = 2,
		PartnerRP320 = 3,
		ZebraTtp2000 = 4,
		StarTsp100 = 5,
		Fenvivia7197 = 6,
		EpsonTmt88Restick = 7,
		ParM3876 = 8,
		EpsonTml90 = 9,
		/// <summary>
		/// Opos and PosForDotNet sit at 20 and 21, apart from the device models 1 to 9. A new model
		/// has to stay below 20 or go past 21 to keep each number unique.
		/// </summary>
		Opos = 20,
		PosForDotNet = 21,
		TMT83 = 22,
		TM300C = 23,
		TM88IV = 24,
		TM200D = 25,
		TM88V = 26,
		TM300D = 27,
		TM300N = 28,
		TM88HE = 29,
		TM300P = 30,
		TM300S = 31,
		IthacaTg550rq = 32,
		GeneralDataWindows = 33,
		EcrSptbdiescpos_5 = 34,
		Cg3r = 35,
		WinData = 36,
		ENebco_Pc_320 = 37,
		Tg550_S = 38,
		ENebco_Pc_310 = 39,
		HoneywellPc78 = 40,
		TG2460HC_D5F = 41,
		DatamaxLp_2410_5 = 42,
		Star = 43,
		Epson = 44,
		EpsonTM88Series = 45,
		TSP100 = 46,
		BematechMP20MI = 47,
		BematechMP2100TH = 48,
		VTP350 = 49,
		StarSpace = 50,
		BematechMP4200 = 51,
		EpsonTMT20II = 52,
		EpsonTM188 = 53,
		EpsonTMM30 = 54,
		ManualOpos = 55,
		SavinOPOS = 56,
		SavinPixel = 57,
		SLLinePrinterRevO = 58,
	}
	
	public enum PrinterParity : byte
	{
		None = 0,
		Odd = 1,
		Even = 2,
	}

	/// <summary>
	/// Defines the method to prioritize subsequent items when the prioritizing item has a future order.
	/// </summary>
	public enum PrioritizeSubsequentItems : byte
	{
		/// <summary>
		/// Push subsequent items to the end of the queue
		/// </summary>
		EndOfQueue = 0,

		/// <summary>
		/// Move subsequent items adjacent to prioritized item
		/// </summary>
		Adjacent = 1,

		/// <summary>
		/// Move subsequent items to the prioritized item's current position on order
		/// </summary>
		Merged = 2,
	}
	
	public enum PromotionType : byte
	{
		None = 0,
		Bogo = 1,
		OrderReduction = 2,
		Coupon = 3,
		GiftCard = 4,
		Combo = 5,
		BuyOneGetOne = 6,
		AmountOff = 7,
		ItemBasedOffers = 8,
		PercentageOff = 9,
		SubtotalOffers = 10,
		Tender = 11,
		UnitPriceAmountOff = 12,
	}

	public enum QualificationType : byte
	{
		ItemQuantity = 0,
		ItemAmount = 1,
		External = 2,
		Internal = 3,
		Normal = 4,
		Modified = 5,
		Quantity = 6,
	}

	public enum ReconciliationMethod : sbyte
	{
		Details = 0,
		Totals = 1,
		Blind = 2,
		DeclaredOnly = 3,
		BlindReconciliation = 4,
		StandardReconciliation = 5,
	}
	
	/// <summary>
	/// Flags enum that allows you to set specific combinations of evaluation times to apply to Reward Redemption.
	/// </summary>
	[Flags]
	public enum RewardEvaluationTimes : byte
	{
		/// <summary>
		/// There is one bit per evaluation moment. For example, AssignCustomer | CloseOrder = 0x03
		/// covers both moments, and None (0) covers none.
		/// </summary>
		None = 0x00,
		AssignCustomer = 0x01,
		CloseOrder = 0x02,
		NewCard = 0x04
	}

	/// <summary>
	/// This enum is not marked [Flags], yet Undefined (0x3) equals Required (0x1) | Multiple (0x2).
	/// A bitwise test for Required or Multiple is therefore also true for Undefined.
	/// </summary>
	public enum RewardRedemptionOptions
	{
		None = 0x0,
		Required = 0x1,
		Multiple = 0x2,
		Undefined = 0x3,
		Automatic = 4,
		AutomaticUnlessDisabled = 5,
		AutomaticUnlessEnabled = 6,
		SelectedByCustomer = 7,
		EnterValues = 8,
		UseOneClick = 9,
		SelectRewards = 10,
		GiveOneClick = 11,
	}
	
	public enum RewardTextTag : byte
	{
		None = 0,
		ValidFromDate = 1,
		ExpirationDate = 2,
		CustomerName = 3,
		AwardedDate = 4,
	}
	
	public enum RoundingMethod : byte
	{
		/// <summary>
		/// Numbering starts at 1, so default(RoundingMethod) is 0, which names no method.
		/// </summary>
		AwayFromZero = 1,
		TowardZero = 2,
		Nearest = 3,
		Bracket = 4,
		None = 5,
		Up = 6,
		Down = 7,
		Default = 8,
		HalfUpToCent = 9,
		DownToCent = 10,
		UpToCent = 11,
		CashOnly = 12,
	}
	
	public enum ScaleHandshake : byte
	{
		None = 0,
		XOnXOff = 1,
		RequestToSend = 2,
		RequestToSendXOnXOff = 3,
		RTS = 4,
		DTR_DSR = 5,
		Rts = 6,
		RtsAndXOnXOff = 7,
	}
	
	public enum ScaleInterface : byte
	{
		None = 0,
		Serial = 1,
		Ethernet = 2,
		Windows = 3,
		Com1 = 4,
		USB = 5,
		Escpos = 6,
		NamedPipe = 7,
	}
	
	public enum ScaleModel : byte
	{
		None = 0,
		MettlerToledo = 1,
		OHaus = 2,
		Cas_Al = 3,
		Digi = 4,
	}
	
	public enum ScaleParity : byte
	{
		None = 0,
		Odd = 1,
		Even = 2,
	}

	/// <summary>
	/// Defines the interval for price calculation of items which must be weighed.
	/// </summary>
	public enum ScalePricePer : byte
	{
		/// <summary>
		/// The price of the item is per ounce/ 50 grams.
		/// </summary>
		Ounce = 0,
		/// <summary>
		/// The price of the item is per pound/ kilogram.
		/// </summary>
		Pound = 1,
		Weight = 2,
		Unit = 3,
		Kilogram = 4,
	}
	
	public enum ScheduledEventType : byte
	{
		None = 0,
		EndOfDay = 1,
	}

	/// <summary>
	/// This contains the different ways that a menu item can be sent to the kitchen.
	/// </summary>
	public enum SendTime : byte
	{
		/// <summary>
		/// Item is sent to the kitchen as soon as possible (i.e. "session cooking").
		/// </summary>
		Immediate = 0,

		/// <summary>
		/// Item is sent to the kitchen when it's best
		/// </summary>
		PrepTime = 1,
		Automatic = 2,
		OnRequest = 3,
		Ordering = 4,
		Tendering = 5,
	}
	
	/// <summary>
	/// Specifies the list of integrations with single-use coupon providers.
	/// </summary>
	public enum SingleUsePromotionProcessor : byte
	{
		None = 0,
		
		/// <summary>
		/// Beanstalk
		/// </summary>
		Beanstalk = 1
	}
	
	public enum SmsSenderType : byte
	{
		/// <summary>
		/// Use EZ Texting SMS sender.
		/// </summary>
		EZTexting = 1,
		/// <summary>
		/// None is declared after EZTexting but still holds 0, so it is the default. Declaration
		/// order does not set the values, and Enum.GetValues lists None first.
		/// </summary>
		None = 0,
		/// <summary>
		/// Use Plivo SMS sender.
		/// </summary>
		Plivo = 2,
	}
}
