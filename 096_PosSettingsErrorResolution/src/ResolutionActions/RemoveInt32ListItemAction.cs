/*
 * Undoable removal of one integer value from a list, remembering its position so Revert can put it
 * back in the same place.
 */
using System.Collections.Generic;

namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class RemoveInt32ListItemAction : ResolutionAction
    {
        private readonly int _item;
        private readonly List<int> _list;
        /// <summary>
        /// -1 means nothing has been removed, so Revert does nothing.
        /// </summary>
        private int _index = -1;

        internal RemoveInt32ListItemAction(List<int> list, int item)
        {
            _list = list;
            _item = item;
        }

        internal override void Execute()
        {
            // IndexOf finds the first match: for the list [4, 7, 7] and item 7, index 1 is removed
            // and later restored there.
            _index = _list.IndexOf(_item);
            if (_index < 0)
            { throw new System.InvalidOperationException(); }

            _list.RemoveAt(_index);
        }

        internal override void Revert()
        {
            if (_index >= 0)
            {
                _list.Insert(_index, _item);
                _index = -1;
            }
        }
    }
}
