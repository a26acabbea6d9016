/*
 * Declares the summary display: a read-only collection of summary item models, font settings, a
 * close command, a Show flag and IsTouchScreenEnabled. Update and UpdateProperties are its refresh
 * entry points. IsDisposed lets holders check whether Dispose has already run.
 */
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface ISummaryDisplayViewModel : IDisposable
    {
        #region Properties

        DelegateCommand CloseCommand { get; }

        bool IsDisposed { get; }

        bool IsTouchScreenEnabled { get; }

        string OrderItemFontName { get; }

        double OrderItemFontSize { get; }

        bool Show { get; set; }

        ObservableCollection<ISummaryItemModel> SummaryItemModels { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        void Update();

        void UpdateProperties();

        #endregion
    }
}
