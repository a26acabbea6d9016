using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows
{
    /// <summary>
    /// This class allows the ListView to share a scrollviewer
    /// </summary>
    public class ListViewControl : ListView, INotifyPropertyChanged
    {
        /// <summary>
        /// Whether there is a page above the current one
        /// </summary>
        private bool _isPageUpEnabled;

        /// <summary>
        /// Whether there is a page below the current one
        /// </summary>
        private bool _isPageDownEnabled;

        /// <summary>
        /// Internal scrollviewer stored in the ListView
        /// </summary>
        internal ScrollViewer _scrollViewer;


        /// <summary>
        /// Only code holding this key can set the value; the default of 1 applies before any
        /// scroll.
        /// </summary>
        internal static readonly DependencyPropertyKey VerticalTotalPageKey =
            DependencyProperty.RegisterReadOnly(
            nameof(VerticalTotalPage),
            typeof(int),
            typeof(ListViewControl),
            new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty VerticalTotalPageProperty
            = VerticalTotalPageKey.DependencyProperty;

        /// <summary>
        /// This property gets or sets the total number of pages required to show all the content
        /// when the orientation is Vertical.
        /// </summary>
        public int VerticalTotalPage
        {
            get => (int)GetValue(VerticalTotalPageProperty);
            private set => SetValue(VerticalTotalPageKey, value);
        }

        internal static readonly DependencyPropertyKey VerticalCurrentPageKey =
            DependencyProperty.RegisterReadOnly(
                nameof(VerticalCurrentPage),
                typeof(int),
                typeof(ListViewControl),
                new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty VerticalCurrentPageProperty
            = VerticalCurrentPageKey.DependencyProperty;

        /// <summary>
        /// This property gets or sets the current page when user is scrolling
        /// </summary>
        public int VerticalCurrentPage
        {
            get => (int)GetValue(VerticalCurrentPageProperty);
            private set => SetValue(VerticalCurrentPageKey, value);
        }

        /// <summary>
        /// Whether the to scroll up the ListView
        /// </summary>
        public bool IsPageUpEnabled
        {
            get => _isPageUpEnabled;
            set
            {
                // Notifies only on a real change, so repeated sets to the same value raise
                // nothing.
                if (_isPageUpEnabled != value)
                {
                    _isPageUpEnabled = value;
                    OnPropertyChanged("IsPageUpEnabled");
                }
            }
        }

        /// <summary>
        /// Whether to scroll down the ListView
        /// </summary>
        public bool IsPageDownEnabled
        {
            get => _isPageDownEnabled;
            set
            {
                if (_isPageDownEnabled != value)
                {
                    _isPageDownEnabled = value;
                    OnPropertyChanged("IsPageDownEnabled");
                }
            }
        }

        /// <summary>
        /// Gets the ScrollViewer from the template and listens to its scroll changes
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If there is no "Bd" part or no ScrollViewer inside it, both page values stay at 1.
            var border = GetTemplateChild("Bd");
            _scrollViewer = GetVisualChild<ScrollViewer>(border);
            if (_scrollViewer != null)
            {
                _scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                // Unlike the ListBox, the vertical bar stays on screen here.
                _scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                // Physical scrolling: offset and extent are in pixels, so a page is one viewport
                // height and rows may be cut at the edge. In WPF this also turns off item
                // virtualization.
                _scrollViewer.CanContentScroll = false;
                _scrollViewer.ScrollChanged += OnScrollChanged;
            }
        }

        /// <summary>
        /// Get value for Page changes when the scrollbar is changing
        /// </summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the page numbers change here; IsPageUpEnabled and IsPageDownEnabled keep
            // whatever their setters last received.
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
        }

        /// <summary>
        /// Returns the total page of the ListView
        /// </summary>
        /// <param name="direction">
        /// The orientation of the ListView
        /// </param>
        private int GetTotalPage(Orientation direction)
        {
            var totalPage = 1;
            if ((_scrollViewer != null) && (direction == Orientation.Vertical))
            {
                // Only an exact zero viewport is caught; it would give infinity or NaN, which
                // Convert.ToInt32 throws on. The 0.49 acts as a ceiling: an extent of 250 over a
                // viewport of 100 gives 2.99, so 3 pages.
                totalPage = _scrollViewer.ViewportHeight == 0 ? totalPage : Convert.ToInt32(Math.Round(_scrollViewer.ExtentHeight / _scrollViewer.ViewportHeight + 0.49));
            }
            // An empty list has extent 0, so 1 is the minimum.
            return totalPage <= 0 ? 1 : totalPage;
        }

        /// <summary>
        /// Returns the current page for the ListView
        /// </summary>
        /// <param name="direction">
        /// The orientation of the ListView
        /// </param>
        private int GetCurrentPage(Orientation direction)
        {
            var currentPage = 1;
            if ((_scrollViewer != null) && (direction == Orientation.Vertical))
            {
                // A viewport of 100 with offset 0 gives page 1; offset 50 gives 0.99, which rounds
                // to 1, so page 2; offset 150 gives page 3.
                currentPage = _scrollViewer.ViewportHeight == 0 ? currentPage : Convert.ToInt32(Math.Round(_scrollViewer.VerticalOffset / _scrollViewer.ViewportHeight + 0.49) + 1);
            }
            return currentPage <= 0 ? 1 : currentPage;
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

            // Depth-first: the element itself is tested first, then children in order, and null
            // comes back when none match.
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
    }
}
