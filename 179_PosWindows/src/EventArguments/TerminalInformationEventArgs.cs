/*
 * Event data for an employee, terminal, client status and token bytes; the parameterless
 * constructor leaves each property at its default value, and all stay settable.
 */
using System;
using Pos.Clients;

namespace Pos.Windows.EventArguments
{
	public class TerminalInformationEventArgs : EventArgs
	{
		public int EmployeeId { get; set; }

		public ClientStatus Status { get; set; }

		public int TerminalId { get; set; }
		
		public byte[] Token { get; set; }

		public TerminalInformationEventArgs()
		{
		}

		public TerminalInformationEventArgs(int employeeId, ClientStatus clientStatus, int terminalId, byte[] token)
		{
			EmployeeId = employeeId;
			Status = clientStatus;
			TerminalId = terminalId;
			Token = token;
		}
	}
}
