/*
 * Declares changeset publish states; Aborted is zero, so an unset field reads as Aborted.
 */
namespace ChangesetService.Contracts
{
    public enum ChangesetPublishStatus {
        Aborted = 0,
        Canceled,
        NotPublished,
        Published,
        PublishErrors,
        Publishing,
        PublishPending,
        AlreadyPublished,
        ApplyingFailed,
    }
}
