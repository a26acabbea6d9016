/*
 * Builds publishers and validators for changeset packages, and exposes a process-wide lock and a
 * settable IsProcessing flag for callers to coordinate on. A publisher gets an apply-state
 * processor chosen by whether the publish is scheduled, plus a new pre-apply processor. A
 * validator always uses immediate validation.
 */
using Pos.Changesets.State.Validation;
using Pos.Settings.ChangesetPackages.Publish;
using Pos.Settings.ChangesetPackages.Validation;

namespace Pos.Register.ChangesetPackages
{
    public class ChangesetPackageFactory : IChangesetPackageFactory
    {
        /// <summary>
        /// Static, so every factory instance hands out the same lock object.
        /// </summary>
        static readonly object _lock = new object();

        public bool IsProcessing { get; set; }

        public object Lock => _lock;

        public IChangesetPackagePublisher CreatePublisher(ChangesetPackagePublisherArg arg)
        {
            IChangesetApplyStateValidationProcessor validationProcessor = arg.IsScheduledChangesetPackagePublish ?
                ChangesetApplyStateValidationProcessor.CreateForScheduledValidation() : ChangesetApplyStateValidationProcessor.CreateForImmediateValidation();

            return new ChangesetPackagePublisher(arg, validationProcessor, new ChangesetPreapplyStateValidationProcessor());
        }

        public IChangesetPackageValidator CreateValidator(ChangesetPackageValidatorArg arg)
        {
            return new ChangesetPackageValidator(arg, ChangesetApplyStateValidationProcessor.CreateForImmediateValidation());
        }
    }
}
