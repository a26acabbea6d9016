namespace Pos.Settings
{
   /// <summary>
   /// Specifies the type of clock to display.
   /// </summary>
   public enum ClockType : byte
   {
      /// <summary>
      /// Displays a digital clock.
      /// </summary>
      Digital = 0,

      /// <summary>
      /// Displays an analog clock.
      /// </summary>
      Analog = 1,
      AmPm = 2,
      TwentyFourHour = 3,
   }
}
