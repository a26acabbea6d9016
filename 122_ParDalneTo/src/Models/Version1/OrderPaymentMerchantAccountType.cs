/*
 * String constants naming the two merchant account kinds: standard and e-commerce.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderPaymentMerchantAccountType
   {
      public const string ECommerce = "ECommerce";
      public const string Standard  = "Standard";
   }
}
