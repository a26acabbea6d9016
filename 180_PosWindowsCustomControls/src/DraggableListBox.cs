/*
 * A ListBox that wraps its items in DraggableListBoxItem containers and sends mouse and touch
 * moves during a drag to the item held in ElementBeingDragged, calling its update and cleanup
 * methods. That property is the state shared between list and items. While it is null, the move
 * overrides do nothing and leave the event unhandled. Reordering goes through ReorderCommand,
 * which gets a (source, target) tuple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Pos.Common.Mvvm;
using Pos.Windows.Interfaces;

namespace Pos.Windows.CustomControls
{
    public class DraggableListBox : ListBox
    {
        /// <summary>
        /// Defaults to null, which both move handlers read as no drag in progress.
        /// </summary>
        public static readonly DependencyProperty ElementBeingDraggedProperty = DependencyProperty.Register(nameof(ElementBeingDragged), typeof(DraggableListBoxItem), typeof(DraggableListBox), new PropertyMetadata(null));

        public static readonly DependencyProperty ReorderCommandProperty = DependencyProperty.Register(nameof(ReorderCommand), typeof(ICommand), typeof(DraggableListBox), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Both flags below default to false.
        /// </summary>
        public static readonly DependencyProperty CanDeselectSingleItemProperty = DependencyProperty.Register(nameof(CanDeselectSingleItem), typeof(bool), typeof(DraggableListBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDraggingEnabledProperty = DependencyProperty.Register(nameof(IsDraggingEnabled), typeof(bool), typeof(DraggableListBox), new PropertyMetadata(false));

        /// <summary>
        /// Represents the ListBoxItem being dragged around
        /// </summary>
        public DraggableListBoxItem ElementBeingDragged
        {
            get => (DraggableListBoxItem)GetValue(ElementBeingDraggedProperty);
            set => SetValue(ElementBeingDraggedProperty, value);
        }
        public ICommand ReorderCommand
        {
            get { return (ICommand)GetValue(ReorderCommandProperty); }
            set { SetValue(ReorderCommandProperty, value); }
        }

        public bool CanDeselectSingleItem
        {
            get { return (bool)GetValue(CanDeselectSingleItemProperty); }
            set { SetValue(CanDeselectSingleItemProperty, value); }
        }

        public bool IsDraggingEnabled
        {
            get { return (bool)GetValue(IsDraggingEnabledProperty); }
            set { SetValue(IsDraggingEnabledProperty, value); }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The null-conditional gives a bool?, so a null item or null result counts as false
            // and skips drag handling.
            if ((ElementBeingDragged?.IsDraggingWithMouse).GetValueOrDefault())
            {
                // Unlike the MouseUp event, the MouseMove event is spun off before the mouse button itself is updated.
                // When we add/remove items from the UI, we generally don't expect input events to occur anymore, but this is such a case.
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    // A released button seen during a drag ends it here, since no later MouseUp
                    // may arrive. ForceDragUpdate still runs afterwards on the same item.
                    ElementBeingDragged.ForceDragCleanup();
                }

                ElementBeingDragged.ForceDragUpdate();
                e.Handled = true;
            }
        }

        protected override void OnTouchMove(TouchEventArgs e)
        {
            if (ElementBeingDragged != null)
            {
                // Only the finger doing the drag updates it; another finger moving while that
                // finger is still active is ignored and left unhandled.
                if (ElementBeingDragged.IsDraggingFinger(e.TouchDevice))
                {
                    ElementBeingDragged.ForceDragUpdate();
                    e.Handled = true;
                    return;
                }
                else if(!ElementBeingDragged.IsDraggingFingerActive())
                {
                    ElementBeingDragged.ForceDragCleanup();
                    e.Handled = true;
                    return;
                }
            }
        }

        public void MoveElementToCollectionPosition(DraggableListBoxItem source, DraggableListBoxItem target)
        {
            // Item1 is the dragged item and Item2 the target. ReorderCommand must be set, and
            // CanExecute is not checked before Execute.
            Tuple<DraggableListBoxItem, DraggableListBoxItem> parms = new Tuple<DraggableListBoxItem, DraggableListBoxItem>(source, target);
            ReorderCommand.Execute(parms);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already DraggableListBoxItem serve as their own containers; any other
            // item gets a new one from GetContainerForItemOverride.
            return item is DraggableListBoxItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DraggableListBoxItem();
        }
    }
}
