namespace Pos
{
    using System;

    /// <summary>
    /// Button Behavior Types
    /// </summary>
    public enum ButtonBehavior : short
    {
        /// <summary>
        /// Unassigned
        /// </summary>
        Unassigned = 0,

        /// <summary>
        /// New Order
        /// </summary>
        NewOrder = 1,

        /// <summary>
        /// OrderItem
        /// </summary>
        OrderItem = 2,

        /// <summary>
        /// Quantity
        /// </summary>
        Quantity = 3,

        /// <summary>
        /// PrintOrder
        /// </summary>
        PrintOrder = 4,

        /// <summary>
        /// Clear
        /// </summary>
        Clear = 5,

        /// <summary>
        /// Done
        /// </summary>
        Done = 6,

        /// <summary>
        /// Show Message
        /// </summary>
        ShowMessage = 7,

        /// <summary>
        /// Send Order
        /// </summary>
        SendOrder = 8,

        /// <summary>
        /// Execute Script
        /// </summary>
        ExecuteScript = 9,

        /// <summary>
        /// Exit
        /// </summary>
        Exit = 10,

        /// <summary>
        /// Open Panels
        /// </summary>
        OpenPanels = 11,

        /// <summary>
        /// Calibrate
        /// </summary>
        Calibrate = 12,

        /// <summary>
        /// Shutdown
        /// </summary>
        Shutdown = 13,

        /// <summary>
        /// Login
        /// </summary>
        Login = 19,

        /// <summary>
        /// Logout
        /// </summary>
        Logout = 20,

        /// <summary>
        /// Settings
        /// </summary>
        Settings = 21,

        /// <summary>
        /// Repeat
        /// </summary>
        Repeat = 22,

        /// <summary>
        /// Clear Selected Items
        /// </summary>
        ClearSelectedItems = 23,

        /// <summary>
        /// Delete
        /// </summary>
        Delete = 24,

        /// <summary>
        /// DeleteAll
        /// </summary>
        DeleteAll = 25,

        /// <summary>
        /// NameOrder
        /// </summary>
        NameOrder = 26,

        /// <summary>
        /// Order Modifier
        /// </summary>
        OrderModifier = 27,

        /// <summary>
        /// ModifierCode
        /// </summary>
        ModifierCode = 28,

        /// <summary>
        /// Next Person
        /// </summary>
        NextPerson = 29,

        /// <summary>
        /// Note
        /// </summary>
        Note = 30,

        /// <summary>
        /// Smart Item
        /// </summary>
        SmartItem = 31,

        /// <summary>
        /// Smart Select
        /// </summary>
        SmartSelect = 32,

        /// <summary>
        /// Tender
        /// </summary>
        Tender = 33,

        /// <summary>
        /// Close an Order
        /// </summary>
        CloseOrder = 34,

        /// <summary>
        /// Hold
        /// </summary>
        Hold = 35,

        /// <summary>
        /// Release
        /// </summary>
        Release = 36,

        /// <summary>
        /// ManageDrawers
        /// </summary>
        ManageDrawers = 37,

        /// <summary>
        /// Report
        /// </summary>
        Report = 38,

        /// <summary>
        /// RecallNext
        /// </summary>
        RecallNext = 39,

        /// <summary>
        /// RecallNextOpen
        /// </summary>
        RecallNextOpen = 40,

        /// <summary>
        /// RecallPrevious
        /// </summary>
        RecallPrevious = 41,

        /// <summary>
        /// Check Gift Card Balance
        /// </summary>
        CheckGiftCardBalance = 42,

        /// <summary>
        /// Open Cash Drawer
        /// </summary>
        OpenCashDrawer = 43,

        /// <summary>
        /// Modify
        /// </summary>
        Modify = 44,

        /// <summary>
        /// Send Order With Destination
        /// </summary>
        SendWithDestination = 45,

        /// <summary>
        /// Select Order
        /// </summary>
        SelectOrder = 46,

        /// <summary>
        /// Assign Cash Drawer
        /// </summary>
        AssignCashDrawer = 47,

        /// <summary>
        /// Refund
        /// </summary>
        Refund = 48,

        /// <summary>
        /// Discount
        /// </summary>
        Discount = 49,

        /// <summary>
        /// End of Day
        /// </summary>
        EndOfDay = 50,

        /// <summary>
        /// Adjust Payment
        /// </summary>
        AdjustPayment = 51,

