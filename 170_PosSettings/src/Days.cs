namespace Pos.Settings
{
   using System;

   /// <summary>
   /// Days of the week.
   /// </summary>
   [Flags]
   public enum Days : byte
   {
      /// <summary>
      /// Specifies no day of the week.
      /// </summary>
      None = 0,

      /// <summary>
      /// Specifies the day of the week Sunday.
      /// </summary>
      Sunday = 1,

      /// <summary>
      /// Specifies the day of the week Monday.
      /// </summary>
      Monday = 2,

      /// <summary>
      /// Specifies the day of the week Tuesday.
      /// </summary>
      Tuesday = 4,

      /// <summary>
      /// Specifies the day of the week Wednesday.
      /// </summary>
      Wednesday = 8,

      /// <summary>
      /// Specifies the day of the week Thursday.
      /// </summary>
      Thursday = 16,

      /// <summary>
      /// Specifies the day of the week Friday.
      /// </summary>
      Friday = 32,

      /// <summary>
      /// Specifies the day of the week Saturday.
      /// </summary>
      Saturday = 64,
   }
}
