using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;

namespace Syrator.Hardware.PaymentDevice.CoreSdk
{
  /// <summary>
  /// Till settings copied from the POS for a driver; a second class of the same name exists in the
  /// Entities namespace, so check which one a using brings in.
  /// </summary>
  public class RegisterSettingsSdk : IRegisterSettingsSdk
  {
    /// <summary>
    /// Filled from the POS current terminal id as text.
    /// </summary>
    public string TerminalId { get; set; }

    /// <summary>
    /// Register number of the current terminal.
    /// </summary>
    public string RegisterNumber { get; set; }
    /// <summary>
    /// Copy1 text to be printed on a credit draft.
    /// </summary>
    public string Options_Printing_Credit_DraftTextCopy1 { get; set; }
    /// <summary>
    /// Copy2 text to be printed on a credit draft.
    /// </summary>
    public string Options_Printing_Credit_DraftTextCopy2 { get; set; }
    /// <summary>
    /// Copy3 text to be printed on a credit draft.
    /// </summary>
    public string Options_Printing_Credit_DraftTextCopy3 { get; set; }
    /// <summary>
    /// Copy4 text to be printed on a credit draft.
    /// </summary>
    public string Options_Printing_Credit_DraftTextCopy4 { get; set; }
    /// <summary>
    /// When a customer's card is swiped and the credit payment is processed, ceiling settings decides whether cashier is also prompted to verify that the signature on the physical card is the same as the customer. This ceiling also affects when the signature option is available.
    /// If false, ceiling settings is ignored when payment is swiped and immediately charges card without prompting cashier to verify signature.
    /// If true, the ceiling settings will apply and either affect for which amounts the cashier is prompted to verify the signature or ignored if the ceiling is null.
    /// Note: Signature capture requires that the device be attached and supports either digital signing or signature pad.
    /// </summary>
    public bool Options_Payment_CreditCard_ApplyCeilingToSwipedCards { get; set; }
    /// <summary>
    /// When a customer pays using a credit card and entered it using manual input, this setting determines when cashier is prompted to verify that the signature on the physical card is the same as the customer.
    /// Note: Signature capture requires that the device be attached and supports either digital signing or signature pad.
    /// </summary>
    public decimal Options_Payment_CreditCard_SignatureRequiredCeiling { get; set; }
    /// <summary>
    /// The number of receipts you want to print for the Credit draft tender type.
    /// </summary>
    public int Options_Payment_Credit_DraftCopies { get; set; }
  }
}
