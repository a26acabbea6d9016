namespace Pos.Settings
{
   /// <summary>
   /// Possible coin dispenser types.
   /// </summary>
   public enum CoinDispenserType : int
   {
      /// <summary>
      /// No coin dispenser is installed.
      /// </summary>
      None = 0,

      /// <summary>
      /// An opos coin dispenser is installed.
      /// </summary>
      OPOS = 1,
      Default = 2,
      Coinco = 3,
      CashlogyNRS_FAGRI_E6 = 4,
      Maxsys_Primera = 5,
   }
}
