/*
 * Shows an OrderGiftCard as one entry of a UIOrderList; both are set before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using Pos.State.Ordering;

namespace Pos.Windows {
  public partial class UIOrderGiftCard : UIOrderEntry {
    public UIOrderGiftCard() {
      InitializeComponent();
    }

    public UIOrderGiftCard(OrderGiftCard item, UIOrderList list) {
      OrderList = list;
      Entry = item;

      InitializeComponent();
    }
  }
}
