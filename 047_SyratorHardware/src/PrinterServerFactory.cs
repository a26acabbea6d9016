/*
 * Maps a printer model and a connection type to a new driver instance. Each driver gets a logger
 * for its own type when a factory is supplied. The first three models share one driver per
 * connection type and pass their model along. The TM_L90 model has a driver only over serial. Any
 * other pairing throws NotSupportedException with the model and connection in the message.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// Creates the printer driver for a model and the way it is connected. The Epson drivers take
    /// their line width from the model.
    /// </summary>
    public static class PrinterServerFactory
    {
        /// <summary>
        /// loggerFactory may be null, in which case the drivers receive a null logger.
        /// </summary>
        public static IPrinterServer Create(ILoggerFactory loggerFactory, PrinterServerType type, PrinterServerInterfaceType interfaceType, int width)
        {
            switch (type)
            {
                case PrinterServerType.Epson_TM_T88:
                case PrinterServerType.Epson_TM_T88_RESTICK:
                case PrinterServerType.Epson_TM_U200:
                    switch (interfaceType)
                    {
                        case PrinterServerInterfaceType.Ethernet:
                            return new EpsonTcpPrinter(loggerFactory?.CreateLogger<EpsonTcpPrinter>(), type);
                        case PrinterServerInterfaceType.Serial:
                            return new EpsonSerialPrinter(loggerFactory?.CreateLogger<EpsonSerialPrinter>(), type);
                        case PrinterServerInterfaceType.Windows:
                            return new EpsonWindowsPrinter(loggerFactory?.CreateLogger<EpsonWindowsPrinter>(), type);
                    }
                    // A connection type not listed for these models falls through to the
                    // exception.
                    break;

                case PrinterServerType.Epson_TM_L90:
                    if (interfaceType == PrinterServerInterfaceType.Serial)
                    {
                        // This driver is given no model argument.
                        return new EpsonTmL90Printer(loggerFactory?.CreateLogger<EpsonTmL90Printer>());
                    }
                    break;
            }

            throw new NotSupportedException(string.Format("Printer {0} on {1} is not supported.", type, interfaceType));
        }
    }
}
