/*
 * String constants naming payment card types, with None for no card type.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderPaymentCardType
   {
      public const string AmericanExpress = "AmericanExpress";
      public const string CashBenefit     = "CashBenefit";
      public const string Diners          = "Diners";
      public const string Discover        = "Discover";
      /// <summary>
      /// The value starts lower-case, enRoute, unlike the member name; string matches use this
      /// exact text.
      /// </summary>
      public const string EnRoute         = "enRoute";
      public const string FoodBenefit     = "FoodBenefit";
      /// <summary>
      /// Value is upper-case JCB.
      /// </summary>
      public const string Jcb             = "JCB";
      public const string MasterCard      = "MasterCard";
      public const string None            = "None";
      public const string Private         = "Private";
      public const string Visa            = "Visa";
   }
}
