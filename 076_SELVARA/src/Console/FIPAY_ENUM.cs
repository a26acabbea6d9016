/*
 * Defines named int constants for transaction data items in two ranges. The Ix-prefixed members
 * cover 0 to 137, and IxMAXVALUES caps them at 138. The members after it are written as
 * IxMAXVALUES plus an offset, from tran_amount at 139 to partial_void_amt at 267. Three literal
 * values follow at 300, 301 and 499, and MaxInternalFields at 500 sits above all of them. Because
 * the offset members are computed from IxMAXVALUES, changing that one value moves every one of
 * them while the literals stay fixed, so the two ranges can run into each other.
 */
using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Backed by int, so a cast converts both ways: (int)FIPAY_ENUM.IxAmount is 15 and
    /// (FIPAY_ENUM)15 is IxAmount. A cast from an int that no member holds, such as 268, still
    /// compiles and gives an unnamed value.
    /// </summary>
    public enum FIPAY_ENUM : int
    {
        /* IX things required my msr */
        IxCmd = 0,
        /// <summary>
        /// A member without an initializer is the previous one plus one, so this is 1 and the run
        /// reaches IxOperator at 23, matching the numbered trailing comments.
        /// </summary>
        IxDebitInterfaceIdentification,
        IxCreditInterfaceIdentification,/*2*/
        IxActionCode,
        IxTimeOut,/*4*/
        IxDebitCredit,
        IxTermid,/*6*/
        IxStoreNumber,
        IxTerminalNumber,
        IxTranType,
        IxForceOnline,/*10*/
        IxCardType,
        IxAccount,/*12*/
        IxExpDate,
        IxSwipe,/* swipe type  Debit, Credit, None*/
        IxAmount,/*15*/
        IxInvoice,
        IxTranLanguage,/*17*/
        IxForceAuthCode,
        IxOrgAmount,/*19*/
        IxOptions,
        IxBankUserData,
        IxPinPadID,
        IxOperator,/*23*/
        /// <summary>
        /// Values are written out from here on. Adding a member anywhere in the unnumbered run
        /// above would make IxOperator 24, equal to IxIssueNumber, with no compiler error.
        /// </summary>
        IxIssueNumber = 24,
        IxMgrOverrideID = 25,
        IxChequeType = 26,
        IxChequeProvince = 27,
        IxChequeDriverLic = 28,
        IxChequeDateofBirth = 29,
        IxMailOrderAVSData = 30,
        IxStoreAddress = 31,
        IxStoreAddress1 = 32,
        IxPosEchoField = 33,
        IxStoreAddress3 = 34,
        IxSpdhCode = 35,
        IxAuthCode = 36,
        IxReceiptDisplay = 37,
        IxCrMerchant = 38,
        IxDbMerchant = 39,
        IxDefaultTimeout = 40,
        IxDraftCapture = 41,
        IxRetCode = 42,
        IxPS2000 = 43,
        IxRefNumber = 44,
        IxSeqNumber = 45,
        IxBatchNumber = 46,
        IxPostingDate = 47,
        IxLanguage = 48,
        IxDate = 49,
        IxTime = 50,
        IxDepositData = 51,
        IxIsoResp = 52,
        IxBankNodeID = 53,
        IxAuthResponseTime = 54,
        IxProductInfo = 55,
        IxDebitComLink = 56,
        IxOriginId = 57,
        /// <summary>
        /// This and IxOriginId both equal 57, so they are one value: a switch cannot hold a
        /// separate case for each, and converting 57 back to a name can give either.
        /// </summary>
        IxDebitComBaudRate = 57,
        IxDebitAccount = 58,
        IxPinPadDisplay = 59,
        IxAdditionalMesg = 60,
        IxPhone = 61,
        IxResponseTimeMilliSeconds = 62,
        IxResponseDateTimeMilli = 63,
        IxHostApplication = 64,
        IxSSTInquiry = 65,
        IxChequeDetails = 66,
        IxChequeDataType = 67,
        IxChequeDataElem = 68,
        IxDatapacAddress = 69,
        IxPrimeCreditTermid = 70,
        IxPrimeDebitTermid = 71,
        IxSecCreditTermid = 72,
        IxSecDebitTermid = 73,
        IxBankDepositData = 74,
        IxMaxTry = 75,
        IxCurrentTry = 76,
        IxConnected = 77,
        IxMatchTran = 78,
        IxNeedsReversal = 79,
        IxACKMessage = 80,
        IxPrnFile = 81,
        IxIsVoided = 82,
        IxIsVoid = 83,
        IxPinBlock = 84,
        IxMACField = 85,
        IxTranTypeDec = 86,
        IxDispTranType = 87,
        IxIsSAFable = 88,
        IxDefCreditSupervisorID = 89,
        IxDefDebitSupervisorID = 90,
        IxDefCreditSupervisorPwd = 91,
        IxDefDebitSupervisorPwd = 92,
        IxSuperPinBlock = 93,
        //When reversing a Manager Override this data is retaken from the TotalsFile to construct a reversal,
        //thus ths data must exist in the TotalsFile or reversal will fail and the next transaction time out 
        IxClerkNumber = 94,
        IxFunctionCode = 95,
        IxDocNumber = 96,
        IxAuthFlag = 97,
        IxTenderCode = 98,
        IxTenderType = 99,
        IxAdjustmentType = 100,
        IxLineItems = 101,
        IxClerk = 102,
        IxEmployee = 103,
        IxFees = 104,
        IxTotal = 105,

        //Exteneded and couopon
        IxExtAmt = 106,
        IxQuantity = 107,
        IxTaxCertNumber = 108,
        IxTaxAmount = 109,
        IxSalesPersonNo = 110,
        IxDepartment = 111,
        IxSku = 112,
        IxClearMkdnAmt = 113,
        IxPromoMkdnAmt = 114,
        IxEmplDiscount = 115,
        IxMiscType = 116,
        IxIrecord =  117,

        /// <summary>
        /// The spares fill 118 to 137 apart from IxReceiptDisplayEx at 127. Giving a new item a
        /// spare's value leaves IxMAXVALUES unchanged, along with every member computed from it.
        /// </summary>
        IxSpare01 = 118,
        IxSpare02 = 119,
        IxSpare03 = 120,
        IxSpare04 = 121,

        IxSpare05 = 122,
        IxSpare06 = 123,
        IxSpare07 = 124,

        IxSpare08 = 125,
        IxSpare09 = 126,
        IxReceiptDisplayEx = 127,

        IxSpare11 = 128,
        IxSpare12 = 129,
        IxSpare13 = 130,
        IxSpare14 = 131,
        IxSpare15 = 132,
        IxSpare16 = 133,
        IxSpare17 = 134,
        IxSpare18 = 135,
        IxSpare19 = 136,
        IxSpare20 = 137,

        /// <summary>
        /// Every value from 0 to 137 has at least one member, so 138 is one past the last Ix item.
        /// It is also the base for the members below, and changing it moves each of them by the
        /// same amount.
        /// </summary>
        IxMAXVALUES = 138,

        //-- Platform Starts where External Ix's end
        //-- these are built internal only
        /*-----Internal values-------*/
        tran_amount =   IxMAXVALUES + 1,/*IxAmount*/
        /// <summary>
        /// Each offset is added to IxMAXVALUES, so tran_amount is 139, this is 140 and track2 is
        /// 141; no member besides IxMAXVALUES holds 138.
        /// </summary>
        track1 = IxMAXVALUES + 2,
        track2 = IxMAXVALUES + 3,
        Expiry_Calculated = IxMAXVALUES + 4,
        lc_debitcredit = IxMAXVALUES + 5,
        lc_trantype = IxMAXVALUES + 6,
        lc_ixoptions = IxMAXVALUES + 7,
        strStan = IxMAXVALUES + 8,
        stan = IxMAXVALUES + 9,
        store_nodeid = IxMAXVALUES + 10,
        source_rts = IxMAXVALUES + 11,

        /// <summary>
        /// This is 150 (138 + 12), a different value from IxNeedsReversal at 79.
        /// </summary>
        needs_reversal = IxMAXVALUES + 12,
        data_required_by_bank = IxMAXVALUES + 13,
        transaction_date = IxMAXVALUES + 14,
        tran_resp_time = IxMAXVALUES + 15,
        tran_sent_time = IxMAXVALUES + 16,

        bank_family = IxMAXVALUES + 17,
        link_down = IxMAXVALUES + 18, /* Return CMD to terminal when LINK is down when boolean */

        merchantvars_cardtype = IxMAXVALUES + 19,
        ctype = IxMAXVALUES + 20,

        merchant_id = IxMAXVALUES + 21,
        basemerchant_id = IxMAXVALUES + 22,

        WhichBankIxCardType = IxMAXVALUES + 23,
        kiosk_transaction = IxMAXVALUES + 24,
        internet_transaction = IxMAXVALUES + 25,
        is_avs = IxMAXVALUES + 26,
        is_moto = IxMAXVALUES + 27,

        avs = IxMAXVALUES + 28,
        avsstreet = IxMAXVALUES + 29,
        avs_bank_response = IxMAXVALUES + 30,
        avszip = IxMAXVALUES + 31,
        avsapt = IxMAXVALUES + 32,
        avs_only = IxMAXVALUES + 33, /* If we are just doing AVS */
        avs_response_data = IxMAXVALUES + 34,

        cvv2 = IxMAXVALUES + 35,
        cvv_bank_response = IxMAXVALUES + 36,

        statecode = IxMAXVALUES + 37,
        ctycode = IxMAXVALUES + 38,
        zipcode = IxMAXVALUES + 39,
        siccode = IxMAXVALUES + 40,
        prodinfo = IxMAXVALUES + 41,

        cashback = IxMAXVALUES + 42,
        ps2000_auth_source_bank_response = IxMAXVALUES + 43,
        ps2000_auth_id_bank_response = IxMAXVALUES + 44,
        ps2000_response_data = IxMAXVALUES + 45,
        debit_surcharge_bank_response = IxMAXVALUES + 46,
        ECI_secure_data = IxMAXVALUES + 47,

        account_num = IxMAXVALUES + 48,
        orig_auth_resp_id = IxMAXVALUES + 49,
        tran_force = IxMAXVALUES + 50,
        check_data = IxMAXVALUES + 51,
        NewAccountNum_bank_response = IxMAXVALUES + 52,
        CashBackAmount_bank_response = IxMAXVALUES + 53,
        BalanceOnCard_bank_response = IxMAXVALUES + 54,
        RemainTender_bank_response = IxMAXVALUES + 55,

        Fipcred_Stan = IxMAXVALUES + 56,

        Fipcred_Internal_Action_Code = IxMAXVALUES + 57,

        Revtran_Stan = IxMAXVALUES + 58,
        isReversal_Transaction = IxMAXVALUES + 59,
        /*
         * If the original tran already included the PINblock, 
         * only the reversal should include the PINblock (one reversal attempt should suffice in all cases)
         */
        AskRemoteFor901Ack = IxMAXVALUES + 60,

        isrevtran = IxMAXVALUES + 61,

        original_stan_number = IxMAXVALUES + 62,

        is_wrongseq = IxMAXVALUES + 63,

        /*1.4U for AJBnetII Paper logging. */
        is_ajbrev = IxMAXVALUES + 64,
        ajbrev_data = IxMAXVALUES + 65,

        /* Partial approval: flags the incoming transaction as partially approved */
        isPartiallyApproved = IxMAXVALUES + 66,

		/* New field for Debitcard response processing for Multi-network cards */
		approved_amount		= IxMAXVALUES + 67,

		/* New field for Giftcard response processing for Multi-network cards */
		remaining_balance	= IxMAXVALUES + 68,

		bankdown_message	= IxMAXVALUES + 69,

        card_type_time_out = IxMAXVALUES + 70,

        reversal_source_bank_node = IxMAXVALUES + 71,

        send_request_indicator = IxMAXVALUES + 72,

        store_node_division = IxMAXVALUES + 73,
        store_node_loadpool = IxMAXVALUES + 74,
        store_node_mat_line = IxMAXVALUES + 75,
        store_node_branch_groups = IxMAXVALUES + 76,

        send_901_ACK_To_Auth = IxMAXVALUES + 77,

        /*Identify truncated or errored off PIN pads like PS200 vs PS2000 else we can't process properly*/
        sub_card_type = IxMAXVALUES + 78,

        received_901_from_POS_as_Ack = IxMAXVALUES + 79,

        TelePhone_Authorized = IxMAXVALUES + 80,

        Institution_ID = IxMAXVALUES + 81,

		card_level_data = IxMAXVALUES + 82,

		Emv_Fields	= IxMAXVALUES + 83,
		DUKPT_PinBlock = IxMAXVALUES + 84,	/* Generating PinBlock value against DUKPT Key*/
		DUKPT_Key = IxMAXVALUES + 85,	/* Generating PinBlock value against DUKPT Key*/

		merchant_name = IxMAXVALUES + 86,

		Loyalty_Term_Id = IxMAXVALUES + 87,

		Reversal_Retry_Limit = IxMAXVALUES + 88,

		QuickCredHashRequest = IxMAXVALUES + 89,
		Region_Code = IxMAXVALUES + 90,

        is_virtual_pos = IxMAXVALUES + 91,

		chain_Id = IxMAXVALUES + 92,

		city_name       = IxMAXVALUES + 93,
        merch_address   = IxMAXVALUES + 94,
		is_emv			= IxMAXVALUES + 95,
		is_swiped		= IxMAXVALUES + 96,
		currency_code	= IxMAXVALUES + 97,

		Voucher_Number = IxMAXVALUES + 98,

		//EMV Options Processing
		Processing_Option_1 = IxMAXVALUES + 99,
		/// <summary>
		/// Processing_Option_1 to Processing_Option_5 hold the run 237 to 241 (138 + 99 to 138 +
		/// 103).
		/// </summary>
		Processing_Option_2 = IxMAXVALUES + 100,
		Processing_Option_3 = IxMAXVALUES + 101,
		Processing_Option_4 = IxMAXVALUES +102,
		Processing_Option_5 = IxMAXVALUES +103,
		is_ivr				= IxMAXVALUES +104,
		is_liveagent		= IxMAXVALUES +105,

		is_telephone_order	= IxMAXVALUES +106,
		is_Check_IdFree		= IxMAXVALUES +107,

		statename			= IxMAXVALUES +108,

		country_name		= IxMAXVALUES +109,

		QuickCredStoreResponse = IxMAXVALUES + 110,

		pinpad_number		= IxMAXVALUES + 111,

		reversal_response_code = IxMAXVALUES + 112,
		org_card_type_time_out = IxMAXVALUES + 113,

		Routing_Indicator	    =   IxMAXVALUES + 114,
		HSM_Processing_State	=   IxMAXVALUES + 115,
		HSM_EncryptedDataBlock	=   IxMAXVALUES + 116,

		revstan_stan_number		=	IxMAXVALUES + 117,

		original_register		=	IxMAXVALUES + 118,

		HSM_NodeName			=	IxMAXVALUES + 119,

        /// <summary>
        /// avs_lastname to avs_email hold 258 to 263, apart from the earlier avs to
        /// avs_response_data run at 166 to 172.
        /// </summary>
        avs_lastname    =   IxMAXVALUES + 120,
        avs_firstname   =   IxMAXVALUES + 121,
        avs_city        =   IxMAXVALUES + 122,
        avs_state       =   IxMAXVALUES + 123,
        avs_country     =   IxMAXVALUES + 124,
        avs_email       =   IxMAXVALUES + 125,

        combo_card = IxMAXVALUES + 126,

        original_trantime = IxMAXVALUES + 127,

        steerage = IxMAXVALUES + 128,

        /* Handles Partial Void process. */
        partial_void_amt = IxMAXVALUES + 129,

        /// <summary>
        /// A literal, not an offset, so it stays 300 whatever IxMAXVALUES is. partial_void_amt is
        /// 138 + 129 = 267, leaving 268 to 299 free. A new member at offset 162 would equal this
        /// value, and so would partial_void_amt if IxMAXVALUES were raised by 33.
        /// </summary>
        pos_validate_discount = 300,
        pos_force_tender = 301,

        /// <summary>
        /// No member holds a value from 302 to 498.
        /// </summary>
        ext_data = 499, /* Extended Data only used if the request says so */

        /// <summary>
        /// One above ext_data at 499, the highest other member, so every other value is below 500.
        /// </summary>
        MaxInternalFields = 500
    }
}
