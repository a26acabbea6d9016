/*
 * Shows a modal list of non-deleted items from the client's item collection, filtered by the
 * search box and sorted with ItemsComparer, bound through the "OrderListViewSource" resource.
 * Choosing an item and saving sends that item's availability back through UpdateItemAvailability,
 * then rebuilds the list and restores the selected position. Return closes the dialog with true
 * and Escape with false, while Done saves first and then closes with true. The chosen item and
 * copy count are exposed through SelectedItem and NumberOfCopies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Syrator.Windows;
using Pos.Historical;
using Pos.Register.Resources;
using Pos.Settings;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering;

namespace Pos.Register
{
    /// <summary>
    /// Interaction logic for PrintLableWindow.xaml
    /// </summary>
    public partial class PrintLableWindow : PosBaseWindow
    {
        /// <summary>
        /// The same list instance is cleared and refilled by Update, so the view source keeps
        /// pointing at one object.
        /// </summary>
        List<Item> m_listItems = new List<Item>();
        Item _selectedItem;

        public Item SelectedItem
        {
            get { return _selectedItem; }
        }

        public int NumberOfCopies
        {
            // Any text that does not parse as an integer yields 1, for example "" or "ab"; "3"
            // yields 3, and "0" parses and yields 0.
            get
            {
                int result = 1;
                if (int.TryParse(this._copies.Text, out result))
                    return result;
                else
                    return 1;
            }
        }

        public PrintLableWindow()
        {
            InitializeComponent();

            DataContext = this;

            // Sizing to the owner makes the dialog cover it; with no active PosBaseWindow the
            // window keeps its default size and state.
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }

            this.Loaded += OnLoaded;

            _listBox.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            _listBox.BorderBrush = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00));

            // Fills the list before the window is shown; an empty search text matches every item
            // with a non-blank name, because IndexOf of an empty string returns 0.
            Update();

        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Attached on Loaded; setting DialogResult closes a window shown as a dialog.
            KeyDown += (o, k) => { if (k.Key == Key.Return) { DialogResult = true; } };
            KeyDown += (o, k) => { if (k.Key == Key.Escape) { DialogResult = false; } };
        }

        void Update()
        {
            m_listItems.Clear();

            foreach (Item item in Pos.Windows.PosWindowsClient.ClientInterface.Items.Values)
            {
                if (item.IsDeleted == false && IsEligible(item.NameAndPrice))
                {
                    m_listItems.Add(item);
                }
            }

            m_listItems.Sort(new ItemsComparer());


            this.BindCurrentData(m_listItems);
        }

        private bool IsEligible(string itemName)
        {
            // Leading spaces are trimmed so blank names are dropped; "  Coffee" with search "cof"
            // matches case-insensitively.
            itemName = itemName.TrimStart();

            if (string.IsNullOrEmpty(itemName))
                return false;
            else
                return itemName.IndexOf(this._search.Text, StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        void BindCurrentData(List<Item> list)
        {
            CollectionViewSource source = (CollectionViewSource)FindResource("OrderListViewSource");

            if (source != null)
            {
                source.Source = list;
                // Refresh is needed because the same list object is reassigned, so the view would
                // not otherwise notice its new contents.
                source.View.Refresh();
            }
        }


        void OnButSaveItemClick(object sender, RoutedEventArgs e)
        {
            // Does nothing when no item is selected.
            if (_selectedItem != null)
            {
                ItemState itemSt = Pos.Windows.PosWindowsClient.ClientInterface.GetItemState(_selectedItem.Id);
                ItemAvailabilityDetails ilist = new ItemAvailabilityDetails();
                ItemAvailabilityDetail ia = new ItemAvailabilityDetail();
                ia.ItemId = _selectedItem.Id;
                // An unavailable item is sent with quantity 0, otherwise with its current
                // available quantity.
                if (itemSt.Unavailable)
                {
                    ia.QuantityAvailable = 0;
                }
                else
                {
                    ia.QuantityAvailable = itemSt.QuantityAvailable;
                }
                ilist.Add(ia);

                try
                {
                    Pos.Windows.PosWindowsClient.ClientInterface.UpdateItemAvailability(ilist);
                }
                catch (ClientException exc)
                {
                    PosClientMessageBox.Show(exc.Message);
                    // On failure the message is shown and the list is not rebuilt.
                    return;
                }
                // Update rebuilds the list and clears the selection, so the index is restored
                // afterwards; if filtering or sorting changed, that index may point to a different
                // item.
                var tempIndex = _listBox.SelectedIndex;
                Update();
                _listBox.SelectedIndex = tempIndex;
            }
        }

        void OnButDoneClick(object sender, RoutedEventArgs e)
        {
            OnButSaveItemClick(sender, e);
            // Closes with true even when the save showed an error, since the save handler returns
            // normally.
            DialogResult = true;
        }

        void OnSearchPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.TextBox searchTxt = sender as System.Windows.Controls.TextBox;

            if (searchTxt == null)
                return;

            string value;

            // Text changes only when the keyboard is confirmed; the new text raises TextChanged,
            // which reruns Update.
            if (OrderingFunctionHelper.GetKeyboardText(EditorCaptions.SearchText, searchTxt.Text, 256, out value))
            {
                searchTxt.Text = value;
            }

            searchTxt.Focus();
        }

        void OnSearchTextTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Update();
        }

        void OnItemListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs args)
        {
            // Reset first so a cleared or non-Item selection leaves no selected item.
            _selectedItem = null;

            if (_listBox.SelectedItem is Item)
            {
                _selectedItem = _listBox.SelectedItem as Item;
            }
        }

        private void OnCopiesPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var numericPad = new Pos.Windows.Common.NumericPadModal { Title = UserMessages.EnterNoOfCopies };
            // The pad starts at the current value or "1"; zero decimals and two digits limit
            // entries to 0–99, and an empty result is ignored.
            numericPad.NumericPad.Value = string.IsNullOrEmpty(_copies.Text) ? 1.ToString() : _copies.Text;
            numericPad.NumericPad.DecimalPrecision = 0;
            numericPad.NumericPad.MaxDigits = 2;

            if (numericPad.Show())
            {
                if (numericPad.NumericPad.Value.Length > 0)
                {
                    _copies.Text = numericPad.NumericPad.Value;
                }
            }
        }
    }
}
