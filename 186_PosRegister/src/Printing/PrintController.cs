/*
 * Exposes one shared printer that hands chit printing to a background task, so the caller returns
 * at once. Any exception from the print helper is logged, not passed back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Register.Printing
{
	internal class PrintController : IPrintPos
	{
		internal static PrintController Instance { get; } = new PrintController();

		void IPrintPos.PrintChits(Order order, IList<OrderItem> itemsToPrint, int destinationId, int terminalId,
			bool isVoid, ILoggerFactory loggerFactory)
		{
			// The task is not awaited, so failures show up only in the log.
			Task.Run(() =>
			{
				var logger = loggerFactory.CreateLogger<PrintController>();
				try
				{
					RegisterPrintHelper.PrintChits(order, itemsToPrint, destinationId, terminalId, isVoid, loggerFactory);
				}
				catch (Exception e)
				{
					logger.LogCritical(e, "Unhandled exception printing chits");
				}
			});
		}
	}
}
