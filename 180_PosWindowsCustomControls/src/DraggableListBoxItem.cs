/*
 * A list box item inside a DraggableListBox that the user can reorder by holding and then dragging
 * it with the mouse or a finger. A mouse press starts a one-shot hold timer; if it fires while the
 * parent allows dragging, the item becomes the parent's ElementBeingDragged, while an earlier
 * release toggles selection instead. Touch drags start from the stylus system gestures HoldEnter
 * and RightDrag. During a drag, moves run a HoldDragGesture whose action hit-tests under the
 * pointer and asks the parent to move this item to the slot of the item found there.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using Pos.Windows.Gestures;
using Pos.Common.Mvvm.Dispatcher;

namespace Pos.Windows.CustomControls
{
    public class DraggableListBoxItem : ListBoxItem
    {
        /// <summary>
        /// Hold time in milliseconds before a mouse press turns into a drag; it is passed as the
        /// timer's due time.
        /// </summary>
        private int _mouseDragWaitTime = 500;

        public static readonly DependencyProperty IsBeingDraggedProperty = DependencyProperty.Register("IsBeingDragged", typeof(bool), typeof(DraggableListBoxItem), new PropertyMetadata(false));

        public bool IsBeingDragged
        {
            get { return (bool)GetValue(IsBeingDraggedProperty); }
            private set { SetValue(IsBeingDraggedProperty, value); }
        }

        public static readonly DependencyProperty IsReadyToDragProperty = DependencyProperty.Register("IsReadyToDrag", typeof(bool), typeof(DraggableListBoxItem), new PropertyMetadata(false));

        public bool IsReadyToDrag
        {
            get { return (bool)GetValue(IsReadyToDragProperty); }
            private set { SetValue(IsReadyToDragProperty, value); }
        }

        public static readonly DependencyProperty IsDraggingWithMouseProperty = DependencyProperty.Register("IsDraggingWithMouse", typeof(bool), typeof(DraggableListBoxItem), new PropertyMetadata(false));

        public bool IsDraggingWithMouse
        {
            get { return (bool)GetValue(IsDraggingWithMouseProperty); }
            private set { SetValue(IsDraggingWithMouseProperty, value); }
        }

        /// <summary>
        /// Created in the constructor with RepositionCollectionElement as the action it runs on
        /// drag moves.
        /// </summary>
        private HoldDragGesture _dragGesture;
        /// <summary>
        /// Non-null while a finger is tracked; the mouse handlers check it and ignore mouse input
        /// during a touch.
        /// </summary>
        private TouchDevice _draggingFinger;

        /// <summary>
        /// Set on mouse down and cleared on mouse up; RepositionCollectionElement prefers it over
        /// the finger when it is set.
        /// </summary>
        private MouseDevice _mouseDevice;
        /// <summary>
        /// One-shot hold timer; null means no hold is pending, which is how MouseDragTimer tells a
        /// cancelled hold from a live one.
        /// </summary>
        private Timer _mouseHoldTimer;

        /// <summary>
        /// Null when the container's items control is not a DraggableListBox.
        /// </summary>
        private DraggableListBox ParentListBox
        {
            get { return ParentSelector as DraggableListBox; }
        }

        internal Selector ParentSelector
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as Selector; }
        }

        public DraggableListBoxItem()
        {
            _dragGesture = new HoldDragGesture(this, RepositionCollectionElement);
        }

        /// <summary>
        /// Returns the DataContext as the ViewModel class
        /// </summary>
        public T GetViewModel<T>()
        {
            return (T)DataContext;
        }

        #region Mouse Event Overrides

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // While a finger is being tracked, mouse presses are swallowed, so the two inputs
            // never drive the same drag.
            if (_draggingFinger != null)
            {
                e.Handled = true;
                return;
            }

            // Resets whatever an earlier unfinished drag left behind before new tracking starts.
            CleanUpIncompleteDrag();

            _dragGesture.AddMouseToTrack(e.MouseDevice);
            _dragGesture.SetupGestureNoTouchBackup();
            IsDraggingWithMouse = true;
            _mouseDevice = e.MouseDevice;

            // A due time of 500 and a period of -1 make the timer fire once. The callback runs on
            // a thread-pool thread, so it is marshalled back through DispatcherService before it
            // touches dependency properties.
            _mouseHoldTimer = new Timer((obj) => { DispatcherService.BeginInvoke(MouseDragTimer); }, null, _mouseDragWaitTime, -1);

            e.Handled = true;
        }

        private void MouseDragTimer()
        {
            // This is the TimerCallBack
            if (_mouseHoldTimer == null)
            {
                // An early mouse up has already disposed the timer, but a callback queued before
                // that can still arrive here.
                return;
            }

            // If dragging is disabled, the hold simply expires; the timer is still disposed below.
            if (ParentListBox.IsDraggingEnabled)
            {
                SetupDragging();
                IsReadyToDrag = true;
                IsBeingDragged = true;
            }

            _mouseHoldTimer.Dispose();
            _mouseHoldTimer = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_draggingFinger != null)
            {
                e.Handled = true;
                return;
            }

            // Moves reposition the item only after the hold timer has started the drag.
            if (IsBeingDragged)
            {
                _dragGesture.RunGestureActionWithCustomActionBefore();
                e.Handled = true;
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (_draggingFinger != null)
            {
                e.Handled = true;
                return;
            }

            IsReadyToDrag = false;
            _mouseDevice = null;

            // A release after the hold completed ends the drag. Otherwise, if the gesture is still
            // set up for mouse, the release came before the wait time and counts as a click.
            if (IsBeingDragged)
            {
                TeardownDragging();
                e.Handled = true;
            }
            else if (_dragGesture.IsGestureSetup && _dragGesture.IsFiringWithKeyboardAndMouse)
            {
                // Mouse Up happened before the Wait Time was up
                // Will toggle Selection
                HandleIncompleteMouseHold(e);
            }
        }

        private void HandleIncompleteMouseHold(MouseButtonEventArgs e)
        {
            CleanUpIncompleteDrag();

            // Stops the pending hold so MouseDragTimer cannot start a drag after the button is
            // already up.
            if (_mouseHoldTimer != null)
            {
                _mouseHoldTimer.Dispose();
                _mouseHoldTimer = null;
            }

            ToggleSelection();

            e.Handled = true;
        }


        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (_draggingFinger != null)
            {
                e.Handled = true;
                return;
            }

            // The base hover behaviour runs only while the left button is up, so passing over
            // items during a press does not trigger it.
            if (IsMouseOver && Mouse.LeftButton != MouseButtonState.Pressed)
            {
                base.OnMouseEnter(e);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (_draggingFinger != null)
            {
                e.Handled = true;
                return;
            }

            // Leaving the item's bounds during a drag still runs the gesture action, so the drag
            // keeps following the pointer outside the item.
            if (IsBeingDragged)
            {
                _dragGesture.RunGestureActionWithCustomActionBefore();
                e.Handled = true;
            }
        }

        #endregion

        #region Touch Event Overrides

        protected override void OnTouchDown(TouchEventArgs e)
        {
            CleanUpIncompleteDrag();

            // The finger is only remembered here; dragging waits for a HoldEnter or RightDrag
            // system gesture.
            _draggingFinger = e.TouchDevice;
            _dragGesture.AddFingerToTrack(_draggingFinger);
            e.Handled = true;
        }

        protected override void OnTouchEnter(TouchEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnTouchMove(TouchEventArgs e)
        {
            if (!IsBeingDragged)
            {
                return;
            }

            _dragGesture.RunGestureActionWithCustomActionBefore();
            e.Handled = true;
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            if (_draggingFinger == null)
            {
                return;
            }

            _dragGesture.RemoveFingerFromTracking(_draggingFinger.Id);
            IsReadyToDrag = false;
            _draggingFinger = null;
            // Every touch release toggles selection, whether or not a drag took place.
            ToggleSelection();

            if (IsBeingDragged)
            {
                TeardownDragging();
            }

            e.Handled = true;
        }

        protected override void OnTouchLeave(TouchEventArgs e)
        {
            if (IsBeingDragged)
            {
                _dragGesture.RunGestureActionWithCustomActionBefore();
            }
            e.Handled = true;
        }

        protected override void OnStylusSystemGesture(StylusSystemGestureEventArgs e)
        {
            // System gestures that arrive with no tracked finger are swallowed without starting
            // anything.
            if (_draggingFinger == null)
            {
                e.Handled = true;
                return;
            }

            // RightDrag starts dragging at once when the parent allows it, while HoldEnter only
            // captures the finger and marks the item ready.
            if (e.SystemGesture == SystemGesture.RightDrag)
            {
                _dragGesture.SetupGesture(e.SystemGesture);
                if (ParentListBox.IsDraggingEnabled)
                {
                    SetupDragging();
                }
            }
            if (e.SystemGesture == SystemGesture.HoldEnter && _draggingFinger != null)
            {
                if (ParentListBox.IsDraggingEnabled)
                {
                    // Need to Capture this finger for any future tracking. I.E. The HoldMove the GestureGesture looks for
                    // WPF fails to CaptureTouch if the Finger is already Captured by another element. 
                    // 
                    // This stops that from being an issue, as well as we have not ReleaseTouchCapture
                    // in this element, so the only thing that will end up capturing this finger 
                    // (if it was the only one at the time) for future tracking is the DraggableListView.
                    CaptureTouch(_draggingFinger);
                    IsReadyToDrag = true;
                }
            }
            e.Handled = true;
        }
        #endregion

        #region Private Methods

        private void ToggleSelection()
        {
            if (IsSelected)
            {
                IsSelected = false;
            }
            else
            {
                IsSelected = true;
            }
        }

        private void CleanUpIncompleteDrag()
        {
            if (_dragGesture.IsDirty())
            {
                _dragGesture.CleanGesture();
            }

            IsDraggingWithMouse = false;

            // Puts the item back at its layout position by replacing any render offset with a zero
            // translation.
            RenderTransform = new TranslateTransform(0, 0);

            IsReadyToDrag = false;
            IsBeingDragged = false;
            _draggingFinger = null;
        }

        private void SetupDragging()
        {
            if (!ParentListBox.IsDraggingEnabled)
            {
                return;
            }

            // A Z-index of 99 draws the dragged item above its siblings; TeardownDragging lowers
            // it back to 1.
            System.Windows.Controls.Panel.SetZIndex(this, 99);
            IsBeingDragged = true;
            ParentListBox.ElementBeingDragged = this;
        }

        private void TeardownDragging()
        {
            _dragGesture.TeardownGesture();
            ReleaseAllTouchCaptures();
            System.Windows.Controls.Panel.SetZIndex(this, 1);

            ParentListBox.ElementBeingDragged = null;
            IsBeingDragged = false;
        }

        /// <summary>
        /// Uses the mouse position when a mouse drag is active and the finger's touch point
        /// otherwise, both measured relative to the item's visual parent, then hit-tests the parent
        /// at that point.
        /// </summary>
        private void RepositionCollectionElement()
        {
            UIElement parentToUse = VisualTreeHelper.GetParent(this) as UIElement;

            Point positionToUse;

            if (_mouseDevice != null)
            {
                positionToUse = _mouseDevice.GetPosition(parentToUse);
            }
            else
            {
                positionToUse = _draggingFinger.GetTouchPoint(parentToUse).Position;
            }

            VisualTreeHelper.HitTest(parentToUse, FilterOutNonListBoxItems, HitTestResultHandler,
                new PointHitTestParameters(positionToUse));
        }
        private HitTestFilterBehavior FilterOutNonListBoxItems(DependencyObject hitTestSubject)
        {
            // Skipping this item and its children makes the hit test find what lies under the
            // dragged item rather than the item itself.
            if (hitTestSubject == this)
            {
                return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
            }

            return HitTestFilterBehavior.Continue;
        }

        private HitTestResultBehavior HitTestResultHandler(HitTestResult result)
        {
            FrameworkElement hitTestElement = result.VisualHit as FrameworkElement;

            // The match is on the exact type: a hit on a template part of another
            // DraggableListBoxItem names the drop target and stops the test, while any other
            // visual lets it continue.
            if (hitTestElement.TemplatedParent?.GetType() == typeof(DraggableListBoxItem))
            {
                InvalidateVisual();
                ParentListBox.MoveElementToCollectionPosition(this, (DraggableListBoxItem)hitTestElement.TemplatedParent);
                UpdateLayout();

                return HitTestResultBehavior.Stop;
            }

            return HitTestResultBehavior.Continue;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Lets the parent re-run the drag action for this item; it does nothing unless a drag is
        /// in progress.
        /// </summary>
        internal void ForceDragUpdate()
        {
            if (IsBeingDragged)
            {
                _dragGesture.RunGestureActionWithCustomActionBefore();
            }
        }

        /// <summary>
        /// Tears down the gesture, then resets the drag flags, the offset and the finger, whichever
        /// input started the drag.
        /// </summary>
        internal void ForceDragCleanup()
        {
            _dragGesture.TeardownGesture();
            CleanUpIncompleteDrag();
        }

        /// <summary>
        /// Devices are compared by Id rather than by reference.
        /// </summary>
        internal bool IsDraggingFinger(TouchDevice finger)
        {
            if (_draggingFinger == null)
            {
                return false;
            }
            return finger.Id == _draggingFinger.Id;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Expects a finger to be tracked; with none, _draggingFinger is null.
        /// </summary>
        public bool IsDraggingFingerActive()
        {
            return _draggingFinger.IsActive;
        }
        #endregion
    }
}
