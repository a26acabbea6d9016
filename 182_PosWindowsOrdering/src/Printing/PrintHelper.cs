/*
 * Prints a job on a configured printer and converts POS printing enums to hardware ones.
 * ConnectAndPrint looks up the job's printer and has GetClientPrinter copy its identity, build
 * port and location settings, and choose a printer server from its model and interface. It then
 * initializes and opens the printer, hands the job to PrintJobExtensions.PrintTransactioned, and
 * closes it. The mapping methods turn unlisted enum values into NotSupportedException.
 * GetLocalPrinter returns the current terminal's local printer id, or 0 with a warning when it has
 * none or that printer has no owning terminal.
 */
using Syrator.Foundation;
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using Pos.Clients;

namespace Pos.Windows.Ordering.Printing
{
    /// <summary>
    /// Contains helper methods for printing.
    /// </summary>
    public static class PrintHelper
    {
        #region Public Methods

        /// <summary>
        /// Connects to the specified printer and prints.
        /// </summary>
        /// <param name="job">The Job to print.</param>
        /// <param name="loggerFactory">ILoggerFactory</param>
        /// <returns>Bool representing Success if true, Failed if false.</returns>
        public static bool ConnectAndPrint(PrintJob job, ILoggerFactory loggerFactory)
        {
            var returnValue = false;
            ILogger logger = loggerFactory.CreateLogger(typeof(PrintHelper));
            // The job's PrinterId selects the device; for a rerouted job this is the substitute
            // printer, and PrintTransactioned looks up OriginalPrinterId separately.
            Printer printer = PosWindowsClient.ClientInterface.Printers[job.PrinterId];

            PrinterServerSettings settings;
            ClientPrinter clientPrinter = null;
            try
            {
                // Only PrinterException is caught, so a NotSupportedException from
                // GetClientPrinter for an unknown model or interface type leaves this method
                // instead of returning false.
                clientPrinter = GetClientPrinter(printer, loggerFactory, out settings);
                clientPrinter.Initialize(settings);
                clientPrinter.Open();
            }
            catch (PrinterException)
            {
                // if the printer cant be opened, return false;
                clientPrinter = null;
            }

            // A null printer here means setup or open failed, and the method returns false without
            // logging.
            if (clientPrinter != null)
            {
                //write to the log for each line of the Print Job
                string printJob = XmlSerializer.WriteObject("PrintJob", job, XmlWriteOptions.OuterXml);
                string message = "Printing job " + printJob + " to Printer " + printer.Id;
                logger.LogDebug(message);
                // False comes back when the printer is not initialized or sending its buffer
                // raises PrinterException; true otherwise.
                returnValue = PrintJobExtensions.PrintTransactioned(job, clientPrinter, loggerFactory.CreateLogger(typeof(PrintJobExtensions)));

                if (returnValue)
                {
                    logger.LogDebug("Job printed for Printer " + printer.Id);
                }
                else
                {
                    logger.LogDebug("Job failed for Printer " + printer.Id);
                }

                // Close runs after both a true and a false result.
                clientPrinter.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the ClientPrinter from the given printer settings.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <param name="loggerFactory">ILoggerFactory</param>
        /// <param name="settings">Output PrinterServerSettings of Printer.</param>
        /// <returns>The ClientPrinter.</returns>
        public static ClientPrinter GetClientPrinter(Printer printer, ILoggerFactory loggerFactory, out PrinterServerSettings settings)
        {
            // Only identity fields are copied into a fresh Printer; the port values go into
            // settings, and the model, interface and width choose the server below.
            ClientPrinter clientPrinter = new ClientPrinter();
            clientPrinter.Printer = new Printer
            {
                Id = printer.Id,
                IsKitchen = printer.IsKitchen,
                Name = printer.Name,
                PrinterPath = printer.PrinterPath,
                TerminalId = printer.TerminalId,
                WindowsName = printer.WindowsName
            };

            // The casts convert by number, so the printer's ComPort, Handshake and Parity values
            // are used as the int and System.IO.Ports values with the same numbers.
            settings = new PrinterServerSettings
            {
                BaudRate = printer.BaudRate,
                ComPort = (int)printer.ComPort,
                Handshake = (System.IO.Ports.Handshake)printer.Handshake,
                Location = GetLocation(printer),
                Parity = (System.IO.Ports.Parity)printer.Parity,
            };

            // Both lookups throw NotSupportedException for values they do not list, before any
            // server is created.
            PrinterServerType printerServerType = GetPrinterServerType(printer.Model);

            PrinterServerInterfaceType printerServerInterfaceType = GetPrinterServerInterfaceType(printer.InterfaceType);

            // The printer's Width goes to the server factory together with the chosen model and
            // interface types.
            clientPrinter.Server = PrinterServerFactory.Create(loggerFactory, printerServerType, printerServerInterfaceType, printer.Width);

            return clientPrinter;
        }

        /// <summary>
        /// Converts the Pos.JustificationType to the printer justification type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Printer alignment type.</returns>
        public static Syrator.Hardware.JustificationType GetJustificationType(Pos.JustificationType value)
        {
            // Left is only an initial value: every listed case overwrites it and any other input
            // throws NotSupportedException, so no unlisted value falls back to Left.
            Syrator.Hardware.JustificationType type = Syrator.Hardware.JustificationType.Left;
            switch (value)
            {
                case Pos.JustificationType.Center:
                    type = Syrator.Hardware.JustificationType.Center;
                    break;
                case Pos.JustificationType.Left:
                    type = Syrator.Hardware.JustificationType.Left;
                    break;
                case Pos.JustificationType.Right:
                    type = Syrator.Hardware.JustificationType.Right;
                    break;
                case Pos.JustificationType.None:
                    type = Syrator.Hardware.JustificationType.None;
                    break;
                default:
                    throw new System.NotSupportedException();
            }

            return type;
        }

        /// <summary>
        /// Converts from a Pos.LabelOrientation value to a printer LabelOrientation value.
        /// </summary>
        /// <param name="value">Pos.LabelOrientation value.</param>
        /// <returns>Printer LabelOrientation value.</returns>
        public static Syrator.Hardware.LabelOrientation GetLabelOrientation(Pos.LabelOrientation value)
        {
            // The same rule as GetJustificationType applies: the default branch throws, so None
            // is only an initial value.
            Syrator.Hardware.LabelOrientation returnValue = Syrator.Hardware.LabelOrientation.None;
            switch (value)
            {
                case Pos.LabelOrientation.None:
                    returnValue = Syrator.Hardware.LabelOrientation.None;
                    break;
                case Pos.LabelOrientation.Horizontal:
                    returnValue = Syrator.Hardware.LabelOrientation.Horizontal;
                    break;
                case Pos.LabelOrientation.Vertical:
                    returnValue = Syrator.Hardware.LabelOrientation.Vertical;
                    break;
                default:
                    throw new System.NotSupportedException();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the local printer.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>System.Int32.</returns>
        public static int GetLocalPrinter(string task)
        {
            var localSettings = PosWindowsClient.ClientInterface;
            ILogger logger = OrderingClient.Instance.LoggerFactory.CreateLogger(typeof(PrintHelper).Name);
            // The explicit cast throws InvalidCastException if the current terminal is a different
            // terminal type.
            var terminal = (OrderingTerminal)localSettings.Terminals.GetById(localSettings.CurrentTerminalId);

            // An id of 0 means no local printer is set, and 0 is also what callers get back on
            // either failure.
            if (terminal.LocalPrinterId == 0)
            {
                var message = "Failed printing " + task + " because no local printer defined.";
                logger.LogWarning(message);
                return 0;
            }

            // A printer whose TerminalId is 0 belongs to no terminal. For example, a terminal with
            // LocalPrinterId 5 whose printer 5 has TerminalId 0 gets 0 back, not 5.
            if (localSettings.Printers.GetById(terminal.LocalPrinterId).TerminalId == 0)
            {
                var message = "Failed printing " + task + " because local printer unowned.";
                logger.LogWarning(message);
                return 0;
            }

            return terminal.LocalPrinterId;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null for models not listed here, and for the listed Epson models on serial
        /// interfaces.
        /// </summary>
        private static string GetLocation(Printer printer)
        {
            string location = null;
            switch (printer.Model)
            {
                case PrinterModel.Epson_TM_T88:
                case PrinterModel.Epson_TM_T88_RESTICK:
                case PrinterModel.Epson_TM_U200:
                    // These models are addressed by IP on Ethernet and by spooler name on Windows.
                    if (printer.InterfaceType == InterfaceType.Ethernet)
                    {
                        location = printer.TcpIpAddress;
                    }
                    else if (printer.InterfaceType == InterfaceType.Windows)
                    {
                        location = printer.WindowsName;
                    }
                    break;
            }

            // The result becomes PrinterServerSettings.Location in GetClientPrinter, so in the
            // null cases the server gets no location.
            return location;
        }

        /// <summary>
        /// Maps interface types one to one; a value outside the three cases falls out of the switch
        /// to the NotSupportedException.
        /// </summary>
        private static PrinterServerInterfaceType GetPrinterServerInterfaceType(InterfaceType interfaceType)
        {
            switch (interfaceType)
            {
                case InterfaceType.Serial:
                    return PrinterServerInterfaceType.Serial;
                case InterfaceType.Ethernet:
                    return PrinterServerInterfaceType.Ethernet;
                case InterfaceType.Windows:
                    return PrinterServerInterfaceType.Windows;
            }

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Maps each supported model to the server type of the same name; a PrinterModel value
        /// without a case here throws, so a new model needs an entry.
        /// </summary>
        private static PrinterServerType GetPrinterServerType(PrinterModel printerModel)
        {
            switch (printerModel)
            {
                case PrinterModel.Epson_TM_T88:
                    return PrinterServerType.Epson_TM_T88;
                case PrinterModel.Epson_TM_T88_RESTICK:
                    return PrinterServerType.Epson_TM_T88_RESTICK;
                case PrinterModel.Epson_TM_U200:
                    return PrinterServerType.Epson_TM_U200;
                case PrinterModel.FENVIVIA_7197:
                    return PrinterServerType.FENVIVIA_7197;
                case PrinterModel.OPOS:
                    return PrinterServerType.OPOS;
                case PrinterModel.PAR_M3876:
                    return PrinterServerType.PAR_M3876;
                case PrinterModel.Partner_RP_320:
                    return PrinterServerType.Partner_RP_320;
                case PrinterModel.PosForDotNet:
                    return PrinterServerType.PosForDotNet;
                case PrinterModel.Star_TSP100:
                    return PrinterServerType.Star_TSP100;
                case PrinterModel.Zebra_TTP2000:
                    return PrinterServerType.Zebra_TTP2000;
                case PrinterModel.Epson_TM_L90:
                    return PrinterServerType.Epson_TM_L90;
                default:
                    throw new System.NotSupportedException();
            }
        }

        #endregion


    }
}
