/*
 * Undoable removal of one record from a button's macro parameters: Execute removes the record at a
 * fixed index and reserialises the parameters into the button's parameter string, and Revert
 * reinserts the record and restores the original string.
 */
namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class RemoveMacroRecordAction : ResolutionAction
    {
        private readonly Button _button;
        private readonly string _oldButtonParameters;
        private readonly ExecuteMacroParameters _parameters;
        private readonly ExecuteMacroRecord _record;
        private readonly int _recordIndex;

        private bool _removed;

        internal RemoveMacroRecordAction(Button button, ExecuteMacroParameters parameters, int recordIndex)
        {
            _button = button;
            _parameters = parameters;
            _recordIndex = recordIndex;
            // The XML is captured before any change; Revert restores this string directly instead
            // of reserialising.
            _oldButtonParameters = _button.BehaviorParameters;

            // The record is kept so it can be reinserted, so recordIndex must already be a valid
            // index into Records here.
            _record = parameters.Records[recordIndex];
        }


        internal override void Execute()
        {
            _parameters.Records.RemoveAt(_recordIndex);
            _button.BehaviorParameters = _parameters.ToXml();
            _removed = true;
        }


        internal override void Revert()
        {
            // _removed stops Revert from inserting a record when Execute has not run or was
            // already reverted.
            if (_removed)
            {
                _parameters.Records.Insert(_recordIndex, _record);
                _button.BehaviorParameters = _oldButtonParameters;
                _removed = false;
            }
        }
    }
}
