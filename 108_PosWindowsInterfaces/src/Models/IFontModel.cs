/*
 * Read-only font description that uses WPF types for style, weight and decorations, plus a name
 * and a size.
 */
using System.Windows;

namespace Pos.Windows.Interfaces.Models
{
    public interface IFontModel
    {
        #region Properties

        string Name { get; }

        double Size { get; }

        FontStyle Style { get; }

        TextDecorationCollection TextDecorations { get; }

        FontWeight Weight { get; }

        #endregion
    }
}
