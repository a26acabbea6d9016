/*
 * Flags for value conversion; Date and Time are separate bits and can combine as 3.
 */
using System;

namespace Pos.Settings.Changes
{
  [Flags]
  public enum ValueConverterOptions
  {
    None = 0,
    Date = 1,
    Time = 2
  }
}
