/*
 * Exposes the base class's RaiseCanExecutedChanged publicly as RaiseCanExecuteChanged, and
 * canExecute may be omitted.
 */
using System;
using Pos.Common.Mvvm.Commands;

namespace TerminalConfig
{
	/// <summary>
	/// The tool's buttons' command.
	/// </summary>
	class Command : DelegateCommand
	{
		public Command(Action<object> execute, Func<object, bool> canExecute = null)
			: base(execute, canExecute)
		{
		}

		public void RaiseCanExecuteChanged()
		{
			RaiseCanExecutedChanged();
		}
	}
}
