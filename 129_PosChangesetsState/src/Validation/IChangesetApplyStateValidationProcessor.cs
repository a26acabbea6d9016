using Pos.Settings.Changes;
using Pos.State;
using Pos.Utilities;
using System.Collections.Generic;

namespace Pos.Changesets.State.Validation
{
    /// <summary>
    /// Aggregates state validators for a changeset about to be applied.
    /// </summary>
    public interface IChangesetApplyStateValidationProcessor
    {
        /// <summary>
        /// Returns the processor itself so calls can be chained.
        /// </summary>
        IChangesetApplyStateValidationProcessor AddValidators(IEnumerable<IChangesetApplyStateValidator> validators);

        /// <summary>
        /// Checks if changeset is allowed to be applied
        /// </summary>
        List<string> ValidateState(ChangesetApplyStateValidatorArgs args);
    }
}
