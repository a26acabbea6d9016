using System;
using System.Windows.Forms;

namespace SELVARA.Console
{
    /// <summary>
    /// NOTE both IxName and short_name MUST match  HostRtsVle-Server/jPOSCfg_Bank_QuickLookup_Server/Cfg/packager/cfield.properties
    /// </summary>
    public enum QUICKLUK_ENUM
    {
        /// <summary>
        /// Values are explicit and contiguous from 0, so inserting a member in the middle shifts
        /// every later index and breaks the match with the packager field numbers; add new fields
        /// at the end or reuse a reserved or spare slot.
        /// </summary>
        IxInAJBID =0,
        IxMultiLayereSTAN=1,
        IxCreditInterfaceIdentification=2,
        IxActionCode=3,
        IxTimeOut=4,
        IxRoutingIndicator=5,
        IxTermid=6,
        IxStoreNumber=7,
        IxTerminalNumber=8,
        IxTranType=9,
        IxUserField=10,
        IxSIN=11,
        IxAccount=12,
        IxPostalCode=13,
        IxBirthDate=14,
        IxIDType=15,
        IxIDNumber=16,
        IxReserved4=17,
        IxFirstName=18,
        IxReserved6=19,
        IxLastName=20,
        IxReserved8=21,
        IxReserved9=22,
        IxOperator=23,
        IxAddress1=24,
        IxAddress2=25,
        IxCity=26,
        IxStateCode=27,
        IxReserved14=28,
        IxHomePhone=29,
        IxReserved16=30,
        IxReserved17=31,
        IxReserved18=32,
        IxCreditLimit=33,
        IxPreviousCreditLimit=34,
        IxDateCreditLimitChanged=35,
        IxAuthCode=36,
        IxReceiptDisplay=37,
        IxAccountOpenDate=38,
        IxAccountCloseDate=39,
        IxAccountStatus=40,
        IxCustomerNumber=41,
        IxLanguageIndicator=42,
        IxReserved27=43,
        IxRefNumber=44,
        IxSeqNumber=45,
        IxReserved30=46,
        IxSTAN=47,
        IxReserved31=48,
        IxDate=49,
        IxTime=50,
        IxDepositData=51,
        IxRespCode=52,
        IxBankdNodeID=53,
        IxAuthResponseTime=54,
        IxAmountDue=55,
        IxBalance=56,
        IxPastDueAmount=57,
        IxCashBalance=58,
        IxCashAvailable=59,
        IxLastPaymentReceived=60,
        IxLastPaymentDate=61,
        IxResponseTimeMilliSeconds=62,
        IxResponseTimeDateTimeMilli=63,
        IxPayPalReceiverInfo=64,
        IxPayPalPayerInfo=65,
        IxPaypalPayerName=66,
        IxPaypalPayerAddress=67,
        IxPaypalPaymentInfo=68,
        IxPaypalPaymentItemInfo=69,
        IxPaypalPaymentItem=70,
        IxPaypalAuction=71,
        IxPaypalSubscriptionTerms=72,
        IxLastStatementDate=73,
        IxPreviouStatementDate=74,
        IxNextPaymentDueDate=75,
        IxNextPaymentAmount=76,
        IxProductCode=77,
        IxProductDescription=78,
        IxInsurance=79,
        IxSpare0=80,
        IxSpare1=81,
        IxPrnFile=82,
        IxJointFirstName=83,
        IxSpare3=84,
        IxSpare4=85,
        IxSpare5=86,
        IxSpare6=87,
        IxSpare7=88,
        IxSpare8=89,
        IxSpare9=90,
        IxSpare10=91,
        IxSpare11=92,
        IxSpare12=93,
        IxSpare13=94,
        IxSpare14=95,
        IxLastPurchaseDate=96,
        IxNumberOutAuth=97,
        IxAmountOutAuth=98,
        IxLastPurchaseAmount=99,
        IxSpare15=100,
        IxSpare16=101,
        IxSpare17=102,
        IxSpare18=103,
        IxSpare19=104,
        IxSpare20=105,
        /// <summary>
        /// Marks the end of the indexed field range 0 to 105, so code that sizes an array from it
        /// gets exactly 106 slots; members after it carry higher numbers and fall outside any array
        /// sized this way.
        /// </summary>
        IxMAXVALUES=106,
        /// <summary>
        /// These members continue past IxMAXVALUES and run to 200, so they need storage sized from
        /// MaxInternalFields rather than IxMAXVALUES.
        /// </summary>
        QuickLookup_Orig_Req=107,
        stan=108,
        CrossRef=109,
        recType=110,
        ProgramType=111,
        DefaultMessageClass=112,
        ConsumerCommercialInd=113,
        CommercialApplication=114,
        node_id_Store=115,
        chain_id=116,
        merchid=117,
        message_class=118,
        ordinal_num=119,
        Comm_BankCity=120,
        Comm_BankState=121,
        Comm_POExempt=122,
        Comm_BorrowIndicator=123,
        Comm_BillingIndicator=124,
        Comm_NumberOfCards=125,
        Comm_BussinessNameOnly=126,
        Comm_AuthBuyerFirstName_01=127,
        Comm_AuthBuyerFirstName_02=128,
        Comm_AuthBuyerFirstName_03=129,
        Comm_AuthBuyerFirstName_04=130,
        Comm_AuthBuyerFirstName_05=131,
        Comm_AuthBuyerFirstName_06=132,
        Comm_AuthBuyerFirstName_07=133,
        Comm_AuthBuyerFirstName_08=134,
        Comm_AuthBuyerFirstName_09=135,
        Comm_AuthBuyerFirstName_10=136,
        Comm_AuthBuyerFirstName_11=137,
        Comm_AuthBuyerFirstName_12=138,
        Comm_AuthBuyerInitial_01=139,
        Comm_AuthBuyerInitial_02=140,
        Comm_AuthBuyerInitial_03=141,
        Comm_AuthBuyerInitial_04=142,
        Comm_AuthBuyerInitial_05=143,
        Comm_AuthBuyerInitial_06=144,
        Comm_AuthBuyerInitial_07=145,
        Comm_AuthBuyerInitial_08=146,
        Comm_AuthBuyerInitial_09=147,
        Comm_AuthBuyerInitial_10=148,
        Comm_AuthBuyerInitial_11=149,
        Comm_AuthBuyerInitial_12=150,
        Comm_AuthBuyerLastName_01=151,
        Comm_AuthBuyerLastName_02=152,
        Comm_AuthBuyerLastName_03=153,
        Comm_AuthBuyerLastName_04=154,
        Comm_AuthBuyerLastName_05=155,
        Comm_AuthBuyerLastName_06=156,
        Comm_AuthBuyerLastName_07=157,
        Comm_AuthBuyerLastName_08=158,
        Comm_AuthBuyerLastName_09=159,
        Comm_AuthBuyerLastName_10=160,
        Comm_AuthBuyerLastName_11=161,
        Comm_AuthBuyerLastName_12=162,
        Comm_AuthBuyerSpendLimit_01=163,
        Comm_AuthBuyerSpendLimit_02=164,
        Comm_AuthBuyerSpendLimit_03=165,
        Comm_AuthBuyerSpendLimit_04=166,
        Comm_AuthBuyerSpendLimit_05=167,
        Comm_AuthBuyerSpendLimit_06=168,
        Comm_AuthBuyerSpendLimit_07=169,
        Comm_AuthBuyerSpendLimit_08=170,
        Comm_AuthBuyerSpendLimit_09=171,
        Comm_AuthBuyerSpendLimit_10=172,
        Comm_AuthBuyerSpendLimit_11=173,
        Comm_AuthBuyerSpendLimit_12=174,
        Comm_TradeName_01=175,
        Comm_TradeName_02=176,
        Comm_TradePhoneNumber_01=177,
        Comm_TradePhoneNumber_02=178,
        restime=179,
        residence=180,
        employerdate=181,
        checkacctind=182,
        saveacctind=183,
        signature=184,
        coapprestime=185,
        coappemployerdate=186,
        coappsignature=187,
        ConsIdType=188,
        FlashCardType=189,
        FlashName=190,
        consumer_originator_id=191,
        commercial_originator_id=192,
        useCanadianSpec=193,
        account=194,
        merchpass=195,
        languagepref=196,
        employmentstatus=197,
        merch_id_1=198,
        merch_id_2=199,
        merch_id_3=200,
        /// <summary>
        /// Set to 500 instead of 201, which leaves room for fields 201 to 499 without changing the
        /// size of anything allocated from this value.
        /// </summary>
        MaxInternalFields=500
    }

