/*
 * Declares how the item view's models and view models are created. CreateScope returns an
 * IServiceScope from Microsoft.Extensions.DependencyInjection, and CreateItemModel and
 * CreateItemViewModel both take a scope, so a caller must create one first and can pass the same
 * scope to both. The IItemModel this factory makes is the input to CreateItemViewModel, and the
 * IItemModifierModel is the input to CreateItemModifierViewModel.
 */
using Microsoft.Extensions.DependencyInjection;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using System.Windows.Media;
using IKitchenOrder = Pos.State.Interfaces.IKitchenOrder;
using KitchenOrderItem = Pos.State.Kitchen.KitchenOrderItem;

namespace Pos.Kitchen.Interfaces.Factories;

public interface IItemFactory
{
    #region Methods
    IItemDisplayViewModel CreateItemDisplayViewModel(bool isPrimary, ViewOrientationType orientation);
    IItemModel CreateItemModel(IServiceScope scope, int viewId, KitchenOrderItem kitchenOrderItem, IKitchenOrder kitchenOrder);
    IItemModifierModel CreateItemModifierModel(int viewId, Color backgroundColor, bool isEditing, bool wasEdited, string name);
    IItemModifierViewModel CreateItemModifierViewModel(IItemModifierModel itemModifierModel);
    IItemViewModel CreateItemViewModel(IServiceScope scope, IItemModel itemModel);
    IServiceScope CreateScope();
    #endregion
}
