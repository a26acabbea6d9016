using System;

namespace Pos.Settings.Changes.Apply
{
  /// <summary>
  /// Utility to override the target of an item.  This is necessary on location
  /// changesets that have had their identifiers changed due to initial machine setup.
  /// In these cases, the property values are just primitives and their sizes need
  /// adjusted before trying to apply them to a location.
  /// </summary>
  public interface IItemTargetOverride
  {
    /// <summary>
    /// Attempts to access an override item target
    /// </summary>
    /// <param name="name">the name of the item target to look up</param>
    /// <param name="itemTarget">the item target if found</param>
    /// <param name="type">the associated type of the item if found</param>
    /// <returns>false if not found</returns>
    bool GetItemTarget(string name, out object itemTarget, out Type type);

    /// <summary>
    /// Adds an item target override to the collection.
    /// </summary>
    /// <param name="name">the name of the item target to add</param>
    /// <param name="itemTarget">the item target</param>
    void SetItemTarget(string name, object itemTarget);
  }
}
