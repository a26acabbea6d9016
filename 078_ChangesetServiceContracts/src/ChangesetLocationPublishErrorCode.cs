/*
 * Declares publish error codes for a changeset location, with Undefined fixed explicitly at 6.
 */
namespace ChangesetService.Contracts
{
    public enum ChangesetLocationPublishErrorCode
    {
        Unknown = 0,
        AlreadyPublished,
        ChangesetAlreadyActive,
        Apply,
        Validate,
        DestinationUnreachable,
        Undefined = 6,
    }
}
