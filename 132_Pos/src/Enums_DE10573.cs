/*
 * Declares value sets as enums, plus one static class of negative panel id constants. Nothing here
 * runs: each type carries only names, numbers and attributes, so the numbers are what gets
 * compared and cast. Most members take implicit values counting up from the previous member, so
 * inserting or deleting one renumbers every member after it. Several enums reuse the same member
 * names with different numbers, so a cast between them matches by number, not by name. Five enums
 * carry Flags and give each named member apart from None its own bit, so members combine with |.
 */
#region Using Statements

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

#endregion

namespace Pos {
	#region ModCodeIngredientType

	/// <summary>
	/// None is 5, not 0, so a field of this type that was never set reads as Ingredients; a check
	/// for None has to compare against the member, not against zero.
	/// </summary>
	public enum ModCodeIngredientType : sbyte {
		Ingredients,
		NonIngredients,
		Both,
		Extra,
		NoIngredient,
		None,
		Exclusion,
		ExtraIngredient,
		SubstitutionIngredient,
	}

	#endregion

	#region ModCodeType

	/// <summary>
	/// Every member is implicit, so values run 0 to 24 in order: None lands on 11, and the zero
	/// default is Normal. Inserting a member shifts every later value, for example Food from 22 to
	/// 23.
	/// </summary>
	public enum ModCodeType : sbyte {
		Normal,
		No,
		For,
		Sub,
		OnSide,
		// the code of a modifier that a substitution's price moves to (read by the state processor, 178)
		SubstitutionOverridden,
		// a code ordered at most once (read by the client core, 179)
		Unique,
		// open and pooled modifier codes (read by the register's product mix, 186)
		Open,
		Pool,
		Action,
		Kitchen,
		None,
		Ingredient,
		Routing,
		Sell,
		Special,
		Instruction,
		ModifierSpecial,
		Extra,
		Default,
		Available,
		Recipe,
		// the code of food modifiers, which count as sub-items (read by the ordering layer, 182)
		Food,
		AddOn,
		Double
	}

	#endregion

	#region ModifierCodePosition

	public enum ModifierCodePosition : byte {
		BeforeModifier,
		AfterModifier,
		PriceSpotToRight,
		PriceSpotToRightAndLike,
		BeforeItemName,
		AfterItemName,
	}

	#endregion

	#region ModifierPriceMethod

	public enum ModifierPriceMethod : sbyte {
		ItemPrice,
		ModifierPrice,
		Automatic,
		Manual,
		Price,
		Quantity,
	}

	#endregion

	#region ModifierRoutingOptions

	/// <summary>
	/// Twelve implicit members, 0 to 11, so the default value is FollowParentItem and
	/// AddToParentPrintQueue is 11.
	/// </summary>
	public enum ModifierRoutingOptions : byte {
		FollowParentItem,
		RouteSeparately,
		ParentItemAlsoFollowsModifier,
		ParentItemOnlyFollowsModifier,
		CombineRouting,
		NoRoutingModifiers,
		OverrideRouting,
		ReceiptOnlyTemplate,
		OnlyHigherPriority,
		RouteNormally,
		PrintNowOrAdd,
		AddToParentPrintQueue,
	}

	#endregion

	#region NumberingMethod

	public enum NumberingMethod : byte {
		SequenceOrdered,
		KitchenPrintPriority,
		DistributedBlock,
		Sequential,
		ByHost,
		ByNode,
	}

	#endregion

	#region OnPremisePagingHandshake

	/// <summary>
	/// No member is 0, so the default value names nothing. RequestToSend and RequestToSendXOnXOff
	/// are implied as 2 and 3, between XOnXOff = 1 and NoHandshake = 4. Rts is 5 here, but 4 in
	/// PrinterHandshake.
	/// </summary>
	public enum OnPremisePagingHandshake : byte {
		XOnXOff = 1,
		RequestToSend,
		RequestToSendXOnXOff,
		NoHandshake = 4,
		Rts = 5,
		WhileBatchPrinting = 6,
		NoBatchPrinting = 7,
		WhileBeepOnFinalize = 8,
	}

	#endregion

	#region OnPremisePagingInterfaceType

	/// <summary>
	/// Serial is implied as 2, between Ethernet = 1 and Elo = 3, and PosClient follows USB as 5;
	/// zero names no interface.
	/// </summary>
	public enum OnPremisePagingInterfaceType : byte {
		Ethernet = 1,
		Serial,
		Elo = 3,
		USB = 4,
		// every POS client drives the pager, as the terminal's pager manager (138) reads it
		PosClient
	}

	#endregion

	#region OnPremisePagingParity

	/// <summary>
	/// None, Odd and Even are 0 to 2, as in PrinterParity and ScaleParity. Mark at 3 exists only
	/// here, so casting it to either of those enums gives an unnamed value.
	/// </summary>
	public enum OnPremisePagingParity : byte {
		None,
		Odd,
		Even,
		Mark,
	}

	#endregion

	#region OnPremisePagingType

	public enum OnPremisePagingType : byte {
		None,
		Hme,
		Lrs,
		Many,
		OneSteak,
		One,
		Fastfire,
		FastPOS,
		XPressTrans,
	}

	#endregion

