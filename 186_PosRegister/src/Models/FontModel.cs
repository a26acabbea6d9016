/*
 * Converts stored font settings into WPF font values that a button can bind to: weight, style,
 * family name, size, and a decoration collection built from the strikeout and underline flags. All
 * values are set once in the constructor and have private setters.
 */
using System.Windows;
using Syrator.Foundation;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.Models;

namespace Pos.Register.Models
{
    public class FontModel : ComputedBindableBase, IFontModel
    {
        #region Fields

        private string _name;
        private double _size;
        private FontStyle _style;
        private TextDecorationCollection _textDecorations;
        private FontWeight _weight;

        #endregion

        #region Properties

        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        public double Size
        {
            get => _size;
            private set => SetProperty(ref _size, value);
        }

        public FontStyle Style
        {
            get => _style;
            private set => SetProperty(ref _style, value);
        }

        public TextDecorationCollection TextDecorations
        {
            get => _textDecorations;
            private set => SetProperty(ref _textDecorations, value);
        }

        public FontWeight Weight
        {
            get => _weight;
            private set => SetProperty(ref _weight, value);
        }

        #endregion

        #region Constructors

        public FontModel(FontInfo fontInfo)
        {
            // Each instance gets its own collection, so adding decorations never changes a shared
            // one; it stays empty when neither flag is set.
            TextDecorations = new TextDecorationCollection();
            Weight = fontInfo.Bold ? FontWeights.Bold : FontWeights.Normal;
            Style = fontInfo.Italic ? FontStyles.Italic : FontStyles.Normal;
            Name = fontInfo.Name;
            Size = fontInfo.Size;

            // Both flags may be set, which gives a collection with strikethrough first and
            // underline second.
            if (fontInfo.Strikeout)
            {
                TextDecorations.Add(System.Windows.TextDecorations.Strikethrough);
            }

            if (fontInfo.Underline)
            {
                TextDecorations.Add(System.Windows.TextDecorations.Underline);
            }
        }

        #endregion
    }
}
