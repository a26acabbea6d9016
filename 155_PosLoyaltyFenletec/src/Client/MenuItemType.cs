/*
 * One-letter codes marking a line as item, discount, payment, service charge or tax.
 */
namespace Pos.Loyalty.Fenletec.Client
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
