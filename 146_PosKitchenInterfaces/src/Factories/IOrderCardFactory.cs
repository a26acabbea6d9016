/*
 * Declares how the order-card display view model, card models, row models and their view models
 * are created. A card model is built from a view id and an IKitchenOrder. A row model is built
 * from a view id, one KitchenOrderItem, its index and a RowType, and each view model is created
 * from the matching model.
 */
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.State.Interfaces;
using Pos.State.Kitchen;

namespace Pos.Kitchen.Interfaces.Factories;

public interface IOrderCardFactory
{
    IOrderCardDisplayViewModel CreateOrderCardDisplayViewModel(bool isPrimary, ViewOrientationType orientation);
    IOrderCardModel CreateOrderCardModel(int viewId, IKitchenOrder kitchenOrder);
    /// <summary>
    /// If a caller leaves out alternativeItemId, it is 0.
    /// </summary>
    IOrderCardRowModel CreateOrderCardRowModel(int viewId, KitchenOrderItem kitchenOrderItem, int orderIndex, RowType rowType, int alternativeItemId = 0);
    IOrderCardRowViewModel CreateOrderCardRowViewModel(IOrderCardRowModel model);
    IOrderCardViewModel CreateOrderCardViewModel(IOrderCardModel model);
}
