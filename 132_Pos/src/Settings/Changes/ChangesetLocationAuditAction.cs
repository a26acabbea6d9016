/*
 * Location audit actions for a changeset, numbered 1 to 5, so zero is no member.
 */
namespace Pos.Settings.Changes
{
  public enum ChangesetLocationAuditAction
  {
    Save = 1,
    Publish = 2,
    Delete = 3,
    CancelPublish = 4,
    ChangeDestination = 5
  }
}
