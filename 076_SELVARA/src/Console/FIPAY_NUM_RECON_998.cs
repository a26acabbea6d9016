/*
 * Gives the fields of the 998 reconciliation record fixed int numbers with gaps, plus members such
 * as field_21 at 21 whose names repeat their number. Filler takes 0, so from Vsetfile through
 * Processor_Id each name shared with the 996 layout is one higher here, for example Store at 8
 * against 7. Other_Rate_1 and Other_Rate_2 sit eight higher, at 69 and 70. Max at 73 is one above
 * Orig_Tran_Type at 72.
 */
using System;

namespace SELVARA.Console
{
    public enum FIPAY_NUM_RECON_998 : int
    {
        Filler = 0,
        FIPay_Reconciliation_Record_998 = 1, //998
        Vsetfile = 2,
        Sdate = 3,
        Action_Code = 4,
        Reserved = 5,
        Tender_Type = 6,
        Store = 8,
        Terminal = 9,
        Transaction_Type = 10,
        Card_Type = 12,
        Account_number = 13,
        Transaction = 16,
        Invoice_Number = 17,
        country_code = 18,
        currency_code = 19,
        field_21 = 21,
        field_23 = 23,
        field_25 = 25,
        field_26 = 26,
        field_27 = 27,
        A_R_receipt_number = 34,
        Authorization_Number = 37,
        field_38 = 38,
        Bank_Reconciliation_Processing_ID = 46,
        iPayment = 47,
        field_48 = 48,
        Transaction_Date = 50,
        field_53 = 53,
        Processor_Id = 54,
        Network_Fee = 55,
        Adjustment_Fee = 56,
        Adjustment_Date = 57,
        Adjustment_Reason_Code = 58,
        Adjustment_Reason_Description = 59,
        Reject_Reason_Code = 60,
        Reject_Reason_Description = 61,
        Other_Fee_1 = 62,
        Other_Fee_2 = 63,
        Paper_Check_Funding = 64,
        Reference_Number = 65,
        Discount_Amount = 66,
        Discount_Rate = 67,
        Service_Rate = 68,
        Other_Rate_1 = 69,
        Other_Rate_2 = 70,
        Orig_Tran_Amt = 71,
        Orig_Tran_Type = 72,
        Max = 73
    }
}
