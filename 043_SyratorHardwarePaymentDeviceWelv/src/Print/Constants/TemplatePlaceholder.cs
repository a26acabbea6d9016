/*
 * Names the placeholder tokens used in receipt template text, plus a few fixed label strings. Most
 * constants hold a string identical to their own name, so a token in a template matches the
 * identifier used to look it up. The others are printable text rather than tokens: SURCHARGE, TIP
 * AMOUNT and the ones ending in ": ". Nothing here performs substitution. These constants only fix
 * the exact spellings that templates and code must agree on.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Constants
{
    internal class TemplatePlaceholder
    {
        #region Receipt Placeholders

        /// <summary>
        /// Although these _Key constants sound like labels, their values are token text, unlike
        /// Employee_Key and the other _Key constants further down.
        /// </summary>
        internal const string EntryMethod_Key = "EntryMethod_Key";
        internal const string Date_Key = "Date_Key";
        internal const string Time_Key = "Time_Key";
        internal const string Invoice_Key = "Invoice_Key";
        internal const string TransId_Key = "TransId_Key";
        internal const string BatchNum_Key = "BatchNum_Key";
        internal const string RefNum_Key = "RefNum_Key";
        internal const string ReceiptType_Value_With_Padding = "ReceiptType_Value_With_Padding";
        internal const string CardType_Value = "CardType_Value";
        internal const string EntryMethod_Value = "EntryMethod_Value";
        internal const string AppLabel_Value = "AppLabel_Value";
        internal const string AccountNumber_Value = "AccountNumber_Value";
        internal const string TransactionDate_Value = "TransactionDate_Value";
        internal const string TransactionTime_Value = "TransactionTime_Value";
        internal const string Invoice_Value = "Invoice_Value";
        internal const string ReferenceNum_Value = "ReferenceNum_Value";
        internal const string EmployeeName_Value = "EmployeeName_Value";
        internal const string Currency_Value = "Currency_Value";
        internal const string SubTotal_Value = "SubTotal_Value";
        internal const string Surcharge_Key_Value = "Surcharge_Key_Value";
        internal const string TipAmount_Key_Value = "TipAmount_Key_Value";
        /// <summary>
        /// These two constants are upper-case label text and their values differ from their names.
        /// They sit between tokens but are not tokens themselves.
        /// </summary>
        internal const string Surcharge = "SURCHARGE";
        internal const string TipAmount = "TIP AMOUNT";
        internal const string Tax_Value = "Tax_Value";
        internal const string TotalAmount_Value = "TotalAmount_Value";
        internal const string NonCashAdjustmentAmount_Value = "NonCashAdjustmentAmount_Value";
        internal const string AuthorizedAmount_Value = "AuthorizedAmount_Value";
        internal const string TipLines_Value = "TipLines_Value";
        internal const string TransactionResponseText_Value = "TransactionResponseText_Value";                
        internal const string AID_Value = "AID_Value";
        internal const string TVR_Value = "TVR_Value";        
        internal const string TSI_Value = "TSI_Value";
        /// <summary>
        /// Each of these labels ends in a colon and a space, so a value can be appended straight
        /// after it, for example AID_Key followed by the AID value.
        /// </summary>
        internal const string Employee_Key = "Employee: ";
        internal const string AID_Key = "AID: ";
        internal const string TVR_Key = "TVR: ";
        internal const string TSI_Key = "TSI: ";
        internal const string AppLabel_Key = "APP LABEL: ";
        internal const string ThankYou_Value_With_Padding = "ThankYou_Value_With_Padding";
        internal const string HaveNiceDay_Value_With_Padding = "HaveNiceDay_Value_With_Padding";
        internal const string Header_Value = "Header_Value";
        internal const string PaymentInfo_Value = "PaymentInfo_Value";
        internal const string Footer_Value = "Footer_Value";
        internal const string SuggestedTipPercent_Value = "SuggestedTipPercent_Value";
        /// <summary>
        /// The numbered tip percent tokens (1 to 3) and the unnumbered SuggestedTipPercent_Value
        /// are separate tokens, so each spelling must match exactly in a template.
        /// </summary>
        internal const string SuggestedTipPercent1_Value = "SuggestedTipPercent1_Value"; 
        internal const string SuggestedTipPercent2_Value = "SuggestedTipPercent2_Value"; 
        internal const string SuggestedTipPercent3_Value = "SuggestedTipPercent3_Value"; 

        /// <summary>
        /// Tip1_Value to Tip3_Value are separate tokens that sit next to the three numbered
        /// SuggestedTipPercent tokens.
        /// </summary>
        internal const string Tip1_Value = "Tip1_Value";
        internal const string Tip2_Value = "Tip2_Value";
        internal const string Tip3_Value = "Tip3_Value";

        #endregion Receipt Placeholders
    }
}
