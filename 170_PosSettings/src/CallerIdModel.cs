namespace Pos.Settings
{
   /// <summary>
   /// Model of the attached caller id phone.
   /// </summary>
   public enum CallerIdModel : byte
   {
      /// <summary>
      /// There is no caller id device connected.
      /// </summary>
      None = 0,

      /// <summary>
      /// The caller id should use the emulator.
      /// </summary>
      Emulator = 1,

      /// <summary>
      /// The caller id device is a Rochelle 2045 phone.
      /// </summary>
      Rochelle2045 = 2,

      /// <summary>
      /// The caller id device is a Rochelle 2050 phone.
      /// </summary>
      Rochelle2050 = 3,
      Custom = 4,
      Text = 5,
      XML = 6,
      OTMS = 7,
      Nortel = 8,
      TransAct = 9,
      MitelNetwork = 10,
   }
}
