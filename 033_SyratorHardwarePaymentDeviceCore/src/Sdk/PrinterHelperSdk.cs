/*
 * Prints a list of text lines through a PrintTask built from the stored print service and client
 * interface, and reports success as a bool.
 */
using System.Collections.Generic;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using Payment.Common;
using Pos.Windows;
using Pos.Loyalty.Core.Tasks;
using System;

namespace Syrator.Hardware.PaymentDevice.Core.Sdk
{
    public class PrinterHelperSdk : IPrinterHelperSdk
    {
        private readonly IOrderingPrintService _orderingPrintService;
        private readonly IClientInterface _clientInterface;
        public PrinterHelperSdk(IOrderingPrintService orderingPrintService, IClientInterface clientInterface)
        {
            _orderingPrintService = orderingPrintService;
            _clientInterface = clientInterface;
        }

        public bool SendPrint(List<string> lines)
        {
            try
            {
                // A new PrintTask is created for every call; none is kept between prints.
                var printTask = new PrintTask(_orderingPrintService, _clientInterface);
                printTask.Execute(lines);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
