using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IStatusBarViewModel" />
    public abstract class StatusBarViewModel : ComputedBindableBase, IStatusBarViewModel
    {
        /// <summary>
        /// Paging starts at one page so the status bar shows a valid "1 of 1" before any layout has
        /// measured how many screens the cards need.
        /// </summary>
        private int _pageCount = 1;
        /// <summary>
        /// Page index is one-based, matching the starting page count of one.
        /// </summary>
        private int _pageIndex = 1;
        private string _averageBumpTime;
        private string _loadBalancingOverrideName;
        private int _orderCount;
        private DisplayViewType _displayingViewType;
        private int _endItemIndex;
        private int _startItemIndex;

        public DisplayViewType DisplayingViewType
        {
            get { return _displayingViewType; }
            set { SetProperty(ref _displayingViewType, value); }
        }

        public string AverageBumpTime
        {
            get { return _averageBumpTime; }
            // Only derived view models set this, already formatted as display text, so the bar
            // shows it unchanged.
            protected set { SetProperty(ref _averageBumpTime, value); }
        }

        public string LoadBalancingOverrideName
        {
            get { return _loadBalancingOverrideName; }
            // Only derived view models set this; it holds the override's display name.
            protected set { SetProperty(ref _loadBalancingOverrideName, value); }
        }

        public int OrderCount
        {
            get { return _orderCount; }
            set { SetProperty(ref _orderCount, value); }
        }

        /// <summary>
        /// Gets or sets the total amount of pages that can be show next to each other, horizontally.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set { SetProperty(ref _pageCount, value); }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected page.
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set { SetProperty(ref _pageIndex, value); }
        }

        /// <summary>
        /// The first visible card on the current page.
        /// </summary>
        public int FirstItemPosition
        {
            // Backed by _startItemIndex; together with LastItemPosition it gives the range of
            // visible cards for the current page.
            get { return _startItemIndex; }
            set { SetProperty(ref _startItemIndex, value); }
        }

        /// <summary>
        /// The last visible card on the current page.
        /// </summary>
        public int LastItemPosition
        {
            get => _endItemIndex;
            set => SetProperty(ref _endItemIndex, value);
        }
    }
}
