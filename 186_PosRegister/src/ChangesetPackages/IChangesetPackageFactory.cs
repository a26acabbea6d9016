/*
 * Factory contract that builds changeset package publishers and validators from argument objects.
 * It also exposes a settable IsProcessing flag and a Lock object that callers can synchronize on.
 */
using Pos.Settings.ChangesetPackages.Publish;
using Pos.Settings.ChangesetPackages.Validation;

namespace Pos.Register.ChangesetPackages
{
    public interface IChangesetPackageFactory
    {
        bool IsProcessing { get; set; }
        object Lock { get; }

        IChangesetPackagePublisher CreatePublisher(ChangesetPackagePublisherArg arg);

        IChangesetPackageValidator CreateValidator(ChangesetPackageValidatorArg arg);
    }
}
