/*
 * Enumerates three explicitly numbered states: credit 0, debit 1, getcard 2.
 */
using System;

namespace SELVARA.Console.Possim.Controls
{
	public enum GROUP_BUTTON_STATES
	{
		credit	= 0,
		debit	= 1,
		getcard	= 2
	}
}
