/*
 * Builds the SettingsSdk handed to payment devices. It copies the current terminal's number and id
 * and several credit-card printing and payment options from the client interface into a
 * RegisterSettingsSdk. It then pairs that object with the device settings JSON string.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using Pos.Clients;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Helpers
{
  public class SettingsHelperSdk
  {
    /// <summary>
    /// Set once in the constructor, so later changes to the client's settings are not seen through
    /// this object.
    /// </summary>
    public SettingsSdk Settings { get; }

    public SettingsHelperSdk(IClientInterface clientInterface, string integrationSettingsJson)
    {
      // RegisterNumber becomes an empty string when there is no current terminal.
      // CurrentTerminalId and the Settings.Options chain are read with no null checks.
      var integrationSettingsSdk = new RegisterSettingsSdk()
      {
        RegisterNumber = clientInterface.CurrentTerminal?.Number.ToString() ?? string.Empty,
        TerminalId = clientInterface.CurrentTerminalId.ToString(),
        Options_Payment_CreditCard_ApplyCeilingToSwipedCards = clientInterface.Settings.Options.Payment.CreditCard.ApplyCeilingToSwipedCards,
        Options_Payment_CreditCard_SignatureRequiredCeiling = clientInterface.Settings.Options.Payment.CreditCard.SignatureRequiredCeiling,
        Options_Payment_Credit_DraftCopies = clientInterface.Settings.Options.Printing.Credit.DraftCopies,
        Options_Printing_Credit_DraftTextCopy1 = clientInterface.Settings.Options.Printing.Credit.DraftTextCopy1,
        Options_Printing_Credit_DraftTextCopy2 = clientInterface.Settings.Options.Printing.Credit.DraftTextCopy2,
        Options_Printing_Credit_DraftTextCopy3 = clientInterface.Settings.Options.Printing.Credit.DraftTextCopy3,
        Options_Printing_Credit_DraftTextCopy4 = clientInterface.Settings.Options.Printing.Credit.DraftTextCopy4
      };

      // The JSON string is passed through as given; nothing here parses or validates it.
      Settings = new SettingsSdk(integrationSettingsSdk, integrationSettingsJson);
    }
  }
}
