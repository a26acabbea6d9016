namespace Syrator.Windows
{
    /// <summary>
    /// A colour as hue, saturation and lightness, each scaled to 0..255 (see Utility.RGBtoHSL).
    /// </summary>
    public class ColorHSL
    {
        public short H;

        public short S;

        public short L;
    }
}
