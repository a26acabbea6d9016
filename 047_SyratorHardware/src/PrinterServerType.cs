/*
 * Printer back-end kinds stored as a byte, numbered 0–11 in declaration order, so reordering
 * changes each member's value.
 */
namespace Syrator.Hardware
{
    public enum PrinterServerType : byte
    {
        None,
        Epson_TM_T88,
        Epson_TM_T88_RESTICK,
        Epson_TM_U200,
        FENVIVIA_7197,
        OPOS,
        PAR_M3876,
        Partner_RP_320,
        PosForDotNet,
        Star_TSP100,
        Zebra_TTP2000,
        Epson_TM_L90
    }
}
