/*
 * Shows offers in a modal dialog and reports which ones are checked. The view binds to this
 * window, and Offers raises PropertyChanged when it is replaced. SelectedOffers derives its list
 * from each offer's IsSelected flag. Done closes with true; Cancel and Escape close with false.
 */
using Syrator.Windows;
using Pos.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;


namespace Pos.Loyalty.Beanstalk
{
    public partial class RedeemRewardsWindow : PosBaseWindow, INotifyPropertyChanged
    {
        private List<OfferBinder> _offers = new List<OfferBinder>();

        public RedeemRewardsWindow()
        {
            // Bindings resolve against this window's own Offers property.
            this.DataContext = this;
            this.InitializeComponent();

            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                    DialogResult = false;
            };

            // Owner can be null when no PosBaseWindow is active, so size and state are copied only
            // when it is found.
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }

        public List<OfferBinder> Offers
        {
            get
            { 
                return this._offers; 
            }
            set
            { 
                this._offers = value;
                this.OnPropertyChanged("Offers");
            }
        }

        /// <summary>
        /// Recomputed on every read as a new list. For example, with three offers and only the
        /// second checked, it returns a list holding that one offer.
        /// </summary>
        public List<OfferBinder> SelectedOffers
        {
            get { return Offers.Where(i => i.IsSelected).ToList(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void OnDoneButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        protected void OnPropertyChanged(string name)
        {
            // Raises the event only when a handler is attached.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
