using Pos.Clients;
using Pos.Settings;
using Pos.Settings.Changes.Conversion;
using Pos.Settings.Typing;
using Pos.Utilities;

namespace Pos.Settings.Changes
{
  /// <summary>
  /// Backed by a byte. New is 0, so an unset field reads as a new item, not an edit.
  /// </summary>
  public enum ItemType : byte
  {
    /// <summary>
    /// An item being newly created.
    /// </summary>
    New = 0,
    /// <summary>
    /// An item being edited.
    /// </summary>
    Edit = 1,
    /// <summary>
    /// An item being removed.
    /// </summary>
    Delete = 2,
    /// <summary>
    /// A target item.  Can be either of Scope.Global or Scope.GroupId.
    /// </summary>
    Target = 3
  }
}
