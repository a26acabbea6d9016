namespace Pos.Loyalty.VELDALIX.Constants
{
    /// <summary>
    /// Fixed names shared by this add-on. VeldalixPrefix is kept separate from the total and tender
    /// labels.
    /// </summary>
    public class VeldalixConstants
    {
        public const string VeldalixPrefix = "VELDALIX";

        public const string SubTotal = "SUBTOTAL";
        public const string Taxes = "TAXES";
        public const string Discounts = "DISCOUNTS";
        public const string CreditCard = "CREDITCARD";
    }
}
