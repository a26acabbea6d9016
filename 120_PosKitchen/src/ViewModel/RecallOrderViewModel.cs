/*
 * Update loads one view: it keeps the view id, builds the title from the model's view name,
 * replaces the item list with that view's recall items and selects the first one. After that, the
 * scroll commands and SelectRow move SelectedOrder by each item's Index. Recall hands the
 * selection and the stored view id back to the model. Show is the only open/closed state, and
 * Close and Recall both set it to false. Dispose disposes the model and drops the reference to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.Resources;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    /// The list of orders bumped from a view: rows are selected by number (1 is the first) or
    /// scrolled through, and the selected order is recalled onto the view, which closes the list.
    /// </summary>
    public class RecallOrderViewModel : ComputedBindableBase, IRecallOrderViewModel
    {
        private readonly ILogger<IRecallOrderViewModel> _logger;
        private IRecallOrderModel _model;
        private DelegateCommand _closeCommand;
        private DelegateCommand _recallCommand;
        private ObservableCollection<IRecallOrderItemModel> _recallOrderItemModels = new ObservableCollection<IRecallOrderItemModel>();
        private DelegateCommand _scrollDownCommand;
        private DelegateCommand _scrollUpCommand;
        private IRecallOrderItemModel _selectedOrder;
        private bool _show;
        private string _title;
        /// <summary>
        /// Set only by Update; RecallOrderExecuted sends the order back to this view id, so Update
        /// must run before a recall.
        /// </summary>
        private int _viewId;

        public RecallOrderViewModel(ILogger<IRecallOrderViewModel> logger, IRecallOrderModel model)
        {
            _logger = logger;
            _model = model;
        }

        /// <summary>
        /// Each command is created on first read and the same instance is returned afterwards, so
        /// every binding shares one command.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(CloseExecuted));
        public bool IsDisposed { get; private set; }
        public DelegateCommand RecallCommand => _recallCommand ?? (_recallCommand = new DelegateCommand(RecallOrderExecuted));
        public ObservableCollection<IRecallOrderItemModel> RecallOrderItemModels { get => _recallOrderItemModels; set => SetProperty(ref _recallOrderItemModels, value); }
        public DelegateCommand ScrollDownCommand => _scrollDownCommand ?? (_scrollDownCommand = new DelegateCommand(ScrollDownExecuted));
        public DelegateCommand ScrollUpCommand => _scrollUpCommand ?? (_scrollUpCommand = new DelegateCommand(ScrollUpExecuted));
        public IRecallOrderItemModel SelectedOrder { get => _selectedOrder; set => SetProperty(ref _selectedOrder, value); }
        public bool Show { get => _show; set => SetProperty(ref _show, value); }
        public string Title { get => _title; private set => SetProperty(ref _title, value); }

        public void CloseExecuted()
        {
            Show = false;
        }

        public void RecallOrderExecuted()
        {
            // An empty list leaves SelectedOrder null after Update, so Recall does nothing and the
            // list stays shown.
            if (SelectedOrder == null)
            {
                return;
            }

            _logger.LogInformation($"Kitchen-Recall: Recalling order {SelectedOrder.KitchenOrderId}.");
            _model.RecallOrder(SelectedOrder, _viewId);
            Show = false;
        }

        public void ScrollDownExecuted()
        {
            // With no selection, ?? 0 makes the target row 1. Min caps the target at Count, which
            // assumes Index values run from 1 to Count; with 5 rows and row 5 selected, Min(6, 5)
            // = 5 and the selection stays put.
            SelectRow(Math.Min((SelectedOrder?.Index ?? 0) + 1, RecallOrderItemModels.Count));
        }

        public void ScrollUpExecuted()
        {
            // With no selection, ?? 1 gives 1 - 1 = 0, and Max raises it to 1, so the first row is
            // chosen. From row 1 the target stays 1.
            SelectRow(Math.Max((SelectedOrder?.Index ?? 1) - 1, 1));
        }

        public void SelectRow(int row)
        {
            // A row number that matches no item's Index leaves the current selection as it is. If
            // two items share an Index, the first one in the list wins.
            var order = RecallOrderItemModels.FirstOrDefault(x => x.Index == row);
            if (order != null)
            {
                SelectedOrder = order;
            }
        }

        public void Update(int viewId)
        {
            _viewId = viewId;
            var viewName = _model.GetViewName(viewId);
            // The plain title is used when the model returns null or an empty name; otherwise the
            // name is formatted into the titled resource.
            Title = string.IsNullOrEmpty(viewName)
                ? RecallOrderTextResources.RecallOrderTitle
                : string.Format(RecallOrderTextResources.RecallOrderTitleWithViewName, viewName);
            // A new collection is assigned through the property setter rather than the existing
            // one being cleared and refilled.
            RecallOrderItemModels = new ObservableCollection<IRecallOrderItemModel>(_model.GetItemsForRecallOrderView(viewId));
            // This picks the first item in list order, not the item whose Index is 1, and it is
            // null when the view has nothing to recall.
            SelectedOrder = RecallOrderItemModels.FirstOrDefault();
        }

        public void Dispose()
        {
            // The null-conditional call makes a second Dispose skip the model, which is already
            // null by then.
            _model?.Dispose();
            _model = null;
            IsDisposed = true;
        }
    }
}
