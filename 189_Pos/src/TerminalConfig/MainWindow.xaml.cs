/*
 * Shows the terminal configuration: the window binds to itself and exposes a ConfigView bound to a
 * new ConfigViewModel, whose construction may end the process when no configuration file exists.
 */
using System.Windows;
namespace TerminalConfig
{
	public partial class MainWindow : Window
	{
		private ConfigView _configView;
		private ConfigViewModel _configViewModel;

		public ConfigView ConfigView { get { return _configView; } }

		public MainWindow()
		{
			InitializeComponent();

			this.DataContext = this;

			this._configView = new ConfigView();
			this._configViewModel = new ConfigViewModel();
			this._configView.DataContext = this._configViewModel;
		}
	}
}
