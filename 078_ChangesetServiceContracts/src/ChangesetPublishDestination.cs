/*
 * Declares a changeset publish destination, with Register as the default zero.
 */
namespace ChangesetService.Contracts
{
    public enum ChangesetPublishDestination {
        Register = 0,
        Service,
    }
}
