namespace Pos.Loyalty.Generic
{
    using Syrator.Windows;
    using Pos.Windows;
    using Pos.Windows.Common;

    /// <summary>
    ///     The get offer code dialog
    /// </summary>
    public partial class GetOfferCodeDialog : PosBaseWindow
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GetOfferCodeDialog" /> class.
        /// </summary>
        public GetOfferCodeDialog()
        {
            InitializeComponent();
            DataContext = new GenericGetOfferCodeDialogViewModel { Window = this };

            // May be null when no POS window is active; the dialog then keeps its own size.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (!(Owner is null))
            {
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }
        }

        /// <summary>
        ///     Gets the cast view model
        /// </summary>
        public GenericGetOfferCodeDialogViewModel ViewModel
        {
            get
            {
                return (GenericGetOfferCodeDialogViewModel)DataContext;
            }
        }
    }
}
