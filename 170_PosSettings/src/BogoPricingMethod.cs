namespace Pos.Settings
{
   /// <summary>
   /// Determines how the lowest-priced items receive BOGO pricing.
   /// </summary>
   public enum BogoPricingMethod : byte
   {
      /// <summary>
      /// Specifies that the lowest-priced items should be free.
      /// </summary>
      Free = 0,

      /// <summary>
      /// Specifies that the lowest-priced items should receive a discounted price.
      /// </summary>
      DiscountedPrice = 1,

      /// <summary>
      /// Specifies that the lowest-priced items should receive a percent discount.
      /// </summary>
      PercentDiscount = 2,

      /// <summary>
      /// Specifies that the lowest-priced items should receive a dollar discount.
      /// </summary>
      DollarDiscount = 3,
      OnePerPayReceive = 4,
      Decimalized = 5,
      Fixed = 6,
      AutoApply = 7,
      Lowest = 8,
      MatchSame = 9,
      None = 10,
      ThreeForTwo = 11,
   };
}
