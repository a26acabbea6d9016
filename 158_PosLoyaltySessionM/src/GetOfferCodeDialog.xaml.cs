/*
 * Code-behind for a dialog whose data context is a new SessionMGetOfferCodeDialogViewModel that
 * holds a reference back to this window. The ViewModel property casts DataContext back, and the
 * window copies the size and state of the active POS window.
 */
using System.Windows;
using Syrator.Windows;
using Pos.Windows;

namespace Pos.Loyalty.SessionM
{
    public partial class GetOfferCodeDialog : PosBaseWindow
    {
        public SessionMGetOfferCodeDialogViewModel ViewModel
        {
            get { return (SessionMGetOfferCodeDialogViewModel) DataContext; }
        }

        public GetOfferCodeDialog()
        {
            InitializeComponent();
            DataContext = new SessionMGetOfferCodeDialogViewModel {Window = this};
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }
        }
    }
}
