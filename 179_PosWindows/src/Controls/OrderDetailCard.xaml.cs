/*
 * Code-behind for a WPF user control whose content is defined in XAML.
 */
using System.Windows.Controls;

namespace Pos.Windows.Controls
{
    public partial class OrderDetailCard : UserControl
    {
        public OrderDetailCard()
        {
            // Builds the elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
