/*
 * Declares the kinds of changeset item, with New as zero and default.
 */
namespace ChangesetService.Contracts
{
    public enum ChangesetItemType {
        New = 0,
        Edit,
        Delete,
        Target
    }
}
