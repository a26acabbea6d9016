/*
 * Lists the order row kinds, and Unknown is zero, the default value.
 */
namespace Pos.Kitchen.Interfaces.Enums;

public enum OrderItemType
{
    Unknown,
    OrderItem,
    ModifierItem,
}
