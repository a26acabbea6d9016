/*
 * Single-letter codes tagging lines as discount, menu item, payment, service charge or tax.
 */
namespace Pos.Loyalty.Fenletec2.Entities
{
    public static class MenuItemType
    {
        public const string Discount = "D";
        public const string MenuItem = "M";
        public const string Payment = "P";
        public const string ServiceCharge = "S";
        public const string Tax = "T";
    }
}
