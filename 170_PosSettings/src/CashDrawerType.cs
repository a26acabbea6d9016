namespace Pos.Settings
{
   /// <summary>
   /// Possible cash drawer types.
   /// </summary>
   public enum CashDrawerType : int
   {
      /// <summary>
      /// No cash drawer is installed.
      /// </summary>
      None = 0,

      /// <summary>
      /// A cash drawer attached to a printer using a RJ-25 connector is installed.
      /// </summary>
      PrinterInterface = 1,

      /// <summary>
      /// An Opos cash drawer is installed.
      /// </summary>
      Opos = 2,

      /// <summary>
      /// A serial cash drawer is installed.
      /// </summary>
      Serial = 3,

      /// <summary>
      /// A PosForDotNet cash drawer is installed.
      /// </summary>
      PosForDotNet = 4,
      FiscalPrinterCashDrawer = 5,
      FirstDrawer = 6,
      SecondDrawer = 7,
      ThirdDrawer = 8,
      FourthDrawer = 9,
      FifthDrawer = 10,
      OneDrawerMultipleUsersCOM1 = 11,
      OneDrawerMultipleUsersCOM2 = 12,
      OneDrawerPerEmployeeCOM1 = 13,
      OneDrawerPerEmployeeCOM2 = 14,
      Printer = 15,
   }
}