	#region OnlineOrderingAlternateMenuTimeType

	public enum OnlineOrderingAlternateMenuTimeType : byte {
		RequestedTime,
		CalculatedSendTime,
		Max,
		OrderingStart,
		RevenueCenterStart,
		Menu,
		Duration,
	}

	#endregion

	#region OpenStatusPhase

	public enum OpenStatusPhase : byte {
		High,
		Low,
		Closed,
		Drawer0,
		Drawer1,
		Start,
		Stop,
	}

	#endregion

	#region OptionsFontSize

	public enum OptionsFontSize : byte {
		Standard,
		DoubleHeight,
		DoubleWidth,
		DoubleHeightWidth,
		Large,
		Medium,
		Small,
		XLarge,
		Normal,
		ExtraSmall,
	}

	#endregion

	#region OrderConfirmationDisplayInterfaceType

	/// <summary>
	/// Ethernet and Serial are implied as 1 and 2, which the explicit NonPOSInterface = 3 continues
	/// without a gap.
	/// </summary>
	public enum OrderConfirmationDisplayInterfaceType {
		None = 0,
		Ethernet,
		Serial,
		NonPOSInterface = 3,
		DirectIO = 4,
		USB = 5,
	}

	#endregion

	#region OrderConfirmationDisplayModel

	/// <summary>
	/// Delphi through TexasDigital are implied as 1 to 4, so the explicit AEdge = 5 follows on with
	/// no gap or overlap.
	/// </summary>
	public enum OrderConfirmationDisplayModel {
		None = 0,
		Delphi,
		Sicom,
		Hyperactive,
		TexasDigital,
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

	#endregion

	#region OrderEntryMethod

	/// <summary>
	/// None at -1 needs the signed byte. Screen, Menu and Last then count up as 0, 1 and 2, so the
	/// zero default is Screen, not None.
	/// </summary>
	public enum OrderEntryMethod : sbyte {
		None = -1,
		Screen,
		Menu,
		Last,
		Hybrid = 3,
		TableOrder = 4,
		Item = 5,
		Menus = 6,
		Note = 7,
		Clipboard = 8,
	}

	#endregion

	#region OrderExpeditedAction

	public enum OrderExpeditedAction : byte {
		None,
		SendEmail,
		SendSms,
		SendPage,
		NoDisplay,
		Flashing,
		LightColor,
		DarkColor,
		Delete,
		Expedite,
		Clear,
		Highlight,
	}

	#endregion

	#region OrderListStyleType

	/// <summary>
	/// Stored as a short even though every value stays between 0 and 14; GradientNoBorders is 12.
	/// </summary>
	public enum OrderListStyleType : short {
		Flat,
		Gradient,
		SemiShaded,
		Shaded,
		Style1,
		Style2,
		Style3,
		Style4,
		Detailed,
		Simple,
		SimpleLarge,
		FullText,
		// gradient without cell borders, drawn by the client core's order lists (179)
		GradientNoBorders,
		Exterior,
		ExteriorWithBorder
	}

	#endregion

	#region OrderPrePaymentType

	public enum OrderPrePaymentType : sbyte {
		Allowed,
		NotAllowed,
		Required,
		DontAllow,
		AllowUntilMidnight,
		AllowIndefinitely,
		Disabled,
		Optional,
	}

	#endregion

	#region OrderReductionType

	public enum OrderReductionType : byte {
		Percentage,
		Amount,
		/// <summary>
		/// NewPrice holds value 2. Deleting it would renumber every implicit member after it, such
		/// as NewIndividualPrice from 3 to 2, so existing numbers would read as different members.
		/// </summary>
		[Obsolete]
		NewPrice,
		NewIndividualPrice,
		NewTotalPrice,
		KitchenOnly,
		FutureOnly,
		AllDueEarlier,
		None,
		Discount,
		Surcharge,
		Void,
		Auto,
		Coupon,
		PercentOffOrder,
		DollarOffSubtotal,
	}

	#endregion

	#region OrderReminderType

	/// <summary>
	/// Flags on a signed byte: the seven bits 1 to 64 add up to 127, the sbyte maximum, so no
	/// further bit fits. Email | Text gives 3. Never, Low and High are ordinary bits and can be set
	/// together with the others.
	/// </summary>
	[Flags]
	public enum OrderReminderType : sbyte {
		None = 0,
		Email = 1,
		Text = 2,
		Employee = 4,
		Manager = 8,
		Never = 16,
		Low = 32,
		High = 64,
	}

	#endregion

	#region OrderSequencingTypes

	/// <summary>
	/// Each member has a Description attribute with display text that reflection can read. For the
	/// last member this text differs from the member name, so looking it up by name and by
	/// description gives different strings.
	/// </summary>
	public enum OrderSequencingTypes : byte {
		[Description("None")]
		None,
		[Description("Prioritize Expeditor Only Items")]
		PrioritizeExpeditorOnlyItems,
		[Description("Identify Out Of Sequence When Paid On Expo")]
		IdentifyOutOfSequenceWhenPaidOnExpo,
		[Description("Follow Order Sequence Changes From Registers")]
		UseManualExpediterSort
	}

	#endregion

	#region OrderSource

