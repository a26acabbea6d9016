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

    /// <summary>
    /// The items under each target are applied in lexicographical (ordinal) order of their
    /// target names instead of the order they are written in; items that name no target (new,
    /// edited and deleted records) keep their order and come first.
    /// </summary>
    Lexicographical = 4,

    /// <summary>
    /// The set-property behavior of the settings objects that are changed (their change tracking)
    /// sees the values the changeset sets; without this option it is detached while they are set.
    /// </summary>
    TriggerSettingsChanged = 8,
  }
}
