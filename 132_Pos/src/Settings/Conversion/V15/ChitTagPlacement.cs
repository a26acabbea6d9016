namespace Pos.Settings.Conversion.V15
{
  // Known as VisibleTagPlacement in BMS
  public enum ChitTagPlacement : byte
  {
    /// <summary>
    /// Values are implicit, 0 to 3, so reordering members changes their numbers.
    /// </summary>
    None,
    Top,
    Bottom,
    Both
  }
}