        /// <summary>
        /// Adjust Tips
        /// </summary>
        AdjustTips = 52,

        /// <summary>
        /// ExecuteMacro
        /// </summary>
        ExecuteMacro = 53,

        /// <summary>
        /// Checkout
        /// </summary>
        Checkout = 54,

        /// <summary>
        /// ClockIn
        /// </summary>
        [Obsolete]
        ClockIn = 55,

        /// <summary>
        /// ClockOut
        /// </summary>
        ClockOut = 56,

        /// <summary>
        /// Start Break
        /// </summary>
        StartBreak = 57,

        /// <summary>
        /// End Break
        /// </summary>
        EndBreak = 58,

        /// <summary>
        /// Add Panels To Screen
        /// </summary>
        AddPanelsToScreen = 59,

        /// <summary>
        /// Reroute Printers
        /// </summary>
        ReroutePrinters = 60,

        /// <summary>
        /// Open Panel
        /// </summary>
        [Obsolete]
        OpenPanel = 61,

        /// <summary>
        /// Cancel
        /// </summary>
        Cancel = 62,

        /// <summary>
        /// Lookup Customer
        /// </summary>
        LookupCustomer = 63,

        /// <summary>
        /// Add Customer
        /// </summary>
        NewCustomer = 64,

        /// <summary>
        /// Reprint Credit Draft
        /// </summary>
        ReprintCreditDraft = 65,

        /// <summary>
        /// Recall Order
        /// </summary>
        RecallOrder = 66,

        /// <summary>
        /// Reopen Order
        /// </summary>
        ReopenOrder = 67,

        /// <summary>
        /// Send Order Items
        /// </summary>
        SendOrderItems = 68,

        /// <summary>
        /// Ensure Items Selected
        /// </summary>
        EnsureItemsSelected = 69,

        /// <summary>
        /// Undo Checkout
        /// </summary>
        UndoCheckout = 70,

        /// <summary>
        /// Split Order
        /// </summary>
        SplitOrder = 71,

        /// <summary>
        /// Reprint Checkout
        /// </summary>
        ReprintCheckout = 72,

        /// <summary>
        /// Set Tax Exempt
        /// </summary>
        SetTaxExempt = 73,

        /// <summary>
        /// Order Type Select
        /// </summary>
        Destination = 74,
    
        /// <summary>
        /// View Promotions
        /// </summary>
        Promotion = 75,

        /// <summary>
        /// Clear Note 
        /// </summary>
        ClearNote = 76,

        /// <summary>
        /// Clear Customer
        /// </summary>
        ClearCustomer = 77,

        /// <summary>
        /// Print Member Summary
        /// </summary>
        PrintMemberSummary = 78,

        /// <summary>
        /// Replace Customer Card
        /// </summary>
        ReplaceCustomerCard = 79,

        /// <summary>
        /// Employee Discount
        /// </summary>
        EmployeeDiscount = 80,

        /// <summary>
        /// Use FutureOrder(order mods, smart attrs, smart modifiers) instead
        /// Create Future Order
        /// </summary>
        [Obsolete]
        FutureOrder = 81,

        /// <summary>
        /// ManageFutureOrders
        /// </summary>
        ManageFutureOrders = 82,

        /// <summary>
        /// SetFutureOrder.  This replaces the FutureOrder buttons
        /// </summary>
        SetFutureOrder = 83,

        /// <summary>
        /// Apply Promo Code
        /// </summary>
        PromotionCode = 84,

        /// <summary>
        /// Assign Item Availability
        /// </summary>
        ItemAvailability = 85,

        /// <summary>
        /// Combo
        /// </summary>
        Combo = 86,

        /// <summary>
        /// AddOrder
        /// </summary>
        AddOrder = 87,

        /// <summary>
        /// NameParty
        /// </summary>
        NameParty = 88,

        /// <summary>
        /// CombineOrders
        /// </summary>
        CombineOrders = 89,

        /// <summary>
        /// Edit Shifts
        /// </summary>
        EditShifts = 90,

        /// <summary>
        /// ReprintAllCreditDrafts
        /// </summary>
        ReprintAllCreditDrafts = 91,

        /// <summary>
        /// Edit Customer
        /// </summary>
        EditCustomer = 92,

        /// <summary>
        /// Close Table
        /// </summary>
        CloseTable = 93,

        /// <summary>
        /// TablesScreen
        /// </summary>
        TablesScreen = 94,

