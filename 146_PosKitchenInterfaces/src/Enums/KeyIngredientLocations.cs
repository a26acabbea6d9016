/*
 * Lists the key-ingredient display locations, and None is the zero default.
 */
namespace Pos.Kitchen.Interfaces.Enums;

public enum KeyIngredientLocations
{
    None,
    Top,
    Bottom,
    Left,
    Right,
    Modifiers,
    Exclusions,
    Instructions,
    Brands,
    All,
}
