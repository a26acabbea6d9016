/*
 * Declares byte-backed error codes for a failed changeset apply, starting at zero.
 */
namespace ChangesetService.Contracts
{
    public enum ChangesetApplyErrorCode : byte
    {
        Duplicate = 0,
        InvalidOperation,
        ItemNotFound,
        PropertyNotFound,
        TargetNotFound
    }
}
