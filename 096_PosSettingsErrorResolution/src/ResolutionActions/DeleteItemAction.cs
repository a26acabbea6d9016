/*
 * Undoable action that marks a keyed settings object deleted; Revert always sets the flag to false
 * rather than restoring its earlier value.
 */
namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class DeleteItemAction : ResolutionAction
    {
        private readonly KeyedSettingsObject _item;

        internal DeleteItemAction(KeyedSettingsObject item)
        {
            _item = item;
        }

        internal override void Execute()
        {
            _item.IsDeleted = true;
        }

        internal override void Revert()
        {
            _item.IsDeleted = false;
        }
    }
}
