/*
 * Provides a holder for the values gathered by card entry and two card-entry windows built on the
 * shared credit card window: one for gift cards and one for house accounts. The gift card window
 * hides the credit-only fields and listens to the barcode reader while it is loaded. It turns
 * scanned or swiped track data into a card number, translated by the gift card service when that
 * option is on, and splits out a security code and CVV for the SVS provider. It can also capture
 * card data from the payment device when validation starts with an empty number. The house account
 * window hides everything except the number and amount, and gathers keyboard card reader
 * keystrokes into CardNumber while it is loaded. Both windows subscribe to their hardware when
 * loaded and unsubscribe when closed.
 */
using System;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Pos;
using Pos.Hardware.Devices;
using Pos.Windows;
using Pos.Windows.Common;
using System.Windows;
using System.Windows.Controls;
using GiftProcessorOptions = Syrator.Credit.GiftProcessorOptions;

namespace Payment.Common
{
    /// <summary>
    /// Plain result holder for card entry; the decimal and bool properties keep their defaults of
    /// zero and false.
    /// </summary>
    public class CreditCardWindowResult
    {
        public string CardholderName { get; set; }
        public string CardNumber { get; set; }
        public bool CardOnFileIsUsed { get; set; }
        public string CvvData { get; set; }
        public string ExpirationDate { get; set; }
        public decimal PaymentAmount { get; set; }
        public bool SaveCard { get; set; }
        public decimal TipAmount { get; set; }
        public string Token { get; set; }
        public string Track1Data { get; set; }
        public string Track2Data { get; set; }
        public string VoiceAuthCode { get; set; }
        public string ZipCode { get; set; }

        /// <summary>
        /// Every string property starts empty rather than null, so readers can call string methods
        /// on them without null checks.
        /// </summary>
        public CreditCardWindowResult()
        {
            CardholderName = string.Empty;
            CardNumber = string.Empty;
            CvvData = string.Empty;
            ExpirationDate = string.Empty;
            Token = string.Empty;
            Track1Data = string.Empty;
            Track2Data = string.Empty;
            VoiceAuthCode = string.Empty;
            ZipCode = string.Empty;
        }
    }

    public class GiftCardWindow : CreditCardWindow
    {
        private readonly IGiftCardService _giftCardService;
        private readonly IPaymentDeviceService _paymentDeviceService;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        private readonly GiftCardOptionsSettings _giftCardOptionsSettings;
        /// <summary>
        /// Overrides the base CVV requirement only while ValidateAndClose runs the base validation;
        /// it is reset to null afterwards, so at other times the base rule applies.
        /// </summary>
        private bool? _isGiftCvvRequired;
        /// <summary>
        /// Provider name read once at construction; it is compared to "svs" ignoring case to turn
        /// on the security code and CVV handling.
        /// </summary>
        private readonly string processorType;
        /// <summary>
        /// When false, OnLoaded disables the payment amount box and puts focus on the card number.
        /// </summary>
        public bool CanEditBaseAmount { get; set; } = true;
        public bool ShowCVV { get; set; }
        public bool ShowSecurityCode { get; set; }

        /// <summary>
        /// The text the card number field shows.
        /// </summary>
        public string DisplayCardNumber
        {
            get { return _textCardNumber.Text; }
            set { _textCardNumber.Text = value; }
        }

        /// <summary>
        /// Names the payment in the window's title in place of the gift card (a loyalty card, say).
        /// </summary>
        public string PaymentTypeTextOverride
        {
            get { return Title; }
            set { Title = value; }
        }

        /// <summary>
        /// Uses the value computed during validation when one is set, otherwise the base class
        /// rule.
        /// </summary>
        protected override bool IsGiftCvvRequired
        {
            get { return _isGiftCvvRequired ?? base.IsGiftCvvRequired; }
        }

