using System.Windows;

namespace TerminalConfig
{
	/// <summary>
	/// The terminal-config tool: shows MainWindow, which edits the Register.cfg or Kitchen.cfg
	/// beside the program.
	/// </summary>
	public partial class App : Application
	{
	}
}
