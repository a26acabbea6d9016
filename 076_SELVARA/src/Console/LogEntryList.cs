/*
 * List holding formatted LockWatcher debug log lines in arrival order.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
	public class LogEntryList : List<string>
		{
		public LogEntryList() : base()
			{
			}
		}
}