	/// <summary>
	/// Flags with one bit per source. PosBackOffice takes 128, the top bit of the byte, so all
	/// eight bits are in use and every combination fits in 0 to 255. Bits 1 to 32 match
	/// ValidTerminalType's, but 64 and 128 carry different names there.
	/// </summary>
	[Flags]
	public enum OrderSource : byte {
		None = 0,
		Register = 1,
		CustomerPortal = 2,
		/// <summary>
		/// Kiosk keeps its explicit bit 4, so marking it obsolete shifts no other value; code that
		/// names it still compiles, with a warning.
		/// </summary>
		[Obsolete]
		Kiosk = 4,
		CustomerPortalMobile = 8,
		WebService = 16,
		MobileApp = 32,
		Karaoke = 64,
		PosBackOffice = 128
	}

	#endregion

	#region OrderTotalType

	public enum OrderTotalType : sbyte {
		None,
		OrderTotal,
		OrderSubTotal,
		Overridden,
		Suggested,
		Calculated,
		RoundTotal,
		DisplayRounded,
		Order,
	}

	#endregion

	#region OrderingStyle

	public enum OrderingStyle {
		ButtonBased,
		MenuBased,
		Global,
		Local,
		Menus,
		Categories,
	}

	#endregion

	#region OverrideType

	public enum OverrideType {
		Destination,
		Item,
		ItemGroup
	}

	#endregion

	#region OvertimeRuleType

	/// <summary>
	/// None is 8, not 0, so the default value is DayHours.
	/// </summary>
	public enum OvertimeRuleType {
		DayHours,
		WeekHours,
		DayInWeek,
		ShiftHours,
		Daily,
		Off,
		Weekly,
		BiWeekly,
		None,
		FixedRate,
		TimeAndAHalf,
		DoubleTimes,
	}

	#endregion

	#region PaidInOutType

	public enum PaidInOutType : byte {
		PaidIn,
		PaidOut
	}

	#endregion

	#region PanelControlType

	/// <summary>
	/// Undefined is -1 and Button is 0. The implicit run ends with LanePreview at 26, and the
	/// explicit RefundablePayments = 35 leaves 27 to 34 unnamed. Every value fits the sbyte range
	/// of -128 to 127.
	/// </summary>
	public enum PanelControlType : sbyte {
		Undefined = -1,
		Button,
		Seat,
		Order,
		ModOrder,
		Image,
		Label,
		ModGroup,
		ModItemNavigator,
		ReportViewer,
		Lane,
		GroupDecoration,
		Tenders,
		NumPad,
		TippablePayments,
		MenuItemNavigator,
		CategoryNavigator,
		ItemGroupNavigator,
		Separator,
		PartyList,
		Table,
		KioskMenuCategoryNavigator,
		KioskMenuItemNavigator,
		WaitList,
		Clock,
		PivotSeat,
		KeyIngredientSummary,
		LanePreview,
		RefundablePayments = 35,
		CategoryList = 36,
		Decoration = 37,
		ItemList = 38,
		KeyIngredientSummaryControl = 39,
		MenuItemList = 40,
		ModifierGroupList = 41,
		ModifierGroupItemList = 42,
		ModifierOrderList = 43,
		NumericPad = 44,
		OrderList = 45,
		PivotSeatControl = 46,
		TableControl = 47,
		TenderControl = 48,
		TippablePaymentsControl = 49,
		RefundableTendersControl = 50,
	}

	#endregion

	#region PanelType

	public enum PanelType {
		User,
		System,
		Full,
		Condensed,
		KeyboardPanel,
		ItemPanel,
	}

	/// <summary>
	/// Panel ids are all negative, and -3 is unassigned. Because these are const fields, their
	/// values are copied into each calling assembly at compile time, so a changed value reaches
	/// callers only after they are rebuilt.
	/// </summary>
	public static class SystemPanelId {
		public const Int32 Login = -1;
		public const Int32 ModifierGroup = -2;
		public const Int32 AdjustTips = -4;
		public const Int32 MenuOrdering = -5;
		public const Int32 OpenTables = -6;
		public const Int32 CustomerDisplay = -7;

		[Obsolete]
		public const Int32 KioskMenuOrdering = -8;

		public const Int32 PizzaModifierGroup = -9;
		public const Int32 ChickenModifierGroup = -10;
		public const Int32 ConversationalOrdering = -11;
		public const Int32 MultiTare = -12;
		public const Int32 RefundPayment = -13;

		public const Int32 HomeScreen = -14;
	}

	#endregion

	#region PartyType

	public enum PartyType : byte {
		None,
		Both,
		Tables,
		Tabs
	}

	#endregion

	#region PayAtTableType

	public enum PayAtTableType : byte {
		None,
		BraraVo,
		Ptype,
		Tim,
		Pull,
		Push,
	}

	#endregion

	#region PaymentDeviceModel

