namespace Pos.Settings
{
   /// <summary>
   /// Chit Prefix Types
   /// </summary>
   public enum ChitType : byte
   {
      /// <summary>
      /// Summary chits contain only the lines matching the type specified in the ItemNamePrintQualifier field and will only include a single chit for the order.
      /// </summary>
      SummaryChit = 0,

      /// <summary>
      /// A single chit will be printed for each qualifying item sent for orders including that menu item.
      /// </summary>
      SingleChit = 1,

      /// <summary>
      /// Both a summary of all matching items on the order and each individual item will be printed on chits.
      /// </summary>
      Both = 2,

      /// <summary>
      /// Combines the qualifying items into one chit that looks similar to a SummaryChit format, but it will add the "!!!" header line on the printout for chits 2 to N. The chit can be configured to print multiple chits to combine all of the qualifying items into one chit that is split as the chit is printed
      /// </summary>
      Bag = 3,
      Credit = 4,
      Kitchen = 5,
      Standard = 6,
      Standard2100 = 7,
      Order = 8,
      Void = 9,
      Reprint = 10,
      CheckPrinted = 11,
   }
}
