/*
 * Shows a customer's loyalty balance as a dialog. The constructor turns the balancePoint and
 * rewardPoint records, with their expiration dates, into PointBinder rows, and formats each reward
 * row with the scale of its matching wallet. DataContext is the window itself, and the property
 * setters raise PropertyChanged so the bindings refresh. ShowDialog gives true only through the
 * Redeem button; Escape and Done both set false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Syrator.Gift.Paytronix.Structures;
using Syrator.Windows;
using Pos.Core;
using Pos.State;
using Pos.Windows;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;

namespace Pos.Loyalty.Paytronix
{
	public partial class BalanceInquiryWindow : PosBaseWindow, INotifyPropertyChanged
	{
		private decimal _valueBalance;
		private List<PointBinder> _points = new List<PointBinder>();
		private List<PointBinder> _rewards = new List<PointBinder>();
		private string _customerName;
		private string _rewardTierName;

		public decimal ValueBalance
		{
			get
			{
				return _valueBalance;
			}
			set
			{
				_valueBalance = value;
				OnPropertyChanged("ValueBalance");
			}
		}

		public List<PointBinder> Points
		{
			get
			{
				return _points;
			}
			set
			{
				_points = value;
				OnPropertyChanged("Points");
			}
		}

		public List<PointBinder> Rewards
		{
			get
			{
				return _rewards;
			}
			set
			{
				_rewards = value;
				OnPropertyChanged("Rewards");
			}
		}

		public string CustomerName
		{
			get
			{
				return _customerName;
			}
			set
			{
				_customerName = value;
				OnPropertyChanged("CustomerName");
				OnPropertyChanged("ShowCustomerNameGrid");
			}
		}

		public string RewardTierName
		{
			get
			{
				return _rewardTierName;
			}
			set
			{
				_rewardTierName = value;
				OnPropertyChanged("RewardTierName");
				OnPropertyChanged("ShowCustomerNameGrid");
			}
		}

		/// <summary>
		/// Derived from both name fields, which is why both setters raise a change for it; it is
		/// true only when the customer name and the tier name are both non-empty.
		/// </summary>
		public bool ShowCustomerNameGrid
		{
			get
			{
				if (string.IsNullOrEmpty(_customerName) || string.IsNullOrEmpty(_rewardTierName))
				{
					return false;
				}
				return true;
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Constructor contains initialization code.")]
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Possible error in code analysis tool.")]
		public BalanceInquiryWindow(List<rewardPoint> rewards, IEnumerable<balancePoint> points, decimal valueBalance, string customerName, string rewardTierName, List<wallet> wallets, bool allowRedeem)
		{
			// Set before InitializeComponent so that the bindings in the markup target this
			// window's properties as they load.
			base.DataContext = this;
			InitializeComponent();
			base.KeyDown += delegate(object _, System.Windows.Input.KeyEventArgs k)
			{
				if (k.Key == System.Windows.Input.Key.Escape)
				{
					base.DialogResult = false;
				}
			};
			// The dialog copies the size and window state of the active PosBaseWindow so it covers
			// that window; when no such window is found it keeps its own size.
			base.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
			if (base.Owner != null)
			{
				base.Width = base.Owner.ActualWidth;
				base.Height = base.Owner.ActualHeight;
				base.WindowState = base.Owner.WindowState;
			}
			ValueBalance = valueBalance;
			foreach (balancePoint point in points)
			{
				List<ExpirationDateQuantity> list = new List<ExpirationDateQuantity>();
				foreach (expirationDate expirationDate in point.expirationDates)
				{
					list.Add(new ExpirationDateQuantity(expirationDate.date, expirationDate.quantity));
				}
				// Adding to the list raises no change notification, so the rows are filled here in
				// the constructor.
				Points.Add(new PointBinder(point.pointName, point.points, list));
			}
			foreach (rewardPoint reward in rewards)
			{
				List<ExpirationDateQuantity> list = new List<ExpirationDateQuantity>();
				foreach (expirationDate expirationDate in reward.expirationDates)
				{
					list.Add(new ExpirationDateQuantity(expirationDate.date, expirationDate.quantity));
				}
				// The reward's amount is shown with as many decimals as its wallet's scale; for
				// example, scale 2 turns 5 into "5.00".
				Rewards.Add(new PointBinder(reward.pointName, reward.points, list, GetWalletScale(reward.walletCode, wallets)));
			}
			// Redeem appears only when redeeming is allowed and at least one reward exists;
			// otherwise the button keeps the visibility set in the markup.
			if (allowRedeem && rewards.Count > 0)
			{
				RedeemButton.Visibility = Visibility.Visible;
			}
			CustomerName = customerName;
			RewardTierName = rewardTierName;
		}

		/// <summary>
		/// Returns the scale of the first wallet whose code matches, or 0 when none does, which
		/// formats the amount as a whole number.
		/// </summary>
		private int GetWalletScale(int walletCode, IEnumerable<wallet> wallets)
		{
			foreach (wallet wallet in wallets)
			{
				if (wallet.walletCode == walletCode)
				{
					return wallet.scale;
				}
			}
			return 0;
		}

		private void OnRedeemButtonClick(object sender, RoutedEventArgs e)
		{
			// Setting true closes the dialog with a positive result, which the caller takes as a
			// request to redeem.
			base.DialogResult = true;
		}

		private void OnDoneButtonClick(object sender, RoutedEventArgs e)
		{
			base.DialogResult = false;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			// Does nothing when no handler is attached.
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
