/*
 * Undoable action that strips a button's behavior: it snapshots the behavior and its parameter
 * string when constructed, sets them to None and null on Execute, and puts the snapshot back on
 * Revert.
 */
namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class ClearButtonBehaviorAction : ResolutionAction
    {
        private readonly Button _button;
        private readonly ButtonBehavior _behavior;
        private readonly string _behaviorParameters;

        internal ClearButtonBehaviorAction(Button button)
        {
            _button = button;
            // The snapshot is taken at construction, not at Execute, so Revert restores the state
            // as it was when the action was built.
            _behavior = button.Behavior;
            _behaviorParameters = button.BehaviorParameters;
        }

        internal override void Execute()
        {
            _button.Behavior = ButtonBehavior.None;
            _button.BehaviorParameters = null;
        }

        internal override void Revert()
        {
            _button.Behavior = _behavior;
            _button.BehaviorParameters = _behaviorParameters;
        }
    }
}
