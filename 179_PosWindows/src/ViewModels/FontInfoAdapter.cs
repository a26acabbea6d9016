/*
 * Converts a FontInfo into WPF font values ready for binding: family, size, italic style and bold
 * weight. An underlined font also gets a decoration drawn in the given text color, or in black
 * when no color is passed.
 */
using System.Windows;
using System.Windows.Media;
using Syrator.Foundation;
using Pos.Utilities;

namespace Pos.Windows.ViewModels
{
    public class FontInfoAdapter
    {
        public FontFamily FontFamily { get; }
        public double FontSize { get; }
        public FontStyle FontStyle { get; }
        public FontWeight FontWeight { get; }
        public TextDecorationCollection TextDecorations { get; } = new TextDecorationCollection();

        public FontInfoAdapter(FontInfo fontInfo, ColorInfo textColor = null)
        {
            Guard.ArgumentNotNull(fontInfo, nameof(fontInfo));

            FontFamily = new FontFamily(fontInfo.Name);
            FontSize = fontInfo.Size;
            FontStyle = fontInfo.Italic? FontStyles.Italic : FontStyles.Normal;
            FontWeight = fontInfo.Bold? FontWeights.Bold : FontWeights.Normal;

            // Only underlined fonts get a decoration; otherwise TextDecorations stays an empty
            // collection.
            if (fontInfo.Underline)
            {
                var solidColorBrush = textColor != null ? textColor.ToSolidColorBrush() : new SolidColorBrush(Colors.Black);
                var textDecoration = new TextDecoration()
                {
                    Pen = new Pen(solidColorBrush, 1.0),
                    PenThicknessUnit = TextDecorationUnit.FontRecommended
                };

                TextDecorations.Add(textDecoration);
            }
        }

        public double GetEmSize()
        {
            // Converts points to device-independent pixels, at 96 pixels per inch against 72
            // points per inch. For example, 12 pt gives 16.
            return this.FontSize * 96.0 / 72.0;
        }
    }
}
