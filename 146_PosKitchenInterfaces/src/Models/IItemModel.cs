/*
 * Describes one order item as the item view shows it: its editing, fired, held, sent, voided and
 * edited flags, a color for each state, its font, names, ids and modifier models. Initialize takes
 * a view id, an IKitchenOrderItem and an IKitchenOrder. PropertyChanged is declared here directly,
 * not through INotifyPropertyChanged.
 */
using Pos.Kitchen.Interfaces.Enums;
using Pos.State.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IItemModel : IDisposable
{
    #region Properties
    Color BackgroundColor { get; }
    string DestinationName { get; }
    Color EditedItemColor { get; }
    Color EditingItemColor { get; }
    Color HeldItemColor { get; }
    bool IsEditing { get; }
    bool IsFired { get; }
    bool IsHeld { get; }
    bool IsSent { get; }
    bool IsVoided { get; }
    Color ItemColor { get; }
    /// <summary>
    /// The modifier rows use IItemModifierModel, the type that IItemFactory.CreateItemModifierModel
    /// returns.
    /// </summary>
    List<IItemModifierModel> ItemModifierModels { get; }
    string ItemName { get; }
    int KitchenOrderId { get; }
    Color ModifierColor { get; }
    string NoteText { get; }
    string OrderItemFontName { get; }
    double OrderItemFontSize { get; }
    int OrderItemId { get; }
    OrderItemType OrderItemType { get; }
    string OrderName { get; }
    Color SentItemColor { get; }
    DateTime SentTime { get; }
    Color UnsentItemColor { get; }
    bool UseItemColors { get; }
    int ViewId { get; }
    Color VoidedItemColor { get; }
    bool WasEdited { get; }
    #endregion
    #region Methods
    void Initialize(int viewId, IKitchenOrderItem kitchenOrderItem, IKitchenOrder kitchenOrder);
    #endregion
    #region Events
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
}