    /// <summary>
    /// NOTE both IxName and global_field_num  MUST match dictionary in  TransactionCrossRef QueryManager:loadPackageDictionary()
    /// </summary>
    public enum RRM_ENUM
    {
        /// <summary>
        /// Only IxCmd has an explicit value, so every later member takes its number from its
        /// position; reordering or inserting a member renumbers everything after it and breaks the
        /// match with the dictionary.
        /// </summary>
        IxCmd=0,
        IxMultiLevelSTAN,
        IxChainId,  // used for preAuthQueueResp req  
        IxActionCode,
        IxTimeOut,
        IxDebitCredit,
        IxTermid,
        IxStoreNumber,
        IxTerminalNumber,
        IxTranType,
        IxLegSTAN, // part of multi-leg STAN
        IxReceiptDisplay,
        IxRespCode,
        IxProcPath,
        IxResponseTimeMilliSeconds,
        IxResponseDateTimeMilli,
        IxTranSTAN,
        IxSpare01,
        IxMsgFmt,
        IxPayload,
        /// <summary>
        /// Counts the fields before it, which comes to 20 here because IxCmd is 0 and IxPayload is
        /// 19.
        /// </summary>
        IxMAXVALUES,
        /// <summary>
        /// Is an alias of IxMAXVALUES, so both names always hold the same count and a new field
        /// placed before IxMAXVALUES raises both together.
        /// </summary>
        MaxInternalFields = IxMAXVALUES
    }

