/*
 * Shows a customer's loyalty offers as selectable buttons and also shows the gift card number when
 * there is one. The dialog can end in two ways. Either the user picks offers and presses OK, which
 * first passes through the caller's optional validation delegate, or the user enters a reward code
 * through the keyboard helper, which closes the dialog with OfferCode set. Show makes the dialog
 * modal over the active POS window and turns an unset DialogResult into false. SelectedRewards
 * maps the chosen buttons back to the account's offer objects.
 */
namespace Pos.Loyalty.Generic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Markup;

    using Syrator.Windows;

    using Pos.Loyalty.Generic.Properties;
    using Pos.Windows;
    using Pos.Windows.Common;
    using Pos.Windows.Controls;

    /// <summary>
    /// The offer list dialog
    /// </summary>
    public partial class OfferListDialog : PosBaseWindow
    {
        private readonly CollectionViewSource _buttonChoicesCollectionView;

        /// <summary>
        /// When the constructor receives null, this falls back to an empty account, so Offers is
        /// null, no buttons are built and the empty message is shown.
        /// </summary>
        private readonly GenericLoyaltyAccountViewModel _viewModel;

        private readonly IOrderingFunctionHelper _orderingFunctionHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferListDialog"/> class.
        /// </summary>
        /// <param name="customer">The CustomerAccount object</param>
        /// <param name="orderingFunctionHelper">an <see cref="IOrderingFunctionHelper"/></param>
        public OfferListDialog(GenericLoyaltyAccountViewModel customer, IOrderingFunctionHelper orderingFunctionHelper)
        {
            this.InitializeComponent();
            _viewModel = customer ?? new GenericLoyaltyAccountViewModel();
            _orderingFunctionHelper = orderingFunctionHelper;

            DataContext = _viewModel;
            // The buttons are built once, from the offers as they are at construction. Offers
            // added to the account later do not appear.
            this.ButtonChoices = this.PopulateButtons();
            this._buttonChoicesCollectionView = new CollectionViewSource { Source = this.ButtonChoices };

            // Owner is not assigned before this call, so the size copy inside only happens if
            // Owner was already set. Show applies the active window's size afterwards.
            this.SetOwnerWindow();
            this.Loaded += this.OnLoaded;
        }

        /// <summary>
        /// A delegate a caller may assign to determine whether the selections made by the user are valid.
        /// <remarks>
        /// If the delegate is not assigned the caller will assume the selections are valid.
        /// If the delgate returns false, the dialog will remain open and will not return the control to the caller.
        /// </remarks>
        /// </summary>
        public Func<IEnumerable<GenericRewardViewModel>, bool> AreSelectionsValidDelegate { get; set; }

        /// <summary>
        /// Gets the button choices
        /// </summary>
        public List<ButtonChoice> ButtonChoices { get; }

        /// <summary>
        /// Gets the offer code
        /// </summary>
        public string OfferCode { get; private set; }

        private IEnumerable<ButtonChoice> SelectedButtonChoices
        {
            get
            {
                // Disabled choices are dropped even if they are highlighted, so they never reach
                // SelectedRewards.
                return _listBox.SelectedItems.Cast<ButtonChoice>().Where(i => i.IsEnabled);
            }
        }

        /// <summary>
        /// Gets the selected rewards
        /// </summary>
        public List<GenericRewardViewModel> SelectedRewards => PopulateSelectedRewards();

        private void ListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = ((ListBox)sender).SelectedItems;

            // In single-reward mode only the last entry of SelectedItems survives. For example,
            // with A selected, adding B gives [A, B], which is cleared and reset to B. The Clear
            // call raises this handler again, but with a count of 1 or less, so nothing more
            // happens.
            if (!this._viewModel.SupportsRedeemingMultipleRewards && _listBox.SelectedItems.Count > 1)
            {
                var lastItem = ((ListBox)sender).SelectedItems[items.Count - 1];
                _listBox.SelectedItems.Clear();
                _listBox.SelectedItem = lastItem;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _buttonChoicesCollectionView.View.Refresh();
            _listBox.ItemsSource = _buttonChoicesCollectionView.View;
            // Multiple selection is enabled here, and the single-reward rule is enforced
            // afterwards by the selection-changed handler.
            _listBox.SelectionMode = SelectionMode.Multiple;
            _listBox.SelectedIndex = -1;

            // Pre-selects the choices already flagged IsSelected, so a reopened dialog shows the
            // earlier picks.
            foreach (var item in _listBox.Items)
            {
                var choice = item as ButtonChoice;
                if (choice != null)
                {
                    if (choice.IsSelected)
                    {
                        _listBox.SelectedItems.Add(item);
                    }
                }
            }

            _emptyMessage.Visibility = this._viewModel?.Offers == null || this._viewModel.Offers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            // Whitespace-only gift card numbers count as absent, and both the label and the value
            // are hidden.
            if (string.IsNullOrWhiteSpace(this._viewModel?.GiftCardNumber))
            {
                this.GiftCardLabel.Visibility = Visibility.Collapsed;
                this.GiftCardValueTextbox.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.GiftCardLabel.Visibility = Visibility.Visible;
                this.GiftCardValueTextbox.Visibility = Visibility.Visible;
                this.GiftCardValueTextbox.Text = this._viewModel?.GiftCardNumber;
            }
        }

        private void OnEnterCodeClick(object sender, RoutedEventArgs e)
        {
            // If the keyboard is cancelled or returns blank text, the method returns without
            // setting anything and the dialog stays open.
            if (!this._orderingFunctionHelper.GetKeyboardText(Properties.Resources.ScanOrEnterRewardCode, null, 0, true, Properties.Resources.ScanOrEnterRewardCode, false, out var value) || string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            OfferCode = value;
            // Setting DialogResult closes the modal window. This path bypasses
            // AreSelectionsValidDelegate.
            DialogResult = true;
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // When the delegate rejects the current rewards, the method returns before
            // DialogResult is set and the dialog stays open.
            if (AreSelectionsValidDelegate != null && !AreSelectionsValidDelegate(SelectedRewards))
            {
                return;
            }

            DialogResult = true;
        }

        private List<ButtonChoice> PopulateButtons()
        {
            var buttons = new List<ButtonChoice>();

            var offers = this._viewModel?.Offers;
            if (offers != null)
            {
                // Each offer's OfferReferenceId is what PopulateSelectedRewards later compares
                // with the choice's Tag to find the reward again.
                buttons.AddRange(offers.Select(reward => new ButtonChoice(reward.Name, reward.OfferReferenceId, null, true, false, reward.IsSelected, null)));
            }

            return buttons;
        }

        private List<GenericRewardViewModel> PopulateSelectedRewards()
        {
            var selectedRewards = new List<GenericRewardViewModel>();

            foreach (var id in this.SelectedButtonChoices.Select(r => r.Tag).ToList())
            {
                // The match compares Tag.ToString() with OfferReferenceId, so ids are matched as
                // strings.
                var reward = _viewModel.Offers.FirstOrDefault(r => r.OfferReferenceId == id.ToString());

                reward.IsSelected = true;
                selectedRewards.Add(reward);
            }

            return selectedRewards;
        }

        private void SetOwnerWindow()
        {
            if (Owner != null)
            {
                this.Width = Owner.Width;
                this.Height = Owner.Height;
                this.WindowState = Owner.WindowState;
            }

            // Escape closes the dialog with a false result.
            this.KeyDown += (o, k) =>
                {
                    if (k.Key == Key.Escape)
                    {
                        this.DialogResult = false;
                    }
                };
        }

        /// <summary>
        /// Shows the view as a dialog
        /// </summary>
        /// <returns>A bool indicating if the user selected OK</returns>
        public bool Show()
        {
            var activeWindow = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (activeWindow != null)
            {
                this.Owner = activeWindow;
                this.Width = activeWindow.ActualWidth;
                this.Height = activeWindow.ActualHeight;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                this.WindowState = activeWindow.WindowState;
            }

            this.ShowDialog();
            // A dialog closed without OK, Enter Code or Escape leaves DialogResult null, which is
            // reported as false.
            return DialogResult ?? false;
        }
    }
}
