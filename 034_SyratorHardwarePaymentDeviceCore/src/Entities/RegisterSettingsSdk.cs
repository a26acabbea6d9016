/*
 * Plain settable snapshot of register identity and credit-card options, exposed through
 * IRegisterSettingsSdk so it can sit inside SettingsSdk next to the device JSON.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Entities
{
  public class RegisterSettingsSdk : IRegisterSettingsSdk
  {
    public string TerminalId { get; set; }
    public string RegisterNumber { get; set; }
    /// <summary>
    /// Count of credit drafts to print; it is a separate value from the four copy texts below, and
    /// nothing here checks that they agree.
    /// </summary>
    public int Options_Payment_Credit_DraftCopies { get; set; }
    public string Options_Printing_Credit_DraftTextCopy1 { get; set; }
    public string Options_Printing_Credit_DraftTextCopy2 { get; set; }
    public string Options_Printing_Credit_DraftTextCopy3 { get; set; }
    public string Options_Printing_Credit_DraftTextCopy4 { get; set; }
    public bool Options_Payment_CreditCard_ApplyCeilingToSwipedCards { get; set; }
    /// <summary>
    /// A decimal amount threshold; this class stores it as given and applies no range or sign
    /// check.
    /// </summary>
    public decimal Options_Payment_CreditCard_SignatureRequiredCeiling { get; set; }
  }
}
