/*
 * Gives barcode symbologies two numberings: 0–8 plus CODE32 at 20, and 65–73.
 */
namespace Syrator.Hardware
{
    public enum FENVIVIABarcodeEncoding
    {
        UPCA = 0,
        UPCB = 1,
        EAN13 = 2,
        EAN8 = 3,
        CODE39 = 4,
        ITF = 5,
        CODABAR = 6,
        CODE93 = 7,
        CODE128 = 8,
        CODE32 = 20
    }

    public enum FENVIVIABarcodeEncoding2
    {
        /// <summary>
        /// Same order as the first set, but UPCE replaces UPCB and CODE32 is absent.
        /// </summary>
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
