/*
 * Supplies the order-card grid settings and the card models for a view id. It exposes both
 * RowCount and ColumnCount and PrimaryRowCount and PrimaryColumnCount. UpdateProperties takes a
 * bool isPrimary flag, just as CreateOrderCardDisplayViewModel does.
 */
using Pos.Kitchen.Interfaces.Enums;
using System.Collections.Generic;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IOrderCardDisplayModel
{
    #region Properties
    Color ActiveViewBorderColor { get; }
    int ColumnCount { get; }
    bool IsSplitScreenEnabled { get; }
    bool IsToggleActiveViewEnabled { get; }
    int PrimaryColumnCount { get; }
    int PrimaryRowCount { get; }
    int RowCount { get; }
    UserInputType UserInput { get; }
    int ViewId { get; }
    #endregion
    #region Methods
    IEnumerable<IOrderCardModel> GetOrderCardModels(int viewId);
    void UpdateProperties(bool isPrimary);
    #endregion
}
