/*
 * Event data holding a terminal's new ClientStatus, fixed at construction; the parameterless
 * constructor leaves it at its default.
 */
using System;
using Pos.Clients;

namespace Pos.Windows.EventArguments
{
	public class TerminalStatusEventArgs : EventArgs
	{
		public ClientStatus NewStatus { get; }

		public TerminalStatusEventArgs()
		{
		}

		public TerminalStatusEventArgs(ClientStatus newStatus)
		{
			NewStatus = newStatus;
		}
	}
}
