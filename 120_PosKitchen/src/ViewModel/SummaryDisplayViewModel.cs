using System;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using System.Collections.ObjectModel;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    /// Provides bindable properties and commands for SummaryDisplayView
    /// </summary>
    public class SummaryDisplayViewModel : ComputedBindableBase, ISummaryDisplayViewModel
    {

#region Private Fields


        private DelegateCommand _closeCommand;

        private bool _isTouchScreenEnabled;
        private ILogger<ISummaryDisplayViewModel> _logger;
        private ISummaryDisplayModel _model;
        private string _orderItemFontName;
        private double _orderItemFontSize;
        private bool _show;

        private ObservableCollection<ISummaryItemModel> _summaryItemModels;
#endregion Private fields


#region Public properties


        /// <summary>
        /// Close Command
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                // Created on first read and reused after that.
                return _closeCommand ?? (_closeCommand = new DelegateCommand(CloseExecuted));
            }
        }
        /// <summary>
        /// True if Dispose has been called
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// True if touch screen is enabled
        /// </summary>
        public bool IsTouchScreenEnabled
        {
            get { return _isTouchScreenEnabled; }
            private set { SetProperty(ref _isTouchScreenEnabled, value); }
        }

        /// <summary>
        /// Name of font used for Summary display button
        /// </summary>
        public string OrderItemFontName
        {
            get { return _orderItemFontName; }
            private set { SetProperty(ref _orderItemFontName, value); }
        }

        /// <summary>
        /// Size of font used for Summary display button
        /// </summary>
        public double OrderItemFontSize
        {
            get { return _orderItemFontSize; }
            private set { SetProperty(ref _orderItemFontSize, value); }
        }

        /// <summary>
        /// True if the summary display should be shown
        /// </summary>
        public bool Show
        {
            get { return _show; }
            set { SetProperty(ref _show, value); }
        }

        /// <summary>
        /// The collection of <see cref="ISummaryItemModel"/> to bind to
        /// </summary>
        public ObservableCollection<ISummaryItemModel> SummaryItemModels
        {
            get { return _summaryItemModels; }
            private set { SetProperty(ref _summaryItemModels, value); }
        }

#endregion Public properties


#region Constructors


        /// <summary>
        /// Constructor
        /// </summary>
        public SummaryDisplayViewModel(ILogger<ISummaryDisplayViewModel> logSource,
                                       ISummaryDisplayModel model)
        {
            _logger = logSource;
            _model = model;
            // Default size until UpdateProperties reads the configured one.
            OrderItemFontSize = 18;
            SummaryItemModels = new ObservableCollection<ISummaryItemModel>();
        }


#endregion Constructors


#region Event-handling methods


        /// <summary>
        /// Close Command Executed
        /// </summary>
        private void CloseExecuted()
        {
            Show = false;
        }


#endregion Event-handling methods


#region Dispose Methods


        /// <summary>
        /// Handles cleanup logic for disposable objects
        /// </summary>
        /// <param name="isDisposing">True if the object is explicitly being disposed, False if called by the finalizer.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // The model is owned here and released only on explicit disposal; it is nulled so
            // later calls on it fail rather than use a disposed model.
            if (isDisposing &&_model != null)
            {
                _model.Dispose();
                _model = null;
            }
        }

        /// <summary>
        /// Explicitly disposes the ViewModel
        /// </summary>
        public void Dispose()
        {
            // A second Dispose is logged and throws instead of being ignored.
            if (IsDisposed)
            {
                _logger.LogError("SummaryDisplayViewModel object has called disposed multiple times");
                throw new ObjectDisposedException("SummaryDisplayViewModel");
            }

            Dispose(true);
            // Set after cleanup, so if Dispose(true) throws, the object still counts as not
            // disposed.
            IsDisposed = true;

            // Suppress finalization.
            GC.SuppressFinalize(this);
        }


#endregion Dispose methods


#region Public methods


        /// <summary>
        /// Must not be called after Dispose, since the model reference is nulled then.
        /// </summary>
        public void Update()
        {
            _model.Update();
            // A new collection replaces the old one so bindings get a single change notification
            // instead of one per added item.
            ObservableCollection<ISummaryItemModel> summaryItemModels = new ObservableCollection<ISummaryItemModel>();
            foreach (ISummaryItemModel summaryItemModel in _model.SummaryItemModels)
            {
                summaryItemModels.Add(summaryItemModel);
            }
            SummaryItemModels = summaryItemModels;
        }

        /// <summary>
        /// Updates properties with data from the model
        /// </summary>
        public void UpdateProperties()
        {
            _model.UpdateProperties();
            IsTouchScreenEnabled = _model.IsTouchScreenEnabled;
            OrderItemFontName = _model.OrderItemFontName;
            OrderItemFontSize = _model.OrderItemFontSize;
        }


#endregion Public methods
    }
}
