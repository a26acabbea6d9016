/*
 * Outcome of state validation: the error, or the validated state on success.
 */
using Pos.Settings.Changes;
using Pos.State;

namespace Pos.Settings.ChangesetPackages
{
    public class ValidateStateResult
    {
        public ChangesetLocationError Error { get; set; }
        public DataSet State { get; set; }
    }
}
