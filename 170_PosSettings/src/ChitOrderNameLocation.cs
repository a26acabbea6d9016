namespace Pos.Settings
{
   /// <summary>
   /// Chit order name location argument.
   /// </summary>
   public enum ChitOrderNameLocation : byte
   {
      /// <summary>
      /// The order name should show at the top of the chit.
      /// </summary>
      Top = 0,

      /// <summary>
      /// The order name should show at the bottom of the chit.
      /// </summary>
      Bottom = 1,

      /// <summary>
      /// The order name should show both at the top and bottom of the chit.
      /// </summary>
      Both = 2,
      MiddleAll = 3,
      MiddleSeatOne = 4,
      TopOfChit = 5,
      AboveItems = 6,
      Hidden = 7,
   }
}
