/*
 * Shows an OrderDiscount as one entry of a UIOrderList, storing both on the UIOrderEntry base.
 */
using System.Windows;
using System.Windows.Controls;
using Pos.State.Ordering;

namespace Pos.Windows {
  public partial class UIOrderDiscount : UIOrderEntry {
    public UIOrderDiscount() {
      InitializeComponent();
    }

    public UIOrderDiscount(OrderDiscount item, UIOrderList list) {
      OrderList = list;
      Entry = item;

      // Runs after OrderList and Entry are assigned.
      InitializeComponent();
    }
  }
}
