/*
 * A ScrollViewer that turns mouse drags into direct vertical panning, quick swipes into an
 * animated, decelerating fling, and short taps into clicks or selection changes on the ListBox it
 * belongs to. A mouse down pauses any running fling, records the start point, time and offsets,
 * and captures the mouse. Mouse moves then shift the offsets by the drag distance. On mouse up the
 * gesture either starts Scroll, swallows the tap that stopped a fling, or resolves the tapped
 * element through GetObjectDataElement. The fling animates the ScrollOffset property, whose change
 * callback forwards each value to ScrollToVerticalOffset, and _kVitr converts pixel distances into
 * item units when content scrolls by item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Pos.Windows
{
    public class PosNoScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Flags lets Vertical and Horizontal combine into 3 when both extents exceed their
        /// viewports.
        /// </summary>
        [Flags]
        private enum ScrollDirection
        {
            None = 0,
            Vertical = 1,
            Horizontal = 2
        }

        /// <summary>
        /// Static, so one value is shared by every instance. GetObjectDataElement sets it to the
        /// item holding a tapped toggle button, and OnScrollChanged scrolls that item back into
        /// view after the extent height changes.
        /// </summary>
        private static object _lastClickedItem;

        /// <summary>
        /// Clock of the current fling, kept so that a later mouse down or an overshoot can pause
        /// it.
        /// </summary>
        private AnimationClock _myControllableClock;
        /// <summary>
        /// True when a mouse down paused a running fling. The following mouse up then ends without
        /// a click or selection, so a tap that stops a fling acts only as a stop.
        /// </summary>
        private bool _bPaused;
        /// <summary>
        /// Drag start in this control's coordinates. OnMouseMove uses it as the drag origin and
        /// OnMouseUp uses it to measure the swipe distance.
        /// </summary>
        private Point _mouseDragStartPoint;
        /// <summary>
        /// DateTime.MinValue here makes the swipe time far longer than _maxSwipeTime, so Scroll
        /// starts no fling.
        /// </summary>
        private DateTime _mouseDownTime;
        /// <summary>
        /// Offsets at mouse down. Drag positions are applied relative to these rather than step by
        /// step.
        /// </summary>
        private Point _scrollStartOffset;

        /// <summary>
        /// Animation target for flings. VerticalOffset itself is read-only, so the fling animates
        /// this property and its callback moves the viewer.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.Register(
            "ScrollOffset",
            typeof(double),
            typeof(PosNoScrollViewer),
            new UIPropertyMetadata(new PropertyChangedCallback(ScrollOffsetValueChanged)));

        /// <summary>
        /// Deceleration in pixels per second squared, used by Scroll. It is registered as attached
        /// but read and written on this instance, and its default comes from the constructor.
        /// </summary>
        public static readonly DependencyProperty DecelerationProperty =
           DependencyProperty.RegisterAttached("Deceleration",
           typeof(double), typeof(PosNoScrollViewer));

        public static readonly DependencyProperty SpeedRatioProperty =
           DependencyProperty.RegisterAttached("SpeedRatio",
           typeof(double), typeof(PosNoScrollViewer));

        /// <summary>
        /// Lower bound on the swipe distance in the velocity formula, so a short, quick swipe
        /// flings as though it covered at least this many pixels.
        /// </summary>
        public static readonly DependencyProperty MinSwipeDistanceProperty =
           DependencyProperty.RegisterAttached("MinSwipeDistance",
           typeof(double), typeof(PosNoScrollViewer));

        public double Deceleration
        {
            get { return (double)GetValue(DecelerationProperty); }
            set { SetValue(DecelerationProperty, value); }
        }

        public double SpeedRatio
        {
            get { return (double)GetValue(SpeedRatioProperty); }
            set { SetValue(SpeedRatioProperty, value); }
        }

        public double MinSwipeDistance
        {
            get { return (double)GetValue(MinSwipeDistanceProperty); }
            set { SetValue(MinSwipeDistanceProperty, value); }
        }

        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        /// <summary>
        /// ScrollToVerticalOffset clamps the value to 0..ScrollableHeight, so a value outside that
        /// range leaves the viewer at the edge. The fling clock is then paused with _bPaused
        /// cleared, so the next tap is not swallowed.
        /// </summary>
        private static void ScrollOffsetValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = d as PosNoScrollViewer;
            var value = (double)e.NewValue;
            if (scrollViewer == null)
                return;

            scrollViewer.ScrollToVerticalOffset(value);
            if (value > scrollViewer.ScrollableHeight || value < 0)
            {
                scrollViewer.PauseClockAndUnpauseScrollViewer();
            }
        }

        /// <summary>
        /// Pixels per scroll unit. It is 1 while offsets are in pixels and becomes the first item
        /// container's height once item scrolling is on; for example, a height of 50 turns a 390 px
        /// fling into about 7.8 items.
        /// </summary>
        private double _kVitr = 1;
        /// <summary>
        /// Velocity cap in pixels per second.
        /// </summary>
        private const double _maxVelocity = 2500;
        /// <summary>
        /// Swipes lasting this many seconds or longer count as plain drags and get no fling.
        /// </summary>
        private const double _maxSwipeTime = 0.4;
        /// <summary>
        /// Vertical movement in pixels above which a mouse up counts as a swipe rather than a tap.
        /// </summary>
        private const double _minSelectionDistance = 10;

        public PosNoScrollViewer()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            Deceleration = 1000;
            SpeedRatio = 0.5d;
            MinSwipeDistance = 250;
            PanningMode = PanningMode.VerticalOnly;
        }

        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);
            // A change equal to the whole new extent, such as 0 to full on first layout, is
            // skipped. Any other extent change reapplies the current offset and brings
            // _lastClickedItem into view.
            if (e.ExtentHeightChange != 0 && e.ExtentHeightChange != this.ExtentHeight)
            {
                ScrollToVerticalOffset(VerticalOffset);
                if (TemplatedParent is ListBox)
                    (TemplatedParent as ListBox).ScrollIntoView(_lastClickedItem);
            }

            // With item scrolling the offset counts items, so _kVitr takes the height of the first
            // realized container. When index 0 has no container, the previous value stays.
            if (CanContentScroll)
            {
                if (TemplatedParent is ListBox)
                {
                    var topelement = (TemplatedParent as ListBox).ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
                    if (topelement != null)
                        _kVitr = topelement.ActualHeight;
                }
            }
        }

        /// <summary>
        /// Example with the defaults: a 100 px downward swipe in 0.2 s uses max(100, 250) = 250 px,
        /// so the velocity is 1250 px/s, which is under the cap. Time is 1250/1000*0.5 = 0.625 s
        /// and offset is 1250²/2000*0.5 = 390.625 px, applied upward because the drag went down. A
        /// zero swipe time gives an infinite velocity that the cap reduces to 2500.
        /// </summary>
        private void Scroll(double startY, double endY, DateTime startTime, DateTime endTime)
        {
            var swipeTime = endTime.Subtract(startTime).TotalSeconds;
            if (swipeTime < _maxSwipeTime)
            {
                var velocity = Math.Max(Math.Abs(endY - startY), MinSwipeDistance) / swipeTime;
                velocity = Math.Min(_maxVelocity, velocity);
                // Dragging down pulls content down, so the offset must decrease and direction
                // becomes -1.
                var direction = 1;
                if (endY > startY)
                    direction = -1;

                // D = V * T - 1/2 * A * T^2
                // 0 = V - A * T
                // T = V / A
                // S = T * V - 1/2 * A * 1/V * V^2
                // S = V^2 / A - 1/2 * V^2 / A

                var time = velocity / Deceleration * SpeedRatio; // velocity / Deceleration is the time it takes to come to a standstill
                var offset = velocity * velocity / (2 * Deceleration) * SpeedRatio; // velocity * velocity / (2 * Deceleration) is the distance for traveling from velocity to a standstill. SpeedRatio must be there twice, as time is already affected by SpeedRatio and the calculation of offset depends on time.

                double from = VerticalOffset;
                // Dividing by _kVitr converts the pixel distance into item units when the content
                // scrolls by item.
                double to = VerticalOffset + offset * direction / _kVitr;

                // Bounce at the top
                if (from == 0 && to < 0)
                {
                    // Applies only when already resting at the top and flinging further up.
                    // Instead of scrolling, the top margin grows to 150 within 100 ms and eases
                    // back to 0 by 500 ms, and the method returns without starting a fling.
                    var storyboard = new Storyboard();

                    var bounceUpMarginAnimation = new ThicknessAnimationUsingKeyFrames();
                    var topMarginKeyFrame = new SplineThicknessKeyFrame(new Thickness(0, 150, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100)));
                    bounceUpMarginAnimation.KeyFrames.Add(topMarginKeyFrame);
                    var bounceUpKeyFrame = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)), new KeySpline(0.0, 0.39, 0.0, 1));
                    bounceUpMarginAnimation.KeyFrames.Add(bounceUpKeyFrame);

                    storyboard.Children.Add(bounceUpMarginAnimation);

                    Storyboard.SetTargetProperty(bounceUpMarginAnimation, new PropertyPath(MarginProperty));

                    storyboard.Begin(this);

                    return;
                }

                // Bounce at the bottom
                if (from == ScrollableHeight && to > ScrollableHeight)
                {
                    // Mirror of the top bounce using the bottom margin; this storyboard is begun
                    // as controllable.
                    var storyboard = new Storyboard();

                    var bounceUpMarginAnimation = new ThicknessAnimationUsingKeyFrames();
                    var topMarginKeyFrame = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 150), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100)));
                    bounceUpMarginAnimation.KeyFrames.Add(topMarginKeyFrame);
                    var bounceUpKeyFrame = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)), new KeySpline(0.0, 0.39, 0.0, 1));
                    bounceUpMarginAnimation.KeyFrames.Add(bounceUpKeyFrame);

                    storyboard.Children.Add(bounceUpMarginAnimation);

                    Storyboard.SetTargetProperty(bounceUpMarginAnimation, new PropertyPath(MarginProperty));

                    storyboard.Begin(this, true);

                    return;
                }

                // Otherwise the offset animates from the current position to the target, spending
                // 90% of the duration decelerating.
                var da = new DoubleAnimation();
                da.From = from;
                da.To = to;
                da.DecelerationRatio = 0.9;
                da.SpeedRatio = SpeedRatio;
                // The duration keeps the computed time, so 0.625 s stays 0.625 s.
                // da.SpeedRatio then stretches the playback, and at 0.5 that 0.625 s plays over 1.25 s.
                da.Duration = new Duration(TimeSpan.FromSeconds(time));
                // The clock is applied to ScrollOffsetProperty, so each tick reaches
                // ScrollOffsetValueChanged. It is kept in _myControllableClock so it can be
                // paused.
                _myControllableClock = da.CreateClock();
                ApplyAnimationClock(ScrollOffsetProperty, _myControllableClock);
                if (_myControllableClock.Controller != null)
                {
                    _myControllableClock.Controller.Begin();
                }
            }
        }

        private void PauseClockAndScrollViewer()
        {
            PauseClockAndSet_paused(true);
        }

        private void PauseClockAndUnpauseScrollViewer()
        {
            PauseClockAndSet_paused(false);
        }

        /// <summary>
        /// Acts only on an active, unpaused fling clock; with no fling running, _bPaused keeps its
        /// value. The two wrappers differ only in the flag: a mouse down sets it and an overshoot
        /// clears it.
        /// </summary>
        private void PauseClockAndSet_paused(bool scrollViewerPause)
        {
            if (_myControllableClock != null && !_myControllableClock.IsPaused && _myControllableClock.CurrentState == ClockState.Active)
            {
                _bPaused = scrollViewerPause;
                if (_myControllableClock.Controller != null)
                {
                    _myControllableClock.Controller.Pause();
                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Pausing first freezes a running fling at its current offset before the new drag
            // origin is read from VerticalOffset.
            PauseClockAndScrollViewer();
            _mouseDragStartPoint = e.GetPosition(this);
            _mouseDownTime = DateTime.Now;
            // When the captured element's parent is a Popup, the start time is moved far into the
            // past so this gesture never counts as a fling.
            if( Mouse.Captured!=null && ((FrameworkElement)Mouse.Captured).Parent is Popup )
            {
                _mouseDownTime = DateTime.MinValue;
            }
            _scrollStartOffset.X = this.HorizontalOffset;
            _scrollStartOffset.Y = this.VerticalOffset;

            ScrollDirection scrollDirections = ScrollDirection.None;

            if (this.ExtentHeight > this.ViewportHeight)
                scrollDirections |= ScrollDirection.Vertical;

            // if the Extent Width (horizontal size of the actual content) is
            // greater than the viewable area, then this.ViewportWidth is smaller
            // than this.ExtentWidth, and scrolling is enabled
            if (this.ExtentWidth > this.ViewportWidth)
                scrollDirections |= ScrollDirection.Horizontal;

            UpdateCursor(scrollDirections);

            // A ComboBox that holds capture keeps it, so its open drop-down still receives the
            // mouse.
            if (!(e.MouseDevice.Captured is ComboBox))
                CaptureMouse();

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Only None and pure Vertical change the cursor. Horizontal alone, or both directions
        /// together, leave it as it is.
        /// </summary>
        void UpdateCursor( ScrollDirection scrollDirections )
        {
            if (scrollDirections == ScrollDirection.None)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            else if (scrollDirections == ScrollDirection.Vertical)
            {
                this.Cursor = Cursors.ScrollNS;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Offsets come from the total displacement since mouse down: vertical in scroll units
            // via _kVitr, horizontal in pixels. Dragging down 30 px with _kVitr at 1 moves the
            // offset from Y to Y-30.
            if (this.IsMouseCaptured)
            {
                Point currentPosition = e.GetPosition(this);

                Vector delta = new Vector(currentPosition.X - _mouseDragStartPoint.X,
                    currentPosition.Y - _mouseDragStartPoint.Y);

                this.ScrollToHorizontalOffset(_scrollStartOffset.X - delta.X);
                this.ScrollToVerticalOffset(_scrollStartOffset.Y - (delta.Y / _kVitr));
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // While a ComboBox holds capture the mouse up is left entirely to it, and the base
            // handler is not called.
            if (e.MouseDevice.Captured is ComboBox)
                return;

            if (this.IsMouseCaptured)
            {
                UpdateCursor(ScrollDirection.None);
                this.ReleaseMouseCapture();
            }

            var mouseUpPoint = e.GetPosition(this);
            // Only vertical distance is measured here. A move of more than 10 px is a swipe and
            // goes to Scroll, which itself ignores swipes that took 0.4 s or longer.
            if (Math.Abs(_mouseDragStartPoint.Y - mouseUpPoint.Y) > _minSelectionDistance)
            {
                _bPaused = false;
                Scroll(_mouseDragStartPoint.Y, mouseUpPoint.Y, _mouseDownTime, DateTime.Now);
                e.Handled = true;
            }
            else if (_bPaused)
            {
                // This tap only stopped a fling, so the flag is cleared and no click or selection
                // follows; base.OnMouseUp is skipped as well.
                _bPaused = false;
                return;
            }
            else
            {
                // For a tap, the ListBox is taken from the templated parent or, failing that, from
                // a hit test at the pointer followed by a walk up the visual tree.
                var listBox = TemplatedParent as ListBox;

                // If this scrollviewer is for a listbox that is currently in edit mode then find listbox manually
                if (listBox == null)
                {
                    var mouseDownPoint = e.GetPosition(this);
                    var hitResult = VisualTreeHelper.HitTest(this, mouseDownPoint);
                    if (hitResult != null)
                    {
                        if (hitResult.VisualHit is UIElement)
                            listBox = FindVisualParent<ListBox>(hitResult.VisualHit as UIElement);
                        else if (hitResult.VisualHit != null)
                            listBox = FindVisualParent<ListBox>((FrameworkElement)((ContainerVisual)hitResult.VisualHit).Parent);
                    }
                }

                if (listBox != null)
                {
                    Point p = e.GetPosition(listBox);
                    object dataElement = GetObjectDataElement(listBox, p);

                    if (dataElement != null)
                    {
                        // Check selectable elements
                        if (dataElement is ToggleButton)
                        {
                            ToggleButton toggleButton = (ToggleButton)dataElement;
                            toggleButton.IsChecked = ((ToggleButton)dataElement).IsChecked.HasValue ? ((ToggleButton)dataElement).IsChecked = !((ToggleButton)dataElement).IsChecked : ((ToggleButton)dataElement).IsChecked = false;
                        }
                        else if (dataElement is Button)
                        {
                            var dataElementButton = dataElement as Button;
                            // Click is raised on the button directly, invoking its Click handlers.
                            dataElementButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, dataElementButton));
                        }
                        else if (dataElement is TextBox)
                        {
                            var dataElementTextBox = dataElement as TextBox;
                            Point p1 = e.GetPosition(dataElementTextBox);
                            // The caret goes after the character nearest the pointer; snapToText
                            // true yields the nearest character even when the point lies outside
                            // the text.
                            dataElementTextBox.CaretIndex = dataElementTextBox.GetCharacterIndexFromPoint(p1, true) + 1;
                            dataElementTextBox.Focus();
                        }
                        else if (dataElement is ComboBox)
                        {
                            var dataElementComboBox = (dataElement as ComboBox);
                            dataElementComboBox.IsDropDownOpen = true;
                        }
                        else if (listBox.SelectionMode == SelectionMode.Multiple)
                        {
                            // Multiple mode toggles the item's membership. An
                            // InvalidOperationException from the change is ignored, leaving the
                            // selection as it was.
                            try
                            {
                                if (!listBox.SelectedItems.Contains(dataElement))
                                    listBox.SelectedItems.Add(dataElement);
                                else
                                    listBox.SelectedItems.Remove(dataElement);
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                // Extended mode toggles a single selection, so tapping the
                                // selected item clears it; Single mode always selects the tapped
                                // item.
                                if (listBox.SelectionMode == SelectionMode.Extended)
                                    listBox.SelectedItem = listBox.SelectedItem == dataElement ? null : dataElement;
                                else
                                    listBox.SelectedItem = dataElement;
                            }
                            catch (InvalidOperationException)
                            {
                            }

                        }
                    }
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnManipulationBoundaryFeedback(ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the feedback handled stops it from reaching the window, which WPF otherwise
            // shifts when touch panning hits an edge.
            e.Handled = true;
        }

        /// <summary>
        /// Starts with element itself and returns the nearest ancestor-or-self of type T, or null
        /// once the walk passes the root.
        /// </summary>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T in child order, excluding
        /// obj itself, or null if there is none.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks up from the element under the point until ItemContainerGenerator recognizes an
        /// item container, then returns that container's item. The walk stops early at the ListBox
        /// itself, returning null, or at a Button, TextBox, ComboBox or ComboBoxItem, which is
        /// returned instead. A ToggleButton seen on the way is returned only once the walk reaches
        /// a container, and its item is stored in _lastClickedItem. Type checks run on each element
        /// after the step up, so the hit element itself is tested only as a container.
        /// </summary>
        static object GetObjectDataElement(ListBox source, Point point)
        {
            var element = source.InputHitTest(point) as UIElement;
            object retVal = null;

            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    if (element != null)
                    {
                        data = source.ItemContainerGenerator.ItemFromContainer(element);

                        if (data == DependencyProperty.UnsetValue)
                            element = VisualTreeHelper.GetParent(element) as UIElement;
                        if (element == source)
                            return null;
                        // ToggleButton derives from ButtonBase, not Button, so the Button check
                        // below does not catch it.
                        if (element is ToggleButton)
                            retVal = element;
                        if (element is Button)
                            return element;
                        if (element is TextBox)
                            return element;
                        if (element is ComboBox)
                            return element;
                        if (element is ComboBoxItem)
                            return element;
                    }
                    else
                    {
                        // The walk left the visual tree without finding an item container.
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    if (retVal != null)
                    {
                        _lastClickedItem = data;
                        return retVal;
                    }
                    return data;
                }
            }

            return null;
        }
    }
}
