namespace Pos.Settings.Layout.Buttons.Parameters
{
  /// <summary>
  /// The direction that the item's size should be changed.
  /// </summary>
  public enum ChangeItemSizeDirection
  {
    /// <summary>
    /// Move the item size down by one.
    /// </summary>
    Down,

    /// <summary>
    /// Move the item size up by one.
    /// </summary>
    Up,

    /// <summary>
    /// Move the item size to the maximum permitted value and/or cycle.
    /// </summary>
    Max
  }
}
