/*
 * The two petty account kinds, cash in and cash out, as strings.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class PettyAccountType
   {
      public const string CashIn  = "CashIn";
      public const string CashOut = "CashOut";
   }
}