    //----------------------------
    // USED for Merchant Link ver FIELD Tags
    public enum enum_VLE_ML
    {
        /// <summary>
        /// Only the first tag is numbered, so the rest are sequential and
        /// Multi_Payment_Card_Type_FM5 comes out as 18.
        /// </summary>
        Merchant_Link_Version_ID_F01 = 0,  // binary prop 
        Message_Type_Indicator_F02,        // mti prop
        Transaction_Code_F03,              // Normal Payment = 0, REDEEM CPOINT = 1, REWARD CPOINT = 2, IDENTICAL = 3, INQUIRY = 4
        Identity_F04, // long
        Origin_Request_Match_ID_F09, // the mlstan
        Origin_GMT_Timestamp_F11,          // MMDDYYHHMMSSss, time in hundredths of a second
        PAN_F14, // this is an full 16 card base , may be encrypted or BIN only
        Payment_Card_Type_F15,
        Response_Source_FA1, // source of  the response
        Merchant_Link_Response_Code_FA2,
        TransactionVault_Payment_Card_Key_FK0,
        Key_Is_New_Flag_FK1,
        BIN_FK2,
        Multi_Merchant_Link_Response_Code_FM0,
        Multi_TransactionVault_Payment_Card_Key_FM1,
        Multi_Key_Is_New_Flag_FM2,
        Multi_BIN_FM3,
        Multi_PAN_FM4,
        Multi_Payment_Card_Type_FM5,
        /// <summary>
        /// Max is pinned at 19, one past the last tag, so it has to be raised by hand whenever a
        /// tag is added or it will overlap the new tag.
        /// </summary>
        Max=19
    }
    //------------------------------
    // Maps VLE Database storeTable  COlumns
    // This map is based on VLE rts_store_table column names. Since this  enum is used for accessing value of those column names
    // it was easier to
    // A) maintain one common source and names by not renaming the  db column with prefix
    // B) but however need to avoid  collision with PC.Cons.RTSMessage.MSGTAG_ field names.  hence extra _COL_POS_
    // Notice that this is SEQUENTIAL counterpart to block-text (key=value) mapped fields of PC.Cons.RTSMessage
    // This delimited mapped fields requires precise position as defined by JNI response from VLE
    //
    public enum enum_rts_store_table
    {
        /// <summary>
        /// Values are column positions in the delimited response and must stay in the exact order
        /// of the rts_store_table columns, because a shifted position reads the wrong column with
        /// no error.
        /// </summary>
        NodeId                  = 0,
        CommServer              = 1,    // tcp ip destination to download the inquiry,authorize payment  credit, debitonly
        TransactionIndex        = 2,    // Network Multiplexor Port
        Protocol                = 3,    // [ "raw", "Priority Port", "Interlink", "Vital"]
        DNAAddress              = 4,    // Digital Network Address
        CommPort                = 5,    // [ 1-250 ] not used with pPVC or Interlink protocols
        Baud                    = 6,    // [ 2400, 4800, 9600, 1200, 19200 ]
        DataBits                = 7,    // [ 7, 8 ]
        StopBits                = 8,    // [ 1, 2 ]
        Parity                  = 9,    // [ None, Odd, Event ]
        IsActive                = 10,   // [ Active=1, Inactive=0 ]
        DefaultApplication      = 11,	// [ credit, debit, vchr, signon ]
        AlwaysOnline            = 12,	// [ 1,0 ]
        OnlineApplication       = 13,	// [ credit, debit, vchr, signon ]
        HistoryRevision         = 14,	// [ 1-65535 ] migration of merchant code
        FileTransferEnabled     = 15,	// [ 1,0 ],  Y =1; N =0; Download Flag deviceFilesUpdated is a Bit Map
        FileTransferRevision    = 16,	// [ 1-65535 ]  terminal files need  to be re-downloaded, if this field is greater than device value    
        TransferRateIndex       = 17,   // [ 0,1,2 ],  [ NORMAL, LOW_BUD, HIGH_BUD ]
        LoadPool                = 18,   // [ 0-9 ] 10 load balancing user defined Node Groups
        TimeZone                = 19,	// [ -8 ] Pacific, -7 Mountain, -6 Central, -5 Easter
        BranchGroup             = 20,   // [ 0-4095 ]
        ContactInfo             = 21,
        Location                = 22,   // [string] address string for Credit Card top paper printout
        Address1                = 23,
        Address2                = 24,
        PostalCode              = 25,
        StorePhone              = 26,
        PollCode                = 27,
        MatLine                 = 28,   // pga register: tp control
        Circuit                 = 29,   // pga register: circuit [ LEASED, SWITCHED ]
        BankRoutingIndex        = 30,   // [ 1-100 ] 100 possible Banks
        User0                   = 31,
        User1                   = 32,
        User2                   = 33,
        User3                   = 34,
        User4                   = 35,
        TransferAppication      = 36,   // [ merchcode | timsup | magstripe | parameters | traka]
        Division                = 37,   // [ 0-99 ] 99=unassigned
        Phone                   = 38,   // 10 digit phone number
        CallUserData            = 39,
        PageImmediately         = 40,   // {TRUE;FALSE} used for equipment failure.
        LanguageCode            = 41,       // {1;2} English = 1, Spanish = 2
        Province                = 42,   // canadian province or US state
        /// <summary>
        /// Equals the column count, 0 through 42 giving 43, and can serve as the expected number of
        /// fields in a row.
        /// </summary>
        Max                     = 43
    };

