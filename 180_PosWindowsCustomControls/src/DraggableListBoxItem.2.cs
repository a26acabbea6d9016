/*
 * A list box item that finds its owning DraggableListBox and caches it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Pos.Common.Mvvm;

namespace Pos.Windows.CustomControls
{
    public class DraggableListBoxItem : DraggableItem
    {
        private DraggableListBox _lastKnownDraggableParent = null;

        public override DraggableListBox DraggableParent
        {
            get
            {
                // A failed lookup leaves the field null and is retried on the next access.
                return _lastKnownDraggableParent ?? (_lastKnownDraggableParent = ItemsControl.ItemsControlFromItemContainer(this) as DraggableListBox);
            }
        }
    }

}
