/*
 * Error codes for a changeset at a location, numbered 0 to 13; Unknown is 0, so a default value
 * reads as Unknown.
 */
namespace Pos.Settings.Changes
{
  public enum ChangesetLocationErrorCode
  {
    Unknown = 0,
    AlreadyPublished = 1,
    ChangesetAlreadyActive = 2,
    Apply = 3,
    Validate = 4,
    DestinationUnreachable = 5,
    ChangesetNotFound = 6,
    InvalidApplyVersion = 7,
    InvalidCurrentVersion = 8,
    MissingPackageContainer = 9,
    ApplyError = 10,
    ValidationError = 11,
    ApplyFailed = 12,
    StateValidationFailed = 13,
  }
}
