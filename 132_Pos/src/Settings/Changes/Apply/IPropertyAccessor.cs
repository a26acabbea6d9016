namespace Pos.Settings.Changes.Apply
{
  /// <summary>
  /// An interface wraps the Get/Set value of an object so that other
  /// operations don't need to have Reflection implementations themselves.
  /// </summary>
  public interface IPropertyAccessor
  {
    /// <summary>
    /// Attempts to get the value of a property.
    /// </summary>
    /// <param name="name">the name of the property value.</param>
    /// <param name="value">out the value of the property if accessed successfully.</param>
    bool GetValue(string name, out string value);

    /// <summary>
    /// Attempts to set the value of a property.
    /// </summary>
    /// <param name="name">the name of the property.</param>
    /// <param name="value">the value of the property.</param>
    /// <returns>false if the value could not be set.</returns>
    bool SetValue(string name, string value);
  }
}
