/*
 * Marks a separator row in an order list, storing its index and SeparatorType on the UIOrderEntry
 * base.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows {
  public partial class UIOrderEntrySeparator : UIOrderEntry {
    public UIOrderEntrySeparator() {
      InitializeComponent();
    }

    public UIOrderEntrySeparator(int index, SeparatorType type) {
      InitializeComponent();
      Index = index;
      IsSeparator = true;
      SepType = type;
    }
  }
}
