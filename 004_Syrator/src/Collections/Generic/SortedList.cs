/*
 * Keeps a BindingList ordered by a caller-supplied comparison, placing each inserted item by a
 * linear scan from the front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syrator.Collections.Generic
{
    public class SortedList<T> : BindingList<T>
    {
        private readonly Func<T, T, int> _compareFunc;
        public SortedList(Func<T, T, int> compareFunc)
        {
            _compareFunc = compareFunc;
        }

        protected override void InsertItem(int index, T item)
        {
            // The requested index is ignored and the item goes after all items it compares equal
            // to or greater than; for example, inserting 2 into [1,2,3] stops at index 2.
            index = 0;
            while((index < this.Count) && (_compareFunc.Invoke(item, this[index]) >= 0))
            {
                index = index + 1;
            }

            base.InsertItem(index, item);
        }
    }
}
