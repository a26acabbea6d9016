/*
 * Exposes the bump bar's read-only view settings and its fire and recall actions. UpdateProperties
 * takes a bool flag. The recall methods take no view id, unlike the repository's
 * RecallLastOrder(int viewId).
 */
using Pos.Kitchen.Interfaces.Enums;
using System;

namespace Pos.Kitchen.Interfaces.Models;

public interface IBumpBarModel : IDisposable
{
    #region Properties
    bool IsFireEnabled { get; }
    bool IsItemModeEnabled { get; }
    bool IsSplitScreenEnabled { get; }
    int OrderCardCellCount { get; }
    int ViewId { get; }
    ViewOrientationType ViewOrientation { get; }
    #endregion
    #region Methods
    void FireItem(int kitchenOrderId, int orderItemId);
    void RecallLastOrder();
    void RecallLastOrderItem();
    void UpdateProperties(bool isPrimary);
    #endregion
}
