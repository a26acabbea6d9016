using Syrator.Foundation;

namespace Pos.UIControls
{
  /// <summary>
  /// Abstraction to identify an item that has a font
  /// </summary>
  public interface IHasFont
  {
    /// <summary>
    /// Gets the information about the font used by the item having a font.
    /// </summary>
    FontInfo Font { get; }
  }
}
