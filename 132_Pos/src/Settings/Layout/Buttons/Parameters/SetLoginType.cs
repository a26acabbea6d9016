using Pos.Settings.Layout.Buttons;

namespace Pos.Settings.Layout.Buttons.Parameters
{
  /// <summary>
  /// Login types
  /// </summary>
  public enum SetLoginType : byte
  {
    /// <summary>
    /// Ask the user for their identifier before requiring that both the card/finger print/pin
    /// are required for login. Thus do not allow quick logon.
    /// </summary>
    Prompt = 0,

    /// <summary>
    /// Require that the login be done using a card or end nor more method of operation then
    /// the card reader
    /// </summary>
    Card,

    /// <summary>
    /// Login due to the fact that the user has a fingerprint mac
    /// </summary>
    Fingerprint,

    /// <summary>
    /// Require that the operator enter a PIN number for access.
    /// </summary>
    Pin
  }
}
