/*
 * String constants naming an order discount's source, with Other for any unlisted source.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderDiscountSource
   {
      public const string CompCard      = "CompCard";
      public const string LoyaltyAward  = "LoyaltyAward";
      public const string LoyaltyCard   = "LoyaltyCard";
      public const string Other         = "Other";
   }
}
