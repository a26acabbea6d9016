using Microsoft.Extensions.DependencyInjection;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Windows;

namespace Pos.Kitchen.Factories
{
    /// <summary>
    /// Implementation of the Key Ingredient View Factory.
    /// </summary>
    public class KeyIngredientFactory : IKeyIngredientFactory
    {
        #region Public Methods

        /// <summary>
        /// Creates a Key Ingredient Model.
        /// </summary>
        /// <returns>Key Ingredient Model.</returns>
        public IKeyIngredientModel CreateKeyIngredientModel()
        {
            // Returns the container instance as it is, with no initialization step.
            return PosApp.ServiceProvider.GetService<IKeyIngredientModel>();
        }

        /// <summary>
        /// Creates a Key Ingredient View Model.
        /// </summary>
        /// <param name="model">Key Ingredient Model.</param>
        /// <returns>Key Ingredient View Model.</returns>
        public IKeyIngredientViewModel CreateKeyIngredientViewModel(IKeyIngredientModel model)
        {
            // The view model has to be initialized with its model before it is returned, so
            // callers never get an uninitialized one.
            IKeyIngredientViewModel keyIngredientViewModel = PosApp.ServiceProvider.GetService<IKeyIngredientViewModel>();
            keyIngredientViewModel.Initialize(model);

            return keyIngredientViewModel;
        }
        #endregion Public Methods
    }
}
