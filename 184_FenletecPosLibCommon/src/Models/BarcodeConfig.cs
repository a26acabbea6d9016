/*
 * Holds three integer arrays, which are null until assigned, and two unsigned 64-bit values that
 * start at zero.
 */
namespace Fenletec.PosLib.Common.Models
{
    public class BarcodeConfig
    {
        public int[] rBits;
        public int[] cBits;
        public int[] iBits;
        public ulong ShortKey = 0;
        public ulong CheckNumber = 0;
    }
}
