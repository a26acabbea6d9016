/*
 * Hosts a label whose data context, a new StandaloneViewModel, is set before the XAML loads.
 */
using Pos.Windows.ViewModels;
using System.Windows.Controls;

namespace Pos.Windows.Controls
{
	public partial class StandaloneLabel : UserControl
	{
		#region Constructors

		public StandaloneLabel()
		{
			DataContext = new StandaloneViewModel();
			InitializeComponent();
		}

		#endregion Constructors
	}
}
