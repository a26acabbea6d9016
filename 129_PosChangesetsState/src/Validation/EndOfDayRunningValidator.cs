/*
 * Refuses every changeset, whatever it contains, while the state after apply reports end of day
 * running; otherwise it returns an empty result.
 */
using Pos.Settings.Changes;

namespace Pos.Changesets.State.Validation
{
    public class EndOfDayRunningValidator : IChangesetApplyStateValidator
    {
        /// <summary>
        /// Always true, so the processor runs this check for each changeset.
        /// </summary>
        public bool ShouldValidate(Changeset changeset)
        {
            return true;
        }

        /// <summary>
        /// Checks if changeset is allowed to be applied
        /// </summary>
        public ChangesetApplyStateValidatorResult Validate(ChangesetApplyStateValidatorArgs args)
        {
            ChangesetApplyStateValidatorResult result = new ChangesetApplyStateValidatorResult();

            if (args.StateAfterApply.EndOfDayRunning)
            {
                result.ValidationErrors.Add(Resources.ErrorMessages.EndOfDayRunning);
            }

            return result;
        }
    }
}