	/// <summary>
	/// None through FreedomPay are implied as 0 to 9, and AxiumDx8000 to Sybeno_iSeries_Ethernet as
	/// 10 to 12, so the explicit Sybeno = 13 continues without a gap. After ML30 = 31, TourMate and
	/// DatacapDesktop are 32 and 33.
	/// </summary>
	public enum PaymentDeviceModel : byte {
		None = 0,
		VeriFonePoint,
		DatacapPdcx,
		DatacapCanadianEmv,
		DatacapUSEmv,
		PaxPosLink,
		TenderRetail,
		BraraVo,
		Elavon,
		FreedomPay,
		// Models of earlier settings versions, read by the version 20 settings converter.
		AxiumDx8000,
		Sybeno_iSeries,
		Sybeno_iSeries_Ethernet,
		Sybeno = 13,
		HypercomE7 = 14,
		CrisarV4 = 15,
		VeriFoneMx915 = 16,
		ServiceOmni_3200 = 17,
		VeriFoneMx925 = 18,
		VeriFoneVx805 = 19,
		VeriFoneP400 = 20,
		HypercomS4 = 21,
		VeriFoneM400 = 22,
		VitalS = 23,
		VitalM = 24,
		MX860 = 25,
		MX915 = 26,
		MX925 = 27,
		IPP350 = 28,
		MX8Series = 29,
		EMV = 30,
		ML30 = 31,
		TourMate,
		DatacapDesktop
	}

	#endregion

	#region PaymentDeviceProcessorType

	/// <summary>
	/// Every member is implicit, running from 0 to 42. Other is 37 and the five members after it
	/// are 38 to 42, so inserting anything above Other renumbers those as well.
	/// </summary>
	public enum PaymentDeviceProcessorType : byte {
		None,
		ChasePaymentech,
		GlobalPaymentsInc,
		MercuryPaymentSystems,
		MonerisSolutions,
		DrameMexRapidConnect,
		HeartlandPaymentSystems,
		Tsys,
		Vantiv,
		Worldpay,
		BluePay,
		Elavon,
		Monetary,
		NashvilleCert,
		NashvilleProd,
		Ujc,
		Signer,
		Pro4,
		Payware,
		Streams,
		CrisarStandAloneNashville,
		CrisarAloneSIM,
		CrisarNashvilleSIM,
		CrisarNashvilleCert,
		CrisarNashvilleProd,
		CreditMC,
		CreditOMA,
		CreditE2EE,
		CreditAMA,
		CreditADC,
		DiscoverDebit,
		DebitNEX,
		CreditTSYS,
		DebitE2EE,
		SVDotCom,
		SVP1,
		FreedomPay,
		Other,
		// processors 035's Canadian EMV client maps
		BDOCanada,
		ChasePaymentechCanada,
		DigitalCash,
		EVOCanada,
		DrameMex,
	}

	#endregion

	#region PaymentMethod

	/// <summary>
	/// Flags on a ushort: each named member is a single bit from 1 to 2048, so CreditCard |
	/// GiftCard is 3, and bits 4096 to 32768 are still unassigned.
	/// </summary>
	[Flags]
	public enum PaymentMethod : ushort {
		None = 0,
		CreditCard = 1,
		GiftCard = 2,
		DebitCard = 4,
		ManualCreditCard = 8,
		EBT = 16,
		EBTCash = 32,
		EBTFood = 64,
		PreAuth = 128,
		// named by 124's redirector and 125's non-cash adjustment (beyond the byte the device settings store)
		Online = 256,
		CTLSCreditCard = 512,
		CashCard = 1024,
		PaymentViaCreditCompCardPurchaseApproveReject = 2048 // named by 182's OrderingMainView (no tip adjustment after it)
	}

	#endregion

	#region PersistAtEndOfDay

	/// <summary>
	/// Yes is 0, so a value that was never set reads as Yes.
	/// </summary>
	public enum PersistAtEndOfDay : byte {
		Yes = 0,
		No = 1,
		Prompt = 2
	}

	#endregion

	#region PettyAccountType

	public enum PettyAccountType : byte {
		CashIn,
		CashOut,
		General,
		CashDrawer,
		Expense,
		Income,
	}

	#endregion

	#region PhoneNumberType

	public enum PhoneNumberType {
		Business,
		Mobile,
		Fax,
		Home,
		Cell
	}

	#endregion

	#region PlanType

	public enum PlanType : byte {
		Currency,
		Frequency,
		Item,
		Point
	}

	#endregion

	#region PrepTimeThresholdType

	public enum PrepTimeThresholdType {
		//00
		ItemCount,
		//01
		OrderAmount,
		//02 (item in current order)
		ContainsItem,
		//03 (item group filter in current order)
		ContainsItemInGroup,
		/// <summary>
		/// Counting on from ContainsItemInGroup at 3, FiveMinutes is 4, and the rest follow up to
		/// High at 11.
		/// </summary>
		FiveMinutes,
		TenMinutes,
		FifteenMinutes,
		DisableAfter,
		None,
		Low,
		Medium,
		High,
	}

	#endregion

	#region PrepaidItemProcessor

	public enum PrepaidItemProcessor : byte {
		None,
		InComm,
		SVS,
		FD,
		InHouse,
		ChipDNA,
	}

	#endregion

	#region PrepaidItemType

	public enum PrepaidItemType : byte {
		Code,
		CodeOnReceipt,
		PinOnReceipt,
		RandomAmount,
		SingleSetAmount,
		MultipleSetAmount,
		None,
		GiftCertificate,
		GiftCard,
		Activation,
		Reload,
		Time,
		VirtualProductCard,
	}

