/*
 * Describes one summary line: description, item id, note, font, quantity and modifier models, all
 * settable, plus a get-only ViewName. ViewName can only be supplied through UpdateProperties,
 * which also takes the font, a KitchenOrderItem and an OrderEntryType.
 */
using Pos.State.Kitchen;
using Pos.State.Ordering;
using System.Collections.Generic;

namespace Pos.Kitchen.Interfaces.Models;

public interface ISummaryItemModel
{
    #region Properties
    string Description { get; set; }
    int ItemId { get; set; }
    string NoteText { get; set; }
    string OrderItemFontName { get; set; }
    double OrderItemFontSize { get; set; }
    int Quantity { get; set; }
    List<ISummaryModifierModel> SummaryModifierModels { get; set; }
    string ViewName { get; }
    #endregion
    #region Methods
    void UpdateProperties(string orderItemFontName, double orderItemFontSize, KitchenOrderItem kitchenOrderItem, OrderEntryType orderType, string viewName);
    #endregion
}