        /// <summary>
        /// OrderMenuItem
        /// </summary>
        OrderMenuItem = 95,

        /// <summary>
        /// SetGuestCount
        /// </summary>
        SetGuestCount = 96,

        /// <summary>
        /// TransferParty
        /// </summary>
        TransferParty = 97,

        /// <summary>
        /// OpenPanelsWithSavedReturn
        /// </summary>
        OpenPanelsWithSavedReturn = 98,

        /// <summary>
        /// RestorePanels
        /// </summary>
        RestorePanels = 99,

        /// <summary>
        /// NewTable
        /// </summary>
        NewTable = 100,

        /// <summary>
        /// NewTab
        /// </summary>
        NewTab = 101,

        /// <summary>
        /// RewardHistory
        /// </summary>
        RewardHistory = 102,

        /// <summary>
        /// UpdateTableStatus
        /// </summary>
        UpdateTableStatus = 103,

        /// <summary>
        /// GreetParty
        /// </summary>
        GreetParty = 104,

        /// <summary>
        /// ElectronicReceipt
        /// </summary>
        ElectronicReceipt = 105,

        /// <summary>
        /// PrintLabel
        /// </summary>
        PrintLabel = 106,

        /// <summary>
        /// SeatParty
        /// </summary>
        SeatParty = 107,

        /// <summary>
        /// OpenStation
        /// </summary>
        OpenStation = 108,

        /// <summary>
        /// CloseStation
        /// </summary>
        CloseStation = 109,

        /// <summary>
        /// AssignServers
        /// </summary>
        AssignServers = 110,

        /// <summary>
        /// AssignTables
        /// </summary>
        AssignTables = 111,

        /// <summary>
        /// FastCash
        /// </summary>
        FastCash = 112,

        /// <summary>
        /// SaveTab
        /// </summary>
        SaveTab = 113,

        /// <summary>
        /// ShowOrderScreen
        /// </summary>
        ShowOrderScreen = 114,

        /// <summary>
        /// ChangeLane
        /// </summary>
        ChangeLane = 115,

        /// <summary>
        /// ToggleShowEmployeeNames
        /// </summary>
        ToggleShowEmployeeNames = 116,

        /// <summary>
        /// ShowScreen
        /// </summary>
        ShowScreen = 117,

        /// <summary>
        /// Enroll FingerPrint
        /// </summary>
        [Obsolete]
        EnrollFingerPrint = 118,

        /// <summary>
        /// SetFutureOrderParameters
        /// </summary>
        SetFutureOrderParameters = 119,

        /// <summary>
        /// OrderWeightedItems
        /// </summary>
        OrderWeightedItems = 120,

        /// <summary>
        /// SetSection
        /// </summary>
        SetSection = 121,

        /// <summary>
        /// ShowDefaultScreen
        /// </summary>
        ShowDefaultScreen = 122,

        /// <summary>
        /// Charity
        /// </summary>
        Charity = 123,

        /// <summary>
        /// Ingredients
        /// </summary>
        Ingredients = 124,

        /// <summary>
        /// ChangeMenu
        /// </summary>
        ChangeMenu = 125,

        /// <summary>
        /// SendParty
        /// </summary>
        SendParty = 126,

        /// <summary>
        /// PrintLastOrder
        /// </summary>
        PrintLastOrder = 127,

        /// <summary>
        /// PrintLastOrderCreditDrafts
        /// </summary>
        PrintLastOrderCreditDrafts = 128,

        /// <summary>
        /// Surcharge
        /// </summary>
        Surcharge = 129,

        /// <summary>
        /// ChangeSeat
        /// </summary>
        ChangeSeat = 130,

        /// <summary>
        /// MoveParty
        /// </summary>
        MoveParty = 131,

        /// <summary>
        /// EqualPayments
        /// </summary>
        EqualPayments = 132,

        /// <summary>
        /// ClearCurrentParty
        /// </summary>
        ClearCurrentParty = 133,

        /// <summary>
        /// OrderItemBySKU
        /// </summary>
        OrderItemBySKU = 134,

        /// <summary>
        /// Deposit
        /// </summary>
        Deposit = 135,

        /// <summary>
        /// CreditCard
        /// </summary>
        CreditCard = 136,

        /// <summary>
        /// RerouteKitchenDisplay
        /// </summary>
        RerouteKitchenDisplay = 137,

        /// <summary>
        /// RerouteKitchenQueue
        /// </summary>
        RerouteKitchenQueue = 138,

