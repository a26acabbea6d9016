using Pos.Settings.Changes;

namespace Pos.Changesets.State.Validation
{
    /// <summary>
    /// A single check of a changeset against live state and settings before and after apply.
    /// </summary>
    public interface IChangesetApplyStateValidator
    {
        /// <summary>
        /// When false, Validate is not called for this changeset.
        /// </summary>
        bool ShouldValidate(Changeset changeset);

        /// <summary>
        /// Checks if changeset is allowed to be applied
        /// </summary>
        ChangesetApplyStateValidatorResult Validate(ChangesetApplyStateValidatorArgs args);
    }
}
