/*
 * Kinds of line item in a translated order.
 */
namespace Syrator.Integration.OrderEvents
{
    public enum ItemType
    {
        Entree,
        Combo
    }
}
