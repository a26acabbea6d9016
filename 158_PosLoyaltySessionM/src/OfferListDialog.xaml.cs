/*
 * Shows a customer's loyalty offers as toggle buttons and returns either the chosen offers or a
 * typed redemption code. The constructor builds one ButtonChoice per offer, tagged with its
 * OfferReferenceId, and OnLoaded binds these to the list box and restores offers already marked
 * selected. OK runs the optional validation delegate on SelectedRewards, which maps the enabled
 * selected choices back to the customer's offers by tag. Show sizes the dialog to the active POS
 * window and returns the dialog result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Syrator.Windows;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Key = System.Windows.Input.Key;

namespace Pos.Loyalty.SessionM
{
    public partial class OfferListDialog : PosBaseWindow
    {
        private readonly CollectionViewSource _buttonChoicesCollectionView;
        /// <summary>
        /// Optional check run on OK; returning false keeps the dialog open.
        /// </summary>
        public Func<IEnumerable<SessionMOfferViewModel>, bool> AreSelectionsValidDelegate { get; set; }
        public List<ButtonChoice> ButtonChoices { get; }
        /// <summary>
        /// Set only by the enter-code path, so it stays null when the dialog closes through OK.
        /// </summary>
        public string OfferCode { get; private set; }
        private readonly SessionMLoyaltyAccountViewModel _customer;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;

        private IEnumerable<ButtonChoice> SelectedButtonChoices => _listBox.SelectedItems.Cast<ButtonChoice>().Where(i => i.IsEnabled);

        /// <summary>
        /// Recomputed on every read, and each read marks the matched offers IsSelected.
        /// </summary>
        public List<SessionMOfferViewModel> SelectedRewards => PopulateSelectedRewards();

        public OfferListDialog(SessionMLoyaltyAccountViewModel customer, IOrderingFunctionHelper orderingFunctionHelper)
        {
            InitializeComponent();
            // A null customer becomes an empty view model, so later code can read Offers without
            // checking the customer for null.
            _customer = customer ?? new SessionMLoyaltyAccountViewModel();
            _orderingFunctionHelper = orderingFunctionHelper;
            DataContext = _customer;

            ButtonChoices = PopulateButtons();
            _buttonChoicesCollectionView = new CollectionViewSource { Source = ButtonChoices };

            SetOwnerWindow();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The list runs in Multiple mode, but this handler keeps only the last item in
        /// SelectedItems, so a tap swaps the selection. With A selected, tapping B gives [A, B],
        /// which collapses to B. Tapping the selected item again clears it.
        /// </summary>
        private void ListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var previousItems = ((ListBox)sender).SelectedItems;

            if (_listBox.SelectedItems.Count > 1)
            {
                var newItem = ((ListBox)sender).SelectedItems[previousItems.Count - 1];
                _listBox.SelectedItems.Clear();
                _listBox.SelectedItem = newItem;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The view is refreshed and bound on load. The selection is then cleared and
            // re-applied from each choice's IsSelected flag.
            _buttonChoicesCollectionView.View.Refresh();
            _listBox.ItemsSource = _buttonChoicesCollectionView.View;
            _listBox.SelectionMode = SelectionMode.Multiple;
            _listBox.SelectedIndex = -1;
            foreach (var item in _listBox.Items)
            {
                var buttonChoice = item as ButtonChoice;
                if (buttonChoice != null && buttonChoice.IsSelected)
                {
                    _listBox.SelectedItem = item;
                }
            }

            // The empty message depends on the customer's offers, not on the button list.
            _emptyMessage.Visibility = _customer?.Offers == null || _customer.Offers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            if (string.IsNullOrWhiteSpace(_customer?.GiftCardNumber))
            {
                // Hidden rather than Collapsed keeps the gift card row's space in the layout.
                GiftCardLabel.Visibility = Visibility.Hidden;
                GiftCardValueTextbox.Visibility = Visibility.Hidden;
            }
            else
            {
                GiftCardLabel.Visibility = Visibility.Visible;
                GiftCardValueTextbox.Visibility = Visibility.Visible;
                GiftCardValueTextbox.Text = _customer?.GiftCardNumber;
            }
        }

        private void OnEnterCodeClick(object sender, RoutedEventArgs e)
        {
            // A cancelled prompt or a blank entry returns with the dialog still open.
            if (!_orderingFunctionHelper.GetKeyboardText(
                Properties.Resources.ScanOrEnterARedemptionCode,
                null,
                0,
                true,
                Properties.Resources.ScanOrEnterARedemptionCode,
                false,
                out var mAlphaNum)
            || string.IsNullOrWhiteSpace(mAlphaNum))
            {
                return;
            }

            OfferCode = mAlphaNum;
            // Setting DialogResult closes the modal dialog with a true result.
            DialogResult = true;
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (AreSelectionsValidDelegate != null && !AreSelectionsValidDelegate(SelectedRewards))
            {
                return;
            }

            DialogResult = true;
        }

        private List<ButtonChoice> PopulateButtons()
        {
            var buttonChoices = new List<ButtonChoice>();
            var rewards = _customer?.Offers;

            if (rewards != null)
            {
                // Each button shows the offer name, carries the OfferReferenceId as its tag, and
                // starts selected when the offer already is.
                buttonChoices.AddRange(
                    rewards.Select(
                        reward => new ButtonChoice(
                            reward.Name,
                            reward.OfferReferenceId,
                            null,
                            true,
                            false,
                            reward.IsSelected)));
            }

            return buttonChoices;
        }

        private List<SessionMOfferViewModel> PopulateSelectedRewards()
        {
            var rewards = new List<SessionMOfferViewModel>();
            // Only enabled choices count. Each tag is matched to an offer by comparing it, as a
            // string, with OfferReferenceId.
            var rewardIds = SelectedButtonChoices.Select(r => r.Tag).ToList();
            foreach (var id in rewardIds)
            {
                var reward = _customer.Offers.FirstOrDefault(r => r.OfferReferenceId == id.ToString());
                reward.IsSelected = true;
                rewards.Add(reward);
            }

            return rewards;
        }

        private void SetOwnerWindow()
        {
            if (Owner != null)
            {
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }
            // Escape closes the dialog with a false result.
            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                {
                    DialogResult = false;
                }
            };
        }

        public bool Show()
        {
            var window = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (window != null)
            {
                Owner = window;

                // ActualWidth and ActualHeight give the owner's rendered size.
                Width = window.ActualWidth;
                Height = window.ActualHeight;

                WindowStartupLocation = WindowStartupLocation.CenterOwner;
                WindowState = window.WindowState;
            }

            ShowDialog();
            // A null DialogResult, as when the window closes without one, reads as false.
            return DialogResult.GetValueOrDefault();
        }
    }
}
