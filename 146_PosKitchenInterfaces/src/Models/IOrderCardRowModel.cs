/*
 * Describes one order-card row: its state flags, a color for each state, its font and icons, and
 * settable description, quantity and modifier-indicator texts. Initialize takes a view id, an
 * IKitchenOrderItem, a RowType and an alternative item id, which are CreateOrderCardRowModel's
 * values except for orderIndex. PropertyChanged is declared here directly.
 */
using Pos.Kitchen.Interfaces.Enums;
using Pos.State.Interfaces;
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IOrderCardRowModel : IDisposable
{
    #region Properties
    string DescriptionText { get; set; }
    Color EditedItemColor { get; }
    Color EditingItemColor { get; }
    Color HeldItemColor { get; }
    bool IsEditing { get; }
    bool IsHeld { get; }
    bool IsSent { get; }
    bool IsVoided { get; }
    Color ItemForegroundColor { get; }
    /// <summary>
    /// ModifierIndicatorText is settable here, while the repository's ModifierIndicatorText is
    /// read-only.
    /// </summary>
    string ModifierIndicatorText { get; set; }
    Color ModifierItemColor { get; }
    Color OrderItemBackgroundColor { get; }
    string OrderItemFontName { get; }
    double OrderItemFontSize { get; }
    string QuantityText { get; set; }
    /// <summary>
    /// RowType only has a getter, so it can be set through this interface only by Initialize.
    /// </summary>
    RowType RowType { get; }
    Color SentItemColor { get; }
    bool ShowCompleteIcon { get; }
    bool ShowFireIcon { get; }
    bool ShowSeatInformation { get; }
    Color UnsentItemColor { get; }
    bool UseAutoNumbering { get; }
    bool UseBlinkingAnimation { get; }
    bool UseItemColors { get; }
    Color VoidedItemColor { get; }
    bool WasEdited { get; }
    #endregion
    #region Events
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
    #region Methods
    void Initialize(int viewId, IKitchenOrderItem kitchenOrderItem, RowType rowType, int alternativeItemId);
    #endregion
}
