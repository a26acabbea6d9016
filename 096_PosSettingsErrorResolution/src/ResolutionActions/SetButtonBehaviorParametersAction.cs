/*
 * Wraps another action that edits a parsed parameters object and keeps the button's serialised
 * parameter string in step with it. Execute runs the inner action and then writes the object's XML
 * to the button; Revert undoes the inner action and restores the string saved at construction.
 */
namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class SetButtonBehaviorParametersAction : ResolutionAction
    {
        private readonly Button _button;
        private readonly ResolutionAction _innerAction;
        private readonly string _oldParameters;
        private readonly ButtonBehaviorParameters _parametersObject;

        internal SetButtonBehaviorParametersAction(Button button, ButtonBehaviorParameters parametersObject, ResolutionAction innerAction)
        {
            _button = button;
            _parametersObject = parametersObject;
            _innerAction = innerAction;
            _oldParameters = button.BehaviorParameters;
        }

        internal override void Execute()
        {
            // The inner action runs first, so ToXml serialises the edited object.
            _innerAction.Execute();
            _button.BehaviorParameters = _parametersObject.ToXml();
        }

        internal override void Revert()
        {
            _innerAction.Revert();
            _button.BehaviorParameters = _oldParameters;
        }
    }
}
