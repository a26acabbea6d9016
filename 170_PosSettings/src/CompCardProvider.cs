namespace Pos.Settings
{
   /// <summary>
   /// Specifies possible loyalty cards that can be configured for the system.
   /// </summary>
   public enum CompCardProvider : byte
   {
      /// <summary>
      /// Specifies that no comp card is in use.
      /// </summary>
      None = 0,

      /// <summary>
      /// Specifies that the Paytronix comp card is in use.
      /// </summary>
      Paytronix = 1,
      FiservCompCardAdapter = 2,
      SyratorCompCardAdapter = 3,
      XEnterprise = 4,
   }
}
