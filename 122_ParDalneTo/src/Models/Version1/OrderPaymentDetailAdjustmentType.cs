/*
 * String constants naming payment detail adjustment kinds: Initial, Change, Adjust, TransferFrom
 * and TransferTo, with None for no adjustment.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class OrderPaymentDetailAdjustmentType
   {
      public const string Adjust       = "Adjust";
      public const string Change       = "Change";
      public const string Initial      = "Initial";
      public const string None         = "None";
      public const string TransferFrom = "TransferFrom";
      public const string TransferTo   = "TransferTo";
   }
}
