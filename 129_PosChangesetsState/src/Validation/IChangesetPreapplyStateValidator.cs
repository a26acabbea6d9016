using Pos.Settings;
using Pos.Settings.Changes;
using Pos.State;

namespace Pos.Changesets.State.Validation
{
    /// <summary>
    /// IChangesetPreapplyStateValidator is intended to validate changesets that can be modified within the POS at runtime but whose changeset application may be scheduled for a later date.
    /// This will run those validations which require some read access to state.
    /// </summary> 
    public interface IChangesetPreapplyStateValidator
    {
        /// <summary>
        /// When false, Validate is skipped for this changeset.
        /// </summary>
        bool ShouldValidate(Changeset changeset);

        /// <summary>
        /// Checks if changeset is allowed to be preapplied
        /// </summary>
        ChangesetApplyStateValidatorResult Validate(Changeset changeset, IState state, ILocationSettings settings);
    }
}