        /// <summary>
        /// The gift card service may be null, since every use goes through a null-conditional call,
        /// but the payment device service is required. The settings factory is resolved from the
        /// service provider rather than passed in, and the CVV and security code flags are read
        /// from the gift card option settings. The constructor hides all credit-only controls;
        /// OnLoaded may show the CVV and security code again.
        /// </summary>
        public GiftCardWindow(IGiftCardService giftCardService, IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper, IPaymentDeviceService paymentDeviceService, bool isForTender = true) : base(orderingFunctionHelper, orderingValidationHelper, isForTender)
        {
            _giftCardService = giftCardService;
            _paymentDeviceService = paymentDeviceService ?? throw new ArgumentNullException("paymentDeviceService");
            _integrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(true);
            _giftCardOptionsSettings = _integrationSettingsFactory.GetGiftCardOptionSettings<GiftCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);
            this.ShowCVV = _giftCardOptionsSettings.DisplayCvvForManualEntry;
            this.ShowSecurityCode = _giftCardOptionsSettings.DisplaySecurityCodeForManualEntry;
            this.processorType = _integrationSettingsFactory.GetGiftProviderName(PosWindowsClient.ClientInterface.Settings);
            TenderType = TenderType.GiftCard;
            ShowCardData();
            _lblExpiration.Visibility = _textExpiration.Visibility = Visibility.Hidden;
            _lblNameOnCard.Visibility = _textName.Visibility = Visibility.Hidden;
            _lblZip.Visibility = _textZip.Visibility = Visibility.Hidden;
            _lblCVV.Visibility = _textCVV.Visibility = Visibility.Hidden;
            _securityCodeLbl.Visibility = _securityCodeText.Visibility = Visibility.Hidden;
            _saveCardCheckBox.Visibility = Visibility.Hidden;
            _butVoice.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Hides the payment amount as well as every other amount, then focuses the card number,
        /// which leaves a number-only entry.
        /// </summary>
        public void HideAllAmounts()
        {
            _lblPaymentAmount.Visibility = Visibility.Hidden;
            _textPaymentAmount.Visibility = Visibility.Hidden;
            HideOtherAmounts();
            _textCardNumber.Focus();
        }

