/*
 * Distinguishes a normal sale from an order-level void and a menu-item void.
 */
namespace Chef.Transformer.Chef
{
    public enum IsOverRing
    {
        Normal_Sale = 0,
        Order_Level_Void = 1,
        Menu_Item_Void = 2
    }
}
