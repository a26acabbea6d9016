/*
 * Per-register settings. They hold terminal and register identifiers, a credit draft copy count
 * with four fixed draft text slots, and a signature-required ceiling amount with a flag for
 * applying it to swiped cards.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces
{
    public interface IRegisterSettingsSdk
    {
        string TerminalId { get; set; }
        string RegisterNumber { get; set; }
        int Options_Payment_Credit_DraftCopies { get; set; }
        string Options_Printing_Credit_DraftTextCopy1 { get; set; }
        string Options_Printing_Credit_DraftTextCopy2 { get; set; }
        string Options_Printing_Credit_DraftTextCopy3 { get; set; }
        string Options_Printing_Credit_DraftTextCopy4 { get; set; }
        bool Options_Payment_CreditCard_ApplyCeilingToSwipedCards { get; set; }
        decimal Options_Payment_CreditCard_SignatureRequiredCeiling { get; set; }
    }
}
