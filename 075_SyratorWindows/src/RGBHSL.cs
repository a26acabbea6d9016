using System;

namespace Syrator.Windows
{
    /// <summary>
    /// Brightness changes of a colour through its hue, saturation and lightness (see Utility).
    /// </summary>
    public static class RGBHSL
    {
        /// <summary>
        /// Scales the lightness by brightness (1.3 lighter, 0.8 darker), kept within 0..255;
        /// alpha, hue and saturation stay.
        /// </summary>
        public static System.Drawing.Color ModifyBrightness(this System.Drawing.Color color, double brightness)
        {
            var hsl = color.ConvertColor().RGBtoHSL();
            hsl.L = (short)Math.Max(0, Math.Min(255, hsl.L * brightness));
            var result = hsl.HSLtoRGB();
            return System.Drawing.Color.FromArgb(color.A, result.R, result.G, result.B);
        }
    }
}
