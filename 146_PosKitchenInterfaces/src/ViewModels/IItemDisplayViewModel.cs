/*
 * Declares the item-mode display. It extends IDisplayViewModel with a bindable collection of item
 * view models, selection by index, and events that ask for the next or previous item set.
 * OnItemsDisplayBuilt has an event-handler signature with PageUpdatedEventArgs, so it can be
 * subscribed directly.
 */
using Pos.Kitchen.Interfaces.EventArguments;
using System;
using System.Collections.ObjectModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IItemDisplayViewModel : IDisplayViewModel, IDisposable
    {
        #region Properties

        ObservableCollection<IItemViewModel> ItemViewModels { get; set; }

        #endregion

        #region Events

        event EventHandler NextItemSetRequested;

        event EventHandler PreviousItemSetRequested;

        #endregion

        #region Methods

        void SetSelectedIndex(int selectedIndex);

        void OnItemsDisplayBuilt(object sender, PageUpdatedEventArgs e);

        #endregion
    }
}
