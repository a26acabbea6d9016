/*
 * Lets the user browse items and edit each one's available quantity or unavailable flag, saving
 * one item at a time. Update builds AvailableItem rows from the client's non-deleted items whose
 * name matches the search box, sorted by name and price, and binds them through the
 * OrderListViewSource resource. It runs at construction and on every search text change. Selecting
 * a row stores it in _selectedItem and binds it to the properties grid; the quantity buttons edit
 * that row in place, and Save sends it to the client and rebuilds the list. A quantity of -1 means
 * no limit, and the converters below display it that way.
 */
using Pos.Register.Resources;
using Pos.Windows;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Pos.Register
{
    /// <summary>
    /// ItemAvailability shows available items for the user to choose.
    /// </summary>
    public partial class ItemAvailabilityWindow : PosBaseWindow
    {
        /// <summary>
        /// Row shown in the list and the details grid. Its values are a snapshot of the item and
        /// its state at the last Update, and edits change only this snapshot until Save sends them.
        /// </summary>
        private class AvailableItem
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string NameAndPrice { get; set; }
            public int QuantityAvailable { get; set; }
            public int QuantitySold { get; set; }
            public bool Unavailable { get; set; }
        }

        /// <summary>
        /// Row being edited. It is null when nothing is selected, and then the edit and save
        /// handlers do nothing.
        /// </summary>
        private AvailableItem _selectedItem;

        public ItemAvailabilityWindow()
        {
            InitializeComponent();
            DataContext = this;

            this.Loaded += this.OnLoaded;

            _listBox.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            _listBox.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0));

            // The active POS window becomes the owner, and its size and window state are copied so
            // the dialog covers it. Without an owner the XAML defaults stay.
            this.Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                Width = this.Owner.ActualWidth;
                Height = this.Owner.ActualHeight;
                WindowState = this.Owner.WindowState;
            }

            // Runs after InitializeComponent because IsEligible reads _search.Text.
            this.Update();
        }

        /// <summary>
        /// OnLoaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Enter closes the dialog with DialogResult true and Escape closes it with false,
            // because setting DialogResult closes a window opened with ShowDialog.
            this.KeyDown += (o, k) =>
            {
                if (k.Key == Key.Return)
                {
                    DialogResult = true;
                }
            };

            this.KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                {
                    DialogResult = false;
                }
            };

            Title = EditorCaptions.FutureOrders;
        }

        private void Update()
        {
            List<AvailableItem> itemList = new List<AvailableItem>();

            ClientInterface state = PosWindowsClient.ClientInterface;

            foreach (var item in PosWindowsClient.ClientInterface.Items.Values.Where(i => !i.IsDeleted && this.IsEligible(i.NameAndPrice)).
                OrderBy(p => p.NameAndPrice))
            {
                // For each item that passes the name filter, the current quantity, sold count and
                // unavailable flag are read from the client's item state.
                Pos.State.ItemState itemState = state.GetItemState(item.Id);

                AvailableItem availableItem = new AvailableItem()
                {
                    QuantityAvailable = itemState.QuantityAvailable,
                    Id = item.Id,
                    QuantitySold = itemState.QuantitySold,
                    Unavailable = itemState.Unavailable,
                    NameAndPrice = item.NameAndPrice,
                    Name = item.Name
                };
                itemList.Add(availableItem);
            }

            this.BindCurrentData(itemList);
        }

        private bool IsEligible(string itemName)
        {
            // Leading spaces are ignored, so a blank or all-space name is dropped.
            itemName = itemName.TrimStart();

            if (string.IsNullOrEmpty(itemName))
            {
                return false;
            }

            // Case-insensitive substring match in the current culture. An empty search box matches
            // every name, because IndexOf of an empty string returns 0. For example, the search
            // "burg" keeps "  Cheeseburger 5.00".
            if (itemName.IndexOf(_search.Text, StringComparison.CurrentCultureIgnoreCase) == -1)
            {
                return false;
            }

            return true;
        }

        private void BindCurrentData(List<AvailableItem> list)
        {
            CollectionViewSource itemViewSource = (CollectionViewSource)FindResource("OrderListViewSource");
            if (itemViewSource != null)
            {
                // Replaces the whole source and refreshes the view, so the rows are new objects
                // after each call.
                itemViewSource.Source = list;
                itemViewSource.View.Refresh();
            }
        }

        private void OnButSaveItemClick(object sender, RoutedEventArgs e)
        {
            if (_selectedItem != null)
            {
                ItemAvailabilityDetails details = new ItemAvailabilityDetails();
                ItemAvailabilityDetail detail = new ItemAvailabilityDetail();
                detail.ItemId = _selectedItem.Id;

                //this is kind of weired, but we pass 0 quantity, then manually set based on the UnAvailable setting
                if (_selectedItem.Unavailable)
                {
                    // An unavailable item is sent with quantity 0 whatever its edited quantity.
                    // Otherwise the edited value is sent, including -1 for no limit.
                    detail.QuantityAvailable = 0;
                }

                else
                {
                    detail.QuantityAvailable = _selectedItem.QuantityAvailable;
                }

                details.Add(detail);
                try
                {
                    // On a client error the message is shown and the method returns without
                    // rebuilding the list, so the unsaved edits stay in the row.
                    PosWindowsClient.ClientInterface.UpdateItemAvailability(details);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }

                // Update replaces every row, so the selected position is saved first and restored
                // only if it still exists. Setting SelectedIndex fires OnItemListSelectionChanged,
                // which points _selectedItem at the fresh row.
                int index = _listBox.SelectedIndex;
                this.Update();
                if (index < _listBox.Items.Count)
                {
                    _listBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// When the user clicks the done button simply set the DialogResult just like any other dialog
        /// </summary>
        private void OnButDoneClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnButNoLimtClick(object sender, RoutedEventArgs e)
        {
            if (_selectedItem != null)
            {
                // Acts as a toggle. A quantity of -1 becomes 1. Any other value becomes -1 and
                // clears the unavailable flag, so this button never leaves no limit and
                // unavailable set together.
                if (_selectedItem.QuantityAvailable == -1)//if already unlimited, shift back to one
                { _selectedItem.QuantityAvailable = 1; }
                else//if not, set it to unlimited
                {
                    _selectedItem.QuantityAvailable = -1; //-1 means unlimited
                    _selectedItem.Unavailable = false;
                }

                // AvailableItem raises no change notifications, so the grid's DataContext is
                // cleared and set again to make its bindings read the new values.
                _itemPropertiesGrid.DataContext = null;
                _itemPropertiesGrid.DataContext = _selectedItem;
            }
        }

        private void OnButNotAvailableClick(object sender, RoutedEventArgs e)
        {
            if (_selectedItem != null)
            {
                // Copies the checkbox into the flag, and zeroes the quantity whether the box is
                // checked or unchecked.
                _selectedItem.Unavailable = _notAvailable.IsChecked == true;
                _selectedItem.QuantityAvailable = 0;

                _itemPropertiesGrid.DataContext = null;
                _itemPropertiesGrid.DataContext = _selectedItem;
            }
        }

        private void OnSearchPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            string enteredText;
            // Opens the on-screen keyboard prefilled with the current text, limited to 256
            // characters; on cancel the text is kept. Assigning Text raises TextChanged, which
            // reruns Update.
            if (!OrderingFunctionHelper.GetKeyboardText(EditorCaptions.SearchText, tb.Text, 256, out enteredText))
            {
                tb.Focus();
                return;
            }

            tb.Text = enteredText;
            tb.Focus();
        }

        private void OnSearchTextTextChanged(object sender, TextChangedEventArgs e)
        {
            this.Update();
        }

        private void OnItemListSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // SelectedItem is null when the list is emptied, which leaves nothing to edit.
            _selectedItem = (AvailableItem)_listBox.SelectedItem;
            _itemPropertiesGrid.DataContext = null;
            _itemPropertiesGrid.DataContext = _selectedItem;
        }

        private void OnAddItemClick(object sender, EventArgs e)
        {
            AddItemQuantity(1);
        }

        private void OnRemoveItemClick(object sender, EventArgs e)
        {
            AddItemQuantity(-1);
        }

        private void OnAddDoubleItemClick(object sender, EventArgs e)
        {
            AddItemQuantity(10);
        }

        private void OnRemoveDoubleItemClick(object sender, EventArgs e)
        {
            AddItemQuantity(-10);
        }

        /// <summary>
        /// Adds delta to the quantity and clamps the result at 0. Going up from no limit starts at
        /// 0, so -1 with +10 gives 10. Going down clamps, so -1 with -1 gives -2 and then 0, and 5
        /// with -10 gives 0.
        /// </summary>
        private void AddItemQuantity(int delta)
        {
            if (_selectedItem != null)
            {
                //This is a little weird, we need to move off -1, to a quantity of one, instead of subtracting 1. So we check for that here.
                if (_selectedItem.QuantityAvailable == -1 && delta > 0)
                {
                    _selectedItem.QuantityAvailable = 0;
                }

                _selectedItem.QuantityAvailable += delta;

                if (_selectedItem.QuantityAvailable < 0)
                {
                    _selectedItem.QuantityAvailable = 0;
                }

                _itemPropertiesGrid.DataContext = null;
                _itemPropertiesGrid.DataContext = _selectedItem;
            }
        }
    }

    /// <summary>
    /// Shows -1 as the no-limit caption and any other int as its digits, while non-int values give
    /// an empty string. ConvertBack returns null, so bindings using this converter only display
    /// values.
    /// </summary>
    public class QuantityAvailableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;
            if (value is int)
            {
                int availQty = (int)value;
                if (availQty == -1)
                {
                    result = EditorCaptions.NoLimit;
                }
                else
                {
                    result = availQty.ToString();
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns true only for an int equal to -1 and false for anything else.
    /// </summary>
    public class NoLimitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool noQuantityLimit = false;

            if (value is int)
            {
                if ((int)value == -1)
                {
                    noQuantityLimit = true;
                }

                else
                {
                    noQuantityLimit = false;
                }
            }

            return noQuantityLimit;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Orders items by NameAndPrice using string.CompareTo, which is culture-sensitive.
    /// </summary>
    public class ItemsComparer : IComparer<Item>
    {
        #region IComparer<Item> Members

        public int Compare(Item detail1, Item detail2)
        {
            return detail1.NameAndPrice.CompareTo(detail2.NameAndPrice);
        }

        #endregion IComparer<Item> Members
    }
}
