/*
 * Undoable removal of one object from a non-generic list, matched by the list's own IndexOf and
 * reinserted at the same index on Revert.
 */
using System.Collections;

namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class RemoveListItemAction : ResolutionAction
    {
        private readonly object _item;
        private readonly IList _list;
        private int _index = -1;

        internal RemoveListItemAction(IList list, object item)
        {
            _list = list;
            _item = item;
        }

        internal override void Execute()
        {
            _index = _list.IndexOf(_item);
            if (_index < 0)
            { throw new System.InvalidOperationException(); }

            _list.RemoveAt(_index);
        }

        internal override void Revert()
        {
            // Resetting _index after reinsertion keeps a second Revert from inserting the item
            // twice.
            if (_index >= 0)
            {
                _list.Insert(_index, _item);
                _index = -1;
            }
        }
    }
}