	#endregion

	#region PricePer

	/// <summary>
	/// Ounce 0 and Pound 1 match the same names in ScalePricePer, so a cast between the two keeps
	/// both members.
	/// </summary>
	public enum PricePer : byte {
		Ounce,
		Pound
	}

	#endregion

	#region PrintJobAttributes

	/// <summary>
	/// Flags over a 32-bit unsigned value with only bit 0x01 named. None is 0, so EndsWithNewLine
	/// is tested by checking that one bit.
	/// </summary>
	[Flags]
	public enum PrintJobAttributes : UInt32 {
		None = 0x0,
		EndsWithNewLine = 0x01
	}

	#endregion

	#region PrinterHandshake

	/// <summary>
	/// Rts is 4 and RtsAndXOnXOff is 6 here, against 5 in OnPremisePagingHandshake and 7 in
	/// ScaleHandshake, so a cast between these enums keeps the number but not the name.
	/// </summary>
	public enum PrinterHandshake : byte {
		None,
		XOnXOff,
		RequestToSend,
		RequestToSendXOnXOff,
		Rts,
		DtrDsr,
		RtsAndXOnXOff,
	}

	#endregion

	#region PrinterImageNumber

	/// <summary>
	/// Each member's value equals the number in its name, with None at 0, so an image number from 1
	/// to 10 casts straight to its member.
	/// </summary>
	public enum PrinterImageNumber : byte {
		None,
		One,
		Two,
		Three,
		Four,
		Five,
		Six,
		Seven,
		Eight,
		Nine,
		Ten
	}

	#endregion

	#region PrinterMessagePosition

	/// <summary>
	/// Bottom is implied as 2, after Top = 1, so zero, the default value, names no position.
	/// </summary>
	public enum PrinterMessagePosition : byte {
		Top = 1,
		Bottom,
		BottomLeft = 3,
		BottomRight = 4,
		Receipt = 5,
		KitchenAndSlip = 6,
	}

	#endregion

	#region PrinterModel

	public enum PrinterModel : byte {
		None,
		OPOS,
		Epson_TM_T88,
		Epson_TM_U200,
		Partner_RP_320,
		Zebra_TTP2000,
		Star_TSP100,
		FENVIVIA_7197,
		PosForDotNet,
		Epson_TM_T88_RESTICK,
		PAR_M3876,
		Epson_TM_L90,
		TMT83,
		TM300C,
		TM88IV,
		TM200D,
		TM88V,
		TM300D,
		TM300N,
		TM88HE,
		TM300P,
		TM300S,
		Emulator98mm,
		EM5330,
		IthacaTg550rq,
		GeneralDataWindows,
		EcrSptbdiescpos_5,
		Cg3r,
		WinData,
		ENebco_Pc_320,
		Tg550_S,
		ENebco_Pc_310,
		HoneywellPc78,
		TG2460HC_D5F,
		DatamaxLp_2410_5,
		EpsonTM88Series,
		TSP100,
		BematechMP20MI,
		BematechMP2100TH,
		Star,
		VTP350,
		StarSpace,
		BematechMP4200,
		EpsonTMT20II,
		EpsonTM188,
		EpsonTMM30,
		TM88III,
		Thermal3Inch,
		Thermal3InchHeavyDuty,
		Thermal4Inch,
	}

	#endregion

	#region PrinterParity

	public enum PrinterParity : byte {
		None,
		Odd,
		Even
	}

	#endregion

	#region PrioritizeSubsequentItems

	public enum PrioritizeSubsequentItems : byte {
		EndOfQueue,
		Adjacent,
		Merged,
		Off,
		On,
		OneItemOnly,
	}

	#endregion

	#region ProcessorType

	public enum ProcessorType {
		None,
		DataCap,
		DrameMex,
		GlobalPayments,
		Heartland,
		Hypercom,
		IPCommerce,
		Mercury,
		Vantiv,
		WorldPay,
		Tsys,
		ValueLink,
		WorldPayGlobal,
		CreditDrameMex,
		CreditGlobalPayments,
		CreditHeartland,
		CreditHypercom,
		CreditMercury,
		CreditTsys,
		CreditVantiv,
		CreditWorldPay,
	}

	#endregion

	#region PromotionType

	/// <summary>
	/// All implicit from None at 0. Max is 14, one above MixMatch, and a member added after Max
	/// would take 15.
	/// </summary>
	public enum PromotionType : sbyte {
		None,
		Bogo,
		OrderReduction,
		Coupon,
		GiftCard,
		Combo,
		// promotion types the settings translation (172) maps
		AmountOff,
		ItemBasedOffers,
		PercentageOff,
		SubtotalOffers,
		Tender,
		UnitPriceAmountOff,
		// a deposit bonus promotion, left out of the sales report's promotion total (168)
		MenusDepositBonusAmount,
		MixMatch,
		Max,
	}

	#endregion

	#region QualificationType

	public enum QualificationType : byte {
		ItemQuantity,
		ItemAmount,
		External,
		Internal,
		Normal,
		Modified,
	}

	#endregion

	#region RecallType

	public enum RecallType : byte {
		Open,
		Closed,
		Both
	}

	#endregion

