namespace Pos.Settings.Changes
{
  /// <summary>
  /// Backed by a byte, so values must stay within 0-255. NotPublished is 0, so an unset status
  /// reads as not published.
  /// </summary>
  public enum ChangesetPublishStatus : byte
  {
    // NOTE: Always add your new statuses here at the end of the list.
    // Reordering and resetting of the indicies is not an option since it's persisted
    // as values, so it's strictly forward only.

    /// <summary>
    /// Changeset has not yet been published.
    /// </summary>
    NotPublished = 0,

    /// <summary>
    /// Changeset has been published and successfully applied.
    /// </summary>
    Published = 1,

    /// <summary>
    /// Changeset is to be published and applied and is waiting for a change to occur that will apply it.
    /// </summary>
    PublishPending = 2,

    /// <summary>
    /// Changeset is currently attempting to publish.
    /// </summary>
    Publishing = 3,

    /// <summary>
    /// Changeset publishing was canceled by user.
    /// </summary>
    Canceled = 4,

    /// <summary>
    /// Changeset has published to all location but encountered errors along the way.
    /// </summary>
    PublishErrors = 5,

    /// <summary>
    /// Changeset publish is aborted.  The publish job will terminate subsequent
    /// publish operations.
    /// </summary>
    Aborted = 6
  }
}
