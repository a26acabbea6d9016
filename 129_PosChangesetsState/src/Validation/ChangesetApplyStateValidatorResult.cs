/*
 * Holds one validator's error messages; an empty list means none.
 */
namespace Pos.Changesets.State.Validation
{
    using System.Collections.Generic;

    public class ChangesetApplyStateValidatorResult
    {
        public List<string> ValidationErrors { get; } = new List<string>();
    }
}
