/*
 * Turns the kitchen display's status-bar state into bound text strings. An IDisplayStatusBarModel
 * feeds it: its PropertyChanged events are copied into this view model's own properties, and the
 * UpdateProperties overloads push paging and order counts in from the caller. Each *Text property
 * is built when it is read, and all of them except the display name go blank when the model
 * reports split screen. A DispatcherTimer refreshes the clock text once per second from
 * construction until Dispose detaches the timer and the model.
 */
namespace Pos.Kitchen.ViewModel
{
    using System;
    using System.ComponentModel;
    using Common.Mvvm.Attributes;
    using Interfaces.Models;
    using Interfaces.ViewModels;
    using JetBrains.Annotations;
    using Microsoft.Extensions.Logging;
    using System.Windows.Threading;
    using Interfaces.Enums;

    public class DisplayStatusBarViewModel : StatusBarViewModel, IDisplayStatusBarViewModel
    {
        private string _dateTimeText;

        private DispatcherTimer _dateTimeTimer;

        private string _displayName;

        private bool _isDisposed;
        private readonly ILogger<IDisplayStatusBarViewModel> _logger;

        private IDisplayStatusBarModel _model;

        private string _versionText;


        /// <summary>
        /// Marked as derived from AverageBumpTime. That value is filled from the model's
        /// AverageBumpTimeText in the change handler.
        /// </summary>
        [PropertySource(nameof(AverageBumpTime))]
        public string AverageBumpTimeText => GetAverageBumpTimeText();


        public string DateTimeText
        {
            get => _dateTimeText;
            private set => SetProperty(ref _dateTimeText, value);
        }

        public string DisplayName
        {
            get => _displayName;
            private set => SetProperty(ref _displayName, value);
        }

        [PropertySource(nameof(DisplayName))]
        public string DisplayNameText => GetDisplayNameText();

        [PropertySource(nameof(LoadBalancingOverrideName))]
        public string LoadBalancingOverrideNameText => GetLoadBalancingOverrideNameText();
        [PropertySource(nameof(OrderCount))]
        public string OrderCountText => GetOrderCountText();

        /// <summary>
        /// Depends on four paging values. GetPageText uses DisplayingViewType to pick which pair is
        /// shown.
        /// </summary>
        [PropertySource(nameof(PageIndex), nameof(PageCount), nameof(FirstItemPosition), nameof(LastItemPosition))]
        public string PageText => GetPageText();

        public string VersionText
        {
            get => _versionText;
            private set => SetProperty(ref _versionText, value);
        }

        public DisplayStatusBarViewModel(ILogger<IDisplayStatusBarViewModel> logger, IDisplayStatusBarModel model)
        {
            _logger = logger;

            _model = model;
            _model.PropertyChanged += DisplayStatusBarModelOnPropertyChanged;

            // The timer is created and started here. DispatcherTimer ticks on the dispatcher of
            // the thread that created it. The first clock text appears only after the first
            // one-second tick, so DateTimeText is null until then.
            _dateTimeTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(1000),
            };
            _dateTimeTimer.Tick += DateTimeTimerOnTick;
            _dateTimeTimer.Start();
        }

        private void DateTimeTimerOnTick(object sender, EventArgs e)
        {
            // With split screen on, the clock stands alone. Otherwise it gets the same " - "
            // separator the other segments use. hh is the 12-hour hour, so 14:07:09 shows as
            // 02:07:09.
            if (_model.IsSplitScreenEnabled)
            {
                DateTimeText = $"{DateTime.Now:MM/dd/yyyy - hh:mm:ss}";
            }
            else
            {
                DateTimeText = $"{" - "}{DateTime.Now:MM/dd/yyyy - hh:mm:ss}";
            }
        }

