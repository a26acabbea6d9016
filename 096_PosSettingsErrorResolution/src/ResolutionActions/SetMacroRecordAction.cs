/*
 * Applies an inner action to the parameters of one record inside a macro, then carries the change
 * up two levels of serialisation. The record's own parameter string is rebuilt from the edited
 * record parameters, and the button's string is rebuilt from the whole macro. Revert undoes the
 * inner action and restores both strings saved at construction.
 */
namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class SetMacroRecordAction : ResolutionAction
    {
        private readonly Button _button;
        private readonly ResolutionAction _innerAction;
        private readonly ExecuteMacroParameters _macroParameters;
        private readonly string _oldButtonParameters;
        private readonly string _oldRecordParameters;
        private readonly ExecuteMacroRecord _record;
        private readonly ButtonBehaviorParameters _recordParameters;

        internal SetMacroRecordAction(Button button, ExecuteMacroParameters macroParameters,
                                      ExecuteMacroRecord record, ButtonBehaviorParameters recordParameters,
                                      ResolutionAction innerAction)
        {
            _button = button;
            _macroParameters = macroParameters;
            _record = record;
            _recordParameters = recordParameters;
            _innerAction = innerAction;
            _oldButtonParameters = button.BehaviorParameters;
            _oldRecordParameters = record.ButtonParameters;
        }

        internal override void Execute()
        {
            _innerAction.Execute();
            // The record's string is updated before the macro is serialised, so the macro XML is
            // built after the record already holds its new text.
            _record.ButtonParameters = _recordParameters.ToXml();
            _button.BehaviorParameters = _macroParameters.ToXml();
        }

        internal override void Revert()
        {
            _innerAction.Revert();
            _record.ButtonParameters = _oldRecordParameters;
            _button.BehaviorParameters = _oldButtonParameters;
        }
    }
}
