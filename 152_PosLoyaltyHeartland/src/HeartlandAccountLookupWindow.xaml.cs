/*
 * Code-behind for the lookup window: the constructor creates the view model with this window as
 * its Window, and ViewModel reads it back from DataContext by cast.
 */
using Pos.Windows;
using System.Windows;

namespace Pos.Loyalty.Heartland
{
	/// <summary>
	/// Interaction logic for HeartlandAccountLookupWindow.xaml
	/// </summary>
	public partial class HeartlandAccountLookupWindow : PosBaseWindow
	{
		public HeartlandAccountLookupViewModel ViewModel { get { return (HeartlandAccountLookupViewModel)DataContext; } }

		public HeartlandAccountLookupWindow()
		{
			InitializeComponent();
			DataContext = new HeartlandAccountLookupViewModel() { Window = this };
		}
	}
}
