/*
 * Displays a cash payment in an order list, keeping it as the base entry and hiding the tip fields
 * unless the tip is positive.
 */
using Pos.State.Ordering;
using System.Windows;

namespace Pos.Windows
{
    public partial class UIOrderCashPayment : UIOrderEntry
    {
        private IPayment Payment => (IPayment)Entry;

        public UIOrderCashPayment()
        {
            InitializeComponent();
        }

        public UIOrderCashPayment(IPayment payment, UIOrderList list)
        {
            InitializeComponent();
            OrderList = list;
            Entry = (ObjectBaseInt32)payment;
        }

        protected override void Update()
        {
            base.Update();
            // A tip of zero or less collapses both tip controls, so they take no layout space.
            _tipLabel.Visibility = Payment.TipAmount > 0 ? Visibility.Visible : Visibility.Collapsed;
            _tipAmount.Visibility = Payment.TipAmount > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