    /// <summary>
    /// Custom Numbers match Enum values in VPNuggets solution
    /// </summary>
    public enum SeverityLevel
    {
        /// <summary>
        /// The numeric values are shared with another solution, so they must not be renumbered;
        /// higher values are more restrictive.
        /// </summary>
        ERR_NoAction = 0,           // None, just notification
        ERR_Informational = 1,      // continue, but over-ride custom default flag
        ERR_Prohibitive = 2,        // No, but allow over-ride in close proximity 300 seconds by same user
        ERR_Severe = 3              // NO, No over-ride allowed
    }

    /// <summary>
    /// Security SyncEvents for synchronization of key destruction
    /// </summary>
    [FlagsAttribute]
    public enum SyncKeyType
    {
        /// <summary>
        /// The Clear key(s) for the Currrent Hsm or miniWorking key
        /// </summary>
        CREDITBR_CLEARKEYS   = 0x00000000,
        /// <summary>
        /// the HSM KeyEncrytionKey
        /// </summary>
        CREDITBR_HSM         = 0x00010000,
        /// <summary>
        /// the mini Working key
        /// </summary>
        CREDITBR_MWK         = 0x00020000
    }

    /// <summary>
    /// Selects what happens to a connection on a restricted incoming port: either alert only or
    /// deny it.
    /// </summary>
    public enum TCP_RestrictIncomingPortAction_Enum
    {
        Alert = 0,
        Deny = 1
    }

