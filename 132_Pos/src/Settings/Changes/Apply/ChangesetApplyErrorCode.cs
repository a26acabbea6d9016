namespace Pos.Settings.Changes.Apply
{
  /// <summary>
  /// Only Duplicate is explicit. The rest follow as 1-4 (TargetNotFound is 4), and inserting a
  /// member shifts every later value.
  /// </summary>
  public enum ChangesetApplyErrorCode : byte
  {
    /// <summary>
    /// Could not add an item because it already exists
    /// </summary>
    Duplicate = 0,

    /// <summary>
    /// Invalid operation ex: cannot edit an item in a list.  Should be a collection instead.
    /// </summary>
    InvalidOperation,

    /// <summary>
    /// An item with the specified key was not found.
    /// </summary>
    ItemNotFound,

    /// <summary>
    /// The specified property name was not found on the specified object.
    /// </summary>
    PropertyNotFound,

    /// <summary>
    /// The specified item target was not found.
    /// </summary>
    TargetNotFound
  }
}
