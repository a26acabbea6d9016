/*
 * Names the kinds of order item; Entree is the zero value, so it is the default, and Unknown comes
 * last.
 */
namespace Hardware.OrderConfirmationDisplay.HyperActive.Enums
{
    public enum HyperActiveItemType
    {
        Entree,
        Side,
        Drink,
        Dessert,
        Combo,
        Discount,
        Modifier,
        Promo,
        Other,
        Unknown
    }
}
