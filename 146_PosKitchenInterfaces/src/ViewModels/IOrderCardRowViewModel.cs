/*
 * Declares one row inside an order card: its row type, quantity, description and modifier
 * indicator text, colors and font, and flags for the complete and fire icons, blinking and item
 * colors. Initialize fills it from an IOrderCardRowModel. CellIndex and OrderItemForegroundColor
 * are the only settable members.
 */
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IOrderCardRowViewModel : IDisposable
    {
        #region Properties

        int CellIndex { get; set; }

        string DescriptionText { get; }
        
        bool IsDisposed { get; }

        string ModifierIndicatorText { get; }

        Color OrderItemBackgroundColor { get; }

        string OrderItemFontName { get; }

        double OrderItemFontSize { get; }

        Color OrderItemForegroundColor { get; set; }

        string QuantityText { get; }

        RowType RowType { get; }

        bool ShowCompleteIcon { get; }

        bool ShowFireIcon { get; }

        bool UseBlinkingAnimation { get; }

        bool UseItemColors { get; }

        #endregion

        #region Methods

        void Initialize(IOrderCardRowModel model);

        #endregion
    }
}