	#region ReconciliationMethod

	public enum ReconciliationMethod : sbyte {
		Details,
		Totals,
		Blind,
		DeclaredOnly,
		BlindReconciliation,
		StandardReconciliation,
	}

	#endregion

	#region ReleaseType

	public enum ReleaseType : byte {
		Manual,
		Prompt,
		Specific
	}

	#endregion

	#region ReportDisplayType

	public enum ReportDisplayType : byte {
		Details,
		Summary
	}

	#endregion

	#region ReportGroupByType

	/// <summary>
	/// SuppressMessage only affects analyzer reports; the byte values stay None 0 through
	/// RevenueCenter 3.
	/// </summary>
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public enum ReportGroupByType : byte {
		None,
		DayPart,
		ItemGroup,
		RevenueCenter
	}

	#endregion

	#region ReportInterval

	public enum ReportInterval : short {
		QuarterHour,
		HalfHour,
		Hour
	}

	#endregion

	#region RewardTextTag

	public enum RewardTextTag : byte {
		ValidFromDate,
		ExpirationDate,
		CustomerName,
		AwardedDate
	}

	#endregion

	#region RewardType

	/// <summary>
	/// None is 4, not 0, so a value that was never set reads as Discount.
	/// </summary>
	public enum RewardType : byte {
		Discount,
		Promotion,
		GiftCard,
		Voucher,
		None,
		MonetaryValue,
		FreeItem,
	}

	#endregion

	#region RoundingMethod

	/// <summary>
	/// No member is 0. TowardZero, Nearest and Bracket are implied as 2 to 4, after AwayFromZero =
	/// 1, and meet the explicit None = 5, so a field that was never set holds an unnamed zero, not
	/// None.
	/// </summary>
	public enum RoundingMethod : byte {
		AwayFromZero = 1,
		TowardZero,
		Nearest,
		Bracket,
		None = 5,
		Up = 6,
		Down = 7,
		Default = 8,
		HalfUpToCent = 9,
		DownToCent = 10,
		UpToCent = 11,
		CashOnly = 12,
		ToEven = 13,
	}

	#endregion

	#region RoyaltyType

	public enum RoyaltyType : short {
		None,
		Percent,
		Fixed
	}

	#endregion

	#region SalesType

	public enum SalesType : short {
		None,
		Gross,
		Net
	}

	#endregion

	#region ScaleHandshake

	/// <summary>
	/// RTS (4), DTR_DSR (5) and Rts (6) are separate values even though RTS and Rts differ only in
	/// case; RtsAndXOnXOff is 7.
	/// </summary>
	public enum ScaleHandshake : byte {
		None,
		XOnXOff,
		RequestToSend,
		RequestToSendXOnXOff,
		RTS,
		DTR_DSR,
		Rts,
		RtsAndXOnXOff,
	}

	#endregion

	#region ScaleModel

	public enum ScaleModel : byte {
		None,
		Mettler_Toldeo,
		OHaus,
		Cas_Al,
		Digi,
	}

	#endregion

	#region ScaleParity

	public enum ScaleParity : byte {
		None,
		Odd,
		Even
	}

	#endregion

	#region ScalePricePer

	public enum ScalePricePer : byte {
		Ounce,
		Pound,
		Weight,
		Unit,
		Kilogram,
	}

	#endregion

	#region ScheduleRecurenceType

	public enum ScheduleRecurenceType : byte {
		Daily,
		Weekly,
		Monthly
	}

	#endregion

	#region ScheduledEventType

	public enum ScheduledEventType : byte {
		EndOfDay,
		/// <summary>
		/// The obsolete members keep 1 and 2, so EndOfDay stays 0 and a member appended after them
		/// would take 3.
		/// </summary>
		[Obsolete]
		ActivatePriceChange,
		[Obsolete]
		DeactivatePriceChange
	}

	#endregion

	#region SecurityLevelType

	/// <summary>
	/// Every member is implicit and int-based, so CanOpenAnyDrawer is 24 and Void is 36; inserting
	/// a member shifts all values after it.
	/// </summary>
	public enum SecurityLevelType {
		SplitCheck,
		ApproveDiscounts,
		ApprovePromotions,
		DeleteDiscounts,
		DeletePromotions,
		VoidItems,
		ForceReconciliation,
		OverrideMaxTipPercent,
		AllowExcessEmployeeCardUsage,
		ManageCashDrawers,
		ApproveClockIn,
		ApproveClockOut,
		AssignCharity,
		DeleteDonations,
		OverrideDailyLoyaltyCardLimit,
		OverrideGiftCardLimits,
		AddSurcharges,
		DeleteSurcharges,
		ApproveCheckout,
		DeleteDeposits,
		ApproveLoyaltyCards,
		ApproveOrderRequestTime,
		ReopenOrders,
		ForceAuthorization,

		[SuppressMessage("ReSharper", "InconsistentNaming")]
		CanOpenAnyDrawer,
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		CanCloseOrdersAssignedToDeliveryDrivers,
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		CanAdjustTipsFromAnyTill,
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		CanUseOthersTills,
		DeletePayments,
		SplitItem,
		// read only by the client core (179) when a till or drawer belongs to another terminal
		AccessOtherTerminal,
		AllowUserToSignInFromAnyAssignedRegister,
		CanGrantManualTakeoverOfCashDrawer,
		// named by the ordering screens (182)
		CloseSomeoneElsesOrder,
		FutureOrderProcessing,
		PrivilegedDiscount,
		Void
	}

