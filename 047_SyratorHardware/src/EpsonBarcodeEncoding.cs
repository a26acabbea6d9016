namespace Syrator.Hardware
{
    /// <summary>
    /// Epson GS k symbology codes, form A (data ends with NUL).
    /// </summary>
    public enum EpsonBarcodeEncoding
    {
        UPCA = 0,
        UPCE = 1,
        EAN13 = 2,
        EAN8 = 3,
        CODE39 = 4,
        ITF = 5,
        CODABAR = 6
    }

    /// <summary>
    /// Epson GS k symbology codes, form B (a length byte precedes the data).
    /// </summary>
    public enum EpsonBarcodeEncoding2
    {
        UPCA = 65,
        UPCE = 66,
        EAN13 = 67,
        EAN8 = 68,
        CODE39 = 69,
        ITF = 70,
        CODABAR = 71,
        CODE93 = 72,
        CODE128 = 73
    }
}
