/*
 * String constants for the delivery address kinds: business, home or other.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class DeliveryAddressType
   {
      public const string Business = "Business";
      public const string Home     = "Home";
      public const string Other    = "Other";
   }
}