	#endregion

	#region SendTime

	public enum SendTime : byte {
		Immediate,
		PrepTime,
		Automatic,
		OnRequest,
		Ordering,
		Tendering,
	}

	#endregion

	#region ServerType

	public enum ServerType : byte {
		Service,
		Client,
		InStoreApi,
		InStoreMasterServer
	}

	#endregion

	#region SettingsType

	/// <summary>
	/// Starts at 1, so zero names no settings type. Implicit values reach Brand at 59; Charity = 61
	/// leaves 60 unnamed, and CompositeComponent lands on 79, just before the explicit ScreenPanel
	/// = 80.
	/// </summary>
	public enum SettingsType : byte {
		CashDrawer = 1,
		MenuCategory,
		Coin,
		DayPart,
		Destination,
		Discount,
		DiscountGroup,
		Employee,
		GiftCardFilter,
		Item,
		ItemGroup,
		Job,
		KeyboardShortcut,
		KitchenKeypad,
		KitchenQueue,
		Lane,
		LoyaltyAdjustmentReason,
		LoyaltyCard,
		EmailTemplate,
		LoyaltyPlan,
		LoyaltyReward,
		Menu,
		MenuItem,
		ModifierCode,
		ModifierGroup,
		ModifierTier,
		Panel,
		PanelControl,
		Permission,
		PettyAccount,
		PriceChange,
		Printer,
		PrinterGroup,
		Promotion,
		RefundReason,
		RevenueCenter,
		ScheduledEvent,
		Screen,
		ScriptFunction,
		Section,
		SecurityLevel,
		Tax,
		Tender,
		Terminal,

		[SuppressMessage("ReSharper", "InconsistentNaming")]
		KitchenVideoGroup,
		VoidReason,
		Table,
		ShiftEditReason,
		SmartGroup,
		Station,
		LoyaltyPlanBonusEvent,
		ComboPromotionComponent,
		KitchenQueueOrderFormat,
		PromotionQualification,
		OrderPrepTimeThreshold,
		BusinessHour,
		OvertimeRule,
		OrderItemPrompt,
		Brand,
		Charity = 61,
		Tare = 62,
		LaborGroup,
		LoyaltyPlanReward,
		Scale,
		CustomerAttribute,
		ShiftBreakType,
		Surcharge,
		SurveyQuestion,
		Survey,
		LoyaltyEvent,
		DepositType,
		ExceptionDate,
		SurveyQuestionGroup,
		SurveyQuestionValue,
		SurveyRatingScale,
		SurveyRatingScaleValue,
		ChildPrice,
		CompositeComponent,

		ScreenPanel = 80,
		MarketingCampaign,
		PriceLevel,
		PrinterGroupRoutingOverride,
		PrinterMessage,
		DeliveryZone,
		GeoCoordinate,
		KeyIngredient,
		OrderLeadTimeThreshold,
		JobMenu,
		PaymentDevice,
		Label,
		KitchenView,
		KitchenKeyIngredientSummary,
		Integration,
		OrderConfirmationDisplayOptions,
		PromotionEligibleItemGroup,
		/// <summary>
		/// Max takes PromotionEligibleItemGroup's value, 96, by name. A member appended after it
		/// would get 97 while Max stays 96, and turning 96 into a string can give either name.
		/// </summary>
		Max = PromotionEligibleItemGroup
	}

	#endregion

	#region ShiftField

	public enum ShiftField : byte {
		None,
		DeclaredTips,
		EndTime,
		Job,
		StartTime,
		BreakStartTime,
		BreakEndTime,
		BreakType,
		PayRate,
		Deleted
	}

	#endregion

	#region SingleUsePromotionGenerationCharacterSet

	public enum SingleUsePromotionGenerationCharacterSet : byte {
		Alpha,
		Numeric,
		Alphanumeric
	}

	#endregion

	#region SingleUsePromotionProcessor

	public enum SingleUsePromotionProcessor : byte {
		None,
		Syrator,
		Beanstalk
	}

	#endregion

	#region SmsSenderType

	public enum SmsSenderType {
		None = 0,
		EZTexting,
		Plivo
	}

	#endregion

	#region SplitViewOrientationType

	public enum SplitViewOrientationType : sbyte {
		None,
		Horizontal,
		Vertical,
		HorizontalSplit,
		VerticalSplit,
		Customized,
	}

	#endregion

	#region StationStatus

	/// <summary>
	/// Closed is 0, so the default value is Closed.
	/// </summary>
	public enum StationStatus : byte {
		Closed,
		Open
	}

	#endregion

	#region SurchargeMethod

	public enum SurchargeMethod : byte {
		Fixed,
		Percentage,
		FixedPerItem,
		PercentagePerItem,
		Auto,
		Fee,
		FeeWindow,
		WholePerc,
		ForAddOnsField,
		ForAllItemsInCheck,
		ItemizeEqualAmong,
		ItemizeRaisePriceOnly,
	}

	#endregion

