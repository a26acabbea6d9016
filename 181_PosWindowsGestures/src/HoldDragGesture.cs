/*
 * Drags an attached element with a long-press drag by giving it a TranslateTransform that follows
 * one finger, or the mouse as a fallback. At setup it records where inside the element the pointer
 * grabbed it. Each RunGestureAction call reads the pointer position in the parent's coordinates,
 * then subtracts the element's layout offset and that grab point to get the translation. Movements
 * within 2 units of the current translation on both axes are skipped. Teardown resets the
 * translation to zero and fully cleans the gesture state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Pos.Windows.Gestures
{
    /// <summary>
    /// A long tap and one-finger drag gesture.
    /// </summary>
    public class HoldDragGesture : GestureBase
    {
        /// <summary>
        /// The element that gets transformed. Its visual parent supplies the coordinate frame for
        /// pointer positions.
        /// </summary>
        private readonly FrameworkElement _draggingElement;
        /// <summary>
        /// The grab point relative to the element. It is subtracted later so the element keeps the
        /// same spot under the pointer instead of jumping.
        /// </summary>
        private Point _pointOffsetInElement;

        /// <summary>
        /// Fires on a RightDrag system gesture with exactly one tracked finger.
        /// </summary>
        public HoldDragGesture(FrameworkElement attachedElement, Action customAction)
        {
            this.SystemGestureToFireOn = SystemGesture.RightDrag;
            this.FingerGestureType = GestureType.LongTapDrag;
            this.RequiredTouchPoints = 1;
            _draggingElement = attachedElement;
            _customAction = customAction;
        }

        public override void SetupGesture(SystemGesture firedSystemGesture)
        {
            if (!CanGestureFire(firedSystemGesture))
            {
                return;
            }

            // First() is safe here only because CanGestureFire has already required at least one
            // tracked finger.
            TouchPoint newScreenPoint = _trackedFingers.First().Value.GetTouchPoint(_draggingElement);
            _pointOffsetInElement = newScreenPoint.Position;
            this.IsGestureSetup = true;
        }

        /// <inheritdoc />
        public override void SetupGestureNoTouchBackup()
        {
            if (!CanGestureFireWithoutTouch())
            {
                return;
            }

            _pointOffsetInElement = _mouseDevice.GetPosition(_draggingElement);
            this.IsGestureSetup = true;
            IsFiringWithKeyboardAndMouse = true;
        }

        /// <summary>
        /// Unlike the base check, no keyboard is needed; a tracked mouse suffices.
        /// </summary>
        protected override bool CanGestureFireWithoutTouch()
        {
            if (_mouseDevice == null)
            {
                return false;
            }

            return true;
        }

        public override void RunGestureAction()
        {
            if (!this.IsGestureSetup)
            {
                return;
            }

            // This branch is set only by SetupGestureNoTouchBackup, so touch setup always takes
            // the finger path.
            if (IsFiringWithKeyboardAndMouse)
            {
                TransformWithMouse();
                return;
            }

            TransformWithFinger();
        }

        private void TransformWithMouse()
        {
            // The position is read relative to the parent so it shares a coordinate space with
            // VisualTreeHelper.GetOffset.
            UIElement parentElement = VisualTreeHelper.GetParent(_draggingElement) as UIElement;

            Point newScreenPoint = _mouseDevice.GetPosition(parentElement);
            UpdateTransform(newScreenPoint);
        }

        private void TransformWithFinger()
        {
            TouchDevice touchDevice = _trackedFingers.First().Value;

            UIElement parentElement = VisualTreeHelper.GetParent(_draggingElement) as UIElement;
            TouchPoint newScreenPoint = touchDevice.GetTouchPoint(parentElement);
            UpdateTransform(newScreenPoint.Position);
        }

        private void UpdateTransform(Point position)
        {
            // Example: pointer at (150,80) in the parent, layout offset (100,50) and grab point
            // (10,5) give a translation of (40,25).
            Vector elementOffset = VisualTreeHelper.GetOffset(_draggingElement);
            double newElementPositionX = position.X - elementOffset.X - _pointOffsetInElement.X;
            double newElementPositionY = position.Y - elementOffset.Y - _pointOffsetInElement.Y;
            if (!IsMoveTooSmall(newElementPositionX, newElementPositionY))
            {
                _draggingElement.RenderTransform = new TranslateTransform(newElementPositionX, newElementPositionY);
            }
        }

        private bool IsMoveTooSmall(double newX, double newY)
        {
            // Compares against the current transform's offset. If the current X is 40, a new X of
            // 41.5 with Y also within 2 counts as too small and is skipped.
            Matrix renderedElementTransform = _draggingElement.RenderTransform.Value;

            if ((newX > (renderedElementTransform.OffsetX + 2)) ||
                (newX < (renderedElementTransform.OffsetX - 2)))
            {
                return false;
            }

            if ((newY > (renderedElementTransform.OffsetY + 2)) ||
                (newY < (renderedElementTransform.OffsetY - 2)))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override void TeardownGesture()
        {
            if (!IsGestureSetup)
            {
                return;
            }

            // Returns the element to its layout position before CleanGesture clears fingers,
            // devices and flags.
            _draggingElement.RenderTransform = new TranslateTransform(0, 0);
            this.CleanGesture();
        }
    }
}
