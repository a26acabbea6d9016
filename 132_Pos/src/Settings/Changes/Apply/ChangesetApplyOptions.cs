using Pos.Security;
using System;

namespace Pos.Settings.Changes.Apply
{
  /// <summary>
  /// Combines together any options that should be used when applying a changeset
  /// </summary>
  [Flags]
  public enum ChangesetApplyOptions : byte
  {
    /// <summary>
    /// No options should be used
    /// </summary>
    None = 0,

    /// <summary>
    /// Items that fail to apply successfully should skipped and will not
    /// cause an exception to be thrown.
    /// </summary>
    SkipErroredItems = 1,

    /// <summary>
    /// Attempts to run all service validations instead of immediately
    /// halting on a validation error.
    /// </summary>
    RunAllServiceValidations = 2,
    Lexicographical = 4,
    TriggerSettingsChanged = 8,
  }
}
