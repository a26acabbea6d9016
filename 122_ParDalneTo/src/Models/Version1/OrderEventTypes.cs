/*
 * String constants naming order event types: creation, items sent to the kitchen, fired or bumped,
 * and the order bumped from all or from all non-expo.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderEventTypes
   {
      public const string OrderBumpedFromAll          = "OrderBumpedFromAll";
      public const string OrderBumpedFromAllNonExpo   = "OrderBumpedFromAllNonExpo";
      public const string OrderCreated                = "OrderCreated";
      public const string OrderItemsBumped            = "OrderItemsBumped";
      public const string OrderItemsFired             = "OrderItemsFired";
      public const string OrderItemsSentToKitchen     = "OrderItemsSentToKitchen";
   }
}
