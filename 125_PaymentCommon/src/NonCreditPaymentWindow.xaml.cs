using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrator.Windows;
using Pos;
using Pos.Hardware.Devices;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Key = System.Windows.Input.Key;

namespace Payment.Common
{
    /// <summary>
    /// Interaction logic for NonCreditPaymentWindow.xaml
    /// </summary>
    public partial class NonCreditPaymentWindow : PosBaseWindow
    {
        #region Fields

        /// <summary>
        /// Set whenever a box takes focus, so the first digit typed afterwards replaces the old
        /// amount instead of appending to it.
        /// </summary>
        private bool _clearFocusedTextBox;
        private static readonly Thickness _emptyThickness = new Thickness(0.0);
        private TextBox _focusedTextBox;
        private static readonly SolidColorBrush _focusedTextBoxBorderBrush = new SolidColorBrush(Colors.LightGreen);
        private static readonly Thickness _focusedTextBoxBorderThickness = new Thickness(2.0);
        private bool _isCashTender;
        private bool _isChangeAllowed;
        /// <summary>
        /// Balance before this payment. Balance Due and New Balance are both worked out from it.
        /// </summary>
        private decimal _orderBalance;
        private IOrderingValidationHelper _orderingValidationHelper;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ClientInterface
        /// </summary>
        private ClientInterface ClientInterface => (ClientInterface)PosWindowsClient.ClientInterface;

        /// <summary>
        /// Gets or sets the payment amount.
        /// </summary>
        public decimal PaymentAmount
        {
            get => this._paymentAmount;
            private set
            {
                this._paymentAmount = value;
                // Every change to the amount redraws all the amount boxes, so the displayed
                // figures never lag behind the stored values.
                this.SetTextBoxValues();
            }
        }
        private decimal _paymentAmount;

        /// <summary>
        /// All client settings
        /// </summary>
        private Pos.Settings.LocationSettings Settings => PosWindowsClient.ClientInterface;

        /// <summary>
        /// Gets or sets the tip amount.
        /// </summary>
        public decimal TipAmount
        {
            get => this._tipAmount;
            private set
            {
                this._tipAmount = value;
                // Redraws the boxes the same way PaymentAmount does.
                this.SetTextBoxValues();
            }
        }
        private decimal _tipAmount;

        #endregion
        #region Events

        #region Methods

        /// <summary>
        /// Handles the Click event of the ClearButton control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void _clearButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnClearButtonClick();
        }

