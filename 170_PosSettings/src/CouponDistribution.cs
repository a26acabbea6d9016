namespace Pos.Settings
{
   /// <summary>
   /// Details how a coupon is distributed across items.
   /// </summary>
   public enum CouponDistribution : byte
   {
      /// <summary>
      /// The total discount is applied across multiple items if necessary.
      /// </summary>
      AcrossItems = 0,

      /// <summary>
      /// The total discount is entirely applied to one item, regardless of how much it costs.
      /// </summary>
      EachItem = 1,
      SplitEvenly = 2,
      DistributeAll = 3,
      Proportional = 4,
      ToLastItem = 5,
   }
}
