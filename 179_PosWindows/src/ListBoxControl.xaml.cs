using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows
{
    /// <summary>
    /// This class allows the ListBox to share a scrollviewer
    /// </summary>
    public class ListBoxControl : ListBox, INotifyPropertyChanged
    {
        /// <summary>
        /// Whether there is a page below the current one
        /// </summary>
        private bool _isPageDownEnabled;
        /// <summary>
        /// Whether there is a page above the current one
        /// </summary>
        private bool _isPageUpEnabled;
        /// <summary>
        /// Internal scrollviewer stored in the ListBox
        /// </summary>
        internal ScrollViewer ScrollViewer;

        /// <summary>
        /// Whether the down arrow is shown
        /// </summary>
        public bool IsPageDownEnabled
        {
            get => _isPageDownEnabled;
            set
            {
                // Notifies only on a real change, so repeated ScrollChanged calls raise nothing
                // for an unchanged state.
                if (_isPageDownEnabled != value)
                {
                    _isPageDownEnabled = value;
                    OnPropertyChanged("IsPageDownEnabled");
                }
            }
        }
        /// <summary>
        /// Wether the up arrow is shown
        /// </summary>
        public bool IsPageUpEnabled
        {
            get => _isPageUpEnabled;
            set
            {
                if (_isPageUpEnabled != value)
                {
                    _isPageUpEnabled = value;
                    OnPropertyChanged("IsPageUpEnabled");
                }
            }
        }

        /// <summary>
        /// Only code holding this key can set the value; the default of 1 shows page 1 before any
        /// scroll.
        /// </summary>
        internal static readonly DependencyPropertyKey VerticalCurrentPageKey =
           DependencyProperty.RegisterReadOnly(
                nameof(VerticalCurrentPage),
                typeof(int),
                typeof(ListBoxControl),
                new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty VerticalCurrentPageProperty
            = VerticalCurrentPageKey.DependencyProperty;

        public int VerticalCurrentPage
        {
            get => (int)GetValue(VerticalCurrentPageProperty);
            private set => SetValue(VerticalCurrentPageKey, value);
        }

        internal static readonly DependencyPropertyKey VerticalTotalPageKey =
            DependencyProperty.RegisterReadOnly(
                nameof(VerticalTotalPage),
                typeof(int),
                typeof(ListBoxControl),
                new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty VerticalTotalPageProperty
            = VerticalTotalPageKey.DependencyProperty;

        public int VerticalTotalPage
        {
            get => (int)GetValue(VerticalTotalPageProperty);
            private set => SetValue(VerticalTotalPageKey, value);
        }

        private const double FloatingPointTollerance = 0.0001;

        /// <summary>
        /// Returns the current page for the ListBox
        /// </summary>
        /// <param name="direction">
        /// The orientation of the ListBox
        /// </param>
        private int GetCurrentPage(Orientation direction)
        {
            var currentPage = 1;
            if (ScrollViewer != null && direction == Orientation.Vertical)
            {
                // A zero viewport occurs before the first layout. Dividing by it gives infinity or
                // NaN, which Convert.ToInt32 rejects with an OverflowException, so page 1 is used
                // instead. The added 0.49 moves to the next page once the top passes a page start.
                // With a viewport of 10, offset 0 gives page 1, offsets 5 and 10 give page 2, and
                // offset 15 gives page 3.
                currentPage = Math.Abs(ScrollViewer.ViewportHeight) < FloatingPointTollerance
                    ? 1
                    : Convert.ToInt32(Math.Round(ScrollViewer.VerticalOffset / ScrollViewer.ViewportHeight + 0.49) + 1);
            }
            // A page below 1 is never reported.
            return currentPage <= 0 ? 1 : currentPage;
        }

        /// <summary>
        /// Returns the total page of the ListBox
        /// </summary>
        /// <param name="direction">
        /// The orientation of the ListBox
        /// </param>
        private int GetTotalPage(Orientation direction)
        {
            var totalPage = 1;
            if (ScrollViewer != null && direction == Orientation.Vertical)
            {
                // The added 0.49 makes this a ceiling for all but tiny fractions. An extent of 25
                // over a viewport of 10 gives 2.99, so 3 pages; an extent of 20 gives 2.49, so 2
                // pages.
                totalPage = Math.Abs(ScrollViewer.ViewportHeight) < FloatingPointTollerance
                    ? 1
                    : Convert.ToInt32(Math.Round(ScrollViewer.ExtentHeight / ScrollViewer.ViewportHeight + 0.49));
            }
            // An empty list has extent 0 and would count 0 pages, so 1 is the minimum.
            return totalPage <= 0 ? 1 : totalPage;
        }

        /// <summary>
        /// Returns the element itself or its first visual descendant of the given type if one exists
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject element) where T : Visual
        {
            if (element == null)
            {
                return null;
            }

            // Depth-first: the element itself is tested before its children, the first match in
            // child order wins, and null comes back when the subtree has none.
            var child = element as T;
            if (child != null)
            {
                return child;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                child = GetVisualChild<T>(VisualTreeHelper.GetChild(element, i));
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <inheritdoc />
        /// <summary>
        /// Override the method OnApplyTemplate to get the Template CHild and get ScrollViewer
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no "Bd" part or no ScrollViewer inside it, ScrollViewer stays
            // null and both page values keep their default of 1.
            var border = GetTemplateChild("Bd");
            ScrollViewer = GetVisualChild<ScrollViewer>(border);
            if (ScrollViewer != null)
            {
                // Hidden, unlike Disabled, keeps the content scrollable while not drawing the
                // bars.
                ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                // Logical scrolling: with a panel that supports it, offset and extent are counted
                // in items, so a page is one viewport's worth of items.
                ScrollViewer.CanContentScroll = true;
                ScrollViewer.ScrollChanged += OnScrollChanged;
            }
        }

        /// <summary>
        /// Property changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event for the given property
        /// </summary>
        /// <param name="name">
        /// Name of the property which has been changed
        /// </param>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Get value for Page changes when the scrollbar is changing
        /// </summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Total is stored before current, so the arrow flags below compare fresh values of
            // both.
            var currentPage = GetTotalPage(Orientation.Vertical);
            if (VerticalTotalPage != currentPage)
            {
                VerticalTotalPage = currentPage;
            }

            currentPage = GetCurrentPage(Orientation.Vertical);
            if (VerticalCurrentPage != currentPage)
            {
                VerticalCurrentPage = currentPage;
            }

            var isPageUpEnabled = false;
            var isPageDownEnabled = false;

            // Up is enabled only past page 1, and down only before the last page; with a single
            // page both are off.
            if (VerticalCurrentPage > 1)
            {
                isPageUpEnabled = true;
            }

            if (VerticalCurrentPage < VerticalTotalPage)
            {
                isPageDownEnabled = true;
            }

            IsPageUpEnabled = isPageUpEnabled;
            IsPageDownEnabled = isPageDownEnabled;
        }
    }
}
