/*
 * String constants naming a payment's source: Default, PayAtTable or PaymentDevice.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderPaymentSource
   {
      public const string Default       = "Default";
      public const string PayAtTable     = "PayAtTable";
      public const string PaymentDevice  = "PaymentDevice";
   }
}
