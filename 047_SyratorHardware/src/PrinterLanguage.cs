/*
 * Output command languages; ESCPOS is 0, so an unset value means ESCPOS.
 */
namespace Syrator.Hardware
{
    public enum PrinterLanguage
    {
        ESCPOS,
        RAW
    }
}
