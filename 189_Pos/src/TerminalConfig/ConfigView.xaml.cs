using System.Windows.Controls;

namespace TerminalConfig
{
	/// <summary>
	/// The fields of the terminal's config file; its DataContext is the ConfigViewModel.
	/// </summary>
	public partial class ConfigView : UserControl
	{
		public ConfigView()
		{
			InitializeComponent();
		}
	}
}
