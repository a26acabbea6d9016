namespace Pos.Settings
{
   /// <summary>
   /// Specifies possible credit processors that can be configured for the system.
   /// </summary>
   public enum CreditProcessor : byte
   {
      /// <summary>
      /// Specifies that no credit processor is in use.
      /// </summary>
      None = 0,

      /// <summary>
      /// Specifies that the DrameMex credit processor is in use.
      /// </summary>
      DrameMex = 1,

      /// <summary>
      /// Specifies that the Global Payments credit processor is in use.
      /// </summary>
      GlobalPayments = 2,

      /// <summary>
      /// Specifies that the Heartland credit processor is in use.
      /// </summary>
      Heartland = 3,

      /// <summary>
      /// Specifies that the Hypercom credit processor is in use.
      /// </summary>
      Hypercom = 4,

      /// <summary>
      /// Specifies that the IPCommerce credit processor is in use.
      /// </summary>
      IPCommerce = 5,

      /// <summary>
      /// Specifies that the Mercury credit processor is in use.
      /// </summary>
      Mercury = 6,

      /// <summary>
      /// Specifies that the Vantiv credit processor is in use.
      /// </summary>
      Vantiv = 7,

      /// <summary>
      /// Specifies that the WorldPay credit processor is in use.
      /// </summary>
      WorldPay = 8,

      /// <summary>
      /// Specifies that the Tsys credit processor is in use.
      /// </summary>
      Tsys = 9,
      ValueLink = 10,
      WorldPayGlobal = 11,
   }
}
