using System;

namespace Pos.Settings.Changes.Apply
{
  /// <summary>
  /// Options to PropertyInfo attribute that influence how the property is interpretted.
  /// </summary>
  [Flags]
  internal enum PropertyInfoOptions
  {
    /// <summary>
    /// These values match ValueConverterOptions bit for bit: Date is 1 and Time is 2.
    /// </summary>
    None = 0, 
    Date = 1,
    Time = 2
  }
}
