/*
 * Holds a modifier row's colors, text and font. Initialize takes the same values as
 * IItemFactory.CreateItemModifierModel, but with name placed before isEditing and wasEdited.
 */
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IItemModifierModel
{
    #region Properties
    Color BackgroundColor { get; }
    string Description { get; }
    Color ForegroundColor { get; }
    string OrderItemFontName { get; }
    double OrderItemFontSize { get; }
    #endregion
    #region Methods
    void Initialize(int viewId, Color backgroundColor, string name, bool isEditing, bool wasEdited);
    #endregion
}
