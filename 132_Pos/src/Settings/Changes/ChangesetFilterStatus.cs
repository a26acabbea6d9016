/*
 * Status flags for filtering changesets; All combines the three bits into 0x07.
 */
using Syrator.Foundation;
using Pos.Security;
using System;

namespace Pos.Settings.Changes
{
  [Flags]
  public enum ChangesetFilterStatus : Byte
  {
    Saved = 0x01,
    Published = 0x02,
    Deleted = 0x04,
    All = Saved | Published | Deleted
  }
}
