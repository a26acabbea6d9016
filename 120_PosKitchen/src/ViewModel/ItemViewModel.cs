/*
 * Presents one line of a kitchen order, either an order item or a modifier, for binding.
 * Initialize copies the fields of an IItemModel, picks foreground and note colors from its sent,
 * held, voided and editing flags, and builds one child view model per modifier through
 * IItemFactory. Once the item has a sent time, a one-second System.Timers.Timer starts a
 * BackgroundWorker that recomputes ElapsedTimeText from that time. Dispose stops the timer,
 * unhooks and disposes the worker, and disposes the model, which this instance owns after
 * Initialize.
 */
namespace Pos.Kitchen.ViewModel
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Security.Policy;
    using System.Windows.Media;
    using Interfaces.Enums;
    using Common.Mvvm.Base;
    using Interfaces.Factories;
    using Interfaces.Models;
    using Interfaces.ViewModels;
    using JetBrains.Annotations;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Timers;

    public class ItemViewModel : ComputedBindableBase, IItemViewModel
    {
        /// <summary>
        /// Backs OrderItemBackgroundColor.
        /// </summary>
        private Color _backgroundColor;

        private int _bumpNumber;

        private string _destinationName;

        private string _elapsedTimeText;

        private bool _isDisposed;

        private bool _isFired;

        private bool _isSelected;

        private bool _isVoided;

        private string _itemDescription;

        private readonly IItemFactory _itemFactory;

        private int _kitchenOrderId;

        private readonly ILogger<IItemViewModel> _logger;

        private IItemModel _model;

        private Color _noteForegroundColor;

        private string _noteText;

        /// <summary>
        /// Raises Elapsed on a thread-pool thread every second once Initialize starts it. Its only
        /// job is to start the background worker.
        /// </summary>
        private System.Timers.Timer _orderElapsedTimer;

        private string _orderItemFontName;

        private double _orderItemFontSize;

        private Color _orderItemForegroundColor;

        private int _orderItemId;

        private OrderItemType _orderItemType;

        private string _orderName;

        private int _pageIndex;

        /// <summary>
        /// Does the elapsed-time calculation away from the timer's thread. The timer skips ticks
        /// while this worker is still busy.
        /// </summary>
        private BackgroundWorker _setElapsedTimeBackgroundWorker;

        private int _viewId;



        public int BumpNumber
        {
            get => _bumpNumber;
            set => SetProperty(ref _bumpNumber, value);
        }


        public string DestinationName
        {
            get => _destinationName;
            private set => SetProperty(ref _destinationName, value);
        }

        public string ElapsedTimeText
        {
            get => _elapsedTimeText;
            private set => SetProperty(ref _elapsedTimeText, value);
        }

        public bool IsFired
        {
            get => _isFired;
            private set => SetProperty(ref _isFired, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsVoided
        {
            get => _isVoided;
            private set => SetProperty(ref _isVoided, value);
        }

        /// <summary>
        /// A PageIndex of 0 means the item is on no page.
        /// </summary>
        public bool IsDisplayed => PageIndex != 0;

        public string ItemDescription
        {
            get => _itemDescription;
            private set => SetProperty(ref _itemDescription, value);
        }

        /// <summary>
        /// Starts empty from the constructor. Initialize fills it with one view model per modifier
        /// of the model.
        /// </summary>
        public ObservableCollection<IItemModifierViewModel> ItemModifierViewModels { get; set; }

        public int KitchenOrderId
        {
            get => _kitchenOrderId;
            private set => SetProperty(ref _kitchenOrderId, value);
        }

        public Color NoteForegroundColor
        {
            get => _noteForegroundColor;
            private set => SetProperty(ref _noteForegroundColor, value);
        }

        public string NoteText
        {
            get => _noteText;
            private set => SetProperty(ref _noteText, value);
        }

        public Color OrderItemBackgroundColor
        {
            get => _backgroundColor;
            private set => SetProperty(ref _backgroundColor, value);
        }

        public string OrderItemFontName
        {
            get => _orderItemFontName;
            private set => SetProperty(ref _orderItemFontName, value);
        }

        public double OrderItemFontSize
        {
            get => _orderItemFontSize;
            private set => SetProperty(ref _orderItemFontSize, value);
        }

        public Color OrderItemForegroundColor
        {
            get => _orderItemForegroundColor;
            private set => SetProperty(ref _orderItemForegroundColor, value);
        }

        public int OrderItemId
        {
            get => _orderItemId;
            private set => SetProperty(ref _orderItemId, value);
        }

        public OrderItemType OrderItemType
        {
            get => _orderItemType;
            private set => SetProperty(ref _orderItemType, value);
        }

        public string OrderName
        {
            get => _orderName;
            private set => SetProperty(ref _orderName, value);
        }

        public int PageIndex
        {
            get => _pageIndex;
            set => SetProperty(ref _pageIndex, value);
        }

        public int ViewId
        {
            get => _viewId;
            private set => SetProperty(ref _viewId, value);
        }

        public ItemViewModel(ILogger<IItemViewModel> logger, IItemFactory itemFactory)
        {
            _logger = logger;
            _itemFactory = itemFactory;

            // Created with a 1000 ms interval but not started. Initialize starts it only for items
            // that have a sent time.
            _orderElapsedTimer = new System.Timers.Timer(1000.0);

            _setElapsedTimeBackgroundWorker = new BackgroundWorker();
            _setElapsedTimeBackgroundWorker.DoWork += SetElapsedTimeWorkerOnDoWork;

            ItemModifierViewModels = new ObservableCollection<IItemModifierViewModel>();
        }

        /// <summary>
        /// The timer is stopped and unhooked first, so it stops asking the worker for new runs
        /// before the worker is disposed. The model is disposed last, because this instance owns
        /// it.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_orderElapsedTimer != null)
                {
                    _orderElapsedTimer.Stop();
                    _orderElapsedTimer.Elapsed -= OrderElapsedTimerOnElapsed;
                    _orderElapsedTimer.Dispose();
                    _orderElapsedTimer = null;
                }

                if (_setElapsedTimeBackgroundWorker != null)
                {
                    _setElapsedTimeBackgroundWorker.DoWork -= SetElapsedTimeWorkerOnDoWork;
                    _setElapsedTimeBackgroundWorker.Dispose();
                    _setElapsedTimeBackgroundWorker = null;
                }

                if (_model != null)
                {
                    _model.Dispose();
                    _model = null;
                }
            }
        }

        public void Dispose()
        {
            // A second call is logged as an error and throws ObjectDisposedException.
            if (_isDisposed)
            {
                _logger.LogError("Kitchen-LineItem: ItemViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(ItemViewModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
            _logger.LogDebug("Kitchen-LineItem: ItemViewModel object has been disposed.");
        }

        public string GetFormattedElapsedTime(TimeSpan elapsedTime)
        {
            string elapsed;

            // Negative spans, such as a sent time ahead of the clock, show 0:00. Examples: 45 s
            // gives "0:45", 125 s gives "2:05" and 3725 s gives "1:02:05".
            if (elapsedTime.TotalSeconds < 0.0)
            {
                elapsed = "0:00";
            }
            else if (elapsedTime.TotalSeconds < 60.0)
            {
                elapsed = $"0:{elapsedTime.Seconds:00}";
            }
            else if (elapsedTime.TotalMinutes < 60.0)
            {
                elapsed = $"{elapsedTime.Minutes}:{elapsedTime.Seconds:00}";
            }
            else if (elapsedTime.TotalHours < 24.0)
            {
                elapsed = $"{elapsedTime.Hours}:{elapsedTime.Minutes:00}:{elapsedTime.Seconds:00}";
            }
            else
            {
                // From 24 hours on, the hour part is TotalHours formatted as a whole number, so 26
                // h 10 min gives "26:10:00".
                elapsed = $"{elapsedTime.TotalHours:0}:{elapsedTime.Minutes:00}:{elapsedTime.Seconds:00}";
            }

            return elapsed;
        }

        private Color GetNoteForegroundColor()
        {
            // Without a model the default note color is used. Editing takes priority over an
            // earlier edit.
            if (_model == null)
            {
                return ItemConstants.DefaultNoteTextColor;
            }

            if (_model.IsEditing)
            {
                return _model.EditingItemColor;
            }

            if (_model.WasEdited)
            {
                return _model.EditedItemColor;
            }

            return ItemConstants.DefaultNoteTextColor;
        }

        public Color GetOrderItemForegroundColor(IItemModel model)
        {
            Color colorToUse;

            // A sent order item takes the first match of voided, editing, per-item color, edited,
            // then the plain sent color. An unsent one gets the held or unsent color. For example,
            // a sent, voided item that is also being edited shows the voided color.
            switch (model.OrderItemType)
            {
                case OrderItemType.OrderItem:
                    if (model.IsSent)
                    {
                        if (model.IsVoided)
                        {
                            colorToUse = model.VoidedItemColor;
                        }
                        else if (model.IsEditing)
                        {
                            colorToUse = model.EditingItemColor;
                        }
                        else if (model.UseItemColors)
                        {
                            colorToUse = model.ItemColor;
                        }
                        else if(model.WasEdited)
                        {
                            colorToUse = model.EditedItemColor;
                        }
                        else
                        {
                            colorToUse = model.SentItemColor;
                        }
                    }
                    else if (model.IsHeld)
                    {
                        colorToUse = model.HeldItemColor;
                    }
                    else
                    {
                        colorToUse = model.UnsentItemColor;
                    }
                    break;
                case OrderItemType.ModifierItem:
                    // For a modifier, the editing color applies only once it is sent. An unsent
                    // modifier that is being edited gets the edited or plain modifier color
                    // instead.
                    if (model.IsSent && model.IsEditing)
                    {
                        colorToUse = model.EditingItemColor;
                    }
                    else if (model.WasEdited)
                    {
                        colorToUse = model.EditedItemColor;
                    }
                    else
                    {
                        colorToUse = model.ModifierColor;
                    }
                    break;
                default:
                    // Any other OrderItemType throws, which also aborts Initialize partway
                    // through.
                    throw new InvalidOperationException("Unknown OrderItemType");

            }

            return colorToUse;
        }

        /// <summary>
        /// Needs a non-null model. The model is kept after the copy because the note color and the
        /// elapsed-time worker read it later.
        /// </summary>
        public void Initialize(IItemModel model)
        {
            _model = model;
            OrderItemType = _model.OrderItemType;
            OrderItemBackgroundColor = _model.BackgroundColor;
            OrderItemForegroundColor = GetOrderItemForegroundColor(_model);
            OrderItemFontName = _model.OrderItemFontName;
            OrderItemFontSize = _model.OrderItemFontSize;
            // A size of zero or below, such as an unset value, falls back to 18.
            if (OrderItemFontSize <= 0)
            {
                OrderItemFontSize = 18;
            }

            DestinationName = _model.DestinationName;
            KitchenOrderId = _model.KitchenOrderId;
            ViewId = _model.ViewId;
            OrderName = _model.OrderName;
            ItemDescription = _model.ItemName;
            NoteText = _model.NoteText;
            IsFired = _model.IsFired;
            IsVoided = _model.IsVoided;
            OrderItemId = _model.OrderItemId;

            NoteForegroundColor = GetNoteForegroundColor();

            // Appends one factory-built view model per modifier model, in the model's order, to
            // the collection created in the constructor.
            foreach(var viewModel in _model.ItemModifierModels)
            {
                ItemModifierViewModels.Add(_itemFactory.CreateItemModifierViewModel(viewModel));
            }

            // DateTime.MinValue marks an item with no sent time. For such an item no timer runs
            // and ElapsedTimeText stays null.
            if (_model.SentTime != DateTime.MinValue)
            {
                // Runs the worker straight away, so the elapsed text appears without waiting for
                // the first one-second tick.
                _setElapsedTimeBackgroundWorker.RunWorkerAsync();

                // Removing the handler before adding it keeps a repeated Initialize from attaching
                // it twice.
                _orderElapsedTimer.Elapsed -= OrderElapsedTimerOnElapsed;
                _orderElapsedTimer.Elapsed += OrderElapsedTimerOnElapsed;
                _orderElapsedTimer.Start();
                _logger.LogDebug($"Kitchen-LineItem: Starting Order {_model.KitchenOrderId} Timer.");
            }
        }

        private void OrderElapsedTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException on a busy worker. A tick that
            // arrives while the previous calculation is still running is therefore skipped.
            if (!_setElapsedTimeBackgroundWorker.IsBusy)
            {
                _setElapsedTimeBackgroundWorker.RunWorkerAsync();
            }
        }

        private void SetElapsedTimeWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            // SentTime is subtracted from UTC now, so it is treated as a UTC time. ElapsedTimeText
            // is set from the worker's thread.
            TimeSpan elapsedTimeSpan = DateTime.UtcNow - _model.SentTime;
            ElapsedTimeText = GetFormattedElapsedTime(elapsedTimeSpan);
        }
    }
}
