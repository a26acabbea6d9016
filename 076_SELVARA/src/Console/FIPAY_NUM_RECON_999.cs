/*
 * Numbers the fields of the 999 reconciliation record consecutively, from Filler at 0 to
 * Reserved_amount_numeric_code at 26, with no Max member. No value is written out, so inserting or
 * removing a member shifts every later one.
 */
using System;

namespace SELVARA.Console
{
    public enum FIPAY_NUM_RECON_999 : int
    {
        //FiPay ReconFile Record 999
        Filler = 0,
        FIPay_Reconciliation_Record_,//999
        Store,
        Tender_Type,
        Processing_Date,
        country_code,
        currency_code,
        Processor_Id,
        Bank_Reconciliation_Processing_ID,
        Card_Type,
        Net_Sales_Amount,
        Net_Reject_Amount,
        Chargeback_Adjustment_Amount,
        Discount_Amount,
        Net_Deposit_Amount,
        Monthly_discount_fee,
        Monthly_assessment,
        Deposit_hold_amount,
        Deposit_release_amount,
        Service_fee,
        Adjustment_fee,
        Cost_of_funds_amount,
        Cost_of_funds_alpha_code,
        Cost_of_funds_numeric_code,
        Reserved_amount,
        Reserved_amount_alpha_code,
        Reserved_amount_numeric_code
    }
}
