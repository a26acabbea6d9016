namespace Pos.Settings
{
   /// <summary>
   /// Determines the coupon's discount type.
   /// </summary>
   public enum CouponType : byte
   {
      /// <summary>
      /// A coupon discounted by a percentage of the item's price.
      /// </summary>
      Percentage = 0,

      /// <summary>
      /// A coupon discounted by the dollar amount.
      /// </summary>
      DollarAmount = 1,
      Instant = 2,
      Manufacturer = 3,
      BarCode = 4,
      KeyedCode = 5,
   }
}
