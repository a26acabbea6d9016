/*
 * Presents one kitchen view's status bar as formatted text. The model's PropertyChanged events are
 * copied into base-class and local properties by ViewStatusBarModelOnPropertyChanged, and the
 * computed text properties build their strings from those values on each read. Initialize must set
 * IsPrimary before either UpdateProperties overload runs, because the model uses it to choose the
 * primary or secondary view's state; the paging overload also stores counts and positions supplied
 * by the caller.
 */
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Attributes;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.ViewModel
{
    public class ViewStatusBarViewModel : StatusBarViewModel, IViewStatusBarViewModel
    {
#region Fields

        private bool _isViewActive;
        private bool _isPrimary;
        private bool _isToggleActiveViewEnabled;
        private ILogger<IViewStatusBarViewModel> _logger;
        private readonly IViewStatusBarModel _model;
        private string _viewNameText;
        private ViewOrientationType _viewOrientation;

#endregion

#region Properties

        /// <summary>
        /// Computed on read; PropertySource names the property whose change this text depends on.
        /// </summary>
        [PropertySource("AverageBumpTime")]
        public string AverageBumpTimeText
        {
            get { return GetAverageBumpTimeText(); }
        }

        /// <summary>
        /// Unlike the SetProperty-backed properties, this setter raises PropertyChanged even when
        /// the value is unchanged.
        /// </summary>
        public bool IsPrimary
        {
            get { return _isPrimary; }
            set
            {
                _isPrimary = value;
                OnPropertyChanged(nameof(IsPrimary));
            }
        }

        public bool IsToggleActiveViewEnabled
        {
            get { return _isToggleActiveViewEnabled; }
            private set
            {
                SetProperty(ref _isToggleActiveViewEnabled, value, nameof(IsToggleActiveViewEnabled));
            }
        }

        public bool IsViewActive
        {
            get { return _isViewActive; }
            set
            {
                _isViewActive = value;
                OnPropertyChanged(nameof(IsViewActive));
            }
        }

        [PropertySource("LoadBalancingOverrideName")]
        public string LoadBalancingOverrideNameText
        {
            get { return GetLoadBalancingOverrideNameText(); }
        }

        [PropertySource("OrderCount")]
        public string OrderCountText
        {
            get { return GetOrderCountText(); }
        }

        [PropertySource("PageIndex", "PageCount")]
        public string PageText
        {
            get { return GetPageText(); }
        }

        public string ViewNameText
        {
            get { return _viewNameText; }
            private set
            {
                SetProperty(ref _viewNameText, value, nameof(ViewNameText));
            }
        }

        public ViewOrientationType ViewOrientation
        {
            get { return _viewOrientation; }
            private set
            {
                SetProperty(ref _viewOrientation, value, nameof(ViewOrientation));
            }
        }

#endregion

        public ViewStatusBarViewModel(ILogger<IViewStatusBarViewModel> logger, IViewStatusBarModel model)
        {
            _logger = logger;
            _model = model;
            // From here on, each property change the model raises updates the mirrored properties
            // through this handler.
            _model.PropertyChanged += ViewStatusBarModelOnPropertyChanged;
        }

        private string GetAverageBumpTimeText()
        {
            // With the time shown and AverageBumpTime "3:45", the result is " - 3:45"; when hidden
            // it is an empty string.
            return _model.ShowAverageBumpTime ? " - " + AverageBumpTime : string.Empty;
        }

        private string GetLoadBalancingOverrideNameText()
        {
            // Blank or whitespace override names produce no suffix even when load balancing is on.
            if (_model.IsLoadBalancingEnabled && !string.IsNullOrWhiteSpace(LoadBalancingOverrideName))
            {
                return " - " + LoadBalancingOverrideName;
            }
            return string.Empty;
        }

        private string GetOrderCountText()
        {
            // With OrderCount 12 this yields " - Total Orders 12".
            return $"{" - "}Total Orders {OrderCount}";
        }

        private string GetPageText()
        {
            // List views show item positions, such as "Items 5 to 12"; other view types show
            // pages, such as "Page 2 of 4".
            return DisplayingViewType == DisplayViewType.List ? $"Items {FirstItemPosition} to {LastItemPosition}" : $"Page {PageIndex} of {PageCount}";
        }

        public void Initialize(bool isPrimary, ViewOrientationType orientation)
        {
            IsPrimary = isPrimary;
            ViewOrientation = orientation;
        }

        public void UpdateProperties()
        {
            // Only the model refreshes here; this view model's own fields change through the
            // model's property-change events.
            _model.UpdateProperties(IsPrimary);
        }

        public void UpdateProperties(int pageIndex, int pageCount, int orderTotal, int startItemIndex, int endItemIndex, DisplayViewType displayViewType)
        {
            _model.UpdateProperties(IsPrimary);
            PageIndex = pageIndex;
            PageCount = pageCount;
            OrderCount = orderTotal;
            FirstItemPosition = startItemIndex;
            LastItemPosition = endItemIndex;
            DisplayingViewType = displayViewType;

            // PageText is raised explicitly because item positions and view type are not among its
            // PropertySource names.
            OnPropertyChanged(nameof(PageText));
        }

        private void ViewStatusBarModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared as strings; names not listed here are ignored.
            if (Equals(e.PropertyName, nameof(_model.ViewName)))
            {
                ViewNameText = _model.ViewName;
            }
            else if (Equals(e.PropertyName, nameof(_model.LoadBalancingOverrideName)) || Equals(e.PropertyName, nameof(_model.IsLoadBalancingEnabled)))
            {
                LoadBalancingOverrideName = _model.LoadBalancingOverrideName;
            }
            else if (Equals(e.PropertyName, nameof(_model.AverageBumpTimeText)) || Equals(e.PropertyName, nameof(_model.ShowAverageBumpTime)))
            {
                // When the model hides the time, AverageBumpTime is set to null;
                // GetAverageBumpTimeText also checks ShowAverageBumpTime, so no stale value is
                // displayed.
                AverageBumpTime = _model.ShowAverageBumpTime ? _model.AverageBumpTimeText : null;
            }
            else if (Equals(e.PropertyName, nameof(_model.IsToggleActiveViewEnabled)))
            {
                IsToggleActiveViewEnabled = _model.IsToggleActiveViewEnabled;
            }
            else if (Equals(e.PropertyName, nameof(_model.ViewOrientation)))
            {
                ViewOrientation = _model.ViewOrientation;
            }
        }
    }
}