        /// <summary>
        /// Handles the Click event of the DoneButton control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void _doneButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnDoneButtonClick();
        }

        /// <summary>
        /// Handles the Click event of the NextButton control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void _nextButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnNextButtonClick();
        }

        /// <summary>
        /// Handles the Click event of the NumberButton control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void _numberButton_Click(object sender, RoutedEventArgs e)
        {
            // Shared handler for every digit button. The button's Content holds its digit.
            if (!(sender is Button))
            {
                return;
            }

            this.OnNumberButtonClick((Button)sender);
        }

        /// <summary>
        /// Handles the GotFocus event of the TextBox control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void _textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox))
            {
                return;
            }

            this.OnTextBoxGotFocus((TextBox)sender);
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.OnWindowLoaded();
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the Window control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="KeyEventArgs"/> instance containing the event data.
        /// </param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.OnWindowPreviewKeyDown(e);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="NonCreditPaymentWindow"/> class.
        /// </summary>
        /// <param name="orderingValidationHelper">
        /// The object that performs validation on the amounts of the payments.
        /// </param>
        public NonCreditPaymentWindow(IOrderingValidationHelper orderingValidationHelper)
        {
            this.InitializeComponent();
            this._orderingValidationHelper = orderingValidationHelper;

            // Keyboard keys are hooked up only when a keyboard is attached. Without one, only the
            // on-screen keypad enters amounts.
            if (DeviceManager.KeyboardAttached)
            {
                this.PreviewKeyDown += this.Window_PreviewKeyDown;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="NonCreditPaymentWindow"/> class.
        /// </summary>
        /// <param name="isCashTender">
        /// Determines if the tender is a cash tender.
        /// </param>
        /// <param name="isChangeAllowed">
        /// Determines if change is allowed to be returned to the customer.
        /// </param>
        /// <param name="isTipAllowed">
        /// Determines if a tip line should be displayed or not.
        /// </param>
        /// <param name="orderBalance">
        /// The balance of the order.
        /// </param>
        /// <param name="orderTotal">
        /// The total of the order.
        /// </param>
        /// <param name="paymentAmount">
        /// The amount of the payment.
        /// </param>
        /// <param name="tenderName">
        /// The name of the tender used for this payment.
        /// </param>
        /// <param name="tipAmount">
        /// The tip amount of the payment.
        /// </param>
        /// <param name="orderingValidationHelper">
        /// The object that performs validation on the amounts of the payments.
        /// </param>
        public NonCreditPaymentWindow(bool isCashTender, bool isChangeAllowed, bool isTipAllowed, decimal orderBalance,
            decimal orderTotal, decimal paymentAmount, string tenderName, decimal tipAmount,
            IOrderingValidationHelper orderingValidationHelper)
            : this(orderingValidationHelper)
        {
            this._isCashTender = isCashTender;
            this._isChangeAllowed = isChangeAllowed;
            this._orderBalance = orderBalance;
            // The amounts are set through their properties, which fill the text boxes.
            // _orderBalance must be assigned before this, or Balance Due and New Balance would
            // show zero.
            this.PaymentAmount = paymentAmount;
            this.TipAmount = tipAmount;
            this.SetOrderTotal(orderTotal);
            this.SetOwner(Application.Current.MainWindow);
            this.SetTenderName(tenderName);
            // Hiding the tip row here also stops Next from moving to the tip box, because
            // OnNextButtonClick checks its visibility.
            this.SetTipVisibility(isTipAllowed);
        }

        /// <summary>
        /// Actions that are to be performed when the Clear button is clicked.
        /// </summary>
        private void OnClearButtonClick()
        {
            // Clear resets only the box that has focus. With no box focused, it does nothing.
            if (this._focusedTextBox == this._paymentAmountTextBox)
            {
                this.PaymentAmount = 0;
                return;
            }

            if (this._focusedTextBox == this._tipAmountTextBox)
            {
                this.TipAmount = 0;
            }
        }

        /// <summary>
        /// Actions that are to be performed when the window is closing.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> object that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            //unregister event handler for barcode reader events
            DeviceManager.UnsubscribeBarcodeReader();
            base.OnClosed(e);
        }

        /// <summary>
        /// Actions that are to be performed when the Done button is clicked.
        /// </summary>
        private void OnDoneButtonClick()
        {
            // The dialog closes with a true result only when all checks in Validate pass. A failed
            // check leaves it open.
            if (!this.Validate())
            {
                return;
            }

            this.DialogResult = true;
        }

        /// <summary>
        /// Actions that are to be performed when the Next button is clicked.
        /// </summary>
        private void OnNextButtonClick()
        {
            // Next moves focus from the payment box to the tip box and back. The tip box is
            // skipped when it is hidden.
            if (this._tipAmountTextBox.Visibility == Visibility.Visible
                && this._focusedTextBox == this._paymentAmountTextBox)
            {
                this.OnTextBoxGotFocus(this._tipAmountTextBox);
                return;
            }

            if (this._focusedTextBox == this._tipAmountTextBox)
            {
                this.OnTextBoxGotFocus(this._paymentAmountTextBox);
            }
        }

        /// <summary>
        /// Actions that are to be performed when a number button is clicked.
        /// </summary>
        /// <param name="button">
        /// The button that was clicked.
        /// </param>
        private void OnNumberButtonClick(Button button)
        {
            int buttonValue;
            // Buttons whose Content is not a number are ignored.
            if (!int.TryParse(button.Content.ToString(), out buttonValue))
            {
                return;
            }

            this.UpdatePaymentAmount(buttonValue);
        }

        /// <summary>
        /// Actions that are to be performed when a text box gets the focus.
        /// </summary>
        /// <param name="textBox">
        /// The text box that received the focus.
        /// </param>
        private void OnTextBoxGotFocus(TextBox textBox)
        {
            // Focus is tracked in _focusedTextBox rather than in keyboard focus, because keyboard
            // focus is moved to the order total box at the end of this method.
            this._focusedTextBox = textBox;
            this._focusedTextBox.BorderBrush = _focusedTextBoxBorderBrush;
            this._focusedTextBox.BorderThickness = _focusedTextBoxBorderThickness;

            // Clears the highlight from whichever amount box lost focus, so only one box is marked
            // at a time.
            if (this._focusedTextBox != this._paymentAmountTextBox)
            {
                this._paymentAmountTextBox.BorderBrush = null;
                this._paymentAmountTextBox.BorderThickness = _emptyThickness;
            }

            if (this._focusedTextBox != this._tipAmountTextBox)
            {
                this._tipAmountTextBox.BorderBrush = null;
                this._tipAmountTextBox.BorderThickness = _emptyThickness;
            }

            //Weird bug where the window isn't given keyboard input without this being present
            this._orderTotalTextBox.Focus();
            this._clearFocusedTextBox = true;
        }

        /// <summary>
        /// Actions that are to be performed when the window is loaded.
        /// </summary>
        private void OnWindowLoaded()
        {
            // The payment box starts with focus, so digits typed right away go to the payment
            // amount.
            this.OnTextBoxGotFocus(this._paymentAmountTextBox);

            //register event handler for barcode reader events
            DeviceManager.SubscribeBarcodeReader(this, this.ProcessBarcode);
        }

        /// <summary>
        /// Actions that are to be performed when the window receives a preview key down event.
        /// </summary>
        /// <param name="e">
        /// Contains the event data.
        /// </param>
        private void OnWindowPreviewKeyDown(KeyEventArgs e)
        {
            // Only digits are collected here. Back and Delete clear the focused box, Tab acts like
            // Next, and any other key passes through unhandled.
            int? processedKey = null;
            switch (e.Key)
            {
                case Key.Back:
                case Key.Delete:
                    {
                        this.OnClearButtonClick();
                        e.Handled = true;
                        break;
                    }

                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                    {
                        // Relies on D0 through D9 being consecutive in the Key enum, so D7 - D0 =
                        // 7.
                        processedKey = e.Key - Key.D0;
                        e.Handled = true;
                        break;
                    }

                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                    {
                        processedKey = e.Key - Key.NumPad0;
                        e.Handled = true;
                        break;
                    }

                case Key.Tab:
                    {
                        this.OnNextButtonClick();
                        e.Handled = true;
                        break;
                    }
            }

            if (processedKey != null)
            {
                this.UpdatePaymentAmount(processedKey.Value);
            }
        }

        /// <summary>
        /// Processes the Barcode
        /// </summary>
        private void ProcessBarcode(IBarcodeData barcodeData)
        {
            string data = barcodeData.Data;
            // Carriage returns and line feeds are stripped before the scan data is used.
            data = data.Replace("\r", "");
            data = data.Replace("\n", "");

            // Hands the scan to the window's dispatcher so the overload that touches the UI and
            // the order runs on the UI thread.
            this.Dispatcher.BeginInvoke(new Action<string>(this.ProcessBarcode), data);
        }

        /// <summary>
        /// Processes the Barcode
        /// </summary>
        #pragma warning disable CS0618
        private void ProcessBarcode(string data)
        {
            // A scan is used only while this window is active and the external payment processor
            // is Edc. Otherwise it is dropped.
            if (IsActive && Settings.Options.Payment.ExternalPayment.Processor == ExternalProcessorType.Edc)
            {
                Pos.State.Order order = OrderController.GetCurrent();

                try
                {
                    ClientInterface.AssignCustomer(order.Id, data, CustomerIdentificationMethod.BarCode);
                }
                catch (ClientException clientException)
                {
                    // A failed customer assignment is shown to the user and does not close the
                    // window.
                    PosClientMessageBox.Show(clientException.Message, MessageBoxButton.OK);
                }
            }
        }
        #pragma warning restore CS0618

        /// <summary>
        /// Sets the order total text box value.
        /// </summary>
        /// <param name="orderTotal">
        /// The order total for the payment.
        /// </param>
        private void SetOrderTotal(decimal orderTotal)
        {
            var formattedOrderTotal = orderTotal.ToString("C");
            this._orderTotalTextBox.Text = formattedOrderTotal;
            // Moves the caret to the end of the formatted total.
            this._orderTotalTextBox.Select(formattedOrderTotal.Length, 0);
        }

        /// <summary>
        /// Sets the owner of this window.
        /// </summary>
        /// <param name="owner">
        /// The window that should own this window.
        /// </param>
        private void SetOwner(Window owner)
        {
            // Falls back to the active PosBaseWindow when no owner is given. A window can never
            // own itself.
            var ownerWindow = owner ?? WindowHelper.ActiveWindow<PosBaseWindow>();
            if (ownerWindow != this)
            {
                this.Owner = ownerWindow;
            }

            if (this.Owner != null)
            {
                // Sizes this window to its owner and copies the owner's window state.
                this.Height = this.Owner.ActualHeight;
                this.Width = this.Owner.ActualWidth;
                this.WindowState = this.Owner.WindowState;
            }
        }

        /// <summary>
        /// Sets the tender name text block value.
        /// </summary>
        /// <param name="tenderName">
        /// The name of the tender for this payment.
        /// </param>
        private void SetTenderName(string tenderName)
        {
            this._tenderNameTextBlock.Text = tenderName;
        }

        /// <summary>
        /// Sets the text box values depending on the data in this window.
        /// </summary>
        private void SetTextBoxValues()
        {
            // New Balance leaves out the tip. Example: balance 20.00 and payment 25.00 give -5.00,
            // which is change due.
            var newBalance = this._orderBalance - this.PaymentAmount;
            this._balanceDueTextBox.Text = this._orderBalance.ToString("C");
            this._newBalanceTextBox.Text = newBalance.ToString("C");
            this._paymentAmountTextBox.Text = this.PaymentAmount.ToString("C");
            this._tipAmountTextBox.Text = this.TipAmount.ToString("C");
        }

        /// <summary>
        /// Sets the tip stack panel's visibility.
        /// </summary>
        /// <param name="ext">Set the stack panel visibility</param>
        private void SetTipVisibility(bool ext)
        {
            var visibility = ext ? Visibility.Visible : Visibility.Collapsed;

            this._tipAmountTextBox.Visibility = visibility;
            this._tipLabel.Visibility = visibility;
            this._tipStackPanel.Visibility = visibility;
        }

        /// <summary>
        /// Updates the payment amount with the button's given value.
        /// </summary>
        /// <param name="value">
        /// The value of the button.
        /// </param>
        private void UpdatePaymentAmount(int value)
        {
            // The first digit after a focus change clears the box before it is added.
            var clearFocusedTextBox = _clearFocusedTextBox;
            if (clearFocusedTextBox)
            {
                this._clearFocusedTextBox = false;
                this.OnClearButtonClick();
            }

            if (this._focusedTextBox == this._paymentAmountTextBox)
            {
                // Shifts the amount left one digit and adds the new digit in the cents place.
                // Example: 0.05 followed by 2 gives (50 + 2) / 100 = 0.52.
                var newPaymentAmount = ((this.PaymentAmount * 1000M) + value) / 100;
                // A digit that would push the amount above 999,999.99 is ignored.
                if (newPaymentAmount > 999999.99M)
                {
                    return;
                }

                this.PaymentAmount = newPaymentAmount;
            }
            else if (this._focusedTextBox == this._tipAmountTextBox)
            {
                // Same digit shift as the payment amount, applied to the tip.
                var newPaymentAmount = ((this.TipAmount * 1000M) + value) / 100;
                if (newPaymentAmount > 999999.99M)
                {
                    return;
                }

                this.TipAmount = newPaymentAmount;
            }
        }

        /// <summary>
        /// Validates the payment for this type of window.
        /// </summary>
        /// <returns>
        /// Returns true if the payment is valid, otherwise false.
        /// </returns>
        #pragma warning disable CS0618
        private bool Validate()
        {
            // General validation
            if (!this._orderingValidationHelper.ValidatePaymentAmount(this.PaymentAmount))
            {
                return false;
            }

            // Rounding validation
            RoundingOptions roundingOptions = this.Settings.Options.Payment.Rounding;
            // Rounding is enforced only for cash tenders. Both the payment and the tip must
            // already equal their rounded values, or the user is told the round-to amount.
            if (this._isCashTender && roundingOptions.IsEnabled)
            {
                if (this.PaymentAmount != Pos.State.Ordering.PaymentHelper.RoundValue(this.PaymentAmount, roundingOptions)
                    || this.TipAmount != Pos.State.Ordering.PaymentHelper.RoundValue(this.TipAmount, roundingOptions))
                {
                    string message = string.Format(Properties.Resources.RoundToNearest,
                        roundingOptions.RoundToValue.GetValueOrDefault().ToString("C"));
                    PosClientMessageBox.Show(message, MessageBoxButton.OK);

                    return false;
                }
            }

            // Change not allowed - payment can't exceed the balance
            if (!this._isChangeAllowed && this.PaymentAmount > this._orderBalance)
            {
                PosClientMessageBox.Show(Properties.Resources.TenderChangeNotAllowed, MessageBoxButton.OK);
                return false;
            }

            // Additional validation
            if (this.TipAmount != 0 && !this._orderingValidationHelper.ValidateTipAmount(this.TipAmount))
            {
                return false;
            }

            return true;
        }
        #pragma warning restore CS0618

        #endregion
        #endregion
    }
}