        /// <summary>
        /// Hides the totals, tip and new balance, stacks the amount panel vertically, and gives the
        /// payment amount box the card number's width with a 5-unit left margin.
        /// </summary>
        public void HideOtherAmounts()
        {
            _lblOrderTotal.Visibility = Visibility.Hidden;
            _textOrderTotal.Visibility = Visibility.Hidden;
            _lblBalanceDue.Visibility = Visibility.Hidden;
            _textBalanceDue.Visibility = Visibility.Hidden;
            _lblTip.Visibility = Visibility.Hidden;
            _textTipAmount.Visibility = Visibility.Hidden;
            _lblNewBalance.Visibility = Visibility.Hidden;
            _textNewBalance.Visibility = Visibility.Hidden;
            _panelAmount.Orientation = Orientation.Vertical;
            _textPaymentAmount.Width = _textCardNumber.Width;
            _textPaymentAmount.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Focus follows the enabled state, so typing lands on the amount only when it is editable
        /// and on the card number otherwise.
        /// </summary>
        public void EnablePaymentAmount(bool enabled)
        {
            _textPaymentAmount.IsEnabled = enabled;
            if (enabled)
            {
                _textPaymentAmount.Focus();
            }
            else
            {
                _textCardNumber.Focus();
            }
        }

        /// <summary>
        /// After the base has handled a change in tip adjustment, the CVV grid and the security
        /// code are hidden so that tip adjustment shows no card security fields.
        /// </summary>
        protected override void OnAdjustingTipChanged()
        {
            base.OnAdjustingTipChanged();
            _zipCVVGrid.Visibility = Visibility.Hidden;
            _securityCodeLbl.Visibility = Visibility.Hidden;
            _securityCodeText.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Unsubscribes before the base close runs, so the barcode reader stops delivering scans to
        /// this window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }

        /// <summary>
        /// Subscribes the barcode reader each time the window loads. Unless a tip is being
        /// adjusted, it shows the CVV and the security code according to the settings read in the
        /// constructor.
        /// </summary>
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            DeviceManager.SubscribeBarcodeReader(this, new Action<IBarcodeData>(OnReadBarcode));
            if (!AdjustingTip)
            {
                if (this.ShowCVV || this.ShowSecurityCode)
                {
                    this._zipCVVGrid.Visibility = Visibility.Visible;
                }
                if (this.ShowCVV)
                {
                    this._lblCVV.Visibility = this._textCVV.Visibility = Visibility.Visible;
                }
                if (this.ShowSecurityCode)
                {
                    this._securityCodeLbl.Visibility = this._securityCodeText.Visibility = Visibility.Visible;
                    // With the CVV hidden, the security code takes the CVV's grid column, spans
                    // two columns, and gets zero margin and width 205, filling the slot the CVV
                    // would have used.
                    if (!this.ShowCVV)
                    {
                        this._securityCodeLbl.SetValue(Grid.ColumnProperty, this._lblCVV.GetValue(Grid.ColumnProperty));
                        this._securityCodeLbl.SetValue(Grid.ColumnSpanProperty, 2);
                        this._securityCodeText.SetValue(Grid.ColumnProperty, this._textCVV.GetValue(Grid.ColumnProperty));
                        this._securityCodeText.SetValue(Grid.ColumnSpanProperty, 2);
                        this._securityCodeText.Margin = new System.Windows.Thickness(0);
                        this._securityCodeText.Width = 205;
                    }
                }
            }
            if (!AdjustingTip)
            {
                EnablePaymentAmount(CanEditBaseAmount);
            }
        }


        /// <summary>
        /// Strips CR and LF from the scanned text and clears any track data, then queues
        /// ProcessBarcodeData asynchronously on the window's Dispatcher so the controls are touched
        /// on the dispatcher's thread.
        /// </summary>
        private void OnReadBarcode(IBarcodeData barcodeData)
        {
            string data = barcodeData.Data;
            data = data.Replace("\r", "");
            data = data.Replace("\n", "");
            Track1Data = string.Empty;
            Track2Data = string.Empty;
            base.Dispatcher.BeginInvoke(new Action<string>(ProcessBarcodeData), new object[]
            {
                data
            });
        }

        /// <summary>
        /// Scans that arrive while the window is not active are dropped. Barcodes carry no
        /// expiration, so null is passed.
        /// </summary>
        private void ProcessBarcodeData(string data)
        {
            if (!base.IsActive)
            {
                return;
            }
            ProcessCardData(data, null);
        }

        /// <summary>
        /// Handles swiped track data. When the service has the TranslateGiftCard option, track 2 is
        /// wrapped in a GiftCard and translated, and an empty result counts as no read. Otherwise
        /// track 2 is parsed for the number and expiration. A null service falls through to
        /// parsing. When no number results, nothing changes.
        /// </summary>
        protected override void ProcessCardData()
        {
            string cardNumber = string.Empty;
            string expiration = string.Empty;
            bool cardRead = false;
            if (_giftCardService?.HasProcessorOption(GiftProcessorOptions.TranslateGiftCard) ?? false)
            {
                Pos.State.Ordering.GiftCard giftCard = new Pos.State.Ordering.GiftCard(string.Empty, string.Empty, string.Empty, Track2Data);
                cardNumber = _giftCardService?.GetTranslatedCardNumber(giftCard);
                cardRead = !string.IsNullOrEmpty(cardNumber);
            }
            else if (!string.IsNullOrEmpty(Track2Data))
            {
                cardRead = CardHelper.ParseTrack2Data(Track2Data, out cardNumber, out expiration);
            }

            if (cardRead)
            {
                ProcessCardData(cardNumber, expiration);
            }
        }

        protected override void ValidateAndClose()
        {
            // With an empty number, gift card tender and a device in ParseReader mode, the payment
            // device is asked to capture the card using the current order's id, or 1 when there is
            // no order. If the capture fails or track 2 cannot be parsed, the method returns
            // without base validation and the window stays open.
            if (string.IsNullOrWhiteSpace(_textCardNumber.Text) && TenderType == TenderType.GiftCard && _paymentDeviceService?.GetCurrentPaymentDeviceSettings()?.GiftCardProcessingMode == GiftCardProcessingMode.ParseReader)
            {
                var order = OrderController.GetCurrent();
                var result = _paymentDeviceService?.CaptureCardData(order?.Id ?? 1);
                if (result != null &&
                result.ResultCode == PaymentDeviceResultCode.Success &&
                CardHelper.ParseTrack2Data(result.Track2Data, out string cardNumber, out string expires))
                {
                    // On success, the CVV comes from the device's additional data and the card
                    // number and track 2 are filled from the capture.
                    CvvData = result.AdditionalData.GetValue(PaymentDeviceField.CVVData.ToString());
                    _textCardNumber.Text = cardNumber;
                    Track2Data = result.Track2Data;
                }
                else return;
            }
            else if (!string.IsNullOrWhiteSpace(_textCardNumber.Text))
            {
                // For manual entry with the SVS provider and the CVV shown, a blank CVV matters
                // only when the settings require it. The CVV is then required only when the number
                // falls outside the configured SVS card number ranges.
                if ((this.processorType?.Equals("svs", StringComparison.InvariantCultureIgnoreCase) ?? false) && this.ShowCVV)
                {
                    if ((this._giftCardOptionsSettings?.RequireCvvForManualEntry ?? false) && string.IsNullOrWhiteSpace(this._textCVV.Text))
                    {
                        var svsGiftSettings = this._integrationSettingsFactory.GetGiftSettings<Structures.GiftProcessor.SvsGiftSettings>(PosWindowsClient.ClientInterface.Settings, typeof(Structures.GiftProcessor.SvsGiftSettings));
                        //Validate based off of the processor Setting Range.
                        this._isGiftCvvRequired = !Structures.GiftProcessor.SvsGiftSettings.IsWithinBinRange(svsGiftSettings.SVSCardNumberRanges, _textCardNumber.Text);
                    }
                }
            }

            // The base validation reads IsGiftCvvRequired, so the override must be set before this
            // call. It is cleared afterwards so the next attempt works it out again.
            base.ValidateAndClose();
            _isGiftCvvRequired = null;
        }

        /// <summary>
        /// Any number that CardHelper recognises as a card type, meaning anything but Unknown, is
        /// rejected as a credit card: the track data is cleared and a message is shown. An accepted
        /// number locks the number and expiration boxes.
        /// </summary>
        private void ProcessCardData(string number, string expiration)
        {
            var type = Syrator.Credit.CardHelper.GetTypeFromNumber(number);
            if (type != CardType.Unknown)
            {
                Track1Data = string.Empty;
                Track2Data = string.Empty;
                PosClientMessageBox.Show(Properties.Resources.GiftCardNotValid);
                return;
            }
            _textCardNumber.IsEnabled = false;
            _textExpiration.IsEnabled = false;
            if (processorType?.Equals("svs", StringComparison.InvariantCultureIgnoreCase) ?? false)
            {
                //Parse the security code and Cvv code.
                string securityCodeVal = "0000";
                bool shouldSetCvvData = false;
                bool isCvvSet = !string.IsNullOrEmpty(this._textCVV.Text);
                // For SVS, a number longer than 19 characters carries a trailing 4-character
                // security code. A 23-character number keeps its first 19 characters, and the last
                // 4 become SecurityCode only when ShowSecurityCode is set; otherwise they are
                // dropped.
                if (number.Length > 19)
                {
                    if (ShowSecurityCode)
                    {
                        securityCodeVal = number.Substring(number.Length - 4);
                        this.SecurityCode = securityCodeVal;
                        shouldSetCvvData = true;
                    }
                    number = number.Substring(0, number.Length - 4);
                }
                // CvvData is the security code, or "0000" when none was taken, followed by the
                // first four CVV characters left-padded with zeros. For example, security code
                // 1234 with CVV "56" gives "12340056", and CVV "789" with no security code gives
                // "00000789". With neither, CvvData is left as it was.
                if (shouldSetCvvData || isCvvSet)
                {
                    string cvvVal = this._textCVV.Text.Substring(0, Math.Min(4, this._textCVV.Text.Length)).PadLeft(4, '0');
                    this.CvvData = securityCodeVal + cvvVal;
                }
            }
            // The expiration is null on the barcode path.
            CardNumber = number;
            ExpirationDate = expiration;
        }

        /// <summary>
        /// Advances focus from the amount to the tip (when the tip panel is visible), then to the
        /// card number, the CVV, the security code and back to the amount, skipping hidden fields
        /// and a disabled amount. During tip adjustment the tip moves to the amount instead of the
        /// card number.
        /// </summary>
        protected override void Next_Clicked(object sender, RoutedEventArgs e)
        {
            if (_focusedField == _textPaymentAmount)
            {
                if (_panelTip.Visibility == Visibility.Visible)
                {
                    _textTipAmount.Focus();
                }
                else
                {
                    _textCardNumber.Focus();
                }
            }
            else if (_focusedField == _textTipAmount)
            {
                if (!AdjustingTip)
                {
                    _textCardNumber.Focus();
                }
                else if (_textPaymentAmount.IsEnabled)
                {
                    _textPaymentAmount.Focus();
                }
            }
            else if (_focusedField == _textCardNumber)
            {
                if (_textCVV.Visibility == Visibility.Visible)
                {
                    _textCVV.Focus();
                }
                else if (this._securityCodeText.Visibility == Visibility.Visible)
                {
                    this._securityCodeText.Focus();
                }
                else if (_textPaymentAmount.IsEnabled)
                {
                    _textPaymentAmount.Focus();
                }
            }
            else if (_focusedField == _textCVV)
            {
                if (this._securityCodeText.Visibility == Visibility.Visible)
                {
                    this._securityCodeText.Focus();
                }
                else if (_textPaymentAmount.IsEnabled)
                {
                    _textPaymentAmount.Focus();
                }
            }
            else if (_focusedField == this._securityCodeText)
            {
                if (_textPaymentAmount.IsEnabled)
                {
                    _textPaymentAmount.Focus();
                }
            }
        }

    }

