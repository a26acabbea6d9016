using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Positions in a refund record. Members are implicit from 0, so inserting or removing one
    /// renumbers every field after it. Max (85) is the field count.
    /// </summary>
    public enum FIPAY_ENUM_REFUND_250 : int
    {
        IxCmd = 0, 							//Command indicator: size-02 It is based on the 791abitmap1   Aq: ABIT OR CONVERT: PRIMARY OR SECONDARY 
        IxMultiLayeredSTAN,					//MultiLayered STAN: size-12 It Provides the multi-layered STAN number
        IxReserved,							//Reserved
        /// <summary>
        /// IxActionCode (3) through IxTransactionType (9) hold the same positions as the same
        /// fields in FIPAY_ENUM. Reordering members above them breaks that match.
        /// </summary>
        IxActionCode,						//Action Code: size-02 It Provides the Action code like approved/ declined/ error
        IxTimeOut,							// Time out: size-01  It Provides the time interval after which the transactions will timed out
        IxDebitCredit,						//Debit or Credit(IxOptions)
        IxTermid,							// Terminal id: size-10 It Provides the terminal identification number given by the bank for authentication purpose
        IxStoreNumber,						//Store Number: size-05 It provides the store identification number on mall if multiple applications are running 
        IxTerminalNumber,					//Terminal Number: size-02 It Provides the terminal identification number given by the bank for authentication purpose
        IxTransactionType,					//Transaction Type: size-03 It Provides the type of the transaction like Debit/Credit/Cheque/etc.
        /// <summary>
        /// The number in each IxReserved_NN name is one above its value: IxReserved_11 is 10 and
        /// IxReserved_59 is 58. Go by the member, not by the suffix.
        /// </summary>
        IxReserved_11,						//Reserved
        IxReserved_12,						//Reserved
        IxReserved_13,						//Reserved
        IxReserved_14,						//Reserved
        IxReserved_15,						//Reserved
        /// <summary>
        /// Value 15, the same position as IxAmount in FIPAY_ENUM.
        /// </summary>
        IxTransactionAmount,				//Transaction Amount: size-08 It Provides the amount of the transaction
        IxTransactionSubTypeCode,			//Transaction Sub Type Code: size-02 It Provides the sub type code of the transaction like Purchase/Withdrawal/etc.
        IxExceptionCode,					//Exception code: size-02 It Provides the type of the exception code if sale refused
        IxCashBackAmount,					//Cashback Amount: size-08 It Provides the amount of the cashback
        IxTenderType,						//Tender Type: size-10 It Provides the tender type
        IxReserved_21,						//Reserved 
        IxSystemTraceNumber,				//System Trace Number: size-06 It Provides the STAN number which is unique for every transaction and where the response will be matched with this number
        IxReserved_23,						//Reserved
        IxPersonnelNumber,					//Personnel Number / Person ID: size-10 It Provides the number assigned to the person doing the transaction
        IxReferenceNumber,					//Reference Number: size-25 It Provides the reference number of the transactions
        IxTotalRefundAmount,				//Total Refund Amount: size-08 It Provides the amount to be refunded for the particular transaction
        IxDepartmentNumber,					//Department Nunber: size-06 It Provides the department in the store on which transaction has taken place
        IxClassNumber,						//Class Number: size-03 It Provides machine based number referred in hardware
        IxItemNumber,						//Item Number The item to be returned that needs to be depicted from the database
        IxItemQuantityValue,				//Item quantity value The item quantity value for the store record
        IxItemUnitPrice,					//Item Unit Price The Unit of the item to be refunded
        IxLineNumber,						//Line number: size-02 The number of the line item 
        IxOriginalStoreNumber,				//Original Store Number The original store to be referenced
        IxOriginalTerminalID,				//Original Terminal ID: size-10 It Provides Terminal identification number given by the bank for authentication purpose
        IxOriginalTransactionNumber,		//Original Transaction Number: size-02 The number referenced to when the transaction was initially taken place
        IxOriginalDate,						//Original Date of the transaction: size-02 It Provides the date of the original transactions
        IxOriginalTransactionType,			//Original Transaction Type: size-02 It Provides the type of the original transcation
        IxOriginalInputValue,				//Original Input Value: size-02 It Provides the Original Input values for the transaction required if fallback option is active
        IxOriginalPurchaseCode,				//Original Purchase Code: size-09 It Provides the original purchase code generated for the transaction which is unique for the transaction
        IxCustomerID,						//Customer ID: size-34 The primary keey used to search against 
        IxCustomerIDType,					//Customer ID Type: size-2 What the customer ID is in reference
        IxStateCode,						//State Code: size-2 The two charater code for the state that the transcation took place
        IxCustomerIDValidationIndicator,	//Customer ID Validation Indicator 0- Not Validated 1- Validated
        IxReserved_44,						//Reserved
        IxReserved_45,						//Reserved
        IxReserved_46,						//Reserved
        IxReserved_47,						//Reserved
        IxRTSSTAN,							//Returned Transaction Service STAN number Reserved for RTS
        IxReserved_49,						//Reserved
        /// <summary>
        /// IxCurrentDate (49) and IxCurrentTime (50) line up with IxDate and IxTime in FIPAY_ENUM.
        /// </summary>
        IxCurrentDate,
        IxCurrentTime,
        IxReserved_52,
        IxResponseCode,						//Response Code: size-02 I t provides the response code based on the connectivity of servers and other issues
        /// <summary>
        /// Value 53, matching IxBankNodeID in FIPAY_ENUM.
        /// </summary>
        IxIxBankNodeID,						//IxBankNode ID: size-40 It Provides the Bank node ID to which the transaction needs to be taken care
        IxReserved_55,						//Reserved for record count
        IxReserved_56,						//Reserved
        IxReserved_57,						//Reserved
        IxReserved_58,						//Reserved
        IxReserved_59,						//Reserved
        IxTax,								//Tax: size-8 It Provides the amount of tax is added to the amt given in the 01 request
        IxReferenceStatusCode,				//Reference Status Code (0 - Validated, 1 - Alerted (If match is found on warning list))
        IxValidationCode,					//Validation Code (0 - Found, 1 - Not Found, 2 - License Match N/A, 3 - Added)
        IxReasonCode,						//Reason Code (Indicating reason for refusal) - not needed for MC
        IxResponseText,						//Response Text (Indicating reason for refusal) - not needed for MC
        IxReasonText,						//Reason Text (Explanation of refusal reason) - not needed for MC
        IxMessageCode,						//Message Code (Extra text to be printed on receipt)
        IxItemDiscountLine,					//Item Discount Line
        IxItemDiscountType,					//Item Discount Type
        IxItemDiscountAmount,				//Item Discount Amount
        IxItemDiscountPercentage,			//Item Discount Percentage
        IxItemDiscountID,					//Item Discount ID
        IxTaxGroupID,						//Tax Group ID
        /// <summary>
        /// IxTenderField1 to IxTenderField13 run from 72 to 84.
        /// </summary>
        IxTenderField1,						//Tender field 1 The filler/ entered value
        IxTenderField2,						//Tender field 2 The filler/ entered value
        IxTenderField3,						//Tender field 3 The filler/ entered value	
        IxTenderField4,						//Tender field 4 The filler/ entered value
        IxTenderField5,						//Tender field 5 The filler/ entered value
        IxTenderField6,						//Tender field 6 The filler/ entered value
        IxTenderField7,						//Tender field 7 The filler/ entered value
        IxTenderField8,						//Tender field 8 The filler/ entered value
        IxTenderField9,						//Tender field 9 The filler/ entered value
        IxTenderField10,					//Tender field 10 The filler/ entered value
        IxTenderField11,
        IxTenderField12,
        IxTenderField13,
        Max									//Max field
    }
}