        /// <summary>
        /// Substitute
        /// </summary>
        Substitute = 139,

        /// <summary>
        /// AssignDeliveryOrder
        /// </summary>
        AssignDeliveryOrder = 140,

        /// <summary>
        /// LookupItem
        /// </summary>
        LookupItem = 141,

        /// <summary>
        /// TransferOrderItems
        /// </summary>
        TransferItems = 142,

        /// <summary>
        /// RedeemRewards
        /// </summary>
        RedeemRewards = 143,

        /// <summary>
        /// ActivateLoyaltyCard
        /// </summary>
        ActivateLoyaltyCard = 144,

        /// <summary>
        /// EditCheckout
        /// </summary>
        EditCheckout = 145,

        /// <summary>
        /// SaveCardToParty
        /// </summary>
        SaveCardToParty = 146,

        /// <summary>
        /// StartBank
        /// </summary>
        StartBank = 147,

        /// <summary>
        /// PaymentDevice
        /// </summary>
        PaymentDevice = 148,

        /// <summary>
        /// SetLogin
        /// </summary>
        SetLogin = 149,

        /// <summary>
        /// SetPartyContactData
        /// </summary>
        SetPartyContactData = 150,

        /// <summary>
        /// ManagePaymentDevice
        /// </summary>
        ManagePaymentDevice = 151,

        /// <summary>
        /// Dynamic Included Modifiers
        /// </summary>
        DynamicIncludedModifier = 152,

        /// <summary>
        /// DailyDeposit
        /// </summary>
        [Obsolete]
        DailyDeposit = 153,

        /// <summary>
        /// Break Combo
        /// </summary>
        BreakCombo = 154,

        /// <summary>
        /// Make Combo
        /// </summary>
        MakeCombo = 155,

        /// <summary>
        /// Change Item Size
        /// </summary>
        ChangeItemSize = 156,

        /// <summary>
        /// Executes the approve/void functionality of a PaymentDevice
        /// </summary>
        ExecutePaymentDeviceAction = 157,

        /// <summary>
        /// Dynamic Component Items
        /// </summary>
        DynamicComponentItem = 158,

        /// <summary>
        /// Validate Combos
        /// </summary>
        ValidateCombos = 159,

        /// <summary>
        /// SystemInformation
        /// </summary>
        SystemInformation = 160,

        /// <summary>
        /// EnterLoyaltyCode
        /// </summary>
        EnterLoyaltyCode = 161,

        /// <summary>
        /// Make a deposit at the end of the day
        /// </summary>
        BankDeposit = 162,

        /// <summary>
        /// Selects and deselects orders in the open orders screen
        /// </summary>
        ToggleOrderListSelection = 163,

        /// <summary>
        /// ReprioritizeKitchenOrder
        /// </summary>
        ReprioritizeKitchenOrder = 164,

        /// <summary>
        /// SplitItem
        /// </summary>
        SplitItem = 165,

        /// <summary>
        /// CombineItems
        /// </summary>
        CombineItems = 166,

        /// <summary>
        /// ChangeKitchenLoadBalancing
        /// </summary>
        ChangeKitchenLoadBalancing = 167,

        /// <summary>
        /// EditSentItems
        /// </summary>
        EditSentItems = 168,

        /// <summary>
        /// Edit sent Items
        /// </summary>
        [Obsolete]
        EditSentItem = 169,

        /// <summary>
        /// OverrideOrderConfirmationDisplay
        /// </summary>
        OverrideOrderConfirmationDisplay = 170,

        /// <summary>
        /// Comp Card
        /// </summary>
        CompCard = 171,

        /// <summary>
        /// Show Order Confirmation Display Config Screen
        /// </summary>
        ShowOrderConfirmationDisplayConfigScreen = 172,

        /// <summary>
        /// Claim an Order Confirmation Display
        /// </summary>
        ClaimOrderConfirmationDisplay = 173,

        /// <summary>
        /// Use Paid Order Sequencing
        /// </summary>
        UsePaidOrderSequencing = 174,

        /// <summary>
        /// Vehicle ID Panel
        /// </summary>
        VehicleIDPanel = 175,

        /// <summary>
        /// FinishFutureOrder
        /// </summary>
        FinishFutureOrder = 176,

        /// <summary>
        /// SelectCombo
        /// </summary>
        SelectCombo = 177,

