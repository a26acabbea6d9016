/*
 * Prints a list of text lines as a print job for the current terminal's printer. Execute skips
 * empty input or an unavailable local printer. It then builds the job and adds the header, the
 * lines and the finish section in that order. Finally it queues the job with a short expiry. The
 * printer is resolved from terminal to local printer to any reroute target, recomputed on every
 * property access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Payment.Common;
using Pos.Clients;
using Pos.Settings;
using Pos.State;
using Pos.Utilities;
using Pos.Windows;

namespace Pos.Loyalty.Core.Tasks
{
	public class PrintTask
	{
		private readonly IOrderingPrintService _orderingPrintService;
		private readonly IPrinterHelper _printerHelper;

		private ClientInterface ClientInterface { get; }

		private int CurrentTerminalId
		{
			get { return ClientInterface.CurrentTerminalId; }
		}

		private OrderingTerminal OrderingTerminal
		{
			get
			{
				return Settings.Terminals.GetById(CurrentTerminalId) as OrderingTerminal;
			}
		}

		private Printer Printer
		{
			get
			{
				if (OrderingTerminal == null)
					return null;

				return Settings.Printers.GetById(OrderingTerminal.LocalPrinterId);
			}
		}

		private int PrinterId
		{
			get
			{
				// No terminal or no local printer yields id 0, which is passed into the PrintJob
				// as is.
				if (Printer == null)
					return 0;

				var state = ClientInterface.GetPrinterState(Printer.Id);

				// A reroute set in the printer's state takes precedence, for example printer 3
				// rerouted to 7 prints on 7.
				if (state.ReroutePrinterId > 0)
					return state.ReroutePrinterId;

				return Printer.Id;
			}
		}

		private LocationSettings Settings
		{
			// The client interface object itself supplies the location settings.
			get { return ClientInterface; }
		}

		public PrintTask(IOrderingPrintService orderingPrintService, IClientInterface clientInterface) : this(orderingPrintService, clientInterface, PrinterHelper.Instance)
		{ }

		public PrintTask(IOrderingPrintService orderingPrintService, IClientInterface clientInterface, IPrinterHelper printerHelper)
		{
			Guard.ArgumentNotNull(clientInterface, nameof(clientInterface));

			ClientInterface = clientInterface as ClientInterface;
			_orderingPrintService = orderingPrintService;
			_printerHelper = printerHelper;
		}

		public void Execute(IEnumerable<string> lines)
		{
			if (lines == null || !lines.Any())
				return;

			if (_printerHelper.CheckLocalPrinter(true) == false)
				return;

			var job = new PrintJob(CurrentTerminalId, PrinterId);

			_orderingPrintService.AddHeaderToPrintJob(job);

			PrintLines(job, lines);

			_orderingPrintService.FinishPrintJob(job);

			// Expiry is local time at submission plus PrintJobExpireShortTime minutes.
			var expireTime = DateTime.Now.AddMinutes(_orderingPrintService.PrintJobExpireShortTime);

			_orderingPrintService.PrintJob(job, expireTime);
		}

		/// <summary>
		/// Virtual so a subclass can change how the lines are written into the job.
		/// </summary>
		protected virtual void PrintLines(PrintJob job, IEnumerable<string> lines)
		{
			job.AddLines(lines);
		}
	}
}