    /// <summary>
    /// Assigns characters to unicode constant strings for easy reference and reduced risk of human transcription
    /// See www.fileformat.info and en.wikipedia.org/wiki/diacritical_mark
    /// </summary>
    public static class UnicodeCharacter
    {
        //The following are characters beyond the Latin-1 range.
        public const char EURO_CURRENCY_CHAR = '€'; //U20AC
        /// <summary>
        /// Each constant is a single UTF-16 code unit, so the source file has to be saved in an
        /// encoding that keeps these characters intact.
        /// </summary>
        public const char DOT_DOT_DOT_CHAR = '…';
        public const char LEFT_SINGLE_QUOTE_CHAR = '‘';
        public const char RIGHT_SINGLE_QUOTE_CHAR = '’';
        public const char LEFT_DOUBLE_QUOTE_CHAR = '“';
        public const char RIGHT_DOUBLE_QUOTE_CHAR = '”'; //u201D
        public const char BULLET_CHAR = '•';
        public const char EN_DASH_CHAR = '–';
        public const char EM_DASH_CHAR = '—';
        public const char TM_CHAR = '™';
        public const char CAP_Y_DOUBLE_DOT_CHAR = 'Ÿ'; //U0178
        
        // BELOW is the Latin-1 range shared with Windows 1252 ( WIN-1252 )        
        // see http://windows.microsoft.com/en-us/windows/code-page-identifiers?tab=tables#1252
        public const char NON_BREAKING_SPACE_CHAR = '\u00A0';
        public const char CENT_SIGN_CHAR = '¢';  //00A2
        public const char POUND_STERLING_CHAR = '£'; //00A3
        public const char COPYRIGHT_CHAR = '©';  // U00A9    btw decimal value = 169
        public const char ASCII_AA_TINY_A_CHAR = 'ª'; //             ( decimal '170' )
        public const char ASCII_B0_DEGREE_SYMBOL_CHAR = '°';      // ( decimal '176' )
        public const char ACUTE_ACCENT_CHAR = '´'; //U00B4         ( decimal '180' )
        public const char MIDDLE_DOT_CHAR = '·'; //U00B7          ( decimal '183' )
        public const char ONE_HALF_FRACTION_CHAR = '½'; //U00BD      ( decimal '189' )
        public const char INVERTED_QUESTION_MARK_CHAR = '¿'; //U00BF ( decimal '191' )
        public const char CAP_A_CIRCUMFLEX_CHAR = 'Â';//U00C2       ( decimal '194' ) 
        public const char CAP_A_TILDE_CHAR = 'Ã';//U00C3           ( decimal '195' ) 
        public const char CAP_E_ACUTE_CHAR = 'É'; //U00C9          ( decimal '201' )
        public const char SMALL_A_GRAVE_CHAR = 'à'; //00E0 
        public const char SMALL_A_ACUTE_CHAR = 'á'; //00E1 
        public const char SMALL_A_CIRCUMFLEX_CHAR = 'â'; //00E2 
        public const char SMALL_C_CEDILLA_CHAR = 'ç'; //00E7 
        public const char SMALL_E_GRAVE_CHAR = 'è';  //00E8
        public const char SMALL_E_ACUTE_CHAR = 'é';  //00E9
        public const char SMALL_E_CIRCUMFLEX_CHAR = 'ê'; //00EA 
        public const char SMALL_I_CIRCUMFLEX_CHAR = 'î'; //00EE 
        public const char SMALL_I_DOUBLE_DOT_CHAR = 'ï'; //00ef
        public const char SMALL_Y_ACUTE_CHAR = 'ý'; //00FD        ( decimal '253' ) 
        public const char SMALL_Y_DOUBLE_DOT_CHAR = 'ÿ'; //00FF  ( decimal '255' )
        // below for testing PC.MessageReceiptPrint.cs
        public const string ASCII_B0_DEGREE_SYMBOL_STRING = "°";         
        public const string ASCII_E9_SMALL_E_ACUTE_STRING = "é";        
        public const string ASCII_FD_SMALL_Y_ACUTE_STRING = "ý"; 
    }
}
