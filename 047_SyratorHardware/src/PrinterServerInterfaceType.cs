/*
 * Printer connection kinds, stored as a byte; None is 0.
 */
namespace Syrator.Hardware
{
    public enum PrinterServerInterfaceType : byte
    {
        None,
        Ethernet,
        Serial,
        Windows
    }
}
