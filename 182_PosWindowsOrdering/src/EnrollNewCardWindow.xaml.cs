/*
 * Collects a card account number from a barcode scan or a magnetic stripe swipe and closes with
 * DialogResult true once a read is accepted. The readers are subscribed on load and released on
 * close. Their callbacks post ProcessBarcodeData or ProcessCardData to the dispatcher instead of
 * running them inline. In loyalty mode a read counts only for a known loyalty card, and with
 * Syrator loyalty options several accepted reads may be needed before the dialog closes.
 */
using Pos.Hardware.Devices;
using Pos.Windows.Interfaces;
using Syrator.Windows;
using System;
using System.Windows;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Windows.Ordering.Resources;
using Syrator.Credit;
using Pos.Windows;
using Pos.Settings;
using System.CodeDom.Compiler;

namespace Pos.Windows.Ordering
{
    public partial class EnrollNewCardWindow : PosBaseWindow
    {

        /// <summary>
        /// Takes the active window's size and window state so it covers that window.
        /// </summary>
        public EnrollNewCardWindow()
        {
            InitializeComponent();

            this.Loaded += OnLoaded;

            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Releases the reader subscriptions taken in OnLoaded.
            DeviceManager.UnsubscribeBarcodeReader();
            DeviceManager.UnsubscribeMagStripeReader();

            base.OnClosed(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            DeviceManager.SubscribeBarcodeReader(this, OnReadBarcode);
            DeviceManager.SubscribeMagStripeReader(this, OnReadMagStripe);

            if (this.Owner != null)
            {
                this.Title = this.Owner.Title;
            }
        }

        private string _accountNumber;
        public string AccountNumber
        {
            get { return _accountNumber; }
            set { _accountNumber = value; }
        }

        /// <summary>
        /// Counts accepted loyalty reads from either reader and is compared against
        /// NewCardSwipesNeeded.
        /// </summary>
        private byte _swipeCount;
        public byte SwipeCount
        {
            get { return _swipeCount; }
            set { _swipeCount = value; }
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Closes the dialog as accepted even if no card was read.
            DialogResult = true;
        }

        private bool _isLoyalty;
        /// <summary>
        /// Holds whether this should be a loyalty card or a generic credit card
        /// </summary>
        public bool IsLoyalty
        {
            get { return _isLoyalty; }
            set { _isLoyalty = value; }
        }


        /// <summary>
        /// Processing is posted to the dispatcher through ShowBarcodeData rather than run inline in
        /// the reader callback.
        /// </summary>
        internal void OnReadBarcode(IBarcodeData barcodeData)
        {
            BarcodeData = barcodeData.Data;
            // Remove any \n and \r that the reader might have sent.
            BarcodeData = BarcodeData.Replace("\r", "");
            BarcodeData = BarcodeData.Replace("\n", "");
            ShowBarcodeData();
        }

        internal void OnReadMagStripe(IMagStripeData data)
        {
            Track1Data = data.Track1;
            Track2Data = data.Track2;

            ShowCardData();
        }

        public string Track1Data
        {
            get;
            set;
        }

        public string Track2Data
        {
            get;
            set;
        }

        public string BarcodeData
        {
            get;
            set;
        }

        public delegate void ShowBarcodeDataDelegate();
        public delegate void ShowCardDataDelegate();

        public void SetActionText(string text)
        {
            _action.Text = text;
        }

        public void SetPromptText(string text)
        {
            _newCard.Text = text;
        }

        public void ShowBarcodeData()
        {
            Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ShowBarcodeDataDelegate(ProcessBarcodeData));
        }

        public void ShowCardData()
        {
            Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ShowCardDataDelegate(ProcessCardData));
        }

        /// <summary>
        /// In loyalty mode an unknown account is ignored and the window stays open. Each accepted
        /// read increments SwipeCount and keeps the latest account number. Example: with
        /// NewCardSwipesNeeded set to 2, the first read shows the swipe-again prompt and the second
        /// closes the dialog. Any other provider closes on the first accepted read, and outside
        /// loyalty mode any scan is accepted as it is.
        /// </summary>
        private void ProcessBarcodeData()
        {
            if (IsLoyalty)
            {
                var card = PosWindowsClient.ClientInterface.Settings.LoyaltyCards.GetLoyaltyCardFromAccountNumber(BarcodeData);

                if (card != null)
                {
                    AccountNumber = BarcodeData;
                    SwipeCount += 1;

                    // Check if we have the number of swipes we need
                    var syratorOptions = PosWindowsClient.ClientInterface.Settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
                    if (syratorOptions != null)
                    {
                        if (SwipeCount < syratorOptions.NewCardSwipesNeeded)
                        {
                            _newCard.Text = UserMessages.PleaseSwipeAgain;
                        }
                        else
                        {
                            DialogResult = true;
                        }
                    }
                    else
                    {
                        DialogResult = true;
                    }
                }
            }
            else
            {
                AccountNumber = BarcodeData;
                DialogResult = true;
            }
        }

        /// <summary>
        /// Loyalty swipes go through the loyalty parser and the same swipe counting as
        /// ProcessBarcodeData. Other cards close the dialog only when CardHelper parses the tracks.
        /// A failed parse or an unknown loyalty card leaves the window open and shows no message.
        /// </summary>
        private void ProcessCardData()
        {
            string accountNumber;
            string cardholderName;
            string expirationDate;

            if (IsLoyalty)
            {
                // Parse the track data and make sure this is a valid card.
                if (OrderingUIHelper.ParseLoyaltyCardData(Track1Data, Track2Data, out accountNumber, out cardholderName, out expirationDate))
                {
                    var card = PosWindowsClient.ClientInterface.Settings.LoyaltyCards.GetLoyaltyCardFromAccountNumber(accountNumber);

                    if (card != null)
                    {
                        AccountNumber = accountNumber;
                        SwipeCount += 1;

                        // Check if we have the number of swipes we need
                        var syratorOptions = PosWindowsClient.ClientInterface.Settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
                        if (syratorOptions != null)
                        {
                            if (SwipeCount < syratorOptions.NewCardSwipesNeeded)
                            {
                                _newCard.Text = UserMessages.PleaseSwipeAgain;
                            }
                            else
                            {
                                DialogResult = true;
                            }
                        }
                        else
                        {
                            DialogResult = true;
                        }
                    }
                }
            }
            else
            {
                // Parse the track data
                if (Syrator.Credit.CardHelper.ParseTrackData(Track1Data, Track2Data, out accountNumber, out cardholderName, out expirationDate))
                {
                    AccountNumber = accountNumber;
                    DialogResult = true;
                }
            }
        }
    }
}
