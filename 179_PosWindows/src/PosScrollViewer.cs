using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace Pos.Windows
{
    /// <summary>
    /// PosScrollViewer is an alternative to WPF's ScrollViewer that works well on touchscreens.
    /// Dragging scrolls the content, a quick swipe keeps scrolling with deceleration,
    /// and a short tap selects or activates the item under the pointer.
    /// </summary>
    public class PosScrollViewer : ScrollViewer
    {
        #region ScrollOffset

        /// <summary>
        /// Vertical offset from top to bottom in the scroll viewer.
        /// </summary>
        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }

            set { SetValue(ScrollOffsetProperty, value); }
        }

        /// <summary>
        /// VerticalOffset cannot be animated directly, so animations target this property and the
        /// change handler copies it into the scroll position.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.Register("ScrollOffset", typeof(double), typeof(PosScrollViewer), new UIPropertyMetadata(ScrollOffsetValueChanged));

        private static void ScrollOffsetValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PosScrollViewer myViewer = d as PosScrollViewer;
            if (myViewer != null)
            {
                myViewer.ScrollToVerticalOffset((double)e.NewValue);

                // The animated value is not limited to the scroll range, so the fling clock is
                // paused once it passes either end. _bPaused is cleared so this stop does not
                // swallow the next tap.
                if ((double)e.NewValue > myViewer.ScrollableHeight || (double)e.NewValue < 0)
                {
                    //Stop scrolling if we reach the top or bottom
                    if (myViewer._myControllableClock != null && !myViewer._myControllableClock.IsPaused)
                    {
                        myViewer._bPaused = false;
                        if (myViewer._myControllableClock.Controller != null)
                        {
                            myViewer._myControllableClock.Controller.Pause();
                        }
                    }
                }
            }
        }
        #endregion

        #region Deceleration

        public double Deceleration
        {
            get { return (double)GetValue(DecelerationProperty); }

            set { SetValue(DecelerationProperty, value); }
        }

        /// <summary>
        /// In pixels per second squared, since velocity is pixels per second.
        /// </summary>
        public static readonly DependencyProperty DecelerationProperty =
            DependencyProperty.RegisterAttached("Deceleration", typeof(double), typeof(PosScrollViewer));
        #endregion

        #region SpeedRatio

        public double SpeedRatio
        {
            get { return (double)GetValue(SpeedRatioProperty); }

            set { SetValue(SpeedRatioProperty, value); }
        }

        /// <summary>
        /// Scales both the fling distance and time, and also the animation's playback speed.
        /// </summary>
        public static readonly DependencyProperty SpeedRatioProperty =
            DependencyProperty.RegisterAttached("SpeedRatio", typeof(double), typeof(PosScrollViewer));
        #endregion
        #region MinSwipeDistance

        public double MinSwipeDistance
        {
            get { return (double)GetValue(MinSwipeDistanceProperty); }

            set { SetValue(MinSwipeDistanceProperty, value); }
        }

        /// <summary>
        /// The least distance, in pixels, a quick swipe is treated as having covered.
        /// </summary>
        public static readonly DependencyProperty MinSwipeDistanceProperty =
            DependencyProperty.RegisterAttached("MinSwipeDistance", typeof(double), typeof(PosScrollViewer));
        #endregion

        /// <summary>
        /// Static, so it is shared by every PosScrollViewer. It is set only when a tap hits a
        /// ToggleButton inside an item, and it is brought back into view when the extent changes.
        /// </summary>
        private static object _lastClickedItem = null;

        private AnimationClock _myControllableClock;

        private bool _bPaused = false;

        private Point _mouseDragStartPoint;

        private DateTime _mouseDownTime;

        private Point _scrollStartOffset;

        /// <summary>
        /// Upper bound on swipe velocity, in pixels per second.
        /// </summary>
        private const double _maxVelocity = 2500;

        private const double _maxSwipeTime = 0.4; // Swipe time in seconds

        /// <summary>
        /// A press and release closer than this in Y counts as a tap.
        /// </summary>
        private const double _minSelectionDistance = 10;

        /// <summary>
        /// The item height once CanContentScroll is on; otherwise it stays 1 and offsets stay in
        /// pixels.
        /// </summary>
        private double _kVitr = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="PosScrollViewer"/> class.
        /// </summary>
        public PosScrollViewer()
        {
            this.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.Deceleration = 1000;
            this.SpeedRatio = 0.5;
            this.MinSwipeDistance = 250;
        }

        /// <summary>
        /// Called when a ScrollChanged event occurs.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);

            // I put this here to handle extentHeight and extentWidth changes
            // This messes it up sometimes if you set it statically.  Not sure why.
            if (e.ExtentHeightChange != 0 && e.ExtentHeightChange != this.ExtentHeight)
            {
                this.ScrollToVerticalOffset(this.VerticalOffset);

                ListBox l = this.TemplatedParent as ListBox;
                if (l != null)
                    l.ScrollIntoView(_lastClickedItem);
            }

            if (CanContentScroll && this.TemplatedParent is ListBox)
            {
                ListBox listBox = this.TemplatedParent as ListBox;
                // ContainerFromIndex returns null when the first item is not realized, and then
                // the previous _kVitr is kept.
                FrameworkElement firstContainer = listBox.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
                if (firstContainer != null)
                    _kVitr = firstContainer.ActualHeight;
            }
        }

        /// <summary>
        /// Sets up the scroll animation.
        /// </summary>
        private void Scroll(double startY, double endY, DateTime startTime, DateTime endTime)
        {
            double duration = endTime.Subtract(startTime).TotalSeconds;
            if (duration < _maxSwipeTime)
            {
                // Short flicks are treated as if they covered at least MinSwipeDistance. For
                // example, 40 px in 0.2 s gives max(40, 250) / 0.2 = 1250 px/s. The result is
                // capped at _maxVelocity.
                double velocity = (Math.Max(Math.Abs(endY - startY), MinSwipeDistance)) / duration;
                velocity = Math.Min(_maxVelocity, velocity);
                int direction = 1;
                if (endY > startY)
                {
                    // A finger moving down pulls the content down, which means a smaller offset.
                    direction = -1; // Need to subtract
                }

                // Stopping time and stopping distance under constant deceleration, both scaled by
                // SpeedRatio. With the defaults and 1250 px/s: time = 1250 / 1000 * 0.5 = 0.625 s,
                // and dis = 1250² / 2000 * 0.5 = 390.625 px.
                double time = velocity / Deceleration * SpeedRatio;
                double dis = velocity * velocity / (2 * Deceleration) * SpeedRatio;
                double from = VerticalOffset;
                // VerticalOffset counts items rather than pixels when CanContentScroll is on, so
                // the pixel distance is divided by the item height in _kVitr. With 50 px items,
                // 390.625 px becomes about 7.8 items; with _kVitr still 1 the offset stays in
                // pixels.
                double to = VerticalOffset + dis * direction / _kVitr;

                // Already at the top and flung further up: instead of scrolling, the viewer's own
                // top margin bounces to 150 and back to 0 within 500 ms.
                if (from == 0 && to < 0)// Scroll Top
                {
                    Storyboard _sb = new Storyboard();

                    ThicknessAnimationUsingKeyFrames tuk;
                    tuk = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame kf1 = new SplineThicknessKeyFrame(new Thickness(0, 150, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100)));
                    tuk.KeyFrames.Add(kf1);

                    SplineThicknessKeyFrame kf2 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)), new KeySpline(0, 0.39, 0, 1));
                    tuk.KeyFrames.Add(kf2);
                    _sb.Children.Add(tuk);
                    Storyboard.SetTargetProperty(tuk, new PropertyPath(FrameworkElement.MarginProperty));
                    _sb.Begin(this, false);
                    return;
                }

                // The same bounce at the bottom end, using the bottom margin.
                if (from == this.ScrollableHeight && to > this.ScrollableHeight )// Scroll Bottom
                {
                    Storyboard _sb = new Storyboard();

                    ThicknessAnimationUsingKeyFrames tuk;
                    tuk = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame kf1 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 150), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100)));
                    tuk.KeyFrames.Add(kf1);

                    SplineThicknessKeyFrame kf2 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)), new KeySpline(0, 0.39, 0, 1));
                    tuk.KeyFrames.Add(kf2);
                    _sb.Children.Add(tuk);
                    Storyboard.SetTargetProperty(tuk, new PropertyPath(FrameworkElement.MarginProperty));
                    _sb.Begin(this, true);
                    return;
                }
                // Create a DoubleAnimation to define the from, to,
                // duration and thedecelerationRatio of the animation.
                DoubleAnimation anim = new DoubleAnimation();

                anim.From = from;
                anim.To = to;
                anim.DecelerationRatio = 0.9;
                anim.SpeedRatio = SpeedRatio;
                // The duration keeps fractions of a second, so 0.625 stays 0.625 s. anim.SpeedRatio
                // 0.5 then stretches the playback to 1.25 s.
                anim.Duration = new Duration(TimeSpan.FromSeconds(time));

                // Create a clock and apply it to the animation. This enables you
                // to pause and remove the animation.
                _myControllableClock = anim.CreateClock();
                this.ApplyAnimationClock(PosScrollViewer.ScrollOffsetProperty, _myControllableClock);
                if (_myControllableClock.Controller != null)
                {
                    _myControllableClock.Controller.Begin();
                }
            }
        }

        /// <summary>
        /// Gets where the mouse was clicked to start the event and stops scrolling on mouse down.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // A press during a running fling stops it. _bPaused marks it so the matching release
            // does not also act as a tap.
            if (_myControllableClock != null && !_myControllableClock.IsPaused && _myControllableClock.CurrentState == ClockState.Active)
            {
                this._bPaused = true;

                if (_myControllableClock.Controller != null)
                {
                    _myControllableClock.Controller.Pause();
                }
            }

            _mouseDragStartPoint = e.GetPosition(this);

            // Track time, so they can move the mouse down the scroll.
            _mouseDownTime = DateTime.Now;
            if (Mouse.Captured != null)
            {
                FrameworkElement captured = (FrameworkElement)Mouse.Captured;
                if (captured.Parent is Popup)
                {
                    // A press while a Popup element holds capture gets a start time of MinValue.
                    // The duration then far exceeds _maxSwipeTime, so the release can never start
                    // a fling.
                    _mouseDownTime = DateTime.MinValue;
                }
            }

            // Drag offsets are measured from the position at press, not accumulated per move.
            _scrollStartOffset.X = this.HorizontalOffset;
            _scrollStartOffset.Y = this.VerticalOffset;

            // Update the cursor if can scroll or not
            this.Cursor = (this.ExtentWidth > this.ViewportWidth) ||
                (this.ExtentHeight > this.ViewportHeight) ?
                Cursors.ScrollAll : Cursors.Arrow;

            // Capture is left with a ComboBox that holds it, so its drop-down still gets the
            // click.
            if (!(e.MouseDevice.Captured is ComboBox))
                this.CaptureMouse();

            base.OnPreviewMouseDown(e);
        }

        /// <summary>
        /// We are starting and stopping a drag event while it continues to track the mouse.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                // Get the new scroll position
                Point point = e.GetPosition(this);

                // Determine the new amount to scroll.
                Point delta = new Point(
                    point.X > this._mouseDragStartPoint.X ?
                    -(point.X - this._mouseDragStartPoint.X) :
                    (this._mouseDragStartPoint.X - point.X),
                                        point.Y > this._mouseDragStartPoint.Y ?
                                        -(point.Y - this._mouseDragStartPoint.Y) :
                                        (this._mouseDragStartPoint.Y - point.Y));

                //Scroll to the new position.
                this.ScrollToHorizontalOffset(
                    this._scrollStartOffset.X + delta.X);

                // Dragging down 100 px over 50 px items moves the offset back 2 items. Horizontal
                // stays in pixels.
                this.ScrollToVerticalOffset(
                    this._scrollStartOffset.Y + delta.Y / _kVitr);
            }

            base.OnPreviewMouseMove(e);
        }

        /// <summary>
        /// Once the mouse is up, then we want to update the controls
        /// and stop our scrolling event.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // While a ComboBox holds capture, the release is left wholly to it: no fling, no
            // selection, and no base call.
            if (e.MouseDevice.Captured is ComboBox)
            {
                return;
            }
            // Swipe to Scroll VerticalOffset
            if (this.IsMouseCaptured)
            {
                this.Cursor = Cursors.Arrow;
                this.ReleaseMouseCapture();
            }
            // Get the new scroll position
            // if swipe is bi or more 10 px we don't consider it as a click and update the VerticalOffset depending on the Direction
            // otherwise we select the item
            double mouseDragEndPointY = e.GetPosition(this).Y;
            // Moves over 10 px count as a swipe, and Scroll animates only those under 0.4 s.
            // Handled stops children treating the swipe as a click.
            if (Math.Abs(this._mouseDragStartPoint.Y - mouseDragEndPointY) > _minSelectionDistance)
            {
                _bPaused = false;
                this.Scroll(_mouseDragStartPoint.Y, mouseDragEndPointY, _mouseDownTime, DateTime.Now);
                e.Handled = true;
            }
            else
            {
                // A tap that stopped a fling only stops it.
                if (_bPaused)
                {
                    _bPaused = false;
                    return;
                }
                // Selecting: this is how we get the item out of the listbox.
                ListBox lb = this.TemplatedParent as ListBox;
                // When this viewer is not inside a ListBox template, the ListBox is found upward
                // from the visual under the pointer.
                if (lb == null)
                {
                    Point pLB = e.GetPosition(this);
                    HitTestResult result = VisualTreeHelper.HitTest(this, pLB);
                    if (result != null)
                    {
                        if (result.VisualHit is UIElement)
                            lb = PosScrollViewer.FindVisualParent<ListBox>(result.VisualHit as UIElement);
                        else if (result.VisualHit != null)
                            lb = PosScrollViewer.FindVisualParent<ListBox>((FrameworkElement)((ContainerVisual)result.VisualHit).Parent);
                    }
                }
                if (lb != null)
                {
                    Point p = e.GetPosition(lb);
                    object o = GetObjectDataElement(lb, p);

                    if (o != null)
                    {
                        if (o is ToggleButton)
                        {
                            ToggleButton tb = (ToggleButton)o;
                            // A null (indeterminate) state becomes false; otherwise the state
                            // flips.
                            tb.IsChecked = (tb.IsChecked.HasValue ? ((ToggleButton)o).IsChecked = !((ToggleButton)o).IsChecked : false);
                        }
                        else if (o is Button)
                        {
                            Button b = o as Button;
                            b.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, b));
                        }
                        else if (o is TextBox)
                        {
                            TextBox tbox = o as TextBox;
                            Point mousePos = e.GetPosition(tbox);
                            // Puts the caret after the character nearest the tap.
                            tbox.CaretIndex = tbox.GetCharacterIndexFromPoint(mousePos, true) + 1;
                            tbox.Focus();
                        }
                        else if (o is ComboBox)
                        {
                            var cBox = o as ComboBox;
                            cBox.IsDropDownOpen = true;
                        }
                        else if (lb.SelectionMode == SelectionMode.Multiple)
                        {
                            // Multiple mode toggles the tapped item in or out of the selection.
                            try
                            {
                                // User is multi selecting.
                                // Add and remove items in this mode only.
                                if (!lb.SelectedItems.Contains(o))
                                {
                                    lb.SelectedItems.Add(o);
                                }
                                else
                                {
                                    lb.SelectedItems.Remove(o);
                                }
                            }
                            catch (InvalidOperationException)
                            {
                                // Work around for Single to Multiple ListBox.
                                // Since this control can't actually switch it's selection mode
                                // at run time, when this event occurs it needs to be ignored.
                                // This is only to prevent a crash from happening and not to actually
                                // support chanigng selection modes.
                            }
                        }
                        else
                        {
                            try
                            {
                                if (lb.SelectionMode == SelectionMode.Extended)
                                {
                                    // Extended mode: tapping the selected item clears the
                                    // selection.
                                    lb.SelectedItem = lb.SelectedItem == o ? null : o;
                                }
                                else
                                {
                                    // Single mode always selects, even if the item is already
                                    // selected.
                                    lb.SelectedItem = o;
                                }
                            }
                            catch (InvalidOperationException)
                            {
                                // Work around for Multiple to Single ListBox.
                                // See above comment.
                            }
                        }
                    }
                }
            }
            // Both early returns above skip this call.
            base.OnPreviewMouseUp(e);
        }

        /// <summary>
        /// Search for an element of a certain type in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of element to find.</typeparam>
        /// <param name="element">The parent element.</param>
        /// <returns></returns>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The element itself is tested first, and null is returned when no ancestor matches.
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
        /// Search for an element of a certain type in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of element to find.</typeparam>
        /// <param name="obj">The parent element.</param>
        /// <returns></returns>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first and in child order. The first match is returned, obj itself is never
            // tested, and null is returned when nothing matches.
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
        /// Gets a data item from a list box given a point.
        /// </summary>
        /// <param name="source">A ListBox.</param>
        /// <param name="point">A mouse position.</param>
        /// <returns>The object data element under the mouse.</returns>
        private static object GetObjectDataElement(ListBox source, Point point)
        {
            // Walks up from the hit element until the generator recognizes an item container. It
            // returns null on reaching the ListBox itself (a tap between items) or a non-UIElement
            // parent.
            UIElement element = source.InputHitTest(point) as UIElement;
            object toggle = null;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    // Get the data object from the ListBox container
                    if (element != null)
                    {
                        data = source.ItemContainerGenerator.ItemFromContainer(element);
                        if (data == DependencyProperty.UnsetValue)
                        {
                            // The parent is checked below, so the element first hit is never
                            // tested for type, only its ancestors.
                            element = VisualTreeHelper.GetParent(element) as UIElement;
                        }
                        if (element == source)
                        {
                            return null;
                        }

                        // A ToggleButton does not end the walk. It is returned only after its item
                        // is found, so the item can be recorded in _lastClickedItem.
                        if (element is ToggleButton)
                        {
                            toggle = element; // Saving this element, since a ToggleButton would be found first in the purple box clear pattern control
                        }

                        // Buttons, text boxes and combo boxes inside an item are returned as soon
                        // as they are met, before any item is found.
                        if (element is Button)
                        {
                            return element;
                        }
                        if (element is TextBox)
                        {
                            return element;
                        }
                        if (element is ComboBox)
                        {
                            return element;
                        }
                        if (element is ComboBoxItem)
                        {
                            return element;
                        }
                    }
                    else
                    {
                        return null;// Data is not item, and element is empty
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    // This is the dramemex item found testing for ToggleButton from element recursive parent
                    if (toggle != null)
                    {
                        _lastClickedItem = data;
                        return toggle;
                    }
                    return data;
                }
            }
            return null;
        }
    }
}
