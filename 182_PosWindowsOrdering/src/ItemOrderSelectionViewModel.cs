/*
 * Backs a dialog that lets the user pick one item from a set of item ids. Initialize builds the
 * window title from a formatted resource message and loads the matching items, sorted by name,
 * into Items. Assigning SelectedItem closes the dialog with a true result, and CancelCommand
 * closes it with false. Items are looked up in the location settings reached through the client
 * interface, so Initialize has to run after construction for the list to fill.
 */
using System.Collections.ObjectModel;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Settings;
using Pos.Windows.Ordering.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Pos.Windows.Ordering
{
    public class ItemOrderSelectionViewModel : ComputedBindableBase, INotifyPropertyChanged
    {
        private Collection<Item> _items;
        private string _orderQualifierTitle;
        private Item _selectedItem;
        private DelegateCommand _cancelCommand;
        private readonly IClientInterface _clientInterface;
        private readonly PosBaseWindow _view;
        private List<Item> _selectableItems;

        public Collection<Item> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public string OrderQualifierTitle
        {
            get { return _orderQualifierTitle; }
            set { SetProperty(ref _orderQualifierTitle, value); }
        }

        public Item SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Every assignment sets the view's DialogResult to true, whether or not the value
                // changed, so picking an item also confirms the dialog.
                SetProperty(ref _selectedItem, value);
                ExecuteOrderItemCommand();
            }
        }

        public DelegateCommand CancelCommand
        {
            // Created on first read and reused afterwards.
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(ExecuteCancelCommand)); }
        }

        private ILocationSettings _settings
        {
            get { return _clientInterface.Settings; }
        }

        public ItemOrderSelectionViewModel(IClientInterface clientInterface, PosBaseWindow view)
        {
            _clientInterface = clientInterface;
            _view = view;
        }

        ~ItemOrderSelectionViewModel()
        {
            _selectableItems = null;
        }

        public void Initialize(ICollection<int> itemIds, int totalQualifierCount, int numberOfItemsOrdered)
        {
            // The format receives numberOfItemsOrdered as argument 0 and totalQualifierCount as
            // argument 1, so 2 and 5 fill those two slots of the resource string.
            OrderQualifierTitle = string.Format(UserMessages.OrderQualifierWindowTitle, numberOfItemsOrdered, totalQualifierCount);
            LoadItems(itemIds);
        }

        public void ExecuteOrderItemCommand()
        {
            _view.DialogResult = true;
        }

        public void ExecuteCancelCommand()
        {
            _view.DialogResult = false;
        }


        private void LoadItems(ICollection<int> itemIds)
        {
            // With null or empty ids the method returns early and leaves Items at its earlier
            // value, which is null before any load.
            if (itemIds == null || itemIds.Count == 0)
            {
                return;
            }

            // Keeps only non-null, not deleted, active items whose Id is in itemIds. Ids with no
            // matching item simply produce nothing.
            _selectableItems = _settings.Items.Values.Where(x => x != null && x.IsDeleted == false && x.Active && itemIds.Contains(x.Id))
                                     .OrderBy(x => x.Name)
                                     .ToList();

            Items = new Collection<Item>(_selectableItems);
        }
    }
}
