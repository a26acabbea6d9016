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
    /// Implementation of the Order Card View Factory.
    /// </summary>
    public class OrderCardFactory : IOrderCardFactory
    {
        #region Public Methods

        /// <summary>
        /// Creates a Order Card Display View Model.
        /// </summary>
        /// <param name="isPrimary">If the view model is the primary one for the view.</param>
        /// <param name="orientation">The orientation of the view.</param>
        /// <returns>Order Card Display View Model.</returns>
        public IOrderCardDisplayViewModel CreateOrderCardDisplayViewModel(bool isPrimary, ViewOrientationType orientation)
        {
            // Primary flag and orientation are passed to Initialize when the view model is
            // created.
            IOrderCardDisplayViewModel orderCardDisplayViewModel = PosApp.ServiceProvider.GetService<IOrderCardDisplayViewModel>();
            orderCardDisplayViewModel.Initialize(isPrimary, orientation);

            return orderCardDisplayViewModel;
        }

        /// <summary>
        /// Creates a Order Card Model.
        /// </summary>
        /// <param name="viewId">The Id of the view this order card is being used in.</param>
        /// <param name="kitchenOrder">The Kitchen Order Model.</param>
        /// <returns>Order Card Model.</returns>
        public IOrderCardModel CreateOrderCardModel(int viewId, IKitchenOrder kitchenOrder)
        {
            IOrderCardModel orderCardModel = PosApp.ServiceProvider.GetService<IOrderCardModel>();
            // Initialize takes the order first and the view id second, the reverse of this
            // method's parameters.
            orderCardModel.Initialize(kitchenOrder, viewId);
            
            return orderCardModel;
        }

        /// <summary>
        /// Creates a New Order Card Row Model.
        /// </summary>
        /// <param name="viewId">The Id of the view this order card row is being used in.</param>
        /// <param name="kitchenOrderItem">The order item being displayed.</param>
        /// <param name="orderIndex">The order index of the row within the order card.</param>
        /// <param name="rowType">The row type being displayed.</param>
        /// <param name="alternativeItemId">Prepaid item id used for the service type</param>
        /// <returns>Order Card Row Model.</returns>
        public IOrderCardRowModel CreateOrderCardRowModel(int viewId, KitchenOrderItem kitchenOrderItem, int orderIndex, RowType rowType, int alternativeItemId = 0)
        {
            // orderIndex is not passed to Initialize. alternativeItemId defaults to 0.
            IOrderCardRowModel rowModel = PosApp.ServiceProvider.GetService<IOrderCardRowModel>();
            rowModel.Initialize(viewId, kitchenOrderItem, rowType, alternativeItemId);
            
            return rowModel;
        }

        /// <summary>
        /// Creates a New Order Card Row View Model.
        /// </summary>
        /// <param name="model">The Order Card Row Model.</param>
        /// <returns>Order Card Row View Model.</returns>
        public IOrderCardRowViewModel CreateOrderCardRowViewModel(IOrderCardRowModel model)
        {
            // Wraps a row model that has already been created. The row view model is initialized
            // with it before being returned.
            IOrderCardRowViewModel rowViewModel = PosApp.ServiceProvider.GetService<IOrderCardRowViewModel>();
            rowViewModel.Initialize(model);
            
            return rowViewModel;
        }

        /// <summary>
        /// Creates a New Order Card View Model.
        /// </summary>
        /// <param name="model">The Order Card Model.</param>
        /// <returns>Order Card View Model.</returns>
        public IOrderCardViewModel CreateOrderCardViewModel(IOrderCardModel model)
        {
            // The order card view model is initialized with the model that is passed in before
            // being returned.
            IOrderCardViewModel orderCardViewModel = PosApp.ServiceProvider.GetService<IOrderCardViewModel>();
            orderCardViewModel.Initialize(model);
            
            return orderCardViewModel;
        }
        #endregion Public Methods
    }
}
