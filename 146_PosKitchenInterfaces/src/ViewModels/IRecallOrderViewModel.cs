/*
 * Declares the recall order list: a bindable collection of recall order items with one selected
 * order, commands to close, recall and scroll, and Show for visibility. Each command has a
 * matching Executed method, so the same action can be called directly. SelectRow selects by row
 * number, and Update takes the view id the list applies to.
 */
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IRecallOrderViewModel : IDisposable
    {
        #region Properties

        DelegateCommand CloseCommand { get; }

        bool IsDisposed { get; }

        DelegateCommand RecallCommand { get; }

        ObservableCollection<IRecallOrderItemModel> RecallOrderItemModels { get; set; }

        DelegateCommand ScrollDownCommand { get; }

        DelegateCommand ScrollUpCommand { get; }

        IRecallOrderItemModel SelectedOrder { get; set; }

        bool Show { get; set; }

        string Title { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        void CloseExecuted();

        void RecallOrderExecuted();

        void ScrollDownExecuted();

        void ScrollUpExecuted();

        void SelectRow(int row);

        void Update(int viewId);

        #endregion
    }
}
