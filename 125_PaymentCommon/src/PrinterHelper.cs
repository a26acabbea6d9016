/*
 * Singleton that checks whether the current terminal has a local printer and whether that printer
 * is attached to a terminal. It shows a message for each failed check unless messages are
 * suppressed. Any exception is logged and reported as a failed check.
 */
using System;
using System.Runtime.CompilerServices;
using Pos;
using Pos.Common.Mvvm.Dispatcher;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Windows;

namespace Payment.Common
{
    public class PrinterHelper : IPrinterHelper
    {
        public static IPrinterHelper Instance => _instance;
        private static readonly IPrinterHelper _instance;
        private static readonly ILogger _logger;
        private readonly DispatcherService DispatcherService = new DispatcherService();

        /// <summary>
        /// The static constructor runs on first use of the type and reads
        /// OrderingPaymentClient.Instance. If that is null, first use throws a
        /// TypeInitializationException.
        /// </summary>
        static PrinterHelper()
        {
            _instance = new PrinterHelper();
            _logger = OrderingPaymentClient.Instance.LoggerFactory.CreateLogger<PaymentHelper>();
        }

        /// <summary>
        /// Ensures the local printer is set and exists in the DB.
        /// </summary>
        public bool CheckLocalPrinter()
        {
            return CheckLocalPrinter(false);
        }

        /// <summary>
        /// Ensures the local printer is set and exists in the DB.
        /// </summary>
        public bool CheckLocalPrinter(bool suppressErrorMessages)
        {
            try
            {
                var clientInterface = PosWindowsClient.ClientInterface;
                // The current terminal is cast to RegisterTerminal; any other terminal type
                // throws, and the catch block turns that into a logged false result.
                var terminal = (RegisterTerminal)clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId);

                // A LocalPrinterId of 0 means no printer is assigned.
                if (terminal.LocalPrinterId == 0)
                {
                    if (!suppressErrorMessages)
                    {
                        // This message goes through the dispatcher, while the second check calls
                        // the message box directly.
                        SafeShowMessageBox(Properties.Resources.NoDefaultPrinter);
                    }

                    return false;
                }

                // The assigned printer must itself carry a nonzero TerminalId.
                if (clientInterface.Printers.GetById(terminal.LocalPrinterId).TerminalId == 0)
                {
                    if (!suppressErrorMessages)
                    {
                        PosClientMessageBox.Show(Properties.Resources.DefaultPrinterNoTerminal);
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, "PrinterHelper error in " + callingMethod);
        }

        private void SafeShowMessageBox(string message)
        {
            // Routes the message box through the instance's DispatcherService.
            DispatcherService.Invoke(() => PosClientMessageBox.Show(message));
        }
    }
}
