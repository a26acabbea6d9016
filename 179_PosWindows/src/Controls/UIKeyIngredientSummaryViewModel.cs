/*
 * Keeps a bindable list of key ingredient counts for the current order. The list is rebuilt when
 * the initialize command runs, when the current order changes, or when the client processes an
 * event whose type is in a fixed set of order-changing events. Each rebuild takes the live items
 * of the current order, counts them by quantity through a task, and replaces the bound
 * collection's contents on the dispatcher. With no current order, the list is emptied.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Common.Mvvm.Dispatcher;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows.Tasks;
using Pos.Windows.ViewModels;

namespace Pos.Windows.Controls
{
    public class UIKeyIngredientSummaryViewModel: ComputedBindableBase
    {
        private readonly ClientInterface _clientInterface;

        private DelegateCommand _initializeDelegateCommand;
        private readonly ObservableCollection<KeyIngredientSummaryBinder> _summaries;
        private readonly CollectionViewSource _summaryViewSource;

        /// <summary>
        /// Lookups compare the exact runtime type, so an event of a type derived from one listed
        /// here does not trigger a rebuild.
        /// </summary>
        private static readonly HashSet<Type> RelevantEventTypes = new HashSet<Type>
        {
            typeof(ClearOrderEvent),
            typeof(ClearSelectedItemsEvent),
            typeof(CombineOrdersEvent),
            typeof(ModifyOrderItemEvent),
            typeof(MoveItemsEvent),
            typeof(NewOrderEvent),
            typeof(OrderComboEvent),
            typeof(OrderModifiersEvent),
            typeof(OrderItemsEvent),
            typeof(RemoveItemsEvent),
            typeof(RemoveModifiersEvent),
            typeof(RepeatCombosEvent),
            typeof(RepeatItemsEvent),
            typeof(ReplaceItemEvent),
            typeof(SubstituteComboComponentEvent),
            typeof(TransferItemsEvent),
            typeof(VoidItemsEvent)
        };

        /// <summary>
        /// Size, font, colours and border are copied once from the control here and are not
        /// refreshed if the control changes later.
        /// </summary>
        public UIKeyIngredientSummaryViewModel(KeyIngredientSummaryControl control)
        {
            _summaries = new ObservableCollection<KeyIngredientSummaryBinder>();
            _summaryViewSource = new CollectionViewSource
            {
                Source = _summaries
            };

            Height = control.Height;
            Width  = control.Width;
            Font   = new FontInfoAdapter(control.Font, control.TextColor);

            Background  = control.BackgroundColor.ToSolidColorBrush();
            BorderBrush = control.BorderColor.ToSolidColorBrush();

            BorderThickness = new Thickness(control.BorderThickness);
            TextColor       = control.TextColor.ToSolidColorBrush();

            _clientInterface = PosWindowsClient.ClientInterface;

            // After these subscriptions, the first rebuild still waits for the initialize command
            // or for one of the handled events.
            PosWindowsClient.Instance.EventProcessed += OnClientEventProcessed;
            OrderController.CurrentOrderChanged      += OnOrderControllerCurrentOrderChanged;
        }

        public Brush                Background  { get; }
        public Brush                BorderBrush { get; }
        public Thickness            BorderThickness { get; }
        public FontInfoAdapter      Font        { get; }
        public double               Height      { get; }
        public ICollectionView      Summaries   => _summaryViewSource.View;
        public Brush                TextColor   { get; }
        public double               Width       { get; }

        /// <summary>
        /// The command is created on first access and the same instance is returned after that.
        /// </summary>
        public DelegateCommand InitializeDelegateCommand => _initializeDelegateCommand ?? (_initializeDelegateCommand = new DelegateCommand(OnExecuteInitializeCommand));

        private void OnClientEventProcessed(object sender, PosEventArgs e)
        {
            if (RelevantEventTypes.Contains(e.EventData.GetType()))
            {
                UpdateSummary();
            }
        }

        private void OnExecuteInitializeCommand(object state)
        {
            UpdateSummary();
        }

        private void OnOrderControllerCurrentOrderChanged(object sender, CurrentOrderChangedEventArgs e)
        {
            UpdateSummary();
        }

        /// <summary>
        /// The work is queued with BeginInvoke, so this returns before the collection changes. The
        /// lazy binders sequence is only enumerated inside the queued callback. DeferRefresh makes
        /// the view refresh once after the clear and all adds, rather than once per item.
        /// </summary>
        private void UpdateCollection(IEnumerable<KeyIngredientSummaryBinder> binders)
        {
            DispatcherService.BeginInvoke
            (
                () =>
                {
                    using (_summaryViewSource.DeferRefresh())
                    {
                        _summaries.Clear();

                        // A null sequence leaves the collection empty, which is how a missing
                        // order is shown.
                        if (binders != null)
                        {
                            foreach (KeyIngredientSummaryBinder summaryBinder in binders)
                            {
                                _summaries.Add(summaryBinder);
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// The count task runs on the calling thread; only the collection update is moved to the
        /// dispatcher.
        /// </summary>
        private void UpdateSummary()
        {
            Order order = OrderController.GetCurrent();

            if (order != null)
            {
                var task =
                    new GetKeyIngredientCountsTask
                    (
                        order.Entries
                            .OfType<OrderItem>()
                            .Where(i => !i.Deleted && !i.Cleared)
                            .Select(i => new OrderItemCount(i, i.Quantity)),
                        _clientInterface
                    );

                KeyIngredientCount[] counts = task.Execute();

                // The counts array is already complete here, so the deferred Select only wraps
                // finished results when the callback enumerates it.
                UpdateCollection(counts.Select(i => new KeyIngredientSummaryBinder(i)));
            }
            else
            {
                UpdateCollection(null);
            }
        }

        /// <summary>
        /// Exposes one count for binding, reading Count and DisplayText through to the wrapped
        /// value on each access.
        /// </summary>
        public class KeyIngredientSummaryBinder
        {
            private readonly KeyIngredientCount _count;

            internal KeyIngredientSummaryBinder(KeyIngredientCount count)
            {
                _count      = count;
            }

            public int      Count       => _count.Count;
            public string   DisplayText => _count.DisplayText;
        }
    }
}
