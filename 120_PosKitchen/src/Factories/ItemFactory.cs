using System.Windows.Media;
using Microsoft.Extensions.DependencyInjection;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.Windows;

namespace Pos.Kitchen.Factories
{
    /// <summary>
    /// Implementation of the Kitchen Item View Factory.
    /// </summary>
    public class ItemFactory : IItemFactory
    {
        #region Public Methods

        /// <summary>
        /// Creates a Item Display View Model.
        /// </summary>
        /// <param name="isPrimary">If the view model is the primary one for the view.</param>
        /// <param name="orientation">The orientation of the view.</param>
        /// <returns>Item Display View Model.</returns>
        public IItemDisplayViewModel CreateItemDisplayViewModel(bool isPrimary, ViewOrientationType orientation)
        {
            // Primary flag and orientation are fixed at creation and passed to Initialize.
            IItemDisplayViewModel itemDisplayViewModel = PosApp.ServiceProvider.GetService<IItemDisplayViewModel>();
            itemDisplayViewModel.Initialize(isPrimary, orientation);

            return itemDisplayViewModel;
        }

        /// <summary>
        /// Creates a Item Model.
        /// </summary>
        /// <param name="scope">The service scope for this item.</param>
        /// <param name="viewId">The Id of the view this item is being used in.</param>
        /// <param name="kitchenOrderItem">The kitchen order item model.</param>
        /// <returns>Item Model.</returns>
        public IItemModel CreateItemModel(IServiceScope scope, int viewId, KitchenOrderItem kitchenOrderItem, IKitchenOrder kitchenOrder)
        {
            // Resolved from the scope that is passed in, not from the root provider, so the item
            // model's lifetime follows that scope.
            IItemModel itemModel = scope.ServiceProvider.GetService<IItemModel>();
            itemModel.Initialize(viewId, kitchenOrderItem, kitchenOrder);

            return itemModel;
        }

        /// <summary>
        /// Creates an item modifier Model to indicate a modifier was edited or added.
        /// </summary>
        /// <param name="viewId">The Id of the view this item is being used in.</param>
        /// <param name="isEditing">If the model is initialized in Editing mode or not.</param>
        /// <param name="wasEdited">If the modifier was edited or not.</param>
        /// <returns>Item Modifier Model.</returns>
        public IItemModifierModel CreateItemModifierModel(int viewId, Color backgroundColor, bool isEditing, bool wasEdited, string name)
        {
            // The order of arguments differs from this method's signature: name goes third to
            // Initialize.
            IItemModifierModel modifierModel = PosApp.ServiceProvider.GetService<IItemModifierModel>();
            modifierModel.Initialize(viewId, backgroundColor, name, isEditing, wasEdited);

            return modifierModel;
        }

        /// <summary>
        /// Creates a View Model for an item modifier.
        /// </summary>
        /// <param name="itemModifierModel">The model for an item modifier.</param>
        /// <returns>An item modifier view model.</returns>
        public IItemModifierViewModel CreateItemModifierViewModel(IItemModifierModel itemModifierModel)
        {
            IItemModifierViewModel viewModel = PosApp.ServiceProvider.GetService<IItemModifierViewModel>();
            viewModel.Initialize(itemModifierModel);
            return viewModel;
        }

        /// <summary>
        /// Creates a Item View Model.
        /// </summary>
        /// <param name="scope">The service scope for this item.</param>
        /// <param name="itemModel">The Item Model.</param>
        /// <returns>Item View Model</returns>
        public IItemViewModel CreateItemViewModel(IServiceScope scope, IItemModel itemModel)
        {
            // Must use the same scope as its item model so that scoped services are shared within
            // the item.
            IItemViewModel itemViewModel = scope.ServiceProvider.GetService<IItemViewModel>();
            itemViewModel.Initialize(itemModel);

            return itemViewModel;
        }

        /// <summary>
        /// Creates a new service scope.
        /// </summary>
        /// <returns>The new service scope.</returns>
        public IServiceScope CreateScope()
        {
            // The caller owns the returned scope and must dispose it to release scoped services.
            return PosApp.ServiceProvider.CreateScope();
        }
        #endregion Public Methods
    }
}
