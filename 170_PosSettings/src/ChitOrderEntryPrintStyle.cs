namespace Pos.Settings
{
   /// <summary>
   /// Chit print styles for order items.
   /// </summary>
   public enum ChitOrderEntryPrintStyle : byte
   {
      /// <summary>
      /// If items are added or voided after the order has been printed, items will not be marked with a new color.
      /// </summary>
      Normal = 0,

      /// <summary>
      /// If items are added or voided after the order has been printed, items will automatically be printed in red.
      /// </summary>
      Red = 1,

      /// <summary>
      /// If items are added or voided, previously printed items will cause the entire list of items to be reprinted with reverse video shading.
      /// </summary>
      Reverse = 2,
      Bold = 3,
      Underline = 4,
      SingleLine = 5,
      MultiLine = 6,
      MultiLineTextOnly = 7,
   }
}