    /// <summary>
    /// A house account entry window that reuses the credit card window with only the card number
    /// and payment amount shown.
    /// </summary>
    public class HouseAccountWindow : CreditCardWindow
    {
        /// <summary>
        /// True only while a card reader keystroke is being handled, during which DisplayCardNumber
        /// is masked.
        /// </summary>
        private bool _sentFromMSR;

        /// <summary>
        /// While a keystroke is handled, returns one asterisk per character of m_CardNumber, so 16
        /// characters give 16 asterisks. Assigned values are discarded.
        /// </summary>
        public string DisplayCardNumber
        {
            get
            {
                if (_sentFromMSR)
                {
                    var builder = new System.Text.StringBuilder();
                    builder.Append('*', m_CardNumber.Length);

                    return builder.ToString();
                }

                return m_CardNumber;
            }
            set { }
        }

        /// <summary>
        /// Sets gift card tender, lays out the amount panel as GiftCardWindow.HideOtherAmounts
        /// does, hides every other field, and sets the base's house account flag.
        /// </summary>
        public HouseAccountWindow(IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper)
            : base(orderingFunctionHelper, orderingValidationHelper, true)
        {
            TenderType = TenderType.GiftCard;
            ShowCardData();

            _panelAmount.Orientation = Orientation.Vertical;
            _textPaymentAmount.Width = _textCardNumber.Width;
            _textPaymentAmount.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);

