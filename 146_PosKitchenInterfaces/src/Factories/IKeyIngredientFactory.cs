/*
 * Creates a key-ingredient model with no arguments, and creates a view model from a given model.
 */
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.Interfaces.Factories;

public interface IKeyIngredientFactory
{
    IKeyIngredientModel CreateKeyIngredientModel();
    IKeyIngredientViewModel CreateKeyIngredientViewModel(IKeyIngredientModel model);
}
