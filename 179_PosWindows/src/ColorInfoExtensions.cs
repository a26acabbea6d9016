/*
 * Turns a settings ColorInfo into the System.Drawing and WPF colour types, copying alpha, red,
 * green and blue unchanged. The brush is built from the WPF colour.
 */
using System.Windows.Media;
using Syrator.Foundation;

namespace Pos.Windows
{
    /// <summary>
    /// The settings' colours as the screens draw them.
    /// </summary>
    public static class ColorInfoExtensions
    {
        public static System.Drawing.Color ToColor(this ColorInfo color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static Color ToWindowsMediaColor(this ColorInfo color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Every call creates a new brush.
        /// </summary>
        public static SolidColorBrush ToSolidColorBrush(this ColorInfo color)
        {
            return new SolidColorBrush(color.ToWindowsMediaColor());
        }
    }
}
