/*
 * Shows a gift-card payment in an order list, hiding the tip row unless a tip exists.
 */
using System.Windows;
using System.Windows.Controls;
using Pos.State.Ordering;

namespace Pos.Windows {
  public partial class UIOrderGiftCardPayment : UIOrderEntry {
    private IPayment Payment => (IPayment)Entry;

    public UIOrderGiftCardPayment() {
      InitializeComponent();
    }

    public UIOrderGiftCardPayment(IPayment payment, UIOrderList list) {
      InitializeComponent();
      OrderList = list;
      // The payment must also be an ObjectBaseInt32, or this cast throws.
      Entry = (ObjectBaseInt32)payment;
    }

    protected override void Update() {
      base.Update();

      // A tip of zero or less collapses both tip controls, freeing their layout space.
      if (Payment.TipAmount > 0) {
        _tipLabel.Visibility = Visibility.Visible;
        _tipAmount.Visibility = Visibility.Visible;
      }
      else {
        _tipLabel.Visibility = Visibility.Collapsed;
        _tipAmount.Visibility = Visibility.Collapsed;
      }
    }
  }
}
