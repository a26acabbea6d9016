/*
 * Declares the callback signatures and the numeric request codes for the in-store client service
 * proxy. No logic runs here. Each delegate takes one event object from the Message or State.Events
 * namespace and returns void. Any method with that one-parameter shape can be attached as a
 * handler, and several handlers can be combined on one delegate instance without a return value
 * being lost. The Request enum gives every operation a fixed integer code. Many delegates share a
 * verb with a Request member, such as ItemBumpedDelegate, BumpItemEvent and Request.BumpItem, but
 * no code ties them together; the pairing is by name alone.
 */
using Pos.InStoreClientService.Message;
using Pos.State.Events;
using System;

namespace Pos.InStoreClientServiceProxy
{
	/// <summary>
	/// Delegate names are in the past tense, while most event types name the command, as in
	/// ItemAvailabilityUpdated for UpdateItemAvailabilityEvent. Each delegate is a distinct type,
	/// so a handler stored as one delegate type cannot be assigned to another even when the
	/// signatures line up.
	/// </summary>
	public delegate void ItemAvailabilityUpdatedDelegate(UpdateItemAvailabilityEvent eventData);
	public delegate void ItemBumpedDelegate(BumpItemEvent eventData);
	public delegate void ItemFiredDelegate(FireItemEvent eventData);
	public delegate void ItemNoteClearedDelegate(ClearItemNoteEvent eventData);
	public delegate void ItemNoteSetDelegate(SetItemNoteEvent eventData);
	public delegate void ItemOrderedDelegate(OrderItemEvent eventData);
	public delegate void ItemReplacedDelegate(ReplaceItemEvent eventData);
	public delegate void ItemUnBumpedDelegate(UnBumpItemEvent eventData);
	public delegate void ItemsHeldDelegate(HoldItemsEvent eventData);
	public delegate void ItemsMovedDelegate(MoveItemsEvent eventData);
	public delegate void ItemsOrderedDelegate(OrderItemsEvent eventData);
	public delegate void ItemsReleasedDelegate(ReleaseItemsEvent eventData);
	public delegate void ItemsRemovedDelegate(RemoveItemsEvent eventData);
	public delegate void ItemsRepeatedDelegate(RepeatItemsEvent eventData);
	public delegate void ItemsTransferredDelegate(TransferItemsEvent eventData);
	public delegate void ItemsVoidedDelegate(VoidItemsEvent eventData);
	public delegate void KitchenDisplayReroutedDelegate(RerouteKitchenDisplayEvent eventData);
	public delegate void KitchenOrderRecalledDelegate(RecallKitchenOrderEvent eventData);
	public delegate void KitchenQueueReroutedDelegate(RerouteKitchenQueueEvent eventData);
	public delegate void LaneChangedDelegate(ChangeLaneEvent eventData);
	public delegate void LoadBalanceOverrideChangedDelegate(ChangeLoadBalanceOverrideEvent eventData);
	/// <summary>
	/// Login, logout and set-login callbacks pair with Request.Login, Request.LogOut and
	/// Request.SetLogin. Note that the request spells LogOut with a capital O while the event type
	/// is LogoutEvent.
	/// </summary>
	public delegate void LoggedInDelegate(LoginEvent eventData);
	public delegate void LoggedOutDelegate(LogoutEvent eventData);
	public delegate void LoginSetDelegate(SetLoginEvent eventData);
	public delegate void ModifierOrderedDelegate(OrderModifierEvent eventData);
	public delegate void ModifiersOrderedDelegate(OrderModifiersEvent eventData);
	public delegate void ModifiersRemovedDelegate(RemoveModifiersEvent eventData);
	public delegate void OfflineUpdatedDelegate(OfflineUpdateEvent eventData);
	public delegate void OrderAddedDelegate(AddOrderEvent eventData);
	public delegate void OrderAddedToLoyaltyAccountDelegate(AddOrderToLoyaltyAccountEvent eventData);
	public delegate void OrderAdditionalDataModifiedDelegate(ModifyOrderAdditionalDataEvent eventData);
	public delegate void OrderBumpedDelegate(BumpOrderEvent eventData);
	public delegate void OrderClearedDelegate(ClearOrderEvent eventData);
	public delegate void OrderClosedDelegate(CloseOrderEvent eventData);
	public delegate void OrderConfirmationDisplayOverridenDelegate(OverrideOrderConfirmationDisplayEvent eventData);
	public delegate void OrderDepositAddedDelegate(AddOrderDepositEvent eventData);
	public delegate void OrderDepositReversedDelegate(ReverseOrderDepositEvent eventData);
	public delegate void OrderDepositsRemovedDelegate(RemoveOrderDepositsEvent eventData);
	public delegate void OrderDestinationSetDelegate(SetOrderDestinationEvent eventData);
	public delegate void OrderItemModifiedDelegate(ModifyOrderItemEvent eventData);
	/// <summary>
	/// The event type here keeps the past-tense form OrderItemSplitEvent, while the matching
	/// request is SplitOrderItem, so a search for SplitOrderItemEvent will not find it.
	/// </summary>
	public delegate void OrderItemSplitDelegate(OrderItemSplitEvent eventData);
	public delegate void OrderItemsSentDelegate(SendOrderItemsEvent eventData);
	public delegate void OrderNamedDelegate(NameOrderEvent eventData);
	public delegate void OrderNewedDelegate(NewOrderEvent eventData);
	public delegate void OrderPrintedDelegate(PrintOrderEvent eventData);
	public delegate void OrderReopenedDelegate(ReopenOrderEvent eventData);
	public delegate void OrderRushedDelegate(RushOrderEvent eventData);
	public delegate void OrderSentDelegate(SendOrderEvent eventData);
	public delegate void OrderSentWithDestinationDelegate(SendWithDestinationEvent eventData);
	public delegate void OrdersCombinedDelegate(CombineOrdersEvent eventData);
	/// <summary>
	/// The parameter is named toggledEventData rather than eventData. The name matters only to
	/// callers that invoke the delegate with named arguments, so renaming it can break such calls.
	/// </summary>
	public delegate void PaidExpoSequencingToggledDelegate(TogglePaidExpoSequencingEvent toggledEventData);
	public delegate void PartiesTransferredDelegate(TransferPartiesEvent eventData);
	public delegate void PartyAcceptedDelegate(AcceptPartyEvent eventData);
	public delegate void PartyAddedToWaitListDelegate(AddPartyToWaitListEvent eventData);
	public delegate void PartyContactDataUpdatedDelegate(SetPartyContactDataEvent eventData);
	public delegate void PartyContactedDelegate(ContactPartyEvent eventData);
	public delegate void PartyMovedDelegate(MovePartyEvent eventData);
	public delegate void PartyNamedDelegate(NamePartyEvent eventData);
	public delegate void PartyNewedDelegate(NewPartyEvent eventData);
	public delegate void PartyRemovedFromWaitListDelegate(RemovePartyFromWaitListEvent eventData);
	public delegate void PartySeatedDelegate(SeatPartyEvent eventData);
	public delegate void PartySentDelegate(SendPartyEvent eventData);
	public delegate void PaymentAdjustedDelegate(AdjustPaymentEvent eventData);
	/// <summary>
	/// As with OrderItemSplitEvent, the event type is past tense, PaymentAdjustmentsRemovedEvent,
	/// while the request is RemovePaymentAdjustments.
	/// </summary>
	public delegate void PaymentAdjustmentsRemovedDelegate(PaymentAdjustmentsRemovedEvent eventData);
	public delegate void PaymentAppliedDelegate(ApplyPaymentEvent eventData);
	public delegate void PaymentsRemovedDelegate(RemovePaymentsEvent eventData);
	public delegate void PrinterReroutedDelegate(ReroutePrinterEvent eventData);
	public delegate void PromotionAppliedDelegate(ApplyPromotionEvent eventData);
	public delegate void PromotionsRemovedDelegate(RemovePromotionsEvent eventData);
	public delegate void ReOrderChitPrintedDelegate(RePrintOrderChitEvent eventData);
	public delegate void ReminderEmailSentDelegate(SendReminderEmailEvent eventData);
	/// <summary>
	/// Codes are assigned explicitly and run without gaps from 0 to 255 in declaration order, 256
	/// members in all, so the highest code equals the largest value a byte can hold. Because every
	/// number is written out, reordering or inserting members leaves existing codes unchanged, and
	/// a new member needs its own unused number, which would be 256. The order is not alphabetical
	/// throughout, so find members by name, not by position.
	/// </summary>
	public enum Request
	{
		/// <summary>
		/// BeginSession takes 0, which is also the value of default(Request) and of any Request
		/// field that is never assigned.
		/// </summary>
		BeginSession = 0,
		AddLoyaltyActivity = 1,
		AddOrderDeposit = 2,
		AddOrderToLoyaltyAccount = 3,
		AcceptParty = 4,
		AddAudits = 5,
		AddLoyaltyCardToCustomer = 6,
		AddOrder = 7,
		AddPartyToWaitList = 8,
		AddShift = 9,
		AddSurcharge = 10,
		AdjustPayment = 11,
		AnswerCall = 12,
		ApplyDiscount = 13,
		ApplyPayment = 14,
		ApplyPromotion = 15,
		AssignCashDrawer = 16,
		AssignCustomer = 17,
		AssignDeliveryOrder = 18,
		AssignServer = 19,
		AssignTable = 20,
		AssociateCharity = 21,
		AuditOrder = 22,
		BeginRefund = 23,
		BreakCombo = 24,
		BumpItem = 25,
		BumpOrder = 26,
		CancelFutureOrder = 27,
		CashDrawerPaidInOut = 28,
		ChangeLane = 29,
		ChargeHouseAccount = 30,
		Checkout = 31,
		ClearItemNote = 32,
		ClearOrder = 33,
		ClearSelectedItems = 34,
		ClockIn = 35,
		ClockOut = 36,
		CloseOrder = 37,
		CloseStations = 38,
		CloseTable = 39,
		CombineOrders = 40,
		CombineSplitOrderItem = 41,
		ContactParty = 42,
		DeleteDeposits = 43,
		DeleteShift = 44,
		DeleteWebContent = 45,
		EditCheckout = 46,
		ElectronicReceipt = 47,
		EndBreak = 48,
		FilterCustomers = 49,
		FireItem = 50,
		GetServerStatus = 51,
		/// <summary>
		/// AutoSplitOrderBySeat (52) sits between two Get members; its code follows its position in
		/// the list, not its name.
		/// </summary>
		AutoSplitOrderBySeat = 52,
		GetBudgets = 53,
		GetBusinessDayItemSummaries = 54,
		GetBusinessDayOrders = 55,
		GetBusinessDaySummaries = 56,
		GetChangeset = 57,
		GetCustomer = 58,
		GetCustomerActivity = 59,
		GetCustomerLoyaltyActivitySummary = 60,
		GetCustomersByLastEditTime = 61,
		GetEmployeePayRecords = 62,
		GetHistoricalOrder = 63,
		GetHistoricalOrders = 64,
		GetCurrentState = 65,
		GetDeposits = 66,
		/// <summary>
		/// EndSession is 67, far from BeginSession at 0, so code that pairs the two must use the
		/// names rather than adjacent values.
		/// </summary>
		EndSession = 67,
		GetDepositHistory = 68,
		GetEmployeeHoursForWeek = 69,
		GetFutureDateOrder = 70,
		GetFutureDateOrders = 71,
		GetGroups = 72,
		GetGroupDomainByLocation = 73,
		GetGroupLocations = 74,
		GetGroupLocationsForLocation = 75,
		GetGroupLocationSummaries = 76,
		GetGroupPromotions = 77,
		GetGroupOrderSummary = 78,
		GetGroupSettings = 79,
		GetHouseAccountById = 80,
		GetHouseAccountByNumber = 81,
		GetFile = 82,
		/// <summary>
		/// GetFile (82) and ReceiveFile (83) sit between the house-account lookups; as elsewhere,
		/// only the written number defines each code.
		/// </summary>
		ReceiveFile = 83,
		GetHouseAccounts = 84,
		GetHouseAccountPayments = 85,
		GetHouseAccountCharges = 86,
		GetGlobalSettings = 87,
		GetGLExportData = 88,
		GetImage = 89,
		GetJournalEntries = 90,
		GetLaborSchedule = 91,
		GetLocation = 92,
		/// <summary>
		/// Marked obsolete, so any use of GetLocationInfoFromToken raises a build warning. The
		/// member is still present and holds 93, which keeps the numbering contiguous from 93
		/// through 255.
		/// </summary>
		[Obsolete]
		GetLocationInfoFromToken = 93,
		GetLocationSettings = 94,
		GetLoyaltyAwards = 95,
		GetMessagingConfiguration = 96,
		GetNextMerchantAccountTransactionNumber = 97,
		GetNextOrderId = 98,
		GetPaymentSignature = 99,
		GetOrderBumpDetails = 100,
		GetShift = 101,
		GetShifts = 102,
		GetSound = 103,
		GetStateSignature = 104,
		GetSingleUsePromotionByCode = 105,
		GetSingleUsePromotionCodes = 106,
		GetSingleUsePromotionCodesWithRedemptionInfo = 107,
		GetAllTerminalStatuses = 108,
		GetSurveyResponse = 109,
		GetSurveyResponses = 110,
		GetSurveyResponseByCustomer = 111,
		GetSurveyResponseByOrder = 112,
		GetTerminalStatuses = 113,
		GetWeather = 114,
		GetWebContent = 115,
		HangupCall = 116,
		HoldCall = 117,
		HoldItems = 118,
		LockParty = 119,
		Login = 120,
		LogOut = 121,
		LookupCustomer = 122,
		LoyaltyBulkAdjustment = 123,
		LoyaltyManualAdjustment = 124,
		MakeCashDrawerPublic = 125,
		MakeCombo = 126,
		ModifyOrderItem = 127,
		NewCustomer = 128,
		NewHouseAccount = 129,
		MoveItems = 130,
		MoveParty = 131,
		NameOrder = 132,
		NameParty = 133,
		NewOrder = 134,
		NewParty = 135,
		NewTab = 136,
		OpenCashDrawer = 137,
		OpenStations = 138,
		OpenTable = 139,
		OrderCombo = 140,
		OrderGiftCard = 141,
		OrderItems = 142,
		OrderModifiers = 143,
		PrintOrder = 144,
		ProcessFutureDateOrder = 145,
		PromoteLocationSettings = 146,
		ReassignCashDrawer = 147,
		RecallKitchenOrder = 148,
		RedeemLoyaltyAward = 149,
		RedeemSingleUsePromotionCode = 150,
		ReleaseItems = 151,
		RemoveDiscounts = 152,
		RemoveDonations = 153,
		RemoveHouseAccountSale = 154,
		RemoveItems = 155,
		RemoveLoyaltyActivity = 156,
		RemoveOrderDeposits = 157,
		RemovePartyFromWaitList = 158,
		RemovePaymentAdjustments = 159,
		RemovePayments = 160,
		RemovePromotions = 161,
		RemoveSurcharges = 162,
		ReopenOrder = 163,
		RepeatCombos = 164,
		RepeatItems = 165,
		ReplaceCustomerCard = 166,
		ReplaceItem = 167,
		Report = 168,
		ReportCardTransactionProcessed = 169,
		ReroutePrinter = 170,
		ReroutePrintJob = 171,
		RerouteKitchenDisplay = 172,
		RerouteKitchenQueue = 173,
		ReverseOrderDeposit = 174,
		RunScheduledItem = 175,
		SaveCardToParty = 176,
		SaveTab = 177,
		SeatParty = 178,
		SendCustomerPasswordKey = 179,
		SendEmailTemplate = 180,
		SendOrder = 181,
		SendOrderConfirmation = 182,
		SendOrderItems = 183,
		SendParty = 184,
		SendReminderEmail = 185,
		SendUserAccountDetails = 186,
		SendUserPasswordKey = 187,
		SendWithDestination = 188,
		SetDeliveryOrder = 189,
		SetFutureOrder = 190,
		SetFutureOrderParameters = 191,
		SetGuestCount = 192,
		SetItemNote = 193,
		SetLogin = 194,
		SetOrderDestination = 195,
		SetPartyContactData = 196,
		SetSection = 197,
		SetTaxExempt = 198,
		SplitOrderItem = 199,
		StartBreak = 200,
		SynchronizeData = 201,
		SubstituteComboComponent = 202,
		SynchronizeState = 203,
		TransferItems = 204,
		TransferParties = 205,
		UnassignCashDrawer = 206,
		UnassignCustomer = 207,
		UnBumpItem = 208,
		UndoCheckout = 209,
		UnredeemSingleUsePromotionCode = 210,
		UpdateCustomer = 211,
		UpsertDeposit = 212,
		UpsertSurvey = 213,
		UpdateCallerIdStatus = 214,
		UpdateGroupLocation = 215,
		UpdateHouseAccount = 216,
		UpdateShift = 217,
		UpdateTableStatus = 218,
		UpdateTerminalEndpointConnectivityStatus = 219,
		UpdateTerminalStatus = 220,
		UpdateFutureOrder = 221,
		UpdateItemAvailability = 222,
		VoidItems = 223,
		/// <summary>
		/// From ChangeOrderLane (224) on, members no longer follow any alphabetical grouping; each
		/// new code simply takes the next number.
		/// </summary>
		ChangeOrderLane = 224,
		GetFeatureFlags = 225,
		CheckJournalEntryForUnprocessedEvents = 226,
		ReportStateError = 227,
		SynchronizeInStoreTopology = 228,
		SaveManualSortOrder = 229,
		RushKitchenOrder = 230,
		GetFrontendServiceSecurityToken = 231,
		GetJournalEntrySequences = 232,
		ChangeLoadBalanceOverride = 233,
		GetDegradedModeStatus = 234,
		ReportMaintenanceServiceError = 235,
		GetPendingPublishPackages = 236,
		GetValidateNodeSettingsContext = 237,
		SubmitLocationPublishPackageResponse = 238,
		SubmitLocationValidatePackageResponse = 239,
		UpdateForEndOfDay = 240,
		EditSentItems = 241,
		GetBusinessHours = 242,
		CancelTransferringParties = 243,
		OverrideOrderConfirmationDisplay = 244,
		RemoveModifiers = 245,
		SaveFingerprintConsent = 246,
		ModifyOrderAdditionalData = 247,
		GetEmployeeFingerprint = 248,
		SynchronizeLocalNonStateData = 249,
		TogglePaidExpoSequencing = 250,
		AddPreviousDaysKitchenOrder = 251,
		SkimCash = 252,
		SetEmployeeCredential = 253,
		RePrintOrderChit = 254,
		/// <summary>
		/// VersionIndicator holds the top code, 255. A cast such as (Request)300 still compiles but
		/// matches no member, so Enum.IsDefined is needed to reject such values.
		/// </summary>
		VersionIndicator = 255,
	}
	/// <summary>
	/// Delegate declarations continue after the enum. Their place relative to Request has no
	/// effect, because namespace members can be declared in any order.
	/// </summary>
	public delegate void ReroutedPrintJobDelegate(ReroutePrintJobEvent eventData);
	/// <summary>
	/// The delegate name says SaveManualExpoSortOrder, while the request is SaveManualSortOrder;
	/// the event type follows the delegate's wording.
	/// </summary>
	public delegate void SaveManualExpoSortOrderDelegate(SaveManualExpoSortOrderEvent eventData);
	public delegate void ScheduledItemRanDelegate(RunScheduledItemEvent eventData);
	public delegate void SectionSetDelegate(SetSectionEvent eventData);
	public delegate void SelectedItemsClearedDelegate(ClearSelectedItemsEvent eventData);
	public delegate void SentItemsEditedDelegate(EditSentItemsEvent eventData);
	public delegate void ServerAssignedDelegate(AssignServerEvent eventData);
	public delegate void ServerEndpointChangedDelegate(ChangeServerEndpointEvent eventData);
	/// <summary>
	/// The full name selects the event type from the Message namespace. If Pos.State.Events also
	/// declared a type with this name, the short form would be ambiguous and fail to build.
	/// </summary>
	public delegate void ServerStatusChangedDelegate(Pos.InStoreClientService.Message.ServerStatusChangedEvent eventData);
	public delegate void SettingsPublishedDelegate(SettingsPublishedEvent eventData);
	public delegate void ShiftAddedDelegate(AddShiftEvent eventData);
	public delegate void ShiftDeletedDelegate(DeleteShiftEvent eventData);
	public delegate void ShiftUpdatedDelegate(UpdateShiftEvent eventData);
	public delegate void SkimCashPerformedDelegate(SkimCashEvent eventData);
	/// <summary>
	/// The event type is past tense here too, SplitOrderItemCombinedEvent, while the request is
	/// CombineSplitOrderItem.
	/// </summary>
	public delegate void SplitOrderItemCombinedDelegate(SplitOrderItemCombinedEvent eventData);
	public delegate void StateSynchronizedDelegate(StateSynchronizedEvent eventData);
	public delegate void StationsClosedDelegate(CloseStationsEvent eventData);
	public delegate void StationsOpenedDelegate(OpenStationsEvent eventData);
	public delegate void SurchargeAddedDelegate(AddSurchargeEvent eventData);
	public delegate void SurchargesRemovedDelegate(RemoveSurchargesEvent eventData);
	public delegate void TabNewedDelegate(NewTabEvent eventData);
	public delegate void TabSavedDelegate(SaveTabEvent eventData);
	public delegate void TableAssignedDelegate(AssignTableEvent eventData);
	public delegate void TableClosedDelegate(CloseTableEvent eventData);
	public delegate void TableOpenedDelegate(OpenTableEvent eventData);
	public delegate void TableStatusUpdatedDelegate(UpdateTableStatusEvent eventData);
	public delegate void TaxExemptionSetDelegate(SetTaxExemptEvent eventData);
	/// <summary>
	/// RestartTerminalsEvent has no Request member with a matching name, so not every callback
	/// mirrors a request code.
	/// </summary>
	public delegate void TerminalsRestartedDelegate(RestartTerminalsEvent eventData);
	/// <summary>
	/// UpgradeProgressEvent, like SettingsPublishedEvent and ChangeServerEndpointEvent, has no
	/// Request member of matching name, so callbacks and request codes are not one-to-one in either
	/// direction.
	/// </summary>
	public delegate void UpgradeProgressDelegate(UpgradeProgressEvent eventData);
}
