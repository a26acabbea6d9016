/*
 * Returns recall rows and the view name for a view id, and recalls a given row into a view id.
 */
using System;
using System.Collections.Generic;

namespace Pos.Kitchen.Interfaces.Models;

public interface IRecallOrderModel : IDisposable
{
    #region Methods
    List<IRecallOrderItemModel> GetItemsForRecallOrderView(int viewId);
    string GetViewName(int viewId);
    void RecallOrder(IRecallOrderItemModel orderItem, int viewId);
    #endregion
}
