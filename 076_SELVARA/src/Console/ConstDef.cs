namespace SELVARA.Console
{
    /// <summary>
    /// Several names share a value, so such pairs cannot both be case labels in one switch.
    /// ToString on a shared value may return either name.
    /// </summary>
    public enum FIPAY_ACTION_CODE_ENUM
    {
        /// <summary>
        /// -1 lies outside every defined code, so it marks that no action code is set.
        /// </summary>
        ACTION_EMPTY = -1,
        ACTION_AUTH = 0, // Transaction approved. (Errors)
        ACTION_DECLINE = 1, // Transaction declined. (Errors)
        ACTION_CALL = 2, // Call the bank for approval. (Errors)
        ACTION_FAIL_DOWN = 3, // Host unreachable, down or not connected.; Optionally swipe the card to perform stand-in processing) (Errors)
        ACTION_NOP = 4, // No action. (Internal NOP)
        ACTION_FAIL_BELOW = 5, // Transaction amount below card offline limit. (Errors)
        ACTION_REPORT_ERROR = 6, // Error. Report error.
        ACTION_DEBIT = 7, // Credit card used, but debit specified. (Errors)
        ACTION_TRY_LATER = 8, // Try later. (Errors)
        ACTION_REJECT = 9, // Reject the transaction. (Errors)
        ACTION_TIMED_OUT = 10, // Timeout. or 'comm error'. (Errors)
        ACTION_REVERSED = 11, // Force a reversal. (Errors)
        ACTION_ADMIN_AUTH = 12, // Administrative access authorized. (Errors)
        ACTION_WAIT_AGAIN = 13, // Wait awhile before trying again. (Errors)
        ACTION_REINIT = 14, // The terminal reinitialized. (Errors)
        ACTION_LATE_RESP = 15, // A previous response has arrived. (Errors)
        ACTION_MULTI_RESP = 16,
        ACTION_3LEGGED = 17,
        ACTION_DEVICE_REG_FAILED = 18,
                                        // 98-99 ACTION Code are for X.25 Only
        ACTION_REROUTE = 98, // Transaction has been re-routed. (Errors)
        ACTION_PASSTHROUGH = 99, // Do not record this transaction for settlement. (Errors)
                                 // 100-103 ACTION Code are for FIPPAS use Only
        ACTION_AUTH_BELOW_FLOOR = 100,  // Transaction approved below offline floor limit. (Errors)
        ACTION_AUTH_BELOW_OFFLINE = 101,  // Transaction approved below offline approve limit. (Errors)
        ACTION_FAIL_BANK_OFFLINE = 102,  // FIP Bank is currently offline. (Errors)
        ACTION_CALL_CONFIG_ERROR = 103, // FIPPAS is not configured to process transaction. (Errors)
                                        // 200-210 ACTION Code are used for handling Reversal from DPN
        ACTION_REVERSAL_BASE = 200,
        /// <summary>
        /// Same value as ACTION_REVERSAL_BASE. Each reversal code is the base plus a plain code:
        /// 201 = 200 + ACTION_DECLINE, 206 = 200 + ACTION_REPORT_ERROR, 210 = 200 +
        /// ACTION_TIMED_OUT.
        /// </summary>
        ACTION_REVERSAL_OK = 200,
        ACTION_REVERSAL_DECLINE = 201,
        ACTION_REVERSAL_ERROR = 206,
        ACTION_REVERSAL_TIMED_OUT = 210,
        // For New FipPin Actioncode
        ACTION_APPROVED = 0,
        ACTION_PENDING = 4,
        ACTION_FORMAT_ERROR = 5,
        ACTION_DUPLICATE = 6,
        ACTION_DEBIT_PREAUTH_RESTAURANT_NOT_ALLOWED = 1993,
        ACTION_CARD_LOYALTY_MISMATCH = 1994,
        ACTION_RESERVED = 1996,
        ACTION_EXCEED_TRANS_AMOUNT = 1997,
        ACTION_INVALID_CARD = 1998,
        /// <summary>
        /// Listed among the 1993-2004 codes, but its value 9998 lies outside that range.
        /// </summary>
        ACTION_CARD_NOTMATCH_ORIG = 9998,
        ACTION_VALID_CARD = 1999,
        ACTION_CUSTOMER_CANCEL = 2003,
        ACTION_PARTIAL_APPROVED = 2004,
    }

    /// <summary>
    /// Values mix hex and decimal. PAYACCOUNT = 16 is 0x10, right after OPMAINT 0xF. Gaps such as
    /// 0x76-0x77 have no name, and casting such a number to this enum does not throw; it yields an
    /// unnamed value.
    /// </summary>
    public enum FIPAY_COMMAND_TYPES
    {
        // Commands
        // FiPay alpha 6.0 & later

        DEBIT = 0,
        CREDIT = 0x01,
        CHECK = 0x02,
        PREAUTHCOMP = 0x03,
        PREAUTH = 0x04,
        SALE = 0x05,
        REFUND = 0x06,
        VOIDSALE = 0x07,
        VOIDREFUND = 0x08,
        FORCEPOST = 0x09,
        EOD = 0xA,
        INITDEBIT = 0x0B,
        EODREPORT = 0x0C,
        BALANCE_INQUIRY = 0x0D,
        ADMIN = 0xE,
        OPMAINT = 0xF,
        PAYACCOUNT = 16,  // Added new trantype for Global Payment PAYACCOUNT

        // FIPAY Alpha 6.0 special cases

        CMD_REQUEST = 0x64,
        CMD_RESPONSE = 0x65,
        CMD_RECEIPT = 0x66, // receipt message --> FIP
        CMD_MERCHANT_RECEIPT = 0x67, // merchant receipt rsp <-- FIP
        CMD_LINKCHECK = 0x68, // request by FIP
        CMD_DISPLAY = 0x69, // FIP request POS to display a messages
        CMD_PING = 0x6A, // POS request by FIP
        CMD_GETSWIPE = 0x6B, // FIP request POS to prompt for swipe
        CMD_TRACE = 0x6C, // used for tracing developemnt code
        CMD_CLOSE = 0x6D, // FIP notifies POS that FIP is shutting down the client reg application
        CMD_EDITCHECK = 0x6E, // Check for OP Maint commands
        CMD_STOREFORWARD = 0x6F, // A store-forward response message
        CMD_PUSHSTORE = 0x70, // A push store-forward request message
        CMD_SAFRESPONSE = 0x71, // A response has been received from Pip for a SAF
        CMD_CANCELMSR = 0x72, // Present when swiped card was used, optional
        CMD_SUMMARY_RECEIPT = 0x73,
        CMD_PUSH_CLOSE = 0x74, // Request the POS disconnect from FiPay
        CMD_GET_PINPAD_INFO = 0x75,
        CMD_CONFIG = 0x78,
        CMD_POS_VALIDATE = 0x79,
        CMD_SAF_DETAILS = 0x7D,
        CMD_POS_READY = 0x7E, // POS sends this message to FIPAY to confirm setting of Transaction ID number

        CMD_DEBIT_PAP_SAF = 0x84, // DEBIT PIN AS CREDIT
        CMD_DEBIT_PAP_PUSH_SAF = 0x86, // DEBIT PIN AS CREDIT

        CMD_BINLOOKUPREQ = 0x8C,
        CMD_BINLOOKUPRESP = 0x8D,
        CMD_SWIPE_BINLOOKUPREQ = 0x93,
        CMD_SWIPE_BINLOOKUPRESP = 0x94,

        CMD_PROMPTDATAREQ = 0x96,
        CMD_PROMPTDATARESP = 0x97,
        CMD_PRODUCTDATAREQ = 0x98,
        CMD_PRODUCTDATARESP = 0x99,
        CMD_PROMPTDATAVALUE = 0x9B,

        CMD_VPIN_REQUEST = 0xA0,
        CMD_VPIN_RESPONSE = 0xA1,

        CMD_ONLINEREQ = 0xC8,
        CMD_ONLINERESP = 0xC9,
        CMD_QUICKCREDIT = 0xD2,

        // FIPAY alpha 6.0 & later
        CMD_EBOOKPASS = 0x104,

        /// <summary>
        /// 130 and 131 are 0x82 and 0x83. These differ from CMD_VPIN_REQUEST and CMD_VPIN_RESPONSE
        /// at 0xA0 and 0xA1, so the two spellings are not interchangeable.
        /// </summary>
        CMD_VPINREQUEST = 130,
        CMD_VPINRESPONSE = 131,
    }

    /// <summary>
    /// Values are implicit: Chequing 0, Savings 1, None 2. Max is 3, the count of the members
    /// before it.
    /// </summary>
    public enum FIPAY_Account_Types
    {
        Chequing,
        Savings,
        None,
        Max,
    }


    /// <summary>
    /// Values are implicit, 0 through 17. Inserting or reordering a member shifts every later
    /// number and changes the meaning of any status kept or compared as an int. Account_Not_Present
    /// is 0 and Account_Present is 17.
    /// </summary>
    public enum Card_Status
    {
        Account_Not_Present,
        Negative_Account,
        Positive_Account,
        VIP_Account,
        Status_Not_Defined,
        Before_Effective_Date,
        After_End_Date,
        No_Record_In_Velocity_Check_Table,
        No_Default_Velocity_Check_Found,
        Tran_Amount_Is_Less_Than_Min_Trans_Value,
        Tran_Amount_Is_More_Than_Max_Trans_Value,
        Tran_Amount_Is_Below_Floor_Limit,
        Tran_Amount_Is_Above_Floor_Limit,
        Exceeds_Max_No_of_Transactions,
        Passed_Velocity_Check,
        Active_Account,
        NonActive_Account,
        Account_Present,
    }
    /// <summary>
    /// Values are zero-based positions, while the FieldN names count from 1: Field2 is 1 and
    /// Field36 is 35. Max, 43, is the number of fields, 0 to 42.
    /// </summary>
    public enum CSM_trans_field_Enum
    {
        MessageType = 0,
        Field2 = 1,
        Field3 = 2,
        ActionCode = 3,
        TimeOut = 4,
        DebitCredit = 5,
        Termid = 6,
        StoreNumber = 7,
        TerminalNumber = 8,
        TranType = 9,
        Invoice = 10,
        Field12 = 11,
        PayDataRequest = 12,
        ExpiryDate = 13,
        PayDataResponse = 14,
        MethodName = 15,
        ApplicationName = 16,
        UserID = 17,
        Date = 18,
        Time = 19,
        Field21 = 20,
        Field22 = 21,
        Field23 = 22,
        Field24 = 23,
        Field25 = 24,
        RequestID = 25,
        RespSource = 26,
        KeyIsNew = 27,
        AuthCode = 28,
        ReceiptDisplay = 29,
        STAN = 30,
        RespCode = 31,
        BankNodeID = 32,
        RespDelayMilli = 33,
        RespTimeMilli = 34,
        Field36 = 35,
        Field37 = 36,
        Field38 = 37,
        Field39 = 38,
        Field40 = 39,
        StoreToken = 40,
        MAC = 41,
        FLG = 42,
        Max = 43,
    }

    /// <summary>
    /// Max, 7, is the count of the types before it, 0 to 6.
    /// </summary>
    public enum CSM_tran_type_Enum
    {
        getcc = 0,      //Required fields are MessageType, RequestID, TimeOut, Termid, StoreNumber, TranType, PayDataRequest
        getkey = 1,     //Required fields are MessageType, RequestID, Timeout, Termid, StoreNumber, TranType;
        getbin = 2,     //Required fields are MessageType, RequestID, TimeOut, Termid, StoreNumber, TranType, Field2 (merchantescrow)
        ping = 3,       //Required fields are MessageType, Timeout
        local_getkey = 4,
        update_local_getkey = 5,     //Required fields are MessageType, Timeout, Field2 (merchantescrow)
        update_stoken = 6,     //for updating stoken using FIPPAS
        Max = 7
    }

    /// <summary>
    /// Values are explicit and run 0 to 168 with no gaps, following the alphabetical order of the
    /// names. Adding an entry in its alphabetical place means renumbering every entry after it.
    /// Appending at the end keeps the existing numbers.
    /// </summary>
    public enum Enum_AJBINI_Flag
    {
        BinLookup_Do_dbinfile_Search_First = 0,
        BinLookup_Enhanced_Lookup = 1,
        BinLookup_Stan_Timeout = 2,
        ByPass_Credit_Amount_Prompt = 3,
        Comm_Debug = 4,
        ContactlessLimits = 5,
        DCC_Currency_Format = 6,
        DCC_DirectToRTS = 7,
        DCC_Dynamic_MarginRate = 8,
        DevelopmentMode = 9,
        DisableContactlessReader = 10,
        DoNot_Overide_TermId_On_OrgTerm = 11,
        EMV_Authorization_Response_Codes = 12,
        EnableMaestroDebitSupport = 13,
        FallBackEmvToPOS = 14,
        FDNCRD_Return_Reversal_Data_In_IxNeedsReversal = 15,
        Fipay_Culture = 16,
        FipayEps_CustomerHost = 17,
        FipayEps_DoNotCheckPKIOnPinPad = 18,
        FipayEPS_FIPAYFEP_NodeId = 19,
        FipayEPS_SingleTerminal = 20,
        FipayEps_Support_Multiple_Store = 21,
        FipayEPS_UsePinPad = 22,
        FipayPin_AllowManualCardBinlookUp = 23,
        FipayPin_AllowManualCardEntry = 24,
        FipayPin_AllowManualCardEntryFallback = 25,
        FipayPin_AllowManualExpDateExtended = 26,
        FipayPin_AllowManualGiftCardPIN = 27,
        FipayPin_AmountOKForCashbackOnly = 28,
        FipayPin_AmountOKForMSRCredit = 29,
        FipayPin_askForAmntFirst = 30, // 0 = No, prompt for the amount; 1 = Yes, do not prompt for the amount
        FipayPin_AUTHRefundflag = 31,
        FipayPin_Bank_Modules = 32,
        FipayPin_Bank_PinPad_Emv = 33,
        FipayPin_BypassDebitSelectAccount = 34,
        FIPAYPIN_Card_Type_Labels = 35,
        FipayPin_Combo_Card_Default_Debit = 36,
        FipayPin_ComboChoice = 37,
        FipayPin_ConfirmCreditCardAmount = 38,
        FipayPin_ConfirmManualEntry = 39,
        FipayPIN_Create_FIPPAS_Receipts = 40,
        FipayPIN_CreditDebitSteerageAmount = 41,
        FipayPIN_DCC_LabelsIds = 42,
        FipayPin_DCCEnabled = 43,
        FipayPin_DCCTimeout = 44,
        FipayPin_Default_BinLookup_CardType = 45,
        FipayPin_Default_Language = 46,
        FipayPin_Default_TimeOut = 47,
        FipayPin_DefaultCurrencyCode = 48,
        FipayPin_disableDebitOnRefund = 49,
        FipayPin_DisableFallbackForSwipe = 50,
        FipayPin_DisplayAfter101Response = 51,
        FipayPin_Do_Post_Void_Lookup = 52,
        FipayPin_DoBINTableChecks = 53,
        FipayPin_DoNotConfirmVoidAmount = 54,
        FipayPin_DoNotForceSwipeForDebitVoid = 55,
        Fipaypin_DoNotSAFContactless = 56,   // flag to set NOT to do SAF for Contactless
        FipayPin_DoNotSendSAFIfOnlinePending = 57,
        FipayPin_DoNotWaitForChipCardRemoval = 58,
        FipayPIN_Enable_Passthrough_Receipts = 59,
        FipayPin_Enable_Receipts = 60,
        FipayPin_EnableContactless = 61,
        FipayPin_FallbackMustBeChipCard = 62,
        Fipaypin_FinishWithPinpadBefore101 = 63,
        FipayPin_FloorLimits = 64,
        FipayPIN_ForceUppercasePinpadDisplay = 65,
        FipayPin_GetInsertFailAttempts = 66,
        FipayPin_GetSwipe_GiftCardNum = 67,
        FipayPin_GetXPI_PDOL_Format = 68,
        FipayPin_IgnoreTrack2Language = 69,
        FipayPin_KeepIxProductInfoData_From_POS = 70,
        FipayPin_LogAdditionalDetails = 71,
        FipayPin_LogDetailedPosMessages = 72,
        FipayPin_LogTotalsBankNodes = 73,
        FipayPIN_Lookup_Cashback_Amount = 74,
        FipayPin_MaintTask = 75,
        FipayPIN_Manual_Debit_BinLookup = 76,
        FipayPin_MaskResponseToPos = 77,
        FipayPin_MaxNumberOfYearsToCheckExpiryDate = 78,
        Fipaypin_MaxSafRetries = 79,
        FipayPin_MerchantTbl_Module = 80,
        FipayPin_MoveSafApprovesToCompleteSAFFile = 81,
        FipayPin_MoveSafDeclinesToISAFFile = 82,
        FipayPin_NOSVC_Check = 83,
        FipayPin_NoSwipeOrPinOnDebitVoids = 84,
        FipayPin_PassThrough_AllowManualSaf = 85,
        FipayPin_PinPad_EmvInit_Always = 86,
        FipayPin_PinPadDownloadTimeout = 87,
        FipayPin_PinpadFileWriteParams = 88,
        FipayPin_PinpadInitialParams = 89,
        FipayPin_PinpadProgressMessages = 90,
        FipayPin_PinPadRebootTimeout = 91,
        FipayPin_PinpadUpdateAfter111 = 92,
        FipayPin_PinpadUpdateForVoid = 93,
        FipayPin_PressEntry_GREEN_ForCreditWhilePinEntry = 94,
        FipayPin_PrioritizeSAFReversals = 95,
        FipayPin_ProcessAsCreditForLessThanSteerageAmount = 96,
        FipayPin_ProcessEMVReversal = 97,
        Fipaypin_Promptforcvv = 98,
        FipayPin_Receipt_Section_Nesting = 99,
        FipayPin_RemoveCard_Timeout = 100,
        FipayPin_Replace_Track1_Comma = 101,
        FipayPIN_Reversal_SendToFIPCRED = 102,
        FipayPIN_SAF_FixedSendInterval = 103,
        FipayPIN_SAFDelayAtStartup = 104,
        Fipaypin_Skip_Amount_Confirmation_On_Credit_Refund = 105,
        FipayPin_SignatureTimeout = 106,
        FipayPin_SortedXMLHashtables = 107,
        FIPAYPIN_Terminal_Capabilities = 108,
        FipayPin_UpdateIxDebitCreditBasedOnBinFile = 109,
        FipayPin_US_Pinpad = 110,
        FipayPin_USB_Pinpad = 111,
        FipayPin_UseBinTableCardCheckIndicators = 112,
        FipayPIN_UseBinTableCardTypes = 113,
        FipayPin_UseContactlessSchemeLimits = 114,
        FipayPIN_UseDefaultTimeouts = 115,
        FipayPin_UseHostCardTypes = 116,
        FipayPIN_UseMSRCreditCardLanguage = 117,
        FipayPin_WaitMilliSecAfterPinEntryCancel = 118,
        Fipaypin_XPI_AllowPreInsertedCard = 119,
        FipayPin_XPI_ContactlessLogoFilename = 120,
        FipayPin_XPI_GetBadSwipeFailAttempts = 121,
        FipayPin_XPI_GetInsertFailAttempts = 122,
        FipayPin_XPI_GetInsertFallback = 123,
        FipayPin_XPI_GetInsertFallback_PrePrompt = 124,
        FipayPin_XPI_GetInsertFallback_YesNo = 125,
        FipayPin_XPI_Pass_Amount = 126,
        Fipcred_Add_Fip_Encrypt = 127,
        Fipcred_Allow_Online_Refunds = 128,
        Fipcred_AutoApprove_SAF = 129,
        Fipcred_Remove_EMVTag_From_Fip = 130,
        Fipcred_Use_BinTable = 131,
        FIPPAS_Force_Sending_Nodeid = 132,
        FIPPAS_Support_Timeout_Reversal = 133,
        FIPPAS_TimeoutResponseForMessageTypes = 134,
        FIPPAS_use_store_terminal_cross_ref = 135,
        FipPas_UseTSEND_NOTIFY = 136,
        Force_Pinpad_Finish_Giftcard = 137,
        SYBENO_E2EE_Pinpad = 138,
        Language_default = 139,
        Mastercard_Contactless_Limit = 140,
        MX_XPI_FormAgent = 141,
        No101Msg_BeforeRemoveChipCard = 142,
        Open_And_Close_Comport = 143,
        OverrideIncompleteReceipts = 144,
        PinPad_TCP_Communication = 145,
        PinPad_XPI_Support_PDOL = 146,
        ReceiptOnDecline = 147,
        Reflserv_CreditBr_Interval_Min_Between_Connects = 148,
        Reflserv_DayTrcLogs_DayBGLog_Hourly_Offset = 149,
        Reflserv_DayTrcLogs_Directory = 150,
        Reflserv_Interval_Min_Between_Connects = 151,
        Reflserv_Logs_Directory = 152,
        Reflserv_Trace_Directory = 153,
        RTS_at_head_office = 154,
        set_welcome_screen = 155,
        StanManager_FinishedTimeout = 156,
        StanManager_MaxTimeout = 157,
        StanManager_MaxTimeout_FipayPin = 158,
        StanManager_MaxTimeout_Fipcred = 159,
        StanManager_MaxTimeout_GPSDPN = 160,
        Store_decoder = 161,
        TCPCOM_Development_Mode = 162,
        TCPCOM_MAX_OUT_CONNECT_FAILURE = 163,
        TCPCOMN_SSL_Server_Certificate_Name = 164,
        Visa_Contactless_Limit = 165,
        VFI_Auto_Device_Reg = 166,
        VFI_E2EE_Pinpad = 167,
        Vx810_AutH_Display = 168,
    }

    /// <summary>
    /// Implicit values run from 0 (Column) to 10 (ConversionRatio). Reordering the members changes
    /// each value.
    /// </summary>
    public enum ComData_Product_Mapping
    {
        Column,
        BankName,
        PosProductCode,
        FleetProductCode,
        Description,
        FuelTypesUse,
        ProductGroup,
        ProdCodeTableA,
        Description2,
        Active,
        ConversionRatio
    }
}
