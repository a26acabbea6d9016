using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos;

namespace Pos.Kitchen.Interfaces.Factories;

/// <summary>
/// Builds the key and keypad models of the kitchen's bump bars and keypads.
/// </summary>
public interface IKeyboardFactory
{
    IKeyModel CreateKeyModel(KitchenActionType actionType, char key);

    IKeypadModel CreateKeypadModel(KitchenKeypad kitchenKeypad);
}
