/*
 * Code-behind for the redemption code dialog: it creates the view model with a back reference to
 * this window and binds it.
 */
using System.Windows;
using Pos.Windows;

namespace Pos.Loyalty.Fenletec
{
    public partial class GetRedemptionCodeWindow : PosBaseWindow
    {
        public GetRedemptionCodeWindowViewModel ViewModel => (GetRedemptionCodeWindowViewModel)DataContext;

        public GetRedemptionCodeWindow()
        {
            InitializeComponent();
            DataContext = new GetRedemptionCodeWindowViewModel { Window = this };
        }
    }
}
