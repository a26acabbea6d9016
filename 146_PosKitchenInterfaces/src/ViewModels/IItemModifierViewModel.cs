/*
 * Declares one modifier line under an order item: its description, colors and font, all read-only.
 * Initialize fills them from an IItemModifierModel.
 */
using Pos.Kitchen.Interfaces.Models;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IItemModifierViewModel
    {
        #region Properties

        Color BackgroundColor { get; }

        string Description { get; }

        Color ForegroundColor { get; }

        string OrderItemFontName { get; }

        double OrderItemFontSize { get; }

        #endregion

        #region Methods

        void Initialize(IItemModifierModel model);

        #endregion
    }
}