            _textOrderTotal.Visibility = _lblOrderTotal.Visibility = Visibility.Hidden;
            _textTipAmount.Visibility = _lblTip.Visibility = Visibility.Hidden;
            _lblBalanceDue.Visibility = _textBalanceDue.Visibility = Visibility.Hidden;
            _lblExpiration.Visibility = _textExpiration.Visibility = Visibility.Hidden;
            _lblNameOnCard.Visibility = _textName.Visibility = Visibility.Hidden;
            _lblNewBalance.Visibility = _textNewBalance.Visibility = Visibility.Hidden;
            _lblZip.Visibility = _textZip.Visibility = Visibility.Hidden;
            _lblCVV.Visibility = _textCVV.Visibility = Visibility.Hidden;
            _saveCardCheckBox.Visibility = Visibility.Hidden;
            _butVoice.Visibility = Visibility.Hidden;

            _houseAccountWindow = true;
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            _textCardNumber.Focus();

            // The handler is attached to a static event and detached in OnClosed. Until then the
            // event keeps a reference to this window.
            Syrator.Hardware.Msr.KeyboardMsr.KeySentEvent += OnKeyboardMsrKeySent;
        }

        /// <summary>
        /// The character arrives as the event sender. Control characters are skipped, and each
        /// other key is appended to CardNumber. If the text built up so far parses as track data
        /// whose account number has a known card type, or is itself a known card number, CardNumber
        /// is cleared, so a credit card swipe is not kept as a house account number. Otherwise the
        /// text keeps growing.
        /// </summary>
        private void OnKeyboardMsrKeySent(object sender, EventArgs e)
        {
            var key = (char)sender;
            if (char.IsControl(key))
            {
                return;
            }

            _sentFromMSR = true;

            CardNumber += key.ToString();

            bool cardParsed = false;
            if (CardHelper.ParseTrackData(CardNumber, CardNumber, out string accountNumber, out string name, out string expires, false) &&
                (CardHelper.GetTypeFromNumber(accountNumber) != CardType.Unknown))
            {
                cardParsed = true;
            }

            if (!cardParsed && CardHelper.GetTypeFromNumber(CardNumber) != CardType.Unknown)
            {
                cardParsed = true;
            }

            if (cardParsed)
            {
                CardNumber = string.Empty;
            }

            _sentFromMSR = false;
        }

        /// <summary>
        /// Only two fields take input, so Next toggles focus between the amount and the card
        /// number.
        /// </summary>
        protected override void Next_Clicked(object sender, RoutedEventArgs e)
        {
            if (_focusedField == _textPaymentAmount)
            {
                _textCardNumber.Focus();
            }
            else if (_focusedField == _textCardNumber)
            {
                _textPaymentAmount.Focus();
            }
        }

        /// <summary>
        /// Detaches the card reader handler so the static event stops referencing this window after
        /// it closes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            Syrator.Hardware.Msr.KeyboardMsr.KeySentEvent -= OnKeyboardMsrKeySent;
        }
    }
}
