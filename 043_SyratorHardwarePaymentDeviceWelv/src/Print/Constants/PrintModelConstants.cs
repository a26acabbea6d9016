/*
 * Key names looked up in a payment result's AdditionalData through GetValue. SubTotal, TipAmount
 * and TotalApprovedAmount are also reused as raw-amount keys in the print model.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Constants
{
    internal class PrintModelConstants
    {
        internal const string CardType = nameof(CardType);
        internal const string PaymentType = nameof(PaymentType);
        internal const string EntryMethod = nameof(EntryMethod);
        /// <summary>
        /// Written out rather than taken from nameof, so the lookup key keeps its underscore:
        /// "App_Label".
        /// </summary>
        internal const string AppLabel = "App_Label";
        internal const string TransactionDate = nameof(TransactionDate);
        internal const string TransactionTime = nameof(TransactionTime);
        internal const string Invoice = nameof(Invoice);
        internal const string ApprovedAmount = nameof(ApprovedAmount);
        internal const string Approval = nameof(Approval);
        internal const string ReferenceNumber = nameof(ReferenceNumber);
        /// <summary>
        /// Evaluates to "AuthorizationCode_Packed", and AccountNumber below to
        /// "AccountNumber_Packed", so lookups use the suffixed names, not the bare ones.
        /// </summary>
        internal const string AuthorizationCode = nameof(AuthorizationCode)+"_Packed";
        internal const string AccountNumber = nameof(AccountNumber) + "_Packed";
        internal const string TipAmount = nameof(TipAmount);
        internal const string TotalApprovedAmount = nameof(TotalApprovedAmount);
        internal const string TipLines = nameof(TipLines);
        internal const string SubTotal = nameof(SubTotal);
        internal const string AID = nameof(AID);
        internal const string TVR = nameof(TVR);
        internal const string TSI = nameof(TSI);
    }
}
