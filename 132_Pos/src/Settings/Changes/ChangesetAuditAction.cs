/*
 * Two changeset audit actions, numbered from 1, so zero is no member.
 */
namespace Pos.Settings.Changes
{
  public enum ChangesetAuditAction : byte
  {
    Create = 1,
    Update = 2
  }
}
