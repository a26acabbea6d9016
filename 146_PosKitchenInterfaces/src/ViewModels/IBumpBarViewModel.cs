/*
 * Declares the bump bar view model: DelegateCommand properties for bump, fire, recall, summary and
 * move or page navigation, next to plain methods such as Bump, FireSelectedOrderItem and
 * RecallLastOrder. It also holds item and page position state. Callers set IsPrimary through
 * Initialize or the setter, pass bump target data through UpdateOnDataChange and pass an
 * IBumpViewModel through UpdateProperties. Listeners learn of page requests and property changes
 * through the declared events.
 */
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IBumpBarViewModel : IDisposable
    {
        DelegateCommand BumpCommand { get; }

        DisplayViewType DisplayingViewType { get; }

        DelegateCommand FireCommand { get; }

        bool IsPrimary { get; set; }

        bool IsSplitScreenEnabled { get; }

        /// <summary>
        /// ItemIndex is read-only here, while its bound MaxItemIndex and both PageIndex and
        /// MaxPageIndex can be set by callers.
        /// </summary>
        int ItemIndex { get; }

        int MaxItemIndex { get; set; }

        int MaxPageIndex { get; set; }

        DelegateCommand MoveDownCommand { get; }

        DelegateCommand MoveUpCommand { get; }

        DelegateCommand PageDownCommand { get; }

        int PageIndex { get; set; }

        DelegateCommand PageUpCommand { get; }

        DelegateCommand RecallCommand { get; }

        IItemViewModel SelectedItemViewModel { get; set; }

        DelegateCommand SummaryCommand { get; }

        ViewOrientationType ViewOrientation { get; set; }

        DisplayViewType ViewType { get; }

        int VisibleOrderCount { get; }

        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No paging method is declared on this interface, so listeners to these two events are the
        /// ones that act on a page request.
        /// </summary>
        event EventHandler NextPageRequested;

        event EventHandler PreviousPageRequested;

        void Bump(int bumpNumber);

        void FireSelectedOrderItem();

        void Initialize(bool isPrimary);

        void RecallLastOrder();

        void RecallLastOrderItem();

        void UpdateOnDataChange(List<IBumpTargetModel> bumpTargetModels);

        void UpdateProperties(IBumpViewModel bumpViewModel);
    }
}
