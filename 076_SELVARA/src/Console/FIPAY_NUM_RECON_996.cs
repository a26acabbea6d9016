/*
 * Gives the fields of the 996 reconciliation record fixed int numbers that leave gaps. For
 * example, 6 has no member between Tender_Type at 5 and Store at 7, and 19 to 32 have none before
 * A_R_receipt_number at 33. The numbers are therefore not a count of members; Max at 65 is one
 * above the last field, Chargeback_numeric_code at 64.
 */
using System;

namespace SELVARA.Console
{
    public enum FIPAY_NUM_RECON_996 : int
    {
        FiPay_Reconciliation_Record_996 = 0, //1 996
        Vsetfile = 1,
        Sdate = 2,
        Action_Code = 3,
        Reserved = 4,
        Tender_Type = 5,
        Store = 7,
        Terminal = 8,
        Transaction_Type = 9,
        Account_number = 12,
        Original_Trans_Amount = 15,
        Invoice_Number = 16,
        country_code = 17,
        currency_code = 18,
        A_R_receipt_number = 33,
        Authorization_Number = 36,
        Bank_Reconciliation_Processing_ID = 45,
        iPayment_batch_number = 46,
        Original_Transaction_Date = 49,
        Processor_Id = 53,
        MasterCard_no_auth_fee = 54,
        Chargeback_Rate = 55,
        Chargeback_Amount = 56,
        Chargeback_Action_Code = 57,//Chargeback Action Code 9 numeric
        Chargeback_Action_Code_Date = 58, //chargeback action code date 10 (YYYY/MM/DD) year/month/day
        Chargeback_Reference_Number = 59,
        Retrieval_Reference_Number = 60,
        Other_Rate_1 = 61,
        Other_Rate_2 = 62,
        Chargeback_alpha_code = 63,
        Chargeback_numeric_code = 64,
        Max = 65
    }
}
