using Pos.Settings;

namespace Pos.UIControls
{
  /// <summary>
  /// Interface to abstract the raising and lowering of a button when it is pressed.
  /// </summary>
  public interface IHasButtonTemplate
  {
    /// <summary>
    /// Gets the button template associated with the item making
    /// having a font.
    /// </summary>
    PanelButtonTemplate ButtonTemplate { get; }
  }
}
