namespace Pos.Settings.Changes.Apply
{
  /// <summary>
  /// An enumerated list of basic value types.  Used when manipulating lists.
  /// </summary>
  internal enum TargetClass
  {
    /// <summary>
    /// None indicates that the value type was not set.
    /// </summary>
    None = 0,
    /// <summary>
    /// Dictionary indicates that the value references a Dictionary object.
    /// </summary>
    Dictionary = 1,
    /// <summary>
    /// List indicates that the value references a List object.
    /// </summary>
    List = 2,
    /// <summary>
    /// Object indicates that the value references an Object
    /// </summary>
    Object = 3,
    /// <summary>
    /// Primitive indicates that the value references a primitive object type.
    /// </summary>
    Primitive = 4
  }

}
