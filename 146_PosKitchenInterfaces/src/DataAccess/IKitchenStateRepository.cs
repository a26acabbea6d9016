/*
 * Declares the contract a kitchen display uses to read its terminal-wide settings and to send its
 * order actions. It extends IKitchenStateRepositoryBase and IDisposable, and IsDisposed lets a
 * caller check whether disposal has happened. Several settings come in primary and secondary
 * pairs: keypad model, view id, view state and line-item mode. Per-view data is reached by an int
 * view id, and the IKitchenViewState objects it returns carry each view's colors, fonts and flags.
 */
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.DataAccess;

public interface IKitchenStateRepository : IKitchenStateRepositoryBase, IDisposable
{
    #region Color Properties
    /// <summary>
    /// These are System.Windows.Media.Color values, which are WPF structs, so each getter returns a
    /// value rather than a shared reference.
    /// </summary>
    Color ActiveViewBorderColor { get; }
    Color KeyIngredientCellBorderColor { get; }
    Color KeyIngredientCountColor { get; }
    Color KeyIngredientCountBackgroundColor { get; }
    Color KeyIngredientDisplayTextColor { get; }
    Color KeyIngredientDisplayTextBackgroundColor { get; }
    #endregion
    #region Other Properties
    string AutoNumberPrefix { get; }
    bool CanConsolidateModifiers { get; }
    bool CanTouchDismissMessageBox { get; }
    double CustomApplicationHeight { get; }
    double CustomApplicationWidth { get; }
    bool HasDualKeypadConfiguration { get; }
    bool IsDisposed { get; }
    bool IsExpediterPrioritized { get; }
    bool IsNotifyOutofPaidSequenceOrders { get; }
    bool IsPrimaryViewLineItemMode { get; }
    bool IsSecondaryViewLineItemMode { get; }
    bool IsSendTimeImmediate { get; }
    bool IsSplitScreenEnabled { get; }
    bool IsToggleActiveViewEnabled { get; }
    bool IsTopmostDisabled { get; }
    bool IsTouchScreenEnabled { get; }
    KeyIngredientLocations KeyIngredientDisplayLocation { get; }
    int KeyIngredientColumnCount { get; }
    int KeyIngredientRowCount { get; }
    double KeyIngredientSizePercentage { get; }
    int KeyIngredientTextHeightPercentage { get; }
    /// <summary>
    /// The primary and secondary slots each have a keypad model, a view id and a view state.
    /// </summary>
    IKeypadModel PrimaryKeypadModel { get; }
    int PrimaryKitchenViewId { get; }
    IKitchenViewState PrimaryKitchenViewState { get; }
    IKeypadModel SecondaryKeypadModel { get; }
    int SecondaryKitchenViewId { get; }
    IKitchenViewState SecondaryKitchenViewState { get; }
    bool ShowKeyIngredientZeroCount { get; }
    string TerminalName { get; }
    List<int> TerminalQueueIds { get; }
    bool UseAutoNumbering { get; }
    bool UseItemColors { get; }
    UserInputType UserInput { get; }
    ViewOrientationType ViewOrientation { get; }
    string ModifierIndicatorText { get; }
    #endregion
    #region Other Methods
    /// <summary>
    /// BumpOrder and RecallOrder take a view id and a kitchen order id, and the item-level calls
    /// also take an order item id. FireOrderItem is the one order action that takes no view id.
    /// </summary>
    void BumpOrder(int viewId, int kitchenOrderId);
    void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId);
    bool CanConsolidateLikeItems(int queueId);
    void FireOrderItem(int kitchenOrderId, int orderItemId);
    List<IKitchenOrder> GetBumpedOrdersBySentTime(int viewId);
    Color GetDestinationForegroundColor(int destinationId);
    string GetDestinationName(int destinationId);
    List<IKitchenOrder> GetDisplayedKitchenViewOrders(int viewId);
    List<IKitchenOrder> GetDisplayedKitchenViewOrdersByPriority(int viewId);
    /// <summary>
    /// The bool parameter has the same name as the IsNotifyOutofPaidSequenceOrders property. A
    /// caller can pass that property's value through, or pass a different value for a single call.
    /// </summary>
    List<IKitchenOrder> GetDisplayedKitchenViewOrdersByPaidTime(int viewId, bool IsNotifyOutofPaidSequenceOrders);
    string GetEmployeeDisplayName(int ownerId);
    Color GetItemBackgroundColor(int itemId);
    Color GetItemForegroundColor(int itemId);
    List<IKeyIngredientModel> GetKeyIngredientModels();
    string GetKitchenItemDescription(int viewId, string description, int itemId);
    /// <summary>
    /// There are two overloads. This one chooses a view state by a bool flag, and the next one
    /// chooses it by view id.
    /// </summary>
    IKitchenViewState GetKitchenViewState(bool isPrimary);
    IKitchenViewState GetKitchenViewState(int viewId);
    string GetModifierAbbreviation(int modifierCodeId);
    string GetModifierFullDescription(KitchenOrderItemModifier modifier);
    double GetOrderCardLineLength(int viewId);
    List<IOrderFormatModel> GetOrderFormatModels(int viewId);
    /// <summary>
    /// Register orders are looked up by a long order id, while the kitchen order ids used above are
    /// ints. The two kinds of id have different types and must not be mixed.
    /// </summary>
    string GetOrderName(long orderId);
    string GetPickupTimeText(DateTime pickupTime);
    IOrder GetRegisterOrder(long orderId);
    string GetSeatInformationText(int destinationId, sbyte personNumber);
    bool HasModifierCode(KitchenOrderItemModifier modifier);
    bool IsItemBlinking(int itemId);
    bool IsModifierCodeForSub(int modifierCodeId);
    void RecallLastOrder(int viewId);
    void RecallLastOrderItem(int viewId);
    void RecallOrder(int viewId, int kitchenOrderId);
    bool UsePaidExpoSequence(int viewId);
    /// <summary>
    /// It takes a list of long register order ids and a HashSet&lt;int&gt; of item ids and returns
    /// a Dictionary&lt;int, int&gt;. Because the ids come in a HashSet, each item id can be passed
    /// only once.
    /// </summary>
    Dictionary<int, int> GetItemQuantities(List<long> registerOrderIds, HashSet<int> itemIds);
    #endregion
}
