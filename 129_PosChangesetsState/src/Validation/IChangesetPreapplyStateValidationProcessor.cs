using Pos.Settings;
using Pos.Settings.Changes;
using Pos.State;
using System.Collections.Generic;

namespace Pos.Changesets.State.Validation
{
    /// <summary>
    /// IChangesetPreapplyStateValidationProcessor is intended to validate changesets that can be modified within the POS at runtime but whose changeset application may be scheduled for a later date.
    /// This will run those validations which require some read access to state.
    /// </summary> 
    public interface IChangesetPreapplyStateValidationProcessor
    {
        /// <summary>
        /// Returns the messages of every failed validation; an empty list means the changeset
        /// passes.
        /// </summary>
        List<string> ValidateState(Changeset changeset, IState state, ILocationSettings settings);
    }
}
