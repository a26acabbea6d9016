/*
 * Displays a credit card payment in an order list the same way: the payment becomes the base
 * entry, and each update shows the tip fields only for a positive tip.
 */
using Pos.State.Ordering;
using System.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UIOrderCreditCardPayment.xaml
    /// </summary>
    public partial class UIOrderCreditCardPayment : UIOrderEntry
    {
        private IPayment Payment => (IPayment)Entry;

        public UIOrderCreditCardPayment()
        {
            InitializeComponent();
        }

        public UIOrderCreditCardPayment(IPayment payment, UIOrderList list)
        {
            InitializeComponent();
            OrderList = list;
            // Payment casts Entry back to IPayment, so Entry must hold this same payment object.
            Entry = (ObjectBaseInt32)payment;
        }

        protected override void Update()
        {
            base.Update();
            _tipLabel.Visibility = Payment.TipAmount > 0 ? Visibility.Visible : Visibility.Collapsed;
            _tipAmount.Visibility = Payment.TipAmount > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
