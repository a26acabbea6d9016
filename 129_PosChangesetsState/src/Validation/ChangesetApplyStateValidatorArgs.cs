/*
 * Bundles the changeset with the location settings from before and after it is applied and the
 * location state after it, so an apply-state validator gets one argument; the cash drawer check
 * compares both settings snapshots against the tills.
 */
namespace Pos.Changesets.State.Validation
{
    using Pos.Settings;
    using Pos.Settings.Changes;
    using Pos.State;
    using Pos.Utilities;

    public class ChangesetApplyStateValidatorArgs
    {
        public Changeset Changeset { get; }

        public ILocationSettings SettingsAfterApply { get; }

        public ILocationSettings SettingsBeforeApply { get; }

        public ILocationState StateAfterApply { get; }

        public ChangesetApplyStateValidatorArgs(
            Changeset changeset,
            ILocationSettings settingsBeforeApply,
            ILocationSettings settingsAfterApply,
            ILocationState stateAfterApply)
        {
            // Each value passes through Guard.ArgumentNotNull before it is stored, and the
            // get-only properties stay fixed after construction.
            Changeset = Guard.ArgumentNotNull(changeset, nameof(changeset));
            SettingsBeforeApply = Guard.ArgumentNotNull(settingsBeforeApply, nameof(settingsBeforeApply));
            SettingsAfterApply = Guard.ArgumentNotNull(settingsAfterApply, nameof(settingsAfterApply));
            StateAfterApply = Guard.ArgumentNotNull(stateAfterApply, nameof(stateAfterApply));
        }
    }
}
