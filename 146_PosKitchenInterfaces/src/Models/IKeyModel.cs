/*
 * Ties one key character to a kitchen action type and a view id.
 */
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Interfaces.Models;

public interface IKeyModel
{
    KitchenActionType ActionType { get; set; }
    char Key { get; set; }
    int ViewId { get; set; }
}
