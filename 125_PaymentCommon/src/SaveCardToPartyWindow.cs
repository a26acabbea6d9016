/*
 * Reuses the credit card entry window to capture a card for saving to a party. The constructor
 * collapses the order total, balance due, payment, tip and new balance fields, so only the card
 * entry fields stay visible. Next moves focus back and forth between card number and expiration,
 * and the voice button is hidden once the window has loaded.
 */
using Pos.Windows.Common;
using System.Windows;

namespace Payment.Common
{
    public class SaveCardToPartyWindow : CreditCardWindow
    {
        public SaveCardToPartyWindow(IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper)
            : base (orderingFunctionHelper, orderingValidationHelper, true)
        {
            this._textOrderTotal.Visibility = this._lblOrderTotal.Visibility = System.Windows.Visibility.Collapsed;

            this._lblBalanceDue.Visibility = this._textBalanceDue.Visibility =
                this._lblPaymentAmount.Visibility = this._textPaymentAmount.Visibility =
                this._textTipAmount.Visibility = this._lblTip.Visibility =
                this._lblNewBalance.Visibility = this._textNewBalance.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Focus in any field other than card number or expiration makes Next do nothing.
        /// </summary>
        protected override void Next_Clicked(object sender, RoutedEventArgs e)
        {
            if (this._focusedField == this._textCardNumber)
            {
                this._textExpiration.Focus();
            }
            else if (this._focusedField == this._textExpiration)
            {
                this._textCardNumber.Focus();
            }
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);

            // Hidden, unlike the Collapsed amount fields, keeps the button's layout space.
            this._butVoice.Visibility = System.Windows.Visibility.Hidden;
        }
    }

}