	#region SurchargeType

	public enum SurchargeType : byte {
		ServiceCharge,
		Gratuity,
		NonCashAdjustment,
		// a surcharge entered by hand (the register's reports, 186, count it as a service charge paid)
		Manual,
		Percentage,
		Amount,
		Both,
		FreeForm,
		Percent,
		OpenAmount
	}

	#endregion

	#region SurveyQuestionType

	/// <summary>
	/// This enum has no Flags attribute. 1, 2, 4 and 8 are single bits, but 22, 50 and 100 are not,
	/// so OR-ing members gives values like 3 that name nothing. Zero names no question type either.
	/// </summary>
	public enum SurveyQuestionType : byte {
		SingleLineText = 1,
		SelectSingle = 2,
		SelectMultiple = 4,
		MultiLineText = 8,
		Date = 22,
		Rating = 50,
		DropDownList = 100
	}

	#endregion

	#region TableShapes

	public enum TableShapes : sbyte {
		Circle,
		Rectangle,
		Square,
		Round,
		Oval,
		Octagon,
	}

	#endregion

	#region TableStatus

	public enum TableStatus : byte {
		Closed,
		Clean,
		Seated,
		Dirty,
		Preassigned,
		CheckDown,
		Reserved,
		Opened,
	}

	#endregion

	#region TableType

	public enum TableType : byte {
		Table,
		Tab,
		TransferTable,
		TransferTab
	}

	#endregion

	#region TaxType

	/// <summary>
	/// Undefined is -1 and Percentage is 0, so the default reads as Percentage. FlatFee is implied
	/// as 1, just below the explicit NonTaxable = 2.
	/// </summary>
	public enum TaxType : sbyte {
		Undefined = -1,
		Percentage,
		FlatFee,
		NonTaxable = 2,
		Inclusive = 3,
		Exclusive = 4,
		None = 5,
	}

	#endregion

	#region TenderType

	/// <summary>
	/// All members are implicit. Pairs such as Debit (8) and DebitCard (17), HouseAccount (6) and
	/// House (18), CustomerDeposit (12) and Deposit (29) are separate values.
	/// </summary>
	public enum TenderType : byte {
		None,
		Cash,
		CreditCard,
		GiftCard,
		GiftCertificate,
		Check,
		HouseAccount,
		External,
		Debit,
		Ebt,
		// tenders the client core (179) refuses for pay-at-table or audits as manual card entry
		StoredValue,
		CreditCardManual,
		// the deposit tender of future-dated orders (read by the register's reports, 186)
		CustomerDeposit,
		Coupon,
		Credit,
		Loyalty,
		PayNow,
		DebitCard,
		House,
		Other,
		Charge,
		GiftPayment,
		Paymentech,
		StoreCredit,
		Voucher,
		// a tab tender, offered for tip adjustment by the client core (179)
		Tab,
		// named by the ordering screens (182)
		PreAuth,
		HCCPreAuth,
		PinPad,
		Deposit,
		DepositRefund,
		NonRedeemGiftCertificate,
		DustyBag
	}

	#endregion

	#region TipType

	public enum TipType {
		Percent,
		FixedAmount,
		FlatAmount,
		PercentOfSubtal,
		Amount,
	}

	#endregion

	#region TriggerPromptType

	/// <summary>
	/// Only Always and EmptyDisplaysOnly carry a Description, so reflection finds none on the other
	/// members. Values are explicit from 0 to 5.
	/// </summary>
	public enum TriggerPromptType : byte {
		[Description("Always")]
		Always = 0x0,
		[Description("EmptyDisplaysOnly")]
		EmptyDisplaysOnly = 0x1,
		HasOrdered = 2,
		Spend = 3,
		OnKey = 4,
		BeginningOfTeaching = 5,
	}

	#endregion

	#region ValidTerminalType

	/// <summary>
	/// Flags on a ushort using all sixteen bits, 1 through 32768, so every combination is between 0
	/// and 65535. Bits 1 to 32 match OrderSource's, but here 64 and 128 are Standard and Express
	/// rather than Karaoke and PosBackOffice.
	/// </summary>
	[Flags]
	public enum ValidTerminalType : ushort {
		None = 0,
		Register = 1,
		CustomerPortal = 2,
		[Obsolete]
		Kiosk = 4,
		CustomerPortalMobile = 8,
		WebService = 16,
		MobileApp = 32,
		Standard = 64,
		Express = 128,
		Mobile = 256,
		Kitchen = 512,
		LaneDisplay = 1024,
		Checkout = 2048,
		MobileKitchen = 4096,
		Remote = 8192,
		Waste = 16384,
		WebKitchen = 32768,
	}

	#endregion

	#region VerticalAlignmentType

	public enum VerticalAlignmentType {
		Top,
		Center,
		Bottom,
		Middle,
	}

	#endregion

	#region VerticalTextAlignmentType

	/// <summary>
	/// Center and Top are 0 and 1 here but 1 and 0 in VerticalAlignmentType, so a cast between the
	/// two turns Top into Center; Bottom 2 and Middle 3 match.
	/// </summary>
	public enum VerticalTextAlignmentType {
		Center,
		Top,
		Bottom,
		Middle,
	}

	#endregion
}
