namespace Pos.Settings
{
   /// <summary>
   /// Determines how a coupon is applied.
   /// </summary>
   public enum CouponApplication : byte
   {
      /// <summary>
      /// A user applies a coupon to the ordered item to which it will be applied.
      /// </summary>
      UserSelects = 0,

      /// <summary>
      /// A coupon will be applied to the ordered item to which it has the best discount.
      /// </summary>
      SystemSelects = 1,
      AutoApply = 2,
      OperatorApprove = 3,
      PerItem = 4,
      PerCheck = 5,
   }
}