        /// <summary>
        /// ShowOpenOrdersScreen
        /// </summary>
        ShowOpenOrdersScreen = 178,

        /// <summary>
        /// Dynamic Clock In/Out
        /// </summary>
        DynamicClockInOut = 179,

        /// <summary>
        /// Dynamic Log In/Out
        /// </summary>
        DynamicLogInOut = 180,

        /// <summary>
        /// Dynamic Start/End Break
        /// </summary>
        DynamicStartEndBreak = 181,

        /// <summary>
        /// GoToHomeScreen
        /// </summary>
        GoToHomeScreen = 182,

        /// <summary>
        /// Auto Split Order By Seat
        /// </summary>
        AutoSplitOrderBySeat = 183,

        /// <summary>
        /// Order Confirmation Display Selector
        /// </summary>
        OrderConfirmationDisplaySelection = 184,
        TotalAndPayment = 185,
        Change = 186,
        CheckLanguage = 187,
        OrderDevice = 188,
        ReentryMode = 189,
        ModifyAmount = 190,
        ModifySubAmount = 191,
        CashDeclaration = 192,
        OpenCashierStandBy = 193,
        GetWeight = 194,
        BarcodeTrigger = 195,
        EditTextSearch = 196,
        LineServiceInterval = 197,
        ManagerWorkstation = 198,
        OffSelectMode = 199,
        OrderTypeOverride = 200,
        OverrideTableNumber = 201,
        ReturnPickupMode = 202,
        AdjustTip = 203,
        CashDrop = 204,
        CheckIdentification = 205,
        CashierLogin = 206,
        ClearTransaction = 207,
        GetMemberNumber = 208,
        ChangeItem = 209,
        CloseTransaction = 210,
        Void = 211,
        Correct = 212,
        DisplayMoveCheck = 213,
        PayOut = 214,
        Recall = 215,
        MenuItemDefaultSelection = 216,
        NewCheck = 217,
        OpenDrawer = 218,
        ChangeOrderType = 219,
        OrderTypeFirstOrder = 220,
        Redo = 221,
        SetMenuLevel = 222,
        DeclareTEPayout = 223,
        QuickTotal = 224,
        DisplayTransaction = 225,
        RestaurantModeSwitch = 226,
        ReturnMode = 227,
        RFID = 228,
        BarcodeReaderMode = 229,
        CapturePos = 230,
        ChitServiceInterval = 231,
        CopyCheck = 232,
        LineServiceIntervalDecrease = 233,
        Override = 234,
        ChitServiceIntervalDecrease = 235,
        LineServiceIntervalIncrease = 236,
        SplitCheck = 237,
        CreditTipAdjust = 238,
        RecallTableNumber = 239,
        ScaleTare = 240,
        OverrideGuestCount = 241,
        ShiftTableNumber = 242,
        ReadTrack2 = 243,
        SmartCard = 244,
        CheckDisplayMode = 245,
        TotalPayment = 246,
        ReadBarCodeScanner = 247,
        TestPrinter = 248,
        TotalButton1 = 249,
        TotalButton2 = 250,
        TotalButton3 = 251,
        TotalButton4 = 252,
        TotalButton5 = 253,
        PaymentButton1 = 254,
        PaymentButton2 = 255,
        PaymentButton3 = 256,
        PaymentButton4 = 257,
        PaymentButton5 = 258,
        TaxRemoval = 259,
        SelectSeat = 260,
        IncLineSvcInt = 261,
        IncChitSvcInt = 262,
        SplitKitchenCheck = 263,
        CashierStandBy = 264,
        RunReports = 265,
        TableService = 266,
        TableServiceMode = 267,
        CreditChargeTips = 268,
        ModelIdentification = 269,
        OrderIdentification = 270,
        OrderStatus = 271,
        DecLineSvcInt = 272,
        DecChitSvcInt = 273,
        AddItem = 274,
        DelKitchenCheck = 275,
        FunctionKey = 276,
        TaxExemptVoid = 277,
        IncEmployeeMealDiscount = 278,
        DecEmployeeMealDiscount = 279,
        ReadContactlessCard = 280,
        OrderServiceMode = 281,
        PostTransaction = 282,
        SelectCheckNumber = 283,
        BackOut = 284,
        ForwardOut = 285,
        OperatorDefaultNone = 286,
        CreditCardless = 287,
        BarCodeData = 288,
        UPVStart = 289,
        UPVEnd = 290,
        PublishIdle = 291,
        ManagerMode = 292,
        ItarEmvTemplate = 293,
        ConsultReceipt = 294,
        SeatDefaultAll = 295,
        Weight = 296,
        NotApplicable = 297,
        Advance = 298,
        PriceBook = 299,
        DeviceAction = 300,
        IncrementDecimals = 301,
        ToggleNumericKeypad = 302,
        PrintCheck = 303,
        CouponEntryMode = 304,
        CapPrice = 305,
        CheckClosureDisplay = 306,
        PreviousOrderType = 307,
        FscPassword = 308,
        Annotation = 309,
        ReadAAMVA = 310,
        SaveTotal = 311,
        LoadTotal = 312,
        Unformed = 313,
        MenuPageSkip = 314,
        OpenCheckCheck = 315,
        GetEmployeeNumber = 316,
        PriceLookup = 317,
        ItemSearch = 318,
        ApplyPercentDiscount = 319,
        HashLookup = 320,
        LoyaltyLookup = 321,
        GiftCardBalance = 322,
        GiftCardActivate = 323,
        GiftCardReload = 324,
        ReprintReceipt = 325,
        TransferCheck = 326,
        MergeChecks = 327,
        ClockInOut = 328,
        BreakStart = 329,
        BreakEnd = 330,
        SuspendOrder = 331,
        ResumeOrder = 332,
        HoldItem = 333,
        FireItem = 334,
        RushOrder = 335,
        ItemNote = 336,
        LockScreen = 337,
        ChangeServer = 338,
        ChangeTable = 339,
        ExchangeMode = 340,
        NoSale = 341,
        AgeVerification = 342,
        CustomerLookup = 343,
        DonationPrompt = 344,
        TipPrompt = 345,
        SignatureCapture = 346,
        SurchargeRemoval = 347,
        PrintLastReceipt = 348,
        AccountDataEntry = 349,
        ActivateEmergencyMode = 350,
        ActivateItemMode = 351,
        ActivateOfflineMode = 352,
        ActivateOrderMode = 353,
        ActivateProductMode = 354,
        ActivateQuantityMode = 355,
        ActivateRefundMode = 356,
        ActivateSecurityMode = 357,
        ActivateTipMode = 358,
        ActivateTipReMode = 359,
        ActivateTrainingMode = 360,
        ActivateView = 361,
        ActivateVoidMode = 362,
        AddNewCondiment = 363,
        AdjustReceiptAmount = 364,
        AddHeldOrder = 365,
        AdjustTipAmount = 366,
        AdjustTipAmountByAccount = 367,
        CloseView = 368,
        ConfigurationAccess = 369,
        CreateCustomTicket = 370,
        CloseSectionedServerOrder = 371,
        PrintCustomTicket = 372,
        CategoryAkaShortcut = 373,
        CashTransaction = 374,
        SmartCardTransaction = 375,
        Delivery = 376,
        DeliveryZoneChange = 377,
        CompleteOrderReceipt = 378,
        CheckData = 379,
        CheckDataEntry = 380,
        CheckPayment = 381,
        CashReturnLend = 382,
        ClearAnyKeyPadEntry = 383,
        ClearKeyPadEntry = 384,
        KeyPadAction = 385,
        InsertCreditCard = 386,
        ContinueSale = 387,
        PrintKitchenReceipt = 388,
        CustomerControlReceipt = 389,
        OpenComboItemOptions = 390,
        CancelScaleOperation = 391,
        ConfirmData = 392,
        CashCustomerSale = 393,
        DataEntry = 394,
        DataEntryAkaShortcut = 395,
        DefaultDeliveryOrder = 396,
        DefaultPickupDeliveryServerOrder = 397,
        DefaultPickupOrder = 398,
        DefaultSectionedServerOrder = 399,
        AssignDelivery = 400,
        DisplayCashDropDeclaration = 401,
        DisplayReceiptByIndex = 402,
        DefaultServerOrder = 403,
        DefaultServerOrderSeatChange = 404,
        DefaultServerOrderTableChange = 405,
        DefaultTab = 406,
        DisplayOneButtonTransactions = 407,
        DisplayQuantity = 408,
        DeferLoyaltyRedeem = 409,
        CommitLoyaltyIssuance = 410,
        DebitDeposit = 411,
        DisplayReceiptQueue = 412,
        Delivered = 413,
        DeliveryPickupComplete = 414,
        DeliveryPending = 415,
        DisplayMenu = 416,
        DelayTenderRescind = 417,
        DecreaseOrderSendLevel = 418,
        DisplayOrder = 419,
        DeliveryOut = 420,
        DeliveryComplete = 421,
        EditVoidedOrdersQueue = 422,
        InventoryReconcile = 423,
        Files = 424,
        ForcedCombo = 425,
        FilterMapData = 426,
        MenuCategory = 427,
        OrderFunctions = 428,
        FinishAndSend = 429,
        FinishOrderAndSend = 430,
        FinishSectionedServerOrder = 431,
        FinishSale = 432,
        FinishAndPrintReceipt = 433,
        GotoViewTop = 434,
        HotKeyItem = 435,
        HourlyComponentData = 436,
        SpecifyCoupon = 437,
        HourlyProductData = 438,
        HourlySalesData = 439,
        AdvanceMealComponent = 440,
        ScrollOrderUp = 441,
        HeldOrdersExpanded = 442,
        HeldOrdersOverview = 443,
        TicketsList = 444,
        CreditCardRecall = 445,
        IncreaseOrderSendLevel = 446,
        IncreaseOrderViewLevel = 447,
        InsertCheque = 448,
        IncreaseTotalDrawer = 449,
        IncreaseTotalSafe = 450,
        KitchenBump = 451,
        PrintFromLabels = 452,
        ReprintBagLabels = 453,
        ChangeProfitCenter = 454,
        LaneReports = 455,
        LimitedTimeOffer = 456,
        AddPayment = 457,
        MealComponentMenu = 458,
        Modifiers = 459,
        ModifyOrderFiltering = 460,
        NextItem = 461,
        PrimaryAssignment = 462,
        VideoSplit = 463,
        PreviousItem = 464,
        NullCommand = 465,
        PrintCashCountSheet = 466,
        ReprintKitchenReceipt = 467,
        ReprintOpenOrders = 468,
        PrintPaymentVoid = 469,
        PeriodBeginning = 470,
        Product = 471,
        PromptForOrderInformation = 472,
        PauseOn = 473,
        PreauthThenCapture = 474,
        CapturePreauthorizedCreditCardPayment = 475,
        CreditCardPreauthOnly = 476,
        ProcessManualCreditPayment = 477,
        ProcessManualCreditReturn = 478,
        ProcessManualCreditVoid = 479,
        PrintQueuedReceipts = 480,
        ProfileManagerView = 481,
        RejectExit = 482,
        ReportsMenu = 483,
        RegisterAudit = 484,
        ReceiptRecall = 485,
        EmailReceipt = 486,
        Send = 487,
        SetLanguage = 488,
        Shortcut = 489,
        SignOff = 490,
        SignOn = 491,
        SendReceipt = 492,
        Save = 493,
        Size = 494,
        Screen = 495,
        SeatItems = 496,
        Tables = 497,
        CreateNewTab = 498,
        Tax = 499,
        TableSection = 500,
        TimeClock = 501,
        TransactionDisplay = 502,
        SpecialOrderInformation = 503,
        ViewMenu = 504,
        VoidOnlyCreditTransaction = 505,
        VoidReceipt = 506,
        VoidTransaction = 507,
        VoidItem = 508,

        // named by the client core's controls (179): numpad function keys and close, party list, stick/fire, kitchen video category
        ExecuteFunction = 509,
        Close = 510,
        ExitPerson = 511,
        ItemStickFireFunction = 512,
        KitchenVideoCategory = 513,
        // named by the ordering screens (182)
        ChangePromptForAdditionalSection = 514,
        ChangePromptForItem = 515,
        CheckMember = 516,
        Condiment = 517,
        ControlPanel = 518,
        ConversationalOrdering = 519,
        DisableAggregateOrders = 520,
        DynamicModifierItem = 521,
        EnableAggregateOrders = 522,
        ItemSale = 523,
        Modifier = 524,
        ModifierItem = 525,
        ModifyModifier = 526,
        NotSet = 527,
        OrderComboItem = 528,
        OtherTender = 529,
        OverrideOrderConfirmationDisplayTerminalDevice = 530,
        Pay = 531,
        QuantitySet = 532,
        SetModifierAsRequired = 533,
        StickyModifier = 534,
        TenderAmount = 535,
        Unused = 536,
        VehicleID = 537,
        VerifyAllCombosAreFulfilled = 538,
        Discount2 = 539,
    }
}
