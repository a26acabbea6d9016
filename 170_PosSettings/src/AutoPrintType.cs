namespace Pos.Settings
{
   /// <summary>
   /// Specifies when to automatically print an order chit.
   /// </summary>
   public enum AutoPrintType : byte
   {
      /// <summary>
      /// Never automatically print order chits.
      /// </summary>
      Never = 0,

      /// <summary>
      /// Print order chits immediately when an item is ordered.
      /// </summary>
      Immediate = 1,

      /// <summary>
      /// Print order chits when the order is sent.
      /// </summary>
      OnSend = 2,
      Suppress = 3,
      Print = 4,
      NotApplicable = 5,
      Printer = 6,
      None = 7,
      Queue = 8,
   }
}
