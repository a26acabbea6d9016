/*
 * Declares the per-view settings of a kitchen view: order-card colors, a color for each order item
 * state, font names and sizes, card row and column counts, and feature flags. Every property is
 * get-only, so callers can read these values through this interface but cannot set them.
 */
using Pos.Kitchen.Interfaces.Enums;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.DataAccess;

public interface IKitchenViewState
{
    #region Color Properties
    Color BumpNumberColor { get; }
    Color EditedOrderItemColor { get; }
    Color EditingOrderItemColor { get; }
    Color HeldOrderItemColor { get; }
    Color ModifierOrderItemColor { get; }
    Color OrderCardBackgroundColor { get; }
    Color OrderCardBorderColor { get; }
    Color RecallOrderBorderColor { get; }
    Color SentOrderItemColor { get; }
    Color UnsentOrderItemColor { get; }
    Color VoidedOrderItemColor { get; }
    #endregion
    #region Other Properties
    /// <summary>
    /// The auto-bump interval is a whole number of seconds, and IsAutoBumpEnabled sits beside it.
    /// </summary>
    int AutoBumpTimeIntervalInSeconds { get; }
    string BumpNumberFontName { get; }
    double BumpNumberOpacity { get; }
    bool CanBumpUnsentOrders { get; }
    bool CanFireItems { get; }
    bool ConsolidateLikeItems { get; }
    string DestinationFontName { get; }
    double DestinationFontSize { get; }
    int Id { get; }
    bool IsAutoBumpEnabled { get; }
    bool IsExpediter { get; }
    bool IsLoadBalancingEnabled { get; }
    bool IsOrderCardRowsDoubleSpaced { get; }
    string KitchenViewName { get; }
    string OrderItemFontName { get; }
    double OrderItemFontSize { get; }
    PrioritizeSubsequentItemType PrioritizeSubsequentItems { get; }
    bool ShowAverageBumpTime { get; }
    bool ShowDestinationLabel { get; }
    bool ShowEmployeeName { get; }
    bool ShowOrderTotal { get; }
    bool ShowSeatInformation { get; }
    bool ShowUnsentOrders { get; }
    int OrderCardColumnCount { get; }
    int OrderCardRowCount { get; }
    string SubsequentSendTextIndication { get; }
    #endregion
    #region Other Methods
    /// <summary>
    /// A few values come from methods rather than properties. GetEditedItemColor and
    /// GetEditingItemColor return Colors alongside the EditedOrderItemColor and
    /// EditingOrderItemColor properties.
    /// </summary>
    string GetAverageBumpTimeText();
    Color GetEditedItemColor();
    Color GetEditingItemColor();
    string GetLoadBalanceOverrideName();
    /// <summary>
    /// Initialize takes no arguments and returns nothing, so whatever it fills in must come from
    /// the implementation itself.
    /// </summary>
    void Initialize();
    #endregion
}