        private void DisplayStatusBarModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Model property names are matched against this class's own property names, so the
            // model must raise them under those names. The model's AverageBumpTimeText is stored
            // in the base AverageBumpTime.
            if (Equals(e.PropertyName, nameof(DisplayName)))
            {
                DisplayName = _model.DisplayName;
            }
            else if (Equals(e.PropertyName, nameof(VersionText)))
            {
                VersionText = _model.VersionText;
            }
            else if (Equals(e.PropertyName, nameof(LoadBalancingOverrideName)))
            {
                LoadBalancingOverrideName = _model.LoadBalancingOverrideName;
            }
            else if (Equals(e.PropertyName, nameof(AverageBumpTimeText)))
            {
                AverageBumpTime = _model.AverageBumpTimeText;
            }
            else if (Equals(e.PropertyName, nameof(_model.IsSplitScreenEnabled)))
            {
                // The split-screen flag is not listed as a PropertySource of any text property.
                // Each text that checks the flag is therefore re-raised by hand here.
                // DisplayNameText does not check the flag and is not raised.
                OnPropertyChanged(nameof(LoadBalancingOverrideNameText));
                OnPropertyChanged(nameof(AverageBumpTimeText));
                OnPropertyChanged(nameof(PageText));
                OnPropertyChanged(nameof(OrderCountText));
                OnPropertyChanged(nameof(DateTimeText));
            }
        }

        /// <summary>
        /// Stops and unhooks the timer and unsubscribes from the model, so neither keeps calling
        /// into this instance. The null checks make a second pass skip the work already done.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_dateTimeTimer != null)
                {
                    _dateTimeTimer.Stop();
                    _dateTimeTimer.Tick -= DateTimeTimerOnTick;
                    _dateTimeTimer = null;
                }

                if (_model != null)
                {
                    _model.PropertyChanged -= DisplayStatusBarModelOnPropertyChanged;
                    _model = null;
                }
            }
        }

        public void Dispose()
        {
            // A second Dispose call is not ignored: it is logged as an error and throws
            // ObjectDisposedException.
            if (_isDisposed)
            {
                _logger.LogError("Kitchen-DisplayStatusBar: DisplayStatusBarViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(DisplayStatusBarViewModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
            _logger.LogDebug("Kitchen-DisplayStatusBar: DisplayStatusBarViewModel object has been disposed.");
        }

        private string GetAverageBumpTimeText()
        {
            if (_model.IsSplitScreenEnabled)
            {
                return string.Empty;
            }

            // Example: with ShowAverageBumpTime set and AverageBumpTime "4:30", the text is " -
            // 4:30". If the flag is cleared, the text is empty.
            return _model.ShowAverageBumpTime ? $"{" - "}{AverageBumpTime}" : string.Empty;
        }

        private string GetDisplayNameText()
        {
            return $"{" - "}{DisplayName}";
        }

        private string GetLoadBalancingOverrideNameText()
        {
            if (_model.IsSplitScreenEnabled)
            {
                return string.Empty;
            }

            // Empty unless load balancing is on and an override name with visible characters is
            // set. A whitespace-only name counts as missing.
            return _model.IsLoadBalancingEnabled && !string.IsNullOrWhiteSpace(LoadBalancingOverrideName)
                ? $"{" - "}{LoadBalancingOverrideName}"
                : string.Empty;
        }

        private string GetOrderCountText()
        {
            if (_model.IsSplitScreenEnabled)
            {
                return string.Empty;
            }

            // Example: OrderCount 12 gives " - Total Orders 12".
            return string.Format("{0}Total Orders {1}", " - ", OrderCount);
        }

        private string GetPageText()
        {
            if (_model.IsSplitScreenEnabled)
            {
                return string.Empty;
            }

            // The Ticket view shows the item range, e.g. "Items 4 to 9". Any other view shows
            // pages, e.g. PageIndex 2 and PageCount 5 give "Page 2 of 5".
            return DisplayingViewType == DisplayViewType.Ticket
                ? $"Items {FirstItemPosition} to {LastItemPosition}"
                : $"Page {PageIndex} of {PageCount}";
        }

        public void UpdateProperties()
        {
            // Asks the model to refresh, then copies only the version text. The other model values
            // arrive through PropertyChanged.
            _model.UpdateProperties();
            VersionText = _model.VersionText;
        }

        public void UpdateProperties(int pageIndex, int pageCount, int orderTotal, int firstItemPosition, int lastItemPosition,
                                     DisplayViewType displayViewType)
        {
            _model.UpdateProperties();
            VersionText = _model.VersionText;

            PageIndex = pageIndex;
            PageCount = pageCount;
            OrderCount = orderTotal;
            FirstItemPosition = firstItemPosition;
            LastItemPosition = lastItemPosition;
            DisplayingViewType = displayViewType;

            // PageText is raised once, after all six paging values are in place.
            OnPropertyChanged(nameof(PageText));
        }
    }
}
