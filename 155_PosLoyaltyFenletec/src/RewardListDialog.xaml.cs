/*
 * A WPF dialog that shows a loyalty customer's rewards as a multi-select list and lets the cashier
 * choose banked reward amounts, an unredeemed card or a typed redemption code. The constructor
 * loads the compiled markup by reflection, copies balances from the account view model and builds
 * one button choice per reward. OnLoaded restores earlier selections from that view model and uses
 * the program type to choose which balance panels to show. Each click handler changes
 * SelectedBankedRewards, SelectedUnredeemedCards or RedemptionCode and redraws its text. After
 * Show returns true, the caller reads these values and SelectedRewards, which also writes the
 * IsSelected flags back onto the customer's rewards.
 */
using Pos.Loyalty.Fenletec.Properties;
using Pos.Loyalty.Fenletec.Response;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Syrator.Windows;

namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// Interaction logic for RewardListDialog.xaml
    /// </summary>
    public partial class RewardListDialog : PosBaseWindow
    {
        /// <summary>
        /// Wraps ButtonChoices so OnLoaded can refresh the view and bind it as the list's items
        /// source.
        /// </summary>
        private readonly CollectionViewSource _buttonChoicesCollectionView;
        private readonly FenletecLoyaltyAccountViewModel _customer;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private List<PunchRewardViewModel> _selectedRewards;
        /// <summary>
        /// Snapshot of the banked balance taken at construction; the full-balance and
        /// partial-amount handlers use it as the upper limit.
        /// </summary>
        private readonly decimal _bankedRewardsBalance;
        /// <summary>
        /// Local count shown to the cashier, lowered by one when a card is picked; the customer's
        /// own value is not changed.
        /// </summary>
        private decimal _unredeemedCards;
        /// <summary>
        /// Optional check run by OK; when it is null, OK always closes the dialog.
        /// </summary>
        public Func<IEnumerable<PunchRewardViewModel>, bool> AreSelectionsValidDelegate { get; set; }
        public List<ButtonChoice> ButtonChoices { get; }
        public string RedemptionCode { get; private set; }
        /// <summary>
        /// Public fields the caller reads after the dialog closes; OnLoaded seeds them from the
        /// customer and the click handlers overwrite them.
        /// </summary>
        public decimal SelectedBankedRewards,
                       SelectedUnredeemedCards;
        /// <summary>
        /// Disabled choices are ignored even if the list reports them as selected.
        /// </summary>
        IEnumerable<ButtonChoice> SelectedButtonChoices => _listBox.SelectedItems.Cast<ButtonChoice>().Where(i => i.IsEnabled);
        /// <summary>
        /// Each read rebuilds the list and resets every reward's IsSelected flag on the customer.
        /// </summary>
        public List<PunchRewardViewModel> SelectedRewards => PopulateSelectedRewards();
        string rewardListDialogWindowPath = "/Pos.Loyalty.Fenletec;component/windows/rewardlistdialog.xaml"; // Has to be done because of a temporary resource file that will be created on build of the project. Can't create an instance of library specific Window class without this.

        public RewardListDialog(FenletecLoyaltyAccountViewModel customer, IOrderingFunctionHelper orderingFunctionHelper)
        {
            // Has to be done because of a temporary resource file that will be created on build of the project. Can't create an instance of library specific Window class without this.
            LoadViewFromUri(this, rewardListDialogWindowPath);
            // A null customer becomes an empty view model, so the later direct _customer accesses
            // do not throw.
            _customer = customer ?? new FenletecLoyaltyAccountViewModel();
            _orderingFunctionHelper = orderingFunctionHelper;
            DataContext = _customer;
            // ReSharper disable once AssignNullToNotNullAttribute
            _selectedRewards = new List<PunchRewardViewModel>();
            // ReSharper disable once AssignNullToNotNullAttribute
            _bankedRewardsBalance = _customer.BankedRewards;
            _unredeemedCards = _customer.UnredeemedCards;
            // Needs _customer assigned first, because the choices are built from its Rewards.
            ButtonChoices = PopulateButtons();
            _buttonChoicesCollectionView = new CollectionViewSource { Source = ButtonChoices };

            // Owner is assigned only later in Show, so the main effect here is registering the
            // Escape handler.
            SetOwnerWindow();

            Loaded += OnLoaded;
        }

        /// <summary>
        /// Resolves the relative resource path to its package part through the non-public
        /// Application.GetResourceOrContentPart. It then builds an absolute URI from the internal
        /// PackAppBaseUri and calls the non-public XamlReader.LoadBaml with the given window as
        /// root, so the markup is applied to that existing instance. If any of these internal
        /// members is not found, the reflection call returns null and the chained call throws.
        /// </summary>
        public static void LoadViewFromUri(Window window, string baseUri)
        {
            var resourceLocater = new Uri(baseUri, UriKind.Relative);

            // taken from https://referencesource.microsoft.com/#PresentationFramework/src/Framework/MS/Internal/App.cs,395
            var stream = (typeof(Application).GetMethod("GetResourceOrContentPart", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { resourceLocater }) as System.IO.Packaging.PackagePart).GetStream();

            // taken from https://referencesource.microsoft.com/#PresentationFramework/src/Framework/System/Windows/Navigation/BaseUriHelper.cs,320
            Uri uri = new Uri((Uri)typeof(System.Windows.Navigation.BaseUriHelper).GetProperty("PackAppBaseUri", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null, null), resourceLocater);

            // Gives the markup an absolute base URI so relative references inside it resolve
            // against the application package.
            ParserContext parserContext = new ParserContext();
            parserContext.BaseUri = uri;

            // taken from https://referencesource.microsoft.com/#PresentationFramework/src/Framework/System/Windows/Markup/XamlReader.cs,115
            typeof(System.Windows.Markup.XamlReader).GetMethod("LoadBaml", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { stream, parserContext, window, true });
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _buttonChoicesCollectionView.View.Refresh();

            _listBox.ItemsSource = _buttonChoicesCollectionView.View;
            _listBox.SelectionMode = SelectionMode.Multiple;
            // Clears any selection set while binding, so that only the flagged choices below end
            // up selected.
            _listBox.SelectedIndex = -1;

            // Re-selects choices whose IsSelected flag is set, so rewards picked when the dialog
            // was last open appear selected again.
            foreach (var choice in _listBox.Items)
            {
                if (choice is ButtonChoice buttonChoice &&
                    buttonChoice.IsSelected)
                {
                    _listBox.SelectedItems.Add(choice);
                }
            }

            _emptyMessage.Visibility = _customer?.Rewards == null || _customer.Rewards.Count == 0
                                           ? Visibility.Visible
                                           : Visibility.Collapsed;

            if (string.IsNullOrWhiteSpace(_customer?.GiftCardNumber))
            {
                GiftCardLabel.Visibility = Visibility.Hidden;
                GiftCardValueTextbox.Visibility = Visibility.Hidden;
            }
            else
            {
                GiftCardLabel.Visibility = Visibility.Visible;
                GiftCardValueTextbox.Visibility = Visibility.Visible;
                GiftCardValueTextbox.Text = _customer?.GiftCardNumber;
            }

            // Restores amounts chosen in an earlier opening, so the dialog reopens with the same
            // picks.
            SelectedBankedRewards = _customer?.SelectedBankedRewards ?? 0.0M;
            SelectedUnredeemedCards = _customer?.SelectedUnredeemedCards ?? 0.0M;

            UpdateBankedRewardsText();

            // A card already chosen counts against the shown total and locks the button, e.g. 3
            // unredeemed cards with one selected shows 2.
            if (SelectedUnredeemedCards > 0.0M)
            {
                _unredeemedCardBalance.IsEnabled = false;
                _unredeemedCards--;
            }
            UpdateUnredeemedCardsText();

            // Locks the button when no cards remain, including after the decrement above.
            if (_unredeemedCards <= 0.0M)
            {
                _unredeemedCardBalance.IsEnabled = false;
            }

            if (_customer.ProgramType == ProgramType.points && _customer.PointsConversionType == PointsConversionType.currency)
            {
                pointTextBlock.Text = $"{_customer.PointBalance} Points";
                SetBankedRewardsVisibility();
            }
            else if (_customer.ProgramType == ProgramType.visit)
            {
                // Shows progress toward the next card as NetBalance modulo VisitsPerCard, e.g. 13
                // visits with 5 per card gives "3 out of 5 visits". A null VisitsPerCard makes the
                // cast to int throw, and zero throws a division error.
                pointTextBlock.Text = string.Format("{0} out of {1} visits", (int)(_customer.NetBalance % (decimal?)_customer.VisitsPerCard), _customer.VisitsPerCard);
                SetUnredeemedCardsVisibility();
            }
            else if (_customer.ProgramType == ProgramType.amount)
            {
                pointTextBlock.Text = $"{_customer.NetBalance} Points";
                // The amount branch and the fallback branch below both hide every balance panel.
                SetBottomBoxVisibility();
            }
            else
            {
                pointTextBlock.Text = $"{_customer.PointBalance} Points";
                SetBottomBoxVisibility();
            }
            
        }

        /// <summary>
        /// Picks one card: the count drops only if cards remain, and the disabled button prevents a
        /// second pick. SelectedUnredeemedCards is set to 1 either way.
        /// </summary>
        private void OnRedeemUnredeemedCardClick(object sender, RoutedEventArgs e)
        {
            if (_unredeemedCards > 0.0M)
            {
                _unredeemedCardBalance.IsEnabled = false;
                _unredeemedCards--;
            }
            SelectedUnredeemedCards = 1.0M;
            UpdateUnredeemedCardsText();
        }

        private void OnPayBankedRewardsBalanceClick(object sender, RoutedEventArgs e)
        {
            SelectedBankedRewards = _bankedRewardsBalance;
            UpdateBankedRewardsText();
        }

        /// <summary>
        /// Lets the cashier pay part of the banked balance through a numeric pad; the entry is
        /// capped at the balance, e.g. 20.00 entered against 12.50 selects 12.50.
        /// </summary>
        private void OnPayBankedRewardsPartialBalanceClick(object sender, RoutedEventArgs e)
        {
            var numericPad = new NumericPadModal();
            numericPad.NumericPad.Value = "0";
            numericPad.NumericPad.DecimalPrecision = 2;
            numericPad.NumericPad.MaxDigits = 8;

            if (numericPad.Show())
            {
                // Parsed with the current culture, so the pad's value must use the local decimal
                // separator.
                var value = decimal.Parse(numericPad.NumericPad.Value);
                SelectedBankedRewards = value > _bankedRewardsBalance ? _bankedRewardsBalance : value;
                UpdateBankedRewardsText();
            }
        }

        /// <summary>
        /// Closes the dialog with a true result only when the keyboard returns non-blank text; the
        /// caller finds the entered code in RedemptionCode.
        /// </summary>
        private void OnEnterCodeClick(object sender, RoutedEventArgs e)
        {
            if (_orderingFunctionHelper.GetKeyboardText(Properties.Resources.ScanOrEnterARedemptionCode, null, 0, true, Properties.Resources.ScanOrEnterARedemptionCode, false, out var result))
            {
                if (!string.IsNullOrWhiteSpace(result))
                {
                    RedemptionCode = result;
                    DialogResult = true;
                }
            }
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // With a delegate, a false result keeps the dialog open. Without one, the
            // null-conditional call yields null, the check falls through to closing, and
            // SelectedRewards is not evaluated here.
            if (!AreSelectionsValidDelegate?.Invoke(SelectedRewards) ?? false)
            {
                return;
            }

            DialogResult = true;
        }

        private List<ButtonChoice> PopulateButtons()
        {
            var buttonChoices = new List<ButtonChoice>();
            var rewards = _customer?.Rewards;
            if (rewards != null) // Maybe was null on the json response?
            {
                // Each reward becomes an enabled choice tagged with its Id;
                // PopulateSelectedRewards later maps selected tags back to rewards through that
                // Id.
                buttonChoices.AddRange(rewards.Select(reward => new ButtonChoice(reward.Name, reward.Id, null, true, false, reward.IsSelected)));
            }

            return buttonChoices;
        }

        /// <summary>
        /// Clears every reward's IsSelected flag, then sets it again for each reward whose Id
        /// matches the tag of an enabled selected choice. Each tag is expected to match a reward;
        /// when none matches, FirstOrDefault returns null and setting the flag throws.
        /// </summary>
        private List<PunchRewardViewModel> PopulateSelectedRewards()
        {
            List<PunchRewardViewModel> selectedRewards = new List<PunchRewardViewModel>();
            if (_customer.Rewards != null)
            {
                foreach (var reward in _customer.Rewards)
                {
                    reward.IsSelected = false;
                }
            }
            foreach (var id in SelectedButtonChoices.Select(r => r.Tag).ToList())
            {
                if (!string.IsNullOrEmpty(id.ToString()))
                {
                    var selectedReward = _customer.Rewards.FirstOrDefault(r => r.Id == id.ToString());
                    selectedReward.IsSelected = true;
                    selectedRewards.Add(selectedReward);
                }
            }
            return selectedRewards;
        }

        private void SetOwnerWindow()
        {
            if (Owner != null)
            {
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }

            // Escape sets DialogResult to false, which closes the modal dialog so Show returns
            // false.
            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                {
                    DialogResult = false;
                }
            };
        }

        private void UpdateBankedRewardsText()
        {
            // The resource format receives the selected amount as argument 0 and the snapshot
            // balance as argument 1.
            _bankedRewardsTextBlock.Text = string.Format(Properties.Resources.BankedRewardsText, SelectedBankedRewards, _bankedRewardsBalance);
        }

        private void UpdateUnredeemedCardsText()
        {
            _unredeemedCardsTextBlock.Text = string.Format("Unredeemed Cards: {0}", _unredeemedCards);
        }

        /// <summary>
        /// Hides every balance element; used by programs that offer neither banked rewards nor
        /// cards.
        /// </summary>
        private void SetBottomBoxVisibility()
        {
            _unredeemedCardsTextBlock.Visibility = Visibility.Hidden;
            _bankedRewardsTextBlock.Visibility = Visibility.Hidden;
            rewardsGrid.Visibility = Visibility.Hidden;
            bottomGrid.Visibility = Visibility.Hidden;
            rewardsUnredeemedCardsGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the banked-rewards panel and keeps the card panel hidden.
        /// </summary>
        private void SetBankedRewardsVisibility()
        {
            _unredeemedCardsTextBlock.Visibility = Visibility.Hidden;
            _bankedRewardsTextBlock.Visibility = Visibility.Visible;
            rewardsGrid.Visibility = Visibility.Visible;
            bottomGrid.Visibility = Visibility.Visible;
            rewardsUnredeemedCardsGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the unredeemed-card panel and keeps the banked-rewards panel hidden.
        /// </summary>
        private void SetUnredeemedCardsVisibility()
        {
            _bankedRewardsTextBlock.Visibility = Visibility.Hidden;
            _unredeemedCardsTextBlock.Visibility = Visibility.Visible;
            bottomGrid.Visibility = Visibility.Visible;
            rewardsGrid.Visibility = Visibility.Hidden;
            rewardsUnredeemedCardsGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sizes the dialog to the active PosBaseWindow and centres it on that window when one
        /// exists, then shows it modally. A dialog closed without a result, such as by the window's
        /// close button, reports false.
        /// </summary>
        public bool Show()
        {
            var window = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (window != null)
            {
                Owner = window as Window;
                Width = window.ActualWidth;
                Height = window.ActualHeight;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
                WindowState = window.WindowState;
            }

            ShowDialog();
            return DialogResult.GetValueOrDefault();
        }
    }
}
