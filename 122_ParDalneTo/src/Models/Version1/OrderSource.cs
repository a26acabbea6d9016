/*
 * String constants naming where an order came from: customer portal, its mobile form, mobile app,
 * register or web service.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderSource
   {
      public const string CustomerPortal       = "CustomerPortal";
      public const string CustomerPortalMobile = "CustomerPortalMobile";
      public const string MobileApp            = "MobileApp";
      public const string Register             = "Register";
      public const string WebService           = "WebService";
   }
}
